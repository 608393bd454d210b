/*
 * Contract for storing forms, their entries and each entry's name/value rows, and for reading
 * entries back by form name and creation date, either as a table or as a list of headings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
namespace Formsy.Data.Interfaces
{
    public interface IFormsyService
    {

        XDocument LoadXDocument(string path);
        IFormsyEntry InsertEntry(string formName);
        List<IFormsyEntryData> InsertEntryData(int formId, int entryId, Dictionary<string,string> dictionary);
        /// <summary>
        /// Looks up the entry to find its form, then does the same work as the overload that takes
        /// formId.
        /// </summary>
        List<IFormsyEntryData> UpdateEntryData(int entryId, Dictionary<string, string> dictionary);
         List<IFormsyEntryData> UpdateEntryData(int formId,int entryId, Dictionary<string, string> dictionary);
         bool DeleteEntryAndData(int entryId);
         IFormsyForm GetForm(string formName);
         IFormsyForm EnsureFormExists(string formName);
         IFormsyForm CreateForm(string formName);
         List<IFormsyEntryData> GetEntryDatas(int entryId);
         IFormsyEntry GetEntry(int entryId);
         System.Data.DataTable GetCSV(string formName,DateTime start, DateTime end, string path, List<string> ignoreList);
         /// <summary>
         /// Filters by calendar day: the start day is included and the end day is excluded.
         /// </summary>
         List<IFormsyEntry> GetEntries(string formName,DateTime start, DateTime end);
         List<string> GetHeadings(string formName, List<string>ignoreList);
    }
}

/*
 * Stores form submissions through one LINQ to SQL data context. InsertEntry creates the entry row,
 * creating its form on first use. InsertEntryData or UpdateEntryData then writes the name/value
 * rows, merges any new names into the form's comma-joined Fields, and saves a serialized copy of
 * the values on the entry. The read methods select entries by form and creation day and flatten
 * them into a DataTable whose columns follow Fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Obvevia.Library;
using Formsy.Data.Linq;
using Formsy.Data.Interfaces;
using System.Web.Security;
using System.Security.Cryptography;
using System.Web.Configuration;
using System.Xml.Linq;
using Microsoft.Practices.EnterpriseLibrary.PolicyInjection.CallHandlers;

namespace Formsy.Data.Services
{
    /// <summary>
    /// Persists form entries through one LINQ to SQL context; every write path calls
    /// SubmitChanges itself, so callers never batch changes across methods.
    /// </summary>
    public class FormsyService : IFormsyService
    {
        /// <summary>
        /// Every method shares this context, so changes queued by one method are sent by whichever
        /// SubmitChanges runs next.
        /// </summary>
        protected FormsyDataContext m_Db;

        public FormsyService(FormsyDataContext db)
        {
            m_Db = db;
        }

        /// <summary>
        /// Enterprise Library's caching call handler keeps each result for 30 minutes (hours,
        /// minutes, seconds), but only for calls made through a policy-injection proxy.
        /// </summary>
        [CachingCallHandler(0, 30, 0)]
        public XDocument LoadXDocument(string path)
        {

            // Maps the virtual path against the current request, so this needs a live HttpContext.
            return XDocument.Load(HttpContext.Current.Server.MapPath(path));
        }
        public IFormsyEntry InsertEntry(string formName)
        {
            // Creates and submits the form on first use, so the lookup below finds it.
            EnsureFormExists(formName);

            var form = GetForm(formName);
            int formId = form.Id;
            var entry = new FormsyEntry(formId);
            m_Db.FormsyEntries.InsertOnSubmit(entry);
            m_Db.SubmitChanges();
            return entry;
        }

        /// <summary>
        /// Queues one data row per pair and merges the keys into the form's Fields. It then submits
        /// and stores the XML copy on the entry. formId must name an existing form, because Single
        /// throws otherwise. entryId must name an existing entry, because the XML step dereferences
        /// it. An empty dictionary adds no rows, leaves Fields as it was, and stores an empty list.
        /// </summary>
        public List<IFormsyEntryData> InsertEntryData(int formId, int entryId, Dictionary<string, string> dictionary)
        {
            var list = new List<IFormsyEntryData>();
            foreach (KeyValuePair<string, string> item in dictionary)
            {
                var data = new FormsyEntryData(entryId, item.Key, item.Value);
                m_Db.FormsyEntryDatas.InsertOnSubmit(data);
                list.Add(data);

            }

            // Runs before the submit, so the new rows and the changed Fields go to the database
            // together.
            EnsureColumnNames(formId, dictionary);

            m_Db.SubmitChanges();
            // The list holds only the new objects, so the XML copy contains exactly the posted
            // pairs.
            AddXmlToEntry(entryId, list.Cast<FormsyEntryData>().ToList());
            return list;
        }

        /// <summary>
        /// Appends the posted keys that Fields lacks, in dictionary order after the existing names.
        /// For example, Fields "Name,Email" with keys Email and Phone becomes "Name,Email,Phone".
        /// Keys are matched case-sensitively. This changes only the tracked form object, so the
        /// caller must submit.
        /// </summary>
        private void EnsureColumnNames(int formId, Dictionary<string, string> dictionary)
        {
            var form = m_Db.FormsyForms.Where(f => f.Id == formId).Single();

            List<string> currentFields;
            // An empty Fields is not split, because "".Split gives one empty name that would be
            // rejoined as a leading comma (",Name").
            if (!string.IsNullOrEmpty(form.Fields))
                currentFields = form.Fields.Split(",".ToCharArray()).ToList();
            else
                currentFields = new List<string>();

            List<string> postedKeys = (from d in dictionary.Keys select d).ToList();

            foreach (string key in postedKeys)
            {
                if (!currentFields.Contains(key))
                    currentFields.Add(key);
            }

            form.Fields = string.Join(",", currentFields.ToArray());
        }

        /// <summary>
        /// Serializes the given rows into the entry's Xml, stamps Updated and submits. The cast
        /// requires the concrete FormsyEntry type.
        /// </summary>
        protected void AddXmlToEntry(int entryId, List<FormsyEntryData> dataItems)
        {
            string xml = XmlSerializing.ToXml(dataItems, typeof(List<FormsyEntryData>));
            var entry = (FormsyEntry)GetEntry(entryId);
            entry.Xml = xml;
            entry.Updated = DateTime.Now;
           
            m_Db.SubmitChanges();
        }

       
        public IFormsyEntry GetEntry(int entryId)
        {
            // Returns null when no entry has this Id.
            IFormsyEntry entry = m_Db.FormsyEntries.Where(e => e.Id == entryId).FirstOrDefault();
            return entry;
        }
        
        public IFormsyForm EnsureFormExists(string formName)
        {
            IFormsyForm r = GetForm(formName);
            if (r == null)
                r = CreateForm(formName);
            return r;
        }

        /// <summary>
        /// Fields starts as "", so the first EnsureColumnNames takes the empty-list branch.
        /// </summary>
        public IFormsyForm CreateForm(string formName)
        {
            var r = new FormsyForm(formName);
            r.Fields = "";
            r.Created = DateTime.Now;
          
            m_Db.FormsyForms.InsertOnSubmit(r);
            m_Db.SubmitChanges();
            return r;
        }

        public List<IFormsyEntryData> UpdateEntryData(int entryId, Dictionary<string, string> dictionary)
        {
            var entry = GetEntry(entryId);
            return UpdateEntryData(entry.FormId, entryId, dictionary);
        }

        /// <summary>
        /// Only overwrites values whose names already exist on this entry. Keys without a matching
        /// row are not inserted, but they are still added to Fields. For example, an entry with
        /// Name and Email, updated with Email and Phone, gets a new Email value, no Phone row, and
        /// Phone in Fields.
        /// </summary>
        public List<IFormsyEntryData> UpdateEntryData(int formId, int entryId, Dictionary<string, string> dictionary)
        {

            List<IFormsyEntryData> entryDatas = GetEntryDatas(entryId);
            foreach (string key in dictionary.Keys)
            {
                // SingleOrDefault throws if two rows of the entry share this name.
                IFormsyEntryData data = entryDatas.Where(x => x.Name == key).SingleOrDefault();
                if (data != null)
                {
                    // These objects are tracked by the context, so the new Value is written at the
                    // next submit.
                    data.Value = dictionary[key];
                }
            }

            EnsureColumnNames(formId,dictionary);

            m_Db.SubmitChanges();

            // The XML copy holds every row of the entry, changed or not.
            AddXmlToEntry(entryId, entryDatas.Cast<FormsyEntryData>().ToList());

            return entryDatas;
        }

        /// <summary>
        /// Queues the entry and all its rows for deletion and submits once. Only the submit is
        /// inside the try, so a missing entry fails before it.
        /// </summary>
        public bool DeleteEntryAndData(int entryId)
        {

            var e = GetEntry(entryId);
          
            m_Db.FormsyEntries.DeleteOnSubmit((FormsyEntry)e);
            var ds = GetEntryDatas(entryId);
            
            ds.ForEach(x => m_Db.FormsyEntryDatas.DeleteOnSubmit((FormsyEntryData)x));
            // Any failure to submit is reported only as false; the pending deletes stay in the
            // context.
            try
            {
                m_Db.SubmitChanges();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public IFormsyForm GetForm(string formName)
        {
          // Both sides are lower-cased, so names match regardless of case and the first match is
          // returned.
          return m_Db.FormsyForms.Where(c => c.Name.ToLower() == formName.ToLower()).FirstOrDefault();
        }

        /// <summary>
        /// Reverses the serialization done in AddXmlToEntry, rebuilding the rows from an entry's
        /// Xml.
        /// </summary>
        protected List<IFormsyEntryData> GetEntryDatasFromXml(string xml)
        {
            var dataList = (List<FormsyEntryData>)XmlSerializing.FromXml(xml, typeof(List<FormsyEntryData>));
            return dataList.Cast<IFormsyEntryData>().ToList();
        }

        public List<IFormsyEntry> GetEntries(string formName, DateTime start, DateTime end)
        {
            // Compares dates only. With start on day 1 and end on day 3, entries created on days 1
            // and 2 are returned.
            var r = from c in m_Db.FormsyEntries
                    where c.Created.Date >= start.Date && c.Created.Date < end.Date && c.FormId == GetForm(formName).Id
                    select c;
            return r.Cast<IFormsyEntry>().ToList();

        }

        public List<IFormsyEntryData> GetEntryDatas(int entryId)
        {
            // Reads the rows from the table, not from the entry's Xml copy.
            var r = from e in m_Db.FormsyEntryDatas
                    where e.EntryId == entryId
                    select e;
            return r.Cast<IFormsyEntryData>().ToList();
        }

        
        /// <summary>
        /// Builds the export table. Its columns are Id, Created and Updated, then the form's Fields
        /// minus ignoreList, with one row per entry from GetEntries.
        /// </summary>
        public DataTable GetCSV(string formName, DateTime start, DateTime end, string path, List<string> ignoreList)
        {
            DataTable myTable = new DataTable();
            var Entries = GetEntries(formName, start, end);
            List<string> mainHeadings = new List<string>();
            // The protected overload fills mainHeadings with the three fixed names, which
            // GetValuesForTable uses to skip those columns.
            myTable = GetHeadings(formName, mainHeadings,myTable,ignoreList);
            foreach (var entry in Entries)
            {
                var entryDatas = GetEntryDatas(entry.Id);

                DataRow contentRow = myTable.NewRow();
                List<string> values = GetValuesForTable(myTable.Columns, mainHeadings, entry, entryDatas);
                // ItemArray assigns by position, so the values must follow the column order.
                contentRow.ItemArray = values.ToArray();
                myTable.Rows.Add(contentRow);


            }

            return myTable;
        }

        /// <summary>
        /// Adds the Id, Created and Updated columns, then each name in Fields that is not in
        /// excludeList, in Fields order. The form must exist, because GetForm returns null
        /// otherwise.
        /// </summary>
        protected DataTable GetHeadings(string formName, List<string> headings, DataTable table, List<string> excludeList)
        {

            headings.Add("Id");
            headings.Add("Created");
            headings.Add("Updated");
            table.Columns.Add("Id");
            table.Columns.Add("Created");
            table.Columns.Add("Updated");

            string [] fieldsArray = GetForm(formName).Fields.Split(",".ToCharArray());
            foreach (var field in fieldsArray)
            {
                if (!excludeList.Contains(field))
                    table.Columns.Add(field);
            }

            return table;
        }


        /// <summary>
        /// Returns the same order as the GetCSV columns as plain strings. An empty Fields yields
        /// one empty heading after the three fixed ones.
        /// </summary>
        public List<string> GetHeadings(string formName,List<string> ignoreList)
        {

            List<string> headings = new List<string>();
            headings.Add("Id");
            headings.Add("Created");
            headings.Add("Updated");

            string[] fieldsArray = GetForm(formName).Fields.Split(",".ToCharArray());
            foreach (var field in fieldsArray)
            {
                if (!ignoreList.Contains(field))
                    headings.Add(field);
            }

            return headings;
        }
        
        /// <summary>
        /// Emits the three fixed values first, assuming those columns come first. For each other
        /// column it then adds the value of the first row with exactly that name, or "" if there is
        /// none. For example, columns Id, Created, Updated, Name, Email and a single row Email=x
        /// give [id, created, updated, "", "x"].
        /// </summary>
        protected List<string> GetValuesForTable(DataColumnCollection colHeadings, List<string> mainHeadings, IFormsyEntry entry, List<IFormsyEntryData> data)
        {
            List<string> linesList = new List<string>();
            linesList.Add(entry.Id.ToString());
            // DateTime.ToString formats with the current culture.
            linesList.Add(entry.Created.ToString());
            linesList.Add(entry.Updated.ToString());

            foreach (DataColumn col in colHeadings)
            {
               
                if (!mainHeadings.Contains(col.ColumnName))
                {
                    var lData = data.Where(x => x.Name == col.ColumnName).FirstOrDefault();
                    if(lData==null)
                        linesList.Add(string.Empty);
                    else
                        linesList.Add(lData.Value);

                }
               
            }
            return linesList;
        }
    }
}

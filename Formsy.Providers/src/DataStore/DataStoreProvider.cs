/*
 * Abstract base for storing form submissions, whose default methods pass new entries and their
 * field values to the Formsy data service reached through HttpDataService.Instance.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using Formsy.Data.Interfaces;
using Formsy.Data.Services;

namespace Formsy.Providers.DataStore
{
    public abstract class DataStoreProvider : ProviderBase
    {
        #region Public Methods

        public virtual IFormsyEntry InsertEntry(string formName, bool isUpdate)
        {
            // An update request returns null without calling the service.
            if (isUpdate)//this method is currently not "update" friendly
                return null;

            return HttpDataService.Instance.FormsyService.InsertEntry(formName);
        }

        public virtual List<IFormsyEntryData> InsertEntryData(
            int formId, 
            int entryId, 
            Dictionary<string, string> dictionary, 
            bool isUpdate)
        {
            List<IFormsyEntryData> data;
            // isUpdate selects UpdateEntryData over InsertEntryData; both take the same form id,
            // entry id and name-to-value dictionary.
            if (isUpdate)
                data = HttpDataService.Instance.FormsyService.UpdateEntryData(formId, entryId, dictionary);
            else
                data = HttpDataService.Instance.FormsyService.InsertEntryData(formId, entryId, dictionary);

            // Whatever rows the service returns are passed back unchanged.
            return data;
        }

        #endregion
    }
}

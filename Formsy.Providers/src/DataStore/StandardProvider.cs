/*
 * Default data store provider; its overrides repeat the base class bodies, sending new entries and
 * field values to the Formsy data service.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Formsy.Data.Interfaces;
using Formsy.Data.Services;

namespace Formsy.Providers.DataStore
{
    public class StandardProvider:DataStoreProvider
    {
        #region ProviderBase Overrides

        /// <summary>
        /// ProviderBase.Initialize keeps the configured name and rejects being called twice.
        /// </summary>
        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region DataStore Provider Overrides

        public override IFormsyEntry InsertEntry(string formName, bool isUpdate)
        {
            // For an update no entry is created, the service is not called and the caller gets
            // null.
            if (isUpdate)//this method is currently not "update" friendly
                return null;

            return HttpDataService.Instance.FormsyService.InsertEntry(formName);
        }

        public override List<IFormsyEntryData> InsertEntryData(
            int formId, 
            int entryId, 
            Dictionary<string, string> dictionary, 
            bool isUpdate)
        {
            List<IFormsyEntryData> data;
            // Update or insert is chosen on the service by isUpdate, and the rows it returns are
            // handed back as they are.
            if (isUpdate)
                data = HttpDataService.Instance.FormsyService.UpdateEntryData(formId, entryId, dictionary);
            else
                data = HttpDataService.Instance.FormsyService.InsertEntryData(formId, entryId, dictionary);

            return data;
        }

        #endregion
    }
}

/*
 * Saves form submissions through the shared HttpDataService FormsyService, creating an entry
 * record and writing its field values; updates skip entry creation.
 */
namespace FormsyExample.Web.Providers
{
    public class MyDataStore : Formsy.Providers.DataStore.DataStoreProvider
    {
        public override Formsy.Data.Interfaces.IFormsyEntry InsertEntry(string formName, bool isUpdate)
        {
            // On update no entry is inserted and null is returned, so callers must not expect an
            // entry object in that case.
            if (isUpdate)
                return null;

            return Formsy.Data.Services.HttpDataService.Instance.FormsyService.InsertEntry(formName);
        }

        public override System.Collections.Generic.List<Formsy.Data.Interfaces.IFormsyEntryData> InsertEntryData(int formId, int entryId, System.Collections.Generic.Dictionary<string, string> dictionary, bool isUpdate)
        {
            // The same formId, entryId and dictionary go to either service call, chosen only by
            // isUpdate.
            var entryData = isUpdate
              ? Formsy.Data.Services.HttpDataService.Instance.FormsyService.UpdateEntryData(formId, entryId, dictionary)
              : Formsy.Data.Services.HttpDataService.Instance.FormsyService.InsertEntryData(formId, entryId, dictionary);

            return entryData;
        }
    }
}

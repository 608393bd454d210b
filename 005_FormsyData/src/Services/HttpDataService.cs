using System.Security.Cryptography;
using System.Web.Security;
using Formsy.Data.Linq;
using Formsy.Data.Interfaces;
using Obvevia.Library;

namespace Formsy.Data.Services
{
    /// <summary>
    /// Process-wide singleton holding one data context and service for every caller.
    /// </summary>
    public class HttpDataService
    {

        protected static HttpDataService m_HttpDataService = new HttpDataService();


        protected IFormsyService m_FormsyService;
        /// <summary>
        /// This context lives as long as the singleton, so tracked objects accumulate across
        /// requests.
        /// </summary>
        protected FormsyDataContext m_Db = new FormsyDataContext(); 

        protected HttpDataService()
        {
            m_FormsyService = new FormsyService(m_Db);
        }

        public static HttpDataService Instance
        {
            get
            {
                // The static initialiser already sets the instance, so this branch only matters if
                // the field is cleared.
                if (m_HttpDataService == null)
                    m_HttpDataService = new HttpDataService();
                return m_HttpDataService;
            }
        }

        public IFormsyService FormsyService
        {
            get
            {
                return m_FormsyService;
            }
        }
    }
}

using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using Formsy.Data.Linq;
using Formsy.Data.Interfaces;
using Obvevia.Library;

namespace Formsy.Data.Services
{
    /// <summary>
    /// Process-wide singleton that hands each web request a data context and service of its own;
    /// callers outside a request share the singleton's.
    /// </summary>
    public class HttpDataService
    {

        protected static HttpDataService m_HttpDataService = new HttpDataService();


        protected IFormsyService m_FormsyService;
        /// <summary>
        /// Used only outside a web request; it lives as long as the singleton.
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
                HttpContext context = HttpContext.Current;
                if (context == null)
                    return m_FormsyService;
                // A data context is not thread-safe and keeps every object it has read, so each
                // request gets its own for the length of the request.
                var service = context.Items[typeof(HttpDataService)] as IFormsyService;
                if (service == null)
                    context.Items[typeof(HttpDataService)] = service = new FormsyService(new FormsyDataContext());
                return service;
            }
        }
    }
}

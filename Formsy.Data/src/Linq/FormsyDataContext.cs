/*
 * Builds a LINQ to SQL context whose connection comes from the ADO.NET provider factory that the
 * FormsyConnectionString entry's providerName names; the entry's connection string is set on that
 * connection before the base context gets it. The three table properties give the form, entry and
 * entry-value rows, mapped through the attributes on their classes by one shared attribute mapping
 * source.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Formsy.Data.Linq
{
    /// <summary>
    /// LINQ to SQL context over the connection string named FormsyConnectionString, whose
    /// providerName chooses the connection's factory.
    /// </summary>
    public class FormsyDataContext : DataContext
    {
        private static readonly MappingSource m_MappingSource = new AttributeMappingSource();

        public FormsyDataContext()
            : base(CreateConnection(), m_MappingSource)
        {
        }

        private static DbConnection CreateConnection()
        {
            // A missing FormsyConnectionString entry leaves settings null, so the next line throws
            // NullReferenceException; a providerName with no registered factory makes GetFactory
            // throw.
            var settings = ConfigurationManager.ConnectionStrings["FormsyConnectionString"];
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        public Table<FormsyForm> FormsyForms { get { return GetTable<FormsyForm>(); } }

        public Table<FormsyEntry> FormsyEntries { get { return GetTable<FormsyEntry>(); } }

        public Table<FormsyEntryData> FormsyEntryDatas { get { return GetTable<FormsyEntryData>(); } }
    }
}

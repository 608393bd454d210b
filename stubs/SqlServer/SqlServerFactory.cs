// Stand-in for SQL Server, which can't be had here: a provider factory whose connection hands the
// T-SQL that LINQ to SQL writes for this project on to SQLite (Mono.Data.Sqlite).
using System.Data.Common;

namespace Stubs.SqlServer
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlServerConnection();
        }
    }
}

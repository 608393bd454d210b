// Stand-in for SQL Server (see SqlServerFactory): turns the T-SQL that LINQ to SQL writes for this
// project into SQLite's, and stores DateTime values as sortable text, so day ranges hold.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Stubs.SqlServer
{
    public class SqlServerCommand : DbCommand
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fffffff";
        private readonly SqliteCommand m_Inner = new SqliteCommand();
        private SqlServerConnection m_Connection;
        private DbTransaction m_Transaction;

        public SqlServerCommand(SqlServerConnection connection)
        {
            m_Connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return m_Inner.CommandTimeout; } set { m_Inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return m_Inner.CommandType; } set { m_Inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return m_Inner.UpdatedRowSource; } set { m_Inner.UpdatedRowSource = value; } }
        protected override DbConnection DbConnection { get { return m_Connection; } set { m_Connection = (SqlServerConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return m_Inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return m_Transaction; } set { m_Transaction = value; } }

        public override void Cancel() { m_Inner.Cancel(); }
        /// <summary>
        /// Prepare does nothing in this stub, unlike SqlCommand, which creates a prepared version
        /// of the command on the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return m_Inner.CreateParameter(); }
        public override int ExecuteNonQuery() { return Ready().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Ready().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Ready().ExecuteReader(behavior); }

        private SqliteCommand Ready()
        {
            m_Inner.Connection = m_Connection.Inner;
            var transaction = m_Transaction as SqlServerTransaction;
            m_Inner.Transaction = transaction != null ? transaction.Inner : m_Connection.Enlisted;
            m_Inner.CommandText = ToSqlite(CommandText);
            foreach (SqliteParameter parameter in m_Inner.Parameters)
            {
                // In this stub DateTime parameters are sent as text in DateFormat, unlike
                // SqlCommand, which sends them as date and time values.
                if (parameter.Value is DateTime)
                {
                    parameter.DbType = DbType.String;
                    parameter.Value = ((DateTime)parameter.Value).ToString(DateFormat);
                }
            }
            return m_Inner;
        }

        private static string ToSqlite(string sql)
        {
            sql = sql.Replace("SELECT CONVERT(Int,SCOPE_IDENTITY()) AS [value]", "; SELECT last_insert_rowid() AS [value]");
            sql = Regex.Replace(sql, @"CONVERT\(DATE, (\[\w+\]\.\[\w+\])\)", "(substr($1, 1, 10) || ' 00:00:00.0000000')");
            return Regex.Replace(sql, @"^SELECT TOP \((\d+)\) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline);
        }
    }
}

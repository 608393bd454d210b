// Stand-in for SQL Server (see SqlServerFactory): one SQLite connection; inside a TransactionScope
// its work runs in one SQLite transaction that the scope commits or rolls back.
using System.Data;
using System.Data.Common;
using System.Transactions;
using IsolationLevel = System.Data.IsolationLevel;
using Mono.Data.Sqlite;

namespace Stubs.SqlServer
{
    public class SqlServerConnection : DbConnection, IEnlistmentNotification
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        internal SqliteTransaction Enlisted;
        private ConnectionState m_State = ConnectionState.Closed;

        private string m_ConnectionString;

        /// <summary>
        /// SQLite's own enlistment is turned off: this connection enlists itself.
        /// </summary>
        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; Inner.ConnectionString = value + ";Enlist=N"; }
        }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        /// <summary>
        /// LINQ to SQL writes SQL Server 2008's dialect for this version.
        /// </summary>
        public override string ServerVersion { get { return "10.00.1600"; } }
        public override ConnectionState State { get { return m_State; } }

        public override void Open()
        {
            // Opening a connection that is already open does nothing in this stub, unlike
            // SqlConnection, which throws InvalidOperationException.
            if (Inner.State != ConnectionState.Open)
                Inner.Open();
            m_State = ConnectionState.Open;
            if (Transaction.Current != null)
                EnlistTransaction(Transaction.Current);
        }

        public override void Close()
        {
            m_State = ConnectionState.Closed;
            if (Enlisted == null)
                Inner.Close();
        }

        public override void EnlistTransaction(Transaction transaction)
        {
            if (Enlisted != null || transaction == null)
                return;
            Enlisted = Inner.BeginTransaction();
            transaction.EnlistVolatile(this, EnlistmentOptions.None);
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlServerTransaction(this, Inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlServerCommand(this);
        }

        void IEnlistmentNotification.Prepare(PreparingEnlistment preparingEnlistment)
        {
            preparingEnlistment.Prepared();
        }

        void IEnlistmentNotification.Commit(Enlistment enlistment)
        {
            End(true);
            enlistment.Done();
        }

        void IEnlistmentNotification.Rollback(Enlistment enlistment)
        {
            End(false);
            enlistment.Done();
        }

        void IEnlistmentNotification.InDoubt(Enlistment enlistment)
        {
            End(false);
            enlistment.Done();
        }

        private void End(bool commit)
        {
            var transaction = Enlisted;
            Enlisted = null;
            if (commit)
                transaction.Commit();
            else if (transaction.Connection != null)
                transaction.Rollback();
            if (m_State == ConnectionState.Closed)
                Inner.Close();
        }
    }

    internal class SqlServerTransaction : DbTransaction
    {
        private readonly SqlServerConnection m_Connection;
        internal readonly SqliteTransaction Inner;

        public SqlServerTransaction(SqlServerConnection connection, SqliteTransaction inner)
        {
            m_Connection = connection;
            Inner = inner;
        }

        protected override DbConnection DbConnection { get { return m_Connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }
}

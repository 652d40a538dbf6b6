// Stand-in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0), which cannot be had on Linux:
// the System.Data.OleDb classes and members that the application calls, handing the work on to
// SQLite through Mono.Data.Sqlite. The Access SQL is translated by JetSql.cs.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;

        public string ConnectionString { get; set; }

        public void Open()
        {
            string provider = string.Empty, source = string.Empty;
            foreach (string part in (ConnectionString ?? string.Empty).Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string key = part.Substring(0, eq).Trim().ToLowerInvariant();
                string value = part.Substring(eq + 1).Trim();
                if (key == "provider") provider = value;
                else if (key == "data source") source = value;
            }
            if (provider.IndexOf("Jet.OLEDB", StringComparison.OrdinalIgnoreCase) < 0
                && provider.IndexOf("ACE.OLEDB", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new InvalidOperationException("The '" + provider + "' provider is not registered on the local machine.");
            }
            if (!Path.IsPathRooted(source))
            {
                source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, source);
            }
            if (!File.Exists(source))
            {
                // A missing file throws InvalidOperationException here, while the Jet provider
                // reports it as an OleDbException with this message.
                throw new InvalidOperationException("Could not find file '" + source + "'.");
            }
            JetSql.RegisterFunctions();
            Inner = new SqliteConnection("Data Source=" + source + ";Version=3;FailIfMissing=True;Default Timeout=30");
            Inner.Open();
            using (SqliteCommand pragma = Inner.CreateCommand())
            {
                pragma.CommandText = "PRAGMA foreign_keys = ON; PRAGMA busy_timeout = 30000;";
                pragma.ExecuteNonQuery();
            }
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Inner.BeginTransaction());
        }

        public void Dispose()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }
    }

    public sealed class OleDbTransaction
    {
        internal SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit() { Inner.Commit(); }
    }

    public sealed class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
        public void AddRange(Array values)
        {
            foreach (OleDbParameter p in values) Add(p);
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand() { }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        /// <summary>
        /// CommandType is stored but never read by Prepare, so the text is always run as SQL,
        /// unlike OleDbCommand, which handles StoredProcedure and TableDirect differently.
        /// </summary>
        public CommandType CommandType { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbTransaction Transaction { get; set; }

        public OleDbParameterCollection Parameters { get { return parameters; } }

        // Builds the SQLite command: the Access SQL translated, positional "?" values bound in order.
        internal SqliteCommand Prepare()
        {
            SqliteCommand cmd = Connection.Inner.CreateCommand();
            cmd.CommandText = JetSql.Translate(CommandText);
            if (Transaction != null) cmd.Transaction = Transaction.Inner;
            foreach (OleDbParameter p in parameters)
            {
                cmd.Parameters.Add(new SqliteParameter { Value = JetSql.ToStored(p.Value) });
            }
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Prepare())
            {
                try { return cmd.ExecuteNonQuery(); }
                catch (SqliteException ex) { throw JetSql.JetError(ex); }
            }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Prepare())
            {
                try
                {
                    return cmd.ExecuteScalar();
                }
                catch (SqliteException ex) { throw JetSql.JetError(ex); }
            }
        }

        public void Dispose() { }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter() { }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, connection);
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet)
        {
            // Prepare reads Connection.Inner, so Fill needs a connection opened beforehand, while
            // the real OleDbDataAdapter opens a closed connection itself and closes it again
            // afterwards.
            using (SqliteCommand cmd = SelectCommand.Prepare())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                try { return adapter.Fill(dataSet); }
                catch (SqliteException ex) { throw JetSql.JetError(ex); }
            }
        }

        public void Dispose() { }
    }
}

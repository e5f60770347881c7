/*
 * Wraps one SQLite connection for the settings and labels files and reads their structure: table
 * names, column names and row counts. The constructor opens the connection and hides any failure,
 * so callers check IsConnect before relying on it. GenerateSchema fills Schema from
 * GetListTablesName and, if asked, GetListColumnsName. Both of those go through ReadColumn, which
 * collects one column of a query's rows as text. GetFreeQuery hands out a Query whose command the
 * caller must release with End.
 */
namespace Functions
{
    using System;
    using System.Collections.Generic;
    using Devart.Data.SQLite;

    /// <summary>An open SQLite file (the settings or the labels database) and what it holds.</summary>
    public class SqliteDataBase : IDisposable
    {
        /// <summary>
        /// The single connection that every command of this object is created on; Dispose releases
        /// it.
        /// </summary>
        private readonly SQLiteConnection connection;

        /// <summary>Table name to the list of its column names, filled by GenerateSchema.</summary>
        public Dictionary<string, object> Schema { get; private set; }

        /// <summary>
        /// This is false when the constructor's Open failed, because that exception is caught and
        /// the connection stays closed.
        /// </summary>
        public bool IsConnect
        {
            get { return connection.State == System.Data.ConnectionState.Open; }
        }

        public SqliteDataBase(string connectionString)
        {
            connection = new SQLiteConnection(connectionString);
            Schema = new Dictionary<string, object>();
            // A bad path or a locked file does not throw here; it only leaves IsConnect false.
            try
            {
                connection.Open();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The caller owns the returned command and must call End on the Query to close its reader
        /// and dispose the command.
        /// </summary>
        public Query GetFreeQuery()
        {
            return new Query(connection.CreateCommand());
        }

        /// <summary>Reads the tables, and with columns set their column names too.</summary>
        public void GenerateSchema(bool columns)
        {
            // Clearing first lets GenerateSchema run again, since Dictionary.Add throws on a table
            // name that is already present.
            Schema.Clear();
            foreach (string table in GetListTablesName())
            {
                // Without columns, each table name maps to null rather than to an empty list.
                Schema.Add(table, columns ? GetListColumnsName(table) : null);
            }
        }

        public List<string> GetListTablesName()
        {
            return ReadColumn("select name from sqlite_master where type = 'table' order by name", 0);
        }

        public List<string> GetListColumnsName(string tableName)
        {
            return ReadColumn("pragma table_info(" + QuoteName(tableName) + ")", 1);
        }

        public long GetRowsCount(string tableName)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "select count(*) from " + QuoteName(tableName);
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>Deletes every row of the table; false when that fails.</summary>
        public bool EmptyTable(string tableName)
        {
            try
            {
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "delete from " + QuoteName(tableName);
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Dispose()
        {
            connection.Dispose();
        }

        /// <summary>
        /// Returns the value at the given ordinal of every row as text; Convert.ToString turns
        /// DBNull into "".
        /// </summary>
        private List<string> ReadColumn(string sql, int ordinal)
        {
            List<string> values = new List<string>();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read()) values.Add(Convert.ToString(reader[ordinal]));
                }
            }
            return values;
        }

        /// <summary>
        /// Doubles any inner quote and wraps the name in quotes, so my"t becomes "my""t" and is
        /// read as one identifier.
        /// </summary>
        private static string QuoteName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>A command on an open database and the reader of its last query.</summary>
    public class Query
    {
        public SQLiteCommand Cmd;
        public SQLiteDataReader Dr;

        public Query(SQLiteCommand command)
        {
            Cmd = command;
        }

        /// <summary>
        /// Closes the open reader before disposing the command it came from; a Query that never
        /// read anything has a null Dr and only loses its command.
        /// </summary>
        public void End()
        {
            if (Dr != null && !Dr.IsClosed) Dr.Close();
            Cmd.Dispose();
        }
    }
}

namespace Functions
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text.RegularExpressions;
    using Mono.Data.Sqlite;

    /// <summary>
    /// One of the ministry's MS-Access files. Jet/ACE can't be had here, so the files are SQLite
    /// files opened through Mono.Data.Sqlite; the Access SQL the forms send runs on them through
    /// <see cref="AccessCommand"/>.
    /// </summary>
    public class AccessDataBase : IDisposable
    {
        public AccessCommand Cmd;

        public SqliteDataReader Dr;

        private readonly SqliteConnection connection;

        /// <summary>Opens an existing file; a missing file or one that is not a database leaves IsConnect false.</summary>
        public AccessDataBase(string fileName)
        {
            if (!File.Exists(fileName)) return;
            try
            {
                connection = new SqliteConnection("Data Source=" + fileName);
                connection.Open();
                Cmd = new AccessCommand(connection.CreateCommand());
                // Reading the schema fails at once for a file that is not a database.
                Cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master";
                Cmd.ExecuteScalar();
            }
            catch (Exception)
            {
                Dispose();
            }
        }

        public bool IsConnect
        {
            get { return connection != null && connection.State == ConnectionState.Open; }
        }

        public bool TableExist(string[] tableNames)
        {
            foreach (string tableName in tableNames)
            {
                Cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = ?";
                Cmd.Parameters.Clear();
                Cmd.Parameters.AddWithValue(null, tableName);
                bool exists = Convert.ToInt32(Cmd.ExecuteScalar()) != 0;
                Cmd.Parameters.Clear();
                if (!exists) return false;
            }
            return true;
        }

        public bool ColumnExist(string tableName, string columnName)
        {
            Cmd.CommandText = "PRAGMA table_info([" + tableName + "])";
            using (SqliteDataReader reader = Cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    if (string.Equals(reader["name"].ToString(), columnName, StringComparison.OrdinalIgnoreCase)) return true;
                }
            }
            return false;
        }

        public void Dispose()
        {
            if (Dr != null) Dr.Close();
            if (connection != null) connection.Dispose();
        }
    }

    /// <summary>
    /// The command of an <see cref="AccessDataBase"/>, used as the forms use OleDbCommand. Its ?
    /// parameters bind in order, as in OleDb; Access SQL that SQLite has no syntax for is handed on
    /// in the SQLite form that does the same.
    /// </summary>
    public sealed class AccessCommand
    {
        // ALTER TABLE t ALTER COLUMN c TEXT(n) widens a column; SQLite text has no width, so it only
        // has to check that the table and the column are there.
        private static readonly Regex AlterColumn = new Regex(@"^\s*ALTER\s+TABLE\s+(\S+)\s+ALTER\s+COLUMN\s+(\S+)\s", RegexOptions.IgnoreCase);

        private readonly SqliteCommand command;

        public AccessCommand(SqliteCommand command)
        {
            this.command = command;
        }

        public string CommandText { get; set; }

        public SqliteParameterCollection Parameters
        {
            get { return command.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            Prepare();
            return command.ExecuteNonQuery();
        }

        public object ExecuteScalar()
        {
            Prepare();
            return command.ExecuteScalar();
        }

        public SqliteDataReader ExecuteReader()
        {
            Prepare();
            return command.ExecuteReader();
        }

        private void Prepare()
        {
            Match alter = AlterColumn.Match(CommandText);
            command.CommandText = alter.Success ? "SELECT " + alter.Groups[2].Value + " FROM " + alter.Groups[1].Value + " LIMIT 0" : CommandText;
        }
    }
}

namespace Functions
{
    using System;
    using Mono.Data.Sqlite;

    /// <summary>
    /// One of the ministry's MS-Access files, which here are SQLite files opened through
    /// Mono.Data.Sqlite. Placeholder until issue 6.
    /// </summary>
    public class AccessDataBase : IDisposable
    {
        public SqliteCommand Cmd;

        public SqliteDataReader Dr;

        public AccessDataBase(string fileName)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, open");
        }

        public bool IsConnect
        {
            get { throw new NotImplementedException("issue 6: Ministry Access files, IsConnect"); }
        }

        public bool TableExist(string[] tableNames)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, TableExist");
        }

        public bool ColumnExist(string tableName, string columnName)
        {
            throw new NotImplementedException("issue 6: Ministry Access files, ColumnExist");
        }

        public void Dispose()
        {
            throw new NotImplementedException("issue 6: Ministry Access files, Dispose");
        }
    }
}

// Stand-in for Devart dotConnect for SQLite (Devart.Data.SQLite), which can't be had here:
// the few classes the program calls, handing on to Mono.Data.Sqlite (Debian libmono-sqlite4.0-cil).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Devart.Data.SQLite
{
    public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SQLiteConnectionStringBuilder() { }
        public SQLiteConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        public string DataSource
        {
            get { return TryGetValue("Data Source", out object v) ? Convert.ToString(v, CultureInfo.InvariantCulture) : ""; }
            set { this["Data Source"] = value; }
        }
        public bool Pooling
        {
            get { return TryGetValue("Pooling", out object v) && Convert.ToBoolean(v, CultureInfo.InvariantCulture); }
            set { this["Pooling"] = value; }
        }
        public bool ReadUncommitted
        {
            get { return TryGetValue("Read Uncommitted", out object v) && Convert.ToBoolean(v, CultureInfo.InvariantCulture); }
            set { this["Read Uncommitted"] = value; }
        }
    }

    public class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        string connectionString = "";

        public SQLiteConnection() { }
        public SQLiteConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }
        public override string Database { get { return "main"; } }
        public override string DataSource { get { return new SQLiteConnectionStringBuilder(connectionString).DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        // A missing database file is an error unless FailIfMissing=False asks for a new one; only
        // the keys Mono knows are handed on.
        public override void Open()
        {
            var b = new SQLiteConnectionStringBuilder(connectionString);
            string path = b.DataSource;
            if (Path.DirectorySeparatorChar == '/') path = path.Replace('\\', '/');
            bool failIfMissing = !b.TryGetValue("FailIfMissing", out object fail) || Convert.ToBoolean(fail, CultureInfo.InvariantCulture);
            if (failIfMissing && path != ":memory:" && !File.Exists(path))
                throw new FileNotFoundException("SQLite database file not found: " + path, path);
            var m = new DbConnectionStringBuilder();
            m["Data Source"] = path;
            m["Version"] = 3;
            m["Pooling"] = b.Pooling;
            m["FailIfMissing"] = failIfMissing && path != ":memory:";
            Inner.ConnectionString = m.ConnectionString;
            Inner.Open();
            if (b.ReadUncommitted)
                using (var c = Inner.CreateCommand()) { c.CommandText = "PRAGMA read_uncommitted = 1"; c.ExecuteNonQuery(); }
        }
        public override void Close() { Inner.Close(); }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(); }
        public new SQLiteCommand CreateCommand() { return new SQLiteCommand("", this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public class SQLiteCommand : DbCommand
    {
        readonly SqliteCommand inner = new SqliteCommand();
        readonly SQLiteParameterCollection parameters = new SQLiteParameterCollection();
        SQLiteConnection connection;
        DbTransaction transaction;

        public SQLiteCommand() { }
        public SQLiteCommand(string commandText) { CommandText = commandText; }
        public SQLiteCommand(string commandText, SQLiteConnection connection) { CommandText = commandText; this.connection = connection; }

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SQLiteConnection Connection { get { return connection; } set { connection = value; } }
        protected override DbConnection DbConnection { get { return connection; } set { connection = (SQLiteConnection)value; } }
        public new SQLiteParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get { return transaction; } set { transaction = value; } }
        protected override DbParameter CreateDbParameter() { return new SQLiteParameter(); }
        public new SQLiteParameter CreateParameter() { return new SQLiteParameter(); }

        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Prepare does nothing in this stub, so the statement is compiled only when Mono's command
        /// runs it; under the DbCommand contract, Prepare creates a prepared version of the command
        /// on the data source before it runs.
        /// </summary>
        public override void Prepare() { }
        public override int ExecuteNonQuery() { return Prepared().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Prepared().ExecuteScalar(); }
        public new SQLiteDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
        public new SQLiteDataReader ExecuteReader(CommandBehavior behavior) { return new SQLiteDataReader(Prepared().ExecuteReader(behavior)); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }

        // Hands the text and parameters to Mono's command. Mono matches names with their prefix, so an
        // unprefixed name gets the prefix (: @ $) the SQL text uses for it; names the SQL lacks are left out.
        SqliteCommand Prepared()
        {
            if (connection == null) throw new InvalidOperationException("SQLiteCommand has no connection.");
            inner.Connection = connection.Inner;
            inner.CommandText = CommandText;
            inner.CommandTimeout = CommandTimeout;
            inner.Transaction = transaction as SqliteTransaction;
            inner.Parameters.Clear();
            string sql = CommandText ?? "";
            foreach (SQLiteParameter p in parameters)
            {
                string name = p.ParameterName ?? "";
                if (name.Length > 0 && ":@$".IndexOf(name[0]) < 0)
                {
                    Match m = Regex.Match(sql, "[:@$]" + Regex.Escape(name) + @"(?![\w$])");
                    if (!m.Success) continue;
                    name = m.Value;
                }
                object value = p.Value ?? DBNull.Value;
                if (value is Enum) value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
                var mp = new SqliteParameter(name, value);
                if (p.DbTypeSet) mp.DbType = p.DbType;
                inner.Parameters.Add(mp);
            }
            return inner;
        }
    }

    public class SQLiteParameter : DbParameter
    {
        DbType dbType = DbType.String;
        internal bool DbTypeSet;

        public SQLiteParameter() { }
        public SQLiteParameter(string name, object value) { ParameterName = name; Value = value; }

        public override DbType DbType { get { return dbType; } set { dbType = value; DbTypeSet = true; } }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; } = "";
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = "";
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { dbType = DbType.String; DbTypeSet = false; }
    }

    public class SQLiteParameterCollection : DbParameterCollection
    {
        readonly List<SQLiteParameter> list = new List<SQLiteParameter>();

        public SQLiteParameter AddWithValue(string parameterName, object value) { return Add(new SQLiteParameter(parameterName, value)); }
        public SQLiteParameter Add(SQLiteParameter parameter) { list.Add(parameter); return parameter; }
        public SQLiteParameter Add(string parameterName, DbType dbType) { return Add(new SQLiteParameter(parameterName, null) { DbType = dbType }); }
        public new SQLiteParameter this[int index] { get { return list[index]; } set { list[index] = value; } }
        public new SQLiteParameter this[string name] { get { return list[Find(name)]; } set { list[Find(name)] = value; } }

        public override int Count { get { return list.Count; } }
        public override object SyncRoot { get { return list; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }
        public override int Add(object value) { list.Add((SQLiteParameter)value); return list.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { list.Clear(); }
        public override bool Contains(object value) { return list.Contains(value as SQLiteParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
        public override int IndexOf(object value) { return list.IndexOf(value as SQLiteParameter); }
        public override int IndexOf(string parameterName) { return list.FindIndex(p => Bare(p.ParameterName) == Bare(parameterName)); }
        public override void Insert(int index, object value) { list.Insert(index, (SQLiteParameter)value); }
        public override void Remove(object value) { list.Remove(value as SQLiteParameter); }
        public override void RemoveAt(int index) { list.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { list.RemoveAt(Find(parameterName)); }
        protected override DbParameter GetParameter(int index) { return list[index]; }
        protected override DbParameter GetParameter(string parameterName) { return list[Find(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { list[index] = (SQLiteParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { list[Find(parameterName)] = (SQLiteParameter)value; }

        static string Bare(string name) { return (name ?? "").TrimStart(':', '@', '$').ToLowerInvariant(); }
        int Find(string name)
        {
            int i = IndexOf(name);
            if (i < 0) throw new IndexOutOfRangeException("No parameter named " + name);
            return i;
        }
    }

    // Typed getters convert the stored value (SQLite keeps integers as long) with Convert.
    public class SQLiteDataReader : DbDataReader
    {
        readonly SqliteDataReader inner;
        internal SQLiteDataReader(SqliteDataReader inner) { this.inner = inner; }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override void Close() { inner.Close(); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override object GetValue(int ordinal) { return inner.IsDBNull(ordinal) ? DBNull.Value : inner.GetValue(ordinal); }
        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }
        public string GetString(string columnName) { return GetString(GetOrdinal(columnName)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}

// LoginManagerForm.cs has `using Devart.Common;` (it uses nothing from it): an empty namespace so the directive resolves.
namespace Devart.Common { }

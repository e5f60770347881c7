// Stand-in for Devart LinqConnect (Devart.Data.Linq), which can't be had here: a small DataContext and Table<T>
// over the Devart.Data.SQLite stand-in, handing on to Mono.Data.Sqlite. Tables are read whole when a query runs
// and LINQ-to-objects does the rest; entities are mapped with the System.Data.Linq.Mapping attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Devart.Data.SQLite;

namespace Devart.Data.Linq
{
    public class DataContext : IDisposable
    {
        readonly SQLiteConnection connection;
        readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();
        // Per entity type: primary key text -> tracked entity with the values it had when loaded.
        readonly Dictionary<Type, Dictionary<string, Tracked>> tracked = new Dictionary<Type, Dictionary<string, Tracked>>();

        sealed class Tracked { public object Entity; public Member[] Members; public object[] Values; }

        internal sealed class Member
        {
            public string Column; public bool IsKey; public Type Type; public MemberInfo Info;
            public object Get(object o) { return Info is PropertyInfo p ? p.GetValue(o, null) : ((FieldInfo)Info).GetValue(o); }
            public void Set(object o, object v)
            {
                if (Info is PropertyInfo p) p.SetValue(o, v, null); else ((FieldInfo)Info).SetValue(o, v);
            }
        }

        public DataContext(string connectionString) { connection = new SQLiteConnection(connectionString); }

        public DbConnection Connection { get { return connection; } }

        public void Dispose() { connection.Dispose(); }

        public Table<T> GetTable<T>() where T : class, new()
        {
            if (!tables.TryGetValue(typeof(T), out object t)) tables[typeof(T)] = t = new Table<T>(this);
            return (Table<T>)t;
        }

        public int ExecuteCommand(string command, params object[] parameters)
        {
            return Use(() => { using (var cmd = Build(command, parameters)) return cmd.ExecuteNonQuery(); });
        }

        // T a primitive/string: first column of each row; otherwise each column goes to the member of its name.
        public IEnumerable<T> ExecuteQuery<T>(string query, params object[] parameters)
        {
            return Use(() =>
            {
                var result = new List<T>();
                using (var cmd = Build(query, parameters))
                using (var r = cmd.ExecuteReader())
                {
                    if (IsScalar(typeof(T)))
                    {
                        while (r.Read()) result.Add((T)ConvertTo(r.GetValue(0), typeof(T)));
                        return result;
                    }
                    Member[] map = Map(typeof(T), r);
                    while (r.Read())
                    {
                        T item = Activator.CreateInstance<T>();
                        for (int i = 0; i < map.Length; i++)
                            if (map[i] != null) map[i].Set(item, ConvertTo(r.GetValue(i), map[i].Type));
                        result.Add(item);
                    }
                }
                return result;
            });
        }

        // Writes back the changed members of tracked entities (UPDATE ... WHERE key = original key), in one transaction.
        public void SubmitChanges()
        {
            // The public LinqConnect DataContext also inserts and deletes entities queued with
            // InsertOnSubmit and DeleteOnSubmit; this stub has neither and only issues UPDATEs for
            // changed tracked entities.
            var done = new List<KeyValuePair<Tracked, object[]>>();
            Use(() =>
            {
                using (DbTransaction tx = connection.BeginTransaction())
                {
                    foreach (var type in tracked)
                        foreach (Tracked t in type.Value.Values)
                        {
                            object[] now = t.Members.Select(m => m.Get(t.Entity)).ToArray();
                            var changed = Enumerable.Range(0, now.Length).Where(i => !Same(now[i], t.Values[i])).ToList();
                            if (changed.Count == 0) continue;
                            var sql = new StringBuilder("UPDATE [" + TableName(type.Key) + "] SET ");
                            var args = new List<object>();
                            foreach (int i in changed)
                            {
                                sql.Append(args.Count > 0 ? ", " : "").Append("[" + t.Members[i].Column + "] = {" + args.Count + "}");
                                args.Add(now[i]);
                            }
                            sql.Append(" WHERE ");
                            bool first = true;
                            for (int i = 0; i < now.Length; i++)
                            {
                                if (!t.Members[i].IsKey) continue;
                                sql.Append(first ? "" : " AND ").Append("[" + t.Members[i].Column + "] = {" + args.Count + "}");
                                args.Add(t.Values[i]);
                                first = false;
                            }
                            using (var cmd = Build(sql.ToString(), args.ToArray()))
                            {
                                cmd.Transaction = tx;
                                cmd.ExecuteNonQuery();
                            }
                            done.Add(new KeyValuePair<Tracked, object[]>(t, now));
                        }
                    tx.Commit();
                }
                return 0;
            });
            foreach (var d in done) d.Key.Values = d.Value;
        }

        // Puts the values read from the database back into the tracked entities.
        public void RejectChanges()
        {
            foreach (var type in tracked.Values)
                foreach (Tracked t in type.Values)
                    for (int i = 0; i < t.Members.Length; i++)
                        if (!Same(t.Members[i].Get(t.Entity), t.Values[i])) t.Members[i].Set(t.Entity, t.Values[i]);
        }

        // Reads the whole table. An entity whose key is already tracked comes back as the same instance:
        // refreshed from the row when it has no pending changes, left as it is when it has.
        internal List<T> Load<T>() where T : class, new()
        {
            return Use(() =>
            {
                var rows = new List<object[]>();
                Member[] map;
                using (var cmd = Build("SELECT * FROM [" + TableName(typeof(T)) + "]", null))
                using (var r = cmd.ExecuteReader())
                {
                    map = Map(typeof(T), r);
                    while (r.Read())
                    {
                        var row = new object[map.Length];
                        for (int i = 0; i < map.Length; i++)
                            if (map[i] != null) row[i] = ConvertTo(r.GetValue(i), map[i].Type);
                        rows.Add(row);
                    }
                }
                var cols = Enumerable.Range(0, map.Length).Where(i => map[i] != null).ToArray();
                Member[] members = cols.Select(i => map[i]).ToArray();
                bool keyed = members.Any(m => m.IsKey);
                if (!tracked.TryGetValue(typeof(T), out var byKey)) tracked[typeof(T)] = byKey = new Dictionary<string, Tracked>();
                var result = new List<T>(rows.Count);
                foreach (object[] row in rows)
                {
                    object[] values = cols.Select(i => row[i]).ToArray();
                    string key = keyed ? string.Join("\u0001", members.Select((m, i) => m.IsKey ? Convert.ToString(values[i], CultureInfo.InvariantCulture) : null).Where(s => s != null)) : null;
                    if (key != null && byKey.TryGetValue(key, out Tracked t))
                    {
                        bool pending = Enumerable.Range(0, t.Members.Length).Any(i => !Same(t.Members[i].Get(t.Entity), t.Values[i]));
                        if (!pending)
                        {
                            for (int i = 0; i < members.Length; i++) members[i].Set(t.Entity, values[i]);
                            t.Members = members;
                            t.Values = values;
                        }
                        result.Add((T)t.Entity);
                        continue;
                    }
                    var e = new T();
                    for (int i = 0; i < members.Length; i++) members[i].Set(e, values[i]);
                    // Rows of a type with no primary-key column are never tracked, so changes to
                    // them are not written back by SubmitChanges.
                    if (key != null) byKey[key] = new Tracked { Entity = e, Members = members, Values = values };
                    result.Add(e);
                }
                return result;
            });
        }

        // Opens the connection for the call when the caller hasn't, and closes it again afterwards.
        R Use<R>(Func<R> action)
        {
            bool open = connection.State != ConnectionState.Open;
            if (open) connection.Open();
            try { return action(); }
            finally { if (open) connection.Close(); }
        }

        // {n} and '{n}' become the parameter @pn bound to parameters[n]; nothing is formatted into the SQL.
        SQLiteCommand Build(string sql, object[] parameters)
        {
            var cmd = connection.CreateCommand();
            int count = parameters == null ? 0 : parameters.Length;
            var used = new HashSet<int>();
            cmd.CommandText = Regex.Replace(sql, @"'\{(\d+)\}'|\{(\d+)\}", m =>
            {
                int n = int.Parse(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value, CultureInfo.InvariantCulture);
                if (n >= count) return m.Value;
                used.Add(n);
                return "@p" + n;
            });
            foreach (int n in used) cmd.Parameters.AddWithValue("p" + n, parameters[n] ?? DBNull.Value);
            return cmd;
        }

        static string TableName(Type t)
        {
            var a = (TableAttribute)Attribute.GetCustomAttribute(t, typeof(TableAttribute));
            return a != null && !string.IsNullOrEmpty(a.Name) ? a.Name : t.Name;
        }

        // For each reader column, the member it goes to (or null): a [Column] member of that name,
        // else a public read/write property or public field of that name (case-insensitive).
        static Member[] Map(Type t, DbDataReader r)
        {
            var members = new List<Member>();
            const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (MemberInfo mi in t.GetProperties(all).Cast<MemberInfo>().Concat(t.GetFields(all)))
            {
                var pi = mi as PropertyInfo;
                if (pi != null && (pi.GetIndexParameters().Length > 0 || !pi.CanWrite || !pi.CanRead)) continue;
                var col = (ColumnAttribute)Attribute.GetCustomAttribute(mi, typeof(ColumnAttribute));
                bool isPublic = pi != null ? pi.GetGetMethod() != null && pi.GetSetMethod() != null : ((FieldInfo)mi).IsPublic;
                if (col == null && !isPublic) continue;
                members.Add(new Member
                {
                    Column = col != null && !string.IsNullOrEmpty(col.Name) ? col.Name : mi.Name,
                    IsKey = col != null && col.IsPrimaryKey,
                    Type = pi != null ? pi.PropertyType : ((FieldInfo)mi).FieldType,
                    Info = mi,
                });
            }
            var attributed = new HashSet<MemberInfo>(members.Where(m => Attribute.IsDefined(m.Info, typeof(ColumnAttribute))).Select(m => m.Info));
            var map = new Member[r.FieldCount];
            for (int i = 0; i < map.Length; i++)
            {
                string name = r.GetName(i);
                var match = members.Where(m => string.Equals(m.Column, name, StringComparison.OrdinalIgnoreCase)).ToList();
                map[i] = match.FirstOrDefault(m => attributed.Contains(m.Info)) ?? match.FirstOrDefault();
                if (map[i] != null) members.Remove(map[i]);
            }
            return map;
        }

        static bool IsScalar(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime)
                || t == typeof(Guid) || t == typeof(byte[]) || t == typeof(object);
        }

        // Database value -> member type: DBNull gives default; SQLite's longs, doubles and texts are converted.
        internal static object ConvertTo(object v, Type t)
        {
            if (v == null || v is DBNull) return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ChangeType(v, Enum.GetUnderlyingType(t), CultureInfo.InvariantCulture));
            if (t == typeof(bool) && v is string s) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (t == typeof(Guid)) return v is byte[] b ? new Guid(b) : new Guid(Convert.ToString(v, CultureInfo.InvariantCulture));
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        static bool Same(object a, object b)
        {
            if (a is byte[] x && b is byte[] y) return x.SequenceEqual(y);
            return Equals(a, b);
        }
    }

    // A table of the context: rows are read each time a query over it runs (not when the query is built),
    // mapped to entities, and the standard Queryable operators run over them as LINQ-to-objects.
    public sealed class Table<TEntity> : EnumerableQuery<TEntity> where TEntity : class, new()
    {
        internal Table(DataContext context) : base(new Rows(context)) { Context = context; }

        public DataContext Context { get; }

        sealed class Rows : IEnumerable<TEntity>
        {
            readonly DataContext context;
            public Rows(DataContext context) { this.context = context; }
            public IEnumerator<TEntity> GetEnumerator() { return context.Load<TEntity>().GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
}

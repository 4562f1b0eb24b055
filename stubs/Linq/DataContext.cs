// Replacement for LINQ to SQL (System.Data.Linq.DataContext and Table<T>) on the phone's local
// database: "Data Source=isostore:/NAME" is the file NAME in the folder named by the environment
// variable ISOSTORE (else "isostore" in the current folder). All contexts on one file share its
// rows, as one database would; SubmitChanges applies the queued inserts and deletes and writes
// every table to the file, edited rows included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace System.Data.Linq
{
    /// <summary>
    /// Each context builds its Table&lt;T&gt; fields by reflection over the store's shared lists
    /// and keeps its own queue of inserts and deletes until SubmitChanges. Unlike LINQ to SQL,
    /// there is no per-context identity cache and no change tracking. An object read through one
    /// context is the very instance that every other context on the same file sees, and it is
    /// written back on any submit to that file.
    /// </summary>
    public class DataContext : IDisposable
    {
        readonly Store store;
        readonly List<KeyValuePair<object, bool>> pending = new List<KeyValuePair<object, bool>>();
        bool disposed;

        public DataContext(string connectionString)
        {
            string name = connectionString.Substring(connectionString.IndexOf('=') + 1).Trim().Replace("isostore:/", "");
            string folder = Environment.GetEnvironmentVariable("ISOSTORE");
            store = Store.Open(Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(folder) ? "isostore" : folder, name)));
            foreach (FieldInfo field in GetType().GetFields())
                if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(Table<>))
                    field.SetValue(this, Activator.CreateInstance(field.FieldType, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this, store.Rows(field.FieldType.GetGenericArguments()[0]) }, null));
        }

        public bool DatabaseExists() { return File.Exists(store.Path); }

        public void CreateDatabase() { store.Save(); }

        public void DeleteDatabase()
        {
            store.Clear();
            File.Delete(store.Path);
        }

        public void SubmitChanges() { SubmitChanges(ConflictMode.FailOnFirstConflict); }

        /// <summary>
        /// A queued insert whose primary key is already stored is dropped from the queue and
        /// throws DuplicateKeyException before anything is applied.
        /// </summary>
        public void SubmitChanges(ConflictMode failureMode)
        {
            // failureMode is ignored here, whereas LINQ to SQL uses it to choose whether
            // concurrency conflicts stop the submit at the first one or are all collected.
            CheckDisposed();
            foreach (var change in pending.Where(c => c.Value).ToList())
            {
                IList rows = store.Rows(change.Key.GetType());
                string key = Store.Key(change.Key);
                if (rows.Cast<object>().Any(r => Store.Key(r) == key && !pending.Any(c => !c.Value && c.Key == r)))
                {
                    pending.Remove(change);
                    throw new DuplicateKeyException();
                }
            }
            foreach (var change in pending.Where(c => !c.Value)) store.Rows(change.Key.GetType()).Remove(change.Key);
            foreach (var change in pending.Where(c => c.Value)) store.Rows(change.Key.GetType()).Add(change.Key);
            pending.Clear();
            store.Save();
        }

        /// <summary>
        /// As with LINQ to SQL, a disposed context refuses every later query and submit.
        /// </summary>
        public void Dispose()
        {
            pending.Clear();
            disposed = true;
        }

        internal void CheckDisposed()
        {
            if (disposed) throw new ObjectDisposedException(GetType().Name);
        }

        internal void Queue(object entity, bool insert) { pending.Add(new KeyValuePair<object, bool>(entity, insert)); }
    }

    /// <summary>
    /// Enumerates the stored rows; inserts and deletes wait for SubmitChanges.
    /// </summary>
    public sealed class Table<TEntity> : IEnumerable<TEntity> where TEntity : class
    {
        readonly DataContext context;
        readonly IList rows;

        internal Table(DataContext context, IList rows)
        {
            this.context = context;
            this.rows = rows;
        }

        public void InsertOnSubmit(TEntity entity) { context.Queue(entity, true); }

        public void DeleteOnSubmit(TEntity entity) { context.Queue(entity, false); }

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : TEntity
        {
            foreach (TSubEntity entity in entities) context.Queue(entity, false);
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            context.CheckDisposed();
            // The copy is enumerated in memory, so queries over a table run as LINQ to Objects.
            // The real Table<T> is IQueryable and translates queries to the database.
            return rows.Cast<TEntity>().ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// The rows of one database file, one list per entity type, kept as XML: an element per row
    /// named by its type, an attribute per column that has a value.
    /// </summary>
    sealed class Store
    {
        static readonly Dictionary<string, Store> open = new Dictionary<string, Store>();
        readonly Dictionary<Type, IList> tables = new Dictionary<Type, IList>();
        XElement file;

        public readonly string Path;

        Store(string path) { Path = path; }

        public static Store Open(string path)
        {
            lock (open)
            {
                Store store;
                if (!open.TryGetValue(path, out store))
                {
                    open[path] = store = new Store(path);
                    if (File.Exists(path)) store.file = XElement.Load(path);
                }
                return store;
            }
        }

        public IList Rows(Type type)
        {
            IList rows;
            if (!tables.TryGetValue(type, out rows))
            {
                tables[type] = rows = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
                if (file != null)
                    foreach (XElement row in file.Elements(type.Name))
                    {
                        object entity = Activator.CreateInstance(type);
                        foreach (PropertyInfo column in Columns(type))
                        {
                            XAttribute value = row.Attribute(column.Name);
                            if (value != null) column.SetValue(entity, Parse(value.Value, column.PropertyType));
                        }
                        rows.Add(entity);
                    }
            }
            return rows;
        }

        public void Clear()
        {
            file = null;
            foreach (IList rows in tables.Values) rows.Clear();
        }

        public void Save()
        {
            XElement content = new XElement("database", file == null ? null : file.Elements().Where(e => !tables.Keys.Any(t => t.Name == e.Name.LocalName)));
            foreach (var table in tables)
                foreach (object entity in table.Value)
                    content.Add(new XElement(table.Key.Name, Columns(table.Key)
                        .Select(c => new { c.Name, Value = c.GetValue(entity) })
                        .Where(c => c.Value != null)
                        .Select(c => new XAttribute(c.Name, Format(c.Value)))));
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            content.Save(Path);
            file = content;
        }

        public static string Key(object entity)
        {
            return string.Join("\u0001", Columns(entity.GetType())
                .Where(c => c.GetCustomAttribute<ColumnAttribute>().IsPrimaryKey)
                .Select(c => Format(c.GetValue(entity))));
        }

        static IEnumerable<PropertyInfo> Columns(Type type)
        {
            return type.GetProperties().Where(p => p.GetCustomAttribute<ColumnAttribute>() != null);
        }

        static string Format(object value)
        {
            if (value is DateTime) return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static object Parse(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}

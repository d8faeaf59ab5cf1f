// Stand-in for LINQ to SQL on SQL Server Compact. A database file is plain XML in the app's isolated
// storage: <Database> holds one element per row, named by its table (Table.Name or the class name),
// with one attribute per column (Column.Name or the property's name; a null column has none; Binary
// is base64). Queries are LINQ to Objects over the rows; SubmitChanges writes the file back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Linq;

namespace System.Data.Linq
{
    public class DataContext : IDisposable
    {
        private readonly string path;
        private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();
        private XDocument document;

        /// <summary>Takes "isostore:" and a path in isolated storage (or the path alone).</summary>
        public DataContext(string fileOrConnection)
        {
            path = fileOrConnection.StartsWith("isostore:") ? fileOrConnection.Substring(9) : fileOrConnection;
            path = path.TrimStart('/');
        }

        public Table<TEntity> GetTable<TEntity>() where TEntity : class
        {
            object table;
            if (!tables.TryGetValue(typeof(TEntity), out table))
            {
                if (document == null)
                    using (Stream stream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(path, FileMode.Open, FileAccess.Read))
                        document = XDocument.Load(stream);
                tables[typeof(TEntity)] = table = new Table<TEntity>(document.Root);
            }
            return (Table<TEntity>)table;
        }

        /// <summary>Writes every table read through this context (changed rows included) back to the file.</summary>
        public void SubmitChanges()
        {
            if (document == null)
                return;
            foreach (ITable table in tables.Values)
                table.Write(document.Root);
            using (Stream stream = IsolatedStorageFile.GetUserStoreForApplication().OpenFile(path, FileMode.Create))
                document.Save(stream);
        }

        public void Dispose()
        {
            tables.Clear();
            document = null;
        }
    }
}

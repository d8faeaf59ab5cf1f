// Stand-in for LINQ to SQL's Table<T>: the rows of one table of the XML database file, as objects
// whose columns are the properties marked with Column; queried with LINQ to Objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml.Linq;

namespace System.Data.Linq
{
    internal interface ITable
    {
        void Write(XElement database);
    }

    public sealed class Table<TEntity> : IQueryable<TEntity>, ITable where TEntity : class
    {
        private readonly string name;
        private readonly List<KeyValuePair<string, PropertyInfo>> columns = new List<KeyValuePair<string, PropertyInfo>>();
        private readonly List<TEntity> rows;
        private readonly IQueryable<TEntity> query;

        internal Table(XElement database)
        {
            TableAttribute table = typeof(TEntity).GetCustomAttribute<TableAttribute>();
            name = table != null && table.Name != null ? table.Name : typeof(TEntity).Name;
            foreach (PropertyInfo property in typeof(TEntity).GetProperties())
            {
                ColumnAttribute column = property.GetCustomAttribute<ColumnAttribute>();
                if (column != null)
                    columns.Add(new KeyValuePair<string, PropertyInfo>(column.Name ?? property.Name, property));
            }
            // All rows are read into memory once, when the table is made, from the elements named
            // after the table; LINQ to SQL reads the database each time a query runs.
            rows = database.Elements(name).Select(Read).ToList();
            query = rows.AsQueryable();
        }

        private TEntity Read(XElement row)
        {
            TEntity entity = Activator.CreateInstance<TEntity>();
            foreach (var column in columns)
            {
                XAttribute value = row.Attribute(column.Key);
                if (value == null)
                    continue;
                Type type = column.Value.PropertyType;
                if (type == typeof(Binary))
                    column.Value.SetValue(entity, new Binary(Convert.FromBase64String(value.Value)));
                else
                    column.Value.SetValue(entity, Convert.ChangeType(value.Value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture));
            }
            return entity;
        }

        void ITable.Write(XElement database)
        {
            database.Elements(name).Remove();
            foreach (TEntity entity in rows)
            {
                XElement row = new XElement(name);
                foreach (var column in columns)
                {
                    object value = column.Value.GetValue(entity);
                    if (value != null)
                        row.SetAttributeValue(column.Key, value is Binary ? Convert.ToBase64String(((Binary)value).ToArray()) : Convert.ToString(value, CultureInfo.InvariantCulture));
                }
                database.Add(row);
            }
        }

        public Type ElementType { get { return typeof(TEntity); } }
        /// <summary>
        /// Queries run with LINQ to Objects on the loaded list; LINQ to SQL translates them to SQL
        /// and throws NotSupportedException where it can't.
        /// </summary>
        public Expression Expression { get { return query.Expression; } }
        public IQueryProvider Provider { get { return query.Provider; } }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

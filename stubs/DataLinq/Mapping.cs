// Stand-in for LINQ to SQL's mapping attributes: the ones a designer-generated context carries.
// Only Table.Name and Column.Name are read (by Table<T>); the others are kept as the code gives them.
using System;

namespace System.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DatabaseAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ColumnAttribute : Attribute
    {
        public string Name { get; set; }
        public string Storage { get; set; }
        public string DbType { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool CanBeNull { get; set; } = true;
        public UpdateCheck UpdateCheck { get; set; }
    }

    public enum UpdateCheck { Always, Never, WhenChanged }
}

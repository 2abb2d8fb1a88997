using System;

namespace Util.Commons.Attributes
{
    /// <summary>
    /// The table column a property is kept in; a search field also names its sort order and the
    /// search group it belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TableFieldAttribute : Attribute
    {
        public string Name { get; }
        public string Order { get; }
        public string Group { get; }

        public TableFieldAttribute(string name, string order = "", string group = "")
        {
            Name = name;
            Order = order;
            Group = group;
        }
    }

    /// <summary>
    /// Marks the property that is the table's primary key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that holds another record (joined by its key).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsComponentAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property whose value is a Util type kept in several columns (a range).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsGenericComponentAttribute : Attribute
    {
    }
}

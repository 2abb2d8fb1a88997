using System;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using Util.Extensions;

namespace Util
{
    /// <summary>
    /// The members of an enum as combo box items (text from the Description, value the number),
    /// in the order of their values.
    /// </summary>
    public static class Enum<T> where T : struct
    {
        public static List<ItemCombobox> toItemCombobox =>
            System.Enum.GetValues(typeof(T)).Cast<System.Enum>().Select(i => i.getItemFromEnum()).ToList();
    /// The values of an enum as combo items: the number as value, the description as text.
    public static class Enum<T> where T : struct, IConvertible
            System.Enum.GetValues(typeof(T)).Cast<System.Enum>()
                .Select(i => new ItemCombobox(Convert.ToInt32(i), i.toStringDescription()))
                .GroupBy(i => i.ValueInt).Select(g => g.First())
                .ToList();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using Util.Extensions;

namespace Util
{
    /// <summary>
    /// The values of an enum as combo items: the number as value, the description as text.
    /// </summary>
    public static class Enum<T> where T : struct, IConvertible
    {
        public static List<ItemCombobox> toItemCombobox =>
            System.Enum.GetValues(typeof(T)).Cast<System.Enum>()
                .Select(i => new ItemCombobox(Convert.ToInt32(i), i.toStringDescription()))
                .GroupBy(i => i.ValueInt).Select(g => g.First())
                .ToList();
    }
}

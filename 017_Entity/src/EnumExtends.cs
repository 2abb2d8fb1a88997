/*
 * Turns the members of an enum type into item lists for list boxes and combo boxes, collapsing
 * alias members that share a value and optionally dropping zero; toList does the filtering and
 * ordering that every combo box builder reuses.
 */
using DevExpress.Xpf.Editors;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// The struct and IConvertible constraint also admits types such as int, but Enum.GetValues
    /// throws for any T that is not an enum.
    /// </summary>
    public class EnumExtends<T> where T : struct, System.IConvertible
    {
        public static List<ListBoxEditItem> toListBoxEditItem(bool skipZero = false)
        {
            List<ListBoxEditItem> items = new List<ListBoxEditItem>();
            // Distinct compares the boxed enum values, so alias members such as TIPO_CARTAO.Pix
            // and PIX give one item; which alias name ToString then returns is not fixed.
            foreach (System.Enum item in System.Enum.GetValues(typeof(T)).Cast<System.Enum>().Distinct())
            {
                if (skipZero && item.toInt().isZero())
                    continue;
                items.Add(new ListBoxEditItem()
                {
                    Content = item.toStringDescription().isNotEmpty() ? item.toStringDescription() : item.ToString(),
                    Tag = item,
                    Name = item.ToString(),
                    IsSelected = true
                });
            } //foreach
            return items;
        }



        public static List<T> toList(bool skipZero = false, bool orderByDescription = true)
        {
            var q = System.Enum.GetValues(typeof(T)).Cast<System.Enum>().Distinct();
            if (skipZero)
            {
                // With skipZero, members without a description are dropped as well, not only zero,
                // unlike toListBoxEditItem; ordering is by description text by default, otherwise
                // by integer value.
                q = q.Where(t => t.toStringDescription().isNotEmpty() && t.toInt().isGreaterThanZero());
            }
            var oq = orderByDescription ? q.OrderBy(t => t.toStringDescription()) : q.OrderBy(t => t.toInt());
            List<T> items = new List<T>();
            foreach (var i in oq)
            {
                items.Add((T)(object)i);
            } //foreach
            return items;
        }

        public static ItemCombobox[] getRangeItemComboBoxByEnum(bool orderByDescription = true, bool skipZero = false)
        {
            return toList(skipZero, orderByDescription).Select(i => (i as System.Enum).getItemFromEnum()).ToArray();
        }

        public static ItemCombobox[] getRangeItemComboBoxByCharEnum(bool orderByDescription = true, bool skipZero = false)
        {
            return toList(skipZero, orderByDescription).Select(i => (i as System.Enum).getItemFromCharEnum()).ToArray();
        }

        public static ItemCombobox[] getRangeItemComboBoxByCharEnumTextStringItemEnum(bool orderByDescription = true, bool skipZero = false)
        {
            return toList(skipZero, orderByDescription).Select(i => (i as System.Enum).getItemFromCharEnumTextStringItem()).ToArray();
        }

        public static ComboBoxEditItem[] getRangeComboBoxEditItemByEnum(bool orderByDescription = true, bool skipZero = false)
        {
            // Tag holds the integer value here, whereas toListBoxEditItem puts the enum itself in
            // Tag.
            return toList(skipZero, orderByDescription).Select(i => new ComboBoxEditItem() { Tag = (object)((System.Enum)((object)i)).toInt(), Content = (((System.Enum)((object)i)).toStringDescription()) }).ToArray();
        }
    } //EnumExtends
}

/*
 * Works on observable lists of FromToCollection pairs. It finds pairs by From or To, builds a list
 * from one property of arbitrary objects, reads and updates the To value for a From key, and joins
 * the list into text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Util.Collections;

namespace Util.Extensions
{
    public static class FromToCollecitonExtention
    {
        public static bool checkIfFromValueAlreadyExistsOnList(this ObservableCollection<FromToCollection> list, FromToCollection obj)
        {
            if (list.Any(i => i.From.Equals(obj.From)))
                return true;
            return false;
        }

        public static bool checkIfToValueAlreadyExistsOnList(this ObservableCollection<FromToCollection> list, FromToCollection obj)
        {
            if (list.Any(i => i.To.Equals(obj.To)))
                return true;
            return false;
        }

        public static ObservableCollection<FromToCollection> convertObjectToFromToCollection<T>(this IList<T> list, string getprop)
        {
            ObservableCollection<FromToCollection> arrayList = new ObservableCollection<FromToCollection>();
            foreach (T obj in list)
            {
                // The property is looked up by name on each item's runtime type; a missing
                // property or a null value makes the next line throw.
                var propForgeign = obj.GetType().GetProperty(getprop);
                arrayList.Add(new FromToCollection(propForgeign.GetValue(obj).ToString(), string.Empty));
            }

            return arrayList;
        }

        public static string getToValueFromList(this ObservableCollection<FromToCollection> list, string FromValue)
        {
            // The From value must exist: with no match, FirstOrDefault returns null and reading To
            // throws NullReferenceException.
            return list.Where(i => i.From.Equals(FromValue)).FirstOrDefault().To;
        }

        public static void updateExistingToValueOnList(this ObservableCollection<FromToCollection> list, FromToCollection obj)
        {
            // Every pair with that From gets the new To; with no match nothing changes.
            var result = list.Where(i => i.From.Equals(obj.From)).ToList();
            result.ForEach(x => x.To = obj.To);
        }

        public static string fromObservableCollectionToString(this ObservableCollection<FromToCollection> list)
        {
            // Each pair's text comes from its own ToString, joined with semicolons.
            return string.Join(";", list);
        }
    }
}

using System.Collections.ObjectModel;
using System.Linq;

namespace Util.Collections
{
    /// <summary>
    /// One mapping of a code to another (a CFOP or CST and the one that replaces it). A list of
    /// them is stored as one text: entries joined by ";", each "From=To".
    /// </summary>
    public class FromToCollection
    {
        public const char SEPARATOR = '=';

        public string From { get; set; }
        public string To { get; set; }

        public FromToCollection() { }

        public FromToCollection(string from, string to)
        {
            From = from;
            To = to;
        }

        public override string ToString() => From + SEPARATOR + To;

        public static ObservableCollection<FromToCollection> fromStringToObservableCollection(string value)
        {
            return new ObservableCollection<FromToCollection>((value ?? string.Empty)
                .Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(i => i.Split(SEPARATOR))
                .Select(i => new FromToCollection(i[0], i.Length > 1 ? i[1] : string.Empty)));
        }
    }
}

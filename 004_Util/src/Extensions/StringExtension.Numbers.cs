using System.Linq;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// Keeps only the digits: "12.345-678" gives "12345678"; null gives an empty string.
        /// </summary>
        public static string filterNumbers(this string valor) => new string((valor ?? string.Empty).Where(char.IsDigit).ToArray());
    }
}

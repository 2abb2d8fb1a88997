using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Util.Extensions
{
    public static partial class StringExtension
    {
        /// <summary>
        /// The text's UTF-8 bytes in base64, as HTTP Basic credentials are sent.
        /// </summary>
        public static string toBase64(this string value) => System.Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));

        /// <summary>
        /// A string of binary digits as its number: "10000010" gives 130.
        /// </summary>
        public static int BinarioParaDecimal(this string binario) => System.Convert.ToInt32(binario, 2);

        /// <summary>
        /// Reads an XML document into T with the XmlSerializer.
        /// </summary>
        public static T deserializeXml<T>(this string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}

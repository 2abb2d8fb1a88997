using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Util.CustomClasses
{
    /// <summary>
    /// Copies of [Serializable] objects made by serializing them and reading them back, so the
    /// copy shares nothing with the original.
    /// </summary>
    public static class Converter
    {
        public static object Clone(object value)
        {
            if (value == null)
                return null;
            using (var stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, value);
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        public static T deepClone<T>(this T value) => (T)Clone(value);
    }
}

using System.IO;
using System.Text;

namespace Util.CustomClasses
{
    /// <summary>
    /// A StringWriter that declares UTF-8, so an XmlWriter over it writes encoding="utf-8" in the
    /// XML declaration.
    /// </summary>
    public class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}

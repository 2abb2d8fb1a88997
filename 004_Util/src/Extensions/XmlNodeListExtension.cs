using System.Xml;

namespace Util.Extensions
{
    public static class XmlNodeListExtension
    {
        public static bool isNotEmpty(this XmlNodeList nodes) => nodes != null && nodes.Count > 0;

        /// <summary>
        /// The flag the first node holds ("1" or "true"); false without a node.
        /// </summary>
        public static bool toBool(this XmlNodeList nodes) =>
            nodes.isNotEmpty() && (nodes[0].InnerText.Trim() == "1" || nodes[0].InnerText.Trim().toBool());
    }
}

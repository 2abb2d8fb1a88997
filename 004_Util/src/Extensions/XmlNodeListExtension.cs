using System;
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

        /// <summary>The first node's text; empty without a node.</summary>
        public static string toString(this XmlNodeList nodes) => nodes.isNotEmpty() ? nodes[0].InnerText : string.Empty;

        /// <summary>The first node's number as the XML writes it (a dot for decimals); 0 without a node.</summary>
        public static decimal toDecimal(this XmlNodeList nodes) => nodes.toString().toDecimal(".", ",");

        public static int toInt(this XmlNodeList nodes) => nodes.toString().toInt();

        public static DateTime toDateTime(this XmlNodeList nodes) => nodes.toString().toDateTime();
    }
}

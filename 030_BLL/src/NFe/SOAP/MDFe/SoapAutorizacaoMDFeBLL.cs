/*
 * Builds the SOAP envelope text for an MDF-e authorization request. The XML is GZip-compressed,
 * Base64-encoded into mdfeDadosMsg, and placed in the envelope body. The envelope is then
 * serialized with XmlSerializer, reloaded as an XmlDocument, and returned as markup.
 */
using System;
using System.Text;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Serialization;
using Util;
using System.Web.Services;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using System.IO;

namespace BLL.NFe.SOAP.MDFe
{
    public class SoapAutorizacaoMDFeBLL
    {
        #region Private

        /// <summary>
        /// One envelope instance is shared by all calls; each call replaces its body before
        /// serializing.
        /// </summary>
        private static readonly SoapEnvelope soapEnvelope = new SoapEnvelope();

        #endregion

        #region Methods

        public static string soapXmlAutorizacaoMDFe(string xml)
        {
            soapEnvelope.body = new ResponseBody<string>
            {
                mdfeDadosMsg = System.Convert.ToBase64String(Tool.GZip(xml))
            };
            // InnerXml returns the markup of the whole document, including the XML declaration.
            return SerealizeDocument(soapEnvelope).InnerXml;
        }

        private static XmlDocument SerealizeDocument<T>(T soapEnvelope)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            MemoryStream memoryStream = new MemoryStream();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            serializer.Serialize((XmlWriter)xmlTextWriter, (object)soapEnvelope);
            xmlTextWriter.Formatting = Formatting.None;
            XmlDocument xmlDocument = new XmlDocument();
            string xml = Encoding.UTF8.GetString(memoryStream.ToArray());
            // XmlTextWriter with Encoding.UTF8 writes a byte-order mark, which decodes to a
            // leading U+FEFF. It is removed so the string given to LoadXml starts at the XML
            // declaration.
            string preamble = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
            if (xml.StartsWith(preamble))
                xml = xml.Remove(0, preamble.Length);
            xmlDocument.LoadXml(xml);
            return xmlDocument;
        }
        #endregion
    }
}

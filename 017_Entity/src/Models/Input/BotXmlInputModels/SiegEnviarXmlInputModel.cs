using System;
using System.Text;

namespace Entity.Models.Input.BotXmlInputModels
{
    /// <summary>
    /// Holds the XML as Base64 of its UTF-8 bytes. The constructor encodes it, so callers pass the
    /// plain XML text.
    /// </summary>
    public class SiegEnviarXmlInputModel
    {
        /// <summary>
        /// Xml data
        /// </summary>
        public string Xml { get; set; }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="xml"></param>
        public SiegEnviarXmlInputModel(string xml)
            => Xml = Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));
    }
}

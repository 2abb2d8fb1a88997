/*
 * Holds an XML error response read by XmlSerializer. The root element must be named Error, and
 * each public string property maps by default to a child element of the same name.
 */
using System.Xml.Serialization;

namespace Entity.Models.View.BotXmlViewModels
{
 [XmlRoot("Error")]
    public class MelleviaAwsErrorViewModel
    {
		public string Code { get; set; }
		public string Message { get; set; }
		public string AWSAccessKeyId { get; set; }
		public string StringToSign { get; set; }
		public string SignatureProvided { get; set; }
		public string StringToSignBytes { get; set; }

		public string RequestId { get; set; }

        public string HostId { get; set; }
    }
}

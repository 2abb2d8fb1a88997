using System.Xml.Serialization;

namespace BLL.NFe.SOAP.MDFe
{
    /// <summary>
    /// The SOAP 1.2 envelope that XmlSerializer writes around a manifest (MDF-e) request.
    /// </summary>
    [XmlRoot("Envelope", Namespace = "http://www.w3.org/2003/05/soap-envelope")]
    public class SoapEnvelope
    {
        [XmlElement("Body")]
        public ResponseBody<string> body { get; set; }
    }

    /// <summary>
    /// The body of the synchronous MDF-e reception: the compressed, base64-encoded document.
    /// </summary>
    public class ResponseBody<T>
    {
        [XmlElement(Namespace = "http://www.portalfiscal.inf.br/mdfe/wsdl/MDFeRecepcaoSinc")]
        public T mdfeDadosMsg { get; set; }
    }
}

using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;

namespace BLL.NFe.SOAP.NFSe
{
    /// <summary>
    /// SOAP 1.2 client of the municipal NFS-e web service (ISSNet/ABRASF, as the other NFS-e
    /// clients here): RecepcionarLoteRps sends the signed EnviarLoteRpsEnvio and returns the
    /// service's answer (EnviarLoteRpsResposta as text).
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServicosSoap", Namespace = "http://www.issnetonline.com.br/webservice/nfd")]
    public class SoapAutorizacaoNfseBLL : SoapHttpClientProtocol
    {
        public SoapAutorizacaoNfseBLL(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.issnetonline.com.br/webservice/nfd/RecepcionarLoteRps", RequestNamespace = "http://www.issnetonline.com.br/webservice/nfd", ResponseNamespace = "http://www.issnetonline.com.br/webservice/nfd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode RecepcionarLoteRps(string xml)
        {
            object[] results = this.Invoke("RecepcionarLoteRps", new object[] { xml });
            return (System.Xml.XmlNode)results[0];
        }
    }
}

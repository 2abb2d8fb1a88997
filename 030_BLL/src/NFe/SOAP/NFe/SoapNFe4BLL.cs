using System.Security.Cryptography.X509Certificates;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace BLL
{
#pragma warning disable CS1591

    /// <summary>
    /// SOAP 1.2 client of the SEFAZ web service NFeAutorizacao4 (NF-e layout 4.00): sends a batch of NF-e/NFC-e (enviNFe) for authorization. The message
    /// (nfeDadosMsg) is the bare XML the caller builds; the answer is the service's nfeResultMsg.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "NFeAutorizacao4Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4")]
    public class NFeAutorizacao4 : SoapHttpClientProtocol
    {
        public NFeAutorizacao4(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4/nfeAutorizacaoLote", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElementAttribute("nfeResultMsg", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4")]
        public XmlNode Execute([XmlElementAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeAutorizacao4")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("Execute", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    /// <summary>
    /// SOAP 1.2 client of the SEFAZ web service NFeRetAutorizacao4 (NF-e layout 4.00): asks the result of a batch sent for authorization (consReciNFe). The message
    /// (nfeDadosMsg) is the bare XML the caller builds; the answer is the service's nfeResultMsg.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "NFeRetAutorizacao4Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4")]
    public class NfeRetAutorizacao4 : SoapHttpClientProtocol
    {
        public NfeRetAutorizacao4(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4/nfeRetAutorizacaoLote", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElementAttribute("nfeResultMsg", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4")]
        public XmlNode Execute([XmlElementAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRetAutorizacao4")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("Execute", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    /// <summary>
    /// SOAP 1.2 client of the SEFAZ web service NFeRecepcaoEvento4 (NF-e layout 4.00): sends events of an NF-e: cancellation, correction letter (envEvento). The message
    /// (nfeDadosMsg) is the bare XML the caller builds; the answer is the service's nfeResultMsg.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "NFeRecepcaoEvento4Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")]
    public class RecepcaoEvento4 : SoapHttpClientProtocol
    {
        public RecepcaoEvento4(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4/nfeRecepcaoEvento", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElementAttribute("nfeResultMsg", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")]
        public XmlNode Execute([XmlElementAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeRecepcaoEvento4")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("Execute", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    /// <summary>
    /// SOAP 1.2 client of the SEFAZ web service NFeInutilizacao4 (NF-e layout 4.00): voids a range of unused NF-e numbers (inutNFe). The message
    /// (nfeDadosMsg) is the bare XML the caller builds; the answer is the service's nfeResultMsg.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "NFeInutilizacao4Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")]
    public class NFeInutilizacao4 : SoapHttpClientProtocol
    {
        public NFeInutilizacao4(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4/nfeInutilizacaoNF", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElementAttribute("nfeResultMsg", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")]
        public XmlNode Execute([XmlElementAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeInutilizacao4")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("Execute", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    /// <summary>
    /// SOAP 1.2 client of the SEFAZ web service NFeConsultaProtocolo4 (NF-e layout 4.00): asks the situation and protocol of an NF-e by its access key (consSitNFe). The message
    /// (nfeDadosMsg) is the bare XML the caller builds; the answer is the service's nfeResultMsg.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "NFeConsultaProtocolo4Soap12", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4")]
    public class NfeConsultaProtocolo4 : SoapHttpClientProtocol
    {
        public NfeConsultaProtocolo4(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4/nfeConsultaNF", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        [return: XmlElementAttribute("nfeResultMsg", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4")]
        public XmlNode Execute([XmlElementAttribute(Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeConsultaProtocolo4")] XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("Execute", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }

    /// <summary>
    /// SOAP 1.2 client of the national web service NFeDistribuicaoDFe: the documents (NF-e and
    /// events) addressed to the branch, by NSU or access key (distDFeInt). The message goes inside
    /// nfeDistDFeInteresse; the answer is its nfeDistDFeInteresseResult.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "NFeDistribuicaoDFeSoap", Namespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe")]
    public class NfeDistDFeInteresse : SoapHttpClientProtocol
    {
        public NfeDistDFeInteresse(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [SoapDocumentMethodAttribute("http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe/nfeDistDFeInteresse", RequestElementName = "nfeDistDFeInteresse", RequestNamespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", ResponseElementName = "nfeDistDFeInteresseResponse", ResponseNamespace = "http://www.portalfiscal.inf.br/nfe/wsdl/NFeDistribuicaoDFe", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("nfeDistDFeInteresseResult")]
        public XmlNode Execute(XmlNode nfeDadosMsg)
        {
            object[] results = this.Invoke("Execute", new object[] { nfeDadosMsg });
            return (XmlNode)results[0];
        }
    }
#pragma warning restore CS1591
}

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;

namespace BLL.NFe.SOAP.NFSe
{
#pragma warning disable CS1591

    [GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServicosSoap", Namespace = "http://www.issnetonline.com.br/webservice/nfd")]
    public class SoapConsultaNfseRpsBLL : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback ConsultarNFSePorRPSOperationCompleted;
        
        public event ConsultarNFSePorRPSCompletedEventHandler ConsultarNFSePorRPSCompleted;

        public SoapConsultaNfseRpsBLL(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.issnetonline.com.br/webservice/nfd/ConsultarNFSePorRPS", RequestNamespace = "http://www.issnetonline.com.br/webservice/nfd", ResponseNamespace = "http://www.issnetonline.com.br/webservice/nfd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode ConsultarNFSePorRPS(string xml)
        {
            object[] results = this.Invoke("ConsultarNFSePorRPS", new object[] {
                        xml});
            return ((System.Xml.XmlNode)(results[0]));
        }

        public System.IAsyncResult BeginConsultarNFSePorRPS(string xml, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("ConsultarNFSePorRPS", new object[] {
                        xml}, callback, asyncState);
        }

        public System.Xml.XmlNode EndConsultarNFSePorRPS(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        public void ConsultarNFSePorRPSAsync(string xml)
        {
            this.ConsultarNFSePorRPSAsync(xml, null);
        }

        public void ConsultarNFSePorRPSAsync(string xml, object userState)
        {
            if ((this.ConsultarNFSePorRPSOperationCompleted == null))
            {
                this.ConsultarNFSePorRPSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarNFSePorRPSOperationCompleted);
            }
            this.InvokeAsync("ConsultarNFSePorRPS", new object[] {
                        xml}, this.ConsultarNFSePorRPSOperationCompleted, userState);
        }

        private void OnConsultarNFSePorRPSOperationCompleted(object arg)
        {
            if ((this.ConsultarNFSePorRPSCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarNFSePorRPSCompleted(this, new ConsultarNFSePorRPSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
#pragma warning restore CS1591

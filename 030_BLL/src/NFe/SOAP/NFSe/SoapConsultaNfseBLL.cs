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
    public class SoapConsultaNfseBLL : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback ConsultarNfseOperationCompleted;
        
        public event ConsultarNfseCompletedEventHandler ConsultarNfseCompleted;

        public SoapConsultaNfseBLL(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.issnetonline.com.br/webservice/nfd/ConsultarNfse", RequestNamespace = "http://www.issnetonline.com.br/webservice/nfd", ResponseNamespace = "http://www.issnetonline.com.br/webservice/nfd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode ConsultarNfse(string xml)
        {
            object[] results = this.Invoke("ConsultarNfse", new object[] {
                        xml});
            return ((System.Xml.XmlNode)(results[0]));
        }

        public System.IAsyncResult BeginConsultarNfse(string xml, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("ConsultarNfse", new object[] {
                        xml}, callback, asyncState);
        }

        public System.Xml.XmlNode EndConsultarNfse(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        public void ConsultarNfseAsync(string xml)
        {
            this.ConsultarNfseAsync(xml, null);
        }

        public void ConsultarNfseAsync(string xml, object userState)
        {
            if ((this.ConsultarNfseOperationCompleted == null))
            {
                this.ConsultarNfseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarNfseOperationCompleted);
            }
            this.InvokeAsync("ConsultarNfse", new object[] {
                        xml}, this.ConsultarNfseOperationCompleted, userState);
        }

        private void OnConsultarNfseOperationCompleted(object arg)
        {
            if ((this.ConsultarNfseCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarNfseCompleted(this, new ConsultarNfseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
#pragma warning restore CS1591

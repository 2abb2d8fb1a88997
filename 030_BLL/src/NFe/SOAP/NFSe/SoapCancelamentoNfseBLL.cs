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
    public class SoapCancelamentoNfseBLL : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback CancelarNfseOperationCompleted;

        public event CancelarNfseCompletedEventHandler CancelarNfseCompleted;

        public SoapCancelamentoNfseBLL(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.issnetonline.com.br/webservice/nfd/CancelarNfse", RequestNamespace = "http://www.issnetonline.com.br/webservice/nfd", ResponseNamespace = "http://www.issnetonline.com.br/webservice/nfd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode CancelarNfse(string xml)
        {
            object[] results = this.Invoke("CancelarNfse", new object[] {
                        xml});
            return ((System.Xml.XmlNode)(results[0]));
        }

        public System.IAsyncResult BeginCancelarNfse(string xml, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("CancelarNfse", new object[] {
                        xml}, callback, asyncState);
        }

        public System.Xml.XmlNode EndCancelarNfse(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        public void CancelarNfseAsync(string xml)
        {
            this.CancelarNfseAsync(xml, null);
        }

        public void CancelarNfseAsync(string xml, object userState)
        {
            if ((this.CancelarNfseOperationCompleted == null))
            {
                this.CancelarNfseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelarNfseOperationCompleted);
            }
            this.InvokeAsync("CancelarNfse", new object[] {
                        xml}, this.CancelarNfseOperationCompleted, userState);
        }

        private void OnCancelarNfseOperationCompleted(object arg)
        {
            if ((this.CancelarNfseCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CancelarNfseCompleted(this, new CancelarNfseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
}
#pragma warning restore CS1591

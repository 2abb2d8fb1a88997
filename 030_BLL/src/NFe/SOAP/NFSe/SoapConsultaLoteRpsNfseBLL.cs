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
    public class SoapConsultaLoteRpsNfseBLL : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback ConsultarLoteRpsOperationCompleted;
        
        public event ConsultarLoteRpsCompletedEventHandler ConsultarLoteRpsCompleted;

        public SoapConsultaLoteRpsNfseBLL(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.issnetonline.com.br/webservice/nfd/ConsultarLoteRps", RequestNamespace = "http://www.issnetonline.com.br/webservice/nfd", ResponseNamespace = "http://www.issnetonline.com.br/webservice/nfd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode ConsultarLoteRps(string xml)
        {
            object[] results = this.Invoke("ConsultarLoteRps", new object[] {
                        xml});
            return ((System.Xml.XmlNode)(results[0]));
        }

        public System.IAsyncResult BeginConsultarLoteRps(string xml, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("ConsultarLoteRps", new object[] {
                        xml}, callback, asyncState);
        }

        public System.Xml.XmlNode EndConsultarLoteRps(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        public void ConsultarLoteRpsAsync(string xml)
        {
            this.ConsultarLoteRpsAsync(xml, null);
        }

        public void ConsultarLoteRpsAsync(string xml, object userState)
        {
            if ((this.ConsultarLoteRpsOperationCompleted == null))
            {
                this.ConsultarLoteRpsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultarLoteRpsOperationCompleted);
            }
            this.InvokeAsync("ConsultarLoteRps", new object[] {
                        xml}, this.ConsultarLoteRpsOperationCompleted, userState);
        }

        private void OnConsultarLoteRpsOperationCompleted(object arg)
        {
            if ((this.ConsultarLoteRpsCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultarLoteRpsCompleted(this, new ConsultarLoteRpsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
#pragma warning restore CS1591

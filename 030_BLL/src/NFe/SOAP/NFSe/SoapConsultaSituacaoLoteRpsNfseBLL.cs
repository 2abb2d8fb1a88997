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
    public class SoapConsultaSituacaoLoteRpsNfseBLL : System.Web.Services.Protocols.SoapHttpClientProtocol
    {

        private System.Threading.SendOrPostCallback ConsultaSituacaoLoteRPSOperationCompleted;

        public event ConsultaSituacaoLoteRPSCompletedEventHandler ConsultaSituacaoLoteRPSCompleted;

        public SoapConsultaSituacaoLoteRpsNfseBLL(string url, X509Certificate certificado, int timeOut)
        {
            this.Url = url;
            this.SoapVersion = SoapProtocolVersion.Soap12;
            this.Timeout = timeOut;
            this.ClientCertificates.Add(certificado);
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.issnetonline.com.br/webservice/nfd/ConsultaSituacaoLoteRPS", RequestNamespace = "http://www.issnetonline.com.br/webservice/nfd", ResponseNamespace = "http://www.issnetonline.com.br/webservice/nfd", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Xml.XmlNode ConsultaSituacaoLoteRPS(string xml)
        {
            object[] results = this.Invoke("ConsultaSituacaoLoteRPS", new object[] {
                        xml});
            return ((System.Xml.XmlNode)(results[0]));
        }

        public System.IAsyncResult BeginConsultaSituacaoLoteRPS(string xml, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("ConsultaSituacaoLoteRPS", new object[] {
                        xml}, callback, asyncState);
        }

        public System.Xml.XmlNode EndConsultaSituacaoLoteRPS(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Xml.XmlNode)(results[0]));
        }

        public void ConsultaSituacaoLoteRPSAsync(string xml)
        {
            this.ConsultaSituacaoLoteRPSAsync(xml, null);
        }

        public void ConsultaSituacaoLoteRPSAsync(string xml, object userState)
        {
            if ((this.ConsultaSituacaoLoteRPSOperationCompleted == null))
            {
                this.ConsultaSituacaoLoteRPSOperationCompleted = new System.Threading.SendOrPostCallback(this.OnConsultaSituacaoLoteRPSOperationCompleted);
            }
            this.InvokeAsync("ConsultaSituacaoLoteRPS", new object[] {
                        xml}, this.ConsultaSituacaoLoteRPSOperationCompleted, userState);
        }

        private void OnConsultaSituacaoLoteRPSOperationCompleted(object arg)
        {
            if ((this.ConsultaSituacaoLoteRPSCompleted != null))
            {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ConsultaSituacaoLoteRPSCompleted(this, new ConsultaSituacaoLoteRPSCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
#pragma warning restore CS1591

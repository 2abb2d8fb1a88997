using System;
using System.IO;
using System.Linq;
using System.Xml;
using BLL.NFe.REST.NFSe;
using BLL.NFe.SOAP.NFSe;
using Entity;
using Entity.Enumerators;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.NFe.XML.NFSe
{
    /// <summary>
    /// Cancellation of an authorized NFS-e: by the municipal web service (ABRASF/ISSNet
    /// CancelarNfseEnvio, signed on InfPedidoCancelamento) or by the national NFS-e (event 101101,
    /// pedRegEvento written by NfseWriter, signed on infPedReg). The signed request travels in
    /// Dados_NFe.XML_Canc; the result is written back into Dados_NFe.
    /// </summary>
    public static class NfseCancelamentoBLL
    {
        private const string tpComplexos = "http://www.issnetonline.com.br/webserviceabrasf/vsd/tipos_complexos.xsd";
        private const string prefixTC = "tc";

        /// <summary>
        /// Cancellation code of the ABRASF request: 1 = error in the issue (the justification
        /// goes with it only in the national event).
        /// </summary>
        public const int CODIGO_CANCELAMENTO_ERRO_EMISSAO = 1;

        /// <summary>
        /// The cancellation request of the movement's NFS-e for its branch's integration: the
        /// national event (reason 1, with the justification) or the municipal
        /// CancelarNfseEnvio.
        /// </summary>
        public static string getXmlCancelamento(string justificativa, Movimento movimento)
        {
            if (movimento.Filial.isNfseNacional())
                return NfseWriter.getXmlCancelamento(movimento, CODIGO_CANCELAMENTO_ERRO_EMISSAO, justificativa);
            return getXmlCancelamentoWebService(movimento);
        }

        /// <summary>
        /// The ABRASF CancelarNfseEnvio: the NFS-e's number, the branch's CNPJ, municipal
        /// registration and IBGE city, and the cancellation code; Id of InfPedidoCancelamento is
        /// "C" + number, the reference of its signature.
        /// </summary>
        public static string getXmlCancelamentoWebService(Movimento movimento)
        {
            if (movimento.Dados_NFe.Numero_Nota.isZero()) throw new ExceptionFP("NFS-e sem número, não é possível cancelar.");
            Filial filial = movimento.Filial;
            using (TextWriter tw = new Utf8StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(tw))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("CancelarNfseEnvio");
                    writer.WriteAttributeString("xmlns", "http://www.issnetonline.com.br/webserviceabrasf/vsd/servico_cancelar_nfse_envio.xsd");
                    writer.WriteAttributeString("xmlns", prefixTC, null, tpComplexos);

                    writer.WriteStartElement("Pedido");
                    writer.WriteStartElement(prefixTC, "InfPedidoCancelamento", null);
                    writer.WriteAttributeString("Id", "C" + movimento.Dados_NFe.Numero_Nota);
                    writer.WriteStartElement(prefixTC, "IdentificacaoNfse", null);
                    writer.WriteElementString(prefixTC, "Numero", null, movimento.Dados_NFe.Numero_Nota.ToString());
                    writer.WriteElementString(prefixTC, "Cnpj", null, filial.getFormatCNPJ(false));
                    writer.WriteElementString(prefixTC, "InscricaoMunicipal", null, filial.getFormatInscricaoMunicipal());
                    writer.WriteElementString(prefixTC, "CodigoMunicipio", null, filial.Cidades.getCodCidadeNFe.ToString());
                    writer.WriteEndElement(); // IdentificacaoNfse
                    writer.WriteElementString(prefixTC, "CodigoCancelamento", null, CODIGO_CANCELAMENTO_ERRO_EMISSAO.ToString());
                    writer.WriteEndElement(); // InfPedidoCancelamento
                    writer.WriteEndElement(); // Pedido

                    writer.WriteEndElement(); // CancelarNfseEnvio
                    writer.WriteEndDocument();
                    writer.Close();
                }
                return tw.ToString();
            }
        }

        /// <summary>
        /// Signs the request by the branch's integration: infPedReg of pedRegEvento (national),
        /// InfPedidoCancelamento inside Pedido (municipal web service).
        /// </summary>
        public static string assinar(Filial filial, string xml)
            => filial.isNfseNacional() ? NfseBLL.signXML(filial, xml, "pedRegEvento", "infPedReg")
                                       : NfseBLL.signXML(filial, xml, "Pedido", "InfPedidoCancelamento");

        /// <summary>
        /// Sends the signed municipal request (Dados_NFe.XML_Canc) to the branch's web service. A
        /// cancellation (Cancelamento/DataHora in the answer) marks the NFS-e cancelled with cMsg
        /// 1 and keeps the answer; an error keeps its code (digits of Codigo) in cMsg and
        /// Codigo_Status and its text in strMensagemRetorno.
        /// </summary>
        public static Movimento_NFe sendCancelamento(Movimento movimento)
        {
            try
            {
                Filial filial = Login.get.copyFilial;
                var cert = filial.getCertificado();
                string url = NfeWebServiceBLL.get(filial.UF, filial.Cidades.Cod_Cidade, filial.getNFe_Ambiente(movimento.Dados_NFe.getModelo), NFe_WebService.Servico_ID.AutorizacaoNFSE).URL;

                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var soap = new SoapCancelamentoNfseBLL(url, cert, filial.TimeoutEnvioNota);
                XmlNode resultado = soap.CancelarNfse(movimento.Dados_NFe.XML_Canc);
                if (resultado == null) throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno do webservice da prefeitura.");
                lerRetornoCancelamento(movimento.Dados_NFe, resultado.InnerText.isNotEmpty() ? resultado.InnerText : resultado.OuterXml);
                return movimento.Dados_NFe;
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                throw;
            }
        }

        /// <summary>Reads the municipal CancelarNfseResposta into the document's data.</summary>
        public static void lerRetornoCancelamento(Movimento_NFe dados, string xmlResposta)
        {
            var xml = new XmlDocument { PreserveWhitespace = false };
            xml.LoadXml(xmlResposta);
            if (xml.GetElementsByTagName("ListaMensagemRetorno").Count.isGreaterThanZero())
            {
                dados.Codigo_Status = dados.cMsg = (xml.GetElementsByTagName("Codigo").Item(0)?.InnerText ?? string.Empty).filterNumbers().toInt();
                dados.strMensagemRetorno = xml.GetElementsByTagName("Mensagem").Item(0)?.InnerText ?? string.Empty;
                dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.Rejeitado.toStringDescription();
                return;
            }
            if (xml.GetElementsByTagName("Cancelamento").Count.isZero() && xml.GetElementsByTagName("DataHora").Count.isZero())
                throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado o XML de retorno!");

            string dataHora = xml.GetElementsByTagName("DataHora").Item(0)?.InnerText ?? string.Empty;
            DateTime data = DateTime.TryParse(dataHora, out var d) ? d : DateTime.Now;
            dados.cMsg = 1;
            dados.Cancelado = true;
            dados.Data_Cancelamento = data.Date;
            dados.Hora_Cancelamento = data.ToString("HH:mm:ss");
            dados.Data_Hora_Recebimento = dataHora;
            dados.Descricao_Status = "CANCELADO";
            dados.XML_Retorno_Canc = xmlResposta;
        }

        /// <summary>
        /// Sends the signed national event (Dados_NFe.XML_Canc) to the national NFS-e (production
        /// or restricted production by the branch's NFS-e environment). The registered event
        /// marks the NFS-e cancelled, with its time and the event XML kept as the cancellation
        /// return; a refusal throws with the service's message.
        /// </summary>
        public static Movimento_NFe sendCancelamentoNacional(Movimento movimento)
        {
            try
            {
                Filial filial = Login.get.copyFilial;
                var cert = filial.getCertificado();
                string url = movimento.Filial.NfseAmbiente.Equals(Movimento_NFe.AMBIENTE.Homologacao.toInt())
                    ? "https://sefin.producaorestrita.nfse.gov.br/SefinNacional/"
                    : "https://sefin.nfse.gov.br/SefinNacional/";

                var rest = new RestCancelamentoNfseBLL(url, cert, filial.TimeoutEnvioNota);
                var resposta = rest.Enviar(movimento.Dados_NFe.XML_Canc, movimento);

                movimento.Dados_NFe.Cancelado = true;
                movimento.Dados_NFe.Data_Cancelamento = resposta.DataHoraProcessamento.Date;
                movimento.Dados_NFe.Hora_Cancelamento = resposta.DataHoraProcessamento.ToString("HH:mm:ss");
                movimento.Dados_NFe.Data_Hora_Recebimento = resposta.DataHoraProcessamento.ToString("yyyy-MM-ddTHH:mm:ss");
                movimento.Dados_NFe.Codigo_Status = DfeEnumerators.RetornoRecepcaoEventoEnumerator.EventoRegistradoVinculadoNfe.toInt();
                movimento.Dados_NFe.Descricao_Status = "CANCELADO";
                if (resposta.EventoXmlGzipB64.isNotEmpty())
                    movimento.Dados_NFe.XML_Retorno_Canc = resposta.getXmlDescompactado();
                return movimento.Dados_NFe;
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                throw;
            }
        }
    }

    /// <summary>
    /// The query of an NFS-e sent by RPS to the municipal web service (ConsultarNfseRpsEnvio):
    /// once the batch is processed it gives the NFS-e's number, verification code and issue time.
    /// The national NFS-e is authorized synchronously, so there is nothing to query for it.
    /// </summary>
    public static class NfseConsultaBLL
    {
        private const string tpComplexos = "http://www.issnetonline.com.br/webserviceabrasf/vsd/tipos_complexos.xsd";
        private const string prefixTC = "tc";

        /// <summary>The ConsultarNfseRpsEnvio of the movement's RPS and the branch as provider.</summary>
        public static string getXmlConsultaRps(Movimento movimento)
        {
            Filial filial = movimento.Filial;
            using (TextWriter tw = new Utf8StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(tw))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("ConsultarNfseRpsEnvio");
                    writer.WriteAttributeString("xmlns", "http://www.issnetonline.com.br/webserviceabrasf/vsd/servico_consultar_nfse_rps_envio.xsd");
                    writer.WriteAttributeString("xmlns", prefixTC, null, tpComplexos);

                    writer.WriteStartElement("IdentificacaoRps");
                    writer.WriteElementString(prefixTC, "Numero", null, movimento.Dados_NFe.RpsNumero.ToString());
                    writer.WriteElementString(prefixTC, "Serie", null, movimento.Dados_NFe.RpsSerie);
                    writer.WriteElementString(prefixTC, "Tipo", null, movimento.Dados_NFe.RpsTipo);
                    writer.WriteEndElement();

                    writer.WriteStartElement("Prestador");
                    writer.WriteStartElement(prefixTC, "CpfCnpj", null);
                    writer.WriteElementString(prefixTC, "Cnpj", null, filial.getFormatCNPJ(false));
                    writer.WriteEndElement();
                    writer.WriteElementString(prefixTC, "InscricaoMunicipal", null, filial.getFormatInscricaoMunicipal());
                    writer.WriteEndElement();

                    writer.WriteEndElement(); // ConsultarNfseRpsEnvio
                    writer.WriteEndDocument();
                    writer.Close();
                }
                return tw.ToString();
            }
        }

        /// <summary>
        /// Queries the movement's RPS: an issued NFS-e fills its number, verification code and
        /// issue time, marks it authorized (status 100) and keeps the answer as the authorization
        /// XML; an error keeps its code in cMsg/Codigo_Status and its text; still processing
        /// leaves the document as it was.
        /// </summary>
        public static void sendConsultaRps(Movimento movimento)
        {
            if (!movimento.Filial.isNfseWebService() || movimento.Dados_NFe.RpsNumero.isZero()) return;
            try
            {
                Filial filial = Login.get.copyFilial;
                var cert = filial.getCertificado();
                string url = NfeWebServiceBLL.get(filial.UF, filial.Cidades.Cod_Cidade, filial.getNFe_Ambiente(movimento.Dados_NFe.getModelo), NFe_WebService.Servico_ID.AutorizacaoNFSE).URL;

                System.Net.ServicePointManager.Expect100Continue = true;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                var soap = new SoapConsultaNfseRpsBLL(url, cert, filial.TimeoutEnvioNota);
                XmlNode resultado = soap.ConsultarNFSePorRPS(getXmlConsultaRps(movimento));
                if (resultado == null) throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno do webservice da prefeitura.");
                lerRetornoConsulta(movimento.Dados_NFe, resultado.InnerText.isNotEmpty() ? resultado.InnerText : resultado.OuterXml);
                if (movimento.Dados_NFe.Numero_Nota.isNotZero() && movimento.Dados_NFe.Codigo_Status.Equals(100))
                    FilialBLL.upLastNfseNumero(movimento.Filial.Codigo, movimento.Dados_NFe.Numero_Nota);
            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                throw;
            }
        }

        /// <summary>Reads the ConsultarNfseRpsResposta into the document's data.</summary>
        public static void lerRetornoConsulta(Movimento_NFe dados, string xmlResposta)
        {
            var xml = new XmlDocument { PreserveWhitespace = false };
            xml.LoadXml(xmlResposta);
            if (xml.GetElementsByTagName("ListaMensagemRetorno").Count.isGreaterThanZero())
            {
                dados.Codigo_Status = dados.cMsg = (xml.GetElementsByTagName("Codigo").Item(0)?.InnerText ?? string.Empty).filterNumbers().toInt();
                dados.strMensagemRetorno = xml.GetElementsByTagName("Mensagem").Item(0)?.InnerText ?? string.Empty;
                dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.Rejeitado.toStringDescription();
                return;
            }
            var numero = xml.GetElementsByTagName("Numero");
            if (xml.GetElementsByTagName("InfNfse").Count.isZero() || numero.Count.isZero()) return;

            dados.Numero_Nota = numero.Item(0).InnerText.toInt();
            string codigoVerificacao = xml.GetElementsByTagName("CodigoVerificacao").Item(0)?.InnerText ?? string.Empty;
            if (codigoVerificacao.isNotEmpty()) dados.Chave_Acesso = codigoVerificacao;
            string dataEmissao = xml.GetElementsByTagName("DataEmissao").Item(0)?.InnerText ?? string.Empty;
            if (DateTime.TryParse(dataEmissao, out var emissao)) dados.Data_Autorizacao = emissao;
            dados.Data_Hora_Recebimento = dataEmissao;
            dados.Codigo_Status = 100;
            dados.cMsg = 1;
            dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.Autorizado.toStringDescription();
            dados.XML_Autorizacao = xmlResposta;
        }
    }
}

using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Entity;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.NFe.XML.MDFe
{
    /// <summary>
    /// The events of an authorized MDF-e (layout 3.00): cancellation (110111), closure (110112)
    /// and inclusion of a driver (110114). Each builds the eventoMDFe (signed later on infEvento),
    /// sends it to the MDF-e event reception and reads SEFAZ's retEventoMDFe into a
    /// Movimento_NFe: Codigo_Status/Descricao_Status always; on 135 (registered) also the
    /// registration time (Data_Hora_Recebimento), the protocol and the retEventoMDFe itself.
    /// </summary>
    public static class MdfeEventoBLL
    {
        public const string NAMESPACE_MDFE = "http://www.portalfiscal.inf.br/mdfe";
        public const string TIPO_CANCELAMENTO = "110111";
        public const string TIPO_ENCERRAMENTO = "110112";
        public const string TIPO_INCLUSAO_CONDUTOR = "110114";

        /// <summary>
        /// The eventoMDFe of a kind for the key: its Id is "ID" + kind + key + sequence (2
        /// digits); the group (evCancMDFe, evEncMDFe, evIncCondutorMDFe) is written by
        /// writeGrupo.
        /// </summary>
        public static string getXMLEvento(Filial filial, string chave, string tipoEvento, int sequencia, Action<XmlTextWriter> writeGrupo)
        {
            using (TextWriter sw = new Utf8StringWriter())
            {
                using (XmlTextWriter writer = new XmlTextWriter(sw))
                {
                    writer.WriteStartElement("eventoMDFe");
                    writer.WriteAttributeString("xmlns", NAMESPACE_MDFE);
                    writer.WriteAttributeString("versao", "3.00");

                    writer.WriteStartElement("infEvento");
                    writer.WriteAttributeString("Id", "ID" + tipoEvento + chave + sequencia.ToString("00"));
                    writer.WriteElementString("cOrgao", filial.Cidades.Cod_UF.ToString());
                    writer.WriteElementString("tpAmb", filial.getNFe_Ambiente(Movimento_NFe.MODELO.MDFE).ToString());
                    writer.WriteElementString(filial.getTagCpfCnpjXML(), filial.getFormatCNPJ(false));
                    writer.WriteElementString("chMDFe", chave);
                    writer.WriteElementString("dhEvento", DateTime.Now.toNFeDateTime(filial.Fuso_Horario));
                    writer.WriteElementString("tpEvento", tipoEvento);
                    writer.WriteElementString("nSeqEvento", sequencia.ToString());

                    writer.WriteStartElement("detEvento");
                    writer.WriteAttributeString("versaoEvento", "3.00");
                    writeGrupo(writer);
                    writer.WriteEndElement(); // detEvento

                    writer.WriteEndElement(); // infEvento
                    writer.WriteEndElement(); // eventoMDFe
                    writer.Close();
                }
                return sw.ToString();
            }
        }

        /// <summary>The SOAP 1.2 message of the MDF-e event reception around the signed event.</summary>
        public static string soapXmlEvento(string xmlEventoAssinado)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                   "<soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                   "<soap12:Body><mdfeDadosMsg xmlns=\"http://www.portalfiscal.inf.br/mdfe/wsdl/MDFeRecepcaoEvento\">" +
                   xmlEventoAssinado.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", string.Empty) +
                   "</mdfeDadosMsg></soap12:Body></soap12:Envelope>";
        }

        /// <summary>
        /// Sends the signed event with the logged-in branch's certificate to its state's MDF-e
        /// event reception and reads the answer.
        /// </summary>
        public static Movimento_NFe enviarEvento(string xmlEventoAssinado)
        {
            Filial filial = Login.get.copyFilial;
            X509Certificate2 certificado = filial.getCertificado();
            string url = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(Movimento_NFe.MODELO.MDFE), NFe_WebService.Servico_ID.RecepcaoEventoMDFE).URL;
            string soap = soapXmlEvento(xmlEventoAssinado);

            string retorno;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                var req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                req.Timeout = filial.TimeoutEnvioNota > 0 ? filial.TimeoutEnvioNota : 30000;
                req.ClientCertificates.Add(certificado);
                req.ContentType = "application/soap+xml; charset=utf-8";
                req.Method = "POST";
                byte[] corpo = Encoding.UTF8.GetBytes(soap);
                req.ContentLength = corpo.Length;
                using (var stream = req.GetRequestStream()) stream.Write(corpo, 0, corpo.Length);
                using (var res = (HttpWebResponse)req.GetResponse())
                using (var reader = new StreamReader(res.GetResponseStream()))
                    retorno = reader.ReadToEnd();
            }
            catch (WebException ex)
            {
                throw new ExceptionFP("Erro de comunicação com a Sefaz: " + ex.Message);
            }
            return lerRetorno(retorno);
        }

        /// <summary>
        /// Reads SEFAZ's answer (the SOAP message or the bare retEventoMDFe) into a Movimento_NFe;
        /// a registered event (135) also gives its time, protocol and the retEventoMDFe kept as
        /// the cancellation/closure return.
        /// </summary>
        public static Movimento_NFe lerRetorno(string xmlRetorno)
        {
            var doc = new XmlDocument { PreserveWhitespace = false };
            doc.LoadXml(xmlRetorno);
            if (doc.GetElementsByTagName("cStat").Count == 0)
                throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

            var dados = new Movimento_NFe
            {
                Codigo_Status = doc.GetElementsByTagName("cStat").Item(0).InnerText.toInt(),
                Descricao_Status = doc.GetElementsByTagName("xMotivo").Count > 0 ? doc.GetElementsByTagName("xMotivo").Item(0).InnerText : string.Empty
            };
            if (dados.Codigo_Status.Equals(Entity.Enumerators.DfeEnumerators.RetornoRecepcaoEventoEnumerator.EventoRegistradoVinculadoNfe.toInt()))
            {
                if (doc.GetElementsByTagName("dhRegEvento").Count > 0) dados.Data_Hora_Recebimento = doc.GetElementsByTagName("dhRegEvento").Item(0).InnerText;
                if (doc.GetElementsByTagName("nProt").Count > 0) dados.Protocolo_Cancelamento = doc.GetElementsByTagName("nProt").Item(0).InnerText;
                var ret = doc.GetElementsByTagName("retEventoMDFe");
                dados.XML_Retorno_Canc = ret.Count > 0 ? ret.Item(0).OuterXml : xmlRetorno;
            }
            return dados;
        }
    }

    /// <summary>Cancellation of an authorized MDF-e (event 110111).</summary>
    public static class MdfeCancelamentoBLL
    {
        /// <summary>
        /// The cancellation event of the movement's MDF-e with its authorization protocol and the
        /// justification (15 to 255 characters).
        /// </summary>
        public static string getXMLCancelamento(string justificativa, Movimento selObj)
        {
            justificativa = (justificativa ?? string.Empty).Trim();
            if (justificativa.Length < 15 || justificativa.Length > 255)
                throw new ExceptionFP("A justificativa deve ter entre 15 e 255 caracteres.");
            if (selObj.Dados_NFe.Protocolo_Autorizacao.isEmpty())
                throw new ExceptionFP("MDF-e sem protocolo de autorização.");

            Filial filial = selObj.Filial.Codigo.isNotZero() ? selObj.Filial : Login.get.copyFilial;
            return MdfeEventoBLL.getXMLEvento(filial, selObj.Dados_NFe.getChaveAcesso, MdfeEventoBLL.TIPO_CANCELAMENTO, 1, w =>
            {
                w.WriteStartElement("evCancMDFe");
                w.WriteElementString("descEvento", "Cancelamento");
                w.WriteElementString("nProt", selObj.Dados_NFe.Protocolo_Autorizacao);
                w.WriteElementString("xJust", justificativa.toNFeRemoveEspeciais());
                w.WriteEndElement();
            });
        }

        public static Movimento_NFe CancelamentoMDFe(string xmlAssinado) => MdfeEventoBLL.enviarEvento(xmlAssinado);
    }

    /// <summary>Closure of an MDF-e at the end of the trip (event 110112).</summary>
    public static class MdfeEncerramentoBLL
    {
        /// <summary>
        /// The closure of the movement's MDF-e, today, in its last unloading city (or the
        /// branch's city when it has none).
        /// </summary>
        public static string getXMLEncerramento(Movimento selObj)
        {
            Filial filial = selObj.Filial.Codigo.isNotZero() ? selObj.Filial : Login.get.copyFilial;
            var descarregamento = selObj.MDFeOnlyAtivosDescarregamentos;
            Cidades cidade = descarregamento.Count > 0 ? descarregamento[descarregamento.Count - 1].CidadeDescarregamento : filial.Cidades;
            if (cidade == null || cidade.Cod_Cidade.isZero()) cidade = filial.Cidades;
            return getXMLEncerramento(filial, selObj.Dados_NFe.getChaveAcesso, selObj.Dados_NFe.Protocolo_Autorizacao, cidade);
        }

        /// <summary>The closure of an MDF-e known by key and protocol, in the branch's city, today.</summary>
        public static string getXMLEncerramento(string chave, string protocolo)
        {
            Filial filial = Login.get.copyFilial;
            return getXMLEncerramento(filial, chave, protocolo, filial.Cidades);
        }

        public static string getXMLEncerramento(Filial filial, string chave, string protocolo, Cidades cidade)
        {
            if (protocolo.isEmpty()) throw new ExceptionFP("MDF-e sem protocolo de autorização.");
            return MdfeEventoBLL.getXMLEvento(filial, chave, MdfeEventoBLL.TIPO_ENCERRAMENTO, 1, w =>
            {
                w.WriteStartElement("evEncMDFe");
                w.WriteElementString("descEvento", "Encerramento");
                w.WriteElementString("nProt", protocolo);
                w.WriteElementString("dtEnc", DateTime.Now.ToString("yyyy-MM-dd"));
                w.WriteElementString("cUF", cidade.Cod_UF.ToString());
                w.WriteElementString("cMun", cidade.getCodCidadeNFe.ToString());
                w.WriteEndElement();
            });
        }

        public static Movimento_NFe EncerramentoMDFe(string xmlAssinado) => MdfeEventoBLL.enviarEvento(xmlAssinado);
    }

    /// <summary>Inclusion of a driver in an authorized MDF-e (event 110114).</summary>
    public static class MdfeCondutorBLL
    {
        /// <summary>
        /// The inclusion of the driver in the movement's MDF-e, numbered after the drivers
        /// already on it.
        /// </summary>
        public static string getXMLCondutor(Movimento selObj, MovimentoMDFe condutor)
        {
            if (condutor == null || condutor.CondutorNome.isEmpty() || condutor.getFormatCondutorCPF.Trim('0').isEmpty())
                throw new ExceptionFP("Informe o nome e o CPF do condutor.");
            Filial filial = selObj.Filial.Codigo.isNotZero() ? selObj.Filial : Login.get.copyFilial;
            int sequencia = Math.Max(1, selObj.MDFeOnlyAtivosCondutor.Count);
            return MdfeEventoBLL.getXMLEvento(filial, selObj.Dados_NFe.getChaveAcesso, MdfeEventoBLL.TIPO_INCLUSAO_CONDUTOR, sequencia, w =>
            {
                w.WriteStartElement("evIncCondutorMDFe");
                w.WriteElementString("descEvento", "Inclusao Condutor");
                w.WriteStartElement("condutor");
                w.WriteElementString("xNome", condutor.CondutorNome.toNFeRemoveEspeciais());
                w.WriteElementString("CPF", condutor.getFormatCondutorCPF);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        public static Movimento_NFe AdicionaCondutorMDFe(string xmlAssinado) => MdfeEventoBLL.enviarEvento(xmlAssinado);
    }
}

/*
 * Sends NFe and NFCe requests (service status, number voiding, cancellation, authorization and
 * protocol lookup) to the state tax web services, and copies the status fields of each reply onto
 * model objects. Most public methods follow the same path: take a Filial and its certificate,
 * choose a Servico_ID from the document model and contingency flag, and resolve the endpoint
 * through NfeWebServiceBLL. When NFeTSL12 is set they post a SOAP envelope through a typed client;
 * otherwise they post a WS envelope through NfBLL.RequestWebService. Replies are loaded into an
 * XmlDocument and read by tag name, starting with cStat and xMotivo. The TLS path writes
 * process-wide ServicePointManager settings that stay in effect for every later request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Xml;
using DAL;
using static Entity.Enumerators.DfeEnumerators;
using static Util.Extensions.GuidExtension;
using static Util.Extensions.IntExtension;
using static Util.Extensions.StringExtension;
using static Util.Extensions.EnumExtension;
using BLL.NFe.XML;
using Entity;
using static Entity.NFe_WebService;
using Util;
using Util.Exceptions;
using System.Xml.Serialization;
using Newtonsoft.Json.Linq;
using System.IO.Compression;
using System.Security.Cryptography;
using static Entity.Enumerators.DfeEnumerators.TipoServicoEnumerator;
using Util.Extensions;

namespace BLL
{
    //PROTOCOLO
    public partial class NFeBLL
    {
        /// <summary>
        /// Returns the NFe city code for a service line, chosen by its ISS CST. executadoNoExterior
        /// uses the branch's city. executadoNoExteriorTributado uses the service-location city when
        /// one is set, otherwise the customer or supplier's city. Any other CST falls through to
        /// the branch's city.
        /// </summary>
        private static string getMunicipioServico(Movimento movimento, Movimento_Produto movimentoProduto)
        {
            // Equals compares the stored CST with the enum's int value, so IssCst must hold the
            // same numeric code that toInt produces.
            if (movimentoProduto.IssCst.Equals(TipoServicoEnumerator.executadoNoExterior.toInt()))            
                return movimento.Filial.Cidades.getCodCidadeNFe;            
            else if (movimentoProduto.IssCst.Equals(TipoServicoEnumerator.executadoNoExteriorTributado.toInt()))
            {
                // CidadePrestacao__Ide is checked rather than CidadePrestacao itself, so an empty
                // id sends the lookup to Cli_For even if a CidadePrestacao object exists.
                if (movimento.CidadePrestacao__Ide.isNotEmpty())
                    return movimento.CidadePrestacao.getCodCidadeNFe;
                else
                    return movimento.Cli_For.Cidades.getCodCidadeNFe;
            }
            // Default for every CST other than the two handled above.
            return movimento.Filial.Cidades.getCodCidadeNFe;
        }

        /// <summary>
        /// Queries the status service for the branch identified by codFilial and returns "cStat -
        /// xMotivo" as a single string. Unlike the other methods, it always uses
        /// NfBLL.RequestWebService regardless of the NFeTSL12 flag. The ambient environment
        /// (production or test) comes from filial.getNFe_Ambiente for the given model.
        /// </summary>
        public static string NFeStatusServico(Movimento_NFe.MODELO tipo_nfe, short codFilial, int modelo)
        {
            // Stays empty only if the try block throws. Every exception is either rethrown or
            // translated, so an empty string is never actually returned.
            string DadosNFeRecibo = string.Empty;
            try
            {
                // The branch is loaded by its code rather than taken from the logged-in session,
                // so the status can be checked for any branch.
                var filial = FilialBLL.get(codFilial, false);

                //Recuperando certificado do cliente
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificado = filial.getCertificado();
                //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal                                                                                   
                string URLWebserviceNFeStatus = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(tipo_nfe), Servico_ID.StatusServico).URL;
                //Executar o envio do XML e guardar o retorno
                string returnNFeRecibo = string.Empty;
                // The state code is passed as text here, while the other envelope builders in this
                // file receive Cod_UF directly.
                string soapXmlStatus = soapXmlStatusServico(filial.Cidades.Cod_UF.ToString(), filial.getNFe_Ambiente(tipo_nfe));
                // The reply is the raw response string; it must be well-formed XML or LoadXml
                // below throws XmlException, which is rethrown unchanged.
                returnNFeRecibo = NfBLL.RequestWebService(filial, URLWebserviceNFeStatus, soapXmlStatus, certificado);
                //Carregar dados do retorno para retorno ao cliente
                XmlDocument xmlReturnStatus = new XmlDocument() { PreserveWhitespace = false };
                // PreserveWhitespace is false so that InnerText of status tags is not padded by
                // formatting whitespace.
                xmlReturnStatus.LoadXml(returnNFeRecibo);
                // The check guards only cStat; a reply with cStat but without xMotivo makes
                // Item(0) return null and the next line throws NullReferenceException.
                if (xmlReturnStatus.GetElementsByTagName("cStat").Count == 0)
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");
                // Example: a reply with cStat 107 and xMotivo "Servico em Operacao" yields "107 -
                // Servico em Operacao".
                DadosNFeRecibo = $"{xmlReturnStatus.GetElementsByTagName("cStat").Item(0).InnerText} - {xmlReturnStatus.GetElementsByTagName("xMotivo").Item(0).InnerText}";
            }
            catch (Exception ex)
            {
                // Only an exception whose message is exactly this English text becomes the
                // certificate message; any other exception, including a differently worded one, is
                // rethrown with its stack preserved by the bare throw.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
            return DadosNFeRecibo;

        }

        /// <summary>
        /// Sends a number-voiding request for an already built xml and returns a new Movimento_NFe
        /// holding only the reply status and, on success, the receipt data. filialBotXml lets a
        /// caller choose the branch explicitly; when it is null the logged-in branch is used.
        /// </summary>
        public static Movimento_NFe NFeInutilizacaoNFe(Movimento_NFe.MODELO tipo, string xml, Filial filialBotXml = null)
        {
            Movimento_NFe DadosNFe = new Movimento_NFe();
            try
            {
                // A null filialBotXml falls back to Login.get.copyFilial, so callers without a
                // session must pass a branch.
                Filial filial = filialBotXml == null ? Login.get.copyFilial : filialBotXml;
                //Recuperando certificado do cliente
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificado = filial.getCertificado();

                Servico_ID servicoId;

                // NFCe uses its own voiding service; every other model, not only NFe, goes to the
                // generic Inutilizacao service.
                if (tipo == Movimento_NFe.MODELO.NFCe)
                {
                    servicoId = Servico_ID.InutilizacaoNFCe;
                }
                else
                {
                    servicoId = Servico_ID.Inutilizacao;
                }

                //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal
                string URLWebserviceNFe = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(tipo), servicoId).URL;

                //Executar o envio do XML e guardar o retorno
                string returnNFeCanc = string.Empty;
                // NFeTSL12 selects between the typed client with a SOAP envelope and the plain
                // request helper with a WS envelope; the two builders produce different envelopes,
                // so they are not interchangeable.
                if (filial.NFeTSL12)
                {
                    // The variable name says cancellation, but the envelope comes from the voiding
                    // builder.
                    string soapXmlCancelamento = soapXmlInutilizacaoNFe(filial.Cidades.Cod_UF, xml, filial.getNFe_Ambiente(tipo));

                    //Não existe mais o TLS 1.0  
                    ServicePointManager.Expect100Continue = true;
                    //Seto o tamnho maximo de conexão
                    ServicePointManager.DefaultConnectionLimit = 9999;
                    //Seto o uso do TLS12
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // TimeoutEnvioNota is the branch's configured send timeout, passed to the
                    // client.
                    NFeInutilizacao4 nfeCanc = new NFeInutilizacao4(URLWebserviceNFe, certificado, filial.TimeoutEnvioNota);
                    XmlDocument docInutilizacao = new XmlDocument();
                    docInutilizacao.LoadXml(soapXmlCancelamento);
                    var result = nfeCanc.Execute(docInutilizacao);
                    // A null result means the client returned no document; it is reported as a
                    // communication error instead of failing later in LoadXml.
                    if (result == null)
                        throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                    returnNFeCanc = result.OuterXml;
                }
                else
                {
                    // The WS envelope builder is paired with RequestWebService, which handles the
                    // HTTP post and certificate itself.
                    string soapXmlCancelamento = soapXmlInutilizacaoNFeWS(filial.Cidades.Cod_UF, xml, filial.getNFe_Ambiente(tipo));
                    returnNFeCanc = NfBLL.RequestWebService(filial, URLWebserviceNFe, soapXmlCancelamento, certificado);
                }

                //Extrair os dados relevantes do retorno
                XmlDocument xmlReturnAuto = new XmlDocument() { PreserveWhitespace = false };
                xmlReturnAuto.LoadXml(returnNFeCanc);
                // Without cStat the reply cannot be interpreted at all, so the method stops here
                // instead of returning an empty status.
                if (xmlReturnAuto.GetElementsByTagName("cStat").Count == 0)
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                // int.Parse throws FormatException for non-numeric text, which the catch rethrows
                // unchanged.
                DadosNFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                DadosNFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;

                // Receipt date, protocol and raw reply are copied only for these two status codes;
                // for any other code the caller receives just Codigo_Status and Descricao_Status.
                if (DadosNFe.Codigo_Status == 102 || DadosNFe.Codigo_Status == 563)
                {
                    DadosNFe.Data_Hora_Recebimento = xmlReturnAuto.GetElementsByTagName("dhRecbto").Item(0).InnerText;
                    DadosNFe.Protocolo_Cancelamento = xmlReturnAuto.GetElementsByTagName("nProt").Item(0).InnerText;
                    // The whole reply string is stored, not just the protocol element.
                    DadosNFe.XML_Retorno_Canc = returnNFeCanc;
                }

            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
            return DadosNFe;
        }

        /// <summary>
        /// Sends a cancellation event for the logged-in branch and returns a new Movimento_NFe
        /// carrying the event result; dadosNFe is only read (its Lote and contingency flag) and is
        /// not modified.
        /// </summary>
        public static Movimento_NFe NFeCancelamentoNFe(Movimento_NFe.MODELO modelo, string xml, Movimento_NFe dadosNFe)
        {
            // A fresh object is returned, so the caller must copy the returned fields onto its own
            // record.
            Movimento_NFe DadosNFe = new Movimento_NFe();
            try
            {
                Filial filial = Login.get.copyFilial;
                //Recuperando certificado do cliente
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificado = filial.getCertificado();

                Servico_ID servicoId;

                // Only NFe and NFCe are accepted; any other model throws before any network call.
                if (modelo == Movimento_NFe.MODELO.NFe)
                {
                    // NFe issued in SVC-AN or SVC-RS contingency must be cancelled at the
                    // contingency event service, otherwise at the normal event service.
                    servicoId = dadosNFe.isSVCAnOuSVCRs ? Servico_ID.RecepcaoEventoNFeContingencia : Servico_ID.RecepcaoEvento;
                }
                else if (modelo == Movimento_NFe.MODELO.NFCe)
                {
                    servicoId = Servico_ID.RecepcaoEventoNFCe;
                }
                else
                {
                    throw new ExceptionFP("Não foi possível identificar o tipo de serviço para a URL de envio da NFe");
                }

                //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal

                string URLWebserviceNFe = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(modelo), servicoId).URL;

                //Executar o envio do XML e guardar o retorno
                string returnNFeCanc = string.Empty;

                // Same transport choice as in voiding: typed event client over TLS 1.2, or WS
                // envelope through RequestWebService.
                if (filial.NFeTSL12)
                {
                    // dadosNFe.Lote supplies the batch id for the event envelope.
                    string soapXmlCancelamento = soapXmlCancelamentoNFe(filial.Cidades.Cod_UF, xml, dadosNFe.Lote, filial.getNFe_Ambiente(modelo));

                    //Não existe mais o TLS 1.0  
                    ServicePointManager.Expect100Continue = true;
                    //Seto o tamnho maximo de conexão
                    ServicePointManager.DefaultConnectionLimit = 9999;
                    //Seto o uso do TLS12
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // Uses the event reception client, not a cancellation-specific one, because
                    // cancellation is sent as an event.
                    RecepcaoEvento4 nfeCanc = new RecepcaoEvento4(URLWebserviceNFe, certificado, filial.TimeoutEnvioNota);
                    XmlDocument docCancelamento = new XmlDocument();
                    docCancelamento.LoadXml(soapXmlCancelamento);
                    var result = nfeCanc.Execute(docCancelamento);
                    if (result == null)
                        throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                    returnNFeCanc = result.OuterXml;
                }
                else
                {
                    // The WS envelope carries the same batch id and environment as the SOAP one.
                    string soapXmlCancelamento = soapXmlCancelamentoNFeWS(filial.Cidades.Cod_UF, xml, dadosNFe.Lote, filial.getNFe_Ambiente(modelo));
                    returnNFeCanc = NfBLL.RequestWebService(filial, URLWebserviceNFe, soapXmlCancelamento, certificado);
                }

                //Extrair os dados relevantes do retorno
                XmlDocument xmlReturnAuto = new XmlDocument() { PreserveWhitespace = false };
                xmlReturnAuto.LoadXml(returnNFeCanc);
                if (xmlReturnAuto.GetElementsByTagName("cStat").Count == 0)
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");



                // First read the batch-level cStat and xMotivo; these remain the result unless the
                // batch-processed code below replaces them.
                DadosNFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                DadosNFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;

                // A processed batch (retEnvEvento cStat 128) wraps the event's own result in the
                // second cStat/xMotivo (its retEvento). Only that inner code decides whether the cancellation
                // data is stored.
                if (DadosNFe.Codigo_Status.Equals(RetornoRecepcaoEventoEnumerator.LoteEventoProcessado.toInt()))
                {
                    // Item(1) must exist when the batch code matches; a reply without a second
                    // cStat makes Item(1) null and throws NullReferenceException.
                    DadosNFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(1).InnerText);
                    DadosNFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(1).InnerText;
                    // The accepted inner codes come from
                    // Movimento_NFe.getRetornosCancelamentoNfeCfe; only for those codes are the
                    // registration time, protocol and event XML stored.
                    if (Movimento_NFe.getRetornosCancelamentoNfeCfe().Contains(DadosNFe.Codigo_Status))
                    {
                        DadosNFe.Data_Hora_Recebimento = xmlReturnAuto.GetElementsByTagName("dhRegEvento").Item(0).InnerText;
                        DadosNFe.Protocolo_Cancelamento = xmlReturnAuto.GetElementsByTagName("nProt").Item(0).InnerText;
                        // Only the inner XML of the first retEvento is kept and passed to
                        // createXML_Ret_Cancelamento, which builds the stored return document from
                        // it.
                        DadosNFe.XML_Retorno_Canc = createXML_Ret_Cancelamento(xmlReturnAuto.GetElementsByTagName("retEvento").Item(0).InnerXml);
                    }
                }

            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
            return DadosNFe;
        }

        public static void NFeEnviarAutorizacao(Movimento selObj)
        {
            // Uses the movement's own branch when its code is non-zero, otherwise the logged-in
            // branch, so documents of another branch are signed with that branch's certificate.
            try
            {
                //Recuperando empresa do cliente
                Filial filial = selObj.Filial.Codigo.isNotZero() ? selObj.Filial : Login.get.copyFilial;
                //Recuperando certificado do cliente
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificado = filial.getCertificado();

                // Service selection mirrors cancellation: NFe in SVC contingency goes to the
                // contingency authorization service, NFCe to its own service, anything else
                // throws.
                Servico_ID servicoId;
                if (selObj.Dados_NFe.getModelo == Movimento_NFe.MODELO.NFe)
                {
                    servicoId = selObj.Dados_NFe.isSVCAnOuSVCRs ? Servico_ID.AutorizacaoNFeContingencia : Servico_ID.Autorizacao;
                }
                else if (selObj.Dados_NFe.getModelo == Movimento_NFe.MODELO.NFCe)
                {
                    servicoId = Servico_ID.AutorizacaoNFCe;
                }
                else
                {
                    throw new ExceptionFP("Não foi possível identificar o tipo de serviço para a URL de envio da NFe");
                }

                //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal                                                                                   
                string URLWebserviceNFe = NfeWebServiceBLL.get(filial.UF,
                                                                    filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), servicoId).URL;
                //Executar o envio do XML e guardar o retorno
                string returnNFeAuto = string.Empty;

                // Both transports send the flag "1" as the last argument of the envelope builder,
                // the same value on either path.
                if (filial.NFeTSL12)
                {
                    // XML_Documento must already be the signed document; this method only wraps
                    // and sends it.
                    string soapNFeAutorizacao = soapXmlAutorizacaoNFe(filial.Cidades.Cod_UF, selObj.Dados_NFe.XML_Documento, selObj.Dados_NFe.Lote, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), "1");
                    //Não existe mais o TLS 1.0  
                    ServicePointManager.Expect100Continue = true;
                    //Seto o tamnho maximo de conexão
                    ServicePointManager.DefaultConnectionLimit = 9999;
                    //Seto o uso do TLS12
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    // The client is built per call with the resolved URL, certificate and the
                    // branch timeout.
                    NFeAutorizacao4 nfeAuto = new NFeAutorizacao4(URLWebserviceNFe, certificado, filial.TimeoutEnvioNota);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(soapNFeAutorizacao);
                    var result = nfeAuto.Execute(doc);
                    // A null result from Execute is turned into a communication error before
                    // parsing.
                    if (result == null)
                        throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                    returnNFeAuto = result.OuterXml;
                }
                else
                {
                    string soapNFeAutorizacao = soapXmlAutorizacaoNFeWS(filial.Cidades.Cod_UF, selObj.Dados_NFe.XML_Documento, selObj.Dados_NFe.Lote, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), "1");
                    returnNFeAuto = NfBLL.RequestWebService(filial, URLWebserviceNFe, soapNFeAutorizacao, certificado);
                }
                //Extrair os dados relevantes do retorno
                XmlDocument xmlReturnAuto = new XmlDocument() { PreserveWhitespace = false };
                xmlReturnAuto.LoadXml(returnNFeAuto);
                if (xmlReturnAuto.GetElementsByTagName("cStat").Count == 0)
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                // The outer cStat and xMotivo are stored first, so the caller always sees the
                // batch-level result even when no inner result follows.
                selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;
                // cMsg and xMsg are optional; Item(0) is null when the tag is absent, so the
                // values default to 0 and an empty string.
                selObj.Dados_NFe.cMsg = xmlReturnAuto.GetElementsByTagName("cMsg").Item(0)?.InnerText.toInt() ?? 0;
                selObj.Dados_NFe.xMsg = xmlReturnAuto.GetElementsByTagName("xMsg").Item(0)?.InnerText ?? string.Empty;

                // When the outer code is 104, the reply carries a second cStat and xMotivo with
                // the document's own result, which replaces the batch-level status.
                if (int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText) == 104)
                {
                    selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(1).InnerText);
                    selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(1).InnerText;
                    // Only inner codes 100 and 150 copy the authorization data; any other inner
                    // code leaves just the status and description set.
                    if (new int[2] { 100, 150 }.Contains(selObj.Dados_NFe.Codigo_Status))
                    {
                        selObj.Dados_NFe.Data_Hora_Recebimento = xmlReturnAuto.GetElementsByTagName("dhRecbto").Item(0).InnerText;
                        selObj.Dados_NFe.Digest_Value = xmlReturnAuto.GetElementsByTagName("digVal").Item(0).InnerText;
                        selObj.Dados_NFe.Tipo_Ambiente = int.Parse(xmlReturnAuto.GetElementsByTagName("tpAmb").Item(0).InnerText);
                        selObj.Dados_NFe.Protocolo_Autorizacao = xmlReturnAuto.GetElementsByTagName("nProt").Item(0).InnerText;
                        selObj.Dados_NFe.XML_Autorizacao = getXMLAutorizacaoFormat(xmlReturnAuto.GetElementsByTagName("protNFe").Item(0).InnerXml);
                        // dhRecbto is cut by fixed positions: characters 0-3 give the year, 5-6
                        // the month, 8-9 the day, 11-12 the hour, 14-15 the minute and 17-18 the
                        // second. Any offset after position 19 is ignored, so the DateTime keeps
                        // the local time as written, with Kind Unspecified.
                        selObj.Dados_NFe.Data_Autorizacao = new DateTime(int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(0, 4)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(5, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(8, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(11, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(14, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(17, 2)));
                    }
                }

            }
            catch (Exception ex)
            {
                // Same translation as in the other methods: only the exact SSL/TLS message becomes
                // the certificate error.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
        }

        /// <summary>
        /// Sends an authorization batch and handles both reply styles. When the reply is 103, it
        /// waits, then queries the result by receipt number; when the reply is 104, it reads the
        /// result directly. The outcome is written onto selObj.Dados_NFe like the synchronous
        /// version. Any other outer code leaves only that code and its description set.
        /// </summary>
        public static void NFeEnviarAutorizacaoAssincrona(Movimento selObj)
        {
            try
            {
                //Recuperando empresa do cliente
                Filial filial = selObj.Filial.Codigo.isNotZero() ? selObj.Filial : Login.get.copyFilial;
                //Recuperando certificado do cliente
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificado = filial.getCertificado();

                Servico_ID servicoId;
                if (selObj.Dados_NFe.getModelo == Movimento_NFe.MODELO.NFe)
                {
                    servicoId = selObj.Dados_NFe.isSVCAnOuSVCRs ? Servico_ID.AutorizacaoNFeContingencia : Servico_ID.Autorizacao;
                }
                else if (selObj.Dados_NFe.getModelo == Movimento_NFe.MODELO.NFCe)
                {
                    servicoId = Servico_ID.AutorizacaoNFCe;
                }
                else
                {
                    throw new ExceptionFP("Não foi possível identificar o tipo de serviço para a URL de envio da NFe");
                }

                //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal                                                                                   
                string URLWebserviceNFe = NfeWebServiceBLL.get(filial.UF,
                                                                    filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), servicoId).URL;
                //Executar o envio do XML e guardar o retorno
                string returnNFeAuto = string.Empty;

                // On this path the envelope is built with "1", while the WS path below passes "0",
                // so the two transports send different values for that argument.
                if (filial.NFeTSL12)
                {
                    string soapNFeAutorizacao = soapXmlAutorizacaoNFe(filial.Cidades.Cod_UF, selObj.Dados_NFe.XML_Documento, selObj.Dados_NFe.Lote, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), "1");

                    //Não existe mais o TLS 1.0  
                    ServicePointManager.Expect100Continue = true;
                    //Seto o tamnho maximo de conexão
                    ServicePointManager.DefaultConnectionLimit = 9999;
                    //Seto o uso do TLS12
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    NFeAutorizacao4 nfeAuto = new NFeAutorizacao4(URLWebserviceNFe, certificado, filial.TimeoutEnvioNota);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(soapNFeAutorizacao);
                    var result = nfeAuto.Execute(doc);
                    if (result == null)
                        throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                    returnNFeAuto = result.OuterXml;
                }
                else
                {
                    // This is the only call in the file that passes "0" to the authorization
                    // envelope builder.
                    string soapNFeAutorizacao = soapXmlAutorizacaoNFeWS(filial.Cidades.Cod_UF, selObj.Dados_NFe.XML_Documento, selObj.Dados_NFe.Lote, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), "0");
                    returnNFeAuto = NfBLL.RequestWebService(filial, URLWebserviceNFe, soapNFeAutorizacao, certificado);
                }
                //Extrair os dados relevantes do retorno
                XmlDocument xmlReturnAuto = new XmlDocument() { PreserveWhitespace = false };
                xmlReturnAuto.LoadXml(returnNFeAuto);
                if (xmlReturnAuto.GetElementsByTagName("cStat").Count == 0)
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;

                // Only these two outer codes lead to further processing; every other code ends the
                // method with just the outer status stored.
                List<int> listRetorno = new List<int>() { 103, 104 };

                if (listRetorno.Contains(selObj.Dados_NFe.Codigo_Status))
                {
                    string retornoNfe = string.Empty;
                    // 103 means the reply holds a receipt number (nRec) instead of the result, so
                    // a second request is needed.
                    if (selObj.Dados_NFe.Codigo_Status.Equals(103))
                    {
                        // The receipt number is stored on the document before the query, so it is
                        // kept even if the query then fails.
                        selObj.Dados_NFe.Numero_Recibo = xmlReturnAuto.GetElementsByTagName("nRec").Item(0).InnerText;
                        // Blocks the calling thread for 3000 ms so the batch has time to be
                        // processed before the result is queried.
                        System.Threading.Thread.Sleep(3000);

                        // The receipt query uses the contingency variant for SVC documents,
                        // matching the service the batch was sent to.
                        Servico_ID servicoId1 = selObj.Dados_NFe.isSVCAnOuSVCRs ? Servico_ID.RetAutorizacaoNFeContingencia : Servico_ID.RetAutorizacao;
                        //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal                                                                                   
                        URLWebserviceNFe = NfeWebServiceBLL.get(filial.UF, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), servicoId1).URL;

                        // The query repeats the same transport choice and ServicePointManager
                        // settings as the send.
                        if (filial.NFeTSL12)
                        {
                            string soapXmlRecuperacaoNfe = soapXmlRetNFe(filial.Cidades.Cod_UF, selObj.Dados_NFe.Numero_Recibo, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo));
                            //Não existe mais o TLS 1.0  
                            ServicePointManager.Expect100Continue = true;
                            //Seto o tamnho maximo de conexão
                            ServicePointManager.DefaultConnectionLimit = 9999;
                            //Seto o uso do TLS12
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            NfeRetAutorizacao4 nfeRetAuto = new NfeRetAutorizacao4(URLWebserviceNFe, certificado, filial.TimeoutEnvioNota);
                            XmlDocument docRecuperacao = new XmlDocument();
                            docRecuperacao.LoadXml(soapXmlRecuperacaoNfe);
                            var result = nfeRetAuto.Execute(docRecuperacao);

                            if (result == null)
                                throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                            retornoNfe = result.OuterXml;
                        }
                        else
                        {
                            string soapXmlRecuperacaoNfe = soapXmlRetNFeWS(filial.Cidades.Cod_UF, selObj.Dados_NFe.Numero_Recibo, filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo));
                            retornoNfe = NfBLL.RequestWebService(filial, URLWebserviceNFe, soapXmlRecuperacaoNfe, certificado);
                        }
                    }
                    else if (selObj.Dados_NFe.Codigo_Status.Equals(104))
                    {
                        // With 104 the send reply already contains the result, so it is parsed
                        // again below instead of issuing a query.
                        retornoNfe = returnNFeAuto;
                    }

                    //Extrair os dados relevantes do retorno
                    xmlReturnAuto = new XmlDocument() { PreserveWhitespace = false };
                    // The document is replaced, so from here on all reads come from the query
                    // reply (code 103) or the original reply (code 104).
                    xmlReturnAuto.LoadXml(retornoNfe);

                    if (xmlReturnAuto.GetElementsByTagName("cStat").Count == 0)
                        throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                    // A batch-processed reply holds the document's result in the second cStat and
                    // xMotivo, and authorization data is copied only for inner codes 100 or 150.
                    if (int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText) == 104)
                    {
                        selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(1).InnerText);
                        selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(1).InnerText;
                        //O retorno da consulta do recibo traz apenas os dados da recuperação e não os do envio,
                        //por isso os dados da autorização são lidos deste retorno
                        if (new int[2] { 100, 150 }.Contains(selObj.Dados_NFe.Codigo_Status))
                        {
                            selObj.Dados_NFe.Data_Hora_Recebimento = xmlReturnAuto.GetElementsByTagName("dhRecbto").Item(0).InnerText;
                            selObj.Dados_NFe.Digest_Value = xmlReturnAuto.GetElementsByTagName("digVal").Item(0).InnerText;
                            selObj.Dados_NFe.Tipo_Ambiente = int.Parse(xmlReturnAuto.GetElementsByTagName("tpAmb").Item(0).InnerText);
                            selObj.Dados_NFe.Protocolo_Autorizacao = xmlReturnAuto.GetElementsByTagName("nProt").Item(0).InnerText;
                            selObj.Dados_NFe.XML_Autorizacao = getXMLAutorizacaoFormat(xmlReturnAuto.GetElementsByTagName("protNFe").Item(0).InnerXml);
                            selObj.Dados_NFe.Data_Autorizacao = new DateTime(int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(0, 4)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(5, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(8, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(11, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(14, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(17, 2)));
                        }
                    }
                    else
                    {
                        // Any other query code, for example a batch still being processed, is
                        // stored as is and no authorization data is copied; the caller can retry
                        // later with the stored Numero_Recibo.
                        selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                        selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;
                    }


                }

            }
            catch (Exception ex)
            {
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
        }

        /// <summary>
        /// Looks up a document's current status by access key and, when the reply shows it
        /// authorized, fills the same authorization fields as the send methods. It uses the
        /// logged-in branch only, unlike the authorization methods, which prefer the movement's
        /// branch.
        /// </summary>
        public static void nfeConsultaProtocolo(Movimento selObj, string xml)
        {
            try
            {
                //Recuperando empresa do cliente
                Filial filial = Login.get.copyFilial;
                //Recuperando certificado do cliente
                System.Security.Cryptography.X509Certificates.X509Certificate2 certificado = filial.getCertificado();

                Servico_ID servicoId;
                // NFe in SVC contingency is queried at the contingency lookup service, NFCe at its
                // own service, and any other model throws.
                if (selObj.Dados_NFe.getModelo == Movimento_NFe.MODELO.NFe)
                {
                    servicoId = selObj.Dados_NFe.isSVCAnOuSVCRs ? Servico_ID.ConsultaNFeContingencia : Servico_ID.Consulta;
                }
                else if (selObj.Dados_NFe.getModelo == Movimento_NFe.MODELO.NFCe)
                {
                    servicoId = Servico_ID.ConsultaNFCe;
                }
                else
                {
                    throw new ExceptionFP("Não foi possível identificar o tipo de serviço para a URL de envio da NFe");
                }

                //Recuperando URL Webservice do cliente de acordo com o dados retornado da Receita Federal                                                                                   
                string URLWebserviceNFe = NfeWebServiceBLL.get(filial.UF,
                                                                    filial.getNFe_Ambiente(selObj.Dados_NFe.getModelo), servicoId).URL;
                //Executar o envio do XML e guardar o retorno
                string returnNFeAuto = string.Empty;

                // Both envelope builders take the whole movement and the xml argument, so the
                // access key is read inside them.
                if (filial.NFeTSL12)
                {
                    string soapNFeAutorizacao = soapXmlConsultaProtocoloNFe(selObj, xml);

                    //Não existe mais o TLS 1.0  
                    ServicePointManager.Expect100Continue = true;
                    //Seto o tamnho maximo de conexão
                    ServicePointManager.DefaultConnectionLimit = 9999;
                    //Seto o uso do TLS12
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    NfeConsultaProtocolo4 nfeProtocolo = new NfeConsultaProtocolo4(URLWebserviceNFe, certificado, filial.TimeoutEnvioNota);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(soapNFeAutorizacao);
                    var result = nfeProtocolo.Execute(doc);
                    if (result == null)
                        throw new ExceptionFP("Erro de comunicação, o MibeVio não conseguiu retorno da Sefaz.");

                    returnNFeAuto = result.OuterXml;
                }
                else
                {
                    string soapNFeAutorizacao = soapXmlConsultaProtocoloNFeWS(selObj, xml);
                    returnNFeAuto = NfBLL.RequestWebService(filial, URLWebserviceNFe, soapNFeAutorizacao, certificado);
                }

                //Extrair os dados relevantes do retorno
                XmlDocument xmlReturnAuto = new XmlDocument() { PreserveWhitespace = false };
                xmlReturnAuto.LoadXml(returnNFeAuto);
                if (xmlReturnAuto.GetElementsByTagName("cStat").Count == 0)
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;

                // Only outer codes 100, 104 and 150 are examined further; for any other code the
                // outer status and description are the result.
                if (int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText) == 100 ||
                    int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText) == 104 ||
                    int.Parse(xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText) == 150)
                {
                    // For 100 and 104 the result is read from the second cStat if present. For 150
                    // the outer status is kept as is.
                    if (selObj.Dados_NFe.Codigo_Status.isNotEquals(150))
                    {
                        // XmlNodeList.Item returns null for a missing index, so a reply with a
                        // single cStat falls back to the first one. Example: outer 100 with no
                        // inner cStat stays 100, while outer 104 with inner 100 becomes 100.
                        selObj.Dados_NFe.Codigo_Status = int.Parse(xmlReturnAuto.GetElementsByTagName("cStat")?.Item(1)?.InnerText ?? xmlReturnAuto.GetElementsByTagName("cStat").Item(0).InnerText);
                        selObj.Dados_NFe.Descricao_Status = xmlReturnAuto.GetElementsByTagName("xMotivo")?.Item(1)?.InnerText ?? xmlReturnAuto.GetElementsByTagName("xMotivo").Item(0).InnerText;
                    }
                    // Authorization data is copied only when the final code is 100 or 150 and the
                    // reply contains dhRecbto; a lookup without a receipt time leaves those fields
                    // untouched.
                    if (new int[2] { 100, 150 }.Contains(selObj.Dados_NFe.Codigo_Status) && xmlReturnAuto.GetElementsByTagName("dhRecbto").Count.isGreaterThanZero())
                    {
                        selObj.Dados_NFe.Data_Hora_Recebimento = xmlReturnAuto.GetElementsByTagName("dhRecbto").Item(0).InnerText;
                        selObj.Dados_NFe.Digest_Value = xmlReturnAuto.GetElementsByTagName("digVal").Item(0).InnerText;
                        selObj.Dados_NFe.Tipo_Ambiente = int.Parse(xmlReturnAuto.GetElementsByTagName("tpAmb").Item(0).InnerText);
                        selObj.Dados_NFe.Protocolo_Autorizacao = xmlReturnAuto.GetElementsByTagName("nProt").Item(0).InnerText;
                        selObj.Dados_NFe.XML_Autorizacao = getXMLAutorizacaoFormat(xmlReturnAuto.GetElementsByTagName("protNFe").Item(0).InnerXml);
                        // Same fixed-position parse of dhRecbto as in the send methods: year,
                        // month, day, hour, minute and second from positions 0, 5, 8, 11, 14 and
                        // 17, with the offset ignored.
                        selObj.Dados_NFe.Data_Autorizacao = new DateTime(int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(0, 4)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(5, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(8, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(11, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(14, 2)),
                                                                int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(17, 2)));
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the exact SSL/TLS channel message becomes the certificate error; all other
                // failures, including XML and parse errors from above, are rethrown unchanged.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
        }

    }
}

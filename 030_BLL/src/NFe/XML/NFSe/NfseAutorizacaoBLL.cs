/*
 * Builds and sends Brazilian service-invoice (NFS-e) authorisation requests for a Movimento.
 * getXmlAutorizacao writes an EnviarLoteRpsEnvio document with one batch holding one RPS. It takes
 * totals from all of the movement's services and per-invoice codes from the first service.
 * sendAutorizacao posts the XML already stored in mov.Dados_NFe.XML_Documento to a municipal SOAP
 * endpoint and copies the rejection or reception data back into mov.Dados_NFe.
 * sendAutorizacaoNacional posts the same stored document to the national REST endpoint, records
 * the authorised number, key and dates, and updates the branch's last NFS-e number. The methods
 * share no state; the XML must be generated and stored before either send method runs.
 */
using BLL.NFe.REST.NFSe;
using BLL.NFe.SOAP.NFSe;
using Entity;
using Entity.Models.View.DfeViewModels;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Util;
using Util.Constants;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using Enumerators = Util.Enumerators;

namespace BLL.NFe.XML.NFSe
{
    /// <summary>
    /// Stateless helper: every member is static and works only on the Movimento passed in and on
    /// the logged-in branch.
    /// </summary>
    public class NfseAutorizacaoBLL
    {
        /// <summary>
        /// Namespace URIs declared on the request; only the complex-types one is bound, to the "tc"
        /// prefix, by getXmlAutorizacao.
        /// </summary>
        private const string tpComplexos = "http://www.issnetonline.com.br/webserviceabrasf/vsd/tipos_complexos.xsd";
        private const string tpSimples = "http://www.issnetonline.com.br/webserviceabrasf/vsd/tipos_simples.xsd";

        /// <summary>
        /// Prefixes paired with the namespace constants above; every element below the root is
        /// written with prefixTC.
        /// </summary>
        private const string prefixTC = "tc";
        private const string prefixTS = "ts";

        /// <summary>
        /// Returns the request as an indented XML string; the nested braces below are only visual,
        /// so each WriteStartElement must stay matched, in order, by its own WriteEndElement or the
        /// tree nests wrongly.
        /// </summary>
        public static string getXmlAutorizacao(Movimento mov)
        {
            string strXML = string.Empty;
            try
            {
                // Runs first so the ISS, PIS, COFINS and other service amounts summed below
                // reflect the recalculated values, not those stored before sending.
                MovimentoBLL.recalculateImpostoIssAntesEnviarNfse(mov);

                // The text writer outlives the XmlTextWriter so its content can be read once the
                // XML writer has been closed and flushed.
                using (TextWriter tw = new Utf8StringWriter())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(tw))
                    {
                        writer.Formatting = Formatting.Indented;
                        writer.WriteStartDocument();

                        // Root element in the default namespace; the "tc" declaration added next
                        // lets every nested element carry the complex-types namespace.
                        writer.WriteStartElement("EnviarLoteRpsEnvio");
                        {
                            writer.WriteAttributeString("xmlns", "http://www.issnetonline.com.br/webserviceabrasf/vsd/servico_enviar_lote_rps_envio.xsd");
                            writer.WriteAttributeString("xmlns", prefixTC, null, tpComplexos);

                            // One batch per call: the batch number comes from Dados_NFe.RpsLote
                            // and QuantidadeRps is fixed at 1 because only one Rps element is
                            // written.
                            writer.WriteStartElement("LoteRps");

                            //identificação do lote
                            writer.WriteElementString(prefixTC, "NumeroLote", null, mov.Dados_NFe.RpsLote.ToString());
                            //identificação do mov.Filial
                            writer.WriteStartElement(prefixTC, "CpfCnpj", null);
                            // The branch CNPJ and municipal registration appear twice, here for
                            // the batch sender and again under Prestador, from the same Filial
                            // methods.
                            writer.WriteElementString(prefixTC, "Cnpj", null, mov.Filial.getFormatCNPJ(false));
                            writer.WriteEndElement();
                            writer.WriteElementString(prefixTC, "InscricaoMunicipal", null, mov.Filial.getFormatInscricaoMunicipal());
                            writer.WriteElementString(prefixTC, "QuantidadeRps", null, "1");

                            writer.WriteStartElement(prefixTC, "ListaRps", null);
                            {
                                writer.WriteStartElement(prefixTC, "Rps", null);
                                {
                                    writer.WriteStartElement(prefixTC, "InfRps", null);
                                    {
                                        writer.WriteStartElement(prefixTC, "IdentificacaoRps", null);
                                        {
                                            writer.WriteElementString(prefixTC, "Numero", null, mov.Dados_NFe.RpsNumero.ToString());
                                            writer.WriteElementString(prefixTC, "Serie", null, mov.Dados_NFe.RpsSerie);
                                            writer.WriteElementString(prefixTC, "Tipo", null, mov.Dados_NFe.RpsTipo);
                                        }
                                        writer.WriteEndElement();
                                        writer.WriteElementString(prefixTC, "DataEmissao", null, mov.Dados_NFe.Data_Emissao.toNFSeDateTime());
                                        // NaturezaOperacao, IssRetido, Aliquota and the service
                                        // codes further down come from the first service only, so
                                        // the RPS assumes those values are the same for every
                                        // service in the movement.
                                        writer.WriteElementString(prefixTC, "NaturezaOperacao", null, mov.ServicosOnlyEntradaSaida.FirstOrDefault().getIssCstWebService().ToString());
                                        writer.WriteElementString(prefixTC, "OptanteSimplesNacional", null, ((mov.Filial.isRegimeSimples()) ? Enumerators.SimNao.Sim : Enumerators.SimNao.Nao).toStringDescription());
                                        writer.WriteElementString(prefixTC, "IncentivadorCultural", null, Enumerators.SimNao.Nao.toStringDescription());
                                        writer.WriteElementString(prefixTC, "Status", null, Movimento_NFe.STATUS_RPS.Normal.toStringDescription());

                                        writer.WriteStartElement(prefixTC, "Servico", null);
                                        {
                                            writer.WriteStartElement(prefixTC, "Valores", null);
                                            {
                                                // Amounts are totals over all services in
                                                // ServicosOnlyEntradaSaida, each formatted with
                                                // toNFeDecimal.
                                                writer.WriteElementString(prefixTC, "ValorServicos", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.Valor_Total).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "ValorDeducoes", null, 0.00M.toNFeDecimal()); //Sempre será zero, Basta a empresa colocar um produto chamado "Dedução" no valor negativo
                                                writer.WriteElementString(prefixTC, "ValorPis", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.IssPisValor).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "ValorCofins", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.IssCofinsValor).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "ValorInss", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.IssInssValor).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "ValorIr", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.IssIrValor).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "ValorCsll", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.IssCsllValor).toNFeDecimal());

                                                writer.WriteElementString(prefixTC, "IssRetido", null, (mov.ServicosOnlyEntradaSaida.FirstOrDefault().IssRetido ? Enumerators.SimNao.Sim : Enumerators.SimNao.Nao).toStringDescription());
                                                writer.WriteElementString(prefixTC, "ValorIss", null, (mov.ServicosOnlyEntradaSaida.FirstOrDefault().IssRetido ? 
                                                                                                                0.00M : 
                                                                                                                mov.ServicosOnlyEntradaSaida.Sum(i => i.IssValor)).toNFeDecimal()); // IssRetido = false envia o issValor, issRetido = true issValor = 0

                                                writer.WriteElementString(prefixTC, "OutrasRetencoes", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.IssOutrasValor).toNFeDecimal()); // Outros impostos que não entraram na nota
                                                // BaseCalculo is the sum of each service's
                                                // Valor_Final, while ValorServicos above sums
                                                // Valor_Total.
                                                writer.WriteElementString(prefixTC, "BaseCalculo", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.Valor_Final).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "Aliquota", null, mov.ServicosOnlyEntradaSaida.FirstOrDefault().IssPerc.toNFeDecimal());
                                                // Net value is computed by
                                                // Movimento.getValorLiquidoNfse, not from the fields
                                                // written here.
                                                writer.WriteElementString(prefixTC, "ValorLiquidoNfse", null, mov.getValorLiquidoNfse().toNFeDecimal());
                                                // ValorIss and ValorIssRetido mirror each other:
                                                // with two services whose IssValor is 5.00 and 3.00,
                                                // a retained first service gives ValorIss 0.00 and
                                                // ValorIssRetido 8.00, otherwise ValorIss 8.00 and
                                                // ValorIssRetido 0.00.
                                                writer.WriteElementString(prefixTC, "ValorIssRetido", null, (mov.ServicosOnlyEntradaSaida.FirstOrDefault().IssRetido ? mov.ServicosOnlyEntradaSaida.Sum(i => i.IssValor) : 0.0M).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "DescontoIncondicionado", null, mov.ServicosOnlyEntradaSaida.Sum(i => i.Desc_Valor).toNFeDecimal());
                                                writer.WriteElementString(prefixTC, "DescontoCondicionado", null, 0.00M.toNFeDecimal());
                                            }
                                            writer.WriteEndElement();
                                            // Service list item, CNAE and municipal taxation code
                                            // are read from the first service's Produto.
                                            writer.WriteElementString(prefixTC, "ItemListaServico", null, mov.ServicosOnlyEntradaSaida.FirstOrDefault().Produto.CodigoServico);
                                            writer.WriteElementString(prefixTC, "CodigoCnae", null, mov.ServicosOnlyEntradaSaida.FirstOrDefault().Produto.IssCnae);
                                            writer.WriteElementString(prefixTC, "CodigoTributacaoMunicipio", null, mov.ServicosOnlyEntradaSaida.FirstOrDefault().Produto.IssCodTributacao);
                                            writer.WriteElementString(prefixTC, "Discriminacao", null, mov.getDescricaoServicos());
                                            // The place-of-service municipality comes from
                                            // mov.CidadePrestacao, not from the customer's
                                            // address.
                                            writer.WriteElementString(prefixTC, "MunicipioPrestacaoServico", null, mov.CidadePrestacao.Cod_Cidade.ToString());
                                        }
                                        writer.WriteEndElement();

                                        // Dados dos prestador
                                        writer.WriteStartElement(prefixTC, "Prestador", null);
                                        {
                                            writer.WriteStartElement(prefixTC, "CpfCnpj", null);
                                            {
                                                writer.WriteElementString(prefixTC, "Cnpj", null, mov.Filial.getFormatCNPJ(false));
                                            }
                                            writer.WriteEndElement();
                                            writer.WriteElementString(prefixTC, "InscricaoMunicipal", null, mov.Filial.getFormatInscricaoMunicipal()); // Inscri‹o mobili‡ria
                                        }
                                        writer.WriteEndElement();

                                        // Dados do tomador
                                        writer.WriteStartElement(prefixTC, "Tomador", null);
                                        {
                                            writer.WriteStartElement(prefixTC, "IdentificacaoTomador", null);
                                            {
                                                writer.WriteStartElement(prefixTC, "CpfCnpj", null);
                                                {
                                                    // Customers marked "F" get a Cpf element and all
                                                    // others a Cnpj element; both take their value from
                                                    // getFormatCNPJ.
                                                    if (mov.Cli_For.FisicaJuridica.Equals("F"))
                                                        writer.WriteElementString(prefixTC, "Cpf", null, mov.Cli_For.getFormatCNPJ);
                                                    else
                                                        writer.WriteElementString(prefixTC, "Cnpj", null, mov.Cli_For.getFormatCNPJ);
                                                }
                                                writer.WriteEndElement();
                                                // The customer's municipal registration is optional
                                                // and is left out when empty.
                                                if (mov.Cli_For.InscricaoMunicipal.isNotEmpty())
                                                    writer.WriteElementString(prefixTC, "InscricaoMunicipal", null, mov.Cli_For.getFormatInscricaoMunicipal());
                                            }
                                            writer.WriteEndElement();
                                            writer.WriteElementString(prefixTC, "RazaoSocial", null, mov.Cli_For.Nome);

                                            // The whole Endereco block is omitted when
                                            // isValidaEnderecoNFSe rejects the address; inside it,
                                            // each child is written only when its value is
                                            // present.
                                            if (mov.Cli_For.EnderecoPrincipal.isValidaEnderecoNFSe())
                                            {
                                                writer.WriteStartElement(prefixTC, "Endereco", null);
                                                {
                                                    if (mov.Cli_For.EnderecoPrincipal.Logradouro.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Endereco", null, mov.Cli_For.EnderecoPrincipal.Logradouro);

                                                    if (mov.Cli_For.EnderecoPrincipal.Numero.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Numero", null, mov.Cli_For.EnderecoPrincipal.Numero);

                                                    if (mov.Cli_For.EnderecoPrincipal.Complemento.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Complemento", null, mov.Cli_For.EnderecoPrincipal.Complemento);

                                                    if (mov.Cli_For.EnderecoPrincipal.Bairro.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Bairro", null, mov.Cli_For.EnderecoPrincipal.Bairro);

                                                    // When the address has no city code, the city is
                                                    // looked up by UF and name and stored back on the
                                                    // customer's address, so this call changes the
                                                    // Movimento as a side effect.
                                                    if (mov.Cli_For.EnderecoPrincipal.Cidades.Cod_Cidade.isZero())
                                                        mov.Cli_For.EnderecoPrincipal.Cidades = CidadesBLL.get(mov.Cli_For.EnderecoPrincipal.Uf, mov.Cli_For.EnderecoPrincipal.Cidade);

                                                    // If the lookup still yields no positive code,
                                                    // Cidade is skipped rather than written as zero.
                                                    if (mov.Cli_For.EnderecoPrincipal.Cidades.Cod_Cidade.isGreaterThanZero())
                                                        writer.WriteElementString(prefixTC, "Cidade", null, mov.Cli_For.EnderecoPrincipal.Cidades.getCodCidadeNFe.ToString());

                                                    if (mov.Cli_For.EnderecoPrincipal.Uf.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Estado", null, mov.Cli_For.EnderecoPrincipal.Uf);

                                                    // The postcode is reduced to digits and written only
                                                    // if some digits remain.
                                                    if (mov.Cli_For.EnderecoPrincipal.Cep.removeCaracteresExcetoOnlyNumero().isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Cep", null, mov.Cli_For.EnderecoPrincipal.Cep.removeCaracteresExcetoOnlyNumero());
                                                }
                                                writer.WriteEndElement();
                                            }

                                            // Contato is written only if a phone or e-mail exists,
                                            // so no empty element is produced; formatMaxLenght
                                            // bounds the phone digits at 11 and the e-mail at 80.
                                            if (mov.Cli_For.getTelefones.isNotEmpty() || mov.Cli_For.Email.isNotEmpty())
                                            {
                                                writer.WriteStartElement(prefixTC, "Contato", null);
                                                {
                                                    if (mov.Cli_For.getTelefones.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Telefone", null, mov.Cli_For.getFone.filterNumbers().formatMaxLenght(11));

                                                    if (mov.Cli_For.Email.isNotEmpty())
                                                        writer.WriteElementString(prefixTC, "Email", null, mov.Cli_For.Email.formatMaxLenght(80));
                                                }
                                                writer.WriteEndElement();
                                            }
                                        }
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        // Closes the root EnviarLoteRpsEnvio element.
                        writer.WriteEndElement();
                    }

                    // Read after the XmlTextWriter's using block has ended, so all pending output
                    // has been flushed into tw.
                    strXML = tw.ToString();
                }
            }
            catch
            {
                throw;
            }

            return strXML;
        }

        /// <summary>
        /// Sends the stored XML_Documento to the municipal SOAP service. It fills in status, code
        /// and message on rejection, or the receipt date and protocol on acceptance; any other
        /// reply throws.
        /// </summary>
        public static void sendAutorizacao(Movimento mov)
        {
            try
            {
                // The certificate and the send timeout come from the logged-in branch (Login.get),
                // not from mov.Filial.
                Filial filial = Login.get.copyFilial;
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = filial.getCertificado();
                NFe_WebService.Servico_ID NFeServico;
                // Only the NFSe model is accepted; any other model stops here, before a URL is
                // looked up.
                if (mov.Dados_NFe.getModelo.Equals(Movimento_NFe.MODELO.NFSe))
                    NFeServico = NFe_WebService.Servico_ID.AutorizacaoNFSE;
                else
                    throw new ExceptionFP("Não foi possível identificar o tipo de serviço para a URL de envio da NFSe");
                // The endpoint is configured per state, city, environment and service in
                // NfeWebServiceBLL.
                string URLNFe = NfeWebServiceBLL.get(filial.UF, filial.Cidades.Cod_Cidade, filial.getNFe_Ambiente(mov.Dados_NFe.getModelo), NFeServico).URL;

                //Configurações SSL
                System.Net.ServicePointManager.Expect100Continue = true;
                // ServicePointManager settings are process-wide, so forcing TLS 1.2 and raising
                // the connection limit here affects every later HTTP call in the application.
                System.Net.ServicePointManager.DefaultConnectionLimit = 9999;
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                SoapAutorizacaoNfseBLL SoapNFe = new SoapAutorizacaoNfseBLL(URLNFe, cert, Login.get.Filial.TimeoutEnvioNota);
                // The SOAP result carries the response document as text, so its InnerText is
                // parsed again as XML below.
                System.Xml.XmlNode retLoteRpsEnvioResult = SoapNFe.RecepcionarLoteRps(mov.Dados_NFe.XML_Documento);

                System.Xml.XmlDocument XMLRet = new System.Xml.XmlDocument() { PreserveWhitespace = false };
                XMLRet.LoadXml(retLoteRpsEnvioResult.InnerText);
                if (XMLRet.GetElementsByTagName("EnviarLoteRpsResposta").Count.isZero())
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado o XML de retorno!");
                // A ListaMensagemRetorno element marks a rejection and is checked before
                // NumeroLote, so a reply holding both is treated as rejected.
                if (XMLRet.GetElementsByTagName("ListaMensagemRetorno").Count.isGreaterThanZero())//Caso Rejeitado
                {
                    // Only the first Codigo and Mensagem are kept; the code is reduced with
                    // filterNumbers before toInt, and the same value goes to both Codigo_Status
                    // and cMsg.
                    mov.Dados_NFe.Codigo_Status = mov.Dados_NFe.cMsg = (XMLRet.GetElementsByTagName("Codigo").Item(0)?.InnerText ?? String.Empty).filterNumbers().toInt();
                    mov.Dados_NFe.Descricao_Status = Movimento_NFe.STATUS_NFSE.Rejeitado.toStringDescription();
                    mov.Dados_NFe.strMensagemRetorno = XMLRet.GetElementsByTagName("Mensagem").Item(0)?.InnerText ?? String.Empty;
                }
                else if (XMLRet.GetElementsByTagName("NumeroLote").Count.isGreaterThanZero())//Caso Autorizado
                {
                    // On acceptance only the reception date and the protocol (converted with
                    // toGuid) are stored; the status fields are left unchanged.
                    mov.Dados_NFe.Data_Hora_Recebimento = XMLRet.GetElementsByTagName("DataRecebimento").Item(0).InnerText;
                    mov.Dados_NFe.NfseProtocolo = XMLRet.GetElementsByTagName("Protocolo").Item(0).InnerText.toGuid();
                }
                else
                    throw new ExceptionFP("Erro ao recuperar dados, não foi encontrado o XML de retorno!");
            }
            catch (Exception ex)
            {
                // Only this exact framework message is turned into a certificate error; every
                // other exception is rethrown with its original stack.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
        }

        /// <summary>
        /// Sends the stored XML_Documento to the national NFS-e REST service. It unpacks the
        /// returned document and marks the movement as authorised with code 100.
        /// </summary>
        public static void sendAutorizacaoNacional(Movimento movimento)
        {
            try
            {
                Filial filial = Login.get.copyFilial;
                System.Security.Cryptography.X509Certificates.X509Certificate2 cert = filial.getCertificado();

                // Movements whose branch has NfseAmbiente equal to Homologacao go to the
                // restricted-production host; any other value goes to production.
                string URL = movimento.Filial.NfseAmbiente.Equals(Movimento_NFe.AMBIENTE.Homologacao.toInt()) ? "https://sefin.producaorestrita.nfse.gov.br/SefinNacional/" : "https://sefin.nfse.gov.br/SefinNacional/";

                RestAutorizacaoNfseBLL restNFSeSoap = new RestAutorizacaoNfseBLL(URL, cert, Login.get.Filial.TimeoutEnvioNota);
                // RestAutorizacaoNfseBLL also receives the movement itself, not only the XML text.
                EnvioNfseResponseViewModel NFSeResponse = restNFSeSoap.Enviar(movimento.Dados_NFe.XML_Documento, movimento);

                System.Xml.XmlDocument XML = new System.Xml.XmlDocument() { PreserveWhitespace = false };
                string xmlDescompactado = NFSeResponse.getXmlDescompactado();
                // The decompressed reply is both parsed and kept whole as XML_Autorizacao.
                XML.LoadXml(xmlDescompactado);

                movimento.Dados_NFe.XML_Autorizacao = xmlDescompactado;
                movimento.Dados_NFe.Data_Hora_Recebimento = XML.GetElementsByTagName("dhProc").Item(0).InnerText;
                // The processing time (dhProc) and the note number (nNFSe) are taken from the
                // first matching element in the reply.
                movimento.Dados_NFe.Numero_Nota = XML.GetElementsByTagName("nNFSe").Item(0).InnerText.toInt();

                movimento.Dados_NFe.Descricao_Status = Movimento_NFe.STATUS_NFSE.Autorizado.toStringDescription();
                movimento.Dados_NFe.Chave_Acesso = NFSeResponse.ChaveAcesso;
                // Status is set to Autorizado with code 100 without reading a status from the
                // reply; this relies on Enviar throwing for a refused request.
                movimento.Dados_NFe.Codigo_Status = 100;
                movimento.Dados_NFe.Data_Autorizacao = NFSeResponse.DataHoraProcessamento;

                // Runs last, after Numero_Nota is filled in, so the branch's stored last number
                // matches the authorised note.
                FilialBLL.upLastNfseNumero(movimento.Filial.Codigo, movimento.Dados_NFe.Numero_Nota);
            }
            catch (Exception ex)
            {
                // Same handling as sendAutorizacao: the SSL/TLS channel message becomes a
                // certificate error and anything else is rethrown.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new ExceptionFP("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
        }
    }
}

/*
 * Builds the XML request bodies for electronic invoice web-service messages: voiding of number
 * ranges, status query by access key, document download by key or by last NSU, cancellation events
 * and correction-letter events. Each builder follows the same pattern. An XmlTextWriter writes
 * into a Utf8StringWriter, elements are emitted in a fixed order, the writer is closed and the
 * accumulated text is returned. Values come from a Movimento's Dados_NFe and Filial, or straight
 * from a Filial for the batch-voiding and download requests. No builder keeps state between calls,
 * but the event and voiding builders read the current clock on every call.
 */
using Entity;
using System;
using Util;
using Util.Extensions;
using Util.CustomClasses;
using static Entity.Movimento_NFe;

namespace BLL
{
    public partial class NFeBLL
    {
        /// <summary>
        /// Addresses of online validator pages for NFe and MDFe XML respectively, kept as public
        /// constants on the class.
        /// </summary>
        public const string VALIDADOR_NFE = "https://www.sefaz.rs.gov.br/NFE/NFE-VAL.aspx";
        public const string VALIDADOR_MDFE = "https://dfe-portal.svrs.rs.gov.br/MDFE/ValidadorXML";

        #region XML Inutilizacao
        /// <summary>
        /// Builds an inutNFe request for the movement's own model and series, covering notaINI to
        /// notaFIN. When no range is given, it covers just the movement's own invoice number.
        /// </summary>
        public static string getXML_Inutilizacao(string justificativa, Entity.Movimento mov, int notaINI = 0, int notaFIN = 0)
        {
            try
            {
                using (System.IO.TextWriter textWriter = new Util.CustomClasses.Utf8StringWriter())
                {
                    using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(textWriter))
                    {
                        // If either bound is zero, both are replaced by the movement's number. A
                        // call with (5, 0) therefore voids only Numero_Nota, not the range 5 to
                        // Numero_Nota.
                        if (notaINI == 0 || notaFIN == 0)
                        {
                            notaINI = mov.Dados_NFe.Numero_Nota;
                            notaFIN = mov.Dados_NFe.Numero_Nota;
                        }
                        
                        // WriteStartDocument is never called, so the output starts directly at the
                        // root element with no XML declaration. The xmlns attribute sets the
                        // default namespace, which the unprefixed child elements inherit.
                        xml.WriteStartElement("inutNFe");
                        xml.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        xml.WriteAttributeString("versao", "4.00");
                        xml.WriteStartElement("infInut");
                        // The Id is "ID" followed by the UF code, a two-digit year, the
                        // unformatted CNPJ, the model, the series padded to 3 digits and both
                        // numbers padded to 9 digits. For example, series 1 with range 123 to 125
                        // contributes "001000000123000000125". Reordering or changing the padding
                        // changes the Id the request carries.
                        xml.WriteAttributeString("Id", "ID" + mov.Filial.Cidades.Cod_UF.ToString() + DateTime.Now.ToString("yy") + mov.Filial.getFormatCNPJ(false) + mov.Dados_NFe.Modelo.ToString() + mov.Dados_NFe.Serie.ToString("000") + notaINI.ToString("000000000") + notaFIN.ToString("000000000"));
                        xml.WriteElementString("tpAmb", mov.Dados_NFe.Tipo_Ambiente.ToString());
                        xml.WriteElementString("xServ", "INUTILIZAR");
                        xml.WriteElementString("cUF", mov.Filial.Cidades.Cod_UF.ToString());
                        xml.WriteElementString("ano", DateTime.Now.ToString("yy"));
                        xml.WriteElementString("CNPJ", mov.Filial.getFormatCNPJ(false));
                        xml.WriteElementString("mod", mov.Dados_NFe.Modelo.ToString());
                        xml.WriteElementString("serie", mov.Dados_NFe.Serie.ToString());
                        xml.WriteElementString("nNFIni", notaINI.ToString());
                        xml.WriteElementString("nNFFin", notaFIN.ToString());
                        // The justification is passed through toNFeRemoveEspeciais before writing,
                        // while the other values are written as they come from the entities.
                        xml.WriteElementString("xJust", justificativa.toNFeRemoveEspeciais());
                        xml.WriteEndElement();
                        // The two WriteEndElement calls close infInut and then inutNFe, in reverse
                        // order of opening.
                        xml.WriteEndElement();
                        // Closing flushes the XmlTextWriter so that textWriter holds the complete
                        // document before ToString is read below.
                        xml.Close();
                    }

                    return textWriter.ToString();
                }
            }
            catch
            {
                // The catch only rethrows, so callers receive the original exception with its
                // stack trace.
                throw;
            }
        }
        #endregion

        #region XML Consulta Protocolo
        /// <summary>
        /// Builds a consSitNFe status query. It carries only the environment taken from Dados_NFe
        /// and the movement's access key.
        /// </summary>
        public static string getXML_ConsultaProtocolo(Movimento o)
        {
            try
            {
                using (System.IO.TextWriter textWriter = new Util.CustomClasses.Utf8StringWriter())
                {
                    using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(textWriter))
                    {
                        xml.WriteStartElement("consSitNFe");
                        xml.WriteAttributeString("versao", "4.00");
                        xml.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        xml.WriteElementString("tpAmb", o.Dados_NFe.Tipo_Ambiente.ToString());
                        xml.WriteElementString("xServ", "CONSULTAR");
                        // The access key is written exactly as stored. No length or format check
                        // happens here.
                        xml.WriteElementString("chNFe", o.Dados_NFe.Chave_Acesso);
                        xml.WriteEndElement();
                        xml.Close();
                    }

                    return textWriter.ToString();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region XML Download Movimento
        /// <summary>
        /// xml msg envelope chave acesso especifica
        /// </summary>
        public static string getXmlDownloadNfe(Entity.Filial filial, string chaveAcesso) => xmlDownloadNfe(filial, chaveAcesso);

        /// <summary>
        /// xml msg envelope ultimo NSU
        /// </summary>
        public static string getXmlDownloadNfe(Entity.Filial filial, int ultimoNSU) => xmlDownloadNfe(filial, "", ultimoNSU);

        /// <summary>
        /// Shared body of both getXmlDownloadNfe overloads. The key overload leaves ultimoNSU at 0,
        /// and the NSU overload passes an empty key.
        /// </summary>
        private static string xmlDownloadNfe(Entity.Filial filial, string chaveAcesso = "", int ultimoNSU = 0)
        {
            try
            {
                using (System.IO.TextWriter textWriter = new Util.CustomClasses.Utf8StringWriter())
                {
                    using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(textWriter))
                    {
                        xml.WriteStartElement("distDFeInt");
                        xml.WriteAttributeString("versao", "1.01");
                        xml.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");

                        xml.WriteElementString("tpAmb", filial.NFe_Ambiente.ToString());
                        // The element name comes from getTagCpfCnpjXML on the branch, while the
                        // value is always getFormatCNPJ(false), whatever tag name is chosen.
                        xml.WriteElementString(filial.getTagCpfCnpjXML(), filial.getFormatCNPJ(false));

                        // A non-empty key takes precedence: the request then asks for that single
                        // document via consChNFe, and ultimoNSU is ignored.
                        if (chaveAcesso.isNotEmpty())
                        {
                            xml.WriteStartElement("consChNFe");
                            xml.WriteElementString("chNFe", chaveAcesso);
                            xml.WriteEndElement();
                        }
                        else
                        {
                            xml.WriteStartElement("distNSU");
                            // The NSU is left-padded to 15 digits, so 42 becomes "000000000000042"
                            // and the default 0 becomes fifteen zeros.
                            xml.WriteElementString("ultNSU", ultimoNSU.ToString("000000000000000"));
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                        xml.Close();
                    }

                    return textWriter.ToString();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region XML Inutilizacao Lote
        /// <summary>
        /// Batch version of voiding, driven by a Filial and an explicit range instead of a
        /// movement. The model, series and environment are picked from the branch's NFe or NFCe
        /// settings according to modelo.
        /// </summary>
        public static string getXML_Inutilizacao_Lote(string justificativa, MODELO modelo, Entity.Filial obj, int faixaInicial, int faixaFinal)
        {
            try
            {
                using (System.IO.TextWriter textWriter = new Util.CustomClasses.Utf8StringWriter())
                {
                    using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(textWriter))
                    {
                        xml.WriteStartElement("inutNFe");
                        xml.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        xml.WriteAttributeString("versao", "4.00");
                        xml.WriteStartElement("infInut");

                        // Only MODELO.NFe and MODELO.NFCe are handled. Any other value writes no
                        // Id attribute and no tpAmb, and the later branch also skips mod and
                        // serie.
                        if (modelo == MODELO.NFe)
                        {
                            // Same Id layout as the single-movement builder: "ID", UF, two-digit
                            // year, CNPJ, model, series padded to 3 digits, then both bounds
                            // padded to 9 digits. Here the model and series come from the branch's
                            // NFe settings.
                            xml.WriteAttributeString("Id", "ID" + obj.Cidades.Cod_UF.ToString() + DateTime.Now.ToString("yy") + obj.getFormatCNPJ(false) + obj.NFe_Modelo.ToString() + obj.NFe_Serie.ToString("000") + faixaInicial.ToString("000000000") + faixaFinal.ToString("000000000"));
                            xml.WriteElementString("tpAmb", obj.NFe_Ambiente.ToString());
                        }
                        else if (modelo == MODELO.NFCe)
                        {
                            xml.WriteAttributeString("Id", "ID" + obj.Cidades.Cod_UF.ToString() + DateTime.Now.ToString("yy") + obj.getFormatCNPJ(false) + obj.NFCe_Modelo.ToString() + obj.NFCe_Serie.ToString("000") + faixaInicial.ToString("000000000") + faixaFinal.ToString("000000000"));
                            xml.WriteElementString("tpAmb", obj.NFCe_Ambiente.ToString());
                        }

                        xml.WriteElementString("xServ", "INUTILIZAR");
                        xml.WriteElementString("cUF", obj.Cidades.Cod_UF.ToString());
                        xml.WriteElementString("ano", DateTime.Now.ToString("yy"));
                        xml.WriteElementString("CNPJ", obj.getFormatCNPJ(false));

                        // The model and series are chosen a second time, because mod and serie
                        // must follow xServ, cUF, ano and CNPJ in the element order.
                        if (modelo == MODELO.NFe)
                        {
                            xml.WriteElementString("mod", obj.NFe_Modelo.ToString());
                            xml.WriteElementString("serie", obj.NFe_Serie.ToString());
                        }
                        else if (modelo == MODELO.NFCe)
                        {
                            xml.WriteElementString("mod", obj.NFCe_Modelo.ToString());
                            xml.WriteElementString("serie", obj.NFCe_Serie.ToString());
                        }

                        xml.WriteElementString("nNFIni", faixaInicial.ToString());
                        xml.WriteElementString("nNFFin", faixaFinal.ToString());
                        // The justification is written as given. It does not go through
                        // toNFeRemoveEspeciais as it does in getXML_Inutilizacao.
                        xml.WriteElementString("xJust", justificativa);
                        xml.WriteEndElement();
                        xml.WriteEndElement();
                        xml.Close();
                    }

                    return textWriter.ToString();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region XML Cancelamento
        /// <summary>
        /// Builds a cancellation evento for an authorized movement. It cites the authorization
        /// protocol and the cleaned justification, and always uses sequence 1.
        /// </summary>
        public static string getXML_Cancelamento(string justificativa, Entity.Movimento o)
        {
            try
            {
                using (System.IO.TextWriter textWriter = new Util.CustomClasses.Utf8StringWriter())
                {
                    using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(textWriter))
                    {
                        xml.WriteStartElement("evento");
                        xml.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        xml.WriteAttributeString("versao", "1.00");
                        xml.WriteStartElement("infEvento");
                        // The Id is "ID", the event code, the access key, then "01". The event
                        // code is the same one written to tpEvento below, and "01" is the fixed
                        // sequence that nSeqEvento also writes as "1".
                        xml.WriteAttributeString("Id", "ID110111" + o.Dados_NFe.Chave_Acesso + "01");
                        xml.WriteElementString("cOrgao", o.Filial.Cidades.Cod_UF.ToString());
                        xml.WriteElementString("tpAmb", o.Dados_NFe.Tipo_Ambiente.ToString());
                        // As in the download request, the branch decides the tag name, while the
                        // value is always the unformatted CNPJ.
                        xml.WriteElementString(o.Filial.getTagCpfCnpjXML(), o.Filial.getFormatCNPJ(false));
                        xml.WriteElementString("chNFe", o.Dados_NFe.Chave_Acesso);
                        // The timestamp uses the current time with the time zone of the logged-in
                        // branch from Login.get, not the time zone of o.Filial.
                        xml.WriteElementString("dhEvento", DateTime.Now.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                        xml.WriteElementString("tpEvento", "110111");
                        xml.WriteElementString("nSeqEvento", "1");
                        xml.WriteElementString("verEvento", "1.00");

                        xml.WriteStartElement("detEvento");
                        xml.WriteAttributeString("versao", "1.00");
                        xml.WriteElementString("descEvento", "Cancelamento");
                        // nProt is the stored Protocolo_Autorizacao, written without any check.
                        xml.WriteElementString("nProt", o.Dados_NFe.Protocolo_Autorizacao);
                        xml.WriteElementString("xJust", justificativa.toNFeRemoveEspeciais());

                        // This call closes detEvento. The next two close infEvento and then
                        // evento.
                        xml.WriteEndElement();

                        xml.WriteEndElement();
                        xml.WriteEndElement();
                        xml.Close();
                    }

                    return textWriter.ToString();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region XML Carta de Correção
        /// <summary>
        /// Builds a correction-letter evento. Unlike cancellation, the caller supplies the sequence
        /// number, which feeds both the Id suffix and nSeqEvento.
        /// </summary>
        public static string getXML_CartaCorrecao(int sequencia, string correcao, Movimento obj)
        {
            try
            {
                using (System.IO.TextWriter textWriter = new Util.CustomClasses.Utf8StringWriter())
                {
                    using (System.Xml.XmlTextWriter xml = new System.Xml.XmlTextWriter(textWriter))
                    {
                        xml.WriteStartElement("evento");
                        xml.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        xml.WriteAttributeString("versao", "1.00");
                        xml.WriteStartElement("infEvento");
                        // "D2" pads to at least two digits, so sequencia 3 gives an Id ending in
                        // "03". A value of 100 or more widens the suffix to three or more digits
                        // rather than truncating.
                        xml.WriteAttributeString("Id", "ID110110" + obj.Dados_NFe.Chave_Acesso + sequencia.ToString("D2"));
                        xml.WriteElementString("cOrgao", obj.Filial.Cidades.Cod_UF.ToString());
                        xml.WriteElementString("tpAmb", obj.Dados_NFe.Tipo_Ambiente.ToString());
                        xml.WriteElementString(obj.Filial.getTagCpfCnpjXML(), obj.Filial.getFormatCNPJ(false));
                        xml.WriteElementString("chNFe", obj.Dados_NFe.Chave_Acesso);
                        xml.WriteElementString("dhEvento", DateTime.Now.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                        xml.WriteElementString("tpEvento", "110110");
                        // nSeqEvento is written unpadded, so sequencia 3 appears here as "3" while
                        // the Id uses "03".
                        xml.WriteElementString("nSeqEvento", sequencia.ToString());
                        xml.WriteElementString("verEvento", "1.00");

                        xml.WriteStartElement("detEvento");
                        xml.WriteAttributeString("versao", "1.00");
                        xml.WriteElementString("descEvento", "Carta de Correcao");
                        // The correction text is passed through toNFeRemoveEspeciais, in the same
                        // way as the cancellation justification.
                        xml.WriteElementString("xCorrecao", correcao.toNFeRemoveEspeciais());
                        // A fixed condition-of-use text is written verbatim on every call. Any
                        // edit to it changes the content of every correction event produced.
                        xml.WriteElementString("xCondUso", "A Carta de Correcao e disciplinada pelo paragrafo 1o-A do art. 7o do Convenio S/N, de 15 de dezembro de 1970 e pode ser utilizada para regularizacao de erro ocorrido na emissao de documento fiscal, desde que o erro nao esteja relacionado com: I - as variaveis que determinam o valor do imposto tais como: base de calculo, aliquota, diferenca de preco, quantidade, valor da operacao ou da prestacao; II - a correcao de dados cadastrais que implique mudanca do remetente ou do destinatario; III - a data de emissao ou de saida.");
                        xml.WriteEndElement();

                        // Closes infEvento, and the next call closes evento. detEvento was already
                        // closed just above.
                        xml.WriteEndElement();
                        xml.WriteEndElement();
                        xml.Close();
                    }

                    // textWriter is read only after xml.Close, so the returned string contains
                    // every closed element.
                    return textWriter.ToString();
                }
            }
            catch
            {
                // The rethrow keeps the original exception unchanged for the caller.
                throw;
            }
        }
        #endregion
    }
}

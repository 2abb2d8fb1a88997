/*
 * Turns a sale (Movimento) into the XML that the SAT device expects for issuing or cancelling a
 * CF-e, sends that XML through BLL.Sat.Sat, and prints the resulting extract on a thermal printer
 * or to a PDF file. The two XML builders stream elements through one XmlTextWriter into a string
 * and read most issuer settings from Login.get.Filial. Printing runs inside a PrintPage handler
 * that stores the Graphics object and page margins in static fields. Every print helper then draws
 * at the shared vertical cursor height and moves it down, so the helpers must run in page order
 * and one print at a time. The class also parses SAT date and time strings and builds the QR code
 * text.
 */
using DevExpress.BarCodes;
using DevExpress.Drawing;
using DevExpress.Drawing.Extensions;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Zen.Barcode;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace BLL
{
    /// <summary>
    /// The XML and SAT methods keep no state of their own; the printing members share the static
    /// drawing state declared further down.
    /// </summary>
    public class CFeBLL
    {

        public const string VALIDADOR_CFE = "http://bematechpartners.com.br/wp01/validador_XML_Web/index2.html";


        /// <summary>
        /// Sends the sale XML, as built by getXMLEnvioDadosVenda, to the SAT through BLL.Sat.Sat
        /// and returns its reply; the bare throw rethrows any failure with its original stack
        /// trace.
        /// </summary>
        public static CFeRespostaSat EmissaoCFe(string xml)
        {
            try
            {
                return BLL.Sat.Sat.enviarDadosCFeToSat(xml);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the SAT to cancel the coupon whose key is pcChaveCf, using XML from
        /// getXML_Cancelamento; failures propagate unchanged.
        /// </summary>
        public static CFeRespostaSat CancelamentoCFe(string xml, string pcChaveCf)
        {
            try
            {
                return BLL.Sat.Sat.cancelarDadosCFe(xml, pcChaveCf);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reads date as digits yyyyMMdd (year at positions 0–3, month at 4–5, day at 6–7) and time
        /// as HHmmss. Any failure, including a null or too-short string or parts that do not form a
        /// valid DateTime, is replaced by a generic Exception with a fixed message, so the original
        /// cause is not kept.
        /// </summary>
        public static DateTime retornaDataEmissao(string date, string time)
        {
            try
            {
                int ano = date.Substring(0, 4).toInt();
                int mes = date.Substring(4, 2).toInt();
                int dia = date.Substring(6, 2).toInt();

                int hora = time.Substring(0, 2).toInt();
                int mint = time.Substring(2, 2).toInt();
                int seg = time.Substring(4, 2).toInt();

                var retorno = new DateTime(ano, mes, dia, hora, mint, seg);

                return retorno;
            }
            catch
            {
                throw new Exception("Não foi possível identificar a data de emissão da CF-e");
            }
        }

        /// <summary>
        /// Builds the cancellation request. The root is CFeCanc, whose chCanc attribute is "CFe"
        /// plus the sale's access key. Next comes an ide group with the software house CNPJ, the
        /// sale branch's SAT link code and the register number, followed by empty emit, dest and
        /// total elements. No WriteStartDocument call is made, so the returned string has no XML
        /// declaration.
        /// </summary>
        public static string getXML_Cancelamento(Movimento o)
        {
            try
            {
                using (TextWriter strWriter = new Utf8StringWriter())
                {
                    using (XmlWriter xml = new XmlTextWriter(strWriter))
                    {
                        xml.WriteStartElement("CFeCanc");

                        xml.WriteStartElement("infCFe");
                        xml.WriteAttributeString("chCanc", "CFe" + o.Dados_NFe.Chave_Acesso);

                        #region Identificação

                        xml.WriteStartElement("ide");

                        xml.WriteStartElement("CNPJ");
                        xml.WriteString(Login.get.Filial.CnpjSoftwareHouse.removeCaracteresEspeciais());
                        xml.WriteEndElement();

                        xml.WriteStartElement("signAC");
                        xml.WriteString(o.Filial.CFeCodigoVinculacaoSat);
                        xml.WriteEndElement();

                        xml.WriteStartElement("numeroCaixa");
                        // Here the register number comes from the sale's Dados_NFe.Serie,
                        // zero-padded to three digits, so 5 becomes "005" and longer values are
                        // kept whole; the sale XML takes it from the logged-in branch instead.
                        xml.WriteString(o.Dados_NFe.Serie.ToString().PadLeft(3, '0'));
                        xml.WriteEndElement();

                        xml.WriteEndElement();

                        #endregion

                        #region Emitente

                        xml.WriteStartElement("emit");
                        xml.WriteEndElement();

                        #endregion

                        #region Destinatário

                        xml.WriteStartElement("dest");
                        xml.WriteEndElement();

                        #endregion

                        xml.WriteStartElement("total");
                        xml.WriteEndElement();

                        xml.WriteEndElement();

                        xml.WriteEndElement();

                        // Close flushes pending output into strWriter, so it must happen before
                        // ToString below reads the text.
                        xml.Close();
                    }

                    string xmlFull = strWriter.ToString();

                    return xmlFull;
                }

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the full sale XML inside CFe/infCFe in this order: ide, emit, dest, optional
        /// entrega, one det per item of ProdutosForNFe, total, pgto and optional infAdic. It calls
        /// ajustaValoresProdutoCfe on every item, which changes that item's Valor_Outro or
        /// Desc_Valor. The adjustment therefore runs again each time the XML is built for the same
        /// Movimento. The branch's CfeVersaoLayout string is written as versaoDadosEnt and also
        /// decides how EAN and CEST are written.
        /// </summary>
        public static string getXMLEnvioDadosVenda(Movimento o)
        {
            try
            {
                using (TextWriter strWriter = new Utf8StringWriter())
                {
                    using (XmlWriter xml = new XmlTextWriter(strWriter))
                    {
                        xml.WriteStartElement("CFe");

                        xml.WriteStartElement("infCFe");
                        xml.WriteAttributeString("versaoDadosEnt", Login.get.Filial.CfeVersaoLayout);

                        #region Identificação

                        xml.WriteStartElement("ide");

                        xml.WriteStartElement("CNPJ");
                        xml.WriteString(Login.get.Filial.CnpjSoftwareHouse.removeCaracteresEspeciais());
                        xml.WriteEndElement();

                        xml.WriteStartElement("signAC");
                        xml.WriteString(o.Filial.CFeCodigoVinculacaoSat);
                        xml.WriteEndElement();

                        xml.WriteStartElement("numeroCaixa");
                        // The register number comes from the logged-in branch's CFeSerie,
                        // zero-padded to three digits, so 12 becomes "012".
                        xml.WriteString(Login.get.Filial.CFeSerie.ToString().PadLeft(3, '0'));
                        xml.WriteEndElement();

                        xml.WriteEndElement();

                        #endregion

                        #region Emitente

                        xml.WriteStartElement("emit");
                        xml.WriteStartElement("CNPJ");
                        xml.WriteString(Login.get.Filial.CNPJ.removeCaracteresEspeciais());
                        xml.WriteEndElement();

                        xml.WriteStartElement("IE");
                        var ie = o.Filial.getFormatInscricaoEstadual();
                        // The state registration is right-padded with spaces to 12 characters; a
                        // 9-character value gets three trailing spaces, and values of 12 or more
                        // characters are written unchanged.
                        xml.WriteString((ie.Length < 12) ? ie.PadRight(12, ' ') : ie);
                        xml.WriteEndElement();

                        // IM is written only when the branch has a municipal registration.
                        if (o.Filial.Inscricao_Municipal.isNotEmpty())
                        {
                            xml.WriteStartElement("IM");
                            xml.WriteString(o.Filial.Inscricao_Municipal.removeCaracteresEspeciais());
                            xml.WriteEndElement();
                        }

                        xml.WriteStartElement("indRatISSQN");
                        xml.WriteString("S");
                        xml.WriteEndElement();

                        xml.WriteEndElement();

                        #endregion

                        #region Destinatário

                        // dest is always written. It stays empty for the customer with Codigo 1
                        // and when nfeExigeDestinatario returns false.
                        xml.WriteStartElement("dest");

                        if (!o.Cli_For.Codigo.Equals(1) && o.nfeExigeDestinatario())
                        {
                            // FisicaJuridica "F" selects a CPF padded to 11 digits; any other
                            // value selects a CNPJ padded to 14. Both come from getFormatCNPJ.
                            if (o.Cli_For.FisicaJuridica.Equals("F"))
                            {
                                xml.WriteStartElement("CPF");
                                xml.WriteString(o.Cli_For.getFormatCNPJ.PadLeft(11, '0'));
                                xml.WriteEndElement();
                            }
                            else
                            {
                                xml.WriteStartElement("CNPJ");
                                xml.WriteString(o.Cli_For.getFormatCNPJ.PadLeft(14, '0'));
                                xml.WriteEndElement();
                            }

                            if (o.nfeExigeDestinatarioNome())
                            {
                                xml.WriteStartElement("xNome");
                                xml.WriteString(o.Cli_For.Nome.toNFeRemoveEspeciais());
                                xml.WriteEndElement();
                            }
                        }

                        xml.WriteEndElement();

                        #endregion

                        #region Entrega
                        // entrega is written only when isNotDeliverySemCpf is true and the freight
                        // type is not SemOcorrenciaTransporte; inside it, xCpl appears only when
                        // Complemento has text.
                        if (o.isNotDeliverySemCpf() && !o.Frete_Tipo.Equals(MovimentoEnumerators.TipoFreteEnumerator.SemOcorrenciaTransporte.toInt()))
                        {
                            xml.WriteStartElement("entrega");

                            xml.WriteStartElement("xLgr");
                            xml.WriteString(o.Cli_For.EnderecoPrincipal.Logradouro.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            xml.WriteStartElement("nro");
                            xml.WriteString(o.Cli_For.EnderecoPrincipal.Numero.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            if (!String.IsNullOrEmpty(o.Cli_For.EnderecoPrincipal.Complemento))
                            {
                                xml.WriteStartElement("xCpl");
                                xml.WriteString(o.Cli_For.EnderecoPrincipal.Complemento.toNFeRemoveEspeciais());
                                xml.WriteEndElement();
                            }

                            xml.WriteStartElement("xBairro");
                            xml.WriteString(o.Cli_For.EnderecoPrincipal.Bairro.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            // When the address has no city code, its Cidades object is looked up
                            // by UF and city name and stored back on the customer's address. xMun
                            // below is still written from the Cidade text.
                            if (o.Cli_For.EnderecoPrincipal.Cidades.Cod_Cidade.isZero()) o.Cli_For.EnderecoPrincipal.Cidades = CidadesBLL.get(o.Cli_For.EnderecoPrincipal.Uf, o.Cli_For.EnderecoPrincipal.Cidade);
                            xml.WriteStartElement("xMun");
                            xml.WriteString(o.Cli_For.EnderecoPrincipal.Cidade.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            xml.WriteStartElement("UF");
                            xml.WriteString(o.Cli_For.EnderecoPrincipal.Uf.ToUpper());
                            xml.WriteEndElement();

                            xml.WriteEndElement();
                        }
                        #endregion

                        #region Produtos

                        // nItem numbers the items from 1, in the order of ProdutosForNFe.
                        int item = 1;

                        foreach (var produto in o.ProdutosForNFe)
                        {
                            xml.WriteStartElement("det");

                            xml.WriteAttributeString("nItem", item.ToString());
                            item++;

                            xml.WriteStartElement("prod");

                            xml.WriteStartElement("cProd");
                            xml.WriteString(produto.Produto.getCodigo_PadraoFilial.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            // An EAN that ProdutoBLL.isValidEan rejects becomes "SEM GTIN". When
                            // the layout string converts to a value under 0.1, as "0.08" gives
                            // 0.08, that placeholder is cleared and cEAN is left out; at 0.1 or
                            // above, "SEM GTIN" is written.
                            string ean = (!ProdutoBLL.isValidEan(produto.Produto.Codigo_EAN))? "SEM GTIN" : produto.Produto.getCodigo_EAN__NF.toNFeRemoveEspeciais();
                            if (ean.Equals("SEM GTIN") && Login.get.Filial.CfeVersaoLayout.toDecimalUs() < 0.1m) ean = string.Empty;

                            if (ean.isNotEmpty())
                            {
                                xml.WriteStartElement("cEAN");
                                xml.WriteString(ean);
                                xml.WriteEndElement();
                            }

                            xml.WriteStartElement("xProd");
                            xml.WriteString(produto.Produto.getNome.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            // NCM is sent without dots and hyphens, so "1234.56.78" becomes
                            // "12345678".
                            if (produto.Produto.NCM.isNotEmpty())
                            {
                                xml.WriteStartElement("NCM");
                                xml.WriteString(produto.Produto.NCM.toNFeRemoveEspeciais().Replace(".", string.Empty).Replace("-", string.Empty));
                                xml.WriteEndElement();
                            }

                            // Where CEST goes depends on the exact layout string. "0.08" writes a
                            // CEST element here, "0.07" writes it further down as an obsFiscoDet
                            // entry, and any other string writes neither.
                            if (Login.get.Filial.CfeVersaoLayout.Equals("0.08") && produto.Produto.CESTobj.Ide.isNotEmpty())
                            {
                                xml.WriteStartElement("CEST");
                                xml.WriteString(produto.Produto.CESTobj.Codigo);
                                xml.WriteEndElement();
                            }

                            xml.WriteStartElement("CFOP");
                            xml.WriteString(produto.CFOP.ToString());
                            xml.WriteEndElement();

                            xml.WriteStartElement("uCom");
                            xml.WriteString(produto.Produto.Unidade.Codigo.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            xml.WriteStartElement("qCom");
                            xml.WriteString(produto.Qtde.toNFeDecimal(4));
                            xml.WriteEndElement();

                            // Must run before vUnCom, vDesc and vOutro are read below, because it
                            // may change this item's Desc_Valor or Valor_Outro.
                            ajustaValoresProdutoCfe(produto);

                            xml.WriteStartElement("vUnCom");
                            // The unit price is rounded to the product's Preco_Decimal places with
                            // TipoArredondamento.Proximo and written with that many decimals.
                            xml.WriteString(produto.Valor_Unit.getRound(produto.Produto.Preco_Decimal, TipoArredondamento.Proximo).toNFeDecimal(produto.Produto.Preco_Decimal));
                            xml.WriteEndElement();

                            xml.WriteStartElement("indRegra");
                            // indRegra is "T" when Produto_Especifico equals 1 and "A" for every
                            // other value.
                            xml.WriteString(produto.Produto.Produto_Especifico.Equals(1) ? "T" : "A");
                            xml.WriteEndElement();

                            // vDesc is written only when the item's total discount is above zero.
                            if (produto.getValorDescontoTotal > decimal.Zero)
                            {
                                xml.WriteStartElement("vDesc");
                                xml.WriteString(produto.getValorDescontoTotal.toNFeDecimal());
                                xml.WriteEndElement();
                            }

                            // getValorOutroNfe is given isDeliverySemCpf, and vOutro is left out
                            // when the value it returns is zero.
                            if (produto.getValorOutroNfe(o.isDeliverySemCpf()).isNotZero())
                            {
                                xml.WriteStartElement("vOutro");
                                xml.WriteString(produto.getValorOutroNfe(o.isDeliverySemCpf()).toNFeDecimal());
                                xml.WriteEndElement();
                            }

                            // Fuel items get an obsFiscoDet entry with the ANP code, or the fixed
                            // text "999999999" when CProdANP is empty.
                            if (produto.Produto.Produto_Especifico.Equals(Produto.PRODUTO_ESPECIFICO.COMBUSTIVEL.toInt()))
                            {
                                xml.WriteStartElement("obsFiscoDet");
                                xml.WriteAttributeString("xCampoDet", "Cod. Produto ANP");

                                xml.WriteStartElement("xTextoDet");
                                xml.WriteString(produto.Produto.CProdANP.isEmpty() ? "999999999" : produto.Produto.CProdANP);
                                xml.WriteEndElement();

                                xml.WriteEndElement();
                            }

                            if (Login.get.Filial.CfeVersaoLayout.Equals("0.07") && produto.Produto.CESTobj.Ide.isNotEmpty())
                            {
                                xml.WriteStartElement("obsFiscoDet");
                                xml.WriteAttributeString("xCampoDet", "Cod. CEST");

                                xml.WriteStartElement("xTextoDet");
                                xml.WriteString(produto.Produto.CESTobj.Codigo);
                                xml.WriteEndElement();

                                xml.WriteEndElement();
                            }

                            xml.WriteEndElement();

                            #region

                            xml.WriteStartElement("imposto");

                            // vItem12741 carries the item's approximate tax value,
                            // Valor_Aprox_Trib.
                            xml.WriteStartElement("vItem12741");
                            xml.WriteString(produto.Valor_Aprox_Trib.toNFeDecimal());
                            xml.WriteEndElement();

                            xml.WriteStartElement("ICMS");

                            // The ICMS group tag name comes from the item and depends on the
                            // document model and on whether ICMS sharing applies. pICMS is written
                            // only under the ICMS00 and ICMSSN900 tags.
                            var cst_tg = produto.getICMS_CST_Tag_Grupo(o.Dados_NFe.Modelo, o.checkExigePartilhaICMS());
                            xml.WriteStartElement(cst_tg);

                            xml.WriteStartElement("Orig");
                            xml.WriteString(produto.Origem_Mercadoria.ToString());
                            xml.WriteEndElement();

                            // A non-empty CSOSN takes precedence, and the CST element is then left
                            // out.
                            if (produto.CSOSN.isNotEmpty())
                            {
                                xml.WriteStartElement("CSOSN");
                                xml.WriteString(produto.CSOSN.ToString());
                                xml.WriteEndElement();
                            }
                            else
                            {
                                xml.WriteStartElement("CST");
                                xml.WriteString(produto.ICMS_CST.ToString());
                                xml.WriteEndElement();
                            }

                            if (cst_tg.Equals("ICMS00") || cst_tg.Equals("ICMSSN900"))
                            {
                                xml.WriteStartElement("pICMS");
                                xml.WriteString(produto.ICMS_Perc.toNFeDecimal());
                                xml.WriteEndElement();
                            }

                            xml.WriteEndElement();
                            xml.WriteEndElement();

                            xml.WriteStartElement("PIS");

                            // The PIS group element name comes from the item's
                            // getGrupo_PIS_TipoSat, and CST is always its first child.
                            xml.WriteStartElement(produto.getGrupo_PIS_TipoSat);

                            xml.WriteStartElement("CST");
                            xml.WriteString(produto.PIS_CST);
                            xml.WriteEndElement();

                            // A code found in either the NT or the SN SAT list makes PIS carry
                            // only its CST. The combined list is built once per item and reused
                            // for COFINS.
                            var pis_cofins_simplificado = ClasseImpostoOperacao.cstPISCOFINS_NT_Sat.ToList();
                            pis_cofins_simplificado.AddRange(ClasseImpostoOperacao.cstPISCOFINS_SN_Sat.ToList());

                            if (!pis_cofins_simplificado.Any(i => i.Equals(produto.PIS_CST)))
                            {

                                // Codes outside cstPISCOFINS_Qtde_Sat use base and rate. pPIS is
                                // the percentage divided by 100 with four decimals, so 1.65
                                // becomes 0.0165; a rate of zero or below is written as zero.
                                if (!ClasseImpostoOperacao.cstPISCOFINS_Qtde_Sat.Any(i => i.Equals(produto.PIS_CST))) //NORMAL
                                {
                                    xml.WriteStartElement("vBC");
                                    xml.WriteString(produto.Base_PIS.toNFeDecimal());
                                    xml.WriteEndElement();

                                    xml.WriteStartElement("pPIS");
                                    xml.WriteString((produto.PIS_Perc > decimal.Zero) ? (produto.PIS_Perc / 100).toNFeDecimal(4) : decimal.Zero.toNFeDecimal(4));
                                    xml.WriteEndElement();
                                }
                                else
                                {
                                    // Quantity-based codes send the quantity and a per-unit
                                    // amount, Valor_PIS / Qtde, with four decimals; 0.50 over 4
                                    // units gives 0.125. A zero Qtde makes this decimal division
                                    // throw DivideByZeroException.
                                    xml.WriteStartElement("qBCProd");
                                    xml.WriteString(produto.Qtde.toNFeDecimal());
                                    xml.WriteEndElement();

                                    xml.WriteStartElement("vAliqProd"); //ONDE ESTA O PORCENTAGEM, COLOCAR O VALOR UNITARIO)
                                    xml.WriteString((produto.Valor_PIS / produto.Qtde).toNFeDecimal(4));
                                    xml.WriteEndElement();
                                }

                            }

                            xml.WriteEndElement();
                            xml.WriteEndElement();

                            xml.WriteStartElement("COFINS");

                            xml.WriteStartElement(produto.getGrupo_COFINS_TipoSat);

                            xml.WriteStartElement("CST");
                            xml.WriteString(produto.COFINS_CST);
                            xml.WriteEndElement();

                            // Whether the COFINS base and rate elements are written, and the choice
                            // between quantity and percentage below, both use the COFINS code.
                            if (!pis_cofins_simplificado.Any(i => i.Equals(produto.COFINS_CST)))
                            {
                                // Makes the same percentage or per-unit choice as PIS, using
                                // Base_COFINS, COFINS_Perc and Valor_COFINS.
                                if (!ClasseImpostoOperacao.cstPISCOFINS_Qtde_Sat.Any(i => i.Equals(produto.COFINS_CST)))
                                {
                                    xml.WriteStartElement("vBC");
                                    xml.WriteString(produto.Base_COFINS.toNFeDecimal());
                                    xml.WriteEndElement();

                                    xml.WriteStartElement("pCOFINS");
                                    xml.WriteString((produto.COFINS_Perc > decimal.Zero) ? (produto.COFINS_Perc / 100).toNFeDecimal(4) : decimal.Zero.toNFeDecimal(4));
                                    xml.WriteEndElement();
                                }
                                else
                                {
                                    xml.WriteStartElement("qBCProd");
                                    xml.WriteString(produto.Qtde.toNFeDecimal());
                                    xml.WriteEndElement();

                                    xml.WriteStartElement("vAliqProd"); //ONDE ESTA O PORCENTAGEM, COLOCAR O VALOR UNITARIO)
                                    xml.WriteString((produto.Valor_COFINS / produto.Qtde).toNFeDecimal(4));
                                    xml.WriteEndElement();
                                }
                            }

                            xml.WriteEndElement();
                            xml.WriteEndElement();

                            xml.WriteEndElement();
                            #endregion

                            // The test uses Complemento, but the text written is getInfAdProd,
                            // limited to 500 characters by formatMaxLenght.
                            if (produto.Complemento.isNotEmpty())
                            {
                                xml.WriteStartElement("infAdProd");
                                xml.WriteString(produto.getInfAdProd.formatMaxLenght(500).toNFeRemoveEspeciais());
                                xml.WriteEndElement();
                            }

                            xml.WriteEndElement();
                        }
                        #endregion

                        #region Valores
                        // total is always written. Its DescAcrEntr/vAcresSubtot surcharge appears
                        // only when the sale's freight value is non-zero, written with two
                        // decimals.
                        xml.WriteStartElement("total");

                        if (o.getValorFreteNfe.isNotZero())
                        {
                            xml.WriteStartElement("DescAcrEntr");

                            xml.WriteStartElement("vAcresSubtot");
                            xml.WriteString(o.getValorFreteNfe.toNFeDecimal(2));
                            xml.WriteEndElement();

                            xml.WriteEndElement();
                        }

                        xml.WriteEndElement();


                        // One MP group is written for each payment field above zero, in this fixed
                        // order. Recebido_Parcelamento and Recebido_Outro_NFe both use code "99",
                        // so two MP groups can share that code.
                        xml.WriteStartElement("pgto");

                        if (o.Recebido_Dinheiro > decimal.Zero)
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "01"); ;
                            xml.WriteElementString("vMP", o.Recebido_Dinheiro.toNFeDecimal());

                            xml.WriteEndElement();
                        }

                        if (o.Recebido_Cheques > decimal.Zero)
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "02"); ;
                            xml.WriteElementString("vMP", o.Recebido_Cheques.toNFeDecimal());

                            xml.WriteEndElement();
                        }

                        if (o.Recebido_Parcelamento > decimal.Zero)
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "99"); ;
                            xml.WriteElementString("vMP", o.Recebido_Parcelamento.toNFeDecimal());

                            xml.WriteEndElement();
                        }

                        if (o.Recebido_CartaoCredito > decimal.Zero)
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "03"); ;
                            xml.WriteElementString("vMP", o.Recebido_CartaoCredito.toNFeDecimal());
                            // cAdmC "999" is added to card payments only when the logged-in
                            // branch's UF differs from the SP description.
                            if(!Login.get.Filial.UF.Equals(UF.SP.toStringDescription())) xml.WriteElementString("cAdmC", "999");

                            xml.WriteEndElement();
                        }

                        if (o.RecebidoPix.isGreaterThanZero())
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "17"); ;
                            xml.WriteElementString("vMP", o.RecebidoPix.toNFeDecimal());

                            xml.WriteEndElement();
                        }

                        if (o.Recebido_CartaoDebito > decimal.Zero)
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "04"); ;
                            xml.WriteElementString("vMP", o.Recebido_CartaoDebito.toNFeDecimal());
                            if (!Login.get.Filial.UF.Equals(UF.SP.toStringDescription())) xml.WriteElementString("cAdmC", "999");

                            xml.WriteEndElement();
                        }

                        if (o.Recebido_Outro_NFe > decimal.Zero)
                        {
                            xml.WriteStartElement("MP");

                            xml.WriteElementString("cMP", "99"); ;
                            xml.WriteElementString("vMP", o.Recebido_Outro_NFe.toNFeDecimal());

                            xml.WriteEndElement();
                        }

                        xml.WriteEndElement();
                        #endregion

                        // infAdic is written only when the complementary information still has
                        // text after toNFeRemoveEspeciais.
                        if (o.Informacoes_Complementares.toNFeRemoveEspeciais().isNotEmpty())
                        {
                            xml.WriteStartElement("infAdic");

                            xml.WriteStartElement("infCpl");
                            xml.WriteString(o.Informacoes_Complementares.toNFeRemoveEspeciais());
                            xml.WriteEndElement();

                            xml.WriteEndElement();
                        }

                        // Closes infCFe and then CFe.
                        xml.WriteEndElement();

                        xml.WriteEndElement();

                        // Close flushes the writer into strWriter; the ToString call below must
                        // come after it.
                        xml.Close();
                    }

                    var xmlFull = strWriter.ToString();

                    return xmlFull;
                }

            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Reconciles the item total with the unit price that getArredondaBaixo(3) returns. The gap
        /// is Valor_Total minus that price times Qtde. A gap of 0.01 or more is added to
        /// Valor_Outro; a gap of -0.01 or less is made positive and added to Desc_Valor; smaller
        /// gaps change nothing. For example, Valor_Total 10.00 against a product of 9.99 gives
        /// 0.01, which goes to Valor_Outro. Valor_Unit itself is not changed here.
        /// </summary>
        private static void ajustaValoresProdutoCfe(Movimento_Produto produto)
        {
            decimal valorUnitarioNovo = produto.Valor_Unit.getArredondaBaixo(3);
            decimal valorTotalProduto = valorUnitarioNovo * produto.Qtde;
            decimal valorDiferenca = produto.Valor_Total - valorTotalProduto;
            if (valorDiferenca >= 0.01m) produto.Valor_Outro += valorDiferenca;
            else if (valorDiferenca <= -0.01m) produto.Desc_Valor += valorDiferenca.toPositiveValue();
        }

        /// <summary>
        /// Drawing state shared by all print helpers. height is the vertical cursor that every
        /// helper moves down. marginLeft and marginWidth locate the horizontal centre, width is the
        /// number of characters per line for printDefault, and g is the page Graphics. The
        /// PrintPage handler fills these before drawing, and printCabecalho resets height to 10, so
        /// each print has to start there. Two prints running at once would overwrite each other's
        /// values.
        /// </summary>
        static int height = 0;
        static int marginLeft = 0;
        static int marginWidth = 0;
        static int width = 56;
        static Graphics g;

        /// <summary>
        /// Draws a separator at x = 1 in 6-point bold Courier New, with 2 units of space above and
        /// below, instead of the 10-unit step of a text line.
        /// </summary>
        private static void printDash(string value)
        {
            height += 2;
            using (var printFontValue = new Font("Courier New", 6, System.Drawing.FontStyle.Bold))
            {
                g.DrawString(value, printFontValue, Brushes.Black, 1, height);
            }
            height += 2;
        }

        /// <summary>
        /// Moves the cursor down 10, then draws the text centred both ways on the point (marginLeft
        /// + marginWidth / 2, height), so height marks the vertical middle of the text.
        /// </summary>
        private static void printCenter(string value, Font font, float width)
        {
            height += 10;
            using (var stringFormat = new StringFormat())
            {
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = StringAlignment.Center;
                g.DrawString(value, font, Brushes.Black, marginLeft + marginWidth / 2, height, stringFormat);
            }
        }

        /// <summary>
        /// Splits value into chunks of width characters and draws each chunk on its own line at x =
        /// 1, moving down 10 per line. With width 56 and a 100-character value, i2 = 0 draws
        /// characters 0–55, i2 = 56 draws the remaining 44, and i2 = 112 ends the loop. An empty
        /// string still takes one line.
        /// </summary>
        private static void printDefault(string value)
        {
            for (int i = width, i2 = 0; i2 <= value.Length; i2 += i)
            {
                height += 10;

                var printFontValue = new Font("Courier New", 6, System.Drawing.FontStyle.Bold);

                string a = string.Empty;
                if (value.Length < i) a = value;
                else if ((i2 + i) < value.Length) a = value.Substring(i2, i);
                else if ((i2 + i) >= value.Length) a = value.Substring(i2, value.Length - i2);
                else a = value;

                g.DrawString(a, printFontValue, Brushes.Black, 1, height);
                printFontValue.Dispose();
            }
        }

        /// <summary>
        /// Cuts value to max characters, or pads it with spaces to exactly max: on the right when
        /// alignLeft is true and on the left otherwise. For example, ("12,50", 8, false) gives "
        /// 12,50".
        /// </summary>
        private static string formatStringPrint(string value, int max, bool alignLeft)
        {
            if (value.Length > max) return value.Substring(0, max);
            else
            {
                if (alignLeft) return value.PadRight(max);
                else return value.PadLeft(max);
            }
        }

        /// <summary>
        /// Prints the CF-e extract on the printer named in Impressoras.printCfe. When
        /// enviarPorEmail is true, it prints instead to a PDF file named cfe plus the sale's Ide in
        /// the current directory and returns that path; otherwise it returns an empty string. The
        /// paper is 290 by 90000 hundredths of an inch, so the whole receipt fits on one page and
        /// HasMorePages is set to false. If the PDF printer is not installed, ExceptionFP is thrown
        /// before anything prints.
        /// </summary>
        public static string printTermicaCFe(Movimento selObj, bool enviarPorEmail = false)
        {
            PrintDocument printDocument = new PrintDocument();
            var pdfPath = string.Empty;

            System.Drawing.Printing.PaperSize ps = new PaperSize
            {
                Width = 290,
                Height = 90000
            };

            printDocument.DefaultPageSettings.PaperSize = ps;

            if (enviarPorEmail)
            {
                var pdfName = string.Format("cfe{0}", selObj.Ide);
                pdfPath = Path.Combine(Environment.CurrentDirectory, pdfName + ".pdf");

                if (!validImpressoraInstalled("Microsoft Print to PDF")) throw new ExceptionFP("Impressora não encontrada.");

                printDocument.PrinterSettings = new PrinterSettings()
                {
                    PrinterName = "Microsoft Print to PDF",
                    PrintToFile = true,
                    PrintFileName = pdfPath
                };
            }
            else printDocument.PrinterSettings.PrinterName = Impressoras.printCfe;

            var printFont = new Font("Courier New", 12);

            var printFontTitulo1 = new Font("Courier New", 6);
            var printFontTitulo2 = new Font("Arial", 9, FontStyle.Bold);
            var printFontNormal = new Font("Courier New", 6, FontStyle.Bold);

            // The handler runs during Print and draws the receipt from top to bottom. Each helper
            // starts at the height left by the one before, so reordering the calls moves or
            // overlaps content.
            printDocument.PrintPage += new PrintPageEventHandler(
              delegate (object sender1, PrintPageEventArgs e)
              {
                  g = e.Graphics;

                  marginWidth = e.MarginBounds.Width;
                  marginLeft = e.MarginBounds.Left;

                  var value = string.Empty;

                  // The line width for printDefault comes from Impressoras.widthTicket on every
                  // page, replacing the static default of 56.
                  width = Impressoras.widthTicket;

                  #region Cabeçalho
                  printCabecalho(e, selObj, printFontTitulo1);
                  #endregion

                  string numero_cupom = string.Empty;
                  // A cancelled coupon shows its cancellation number instead of the sale number,
                  // zero-padded to six digits, so 123 becomes "000123".
                  if (selObj.CFe.Cancelado) numero_cupom = selObj.CFe.NumeroCupomCancelamento.ToString().PadLeft(6, '0');
                  else numero_cupom = selObj.CFe.Numero_Nota.ToString().PadLeft(6, '0');

                  value = "Extrato No. " + numero_cupom;
                  printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);

                  height += 5;
                  value = "CUPOM FISCAL ELETRÔNICO - SAT";
                  printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);

                  if (selObj.CFe.Cancelado)
                  {
                      height += 5;
                      value = "CANCELAMENTO";
                      printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);
                  }

                  height += 5;
                  printDash(new string('_', 56));

                  if (selObj.CFe.Cancelado)
                  {
                      height += 10;
                      value = "DADOS DO CUPOM FISCAL ELETRÔNICO";
                      printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);

                      height += 5;
                      value = "CANCELADO";
                      printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);
                      height += 10;
                  }

                  printDefault("CPF/CNPJ do Consumidor: " + selObj.Cli_For.CNPJ);

                  // Cancelled coupons and the NOTA_REDUZIDA print model show only the final total,
                  // with no item list, totals breakdown or payment lines.
                  if (selObj.CFe.Cancelado || Login.get.Filial.CFeModeloImpressao.Equals(Filial.MODELO_IMPRESSAO_CFE.NOTA_REDUZIDA.toInt()))
                  {
                      printDefault("TOTAL R$ " + selObj.Total_Final.ToString("n"));
                      height += 5;
                  }
                  else
                  {
                      #region Produtos
                      printDash(new string('_', 56));

                      printDefault("Cod.          Descrição");

                      printDefault(" Qtd Un            V.Uni.        Desc.          V.Final");

                      printDash(new string('_', 56));

                      // Items are printed one by one when the operation is not set to print
                      // grouped, or when any entry/exit item has DesagruparKitVenda. Only in the
                      // other case does ProdutosAgrupadosToPrint supply grouped lines, and the
                      // item count printed later counts this chosen list.
                      var produtos = (!selObj.Operacao.Imprime_Agrupado || selObj.ProdutosOnlyEntradaSaida.Any(i => i.Produto.DesagruparKitVenda)) ? selObj.ProdutosForNFe : selObj.ProdutosAgrupadosToPrint();

                      foreach (var produto in produtos)
                      {
                          printDefault(formatStringPrint(produto.Produto.getCodigo_PadraoFilial, 13, true) + " " + formatStringPrint(produto.Produto.getNome, 40, true));

                          // Each item takes two lines. The first has the code in 13 columns and
                          // the name in 40. The second has the quantity in 7, the unit in 2, then
                          // the unit price, discount and final value in fixed-width fields padded
                          // by formatStringPrint.
                          printDefault(formatStringPrint(produto.getQtde_str, 7, false) + formatStringPrint(produto.Produto.Unidade.Codigo, 2, true) + "           " + formatStringPrint(produto.getValor_UnitToNFCe.ToString(produto.Produto.getMaskValor), 5, true) + "       " + formatStringPrint(produto.getValorDescontoTotal.ToString("n"), 5, false) + "   " + formatStringPrint(produto.Valor_Final.ToString("n"), 15, false));
                      }

                      printDash(new string('_', 56));

                      printDefault("QTD. TOTAL DE ITENS " + formatStringPrint(produtos.Count().ToString(), 35, false));

                      printDefault("VALOR TOTAL R$ " + formatStringPrint(selObj.Total_Produtos.ToString("n"), 40, false));

                      if (selObj.getValorOutroNfe.isNotZero()) printDefault("VALOR OUTRO R$ " + formatStringPrint(selObj.getValorOutroNfe.ToString("n"), 40, false));

                      if (selObj.getTotalDescontoAndPromocao.isNotZero()) printDefault("VALOR DESCONTO R$ " + formatStringPrint(selObj.getTotalDescontoAndPromocao.ToString("n"), 37, false));

                      if (selObj.getValorFreteNfe.isNotZero()) printDefault("VALOR FRETE R$ " + formatStringPrint(selObj.getValorFreteNfe.ToString("n"), 40, false));

                      printDefault("VALOR FINAL R$ " + formatStringPrint(selObj.Total_Final.ToString("n"), 40, false));

                      printDefault("FORMA DE PAGAMENTO" + formatStringPrint("Valor pago R$", 37, false));

                      // One line is printed for each payment field above zero, with the amount
                      // right-aligned in a padded field after its label; change (Recebido_Troco)
                      // comes last.
                      if (selObj.Recebido_Dinheiro > decimal.Zero) printDefault("Dinheiro" + formatStringPrint(selObj.Recebido_Dinheiro.ToString("n"), 47, false));
                      if (selObj.Recebido_Cheques > decimal.Zero) printDefault("Cheque" + formatStringPrint(selObj.Recebido_Cheques.ToString("n"), 49, false));
                      if (selObj.Recebido_Parcelamento > decimal.Zero) printDefault("Crediário" + formatStringPrint(selObj.Recebido_Parcelamento.ToString("n"), 43, false));
                      if (selObj.Recebido_CartaoCredito > decimal.Zero) printDefault("Cartão Crédito" + formatStringPrint(selObj.Recebido_CartaoCredito.ToString("n"), 41, false));
                      if (selObj.Recebido_CartaoDebito > decimal.Zero) printDefault("Cartão Débito" + formatStringPrint(selObj.Recebido_CartaoDebito.ToString("n"), 42, false));
                      if (selObj.RecebidoPix > decimal.Zero) printDefault("Pix" + formatStringPrint(selObj.RecebidoPix.ToString("n"), 52, false));
                      if (selObj.Recebido_OutroPrintNFe > decimal.Zero) printDefault("Outros" + formatStringPrint(selObj.Recebido_OutroPrintNFe.ToString("n"), 49, false));
                      if (selObj.Recebido_Troco > decimal.Zero) printDefault("Troco R$" + formatStringPrint(selObj.Recebido_Troco.ToString("n"), 47, false));

                      printDefault("Trib Totais Incid. (Lei Fed. 12.741/2012) Federal: R$ " + formatStringPrint(selObj.Valor_Aprox_Trib.ToString("n"), 9, false) + " , Estadual: R$ " + formatStringPrint(selObj.ValorAproximadoTributosEstadual.ToString("n"), 9, false) + " , Municipal: " + formatStringPrint(selObj.ValorAproximadoTributosMunicipal.ToString("n"), 9, false));

                      printDash(new string('_', 56));

                      if (selObj.Sequencia > 0) printDefault("Seq: " + selObj.Sequencia.ToString());
                      printDash(new string('_', 56));

                      height += 10;
                      printCenter("CONSUMIDOR", printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);
                      height += 5;

                      // When a recipient is required, this prints the name, "CPF: " or "CNPJ: "
                      // chosen by FisicaJuridica, and the address when nfeExigeEndereco is true;
                      // otherwise it prints a fixed line for an unidentified consumer.
                      if (selObj.nfeExigeDestinatario())
                      {
                          var documento = selObj.Cli_For.FisicaJuridica.Equals("F") ? "CPF: " : "CNPJ: ";

                          printCenter(selObj.Cli_For.Nome, printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);
                          printCenter(documento + selObj.Cli_For.CNPJ, printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);
                          if (selObj.nfeExigeEndereco())
                          {
                              printCenter(selObj.Cli_For.Endereco + ", " + selObj.Cli_For.Numero + " - " + selObj.Cli_For.Bairro + " - " + selObj.Cli_For.Cidade + " - " + selObj.Cli_For.UF, printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);
                          }
                      }
                      else printCenter("Consumidor não identificado", printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);

                      printDash(new string('_', 56));

                      #region Obs Print NFe 

                      // Observations are printed with printDefault, so long text wraps at the
                      // ticket width.
                      if (!String.IsNullOrEmpty(selObj.Observacoes_Nota_Print))
                      {
                          height += 10;
                          value = "OBSERVAÇÕES DO CONTRIBUINTE";
                          printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);
                          height += 5;

                          printDefault(selObj.Observacoes_Nota_Print);

                          printDash(new string('_', 56));
                      }

                      height += 10;
                      #endregion

                      #endregion
                  }

                  // "N0" groups digits with the current culture's separator before padding, so
                  // with a "." separator 123456 becomes "123.456" and then "00123.456".
                  printCenter("SAT No: " + selObj.Dados_NFe.NumeroSerieSatEmissao.ToString("N0").PadLeft(9, '0'), printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);
                  printCenter(selObj.Dados_NFe.Data_Emissao.ToString("dd/MM/yyyy - HH:mm:ss"), printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);

                  height += 10;
                  // The formatted key, its two Code 128 barcodes and the QR code are drawn in this
                  // order, each moving height down for the next.
                  printChaveAcessoFormatada(e, selObj, printFontNormal);
                  printBarCode(e, selObj);
                  printQRCode(e, selObj);

                  // For cancelled data, a second block repeats the key, barcodes and QR code using
                  // the cancellation key and signature, together with the SAT number and date/time
                  // of the cancellation.
                  if (selObj.Dados_NFe.Cancelado)
                  {
                      printDash(new string('_', 56));
                      height += 10;
                      value = "DADOS DO CUPOM FISCAL ELETRÔNICO";
                      printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);

                      height += 5;
                      value = "DE CANCELAMENTO";
                      printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);

                      height += 10;
                      value = "SAT No: " + selObj.Dados_NFe.NumeroSerieSatCancelamento.ToString("N0").PadLeft(9, '0');
                      printCenter(value, printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);

                      // The cancellation time is appended as stored in Hora_Cancelamento, after
                      // the date formatted dd/MM/yyyy.
                      value = selObj.Dados_NFe.Data_Cancelamento.ToString("dd/MM/yyyy") + " - " + selObj.Dados_NFe.Hora_Cancelamento;
                      printCenter(value, printFontNormal, e.Graphics.MeasureString(value, printFontNormal).Width);
                      height += 10;

                      printChaveAcessoFormatada(e, selObj, printFontNormal, true);
                      printBarCode(e, selObj, true);
                      printQRCode(e, selObj, true);
                  }

                  e.HasMorePages = false;
              }

            );

            // The document and fonts are disposed in finally, so they are released even when Print
            // throws.
            try
            {
                printDocument.Print();
            }
            finally
            {
                printDocument.Dispose();
                printFont.Dispose();
                printFontTitulo1.Dispose();
                printFontTitulo2.Dispose();
                printFontNormal.Dispose();
            }

            return pdfPath;
        }

        /// <summary>
        /// Returns true only when an installed printer's name equals printName exactly;
        /// string.Equals here is ordinal and case-sensitive.
        /// </summary>
        public static bool validImpressoraInstalled(string printName)
        {
            return PrinterSettings.InstalledPrinters.Cast<string>().ToList().Any(i => i.Equals(printName));
        }

        /// <summary>
        /// Starts the page. It stores the margins, resets height to 10 and draws the branch logo
        /// from FilialBLL.getLogo, scaled to 80 by 80 and centred. It then prints the trade and
        /// company names, address, CNPJ, IE and optional IM as centred lines, followed by a
        /// separator. After the logo, height becomes 10 + 50 + 80 / 2 + 15 = 115.
        /// </summary>
        private static void printCabecalho(PrintPageEventArgs e, Movimento mov, Font printFontTitulo1)
        {
            marginWidth = e.MarginBounds.Width;
            marginLeft = e.MarginBounds.Left;
            int marginTop = e.MarginBounds.Top;

            var mem = FilialBLL.getLogo(mov.Filial.Codigo);
            mem = new Bitmap(mem, new Size(80, 80));

            height = 10;
            e.Graphics.DrawImage(mem, e.MarginBounds.Left + (e.MarginBounds.Width / 2) - (mem.Width / 2), height);
            height += 50 + (mem.Height / 2) + 15;

            printCenter(mov.Filial.Fantasia, printFontTitulo1, e.Graphics.MeasureString(mov.Filial.Fantasia, printFontTitulo1).Width);
            printCenter(mov.Filial.Razao, printFontTitulo1, e.Graphics.MeasureString(mov.Filial.Razao, printFontTitulo1).Width);

            var endereco = mov.Filial.Endereco + "," + mov.Filial.Num + " - " + mov.Filial.Cidade + " - " + mov.Filial.UF;
            printCenter(endereco, printFontTitulo1, e.Graphics.MeasureString(endereco, printFontTitulo1).Width);

            height += 5;
            var cnpj = "CNPJ " + mov.Filial.CNPJ;
            printCenter(cnpj, printFontTitulo1, e.Graphics.MeasureString(cnpj, printFontTitulo1).Width);

            var ie = "IE " + mov.Filial.Inscricao_Estadual;
            printCenter(ie, printFontTitulo1, e.Graphics.MeasureString(ie, printFontTitulo1).Width);

            if (mov.Filial.Inscricao_Municipal.isNotEmpty())
            {
                var im = "IM " + mov.Filial.Inscricao_Municipal;
                printCenter(im, printFontTitulo1, e.Graphics.MeasureString(im, printFontTitulo1).Width);
            }

            printDash(new string('_', 56));
            height += 10;
        }

        /// <summary>
        /// Draws a centred test banner followed by three rows of '&gt;' separators, the first after
        /// 15 extra units of space and the next two after 5 each.
        /// </summary>
        private static void printImpressaoTeste(PrintPageEventArgs e, Movimento mov, Font printFontTitulo2)
        {
            height += 10;
            string value = string.Empty;

            value = "=  T E S T E  =";
            printCenter(value, printFontTitulo2, e.Graphics.MeasureString(value, printFontTitulo2).Width);

            height += 15;
            printDash(new string('>', 56));

            height += 5;
            printDash(new string('>', 56));

            height += 5;
            printDash(new string('>', 56));

            height += 5;
        }

        /// <summary>
        /// Splits the formatted key into characters 0–28 and 30–53 and centres each part on its own
        /// line. The character at index 29 appears in neither line, and a string shorter than 54
        /// characters makes Substring throw.
        /// </summary>
        private static void printChaveAcessoFormatada(PrintPageEventArgs e, Movimento mov, Font printFontNormal, bool isCancelamento = false)
        {
            string chaveAcessoFormatada = string.Empty;
            if (!isCancelamento) chaveAcessoFormatada = mov.Dados_NFe.getChave_Acesso_Formatada;
            else chaveAcessoFormatada = mov.Dados_NFe.getChave_Acesso_CancelamentoFormatada;

            string chaveAcessoP1 = chaveAcessoFormatada.Substring(0, 29);
            string chaveAcessoP2 = chaveAcessoFormatada.Substring(30, 24);

            printCenter(chaveAcessoP1, printFontNormal, e.Graphics.MeasureString(chaveAcessoP1, printFontNormal).Width);
            printCenter(chaveAcessoP2, printFontNormal, e.Graphics.MeasureString(chaveAcessoP2, printFontNormal).Width);
        }

        /// <summary>
        /// Draws the raw access key, or the cancellation key, as two Code 128 barcodes with
        /// checksum and bar height 30: first the first 22 characters, then the rest, each centred.
        /// height moves 15 before, 40 between and 55 after. A key shorter than 22 characters makes
        /// Substring throw.
        /// </summary>
        private static void printBarCode(PrintPageEventArgs e, Movimento mov, bool isCancelamento = false)
        {
            //CODIGO DE BARRAS 128
            string chaveAcesso = string.Empty;
            if (!isCancelamento) chaveAcesso = mov.Dados_NFe.Chave_Acesso;
            else chaveAcesso = mov.Dados_NFe.ChaveAcessoCancelamento;

            height += 15;
            System.Drawing.Image barCodeImage1 = BarcodeDrawFactory.Code128WithChecksum.Draw(chaveAcesso.Substring(0, 22), 30);
            e.Graphics.DrawImage(barCodeImage1, e.MarginBounds.Left + (e.MarginBounds.Width / 2) - (barCodeImage1.Width / 2), height, barCodeImage1.Width, barCodeImage1.Height);

            height += 40;
            System.Drawing.Image barCodeImage2 = BarcodeDrawFactory.Code128WithChecksum.Draw(chaveAcesso.Substring(22), 30);
            e.Graphics.DrawImage(barCodeImage2, e.MarginBounds.Left + (e.MarginBounds.Width / 2) - (barCodeImage2.Width / 2), height, barCodeImage2.Width, barCodeImage2.Height);

            height += 55;
        }


        /// <summary>
        /// Returns the QR code payload as five fields joined by '|'. They are the access key or
        /// cancellation key, the emission date-time from toCFeDateTime, and Total_Final in
        /// invariant form. The last two are the customer document, empty for customer Codigo 1, and
        /// the stored QR signature of the sale or of the cancellation. The emission date is used in
        /// both cases.
        /// </summary>
        public static string getURL_QRCode(Movimento selObj, bool isCancelamento = false)
        {
            var qrCode = string.Empty;

            string dhEmi = selObj.Dados_NFe.Data_Emissao.toCFeDateTime();
            string chave = isCancelamento ? selObj.Dados_NFe.ChaveAcessoCancelamento : selObj.Dados_NFe.Chave_Acesso;
            // ToString uses the invariant culture, so the decimal separator is always '.'. For
            // example, 1234.56 becomes "1234.56".
            string valor = selObj.Total_Final.ToString(System.Globalization.CultureInfo.InvariantCulture);
            string cpfCnpj = (selObj.Cli_For.Codigo.Equals(1)) ? string.Empty : selObj.Cli_For.getFormatCNPJ;
            string assQrCode = isCancelamento ? selObj.Dados_NFe.AssinaturaQRCodeCupomCancelado : selObj.Dados_NFe.AssinaturaQRCodeCupom;
            qrCode = chave + "|" + dhEmi + "|" + valor + "|" + cpfCnpj + "|" + assQrCode;

            return qrCode;
        }

        /// <summary>
        /// Renders the text from getURL_QRCode as a QR code through the DevExpress BarCode class
        /// and draws it centred at the current height with the static Graphics. It then moves
        /// height down by the image size plus 20. The local width, taken from the branch's
        /// CFeTamQrCode, sets both sides of the image and hides the static width field inside this
        /// method.
        /// </summary>
        private static void printQRCode(PrintPageEventArgs e, Movimento mov, bool isCancelamento = false)
        {
            //QRCODE
            var qrCode = getURL_QRCode(mov, isCancelamento);

            var width = Login.get.Filial.CFeTamQrCode;

            BarCode barcode2D = new BarCode();
            barcode2D.Symbology = DevExpress.BarCodes.Symbology.QRCode;
            barcode2D.CodeText = qrCode;
            barcode2D.BackColor = Color.White;
            barcode2D.ForeColor = Color.Black;
            barcode2D.RotationAngle = 0;
            // CodeBinaryData holds the text encoded with Encoding.Default, and byte compaction
            // mode makes the symbol carry those bytes; L is the lowest error correction level.
            barcode2D.CodeBinaryData = Encoding.Default.GetBytes(barcode2D.CodeText);
            barcode2D.Options.QRCode.CompactionMode = QRCodeCompactionMode.Byte;
            barcode2D.Options.QRCode.ErrorLevel = QRCodeErrorLevel.L;
            barcode2D.Options.QRCode.ShowCodeText = false;
            barcode2D.DpiX = 72;
            barcode2D.DpiY = 72;
            barcode2D.Module = 2;
            barcode2D.ImageWidth = width;
            barcode2D.ImageHeight = width;

            Image barCodeQrCode = barcode2D.BarCodeImage.ConvertToGdiPlusImage();
            // The left edge is the margin centre minus half the image width. With marginLeft 10,
            // marginWidth 270 and size 150, that is 10 + 135 - 75 = 70.
            g.DrawImage(barCodeQrCode, (marginLeft + (marginWidth / 2)) - barcode2D.ImageWidth / 2, height, barcode2D.ImageWidth, barcode2D.ImageHeight);
            // The converted image and the BarCode are both disposed right after drawing.
            barCodeQrCode.Dispose();
            barcode2D.Dispose();
            height += width + 20;
        }
    }
}

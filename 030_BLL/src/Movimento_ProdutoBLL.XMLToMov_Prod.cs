/*
 * Turns each item (det element) of an NF-e XML document into a Movimento_Produto line for the
 * movement selMov. It reads the det list twice. The first pass gathers supplier codes and EANs, so
 * candidate products and their grades can be loaded in bulk. The second pass builds one line per
 * det in document order: it matches the item to a registered product, copies quantities, prices
 * and every tax group, and only then adjusts prices, adds DIFAL and sets the cost. Lines with no
 * match share one default product instance.
 */
using Entity;
using Util;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using BLL.ImpostoBLL;

namespace BLL
{
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// Parameters: strField is the description of a TIPO_CODIGO_PRODUTO. It picks the fallback
        /// match field and decides which manufacturer code receives cProd. ignorarDescontoCusto is
        /// stored on each line and passed to the cost calculation.
        /// adicionarDifalAntecipacaoIcmsCusto turns on DIFAL for qualifying NCMs, and
        /// naoSomaIpiBcDifal is passed to the DIFAL base. The returned list follows the XML item
        /// order, numbered from 1.
        /// </summary>
        public static List<Movimento_Produto> XMLToMov_Prod(XmlDocument xm, String strField, Movimento selMov, Movimento_Produto.TIPO tipoMovimentoProduto, bool ignorarDescontoCusto = false, bool adicionarDifalAntecipacaoIcmsCusto = false, bool naoSomaIpiBcDifal = false)
        {
            // Any exception, such as a det without cEANTrib or cProd, is rethrown by the catch
            // below and aborts the whole import; no partial list is returned.
            try
            {
                // The converted code type is used only by the last matching fallback. The later
                // choice of manufacturer field compares the raw strField string instead.
                Produto.TIPO_CODIGO_PRODUTO tipoCodigoCorrenteAssociacao = Tool.GetValueFromDescription<Produto.TIPO_CODIGO_PRODUTO>(strField);
                // cEANTrib, the GTIN of the taxable unit, is used as the EAN in both passes, not
                // cEAN.
                var strEan = "cEANTrib";
                var strCod = "cProd";
                // Marker text an NF-e carries when the item has no GTIN. It is kept out of the EAN
                // lookup list and is never copied into ProdutoXML.Codigo_EAN.
                var tagEanInvalido = "SEM GTIN";

                List<String> listCodigosEanXML = new List<String>();
                List<String> listCodigosFornecedorXML = new List<String>();

                List<Movimento_Produto> listRetorno = new List<Movimento_Produto>();
                // GetElementsByTagName searches the whole document in document order. The same
                // list drives both passes, so item order and line numbering match.
                XmlNodeList xnList = xm.GetElementsByTagName("det");

                // First pass: only collects codes, so a single query can load every candidate
                // product for this supplier.
                foreach (XmlElement xe in xnList)
                {
                    // If the tag is absent, the indexer returns null and InnerText throws.
                    String eanXml = xe.GetElementsByTagName(strEan)[0].InnerText;
                    String codigoXml = xe.GetElementsByTagName(strCod)[0].InnerText;

                    // Example: an item with cEANTrib "SEM GTIN" or an empty value adds nothing
                    // here, but its cProd is still collected below.
                    if (!String.IsNullOrEmpty(eanXml) && !eanXml.Equals(tagEanInvalido))
                        listCodigosEanXML.Add(eanXml);

                    if (!String.IsNullOrEmpty(codigoXml))
                        listCodigosFornecedorXML.Add(codigoXml);
                }

                // Three parallel lists: entry n of grades, tamanhos and cores together describe
                // one grade reference. They are filled from selected grades and from supplier
                // links, so the same grade can appear twice.
                var grades = new List<String>();
                var tamanhos = new List<int>();
                var cores = new List<int>();

                // Stays null unless the option is on and the emitter's UF differs from the
                // branch's UF. While it is null, DIFAL is never calculated, even for a qualifying
                // NCM.
                DifalBLL difalBLL = null;

                if (adicionarDifalAntecipacaoIcmsCusto)
                {
                    var emits = xm.GetElementsByTagName("enderEmit");

                    if (emits.Count.isGreaterThanZero())
                    {
                        // Uses the UF of the first enderEmit only. The comparison ignores case and
                        // accents, so "sp" and "SP" count as the same state and no DIFAL is
                        // created.
                        var ufEmit = ((XmlElement)emits[0]).GetElementsByTagName("UF")[0].InnerText;

                        if (!ufEmit.equalsIgnoreCaseAccents(Login.get.Filial.UF))
                            difalBLL = new DifalBLL(ufEmit, Login.get.Filial.UF);
                    }
                }

                // Loads candidates by supplier code, EAN and supplier. Rows sharing the same Ide
                // and getCodigo are collapsed to the first one, so each candidate appears once in
                // the matching below.
                var selProduto = ProdutoBLL.listToImportXML(listCodigosFornecedorXML, listCodigosEanXML, selMov.Cli_For.Ide).GroupBy(i => new { i.Ide, i.getCodigo }).Select(i => i.FirstOrDefault()).ToList();
                // Only products that already carry a selected grade contribute grade keys for the
                // bulk grade query.
                selProduto.Where(i => i.SelectedGrade.Ide.isNotEmpty()).ToList().ForEach(i =>
                {
                    grades.Add(i.SelectedGrade.Codigo);
                    tamanhos.Add(i.SelectedGrade.Tamanho__Codigo);
                    cores.Add(i.SelectedGrade.Cor__Codigo);
                });
                // Flattens every candidate's supplier links and keeps only those of this
                // movement's supplier. Links tied to a product grade add their grade, size and
                // colour codes as well.
                var listProdutoFornecedor = selProduto.SelectMany(i => i.Fornecedores).ToList().Where(i => i.Cli_For__Ide.Equals(selMov.Cli_For.Ide)).ToList();
                listProdutoFornecedor.Where(i => i.ProdutoGrade__Ide.isNotEmpty()).ToList().ForEach(i =>
                {
                    grades.Add(i.Produto__Codigo_Grade);
                    tamanhos.Add(i.Produto__Tamanho);
                    cores.Add(i.Produto__Cor);
                });

                List<ProdutoGrade> listGradesDB = new List<ProdutoGrade>();

                // The grade query runs only when at least one key exists. Otherwise listGradesDB
                // stays empty and every selected grade below becomes a blank ProdutoGrade.
                if (grades.Any())
                    listGradesDB = ProdutoGradeBLL.listSQL(grades, tamanhos, cores);

                // Replaces each selected grade with the database row of the same Ide. If none is
                // found, a new ProdutoGrade is used, so the later grade-code and grade-EAN checks
                // run against a blank grade instead of the stale one.
                selProduto.Where(i => i.SelectedGrade.Ide.isNotEmpty()).ToList().ForEach(i =>
                {
                    i.SelectedGrade = listGradesDB.Where(j => j.Ide.Equals(i.SelectedGrade.Ide)).FirstOrDefault() ?? new ProdutoGrade();
                });

                // One shared instance for every line left unmatched. It is fractional with 4
                // decimals, so the box quantity of unmatched lines is not forced to a whole
                // number. Changing it through one line's Produto changes it for all unmatched
                // lines.
                var produtoDefault = new Produto()
                {
                    Fracionado = true,
                    Qtde_Decimal = 4
                };

                // Second pass: one Movimento_Produto per det, in the same order as the first pass.
                foreach (XmlElement x in xnList)
                {
                    // Linha is taken from the count before the add at the end of the loop. For
                    // example, the third det sees two lines already in the list and gets Linha 3.
                    var mp = new Movimento_Produto()
                    {
                        Ide = Guid.NewGuid(),
                        Tipo = tipoMovimentoProduto.toStringDescription(),
                        Filial = Login.get.copyFilial,
                        Linha = listRetorno.Count() + 1,
                        Produto = produtoDefault,
                    };

                    String cod = x.GetElementsByTagName("cProd")[0].InnerText;
                    String ean = x.GetElementsByTagName(strEan)[0].InnerText;

                    // First match attempt, by supplier code. The two Contains tests are
                    // independent: a product qualifies if any of its links carries cod and any
                    // link, not necessarily the same one, belongs to this supplier.
                    var listProdutosMov = selProduto.Where(i => i.Fornecedores.Select(j => j.Codigo_Fornecedor).Contains(cod) && i.Fornecedores.Select(j => j.Cli_For__Ide).Contains(selMov.Cli_For.Ide)).ToList();
                    // listProdutosXML collects every candidate found for the line. Products whose
                    // Codigo is already listed are skipped, and the same rule is kept at every
                    // later step.
                    mp.listProdutosXML.AddRange(listProdutosMov.Where(i => !mp.listProdutosXML.Select(j => j.Codigo).Contains(i.Codigo)).ToList());

                    mp.Ignorar_Desconto_Custo = ignorarDescontoCusto;

                    // With exactly one supplier-code match, the product is assigned if it has no
                    // grade, or if it is a grade product with a selected grade code. Zero or
                    // several matches fall through to the EAN search.
                    if (listProdutosMov.Count.Equals(1))
                    {
                        var mov = mp.listProdutosXML.FirstOrDefault() ?? new Produto();
                        // A single match that fails this grade test is not retried by EAN. The
                        // line keeps produtoDefault and only the candidate list is filled.
                        if (mov.isNotGrade() || (mov.isGrade() && mov.SelectedGrade.Codigo.isNotEmpty()))
                            mp.Produto = mov;
                    }
                    else
                    {
                        // The EAN path runs only for a non-empty EAN. With an empty EAN, an
                        // unmatched line simply keeps produtoDefault.
                        if (ean.isNotEmpty())
                        {
                            List<Produto> list = new List<Produto>();
                            // An EAN can match either the product itself or its selected grade.
                            list = selProduto.Where(i => i.Codigo_EAN.Equals(ean) || i.SelectedGrade.CodigoEan.Equals(ean)).ToList();

                            if (list.Any())
                            {
                                mp.listProdutosXML.AddRange(list.Where(i => !mp.listProdutosXML.Select(j => j.Codigo).Contains(i.Codigo)).ToList());
                                // A single EAN hit is assigned directly when it has no grade. A
                                // grade product is assigned only when the EAN belongs to its
                                // selected grade, not to the base product. Several hits leave
                                // produtoDefault and only extend the candidate list.
                                if (list.Count.Equals(1))
                                {
                                    if ((list.FirstOrDefault() ?? new Produto()).isNotGrade())
                                        mp.Produto = list.FirstOrDefault() ?? produtoDefault;
                                    else if ((list.FirstOrDefault() ?? new Produto()).SelectedGrade.CodigoEan.Equals(ean))
                                        mp.Produto = list.FirstOrDefault() ?? produtoDefault;
                                }
                                // The EAN is written into ProdutoXML whenever any product matched
                                // it, whether or not a product was assigned.
                                mp.ProdutoXML.Codigo_EAN = ean;
                            }
                            else
                            {
                                // When no EAN matched, the EAN value is tried as an internal code
                                // or either manufacturer code.
                                list = selProduto.Where(i => i.Codigo.Equals(ean) || i.Codigo_Fabricante1.Equals(ean) || i.Codigo_Fabricante2.Equals(ean)).ToList();

                                if (list.Any())
                                {
                                    mp.listProdutosXML.AddRange(list.Where(i => !mp.listProdutosXML.Select(j => j.Codigo).Contains(i.Codigo)).ToList());
                                    // Here only a single product without a grade is assigned; a
                                    // grade product is only listed as a candidate.
                                    if (list.Count.Equals(1) && (list.FirstOrDefault() ?? new Produto()).isNotGrade())
                                        mp.Produto = list.FirstOrDefault() ?? produtoDefault;
                                }
                                else
                                {
                                    // Last fallback: both cProd and the EAN are compared against
                                    // the field chosen by strField. For example, with
                                    // Codigo_Fabricante_1, a product whose Codigo_Fabricante1
                                    // equals either value matches.
                                    var listProdutoEan = new List<Produto>();
                                    var codigosXml = new List<String>() { cod, ean };

                                    switch (tipoCodigoCorrenteAssociacao)
                                    {
                                        case Entity.Produto.TIPO_CODIGO_PRODUTO.Codigo:
                                            listProdutoEan = selProduto.Where(i => codigosXml.Contains(i.Codigo)).ToList();
                                            break;
                                        case Entity.Produto.TIPO_CODIGO_PRODUTO.Codigo_Fabricante_1:
                                            listProdutoEan = selProduto.Where(i => codigosXml.Contains(i.Codigo_Fabricante1)).ToList();
                                            break;
                                        case Entity.Produto.TIPO_CODIGO_PRODUTO.Codigo_Fabricante_2:
                                            listProdutoEan = selProduto.Where(i => codigosXml.Contains(i.Codigo_Fabricante2)).ToList();
                                            break;
                                        case Entity.Produto.TIPO_CODIGO_PRODUTO.Codigo_EAN:
                                            listProdutoEan = selProduto.Where(i => codigosXml.Contains(i.Codigo_EAN)).ToList();
                                            break;
                                        case Entity.Produto.TIPO_CODIGO_PRODUTO.Codigo_Adicional:
                                            // A product matches when any of its additional codes
                                            // equals cProd or the EAN.
                                            listProdutoEan = selProduto.Where(i => i.CodigoAdicional.Any(j => codigosXml.Contains(j.CodigoAdicional))).ToList();
                                            break;
                                        default:
                                            // Any other code type checks all five code fields at
                                            // once.
                                            listProdutoEan = selProduto.Where(i =>
                                            (codigosXml.Contains(i.Codigo)
                                            || codigosXml.Contains(i.Codigo_Fabricante1)
                                            || codigosXml.Contains(i.Codigo_Fabricante2)
                                            || codigosXml.Contains(i.Codigo_EAN)
                                            || i.CodigoAdicional.Any(j => codigosXml.Contains(j.CodigoAdicional)))
                                            ).ToList();
                                            break;
                                    }

                                    if (listProdutoEan.Any())
                                    {
                                        // The grid test looks at the product found here, so a
                                        // grid product is not assigned by this fallback.
                                        if (listProdutoEan.Count.Equals(1) && (listProdutoEan.FirstOrDefault() ?? new Produto()).isNotGrade())
                                            mp.Produto = listProdutoEan.FirstOrDefault() ?? produtoDefault;

                                        // Candidates are grouped by Codigo so that each code is
                                        // listed once, keeping the first product for that code.
                                        mp.listProdutosXML.AddRange(listProdutoEan.Where(i => !mp.listProdutosXML.Select(j => j.Codigo).Contains(i.Codigo)).GroupBy(i => i.Codigo).Select(i => i.FirstOrDefault()).ToList());
                                    }
                                }
                            }
                        }
                    }

                    // These XML fields are read for every line, matched or not, so they always
                    // reflect the invoice.
                    mp.Produto__Codigo_XML = cod;
                    mp.Produto__Nome_XML = x.GetElementsByTagName("xProd")[0].InnerText.toNFeRemoveEspeciais();
                    // Qtde starts equal to the invoiced quantity and can be changed later, while
                    // Qtde_XML keeps the original.
                    mp.Qtde_XML = x.GetElementsByTagName("qCom").toDecimal();
                    mp.Qtde = mp.Qtde_XML;

                    if (x.GetElementsByTagName("qTrib") != null)
                        mp.ProdutoQtTribXml = x.GetElementsByTagName("qTrib").toDecimal();

                    // A missing or non-numeric CFOP throws here and aborts the import. Both CFOP
                    // fields start with the same value, so a later change to CFOP still leaves the
                    // original available.
                    mp.CFOP = int.Parse(x.GetElementsByTagName("CFOP")[0].InnerText);
                    mp.CFOP_Original = int.Parse(x.GetElementsByTagName("CFOP")[0].InnerText);
                    mp.Valor_Unit = x.GetElementsByTagName("vUnCom").toDecimal();
                    mp.Valor_Total = x.GetElementsByTagName("vProd").toDecimal();
                    mp.Desc_Valor = x.GetElementsByTagName("vDesc").toDecimal();
                    mp.Valor_Seguro = x.GetElementsByTagName("vSeg").toDecimal();
                    mp.Valor_Outro = x.GetElementsByTagName("vOutro").toDecimal();
                    mp.Valor_Frete = x.GetElementsByTagName("vFrete").toDecimal();
                    // imposto is the item's tax container. Only its approximate total tax
                    // (vTotTrib) is read from it directly; each tax group below is read from the
                    // det element itself.
                    var imposto = x.GetElementsByTagName("imposto");

                    if (imposto.Count.isNotZero())
                    {
                        var tributo = (XmlElement)imposto[0];
                        mp.Valor_Aprox_Trib = tributo.GetElementsByTagName("vTotTrib").toDecimal();
                    }

                    // Each IBS/CBS group is read only when present. Items without these groups
                    // leave the fields at their initial values.
                    var ibsCbs = x.GetElementsByTagName("IBSCBS");
                    if (ibsCbs.isNotEmpty())
                    {
                        var tributo = (XmlElement)ibsCbs[0];
                        mp.CstIbsCbs = tributo.GetElementsByTagName("CST").toString();
                        mp.cClassTribIbsCbs = tributo.GetElementsByTagName("cClassTrib").toString();
                    }

                    var gIBSCBS = x.GetElementsByTagName("gIBSCBS");
                    if (gIBSCBS.isNotEmpty())
                    {
                        var tributo = (XmlElement)gIBSCBS[0];
                        mp.vBcIbsCbs = tributo.GetElementsByTagName("vBC").toDecimal();
                    }

                    var gIBSUF = x.GetElementsByTagName("gIBSUF");
                    if (gIBSUF.isNotEmpty())
                    {
                        var tributo = (XmlElement)gIBSUF[0];
                        mp.pIbsUf = tributo.GetElementsByTagName("pIBSUF").toDecimal();
                        mp.vIbsUf = tributo.GetElementsByTagName("vIBSUF").toDecimal();
                    }

                    // gDif and gRed are looked up under gIBSUF when it exists, otherwise anywhere
                    // in the det. Without gIBSUF, a gDif nested under gIBSMun or gCBS can
                    // therefore fill the state-level deferral fields.
                    var gDif = ((XmlElement)(gIBSUF.isNotEmpty() ? gIBSUF[0] : x)).GetElementsByTagName("gDif");
                    if (gDif.isNotEmpty())
                    {
                        var tributo = (XmlElement)gDif[0];
                        mp.pDifIbsUf = tributo.GetElementsByTagName("pDif").toDecimal();
                        mp.vDifIbsUf = tributo.GetElementsByTagName("vDif").toDecimal();
                    }

                    var gRed = ((XmlElement)(gIBSUF.isNotEmpty() ? gIBSUF[0] : x)).GetElementsByTagName("gRed");
                    if (gRed.isNotEmpty())
                    {
                        var tributo = (XmlElement)gRed[0];
                        mp.pRedAliqIbsUf = tributo.GetElementsByTagName("pRedAliq").toDecimal();
                        mp.pAliqEfetIbsUf = tributo.GetElementsByTagName("pAliqEfet").toDecimal();
                    }

                    var gIBSMun = x.GetElementsByTagName("gIBSMun");
                    if (gIBSMun.isNotEmpty())
                    {
                        var tributo = (XmlElement)gIBSMun[0];
                        mp.pIbsMun = tributo.GetElementsByTagName("pIBSMun").toDecimal();
                        mp.vIbsMun = tributo.GetElementsByTagName("vIBSMun").toDecimal();
                    }

                    // Same lookup rule for the municipal share. gDif and gRed are reused and
                    // overwritten, so each share gets its own reading.
                    gDif = ((XmlElement)(gIBSMun.isNotEmpty() ? gIBSMun[0] : x)).GetElementsByTagName("gDif");
                    if (gDif.isNotEmpty())
                    {
                        var tributo = (XmlElement)gDif[0];
                        mp.pDifIbsMun = tributo.GetElementsByTagName("pDif").toDecimal();
                        mp.vDifIbsMun = tributo.GetElementsByTagName("vDif").toDecimal();
                    }

                    gRed = ((XmlElement)(gIBSMun.isNotEmpty() ? gIBSMun[0] : x)).GetElementsByTagName("gRed");
                    if (gRed.isNotEmpty())
                    {
                        var tributo = (XmlElement)gRed[0];
                        mp.pRedAliqIbsMun = tributo.GetElementsByTagName("pRedAliq").toDecimal();
                        mp.pAliqEfetIbsMun = tributo.GetElementsByTagName("pAliqEfet").toDecimal();
                    }

                    var gCBS = x.GetElementsByTagName("gCBS");
                    if (gCBS.isNotEmpty())
                    {
                        var tributo = (XmlElement)gCBS[0];
                        mp.pCbs = tributo.GetElementsByTagName("pCBS").toDecimal();
                        mp.vCbs = tributo.GetElementsByTagName("vCBS").toDecimal();
                    }

                    // Same lookup rule for CBS.
                    gDif = ((XmlElement)(gCBS.isNotEmpty() ? gCBS[0] : x)).GetElementsByTagName("gDif");
                    if (gDif.isNotEmpty())
                    {
                        var tributo = (XmlElement)gDif[0];
                        mp.pDifCbs = tributo.GetElementsByTagName("pDif").toDecimal();
                        mp.vDifCbs = tributo.GetElementsByTagName("vDif").toDecimal();
                    }

                    gRed = ((XmlElement)(gCBS.isNotEmpty() ? gCBS[0] : x)).GetElementsByTagName("gRed");
                    if (gRed.isNotEmpty())
                    {
                        var tributo = (XmlElement)gRed[0];
                        mp.pRedAliqCbs = tributo.GetElementsByTagName("pRedAliq").toDecimal();
                        mp.pAliqEfetCbs = tributo.GetElementsByTagName("pAliqEfet").toDecimal();
                    }

                    // Monophasic groups are read independently, so an item can fill any
                    // combination of the standard, retention, retained and deferral fields.
                    var gMonoPadrao = x.GetElementsByTagName("gMonoPadrao");
                    if (gMonoPadrao.isNotEmpty())
                    {
                        var tributo = (XmlElement)gMonoPadrao[0];
                        mp.adRemIbs = tributo.GetElementsByTagName("adRemIBS").toDecimal();
                        mp.adRemCbs = tributo.GetElementsByTagName("adRemCBS").toDecimal();
                        mp.vIbsMono = tributo.GetElementsByTagName("vIBSMono").toDecimal();
                        mp.vCbsMono = tributo.GetElementsByTagName("vCBSMono").toDecimal();
                    }

                    var gMonoReten = x.GetElementsByTagName("gMonoReten");
                    if (gMonoReten.isNotEmpty())
                    {
                        var tributo = (XmlElement)gMonoReten[0];
                        mp.adRemIbsReten = tributo.GetElementsByTagName("adRemIBSReten").toDecimal();
                        mp.adRemCbsReten = tributo.GetElementsByTagName("adRemCBSReten").toDecimal();
                        mp.vIbsMonoReten = tributo.GetElementsByTagName("vIBSMonoReten").toDecimal();
                        mp.vCbsMonoReten = tributo.GetElementsByTagName("vCBSMonoReten").toDecimal();
                    }

                    var gMonoRet = x.GetElementsByTagName("gMonoRet");
                    if (gMonoRet.isNotEmpty())
                    {
                        var tributo = (XmlElement)gMonoRet[0];
                        mp.adRemIbsRet = tributo.GetElementsByTagName("adRemIBSRet").toDecimal();
                        mp.adRemCbsRet = tributo.GetElementsByTagName("adRemCBSRet").toDecimal();
                        mp.vIbsMonoRet = tributo.GetElementsByTagName("vIBSMonoRet").toDecimal();
                        mp.vCbsMonoRet = tributo.GetElementsByTagName("vCBSMonoRet").toDecimal();
                    }

                    var gMonoDif = x.GetElementsByTagName("gMonoDif");
                    if (gMonoDif.isNotEmpty())
                    {
                        var tributo = (XmlElement)gMonoDif[0];
                        mp.pDifMonoIbs = tributo.GetElementsByTagName("pDifIbs").toDecimal();
                        mp.vIbsMonoDif = tributo.GetElementsByTagName("vIBSMonoDif").toDecimal();
                        mp.pDifMonoCbs = tributo.GetElementsByTagName("pDifCbs").toDecimal();
                        mp.vCbsMonoDif = tributo.GetElementsByTagName("vCBSMonoDif").toDecimal();
                    }

                    // Tag searches go through all descendants, so whichever ICMS variant element
                    // sits under ICMS is read without naming it. Fields the variant lacks are
                    // still read from the tag lookup.
                    var icms = x.GetElementsByTagName("ICMS");
                    if (icms.Count > 0)
                    {
                        XmlElement eleIcms = (XmlElement)icms[0];
                        mp.Perc_Cred_ICMS = eleIcms.GetElementsByTagName("pCredSN").toDecimal();
                        mp.Valor_Cred_ICMS = eleIcms.GetElementsByTagName("vCredICMSSN").toDecimal();
                        mp.Base_ICMS_ST_Ret = eleIcms.GetElementsByTagName("vBCSTRet").toDecimal();
                        mp.Valor_ICMS_ST_Ret = eleIcms.GetElementsByTagName("vICMSSTRet").toDecimal();
                        mp.ICMS_Perc_ST_Ret = eleIcms.GetElementsByTagName("pST").toDecimal();
                        mp.ValorIcmsSubstituto = eleIcms.GetElementsByTagName("vICMSSubstituto").toDecimal();
                        mp.IcmsEfetivoPercRedBc = eleIcms.GetElementsByTagName("pRedBCEfet").toDecimal();
                        mp.IcmsEfetivoBc = eleIcms.GetElementsByTagName("vBCEfet").toDecimal();
                        mp.IcmsEfetivoPerc = eleIcms.GetElementsByTagName("pICMSEfet").toDecimal();
                        mp.IcmsEfetivoValor = eleIcms.GetElementsByTagName("vICMSEfet").toDecimal();
                        mp.Base_ICMS_ST_Ret_UF_Dest = eleIcms.GetElementsByTagName("vBCSTDest").toDecimal();
                        mp.Valor_ICMS_ST_Ret_UF_Dest = eleIcms.GetElementsByTagName("vICMSSTDest").toDecimal();
                        mp.Origem_Mercadoria = eleIcms.GetElementsByTagName("orig").toInt();
                        mp.ICMS_CST = eleIcms.GetElementsByTagName("CST").toString();
                        mp.CSOSN = eleIcms.GetElementsByTagName("CSOSN").toString();
                        mp.modBC = eleIcms.GetElementsByTagName("modBC").toInt();
                        mp.modBCST = eleIcms.GetElementsByTagName("modBCST").toInt();
                        mp.ICMS_BCST_MVA = eleIcms.GetElementsByTagName("pMVAST").toDecimal();
                        mp.pRedBC = eleIcms.GetElementsByTagName("pRedBC").toDecimal();
                        mp.pRedBCST = eleIcms.GetElementsByTagName("pRedBCST").toDecimal();
                        // An explicit indDeduzDeson in the XML wins. Without it, the movement's
                        // own setting decides whether the exempted ICMS is deducted.
                        mp.DiminuirIcmsDesonerado = eleIcms.GetElementsByTagName("indDeduzDeson").Count.isGreaterThanZero() ? eleIcms.GetElementsByTagName("indDeduzDeson").toBool() : selMov.isIcmsDesoneradoDiminuir();
                        mp.vICMSDeson = eleIcms.GetElementsByTagName("vICMSDeson").toDecimal();
                        mp.motDesICMS = eleIcms.GetElementsByTagName("motDesICMS").toInt();
                        // Whether exempted ICMS ST is reported comes from the movement, not from
                        // the XML.
                        mp.InformarIcmsStDesonerado = selMov.isIcmsSTDesoneradoDiminuir();
                        mp.ValorIcmsStDesonerado = eleIcms.GetElementsByTagName("vICMSSTDeson").toDecimal();
                        mp.MotDesIcmsSt = eleIcms.GetElementsByTagName("motDesICMSST").toInt();
                        mp.vICMSOp = eleIcms.GetElementsByTagName("vICMSOp").toDecimal();
                        // The same pDif tag is read again below for monophasic deferral. That
                        // second read depends on ICMS_CST and CSOSN, which are already set by this
                        // point.
                        mp.pDif = eleIcms.GetElementsByTagName("pDif").toDecimal();
                        mp.vICMSDif = eleIcms.GetElementsByTagName("vICMSDif").toDecimal();
                        mp.Base_ICMS = eleIcms.GetElementsByTagName("vBC").toDecimal();
                        mp.ICMS_Perc = eleIcms.GetElementsByTagName("pICMS").toDecimal();
                        mp.Valor_ICMS = eleIcms.GetElementsByTagName("vICMS").toDecimal();
                        // Whether ICMS ST adds to the invoice total also comes from the movement.
                        mp.IcmsStSomaTotal = selMov.isIcmsStSomarTotalNota();
                        mp.Base_ICMS_ST = eleIcms.GetElementsByTagName("vBCST").toDecimal();
                        mp.ICMS_Perc_ST = eleIcms.GetElementsByTagName("pICMSST").toDecimal();
                        mp.Valor_ICMS_ST = eleIcms.GetElementsByTagName("vICMSST").toDecimal();
                        mp.vBCFCP = eleIcms.GetElementsByTagName("vBCFCP").toDecimal();
                        mp.pFCP = eleIcms.GetElementsByTagName("pFCP").toDecimal();
                        mp.vFCP = eleIcms.GetElementsByTagName("vFCP").toDecimal();

                        mp.vBCFCPST = eleIcms.GetElementsByTagName("vBCFCPST").toDecimal();
                        mp.pFCPST = eleIcms.GetElementsByTagName("pFCPST").toDecimal();
                        mp.vFCPST = eleIcms.GetElementsByTagName("vFCPST").toDecimal();
                        mp.vBCFCPSTRet = eleIcms.GetElementsByTagName("vBCFCPSTRet").toDecimal();
                        mp.pFCPSTRet = eleIcms.GetElementsByTagName("pFCPSTRet").toDecimal();
                        mp.vFCPSTRet = eleIcms.GetElementsByTagName("vFCPSTRet").toDecimal();

                        mp.AdRemIcmsMonofasico = eleIcms.GetElementsByTagName("adRemICMS").toDecimal();
                        mp.AdRemIcmsMonofasicoReducao = eleIcms.GetElementsByTagName("pRedAdRem").toDecimal();
                        // The monophasic deferral percentage is taken only when the line is a
                        // monophasic deferral case; otherwise it is forced to 0.
                        mp.PercentualDiferimentoMonofasico = (mp.isIcmsMonofasicoDiferimento() ? eleIcms.GetElementsByTagName("pDif").toDecimal() : 0.00M);
                        mp.AdRemIcmsMonofasicoRetido = eleIcms.GetElementsByTagName("adRemICMSRet").toDecimal();

                        mp.Perc_Cred_ICMS = eleIcms.GetElementsByTagName("pCredSN").toDecimal();
                        mp.Valor_Cred_ICMS = eleIcms.GetElementsByTagName("vCredICMSSN").toDecimal();
                    }

                    // ISS is read only for service items that carry an ISSQN group.
                    var issqn = x.GetElementsByTagName("ISSQN");
                    if (issqn.Count.isNotZero())
                    {
                        var eleIss = (XmlElement)issqn[0];
                        mp.IssPerc = eleIss.GetElementsByTagName("vAliq").toDecimal();
                        mp.IssValor = eleIss.GetElementsByTagName("vISSQN").toDecimal();
                        mp.IssExigibilidade = eleIss.GetElementsByTagName("indISS").toInt();
                    }

                    // Interstate destination ICMS and FCP values are read as shown in the XML;
                    // nothing is recalculated here.
                    var gIcmsUfDest = x.GetElementsByTagName("ICMSUFDest");
                    if (gIcmsUfDest.Count.isNotZero())
                    {
                        var eleIcmsUfDest = (XmlElement)gIcmsUfDest[0];
                        mp.pICMSUFDest = eleIcmsUfDest.GetElementsByTagName("pICMSUFDest").toDecimal();
                        mp.vBCUFDest = eleIcmsUfDest.GetElementsByTagName("vBCUFDest").toDecimal();
                        mp.vBCFCPUFDest = eleIcmsUfDest.GetElementsByTagName("vBCFCPUFDest").toDecimal();
                        mp.pFCPUFDest = eleIcmsUfDest.GetElementsByTagName("pFCPUFDest").toDecimal();
                        mp.pICMSInter = eleIcmsUfDest.GetElementsByTagName("pICMSInter").toDecimal();
                        mp.pICMSInterPart = eleIcmsUfDest.GetElementsByTagName("pICMSInterPart").toDecimal();
                        mp.vFCPUFDest = eleIcmsUfDest.GetElementsByTagName("vFCPUFDest").toDecimal();
                        mp.vICMSUFDest = eleIcmsUfDest.GetElementsByTagName("vICMSUFDest").toDecimal();
                        mp.vICMSUFRemet = eleIcmsUfDest.GetElementsByTagName("vICMSUFRemet").toDecimal();
                    }

                    // IPI holds the framing code and CST. Rates and values exist only under
                    // IPITrib, so an item with IPINT keeps zero IPI values.
                    var ipi = x.GetElementsByTagName("IPI");
                    if (ipi.Count > 0)
                    {
                        XmlElement eleIpi = (XmlElement)ipi[0];
                        mp.CodEnqIPI = eleIpi.GetElementsByTagName("cEnq").toInt();
                        mp.IPI_CST = eleIpi.GetElementsByTagName("CST").toString();
                    }

                    var ipiTrib = x.GetElementsByTagName("IPITrib");
                    if (ipiTrib.Count > 0)
                    {
                        XmlElement eleIpiTrib = (XmlElement)ipiTrib[0];
                        mp.Base_IPI = eleIpiTrib.GetElementsByTagName("vBC").toDecimal();
                        mp.Perc_IPI = eleIpiTrib.GetElementsByTagName("pIPI").toDecimal();
                        mp.Valor_IPI = eleIpiTrib.GetElementsByTagName("vIPI").toDecimal();
                    }

                    // The tag name must match exactly, so PIS does not pick up the PISST group,
                    // which is read separately below. The same holds for COFINS and COFINSST.
                    var pis = x.GetElementsByTagName("PIS");
                    if (pis.Count > 0)
                    {
                        XmlElement elePis = (XmlElement)pis[0];
                        mp.PIS_CST = elePis.GetElementsByTagName("CST").toString();
                        mp.Base_PIS = elePis.GetElementsByTagName("vBC").toDecimal();
                        mp.PIS_Perc = elePis.GetElementsByTagName("pPIS").toDecimal();
                        mp.Valor_PIS = elePis.GetElementsByTagName("vPIS").toDecimal();
                    }

                    var cofins = x.GetElementsByTagName("COFINS");
                    if (cofins.Count > 0)
                    {
                        XmlElement eleCofins = (XmlElement)cofins[0];
                        mp.COFINS_CST = eleCofins.GetElementsByTagName("CST").toString();
                        mp.Base_COFINS = eleCofins.GetElementsByTagName("vBC").toDecimal();
                        mp.COFINS_Perc = eleCofins.GetElementsByTagName("pCOFINS").toDecimal();
                        mp.Valor_COFINS = eleCofins.GetElementsByTagName("vCOFINS").toDecimal();
                    }

                    var pisSt = x.GetElementsByTagName("PISST");
                    if (pisSt.Count.isGreaterThanZero())
                    {
                        var elePis = (XmlElement)pisSt[0];
                        mp.BasePisSt = elePis.GetElementsByTagName("vBC").toDecimal();
                        mp.PisPercSt = elePis.GetElementsByTagName("pPIS").toDecimal();
                        mp.ValorPisSt = elePis.GetElementsByTagName("vPIS").toDecimal();
                        // indSomaPISST is kept as a flag on the line; no total is changed here.
                        mp.SomaPisSt = elePis.GetElementsByTagName("indSomaPISST").toBool();
                    }

                    var cofinsSt = x.GetElementsByTagName("COFINSST");
                    if (cofinsSt.Count.isGreaterThanZero())
                    {
                        var eleCofins = (XmlElement)cofinsSt[0];
                        mp.BaseCofinsSt = eleCofins.GetElementsByTagName("vBC").toDecimal();
                        mp.CofinsPercSt = eleCofins.GetElementsByTagName("pCOFINS").toDecimal();
                        mp.ValorCofinsSt = eleCofins.GetElementsByTagName("vCOFINS").toDecimal();
                        mp.SomaCofinsSt = eleCofins.GetElementsByTagName("indSomaCOFINSST").toBool();
                    }

                    // Runs only after every price and tax field is filled, so it sees the complete
                    // line. Moving tax reads below this call would change what it works with.
                    mp.ajustePrecos_ImportXML();

                    mp.ProdutoXML.Nome = x.GetElementsByTagName("xProd")[0].InnerText.toNFeRemoveEspeciais();
                    // The NCM must be read before the DIFAL flag below, because that flag depends
                    // on it. A det without NCM throws here.
                    mp.ProdutoXML.NCM = x.GetElementsByTagName("NCM")[0].InnerText;

                    // DIFAL is flagged only when the option is on and the NCM qualifies. This flag
                    // is passed to the cost calculation even when no DIFAL value is computed.
                    mp.AdicionarDifalAntecipacaoIcmsCusto = adicionarDifalAntecipacaoIcmsCusto && NcmBLL.calcularDifal(mp.ProdutoXML.NCM);

                    // The value is computed only when the UFs differ. The inputs are the line's
                    // DIFAL base (optionally without IPI), its own ICMS and FCP, the supplier's
                    // ICMS credit percentage, CST/CSOSN and origin.
                    if (mp.AdicionarDifalAntecipacaoIcmsCusto && difalBLL != null)
                        mp.ValorDifal = difalBLL.calcularDifal(mp.TotalBaseImpostoDifal(naoSomaIpiBcDifal), mp.Valor_ICMS, mp.vFCP, selMov.Cli_For.PercAproveitamentoCreditoIcms, mp.ICMS_CST, mp.CSOSN, mp.Origem_Mercadoria);

                    // The cost is set last among the values, after the DIFAL value and flag,
                    // because the final unit value depends on both.
                    mp.ProdutoXML.Custo1 = mp.getValor_Unit_Final(ignorarDescontoCusto, mp.AdicionarDifalAntecipacaoIcmsCusto);

                    string s = x.GetElementsByTagName("cProd")[0].InnerText;

                    // A cProd longer than 30 characters is not copied into either manufacturer
                    // code. For example, a 31-character code leaves both fields empty.
                    if (s.Length <= 30)
                    {
                        // Any strField other than the literal "Codigo_Fabricante2", including
                        // "Codigo_EAN", stores cProd in Codigo_Fabricante1.
                        if (strField == "Codigo_Fabricante2")
                        {
                            mp.ProdutoXML.Codigo_Fabricante2 = s;
                        }
                        else
                        {
                            mp.ProdutoXML.Codigo_Fabricante1 = s;
                        }
                    }

                    // When the tag is missing, the null-conditional yields null and the comparison
                    // with false fails. The "SEM GTIN" marker yields true and also fails. Only a
                    // real EAN reaches the assignment.
                    if (x.GetElementsByTagName(strEan)[0]?.InnerText.Equals(tagEanInvalido) == false)
                        mp.ProdutoXML.Codigo_EAN = x.GetElementsByTagName(strEan)[0].InnerText;

                    // infAdProd and CEST are optional. The indexer returns null when the tag is
                    // absent, so these checks avoid an exception.
                    if (x.GetElementsByTagName("infAdProd")[0] != null)
                    {
                        mp.Complemento = x.GetElementsByTagName("infAdProd")[0].InnerText;
                    }

                    if (x.GetElementsByTagName("CEST")[0] != null)
                    {
                        var cest = x.GetElementsByTagName("CEST")[0].InnerText;
                        mp.ProdutoXML.CEST_XML = cest;
                    }

                    mp.ProdutoXML.Unidade_XML = x.GetElementsByTagName("uCom")[0].InnerText;
                    // Units per box come from the assigned product's link to this supplier. With
                    // no such link, it is 1.
                    mp.getQtde_Caixas_Com = mp.Produto.Fornecedores.Where(i => i.Cli_For__Ide.Equals(selMov.Cli_For.Ide)).FirstOrDefault()?.Caixa_Com ?? 1.00M;

                    // For a non-fractional product, the box quantity is converted to a whole
                    // number. Unmatched lines keep the fractional default, so their value is not
                    // converted.
                    if (!mp.Produto.Fracionado)
                        mp.getQtde_Caixas_Com = mp.getQtde_Caixas_Com.toInt();

                    // For the two loan operation types, the whole quantity starts as pending loan
                    // balance.
                    List<string> vTiposVenda = new List<string> { Operacao.TIPO.VendaEmprestimo.toStringDescription(), Operacao.TIPO.EmprestimoFornecimento.toStringDescription() };

                    if (vTiposVenda.Contains(selMov.Operacao.Tipo))
                        mp.EmprestimoTotalPendente = mp.Qtde;

                    // The line is added only after it is fully filled. The next det's Linha is
                    // derived from the list count.
                    listRetorno.Add(mp);
                }

                // Holds one line per det, including lines with no matched product, which carry
                // produtoDefault and their candidate list.
                return listRetorno;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
    }
}

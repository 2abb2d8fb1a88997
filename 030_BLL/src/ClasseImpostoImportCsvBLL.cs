/*
 * Imports a delimited text file of per-product tax settings and turns it into tax-class data for
 * one operation, branch and set of states, using static state shared by every member. First
 * setAndValidCaracter stores the separator and importProdutoDataTable splits the file into
 * allLines, fills header and returns a grid table. importClasseImpostoTransaction then maps fields
 * to columns, loads the listed products and compares each line with the product's current
 * operation. Changed lines go into groups of products with identical tax values, and each group is
 * handed to the inherited evaluation template.
 */
using ApiImendes.Responses;
using ApiImendes.Responses.Tributos;
using BLL.AnalisaTributacaoMethodTemplate;
using BLL.Configs;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Filial;

namespace BLL
{
    /// <summary>
    /// Inherits AnalisaTributacaoTemplate so the template's group evaluation can be reused through
    /// the two overrides below; all import state is static and shared between calls.
    /// </summary>
    public class ClasseImpostoImportCsvBLL : AnalisaTributacaoTemplate
    {
        /// <summary>
        /// Split lines of the loaded file, built lazily by the Select in importProdutoDataTable;
        /// verificaCabecalho may replace it with a header-skipping sequence.
        /// </summary>
        public static IEnumerable<string[]> allLines = new List<string[]>();
        /// <summary>
        /// Count taken before any header row is skipped, so it includes that row.
        /// </summary>
        public static int totalLinhas = 0;
        /// <summary>
        /// Generated column names coluna0..colunaN-1, rebuilt by each importProdutoDataTable call
        /// and read by importProdutoGridAddColuna.
        /// </summary>
        public static List<string> header = new List<string>();
        static ItemCombobox itemCombo = new ItemCombobox();
        /// <summary>
        /// Points at the caller's erros list once an import starts, so every message added here
        /// shows up in the caller's list.
        /// </summary>
        static List<string> errosRef = new List<string>();
        /// <summary>
        /// Reset for each line; becomes true at the first imported value that differs from the
        /// product's stored data, and only then is the line grouped.
        /// </summary>
        static bool produtoAlterado = false;
        /// <summary>
        /// Accumulates the groups built from changed lines; its grupos list is replaced at the
        /// start of each import.
        /// </summary>
        static TributosResponseV30 tributosResponse = new TributosResponseV30();
        /// <summary>
        /// Products found for the file's codes, each with its own cloned ClasseImposto and CEST
        /// objects.
        /// </summary>
        static List<Produto> listProdutos = new List<Produto>();
        /// <summary>
        /// Codes read from the file, sent to ProdutoBLL in a single batch lookup.
        /// </summary>
        static List<string> listCodigoProdutos = new List<string>();
        /// <summary>
        /// Field names chosen by the user, matched by position with the column names in colunas.
        /// </summary>
        public static List<string> campos = new List<string>();
        /// <summary>
        /// Column names paired by position with campos; getIndexCampo turns each into a line index.
        /// </summary>
        public static List<string> colunas = new List<string>();
        /// <summary>
        /// Must hold exactly one character before importProdutoDataTable runs, because it is passed
        /// to char.Parse.
        /// </summary>
        public static string caracterSeparadorCampos = string.Empty;

        /// <summary>
        /// States chosen on screen; each new group gets one UF entry per state.
        /// </summary>
        private static List<string> listUfs;
        private static Operacao operacao;
        private static Filial filial;

        /// <summary>
        /// Runs the whole import: required-field checks, product loading, per-line comparison and
        /// grouping, then group evaluation. Errors that happen inside a line or a group are added
        /// to erros and the loop goes on; errors before the loop abort the import. status is
        /// rewritten at each stage, and progress gets 1 at the start and 10 after each line and
        /// each group. It reports 100 only when no error was collected.
        /// </summary>
        public static void importClasseImpostoTransaction(IProgress<int> progress, ref string status, ref List<string> erros, ImportTxtClasseImpostoConfig configTela, List<string> camposSelecionados, List<string> colunasSelecionadas)
        {

            listUfs = configTela.getEstadosSelecionados;
            operacao = configTela.Operacao;
            filial = configTela.Filial;
            // Storing the reference, not a copy, is what lets errors added anywhere in this class
            // reach the caller.
            errosRef = erros;
            campos = camposSelecionados;
            colunas = colunasSelecionadas;

            // Each index is the position in a split line of the column mapped to that field, or -1
            // when the field was not mapped; every block below checks for -1 and for the line
            // length before reading.
            int
                indexCodigoPrincipal = getIndexCampo(ClasseImpostoImportCampos.CodigoPrincipal.toStringDescription()),
                indexBeneficio = getIndexCampo(ClasseImpostoImportCampos.Beneficio.toStringDescription()),
                indexNcm = getIndexCampo(ClasseImpostoImportCampos.Ncm.toStringDescription()),
                indexCest = getIndexCampo(ClasseImpostoImportCampos.Cest.toStringDescription()),
                indexCfop = getIndexCampo(ClasseImpostoImportCampos.Cfop.toStringDescription()),
                indexCProdAnp = getIndexCampo(ClasseImpostoImportCampos.CProdAnp.toStringDescription()),
                indexPisConfinsTipo = getIndexCampo(ClasseImpostoImportCampos.PisCst.toStringDescription()),
                indexPisPerc = getIndexCampo(ClasseImpostoImportCampos.PisPerc.toStringDescription()),
                indexIcmsPercSt = getIndexCampo(ClasseImpostoImportCampos.IcmsPercSt.toStringDescription()),
                indexCofinsPerc = getIndexCampo(ClasseImpostoImportCampos.CofinsPerc.toStringDescription()),
                indexIcmsCst = getIndexCampo(ClasseImpostoImportCampos.IcmsCst.toStringDescription()),
                indexIcmsPerc = getIndexCampo(ClasseImpostoImportCampos.IcmsPerc.toStringDescription()),
                indexFcpPerc = getIndexCampo(ClasseImpostoImportCampos.FcpPerc.toStringDescription()),
                indexRedBcIcms = getIndexCampo(ClasseImpostoImportCampos.IcmsPercRed.toStringDescription()),
                indexRedBcIcmsSt = getIndexCampo(ClasseImpostoImportCampos.IcmsPercRedSt.toStringDescription()),
                indexMva = getIndexCampo(ClasseImpostoImportCampos.Mva.toStringDescription()),
                indexIpiPerc = getIndexCampo(ClasseImpostoImportCampos.IpiPerc.toStringDescription()),
                indexIpiCst = getIndexCampo(ClasseImpostoImportCampos.IpiCst.toStringDescription()),
                indexCodenq = getIndexCampo(ClasseImpostoImportCampos.Codenq.toStringDescription()),
                indexMotDesICMS = getIndexCampo(ClasseImpostoImportCampos.Desoneracao.toStringDescription()),
                indexpIcmsDeson = getIndexCampo(ClasseImpostoImportCampos.PercIcmsDeson.toStringDescription()),
                indexPercDiferido = getIndexCampo(ClasseImpostoImportCampos.IcmsPercDiferido.toStringDescription()),
                indexcIbsCbs = getIndexCampo(ClasseImpostoImportCampos.cClassTribIbsCbs.toStringDescription()),
                indexSitTribIbsCbs = getIndexCampo(ClasseImpostoImportCampos.CstIbsCbs.toStringDescription()),
                indexPIbsUf = getIndexCampo(ClasseImpostoImportCampos.pIbsUf.toStringDescription()),
                indexPIbsMun = getIndexCampo(ClasseImpostoImportCampos.pIbsMun.toStringDescription()),
                indexReducao = getIndexCampo(ClasseImpostoImportCampos.pRedAliqIbsUf.toStringDescription()),
                indexPCbs = getIndexCampo(ClasseImpostoImportCampos.pCbs.toStringDescription()),
                indexPredAliqCbs = getIndexCampo(ClasseImpostoImportCampos.pRedAliqCbs.toStringDescription());
            // Counts data lines from 1, after any header row has been skipped, and labels error
            // messages.
            int numeroLinha = 1;

            // Because totalLinhas includes a skipped header, a file with one header and 10 data
            // lines shows "Processando linha 1 de 11".
            status = "Processando...";
            progress.Report(1);
            // Must run before buscarProdutosExistentes so that a header cell is not looked up as a
            // product code; it throws on an empty file because it calls First.
            verificaCabecalho();
            // Missing code, ICMS CST or PIS/COFINS mapping aborts here, before any line is read
            // with a -1 index.
            principaisCamposIsChecked(indexCodigoPrincipal, indexIcmsCst, indexPisConfinsTipo);
            // Loads all products in one batch so the loop below only searches in memory.
            buscarProdutosExistentes(indexCodigoPrincipal);
            tributosResponse.grupos = new List<GrupoResponseV30>();

            // Any exception in a line, including a short line that lacks the code column, is
            // caught and logged with that line's number.
            foreach (string[] line in allLines)
            {
                try
                {
                    status = $"{"Processando linha"} {numeroLinha} {"de"} {totalLinhas}.";
                    produtoAlterado = false;
                    // Exact, case-sensitive match on Codigo; when nothing matches, the empty
                    // Produto has no Ide and the line is rejected below.
                    Produto produto = listProdutos.FirstOrDefault(i => i.Codigo.Equals(line[indexCodigoPrincipal])) ?? new Produto();
                    if (produto.Ide.isNotEmpty())
                    {

                        // Starts an empty group for this line; addOrSetGrupoResponse either keeps
                        // it as a new group or only uses it for comparison.
                        var grupoResponse = new GrupoResponseV30();
                        if (indexNcm.isGreaterThanEqualToZero() && line.Length > indexNcm)
                        {
                            grupoResponse.ncm = line[indexNcm].formatMaxLenght(10);
                            // Each later check is skipped once a difference is found, but every
                            // value is still copied into the group so the group is complete.
                            if (!produtoAlterado) produtoAlterado = !produto.NCM.equalsIgnoreCaseAccents(grupoResponse.ncm);
                        }
                        if (indexCest.isGreaterThanEqualToZero() && line.Length > indexCest && line[indexCest].isNotEmpty())
                        {
                            grupoResponse.cest = line[indexCest].formatMaxLenght(10);
                            // A product with no CEST always counts as changed when the line brings
                            // a CEST.
                            if (!produtoAlterado) produtoAlterado = produto.CEST.isEmpty() || !produto.CEST__Codigo.equalsIgnoreCaseAccents(grupoResponse.cest);
                        }
                        if (indexCProdAnp.isGreaterThanEqualToZero() && line.Length > indexCProdAnp && line[indexCProdAnp].isNotEmpty())
                        {
                            grupoResponse.codANP = line[indexCProdAnp].formatMaxLenght(9);
                            if (!produtoAlterado) produtoAlterado = produto.CProdANP.isEmpty() || !produto.CProdANP.equalsIgnoreCaseAccents(grupoResponse.codANP);
                        }

                        // Only the tax row for the selected operation is compared; with no row, a
                        // blank ClasseImpostoOperacao is used and the stored values are its
                        // defaults.
                        ClasseImpostoOperacao classeImpostoOperacao = produto.ClasseImposto.Operacoes.Where(i => i.Operacao__Codigo.Equals(operacao.Codigo)).FirstOrDefault() ?? new ClasseImpostoOperacao();
                        if (indexPisPerc.isGreaterThanEqualToZero() && !(line.Length <= indexPisPerc))
                        {
                            grupoResponse.piscofins.aliqPIS = line[indexPisPerc].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.PisPerc.Equals(grupoResponse.piscofins.aliqPIS);
                        }
                        if (indexCofinsPerc.isGreaterThanEqualToZero() && !(line.Length <= indexCofinsPerc))
                        {
                            grupoResponse.piscofins.aliqCOFINS = line[indexCofinsPerc].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.CofinsPerc.Equals(grupoResponse.piscofins.aliqCOFINS);
                        }
                        if (indexPisConfinsTipo.isGreaterThanEqualToZero() && !(line.Length <= indexPisConfinsTipo))
                        {
                            // Single-character codes get a leading zero, so "1" becomes "01";
                            // longer values go through formatMaxLenght(2). The same code is used
                            // for entry and exit.
                            grupoResponse.piscofins.cstSai = grupoResponse.piscofins.cstEnt = line[indexPisConfinsTipo].Count().Equals(1) ? "0" + line[indexPisConfinsTipo] : line[indexPisConfinsTipo].formatMaxLenght(2);
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.PisCofinsTipo.Equals(grupoResponse.piscofins.cstSai);
                        }
                        if (indexIpiPerc.isGreaterThanEqualToZero() && !(line.Length <= indexIpiPerc))
                        {
                            grupoResponse.ipi.aliqIPI = line[indexIpiPerc].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IpiPerc.Equals(grupoResponse.ipi.aliqIPI);
                        }
                        if (indexIpiCst.isGreaterThanEqualToZero() && !(line.Length <= indexIpiCst))
                        {
                            grupoResponse.ipi.cstSai = grupoResponse.ipi.cstEnt = line[indexIpiCst].Count().Equals(1) ? "0" + line[indexIpiCst] : line[indexIpiCst].formatMaxLenght(2);
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IpiCst.Equals(grupoResponse.ipi.cstSai);
                        }
                        if (indexCodenq.isGreaterThanEqualToZero() && !(line.Length <= indexCodenq))
                        {
                            // An empty cell becomes "0", and so does a missing column through the
                            // else branch; the comparison converts the text with toInt.
                            grupoResponse.ipi.codenq = line[indexCodenq].isNotEmpty() ? line[indexCodenq].formatMaxLenght(3) : "0";
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.CodEnq.Equals(grupoResponse.ipi.codenq.toInt());
                        }
                        else grupoResponse.ipi.codenq = "0";

                        RegraResponseV30 regraResponse = new RegraResponseV30();
                        UfResponseV30 ufResponse = new UfResponseV30();
                        CaracTribResponseV30 caracTribResponse = new CaracTribResponseV30();

                        if (indexIcmsCst.isGreaterThanEqualToZero() && !(line.Length <= indexIcmsCst))
                        {
                            // A lone "0" becomes "00"; otherwise the value goes through
                            // formatMaxLenght(3). cst and csosn always hold the same text.
                            caracTribResponse.csosn = caracTribResponse.cst = line[indexIcmsCst].Equals("0") ? "00" : line[indexIcmsCst].formatMaxLenght(3);
                            // Simples-regime branches replace that result with the raw cell
                            // through formatMaxLenght(4), so a "0" cell stays "0".
                            if(filial.isRegimeSimples())
                            {
                                caracTribResponse.csosn = caracTribResponse.cst = line[indexIcmsCst].formatMaxLenght(4);
                            }
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsCst.Equals(caracTribResponse.cst);
                        }
                        if (indexFcpPerc.isGreaterThanEqualToZero() && !(line.Length <= indexFcpPerc))
                        {
                            caracTribResponse.fcp = line[indexFcpPerc].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.FcpPerc.Equals(caracTribResponse.fcp);
                        }
                        if (indexIcmsPerc.isGreaterThanEqualToZero() && !(line.Length <= indexIcmsPerc))
                        {
                            caracTribResponse.aliqIcmsInterna = line[indexIcmsPerc].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsPerc.Equals(caracTribResponse.aliqIcmsInterna);
                        }
                        if (indexIcmsPercSt.isGreaterThanEqualToZero() && !(line.Length <= indexIcmsPercSt))
                        {
                            caracTribResponse.aliqIcmsSt = line[indexIcmsPercSt].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsPercSt.Equals(caracTribResponse.aliqIcmsSt);
                        }

                        if (indexRedBcIcms.isGreaterThanEqualToZero() && !(line.Length <= indexRedBcIcms))
                        {
                            caracTribResponse.reducaoBcIcms = line[indexRedBcIcms].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsPercRedBc.Equals(caracTribResponse.reducaoBcIcms);
                        }
                        if (indexRedBcIcmsSt.isGreaterThanEqualToZero() && !(line.Length <= indexRedBcIcmsSt))
                        {
                            caracTribResponse.reducaoBcIcmsSt = line[indexRedBcIcmsSt].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsPercRedBcSt.Equals(caracTribResponse.reducaoBcIcmsSt);
                        }
                        if (indexMva.isGreaterThanEqualToZero() && !(line.Length <= indexMva))
                        {
                            caracTribResponse.iva = line[indexMva].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsBcstMva.Equals(caracTribResponse.iva);
                        }
                        if (indexPercDiferido.isGreaterThanEqualToZero() && !(line.Length <= indexPercDiferido))
                        {
                            caracTribResponse.pDifer = line[indexPercDiferido].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsPercDiferido.Equals(caracTribResponse.pDifer);
                        }
                        if (indexMotDesICMS.isGreaterThanEqualToZero() && !(line.Length <= indexMotDesICMS))
                        {
                            caracTribResponse.motDesICMS = line[indexMotDesICMS];
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.MotivoDesonerado.Equals(caracTribResponse.motDesICMS.toInt());
                        }
                        if (indexpIcmsDeson.isGreaterThanEqualToZero() && !(line.Length <= indexpIcmsDeson))
                        {
                            caracTribResponse.pICMSDeson = line[indexpIcmsDeson].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.IcmsPercDeson.Equals((decimal)caracTribResponse.pICMSDeson.toInt());
                        }
                        if (indexcIbsCbs.isGreaterThanEqualToZero() && !(line.Length <= indexcIbsCbs))
                        {
                            grupoResponse.cbs.cClassTrib = line[indexcIbsCbs].formatMaxLenght(6);
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.cClassTribIbsCbs.Equals(grupoResponse.cbs.cClassTrib);
                        }
                        // One column supplies the CST for both CBS and IBS; both comparisons use
                        // the same stored CstIbsCbs.
                        if (indexSitTribIbsCbs.isGreaterThanEqualToZero() && !(line.Length <= indexSitTribIbsCbs))
                        {
                            grupoResponse.cbs.cst = line[indexSitTribIbsCbs].formatMaxLenght(3);
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.CstIbsCbs.Equals(grupoResponse.cbs.cst);

                            caracTribResponse.ibs.cst = line[indexSitTribIbsCbs].formatMaxLenght(3);
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.CstIbsCbs.Equals(caracTribResponse.ibs.cst);
                        }
                        if (indexPIbsUf.isGreaterThanEqualToZero() && !(line.Length <= indexPIbsUf))
                        {
                            caracTribResponse.ibs.ibsUF = line[indexPIbsUf].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.pIbsUf.Equals(caracTribResponse.ibs.ibsUF);
                        }
                        if (indexPIbsMun.isGreaterThanEqualToZero() && !(line.Length <= indexPIbsMun))
                        {
                            caracTribResponse.ibs.ibsMun = line[indexPIbsMun].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.pIbsMun.Equals(caracTribResponse.ibs.ibsMun);
                        }
                        if (indexReducao.isGreaterThanEqualToZero() && !(line.Length <= indexReducao))
                        {
                            caracTribResponse.ibs.reducaoaliqIBS = line[indexReducao].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.pRedAliqIbsUf.Equals(caracTribResponse.ibs.reducaoaliqIBS);
                        }
                        if (indexPCbs.isGreaterThanEqualToZero() && !(line.Length <= indexPCbs))
                        {
                            grupoResponse.cbs.aliquota = line[indexPCbs].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.pCbs.Equals(grupoResponse.cbs.aliquota);
                        }
                        if (indexPredAliqCbs.isGreaterThanEqualToZero() && !(line.Length <= indexPredAliqCbs))
                        {
                            grupoResponse.cbs.reducao = line[indexPredAliqCbs].toDecimal();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.pRedAliqCbs.Equals(grupoResponse.cbs.reducao);
                        }

                        // The CFOP is converted with toInt and compared with the operation's
                        // Cfop__Codigo.
                        if (indexCfop.isGreaterThanEqualToZero() && !(line.Length <= indexCfop))
                        {
                            caracTribResponse.cfop = line[indexCfop].toInt();
                            if (!produtoAlterado) produtoAlterado = !classeImpostoOperacao.Cfop__Codigo.Equals(caracTribResponse.cfop);
                        }
                        if (indexBeneficio.isGreaterThanEqualToZero() && !(line.Length <= indexBeneficio))
                        {
                            caracTribResponse.codBenef = line[indexBeneficio].formatMaxLenght(10);
                            // The benefit code is compared with the product's Beneficio_UF, not
                            // with the operation row.
                            if (!produtoAlterado) produtoAlterado = !produto.Beneficio_UF.Equals(caracTribResponse.codBenef);
                        }

                        // Runs before the change test, so an invalid tax combination rejects the
                        // line even when nothing in it changed.
                        validPrincipaisImpostos(grupoResponse, caracTribResponse);

                        // Unchanged products are dropped here and never reach the evaluation step.
                        if (produtoAlterado) addOrSetGrupoResponse(grupoResponse, caracTribResponse, line[indexCodigoPrincipal]);
                    }
                    else throw new ExceptionFP("Não foi possível identificar o produto selecionado.");
                }
                catch (Exception e)
                {
                    // The message carries the data-line number, so the rest of the file is still
                    // processed.
                    errosRef.Add($"Linha {numeroLinha}: {e.getExceptionMessage()}");
                }
                // Reports 10 for each line; what that value means is up to the progress handler.
                progress.Report(10);
                numeroLinha++;
            }

            // Runs even when some lines failed, so valid groups are still evaluated.
            createClasseImpostoByGrupoResponse(progress, ref status);

            // Line errors and group errors share errosRef, so either kind gives the error status.
            if (errosRef.Any()) status = "Erro na importação dos dados.";
            else
            {
                status = "Importação concluída.";
                progress.Report(100);
            }
        }

        /// <summary>
        /// Treats the first row as a header when any cell matches the principal-code field name or
        /// contains "cod" after accents are removed and the text is lowercased, and then drops
        /// exactly that one row.
        /// </summary>
        private static void verificaCabecalho()
        {
            foreach (var prop in allLines.First())
            {
                if (prop.equalsIgnoreCaseAccents(ClasseImpostoImportCampos.CodigoPrincipal.toStringDescription()) || prop.removeAcentuacao().ToLower().Contains("cod"))
                {
                    // Skip is lazy, so allLines now skips the first row on every later
                    // enumeration, including the one in buscarProdutosExistentes.
                    allLines = allLines.Skip(1);
                    break;
                }

            }
        }

        /// <summary>
        /// Lines too short to hold the code column are left out of the lookup; they still fail
        /// later inside the per-line try.
        /// </summary>
        private static void buscarProdutosExistentes(int indexCodigoPrincipal)
        {
            foreach (var line in allLines.Where(i => i.Length > indexCodigoPrincipal)) listCodigoProdutos.Add(line[indexCodigoPrincipal]);
            listProdutos = ProdutoBLL.listProdutosByCodigos(listCodigoProdutos);
            // With no product found, the CEST and tax-class loading is skipped, and every line
            // then fails as an unknown product.
            if (listProdutos.Any()) GroupAndFillProdutos();
        }

        /// <summary>
        /// Collects distinct CEST and tax-class Ides so each kind is fetched in one query instead
        /// of once per product.
        /// </summary>
        private static void GroupAndFillProdutos()
        {
            List<Guid> listIdeCest = new List<Guid>();
            List<Guid> listIdeClasseImposto = new List<Guid>();
            foreach (Produto produto in listProdutos)
            {
                // Linear Any checks keep the lists duplicate-free; many products sharing one class
                // add a single Ide.
                if (!listIdeClasseImposto.Any(i => i.Equals(produto.ClasseImposto__Ide))) listIdeClasseImposto.Add(produto.ClasseImposto__Ide);
                if (!listIdeCest.Any(i => i.Equals(produto.CEST))) listIdeCest.Add(produto.CEST);
            };

            List<Cest> listCest = CestBLL.listByIde(listIdeCest);
            List<ClasseImposto> listClasseImposto = ClasseImpostoBLL.listClasseImpostoByIdes(listIdeClasseImposto);

            fillProdutosAgrupados(listCest, listClasseImposto);
        }

        /// <summary>
        /// Attaches the loaded tax class and CEST to each product, using a blank object when the
        /// Ide was not found.
        /// </summary>
        private static void fillProdutosAgrupados(List<Cest> listCest, List<ClasseImposto> listClasseImposto)
        {
            foreach (Produto produto in listProdutos)
            {
                // Deep cloning gives each product its own object graph, so products that share a
                // ClasseImposto do not share changes made to one of them.
                produto.ClasseImposto = DeepCopyByExpressionTrees.deepCloneByExpressionTree(listClasseImposto.FirstOrDefault(i => i.Ide.Equals(produto.ClasseImposto__Ide)), null) ?? new ClasseImposto();
                produto.CESTobj = DeepCopyByExpressionTrees.deepCloneByExpressionTree(listCest.FirstOrDefault(i => i.Ide.Equals(produto.CEST)), null) ?? new Cest();
            }
        }

        /// <summary>
        /// Hands each accumulated group to the inherited template. A failing group logs one message
        /// per product code in it and does not stop the remaining groups.
        /// </summary>
        private static void createClasseImpostoByGrupoResponse(IProgress<int> progress, ref string status)
        {
            int i = 0;
            // Sets the template's static product list and states, which the evaluation reads
            // instead of taking them as arguments.
            AnalisaTributacaoTemplate.produtos = listProdutos;
            AnalisaTributacaoTemplate.Ufs = listUfs;
            // An instance is needed only because the evaluation method and the overrides are
            // instance members of the template.
            ClasseImpostoImportCsvBLL classeImpostoImportCsvBLL = new ClasseImpostoImportCsvBLL();
            foreach (var grupoResponse in tributosResponse.grupos)
            {
                try
                {
                    status = $"{"Importando classe de imposto"} {i += 1} {"de"} {tributosResponse.grupos.Count()}.";
                    var tempTributoResponse = new TributosResponseV30();
                    // The selected operation fills only the side that matches its direction; the
                    // other side gets a blank Operacao.
                    var operacaoEntrada = operacao.isEntrada() ? operacao : new Operacao();
                    var operacaoSaida = operacao.isSaida() ? operacao : new Operacao();
                    // Each group gets a fresh TributosResponseV30 for the evaluation's output, so
                    // results from earlier groups are not carried into it.
                    classeImpostoImportCsvBLL.evalGroupReponse30WithInputModelTransaction(grupoResponse, tempTributoResponse, operacaoEntrada, operacaoSaida);
                    progress.Report(10);
                }
                catch (Exception e)
                {
                    foreach (var codProd in grupoResponse.prodCodInterno)
                    {
                        errosRef.Add($"{"Código produto"} {codProd}: {e.getExceptionMessage()}");
                    }
                }
            }
        }

        /// <summary>
        /// Template hook that finds a product by Codigo, the same key stored in each group's
        /// prodCodInterno.
        /// </summary>
        protected override Produto getProdutoInGrupoResponse(List<Produto> produtos, string codProduto) => produtos.FirstOrDefault(i => i.Codigo.Equals(codProduto));

        /// <summary>
        /// Template hook that routes a not-found product into the shared error list.
        /// </summary>
        protected override void insertLogErroProduto(string codProduto) => errosRef.Add($"{"Código"} {codProduto}: {"Não foi possível identificar o produto selecionado."}");

        /// <summary>
        /// Adds the code to an existing group with identical values; otherwise turns the template
        /// into a new group with one rule that has one UF entry per selected state.
        /// </summary>
        private static void addOrSetGrupoResponse(GrupoResponseV30 grupoResponseTemplate, CaracTribResponseV30 caracTribResponseTemplate, string codProduto)
        {
            var tempGrupo = getAnyGrupoReponse(grupoResponseTemplate, caracTribResponseTemplate, codProduto);
            // getAnyGrupoReponse returns a new group with no codes when nothing matches, so a
            // non-empty code list means a match was found.
            if (tempGrupo.prodCodInterno.isNotEmpty())
            {
                tempGrupo.prodCodInterno.Add(codProduto);
            }
            else
            {
                grupoResponseTemplate.prodCodInterno.Add(codProduto);
                // For example, with states SP and MG, regras[0].ufs ends up with two entries that
                // share the same tax values.
                foreach (var uf in listUfs)
                {
                    // Only the first pass creates the single rule; every state is added to
                    // regras[0].
                    if (grupoResponseTemplate.regras.isEmpty()) grupoResponseTemplate.regras.Add(new RegraResponseV30());
                    var ufResponse = new UfResponseV30();
                    ufResponse.uf = uf;
                    // Each state gets its own clone, so later changes to one state's values do not
                    // show in another.
                    ufResponse.cfop.caracTrib.Add(DeepCopyByExpressionTrees.deepCloneByExpressionTree(caracTribResponseTemplate, null));
                    grupoResponseTemplate.regras[0].ufs.Add(ufResponse);
                }
                tributosResponse.grupos.Add(grupoResponseTemplate);
            }
        }

        /// <summary>
        /// Linear search over existing groups by full value equality, so n changed lines cost up to
        /// n comparisons each.
        /// </summary>
        private static GrupoResponseV30 getAnyGrupoReponse(GrupoResponseV30 grupoResponseTemplate, CaracTribResponseV30 caracTribResponseTemplate, string codProduto)
        {
            foreach (var grupo in tributosResponse.grupos)
            {
                // Only the first UF of the first rule is checked; addOrSetGrupoResponse gives
                // every UF identical values, so it stands for the whole group.
                RegraResponseV30 regraTemp = grupo.regras.FirstOrDefault() ?? new RegraResponseV30();
                CaracTribResponseV30 carTribTemp = regraTemp.ufs.FirstOrDefault().cfop.getCaracTrib();
                // String fields use case-sensitive Equals; a difference in any field listed here
                // sends the product to a separate group.
                if
                (
                    grupo.ncm.Equals(grupoResponseTemplate.ncm) &&
                    grupo.cest.Equals(grupoResponseTemplate.cest) &&
                    grupo.codANP.Equals(grupoResponseTemplate.codANP) &&
                    grupo.piscofins.cstSai.Equals(grupoResponseTemplate.piscofins.cstSai) &&
                    grupo.piscofins.aliqPIS.Equals(grupoResponseTemplate.piscofins.aliqPIS) &&
                    grupo.piscofins.aliqCOFINS.Equals(grupoResponseTemplate.piscofins.aliqCOFINS) &&
                    grupo.ipi.cstSai.Equals(grupoResponseTemplate.ipi.cstSai) &&
                    grupo.ipi.aliqIPI.Equals(grupoResponseTemplate.ipi.aliqIPI) &&
                    grupo.ipi.codenq.Equals(grupoResponseTemplate.ipi.codenq) &&
                    grupo.cbs.cClassTrib.Equals(grupoResponseTemplate.cbs.cClassTrib) &&
                    grupo.cbs.cst.Equals(grupoResponseTemplate.cbs.cst) &&
                    grupo.cbs.aliquota.Equals(grupoResponseTemplate.cbs.aliquota) &&
                    grupo.cbs.reducao.Equals(grupoResponseTemplate.cbs.reducao) &&
                    carTribTemp.ibs.cst.Equals(caracTribResponseTemplate.ibs.cst) &&
                    carTribTemp.ibs.ibsUF.Equals(caracTribResponseTemplate.ibs.ibsUF) &&
                    carTribTemp.ibs.ibsMun.Equals(caracTribResponseTemplate.ibs.ibsMun) &&
                    carTribTemp.ibs.reducaoaliqIBS.Equals(caracTribResponseTemplate.ibs.reducaoaliqIBS) &&
                    carTribTemp.cst.Equals(caracTribResponseTemplate.cst) &&
                    carTribTemp.fcp.Equals(caracTribResponseTemplate.fcp) &&
                    carTribTemp.aliqIcmsInterna.Equals(caracTribResponseTemplate.aliqIcmsInterna) &&
                    carTribTemp.reducaoBcIcms.Equals(caracTribResponseTemplate.reducaoBcIcms) &&
                    carTribTemp.reducaoBcIcmsSt.Equals(caracTribResponseTemplate.reducaoBcIcmsSt) &&
                    carTribTemp.cfop.Equals(caracTribResponseTemplate.cfop) &&
                    carTribTemp.motDesICMS.Equals(caracTribResponseTemplate.motDesICMS) &&
                    carTribTemp.pICMSDeson.Equals(caracTribResponseTemplate.pICMSDeson) &&
                    carTribTemp.codBenef.Equals(caracTribResponseTemplate.codBenef) &&
                    carTribTemp.aliqIcmsSt.Equals(caracTribResponseTemplate.aliqIcmsSt) &&
                    carTribTemp.iva.Equals(caracTribResponseTemplate.iva) &&
                    carTribTemp.pDifer.Equals(caracTribResponseTemplate.pDifer)
                )
                {
                    return grupo;
                }
            }
            // A new empty group acts as the "no match" result; callers test its prodCodInterno and
            // do not test for null.
            return new GrupoResponseV30();
        }

        /// <summary>
        /// Ensures the three columns read by every line are mapped; the messages are shown to the
        /// user through ExceptionFP.
        /// </summary>
        private static void principaisCamposIsChecked(int indexCodigoPrincipal, int indexIcmsCst, int indexPisConfinsTipo)
        {
            if (indexCodigoPrincipal.isLessThanZero()) throw new ExceptionFP("É Necessário selecionar o campo código principal para importação");
            if (indexIcmsCst.isLessThanZero()) throw new ExceptionFP("Escolha uma tributação para o ICMS ou ISS");
            if (indexPisConfinsTipo.isLessThanZero()) throw new ExceptionFP("Escolha uma tributação para o PIS/COFINS");
        }

        /// <summary>
        /// Builds a throwaway operation row with only FCP, ICMS CST, PIS/COFINS type and ISS CST 0
        /// so the shared validation rules can be reused; any exception it raises goes to the
        /// per-line catch.
        /// </summary>
        private static void validPrincipaisImpostos(GrupoResponseV30 grupoResponseTemplate, CaracTribResponseV30 caracTribResponseTemplate)
        {
            var classeImpostoOperacao = new ClasseImpostoOperacao();
            classeImpostoOperacao.FcpPerc = caracTribResponseTemplate.fcp;
            classeImpostoOperacao.IcmsCst = caracTribResponseTemplate.cst;
            classeImpostoOperacao.PisCofinsTipo = grupoResponseTemplate.piscofins.cstSai;
            classeImpostoOperacao.IssCst = 0;
            ClasseImpostoOperacaoBLL.isValidImpostos(classeImpostoOperacao);
        }

        /// <summary>
        /// Loads the file, builds the generated headers and returns every row, header row included,
        /// as a DataTable for the mapping grid. It needs caracterSeparadorCampos to be set first.
        /// </summary>
        public static DataTable importProdutoDataTable(string caminhoArquivo)
        {
            Tool.validImportManual(caminhoArquivo);
            var tabela = new DataTable();
            // The split is deferred, so Count, First and Any below each enumerate the projection
            // again.
            allLines = Tool.downloadCsvOrCarregaArquivo(string.Empty, caminhoArquivo).Select(i => i.Split(char.Parse(caracterSeparadorCampos)));
            // Also counts a header row, because header detection happens only later, in the
            // import.
            totalLinhas = allLines.Count();
            header.Clear();
            // Column count comes from the first line alone; First throws on an empty file.
            for (var index = 0; index < allLines.First().Count(); index++)
            {
                DataColumn column = new DataColumn();
                column.ColumnName = $"coluna{index}";
                tabela.Columns.Add(column);
                header.Add(column.ColumnName);
            }
            int totalColunasPrimeiraLinha = allLines.First().Count();
            if (allLines.Any(i => i.Count() > totalColunasPrimeiraLinha)) throw new ExceptionFP($"Arquivo contêm inconsistências nas colunas, verifique a linha: {allLines.ToList().FindIndex(i => i.Count() > totalColunasPrimeiraLinha) + 1}");
            foreach (string[] item in allLines)
            {
                var row = tabela.NewRow();
                // A shorter line fills only its leading columns of the row.
                row.ItemArray = item;
                tabela.Rows.Add(row);
            }
            return tabela;
        }

        /// <summary>
        /// Builds the header template for each grid column: a ComboBoxEdit 110 units wide listing
        /// the import fields, which the user uses to pick the field for that column.
        /// </summary>
        public static DataTemplate importClasseImpostoGridHeaderConfig()
        {
            Binding bindingItemsSource = new Binding();
            bindingItemsSource.Source = importClasseImpostoPopularComboBox();
            FrameworkElementFactory faComboBox = new FrameworkElementFactory(typeof(ComboBoxEdit));
            faComboBox.SetValue(FrameworkElement.WidthProperty, (double)110);
            faComboBox.SetBinding(LookUpEditBase.ItemsSourceProperty, bindingItemsSource);
            // Shows the field description while the selected value is the enum's number as text.
            faComboBox.SetValue(LookUpEditBase.DisplayMemberProperty, "Text");
            faComboBox.SetValue(LookUpEditBase.ValueMemberProperty, "Value");
            DataTemplate dataTemplate = new DataTemplate();
            dataTemplate.VisualTree = faComboBox;
            return dataTemplate;
        }

        /// <summary>
        /// Returns one entry per distinct enum value, sorted by description, with the numeric value
        /// as a string.
        /// </summary>
        public static List<ItemCombobox> importClasseImpostoPopularComboBox()
        {
            var listCombobox = new List<ItemCombobox>();
            // Each field once (Codigo is an alias of CodigoPrincipal).
            foreach (ClasseImpostoImportCampos item in Enum.GetValues(typeof(ClasseImpostoImportCampos)).Cast<ClasseImpostoImportCampos>().Distinct())
            {
                // Reuses the static field but creates a new instance each time, so every list
                // entry is a separate object.
                itemCombo = new ItemCombobox();
                itemCombo.Text = item.toStringDescription();
                itemCombo.Value = item.toInt().toString();
                listCombobox.Add(itemCombo);
            }
            return listCombobox.OrderBy(i => i.Text).ToList();
        }

        /// <summary>
        /// Stores the column-to-field mapping in a ClasseImpostoImportConfig and saves it, even
        /// when nothing was selected.
        /// </summary>
        public static void saveCamposSelecionados(List<string> colunasSelecionadas, List<string> camposSelecionados)
        {
            var entity = new ClasseImpostoImportConfig();
            if (colunasSelecionadas.Any())
            {
                foreach (string coluna in colunasSelecionadas)
                {
                    // FindIndex returns the first occurrence, so a column name listed twice takes
                    // the field from its first position.
                    int indexDataList = colunasSelecionadas.FindIndex(i => i.Equals(coluna));
                    string nomeCampo = camposSelecionados[indexDataList].ToString();
                    // A column is saved only when a config property's name matches it, ignoring
                    // case and accents; other columns are not stored.
                    foreach (var prop in entity.GetType().GetProperties())
                    {
                        if (coluna.equalsIgnoreCaseAccents(prop.Name)) prop.SetValue(entity, nomeCampo);
                    }
                }
            }
            ClasseImpostoConfigBLL.save(entity);
        }

        /// <summary>
        /// Throws when no fields are selected, and otherwise returns the line index of the column
        /// mapped to nomeCampo, or -1.
        /// </summary>
        public static int getIndexCampo(string nomeCampo)
        {
            int index = -1;
            if (campos.Any())
            {
                for (int i = 0; i < campos.Count; i++)
                {
                    // The column number comes from the column name through filterChar and toInt;
                    // colunas must have at least as many items as campos.
                    int codigoColuna = colunas[i].filterChar().toInt();
                    // No break, so if a field is mapped to two columns the last one wins.
                    if (campos[i].Equals(nomeCampo))
                        index = codigoColuna;
                }
                return index;
            }
            else throw new ExceptionFP("Selecione os campos antes de importar.");
        }

        /// <summary>
        /// Adds one grid column per generated header name, all sharing the field-picker header
        /// template. It must run after importProdutoDataTable has filled header.
        /// </summary>
        public static void importProdutoGridAddColuna(DevExpress.Xpf.Grid.GridControl grid, DataTemplate template)
        {
            foreach (string item in header)
            {
                var column = new DevExpress.Xpf.Grid.GridColumn
                {
                    FieldName = item,
                    Tag = item,
                    HeaderTemplate = template,
                    Width = (double)140
                };
                grid.Columns.Add(column);
            }
        }

        public static void setAndValidCaracter(DevExpress.Xpf.Bars.BarEditItem eiCaracterSeparadorCampos)
        {
            // Only a null value is rejected here; a value longer than one character fails later,
            // in char.Parse.
            if (eiCaracterSeparadorCampos.EditValue == null) throw new ExceptionFP("Informe o caracter usado para separar os campos.");
            caracterSeparadorCampos = eiCaracterSeparadorCampos.EditValue.toString();
        }

    }
}

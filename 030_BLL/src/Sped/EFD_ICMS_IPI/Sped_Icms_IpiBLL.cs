/*
 * Builds an EFD ICMS/IPI SPED text file from movements, products, financial accounts and payment
 * data. gerarSPED creates one SpedEFD, which every step shares. loadSped fills it block by block
 * through the Bloco*BLL loaders and reports progress to the worker. writeSped then streams the
 * blocks, in the same order, into a timestamped file in the given folder. Before block 9 is
 * loaded, ajustaRegistrosAnteriores prunes item lists and block 0 records that no other record
 * references, and recomputes the C, 0 and K line counts.
 */
using Entity;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Util;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    public class Sped_Icms_IpiBLL
    {
        /// <summary>
        /// Loading finishes before any file is opened, so an exception while loading leaves no
        /// output file behind. The worker must not be null, because loadSped reports progress
        /// through it.
        /// </summary>
        public static void gerarSPED(List<MovimentoSpedViewModel> listMovimentos, String caminho, DateRangeVr periodo, List<ProdutoSpedViewModel> listProdutos, DateTime dataInventario, int motivoInventario, List<Financeiro_Conta> contas, List<MovimentoFinanceiroSpedViewModel> formasPagamentos, BackgroundWorker worker, bool gerarBlocoK, bool gerarInventario)
        {
            try
            {
                SpedEFD sped = new SpedEFD();
                loadSped(listMovimentos, sped, periodo, listProdutos, dataInventario, motivoInventario, contas, formasPagamentos, worker, gerarBlocoK, gerarInventario);
                writeSped(caminho, sped);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region LOAD
        /// <summary>
        /// Loaders run in file order (0, B, C, D, E, G, H, K, 1), followed by the pruning pass and
        /// then block 9. Every progress report passes the same value, 10, not a running total.
        /// </summary>
        private static void loadSped(List<MovimentoSpedViewModel> listMovimentos, SpedEFD sped, DateRangeVr periodo, List<ProdutoSpedViewModel> listProdutos, DateTime dataInventario, int motivoInventario, List<Financeiro_Conta> contas, List<MovimentoFinanceiroSpedViewModel> formasPagamentos, BackgroundWorker worker, bool gerarBlocoK, bool gerarInventario)
        {
            try
            {
                Bloco0BLL.loadBloco0(sped, periodo, listMovimentos, contas, listProdutos, formasPagamentos);
                worker.ReportProgress(10);

                BlocoBBLL.loadBlocoB(sped);
                worker.ReportProgress(10);

                BlocoCBLL.loadBlocoC(sped, periodo, listMovimentos);
                worker.ReportProgress(10);

                BlocoDBLL.loadBlocoD(sped, contas);
                worker.ReportProgress(10);

                BlocoEBLL.loadBlocoE(sped, periodo, listMovimentos);
                worker.ReportProgress(10);

                BlocoGBLL.loadBlocoG(sped);
                worker.ReportProgress(10);

                // When gerarInventario is false, block H gets an empty product list, while the
                // inventory date and reason are still passed.
                BlocoHBLL.loadBlocoH(sped, dataInventario, motivoInventario, gerarInventario ? listProdutos : new List<ProdutoSpedViewModel>());
                worker.ReportProgress(10);

                // Block K always receives the full product list, and gerarBlocoK is handed through
                // for the loader to decide what to build.
                BlocoKBLL.loadBlocoK(sped, periodo, listMovimentos, listProdutos, gerarBlocoK);
                worker.ReportProgress(10);
                
                Bloco1BLL.loadBloco1(sped, listMovimentos, formasPagamentos);
                worker.ReportProgress(10);

                // Must follow every loader, because it reads references from C, D, H, K and the
                // 1600/1601 records. It must also precede block 9.
                ajustaRegistrosAnteriores(sped);
                worker.ReportProgress(10);

                Bloco9BLL.loadBloco9(sped);
                worker.ReportProgress(10);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region WRITE
        private static void writeSped(String caminho, SpedEFD sped)
        {
            try
            {
                Tool.createDirectory(caminho);

                // The yyMMddHHmmss stamp is twelve digits with one-second resolution, so two
                // generations into the same folder within one second produce the same name.
                var caminhoCompleto = caminho + "\\SPED_ICMS_IPI_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";

                // FileMode.Create truncates an existing file of that name instead of failing.
                using (var fileStream = new System.IO.FileStream(caminhoCompleto, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
                using (StreamWriter fs = new StreamWriter(fileStream, Encoding.Default))
                {

                Bloco0BLL.writeBloco0(fs, sped.Bloco0);
                BlocoBBLL.writeBlocoB(fs, sped.BlocoB);
                BlocoCBLL.writeBlocoC(fs, sped.BlocoC);
                BlocoDBLL.writeBlocoD(fs, sped.BlocoD);
                BlocoEBLL.writeBlocoE(fs, sped.BlocoE);
                BlocoGBLL.writeBlocoG(fs, sped.BlocoG);
                BlocoHBLL.writeBlocoH(fs, sped.BlocoH);
                BlocoKBLL.writeBlocoK(fs, sped.BlocoK);
                // Besides its own data, the block 1 writer receives the layout version taken from
                // record 0000.
                Bloco1BLL.writeBloco1(fs, sped.Bloco1, sped.Bloco0.b0000.COD_VER_002);
                Bloco9BLL.writeBloco9(fs, sped);

                fs.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #region AUXILIAR
        /// <summary>
        /// Steps are order dependent. Clearing C170 comes first because nature, product and unit
        /// pruning all read C170. Unit pruning reads the surviving 0200 records, so it must follow
        /// product pruning.
        /// </summary>
        private static void ajustaRegistrosAnteriores(SpedEFD sped)
        {
            try
            {
                // Reads the branch from the logged-in session, so a session must exist.
                Filial filial = Login.get.Filial;
                //REMOVER ITENS DAS NFCes E DAS NFes DE EMISSAO PROPRIA
                foreach (RegistroC100 registro in sped.BlocoC.C100)
                {
                    // Model 65 documents, and model 55 documents whose issuer indicator is 0, lose
                    // their item lists. Their products, units and natures then count as unused
                    // unless other records reference them.
                    if (registro.COD_MOD_005.Equals(65) || (registro.IND_EMIT_003.Equals(0) && registro.COD_MOD_005.Equals(55)))
                        registro.C170 = new List<RegistroC170>();
                }

                // Profile A drops C860 and profile B drops C800. Any other profile keeps both
                // lists.
                if (filial.Ind_Perfil.Equals(Filial.PERFIL_APRESENTACAO_SPED.A.toInt()))
                    sped.BlocoC.C860 = new List<RegistroC860>();
                else if (filial.Ind_Perfil.Equals(Filial.PERFIL_APRESENTACAO_SPED.B.toInt()))
                    sped.BlocoC.C800 = new List<RegistroC800>();

                //REMOVER NATUREZA OP SEM REFERENCIA
                var movs = sped.BlocoC.C100.SelectMany(i => i.C170.Select(j => j.COD_NAT_012.ToString()));
                // movs is a lazy query, re-evaluated for each 0400 entry. COD_NAT_012 is converted
                // to a string before it is compared with COD_NAT_002.
                sped.Bloco0.b0400.RemoveAll(i => !movs.Contains(i.COD_NAT_002));

                //REMOVER CLIENTE SEM REFERENCIA
                List<string> cli = new List<string>();
                cli.AddRange(sped.BlocoC.C100.Select(i => i.COD_PART_004));
                cli.AddRange(sped.BlocoD.D100.Select(i => i.COD_PART_004));
                cli.AddRange(sped.Bloco1.R1600.Select(i => i.COD_PART_002));
                cli.AddRange(sped.Bloco1.R1601.Select(i => i.COD_PART_IP_002));
                // Participants are kept if referenced by C100, D100, 1600 or 1601. Duplicate codes
                // in cli are harmless, since only Contains is used.
                sped.Bloco0.b0150.RemoveAll(i => !cli.Contains(i.COD_PART_002));

                //REMOVER PRODUTO SEM REFERENCIA
                List<string> produtosUtilizados = new List<string>();
                produtosUtilizados.AddRange(sped.BlocoC.C100.SelectMany(i => i.C170.Select(j => j.COD_ITEM_003)));
                produtosUtilizados.AddRange(sped.BlocoC.C800.SelectMany(i => i.C810.Select(j => j.COD_ITEM_003)));
                produtosUtilizados.AddRange(sped.BlocoC.C860.SelectMany(i => i.C870.Select(j => j.COD_ITEM_002)));
                produtosUtilizados.AddRange(sped.BlocoH.H005.SelectMany(i => i.H010.Select(j => j.COD_ITEM_002)));
                produtosUtilizados.AddRange(sped.BlocoK.K100.K200.Select(i => i.COD_ITEM_003));
                produtosUtilizados.AddRange(sped.BlocoK.K100.K230.SelectMany(i => i.K235.Select(j => j.COD_ITEM_003)));
                produtosUtilizados.AddRange(sped.BlocoK.K100.K230.Select(i => i.COD_ITEM_005));
                produtosUtilizados.AddRange(sped.BlocoK.K100.K290.SelectMany(i => i.K291.Select(j => j.COD_ITEM_002)));
                produtosUtilizados.AddRange(sped.BlocoK.K100.K290.SelectMany(i => i.K292.Select(j => j.COD_ITEM_002)));
                // The list includes K230 produced items, so a K230 item always keeps its 0200
                // record if one existed.
                sped.Bloco0.b0200.RemoveAll(i => !produtosUtilizados.Contains(i.COD_ITEM_002));
                List<string> produtosUtilizadosRegistro0200 = sped.Bloco0.b0200.Select(i => i.COD_ITEM_002).ToList();
                // A K230 row is removed only when its produced item never had a 0200 record. For
                // example, item "X" referenced only by K230 with no 0200 entry disappears here.
                sped.BlocoK.K100.K230.RemoveAll(i => !produtosUtilizadosRegistro0200.Contains(i.COD_ITEM_005));

                //REMOVER UNIDADE DE MEDIDA SEM REFERENCIA
                List<string> unidadesUtilizadas = new List<string>();
                // Units come from inventory units and 0220 conversions of the surviving 0200
                // records, plus units used by C170, C810 and C870.
                unidadesUtilizadas.AddRange(sped.Bloco0.b0200.Select(i => i.UNID_INV_006));
                unidadesUtilizadas.AddRange(sped.Bloco0.b0200.SelectMany(i => i.R0220.Select(j => j.UNID_CONV_002)));
                unidadesUtilizadas.AddRange(sped.BlocoC.C100.SelectMany(i => i.C170.Select(j => j.UNID_006)));
                unidadesUtilizadas.AddRange(sped.BlocoC.C800.SelectMany(i => i.C810.Select(j => j.UNID_005)));
                unidadesUtilizadas.AddRange(sped.BlocoC.C860.SelectMany(i => i.C870.Select(j => j.UNID_004)));
                sped.Bloco0.b0190.RemoveAll(i => !unidadesUtilizadas.Contains(i.UNID_002));

                //REMOVER OBSERVAÇÕES SEM REFERENCIA
                var obsMov = sped.BlocoC.C100.SelectMany(i => i.C110.Select(j => j.COD_INF_002));
                // Observations in 0450 are matched against C110 codes only.
                sped.Bloco0.b0450.RemoveAll(i => !obsMov.Contains(i.COD_INF_002));
                List<int> obsProd = sped.BlocoC.C100.SelectMany(i => i.C195.Select(j => j.COD_OBS_002)).ToList();
                obsProd.AddRange(sped.BlocoC.C800.SelectMany(i => i.C855.Select(j => j.COD_OBS_002)));
                // The 0460 codes are integers, collected from both C195 and C855.
                sped.Bloco0.b0460.RemoveAll(i => !obsProd.Contains(i.COD_OBS_002));

                //CALCULO QUANTIDADE DE LINHAS
                sped.BlocoC.C990.QTD_LIN_C_002 = sped.BlocoC.QuantRegistros;
                sped.Bloco0.b0990.QTD_LIN_0_002 = sped.Bloco0.QuantRegistros;
                sped.BlocoK.K990.QTD_LIN_K_002 = sped.BlocoK.quantRegistros();
            }
            catch (Exception ex)
            {
                // Errors are not rethrown here but passed to SpedBLL.customException together with
                // the C001 record.
                SpedBLL.customException(sped.BlocoC.C001, ex);
            }
        }
        #endregion

    }
}

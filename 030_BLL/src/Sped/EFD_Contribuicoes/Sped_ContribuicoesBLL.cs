/*
 * Builds a SPED Contribuicoes text file in two passes. loadSped fills one SpedEFD from the given
 * movements block by block, and writeSped then prints those blocks, in the same order, to a new
 * timestamped file under the given folder. After block C is loaded, block 0 is pruned down to the
 * codes block C refers to. Progress is reported to the BackgroundWorker after each main load step.
 */
using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Util;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public class Sped_ContribuicoesBLL
    {

        /// <summary>
        /// The SpedEFD is created here and passed by reference through both steps. Loading must
        /// finish before writing, because block C's writer is given R0000.COD_VER_002 from the
        /// loaded block 0.
        /// </summary>
        public static void gerarSPED(List<MovimentoSpedViewModel> listMovimentos, string caminho, DateRangeVr periodo, BackgroundWorker worker)
        {
            try
            {

                var sped = new SpedEFD();

                loadSped(listMovimentos, sped, periodo, worker);

                writeSped(caminho, sped);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        static void loadSped(List<MovimentoSpedViewModel> listMovimentos, SpedEFD sped, DateRangeVr periodo, BackgroundWorker w)
        {
            try
            {
                Bloco0BLL.loadBloco0(sped, listMovimentos, Entity.Login.get.Filial, periodo);
                // Each ReportProgress call passes 10 as the percentage itself, not as a running
                // total; the six calls add up to 60. BackgroundWorker throws
                // InvalidOperationException here if WorkerReportsProgress is false.
                w.ReportProgress(10);
                sped.BlocoA = BlocoSemDadosBLL.loadBloco("A");
                BlocoCBLL.loadBlocoC(sped, listMovimentos, Entity.Login.get.Filial, periodo);
                w.ReportProgress(10);
                // This call must come after loadBlocoC, because it reads C010, and every block
                // loaded after it sees the pruned block 0.
                ajustaRegistrosAnteriores(sped);
                sped.BlocoD = BlocoSemDadosBLL.loadBloco("D");
                BlocoFBLL.loadBlocoF(sped);
                w.ReportProgress(10);
                sped.BlocoI = BlocoSemDadosBLL.loadBloco("I");
                BlocoMBLL.loadBlocoM(sped, listMovimentos);
                w.ReportProgress(10);
                sped.BlocoP = BlocoSemDadosBLL.loadBloco("P");
                Bloco1BLL.loadBloco1(sped);
                w.ReportProgress(10);
                // Block 9 is loaded after all the other blocks.
                Bloco9BLL.loadBloco9(sped);
                w.ReportProgress(10);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Block 0 keeps only the participants (0150), texts (0450), items (0200) and units (0190)
        /// that block C (or a kept 0200) refers to, as the ICMS/IPI file does (a cancelled note
        /// names none); 0990 is counted again.
        /// </summary>
        static void ajustaRegistrosAnteriores(SpedEFD sped)
        {
            var c010 = sped.BlocoC.C010;
            // The codes are gathered into lists with duplicates kept. Contains below scans them
            // linearly, so repeated codes add only length, not wrong results.
            var cli = c010.SelectMany(i => i.C100.Select(j => j.COD_PART_004)).Concat(c010.SelectMany(i => i.C395.Select(j => j.COD_PART_003))).Concat(c010.SelectMany(i => i.C500.Select(j => j.COD_PART_002))).ToList();
            var obs = c010.SelectMany(i => i.C100.SelectMany(j => j.C110.Select(k => k.COD_INF_002))).ToList();
            var itens = c010.SelectMany(i => i.C100.SelectMany(j => j.C170.Select(k => k.COD_ITEM_003))).Concat(c010.SelectMany(i => i.C860.SelectMany(j => j.C870.Select(k => k.COD_ITEM_002)))).ToList();
            var unidades = c010.SelectMany(i => i.C100.SelectMany(j => j.C170.Select(k => k.UNID_006))).ToList();
            foreach (var r0140 in sped.Bloco0.R0140)
            {
                r0140.R0150.RemoveAll(i => !cli.Contains(i.COD_PART_002));
                r0140.R0450.RemoveAll(i => !obs.Contains(i.COD_INF_002));
                r0140.R0200.RemoveAll(i => !itens.Contains(i.COD_ITEM_002));
                // This runs after R0200 is pruned, so a unit used only by a dropped item is
                // dropped too. For example, if "UN" appears in no C170 and only as UNID_INV_006 of
                // an item removed on the line above, its 0190 goes.
                r0140.R0190.RemoveAll(i => !unidades.Contains(i.UNID_002) && !r0140.R0200.Any(j => j.UNID_INV_006 == i.UNID_002));
            }
            // The count is taken after the loop so that 0990 matches the pruned lists; taken
            // before the removals, it would keep the old total.
            sped.Bloco0.R0990.QTD_LIN_0_002 = sped.Bloco0.QuantRegistros;
        }

        static void writeSped(string caminho, SpedEFD sped)
        {
            try
            {
                Tool.createDirectory(caminho);

                // With caminho "C:\out" and a run at 14:05:09, the name ends in 140509.txt.
                // FileMode.Create overwrites an existing file of that name, so two runs within the
                // same second leave only the second file.
                string nomeArquivo = caminho + @"\" + "SPED_Contribuicoes_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                // Encoding.Default is the platform's default text encoding.
                using (StreamWriter file = new StreamWriter(new FileStream(nomeArquivo, FileMode.Create, FileAccess.ReadWrite), System.Text.Encoding.Default))
                {
                // The blocks are written in the order 0, A, C, D, F, I, M, P, 1, 9, matching the
                // load order. The using block disposes the writer, which flushes it, even when a
                // block writer throws.
                Bloco0BLL.writeBloco0(file, sped.Bloco0);
                BlocoSemDadosBLL.writeBloco(file, sped.BlocoA);
                BlocoCBLL.writeBlocoC(file, sped.BlocoC, sped.Bloco0.R0000.COD_VER_002);
                BlocoSemDadosBLL.writeBloco(file, sped.BlocoD);
                BlocoFBLL.writeBlocoF(file, sped.BlocoF);
                BlocoSemDadosBLL.writeBloco(file, sped.BlocoI);
                BlocoMBLL.writeBlocoM(file, sped.BlocoM);
                BlocoSemDadosBLL.writeBloco(file, sped.BlocoP);
                Bloco1BLL.writeBloco1(file, sped.Bloco1);
                Bloco9BLL.writeBloco9(file, sped.Bloco9);

                file.Close();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

using Entity.Sped.EFD_Contribuicoes;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Util;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    public class Sped_ContribuicoesBLL
    {

        /// <summary>
        /// Loads every block into a new SpedEFD before anything is written, so the file is not
        /// created if loading throws.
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
        /// <summary>
        /// The blocks load in the same order they are written. After each block the worker gets a
        /// report of 10, and the worker must have WorkerReportsProgress set or ReportProgress
        /// throws.
        /// </summary>
        static void loadSped(List<MovimentoSpedViewModel> listMovimentos, SpedEFD sped, DateRangeVr periodo, BackgroundWorker w)
        {
            try
            {
                Bloco0BLL.loadBloco0(sped, listMovimentos, Entity.Login.get.Filial, periodo);
                w.ReportProgress(10);
                BlocoCBLL.loadBlocoC(sped, listMovimentos, Entity.Login.get.Filial, periodo);
                w.ReportProgress(10);
                BlocoFBLL.loadBlocoF(sped);
                w.ReportProgress(10);
                BlocoMBLL.loadBlocoM(sped, listMovimentos);
                w.ReportProgress(10);
                Bloco1BLL.loadBloco1(sped);
                w.ReportProgress(10);
                Bloco9BLL.loadBloco9(sped);
                w.ReportProgress(10);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        static void writeSped(string caminho, SpedEFD sped)
        {
            try
            {
                Tool.createDirectory(caminho);

                // The name ends in the time as yyMMddHHmmss, so two runs within the same second
                // produce the same name.
                string nomeArquivo = caminho + @"\" + "SPED_Contribuicoes_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                // On .NET Framework, Encoding.Default is the machine's ANSI code page.
                StreamWriter file = new StreamWriter(new FileStream(nomeArquivo, FileMode.OpenOrCreate, FileAccess.ReadWrite), System.Text.Encoding.Default);
                Bloco0BLL.writeBloco0(file, sped.Bloco0);
                // Block C receives the layout version from record 0000, so Bloco0.R0000 must
                // already be set.
                BlocoCBLL.writeBlocoC(file, sped.BlocoC, sped.Bloco0.R0000.COD_VER_002);
                BlocoFBLL.writeBlocoF(file, sped.BlocoF);
                BlocoMBLL.writeBlocoM(file, sped.BlocoM);
                Bloco1BLL.writeBloco1(file, sped.Bloco1);
                Bloco9BLL.writeBloco9(file, sped.Bloco9);

                file.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

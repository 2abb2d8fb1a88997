/*
 * Imports ClasseImposto records from JSON files or exports them to a folder, depending on which
 * constructor built the window. The mode is read from whether classesImposto is empty: the
 * parameterless constructor leaves it empty for import, while the list overload fills it for
 * export. btnCaminho_Click fills paths, and biOK_Click validates them, captures the checkbox
 * options and starts the BackgroundWorker. worker_DoWork performs the import or export and writes
 * its messages through ClasseImpostoBLL.reportarProgresso. Worker_ProgressChanged copies the
 * shared ClasseImpostoBLL.progressWork text into the label. On completion, export mode shows the
 * open-folder button.
 */
using BLL;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque.ClasseImpostoUIs
{
    public partial class ImportExportClasseImpostoUI : ThemedWindow
    {

        #region DECLARAÇÕES

        /// <summary>
        /// In import mode these are the selected txt files; in export mode it holds at most one
        /// folder.
        /// </summary>
        public List<string> paths = new List<string>();
        public List<ClasseImposto> classesImposto = new List<ClasseImposto>();
        public BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Copied from the checkboxes on the UI thread before a run, so the worker never reads
        /// controls.
        /// </summary>
        private bool gerarVariosArquivos = false;
        private bool gerarNovosIdentificadores = false;

        #endregion

        #region CONSTRUTORES

        public ImportExportClasseImpostoUI()
        {
            InitializeComponent();
            initializeWorker();
            chkNovoIdentificador.Visibility = Visibility.Visible;
            Title = "Importar classe de imposto";
        }

        public ImportExportClasseImpostoUI(List<ClasseImposto> classesImposto)
        {
            InitializeComponent();
            initializeWorker();
            this.classesImposto = classesImposto;
            chkGerarVariosArquivos.Visibility = Visibility.Visible;
            // A single class always gets its own file, so the choice only matters when the count
            // differs from 1.
            chkGerarVariosArquivos.IsEnabled = classesImposto.Count.isNotEquals(1);
            Title = "Exportar classe de imposto";
        }

        #endregion

        #region MÉTODOS

        #region VALIDATION
        private void validPath()
        {
            if (paths.isEmpty())
                throw new ExceptionFP("Selecione o caminho do arquivo");
        }
        #endregion

        #region EVENTOS
        private void biOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!worker.IsBusy)
                {
                    validPath();
                    // The label shows this shared BLL text, so it is cleared before each run.
                    ClasseImpostoBLL.progressWork = string.Empty;
                    lblStatus.Text = string.Empty;
                    gerarNovosIdentificadores = chkNovoIdentificador.IsChecked.Value;
                    gerarVariosArquivos = chkGerarVariosArquivos.IsChecked.Value;
                    // Hidden until the run completes, and shown again only in export mode.
                    biShowPasta.Visibility = Visibility.Hidden;
                    worker.RunWorkerAsync();
                }
            }
            catch (Exception err)
            {
                bStatus.setExceptionMessage(err);
            }
        }

        /// <summary>
        /// Opens the first path, which is the chosen folder in export mode.
        /// </summary>
        private void biShowPasta_Click(object sender, RoutedEventArgs e) => System.Diagnostics.Process.Start(paths.First());

        private void btnCaminho_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (worker.IsBusy)
                    return;

                // Import lets the user pick txt files; export picks one folder, and a cancelled
                // folder search leaves the list empty, so validPath throws.
                if (classesImposto.isEmpty())
                    paths = CommonBLL.searchFiles("txt");
                else
                {
                    paths = new List<string>();
                    paths.addIfNotEmpty(CommonBLL.callLocalizarCaminhoPasta());
                }

                validPath();
                // One path is shown as is; three paths give "(3 arquivos selecionados)".
                lbCaminho.Label = paths.isNotEmpty() && paths.Count.Equals(1) ? paths.First() : $"({paths.Count} arquivos selecionados)";
                biShowPasta.Visibility = Visibility.Hidden;

            }
            catch (Exception err)
            {
                bStatus.setExceptionMessage(err);
            }
        }

        private void biFechar_Click(object sender, RoutedEventArgs e) => Close();
        #endregion
        #region BINDER WORKER
        public void initializeWorker()
        {
            // Both constructors call this before any run; progress reporting must be enabled for
            // the ProgressChanged handler to fire.
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += Worker_ProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (classesImposto.isEmpty())
                {
                    // All selected files are read into one ClasseImposto list and imported in a
                    // single call, with the option to generate new identifiers.
                    ClasseImpostoBLL.importClasseImpostoFromJsonTransaction(CommonBLL.listObjectFromJson<ClasseImposto>(paths), gerarNovosIdentificadores, worker);

                    ClasseImpostoBLL.reportarProgresso(worker, "Importação concluída." + Environment.NewLine);
                }
                else
                {
                    // Otherwise all classes go into a single file named "ClasseImposto" in the
                    // chosen folder.
                    if (gerarVariosArquivos || classesImposto.Count.Equals(1))
                    {
                        int contador = 0;
                        classesImposto.ForEach(c => {
                            // With 3 classes, the messages read "Exportando classe de imposto 1 de
                            // 3" up to "3 de 3"; the file name is Codigo-Nome, with special
                            // characters replaced and then removed.
                            ClasseImpostoBLL.reportarProgresso(worker, string.Format("Exportando classe de imposto {0} de {1} {2}", ++contador, classesImposto.Count, Environment.NewLine));
                            CommonBLL.saveToJsonArray(c, paths.FirstOrDefault(), string.Format("{0}-{1}", c.Codigo, c.Nome.replaceCaracteresEspeciaisPorNormal().removeCaracteresEspeciais()));
                        });
                    }
                    else
                        CommonBLL.saveToJsonArray(classesImposto, paths.FirstOrDefault(), "ClasseImposto");

                    ClasseImpostoBLL.reportarProgresso(worker, "Exportação Concluída" + Environment.NewLine);
                }
            }
            catch (Exception err)
            {
                // Errors are reported as status text inside DoWork, so the completion handler does
                // not check for an error.
                ClasseImpostoBLL.reportarProgresso(worker, err.getExceptionMessage());
            }
        }

        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e) => lblStatus.Text = ClasseImpostoBLL.progressWork;

        /// <summary>
        /// Runs whether or not the work succeeded, and shows the folder button only when exporting.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) => biShowPasta.SetVisible(classesImposto.isNotEmpty());
        #endregion
        #endregion

    }
}

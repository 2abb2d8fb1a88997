using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace ImportarArquivoTexto
{
    public partial class Import_ProdutoUI : ThemedWindow
    {
        readonly BackgroundWorker worker = new BackgroundWorker();

        private string strDestino = String.Empty;
        private string strCaracter = String.Empty;
        private string strHistory = String.Empty;
        private List<string> erros = new List<string>();
        private int item = 1;

        public Import_ProdutoUI()
        {
            // Same login bootstrap as the customer importer, needed before the theme is read and
            // before any BLL save in the worker.
            FuncionarioBLL.startLogin(FilialBLL.get(1, false), FuncionarioBLL.getComPermissao(1), VersionMibeVio.version(), null, true, false, true, false, true, false);
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            pgbProgresso.StyleSettings = new DevExpress.Xpf.Editors.ProgressBarMarqueeStyleSettings();
            lliProgresso.Visibility = System.Windows.Visibility.Hidden;
            worker.DoWork += Worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        private void validForm()
        {
            if (String.IsNullOrEmpty(txtDestino.Text)) throw new ExceptionFP("Localize o arquivo a ser importado");
            if (String.IsNullOrEmpty(txtCaracter.Text)) throw new ExceptionFP("Informe o caracter usado para importação");
            if (!File.Exists(txtDestino.Text)) throw new ExceptionFP("Arquivo não existe");
        }

        /// <summary>
        /// Validates input, copies the textbox values for the worker, disables the button against a
        /// second RunWorkerAsync, and starts the import.
        /// </summary>
        private void btnImportar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                validForm();

                lliProgresso.Visibility = System.Windows.Visibility.Visible;

                btnImportar.IsEnabled = false;

                strDestino = txtDestino.Text;
                strCaracter = txtCaracter.Text;

                App.DoEvents();

                worker.RunWorkerAsync();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnLocalizar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = false;
            dialog.DefaultExt = ".csv";
            dialog.Filter = "csv files(*.csv)|*.csv|txt files(*.txt)|*.txt";
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            System.Windows.Forms.DialogResult result = dialog.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                // Open document 
                string filename = dialog.FileName;
                txtDestino.Text = filename;
            }
        }

        /// <summary>
        /// Imports one product per line. Columns A to D (code, name, unit and tax class code) are
        /// required; columns E (EAN) and F (NCM) are optional and read only when present. A line
        /// that the product save refuses is listed with its message.
        /// </summary>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                strHistory = "Lendo arquivo txt/csv...";
                worker.ReportProgress(1);

                erros = new List<string>();
                String[] linhas = File.ReadAllLines(strDestino);
                int totalLinhas = linhas.Length;
                item = 1;
                foreach (String scLinhas in linhas)
                {
                    /**
                     * Ordem Dos Campos
                     * 
                        A  - Codigo
                        B  - Nome
                        C  - Unidade
                        D  - Classe de imposto (codigo)
                        E      - Codigo EAN
                        F      - NCM
                     */

                    String[] strLinha = scLinhas.Split(char.Parse(strCaracter));
                    strHistory = "Importando linha " + item + " de " + totalLinhas;
                    worker.ReportProgress(50);

                    if (strLinha.Length > 3)
                    {
                        try
                        {
                            Produto produto = new Produto
                            {
                                Codigo = strLinha[0].Trim(),
                                Nome = formatString(strLinha[1], 120),
                                Unidade = UnidadeMedidaBLL.checkPossibilidadesUNs(strLinha[2].Trim()),
                                ClasseImposto = ClasseImpostoBLL.getByCodigo(strLinha[3].toInt()),
                            };

                            if (strLinha.Length > 4) produto.Codigo_EAN = formatString(strLinha[4].Trim(), 14);
                            if (strLinha.Length > 5) produto.NCM = formatString(strLinha[5].Trim(), 10);

                            // A missing unit or tax class, or a code already in use, is refused by
                            // the save and listed for this line.
                            ProdutoBLL.saveTransaction(produto, true);
                        }
                        catch (Exception ex2)
                        {
                            erros.Add("Linha " + item + ": " + ex2.getExceptionMessage());
                        }
                    }
                    else erros.Add("Linha " + item + " não está no formato correto");

                    item += 1;
                }
                worker.ReportProgress(100);
            }
            catch (ExceptionFP ex)
            {
                erros.Add("Linha " + item.ToString() + " " + ex.getExceptionMessage());
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                erros.Add("Linha " + item.ToString() + " " + ex.getExceptionMessage());
                worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// Truncates to max characters; throws on a null val.
        /// </summary>
        private string formatString(string val, int max)
        {
            return val.Length > max ? val.Substring(0, max) : val;
        }

        void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lliProgresso.Label = strHistory;
        }
        /// <summary>
        /// Restores the form and shows the errors in a modal window, or reports completion when
        /// there are none.
        /// </summary>
        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnImportar.IsEnabled = true;
            lliProgresso.Visibility = System.Windows.Visibility.Hidden;
            if (erros.Count > 0)
            {
                ResultStory res = new ResultStory(erros);
                res.ShowDialog();
            }
            else bStatus.Content = "Processo finalizado";
        }
    }
}

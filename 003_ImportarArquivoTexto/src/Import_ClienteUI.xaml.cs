/*
 * Imports customer records from a delimited text file that the user picks. The import button
 * checks the form, copies the path and the delimiter into fields, and starts a BackgroundWorker.
 * Worker_DoWork splits each line, builds a Cli_For from the positional columns and saves it,
 * adding a message to erros for every line it rejects. The worker shares strHistory with
 * OnProgressChanged, which updates the progress label. It shares erros with
 * Worker_RunWorkerCompleted, which enables the button again and then either shows the messages in
 * a ResultStory window or reports completion in the status bar.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace ImportarArquivoTexto
{
    public partial class Import_ClienteUI : ThemedWindow
    {
        /// <summary>
        /// One worker is reused for every import; calling RunWorkerAsync while it is still busy
        /// throws, and the disabled import button prevents that.
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker();

        private string strDestino = String.Empty;
        private string strCaracter = String.Empty;
        /// <summary>
        /// Written by the worker thread before each ReportProgress call and read on the UI thread
        /// by OnProgressChanged, which can see a later value than the one current when the report
        /// was posted.
        /// </summary>
        private string strHistory = String.Empty;
        /// <summary>
        /// Replaced at the start of each run and read by the completion handler after the run ends.
        /// </summary>
        private List<string> erros = new List<string>();
        /// <summary>
        /// The 1-based line number used in every message; when the outer catch runs, it still holds
        /// the line being processed.
        /// </summary>
        private int item = 1;

        public Import_ClienteUI()
        {
            // Runs before the theme line, which reads the current user from Login.get; an
            // exception here leaves the constructor, and whoever creates the window receives it.
            FuncionarioBLL.startLogin(FilialBLL.get(1, false), FuncionarioBLL.getComPermissao(1), VersionMibeVio.version(), null, true, false, true, false, true, false);
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            pgbProgresso.StyleSettings = new DevExpress.Xpf.Editors.ProgressBarMarqueeStyleSettings();
            lliProgresso.Visibility = System.Windows.Visibility.Hidden;
            // Handlers are wired once; WorkerReportsProgress must be true, or every ReportProgress
            // call in Worker_DoWork throws InvalidOperationException.
            worker.DoWork += Worker_DoWork;
            worker.WorkerReportsProgress = true;
            worker.ProgressChanged += OnProgressChanged;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }

        /// <summary>
        /// Throws ExceptionFP at the first failing check, in this order: empty path, empty
        /// delimiter, missing file; btnImportar_Click turns the exception into a status message.
        /// </summary>
        private void validForm()
        {
            if (String.IsNullOrEmpty(txtDestino.Text)) throw new ExceptionFP("Localize o arquivo a ser importado");
            if (String.IsNullOrEmpty(txtCaracter.Text)) throw new ExceptionFP("Informe o caracter usado para importação");
            if (!File.Exists(txtDestino.Text)) throw new ExceptionFP("Arquivo não existe");
        }

        private void btnImportar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                validForm();

                lliProgresso.Visibility = System.Windows.Visibility.Visible;

                btnImportar.IsEnabled = false;

                // Copied into fields because Worker_DoWork runs off the UI thread and reads these
                // values instead of the text boxes.
                strDestino = txtDestino.Text;
                strCaracter = txtCaracter.Text;

                App.DoEvents();

                // Returns at once; the button stays disabled until Worker_RunWorkerCompleted
                // enables it.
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
            // CSV is listed first, so it is the file type selected when the dialog opens.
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

        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                strHistory = "Lendo arquivo txt/csv...";
                worker.ReportProgress(1);

                // A fresh list for each run keeps messages from an earlier import from being shown
                // again.
                erros = new List<string>();
                // Reads the whole file at once; an empty file runs no iterations and finishes with
                // the completion message and no errors.
                String[] linhas = File.ReadAllLines(strDestino);
                int totalLinhas = linhas.Length;
                item = 1;
                // char.Parse throws for a delimiter longer than one character; that exception
                // leaves the loop through the outer catch, which records one message with the
                // current line number, and no further line is imported.
                foreach (String scLinhas in linhas)
                {
                    /**
                     * Ordem Dos Campos
                     * 
                        A  - Codigo 
                        B  - Nome 
                        C  - CNPJ 
                        D  - Inscricao, 
                        E  - Endereco      
                        F  - Numero        
                        G  - Complemento   
                        H  - Bairro        
                        I  - Cidade        
                        J  - UF 
                        K      - CEP       
                        L      - Fone1     
                        M      - Fone2     
                        N      - Nascimento
                        O      - Tipo      
                        P      - FisicaJuridica
                        Q      - Fantasia      
                        R      - Email         
                        S      - Contato       
                        T      - Obs           
                        U      - EmailNFe      
                        V      - NomeContador  
                        W      - EmailContador 
                        X      - Limite_Credito
                     */

                    String[] strLinha = scLinhas.Split(char.Parse(strCaracter));
                    strHistory = "Importando linha " + item + " de " + totalLinhas;
                    worker.ReportProgress(50);

                    // Only lines with at least three fields go on; a line with three to nine
                    // fields still reaches strLinha[9] in the initializer below, and the inner
                    // catch records the resulting exception as that line's error.
                    if (strLinha.Length > 2)
                    {
                        long outValue;
                        // Column A must parse as a long, or the line is skipped; item is advanced
                        // here because continue skips the increment at the end of the loop.
                        if (!long.TryParse(strLinha[0].ToString(), out outValue))
                        {
                            // Cod Cliente invalido
                            erros.Add("Linha " + item + " não possui Código de Cliente no formato correto");
                            item += 1;
                            continue;
                        }

                        try
                        {
                            // Columns A to J are always read, and formatString truncates each text
                            // to its maximum, so a UF of "SPX" is stored as "SP"; Guid.NewGuid
                            // gives each record a new identity.
                            Cli_For cliente = new Cli_For
                            {
                                Ide = Guid.NewGuid(),
                                Codigo = long.Parse(strLinha[0].ToString()),
                                Nome = formatString(strLinha[1].ToString(), 60),
                                CNPJ = formatString(strLinha[2].ToString(), 30),
                                Inscricao = formatString(strLinha[3].ToString(), 30),
                                Endereco = formatString(strLinha[4].ToString(), 50),
                                Numero = formatString(strLinha[5].ToString(), 10),
                                Complemento = formatString(strLinha[6].ToString(), 30),
                                Bairro = formatString(strLinha[7].ToString(), 50),
                                Cidade = formatString(strLinha[8].ToString(), 50),
                                UF = formatString(strLinha[9].ToString(), 2),
                            };

                            // Columns K onward are optional and set only when the line is long
                            // enough, so a 12-field line sets CEP and Fone1 and leaves every later
                            // field unset.
                            if (strLinha.Length > 10) cliente.CEP = formatString(strLinha[10].ToString(), 10);
                            if (strLinha.Length > 11) cliente.Fone1 = formatString(strLinha[11].ToString(), 30);
                            if (strLinha.Length > 12) cliente.Fone2 = formatString(strLinha[12].ToString(), 30);
                            if (strLinha.Length > 13)
                            {
                                string scNasc = strLinha[13].ToString();
                                DateTime outValueData;
                                // A date that cannot be parsed is ignored rather than reported,
                                // and Nascimento stays unset; parsing uses the current culture.
                                if (DateTime.TryParse(scNasc, out outValueData)) cliente.Nascimento = DateTime.Parse(scNasc);
                            }
                            if (strLinha.Length > 14) cliente.Tipo = formatString(strLinha[14].ToString(), 1);
                            if (strLinha.Length > 15)
                            {
                                cliente.FisicaJuridica = formatString(strLinha[15].ToString(), 1);
                                // Tipo_IE is set only when column P exists. An Inscricao of
                                // "isento" with J gives Isento, "123" with J gives Contribuinte,
                                // and an empty Inscricao or the value F gives NaoContribuinte.
                                // ISENTO matches in any case, but the comparison with F is
                                // case-sensitive.
                                cliente.Tipo_IE = !string.IsNullOrEmpty(strLinha[3].ToString()) && !cliente.FisicaJuridica.Equals("F") ? (strLinha[3].ToString().ToUpper().Equals("ISENTO") ? DfeEnumerators.TipoIe.Isento.toStringDescription() : DfeEnumerators.TipoIe.Contribuinte.toStringDescription()) : DfeEnumerators.TipoIe.NaoContribuinte.toStringDescription();
                            }
                            if (strLinha.Length > 16) cliente.Fantasia = formatString(strLinha[16].ToString(), 50);
                            if (strLinha.Length > 17) cliente.Email = formatString(strLinha[17].ToString(), 50);
                            if (strLinha.Length > 18) cliente.Contato = formatString(strLinha[18].ToString(), 50);
                            // Obs is the only text column stored without truncation.
                            if (strLinha.Length > 19) cliente.Obs = strLinha[19].ToString();
                            if (strLinha.Length > 20) cliente.EmailNFe = formatString(strLinha[20].ToString(), 50);
                            if (strLinha.Length > 21) cliente.NomeContador = formatString(strLinha[21].ToString(), 50);
                            if (strLinha.Length > 22) cliente.EmailContador = formatString(strLinha[22].ToString(), 50);
                            if (strLinha.Length > 23) cliente.Limite_Credito = strLinha[23].ToString().toDecimal();

                            // Any exception from saving is caught below and recorded for this
                            // line, so one bad record does not stop the rest of the file.
                            Cli_ForBLL.saveWithValidPermissionTransaction(cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE.INCLUIR);
                        }
                        catch (Exception ex2)
                        {
                            erros.Add("Linha " + item + ": " + ex2.getExceptionMessage());
                        }
                    }
                    else erros.Add("Linha " + item + " não está no formato correto");

                    item += 1;
                }
                // OnProgressChanged ignores the percentage, so each report only refreshes the
                // label text.
                worker.ReportProgress(100);
            }
            catch (ExceptionFP ex)
            {
                // Reached for failures outside the per-record try, such as reading the file or
                // parsing the delimiter; the run ends after this single message.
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
        /// Keeps at most max characters, so "ABCDE" with max 3 gives "ABC"; shorter strings are
        /// returned unchanged.
        /// </summary>
        private string formatString(string val, int max)
        {
            return val.Length > max ? val.Substring(0, max) : val;
        }

        void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lliProgresso.Label = strHistory;
        }
        void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork returns, which is why controls can be changed
            // here.
            btnImportar.IsEnabled = true;
            lliProgresso.Visibility = System.Windows.Visibility.Hidden;
            if (erros.Count > 0)
            {
                // ShowDialog blocks this window until the error list is closed.
                ResultStory res = new ResultStory(erros);
                res.ShowDialog();
            }
            else bStatus.Content = "Processo finalizado";
        }
    }
}

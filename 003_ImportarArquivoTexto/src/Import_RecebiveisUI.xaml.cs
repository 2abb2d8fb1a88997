/*
 * Imports payable and receivable entries from a delimited text file as Financeiro_Conta records.
 * The flow matches the customer import. The UI thread checks the form and copies the path and the
 * delimiter, a BackgroundWorker handles one record per line, and a completion handler shows the
 * collected errors or a finished message. For each line, Worker_DoWork reads eight positional
 * columns and looks up the customer and the account plan. It then derives type, status, discount
 * or interest and the final amount, sets the cash register, branch and user, and saves the entry.
 */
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
    public partial class Import_RecebiveisUI : ThemedWindow
    {
        /// <summary>
        /// Reused for every run; the import button stays disabled while the worker is busy.
        /// </summary>
        readonly BackgroundWorker worker = new BackgroundWorker();

        private string strDestino = String.Empty;
        private string strCaracter = String.Empty;
        /// <summary>
        /// Set by the worker before each ReportProgress and read on the UI thread by
        /// OnProgressChanged, which can see a later value than the one current when the report was
        /// posted.
        /// </summary>
        private string strHistory = String.Empty;
        private List<string> erros = new List<string>();
        /// <summary>
        /// The 1-based line number used in messages; the outer catch reports whatever line was
        /// being processed.
        /// </summary>
        private int item = 1;

        public Import_RecebiveisUI()
        {
            // Runs before the theme line, which reads Login.get.User; Worker_DoWork later copies
            // the branch and the user of this session into every entry.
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

        /// <summary>
        /// Throws ExceptionFP at the first failing check: empty path, then empty delimiter, then
        /// missing file.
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

                // Copied for Worker_DoWork, which runs off the UI thread and reads these fields
                // instead of the text boxes.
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
                // char.Parse throws for a delimiter longer than one character; the outer catch
                // then records a single message and the run ends.
                foreach (String scLinhas in linhas)
                {
                    /**
                     * Ordem Dos Campos
                         A  - Pagar_Receber
                         B  - CODIGO DO CLIENTE
                         C  - Data de Vencimento
                         D  - Valor valor_bruto
                         E  - Data da Quitacao
                         F  - Valor valor_quitado
                         G  - Histórico Obs
                         H  - Código do Plano de contas
                     */

                    String[] strLinha = scLinhas.Split(char.Parse(strCaracter));
                    strHistory = "Importando linha " + item + " de " + totalLinhas;
                    worker.ReportProgress(50);

                    // Lines with fewer than three fields are rejected; an accepted line is still
                    // indexed up to column H, so a line with three to seven fields fails inside
                    // the inner try and is recorded as that line's error.
                    if (strLinha.Length > 2)
                    {
                        long outValue;
                        // Column B is checked as a long before any lookup; item is advanced here
                        // because continue skips the increment at the end of the loop.
                        if (!long.TryParse(strLinha[1].ToString(), out outValue)) 
                        {
                            // Cod Cliente invalido
                            erros.Add("Linha " + item + " não possui Código de Cliente no formato correto");
                            item += 1;
                            continue;
                        }

                        try
                        {
                            Financeiro_Conta conta = new Financeiro_Conta();
                            conta.Pagar_Receber = strLinha[0].ToString(); // COLUNA A
                            
                            conta.Cliente = Cli_ForBLL.get(strLinha[1].ToString().toLong()); // COLUNA B
                            // Dates and amounts are parsed with the current culture; a malformed
                            // value throws, and the inner catch records it for this line.
                            conta.Vencimento = DateTime.Parse(strLinha[2].ToString()); // COLUNA C
                            conta.Valor = decimal.Parse(strLinha[3].ToString());// COLUNA D
                            // Empty columns E or F leave Quitacao and Valor_Quitado unassigned.
                            if (strLinha[4].Length > 0) conta.Quitacao = DateTime.Parse(strLinha[4].ToString()); // E
                            if (strLinha[5].Length > 0) conta.Valor_Quitado = decimal.Parse(strLinha[5].ToString()); // F
                            // Every imported description gets a trailing asterisk.
                            conta.Descricao = strLinha[6].ToString() + " *";// G

                            conta.Plano_Conta = PlanoConta1BLL.get(strLinha[7].toInt()); // COLUNA H
                            // When column H gives a plan whose Codigo is zero, column A chooses
                            // the fallback: plan 1 for payables, plan 10004 for receivables. Any
                            // other value throws ExceptionFP, which the inner catch records for
                            // this line.
                            if (conta.Plano_Conta.Codigo.isZero())
                            {
                                if (conta.isPagarReceberTipoPagar()) conta.Plano_Conta = PlanoConta1BLL.get(1);
                                else if (conta.isPagarReceberTipoReceber()) conta.Plano_Conta = PlanoConta1BLL.get(10004);
                                else throw new ExceptionFP(string.Format("Erro ao identificar tipo de conta, coluna A na linha {0}", item));
                            }

                            // Column A also decides Tipo and Tipo_Conta: payables get CARTEIRA and
                            // receivables get CLIENTE; if neither check matches, both stay unset.
                            if (conta.isPagarReceberTipoPagar()) {
                                conta.Tipo = Financeiro_Conta.TIPO.PAGAR.toStringDescription();
                                conta.Tipo_Conta = Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription();
                            }
                            else if (conta.isPagarReceberTipoReceber())
                            {
                                conta.Tipo = Financeiro_Conta.TIPO.RECEBER.toStringDescription();
                                conta.Tipo_Conta = Financeiro_Conta.TIPO_CONTA.CLIENTE.toStringDescription();
                            }

                            // Quitada needs a settlement date later than Tool.getDefaultDateTime
                            // and a paid amount that is not zero; a date with no amount gives
                            // Aberta.
                            if (conta.Quitacao > Tool.getDefaultDateTime() && conta.Valor_Quitado.isNotZero()) conta.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
                            else conta.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();

                            // With Valor 100 and Valor_Quitado 90, Desconto is 10 and Valor_Final
                            // 90; with Valor_Quitado 110, Juros is 10 and Valor_Final 110; a zero
                            // or equal paid amount gives Valor_Final 100.
                            if (conta.Valor > conta.Valor_Quitado && conta.Valor_Quitado.isNotZero())
                            {
                                conta.Desconto = conta.Valor - conta.Valor_Quitado;
                                conta.Valor_Final = conta.Valor - conta.Desconto;
                            }
                            else if (conta.Valor_Quitado > conta.Valor && conta.Valor_Quitado.isNotZero())
                            {
                                conta.Juros = conta.Valor_Quitado - conta.Valor;
                                conta.Valor_Final = conta.Valor + conta.Juros;
                            }
                            else conta.Valor_Final = conta.Valor;

                            // The file has no issue date, so Emissao takes the due date, and the
                            // original due and settlement fields keep the imported values.
                            conta.Emissao = conta.Vencimento;
                            conta.Vencimento_Original = conta.Vencimento;
                            conta.Quitacao_Original = conta.Quitacao;

                            // Every entry goes to cash register 1 and takes the branch and the
                            // user of the current session.
                            conta.Caixa = CaixaBLL.get(1);
                            conta.Filial = Login.get.copyFilial;
                            conta.Vendedor = Login.get.copyUser;

                            // Exceptions from saving are caught below and recorded for this line,
                            // and the loop goes on with the next one.
                            Financeiro_ContaBLL.saveLancamento(conta, "");
                        }
                        catch (Exception ex2)
                        {
                            erros.Add("Linha " + item + ": " + ex2.getExceptionMessage());
                        }
                    }
                    else erros.Add("Linha " + item + " não está no formato correto");

                    item += 1;
                }
                // OnProgressChanged ignores the percentage; each report only refreshes the label.
                worker.ReportProgress(100);
            }
            catch (ExceptionFP ex)
            {
                // Reached for failures outside the per-record try, such as reading the file or
                // parsing the delimiter; one message is recorded and the run ends.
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
        /// Keeps at most max characters, so "ABCDE" with max 3 gives "ABC".
        /// </summary>
        private string formatString(string val, int max)
        {
            if (val.Length > max) return val.Substring(0, max);
            return val;
        }

        void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            lliProgresso.Label = strHistory;
        }
        /// <summary>
        /// Runs on the UI thread after DoWork returns; it enables the button again and shows either
        /// the errors or the finished message.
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

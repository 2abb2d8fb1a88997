/*
 * Window that loads a CSV or TXT file into a grid preview, lets the user map each grid column to
 * an import field through a combobox in its header, and then runs the import on a background task.
 * The two parallel lists camposSelecionados and colunasSelecionadas hold the mapping and are kept
 * in step by index. The limparCampos and camposPadrao flags decide how each header combobox fills
 * when it loads. A file must be chosen first, because that builds the grid and its headers; after
 * that the mapping can be set, saved and imported. While an import is running, initialTask stops a
 * second one from starting.
 */
using DevExpress.Xpf.Bars;
using Entity;
using ImportarArquivoTexto.UIConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Util.Extensions;

namespace ImportarArquivoTexto
{
    /// <summary>
    /// A List&lt;string&gt; subtype with no members of its own.
    /// </summary>
    public class StringCollection : List<string> { }

    public partial class ImportClasseImpostoUI
    {
        /// <summary>
        /// The last chosen path, reused when the clear and load-defaults buttons refill the grid.
        /// </summary>
        private string caminhoArquivo;
        /// <summary>
        /// Not null while an import is running, and set back to null when startInitialWork ends.
        /// </summary>
        private Task initialTask;
        /// <summary>
        /// Passed by ref into the import, which writes to it; the progress callback copies it into
        /// the status bar.
        /// </summary>
        private string status = string.Empty;
        /// <summary>
        /// Errors written by the import through ref; a dialog shows them after the run if there are
        /// any.
        /// </summary>
        private List<string> erros = new List<string>();
        /// <summary>
        /// Replaced at the start of each import so its callback posts to the UI thread.
        /// </summary>
        private static IProgress<int> progressList = new Progress<int>();
        /// <summary>
        /// Field names. The entry at index i belongs with the column at index i in
        /// colunasSelecionadas, so every add and remove must touch both lists.
        /// </summary>
        private List<string> camposSelecionados = new List<string>();
        private List<string> colunasSelecionadas = new List<string>();

        private Entity.ClasseImpostoOperacao classeImpostoOperacao = new Entity.ClasseImpostoOperacao();

        /// <summary>
        /// While true, every header combobox loads with the Nenhum entry selected; only the
        /// load-defaults button clears it.
        /// </summary>
        private bool limparCampos;
        /// <summary>
        /// The column of the last header clicked. When its FieldName is set, the selection handler
        /// uses it in place of the combobox DataContext.
        /// </summary>
        private DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();
        /// <summary>
        /// While true, header comboboxes load a default entry chosen by column position.
        /// </summary>
        private bool camposPadrao = false;
        /// <summary>
        /// Saved column-to-field settings, used to preselect the comboboxes when neither flag is
        /// set.
        /// </summary>
        Entity.Configs.ClasseImpostoImportConfig classeImpostoImportConfig = BLL.Configs.ClasseImpostoConfigBLL.get();

        Entity.Configs.ImportTxtClasseImpostoConfig configTela = new Entity.Configs.ImportTxtClasseImpostoConfig();

        /// <summary>
        /// The login session is started before the theme is read, because the theme comes from the
        /// logged-in user.
        /// </summary>
        public ImportClasseImpostoUI()
        {
            InitializeComponent();

            Entity.Funcionario f = BLL.FuncionarioBLL.getComPermissao(1);
            BLL.FuncionarioBLL.startLogin(BLL.FilialBLL.get(1, false), f, Util.VersionMibeVio.version(), f.CryptoSenha);
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            configTela = BLL.Configs.ImportTxtClasseImpostoConfigBLL.get();
        }


        private void biImportarArquivo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Any exception from validation goes to the catch, so the import does not start.
                configTela.isValid();

                App.DoEvents();
                // Errors are cleared only when no import is pending, so a click during a run
                // leaves the running job's list alone.
                if (initialTask == null) erros.Clear();
                // Not awaited; startInitialWork catches its own exceptions and reports them in the
                // status bar.
                callInitialTask();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Returns the running task if there is one, so repeated clicks share a single import.
        /// </summary>
        public Task callInitialTask()
        {
            if (initialTask != null) return initialTask;
            initialTask = startInitialWork();
            return initialTask;
        }
        public async Task startInitialWork()
        {
            try
            {
                // The percentage that is reported is ignored; each report only refreshes the
                // status text.
                progressList = new Progress<int>(perc =>
                {
                    asyncProgress();
                });

                // The import runs on a pool thread, and the code after the await resumes on the UI
                // thread.
                await Task.Run(() => asyncWork());

                asyncComplete();
            }
            catch (Exception ex)
            {
                status = ex.getExceptionMessage();
                bStatus.Content = status;
            }
            // Reached after success or failure, so the next click can start a new import.
            initialTask = null;
        }
        /// <summary>
        /// ContextIdle priority delays the status update until the UI is idle.
        /// </summary>
        void asyncProgress() =>
             Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate ()
             {
                 bStatus.Content = status;
             }));

        void asyncWork()
        {
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            // The two mapping lists tell the import which field each column feeds.
            BLL.ClasseImpostoImportCsvBLL.importClasseImpostoTransaction(progressList, ref status, ref erros, configTela, camposSelecionados, colunasSelecionadas);
        }
        void asyncComplete()
        {
            // Errors, if any, are shown in a modal dialog, and the status text is shown again
            // after it closes.
            biImportarArquivo.IsEnabled = true;
            if (erros.isNotEmpty())
            {
                ResultStory resultStory = new ResultStory(erros);
                resultStory.ShowDialog();
                bStatus.Content = status;
            }
        }

        private void biLocalizarArquivo_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "csv files(*.csv)|*.csv|txt files(*.txt)|*.txt";
            openFileDialog.Multiselect = false;
            openFileDialog.DefaultExt = ".csv";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;

            // If the dialog is cancelled, the previous path stays and the grid still reloads from
            // it.
            if (openFileDialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                txtDestino.EditValue = openFileDialog.FileName;

            caminhoArquivo = txtDestino.getStringValue();

            fillGridClasseImposto(caminhoArquivo);
        }

        private void biLimparCampos_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Does nothing until a file has built the grid. Otherwise it empties the mapping and
            // sets limparCampos, so every header reloads as Nenhum.
            if (gridClasseImposto.Columns.Any())
            {
                camposSelecionados.Clear();
                colunasSelecionadas.Clear();
                camposPadrao = false;
                limparCampos = true;
                fillGridClasseImposto(caminhoArquivo);
            }
        }

        void fillGridClasseImposto(string caminhoArquivo)
        {
            try
            {

                // Old columns are removed before the new data and header template are attached.
                gridClasseImposto.Columns.Clear();
                // Hands the eiCaracterCampos editor to the import layer before the file is read.
                BLL.ClasseImpostoImportCsvBLL.setAndValidCaracter(eiCaracterCampos);

                bStatus.Content = string.Empty;

                gridClasseImposto.ItemsSource = BLL.ClasseImpostoImportCsvBLL.importProdutoDataTable(caminhoArquivo);
                DataTemplate headerTemplate = BLL.ClasseImpostoImportCsvBLL.importClasseImpostoGridHeaderConfig();
                // The handlers are attached to the template root, so every header combobox built
                // from it reports both its selection changes and its load.
                headerTemplate.VisualTree.AddHandler(DevExpress.Xpf.Editors.LookUpEditBase.SelectedIndexChangedEvent, new RoutedEventHandler(comboBoxEdit_SelectedIndexChangedEvent));
                headerTemplate.VisualTree.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(comboBoxEdit_LoadedEvent));

                BLL.ClasseImpostoImportCsvBLL.importProdutoGridAddColuna(gridClasseImposto, headerTemplate);

                // totalLinhas is read after the file has been loaded above.
                bStatus.Content = string.Format("{0} {1}.", "Total de linhas no arquivo:", BLL.ClasseImpostoImportCsvBLL.totalLinhas);

                biImportarArquivo.IsEnabled = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// An empty field is ignored. A second Codigo is refused and its combobox is reset to
        /// Nenhum; otherwise the pair is appended to both lists.
        /// </summary>
        private void adicionarCamposAndColunas(string campo, string coluna, DevExpress.Xpf.Editors.ComboBoxEdit cbe, bool skip = false)
        {
            if (campo.isNotEmpty())
            {
                if (campoCodigoAdicionado(campo, skip))
                {
                    bStatus.Content = "Campo código já selecionado.";
                    cbe.SelectedIndex = (int)Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ClasseImpostoImportCampos.Nenhum;
                }
                else
                {
                    camposSelecionados.Add(campo);
                    colunasSelecionadas.Add(coluna);
                }
            }
        }

        /// <summary>
        /// FindIndex gives -1 when the column is not mapped, and that case is skipped here.
        /// </summary>
        void removerCamposAndColunas(int index)
        {
            if (index.isGreaterThanEqualToZero())
            {
                colunasSelecionadas.RemoveAt(index);
                camposSelecionados.RemoveAt(index);
            }
        }

        /// <summary>
        /// Only the Codigo field is checked, and it counts as added when it is already in the list.
        /// For any other field, or when skipValidation is true, the status bar shows the line count
        /// again and false is returned.
        /// </summary>
        bool campoCodigoAdicionado(string campo, bool skipValidation = false)
        {

            if (campo.Equals(Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
                .ClasseImpostoImportCampos.Codigo.toStringDescription()) && !skipValidation)
                return camposSelecionados.Any(i => i.Equals(campo));
            else
            {
                bStatus.Content = string.Format("{0} {1}.", "Total de linhas no arquivo:", BLL.ClasseImpostoImportCsvBLL.totalLinhas);
                return false;
            }
        }

        private void comboBoxEdit_SelectedIndexChangedEvent(object sender, RoutedEventArgs e)
        {
            var cbe = (DevExpress.Xpf.Editors.ComboBoxEdit)sender;
            var campoSelecionado = ((Util.CustomClasses.ItemCombobox)cbe.SelectedItem).Text;
            // The column comes from the last clicked header if there is one, otherwise from the
            // combobox DataContext.
            var colunaSelecionada = gridColumn.FieldName.isEmpty() ? cbe.DataContext.ToString() : gridColumn.FieldName.ToString();
            var index = colunasSelecionadas.FindIndex(i => i.Equals(colunaSelecionada)).toInt();
            // Index 0 removes the column's mapping. Any other index first drops an existing
            // mapping for that column and then appends the new pair. For example, a column mapped
            // to field A that is switched to B ends with one pair (column, B) at the end of both
            // lists.
            if (cbe.SelectedIndex.isNotZero())
            {
                if (colunasSelecionadas.Contains(colunaSelecionada))
                {
                    removerCamposAndColunas(index);
                    adicionarCamposAndColunas(campoSelecionado, colunaSelecionada, cbe);
                }
                else
                    adicionarCamposAndColunas(campoSelecionado, colunaSelecionada, cbe);
            }
            else
                removerCamposAndColunas(index);
        }

        private void comboBoxEdit_LoadedEvent(object sender, RoutedEventArgs e)
        {
            var cbe = (DevExpress.Xpf.Editors.ComboBoxEdit)sender;
            var coluna = cbe.DataContext.ToString();
            // The digits of the column name plus one. For a name whose digits are 3, that gives 4,
            // the entry picked by position when defaults are loaded.
            var icoluna = coluna.removeCaracteresExcetoOnlyNumero().toInt() + 1;
            // limparCampos takes priority over camposPadrao, and the saved configuration is used
            // only when neither is set.
            if (limparCampos)
                cbe.SelectedIndex = (int)Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ClasseImpostoImportCampos.Nenhum;
            else if (camposPadrao)
            {
                cbe.fillTextComboBoxEdit<Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ClasseImpostoImportCampos>(icoluna);
                if (colunasSelecionadas.Contains(coluna))
                {
                    var index = colunasSelecionadas.FindIndex(i => i.Equals(coluna)).toInt();
                    removerCamposAndColunas(index);
                    // skip is true, so loading defaults never trips the duplicate-code check.
                    adicionarCamposAndColunas(((Util.CustomClasses.ItemCombobox)cbe.SelectedItem).Text, coluna, cbe, true);
                }
                else
                    adicionarCamposAndColunas(((Util.CustomClasses.ItemCombobox)cbe.SelectedItem).Text, coluna, cbe, true);
            }
            else
                cbe.fillTextComboBoxEdit(classeImpostoImportConfig, coluna);

        }

        private void biConfigurar_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportClasseImpostoUIConfig importClasseImpostoUIConfig = new ImportClasseImpostoUIConfig(configTela);
            // The settings are replaced only when the dialog returns true.
            if (importClasseImpostoUIConfig.ShowDialog().Value)
                configTela = importClasseImpostoUIConfig.configTela;
        }

        private void tableView1_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var hi = ((DevExpress.Xpf.Grid.TableView)gridClasseImposto.View).CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hi == null) return;
            // A header click clears the row selection and records the column for the combobox
            // handler that runs next.
            if (hi.HitTest.Equals(DevExpress.Xpf.Grid.TableViewHitTest.ColumnHeader))
            {
                gridClasseImposto.UnselectAll();
                gridColumn = hi.Column;
            }
        }

        private void biSalvarCamposSelecionados_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Saves the current column and field pairs in list order.
                BLL.ClasseImpostoImportCsvBLL.saveCamposSelecionados(colunasSelecionadas, camposSelecionados);
                bStatus.Content = "Configurações salvas!";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Switches to position-based defaults, empties the mapping, and rebuilds the headers if a
        /// grid exists.
        /// </summary>
        private void biCarregarCamposVR_ItemClick(object sender, ItemClickEventArgs e)
        {
            camposPadrao = true;
            limparCampos = false;
            camposSelecionados.Clear();
            colunasSelecionadas.Clear();
            if (gridClasseImposto.Columns.Any())
                fillGridClasseImposto(caminhoArquivo);
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) =>
            System.Diagnostics.Process.Start("https://ajuda.example/publico/post/importacao-csv-de-classe-de-imposto/a6939204-eea8-405a-8752-ad76b5313812");

        private void DXRibbonWindow_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = System.Windows.DragDropEffects.All;
        }

        private void DXRibbonWindow_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // A drop that holds no files gives null and is ignored.
            var items = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop, false);
            if (items == null) return;
            // Each .csv or .txt file is loaded in turn, so with several files the last matching
            // one stays on screen.
            foreach (var item in items)
            {
                if (item.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase)
                    || item.EndsWith(".txt", StringComparison.InvariantCultureIgnoreCase))
                {
                    txtDestino.EditValue = item;
                    caminhoArquivo = txtDestino.getStringValue();
                    fillGridClasseImposto(caminhoArquivo);
                }
            }
        }
    }
}

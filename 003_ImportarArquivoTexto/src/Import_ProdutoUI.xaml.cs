using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Util;
using Util.Extensions;

namespace ImportarArquivoTexto
{
    /// <summary>
    /// The product import on ProdutoImportCsvBLL, as ImportClasseImpostoUI sits on
    /// ClasseImpostoImportCsvBLL: the file shown in a grid whose column headers choose each
    /// column's field (a branch's stock and a price table among them), then imported with those
    /// choices; an existing code is updated.
    /// </summary>
    public partial class Import_ProdutoUI : ThemedWindow
    {
        private string caminhoArquivo;
        private Task initialTask;
        private string status = string.Empty;
        private List<string> erros = new List<string>();
        private static IProgress<int> progressList = new Progress<int>();
        private List<string> camposSelecionados = new List<string>();
        private List<string> colunasSelecionadas = new List<string>();
        private List<Filial> filiais;
        private List<TabelaPreco> tabelasPrecos;
        private DevExpress.Xpf.Grid.GridColumn gridColumn = new DevExpress.Xpf.Grid.GridColumn();

        public Import_ProdutoUI()
        {
            // Same login bootstrap as the customer importer, needed before the theme is read and
            // before any BLL save in the import.
            FuncionarioBLL.startLogin(FilialBLL.get(1, false), FuncionarioBLL.getComPermissao(1), VersionMibeVio.version(), null, true, false, true, false, true, false);
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            filiais = FilialBLL.listAll();
            tabelasPrecos = TabelaPrecoBLL.listAll(true);
        }

        private void biImportarArquivo_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                erros.Clear();
                App.DoEvents();
                callInitialTask();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        public Task callInitialTask()
        {
            // While an import is running, further clicks get the same task back.
            if (initialTask != null) return initialTask;
            initialTask = startInitialWork();
            return initialTask;
        }

        public async Task startInitialWork()
        {
            try
            {
                progressList = new Progress<int>(perc => asyncProgress());
                await Task.Run(() => asyncWork());
                asyncComplete();
            }
            catch (Exception ex)
            {
                status = ex.getExceptionMessage();
                bStatus.Content = status;
            }
            initialTask = null;
        }

        void asyncProgress() =>
             Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate ()
             {
                 bStatus.Content = status;
             }));

        void asyncWork()
        {
            Thread.CurrentThread.Priority = ThreadPriority.Lowest;
            // The importer reads a column for every branch and price table it is handed, so only
            // those chosen in a header go, under the names the header gave them.
            ProdutoImportCsvBLL.importProdutoTransaction(progressList, ref status, ref erros, camposSelecionados, colunasSelecionadas,
                tabelasPrecos.Where(i => camposSelecionados.Contains($"Tabela {i.Nome}")).ToList(),
                filiais.Where(i => camposSelecionados.Contains($"Estoque filial {i.Codigo}")).ToList());
        }

        void asyncComplete()
        {
            biImportarArquivo.IsEnabled = true;
            bStatus.Content = status;
            if (erros.isNotEmpty())
                new ResultStory(erros).ShowDialog();
        }

        private void biLocalizarArquivo_ItemClick(object sender, ItemClickEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "csv files(*.csv)|*.csv|txt files(*.txt)|*.txt";
            openFileDialog.Multiselect = false;
            openFileDialog.DefaultExt = ".csv";
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;

            if (openFileDialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                txtDestino.EditValue = openFileDialog.FileName;

            caminhoArquivo = txtDestino.getStringValue();
            fillGridProduto(caminhoArquivo);
        }

        void fillGridProduto(string caminhoArquivo)
        {
            try
            {
                // New columns start with no field chosen.
                gridProduto.Columns.Clear();
                camposSelecionados.Clear();
                colunasSelecionadas.Clear();
                ProdutoImportCsvBLL.setCaracters(eiCaracterCampos, eiCaracterAdicionais);

                bStatus.Content = string.Empty;

                gridProduto.ItemsSource = ProdutoImportCsvBLL.importProdutoDataTable(caminhoArquivo);
                DataTemplate headerTemplate = ProdutoImportCsvBLL.importProdutoGridHeaderTemplateConfig(filiais, tabelasPrecos);
                headerTemplate.VisualTree.AddHandler(DevExpress.Xpf.Editors.LookUpEditBase.SelectedIndexChangedEvent, new RoutedEventHandler(comboBoxEdit_SelectedIndexChangedEvent));
                ProdutoImportCsvBLL.importProdutoGridAddColuna(gridProduto, headerTemplate);

                bStatus.Content = string.Format("{0} {1}.", "Total de linhas no arquivo:", ProdutoImportCsvBLL.totalLinhas);
                biImportarArquivo.IsEnabled = true;
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void comboBoxEdit_SelectedIndexChangedEvent(object sender, RoutedEventArgs e)
        {
            var cbe = (DevExpress.Xpf.Editors.ComboBoxEdit)sender;
            // The header last clicked (tableView1_PreviewMouseDown), else the editor's own column.
            var coluna = gridColumn.FieldName.isEmpty() ? cbe.DataContext.ToString() : gridColumn.FieldName;
            // A column holds one field: its old choice goes before the new one is added.
            int index = colunasSelecionadas.IndexOf(coluna);
            if (index >= 0)
            {
                colunasSelecionadas.RemoveAt(index);
                camposSelecionados.RemoveAt(index);
            }
            if (cbe.SelectedItem is ProdutoImportWrapper campo)
            {
                camposSelecionados.Add(campo.Item);
                colunasSelecionadas.Add(coluna);
            }
        }

        private void tableView1_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var hi = ((DevExpress.Xpf.Grid.TableView)gridProduto.View).CalcHitInfo(e.OriginalSource as DependencyObject);
            if (hi == null) return;
            if (hi.HitTest.Equals(DevExpress.Xpf.Grid.TableViewHitTest.ColumnHeader))
            {
                gridProduto.UnselectAll();
                gridColumn = hi.Column;
            }
        }
    }
}

/*
 * Lets the user search effected entry movements (Movimento) by date range, supplier, sequence, Ide
 * and operation, limited to the logged-in filial, and pick one from the grid. Supplier and
 * operation are typed as codes or chosen through their own search dialogs, and are held in
 * selFornecedor and selOperacao. Their Ide and Codigo feed the filter that callBuscar builds.
 * Enter in the grid, a double click or the select button runs selectedRowDataGrid, which stores
 * the row in selObj and closes, and callers read selObj afterwards.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MibeVio.CRM;
using Entity;
using Entity.Parameter;
using Util.Collections;
using Util.Exceptions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

namespace MibeVio.Estoque.EntradaUIs
{
    /// <summary>
    /// Lógica interna para EntradaUI_Search.xaml
    /// </summary>
    public partial class EntradaUI_Search : IDisposable
    {
        /// <summary>
        /// Starts as an empty Movimento, so closing with Fechar still leaves the caller a non-null
        /// object rather than a chosen row.
        /// </summary>
        public Movimento selObj { get; private set; }

        private SuperBuscaEntradaViewParameter entradaParameter;

        public string ENTRADA;

        private DateTime dtmDataIN;
        private DateTime dtmDataFN;
        private int intSequencia;
        private Guid ide;

        private Cli_For selFornecedor;
        private Operacao selOperacao;

        private delegate void SimpleDelegate();

        private static bool selectAllHandlerRegistered;

        public EntradaUI_Search()
        {
            InitializeComponent();

            this.selObj = new Movimento();
            this.gridControl.ShowLoadingPanel = false;

            this.ENTRADA = 'E'.ToString();

            this.txtSearch_DataIN.EditValue = System.DateTime.Now.Date;
            this.txtSearch_DataFN.EditValue = System.DateTime.Now.Date;
            this.dtmDataIN = System.DateTime.Now.Date;
            this.dtmDataFN = System.DateTime.Now.Date;
            this.intSequencia = 0;
            this.ide = Guid.Empty;

            // Empty placeholders with Codigo 0 and a default Ide, used in the filter until the
            // user picks a supplier or operation.
            this.selFornecedor = new Cli_For();
            this.selOperacao = new Operacao();

            // RegisterClassHandler is process-wide for every TextEdit, so the handler is added
            // only the first time this window is built. SelectAll is deferred through the dispatcher so it
            // runs after the focus handling that would otherwise reset the selection.
            if (!selectAllHandlerRegistered)
            {
                selectAllHandlerRegistered = true;
                EventManager.RegisterClassHandler(typeof(DevExpress.Xpf.Editors.TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) => ((DevExpress.Xpf.Editors.TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((DevExpress.Xpf.Editors.TextEdit)s).SelectAll))));
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Paired with gridControl_AsyncOperationStarted, so the loading panel shows only while an
        /// asynchronous grid operation runs.
        /// </summary>
        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            this.gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            this.gridControl.ShowLoadingPanel = true;
        }

        #region Fornecedor

        /// <summary>
        /// Text that parses as a long is looked up as a supplier code, so "12" loads code 12. Blank
        /// or non-numeric text such as "abc" leaves an empty Cli_For.
        /// </summary>
        private void getFornecedor()
        {
            if (!string.IsNullOrEmpty(this.txtFornecedor.Text))
            {
                if (long.TryParse(this.txtFornecedor.Text, out long codigo))
                    this.selFornecedor = BLL.Cli_ForBLL.get(this.txtFornecedor.getLongValue());
                else
                    this.selFornecedor = new Cli_For();
            }
            else this.selFornecedor = new Cli_For();
        }

        /// <summary>
        /// With search set to true, the dialog has already set the supplier, so the typed text is
        /// not looked up again. A Codigo of 0 shows as an empty box instead of "0".
        /// </summary>
        private void fillFornecedor(bool search = false)
        {
            if (!search) this.getFornecedor();
            this.txtFornecedor.Text = this.selFornecedor.Codigo.ToString();
            this.lblFornecedor__Nome.Label = this.selFornecedor.Nome;
            if (this.selFornecedor.Codigo == 0) this.txtFornecedor.Text = string.Empty;
        }

        private void callSearchFornecedor(string start_filtro)
        {
            using (Cliente_SearchUI csui = new CRM.Cliente_SearchUI(start_filtro, Cli_For.TIPO.FORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null, true))
            {
                csui.ShowDialog();
                // The dialog's result replaces the current supplier and is shown through
                // fillFornecedor(true), which skips the code lookup.
                this.selFornecedor = csui.selectedObject;
                this.fillFornecedor(true);
            }
        }

        private void searchFornecedor_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchFornecedor(this.txtFornecedor.Text);
        }

        private void txtFornecedor_LostFocus(object sender, RoutedEventArgs e)
        {
            this.fillFornecedor();
        }

        private void txtFornecedor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The down arrow opens the supplier search, seeded with the typed text.
            if (e.Key == Key.Down)
            {
                this.callSearchFornecedor(this.txtFornecedor.Text);
            }
        }

        #endregion

        #region Operação

        private void fillOperacao()
        {
            this.txtOperacao.Text = this.selOperacao.Codigo.ToString();
            this.lblOperacao__Nome.Label = this.selOperacao.Nome;
            if (this.selOperacao.Codigo == 0) this.txtOperacao.Text = string.Empty;
        }

        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                // Only entry operations are offered, passing the same 'E' code held in ENTRADA.
                // Errors from the dialog or the display go to the status bar.
                using (MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI sui = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(start_filtro, 'E'.ToString()))
                {
                    sui.ShowDialog();
                    this.selOperacao = sui.selectedObject;
                    this.fillOperacao();
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            this.callSearchOperacao(this.txtOperacao.Text);
        }

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                this.callSearchOperacao(this.txtOperacao.Text);
            }
        }

        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Blank or non-numeric text resets to an empty Operacao, which fillOperacao then
                // shows as a blank box.
                if (!string.IsNullOrEmpty(this.txtOperacao.Text) && int.TryParse(this.txtOperacao.Text, out int codigo))
                    this.selOperacao = BLL.OperacaoBLL.get(int.Parse(this.txtOperacao.Text));
                else this.selOperacao = new Operacao();
                this.fillOperacao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #endregion

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.callBuscar();
        }

        private void callBuscar()
        {
            #region obj pesquisa

            // Every search asks for Efetivada movements of the logged-in filial. An unset supplier
            // or operation contributes its default Ide or Codigo 0 to the filter.
            entradaParameter = new SuperBuscaEntradaViewParameter()
            {
                DateRange = new DateRangeVr(this.txtSearch_DataIN.getDateTimeValue(), this.txtSearch_DataFN.getDateTimeValue()),
                ClienteIde = this.selFornecedor.Ide,
                Sequencia = this.txtSearch_Seq.getIntValue(),
                Ide = this.txtIde.getGuidValue(),
                OperacaoCodigo = this.selOperacao.Codigo,
                Filial = Login.get.Filial.Codigo,
                Efetivacao = Movimento.TIPO_BUSCA_MOVIMENTO.Efetivada
            };

            #endregion

            // The grid's source is replaced on each search. selObj is untouched until a row is
            // chosen.
            this.gridControl.ItemsSource = BLL.MovimentoBLL.listMovimentosEntrada(entradaParameter);
        }

        private void selectedRowDataGrid()
        {
            try
            {
                // A validation ExceptionFP is reported in the status bar and keeps the window
                // open, and any other exception is shown in a message box. Only a successful
                // selection closes the window.
                this.gridControl.validRegistroSelecionado();
                this.selObj = this.gridControl.getSelectedItem<Entity.Movimento>();
                this.Close();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage()); 
            }
        }

        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the grid selects the focused row, while Enter in the search fields runs the
            // search instead.
            if (e.Key == Key.Return) this.selectedRowDataGrid();
        }

        private void txtBuscar_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) this.callBuscar();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            this.selectedRowDataGrid();
        }

        private void btnSelecionar_Click(object sender, RoutedEventArgs e)
        {
            this.selectedRowDataGrid();
        }
    }
}

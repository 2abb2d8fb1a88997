/*
 * Lets the user pick earlier sales records by date range, sequence number, branch, client and
 * operation, and copy their products into the record given to the constructor. The search sends
 * the criteria and the list of record ids already imported to
 * MovimentoBLL.listMovimentosComProdutos and binds the result to the grid. The import re-reads
 * each selected row by id, merges it into the target record, adds its id to the shared list and
 * then recalculates the client commission. The branch, client and operation fields each hold a
 * selected object that is reloaded from typed codes or picker dialogs and shown again through its
 * fill method.
 */
using Entity;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraReports.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using DevExpress.XtraPrinting;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Core;
using System.Windows.Documents;
using BLL;
using static Entity.Keys;
using Entity.Enumerators;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity.Configs;
using MibeVio.CRM;
using BLL.Configs;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Lógica interna para SaidaUI_ImportProdutos.xaml
    /// </summary>
    public partial class SaidaUI_ImportProdutos : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {

        /// <summary>
        /// Results of the last search and the grid's data source; replaced on each search.
        /// </summary>
        List<Movimento> movs = new List<Movimento>();

        Movimento selMovimento;
        /// <summary>
        /// Ids of records already imported. Each successful import appends to it, so a caller that
        /// passes its own list sees the additions.
        /// </summary>
        public List<Guid> listMovimentosImportados = new List<Guid>();
        Cli_For selCliente;
        Filial selFilial;
        Operacao selOperacao;

        DateTime dataIN;
        DateTime dataFN;
        int sequencia;
        /// <summary>
        /// Access mode given to App.valCurrentUserActive during start-up.
        /// </summary>
        TIPO tipoTela = TIPO.CONSULTAR;
        /// <summary>
        /// Replaced by the stored settings in initializeWindow; the checkbox handler edits and
        /// saves this same instance.
        /// </summary>
        SaidaImportProdutosConfig importProdutosConfig = new SaidaImportProdutosConfig();

        public SaidaUI_ImportProdutos(Movimento movimento, TIPO tipo = TIPO.CONSULTAR, List<Guid> listMovimentosImportados = null)
        {
            selMovimento = movimento;
            selCliente = movimento.Cli_For;
            selOperacao = new Operacao();
            tipoTela = tipo;
            // A null argument yields a new empty list, so later Add calls never hit null.
            this.listMovimentosImportados = listMovimentosImportados ?? new List<Guid>();
            initializeWindow();
        }

        private void initializeWindow()
        {
            // The theme is set before InitializeComponent so the controls are built with the
            // user's theme.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme()); //Tema da Interface
            InitializeComponent();
            App.valCurrentUserActive(tipoTela);
            PermissionValidatorBLL.valPermissao(Tela.ImportarProdutosMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.ImportarProdutosMovimento.logAcessou(), Tela.ImportarProdutosMovimento);
            // Starts with the login branch, so the first search is limited to it until the user
            // changes the branch field.
            selFilial = Login.get.Filial;
            fillOperacao();
            fillCliente();
            // Passing true shows the branch already in selFilial rather than parsing the empty
            // text box.
            fillFilial(true);
            // The default range covers the last 30 days up to today, with both ends at midnight.
            txtSearch_DataIN.EditValue = DateTime.Now.Date.AddDays(-30);
            txtSearch_DataFN.EditValue = DateTime.Now.Date;

            // The settings are loaded before the checkbox is set, so the change handler, which
            // writes the object back, works on stored values and not on defaults.
            importProdutosConfig = SaidaImportProdutosConfigBLL.get();
            chkManterFilialOriginal.IsChecked = importProdutosConfig.ManterFilialOriginal;
            // Only users for whom isMibevio() is true see the button to open a record.
            btnAbrirMovimento.Visibility = Login.get.isMibevio().toVisibility();
        }

        private void DXRibbonWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Escape)
                Hide();
        }

        public void updateLinq()
        {
            // Status filter and search kind passed to the BLL query as fixed values for this
            // screen.
            string STATUS_NFCE_TODOS = "S";
            Movimento.TIPO_BUSCA_MOVIMENTO TIPO_BUSCA_MOVIMENTO = Movimento.TIPO_BUSCA_MOVIMENTO.NAO_TRATADA;


            dataIN = txtSearch_DataIN.getDateTimeValue();
            dataFN = txtSearch_DataFN.getDateTimeValue();
            sequencia = txtSearch_Seq.getIntValue();

            // The id list is passed so the query can leave out records already merged into the
            // target.
            movs = MovimentoBLL.listMovimentosComProdutos(dataIN, dataFN, STATUS_NFCE_TODOS, TIPO_BUSCA_MOVIMENTO, selFilial.Codigo, selCliente.Ide, selOperacao.Codigo, true, sequencia, false, listMovimentosImportados);
            grid.ItemsSource = movs;
            grid.RefreshData();
            // Clears the selection after each reload so an import only acts on rows picked from
            // the current results.
            tableView1.DataControl.UnselectAll();

        }

        /// <summary>
        /// Dates are only required when no sequence number is typed; a sequence of 0 means the
        /// search relies on the date range.
        /// </summary>
        private void validForm()
        {
            if (txtSearch_Seq.getIntValue() == 0)
            {
                // The check treats 1 January 1900 as the empty date.
                if (txtSearch_DataIN.getDateTimeValue() == new DateTime(1900, 1, 1))
                    throw new ExceptionFP("Data inicial é obrigatória");

                if (txtSearch_DataFN.getDateTimeValue() == new DateTime(1900, 1, 1))
                    throw new ExceptionFP("Data final é obrigatória");

                // A start date later than the end date is rejected, for example 10/05 to 01/05.
                // Equal dates pass.
                if (txtSearch_DataIN.getDateTimeValue() > txtSearch_DataFN.getDateTimeValue())
                    throw new ExceptionFP("Data inicial deve ser menor do que a final!");
            }
        }
        /// <summary>
        /// Validation errors (ExceptionFP) go to the status bar; any other exception is shown in a
        /// message box.
        /// </summary>
        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();
                updateLinq();
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void btnImportar_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                validSelectedRowManutencao();

                // Rows are handled one at a time. If one fails, the records before it stay merged
                // and listed, the commission update is skipped and the window stays open showing
                // the error.
                foreach (int i in tableView1.Grid.GetSelectedRowHandles())
                {

                    // The full record is loaded by the row's Ide instead of using the grid object.
                    Movimento mov = MovimentoBLL.get(grid.getValueFromRow<Guid>(tableView1, "Ide", i));

                    // The stored setting decides whether products keep the branch of their source
                    // record.
                    MovimentoBLL.importProdutosMovimentoAgrupado(mov, selMovimento, importProdutosConfig.ManterFilialOriginal);

                    listMovimentosImportados.Add(mov.Ide);
                }

                // Runs once after every selected record has been merged.
                MovimentoBLL.updateClienteComissao(selMovimento);

                Close();

            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }


        private void validSelectedRowManutencao()
        {
            if (tableView1.Grid.GetSelectedRowHandles().Length == 0)
                throw new Exception("Selecione ao menos um registro");
        }

        /// <summary>
        /// Opens the chosen record in the sales view. The -1 row handle is passed instead of a
        /// selected handle.
        /// </summary>
        private void btnAbrirMovimento_Click(object sender, RoutedEventArgs e)
        {
            bStatus.resetContent();
            try
            {
                grid.validSelectedRows();
                var mov = MovimentoBLL.get(grid.getValueFromRow<Guid>(tableView1, "Ide", -1));
                Saidas_View.openMovimento(mov);
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        #region Operacao

        private void fillOperacao()
        {
            txtOperacao.Text = selOperacao.Codigo.ToString();
            lblOperacao__Nome.Label = selOperacao.Nome;
            // Code 0 means no operation, so the box is left blank instead of showing "0".
            if (selOperacao.Codigo == 0) txtOperacao.Text = string.Empty;

        }

        private void callSearchOperacao(string start_filtro)
        {
            using (OperacaoSearchUI win = new OperacaoSearchUI(start_filtro, "S", "", false, null, false))
            {
                win.ShowDialog();
                // Whatever the dialog returns replaces the current operation before the fields are
                // refilled.
                selOperacao = win.selectedObject;
                fillOperacao();
            }
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.Text);
        }

        private void txtOperacao_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callSearchOperacao(txtOperacao.Text);
        }

        /// <summary>
        /// Non-numeric or empty text clears the operation. A numeric code is first checked against
        /// the logged-in user's allowed operations and then loaded as an outgoing operation; any
        /// error also clears it.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(txtOperacao.Text))
                {
                    int rec;
                    if (Int32.TryParse(txtOperacao.Text, out rec))
                    {
                        FuncionarioBLL.validOperacao(Login.get.User, txtOperacao.getIntValue());
                        selOperacao = OperacaoBLL.get(txtOperacao.getIntValue(), ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.SAIDA, "");
                    }
                    else
                        selOperacao = new Operacao();
                }
                else
                    selOperacao = new Operacao();

                fillOperacao();
            }
            catch (ExceptionFP ex)
            {
                selOperacao = new Operacao();
                fillOperacao();
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                selOperacao = new Operacao();
                fillOperacao();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }
        #endregion


        #region Cliente
        private void fillCliente()
        {
            txtCliente.Text = selCliente.Codigo.ToString();
            lblCliente__Nome.Label = selCliente.Nome;
            // A client code of 0 is shown as a blank box.
            if (selCliente.Codigo == 0) txtCliente.Text = string.Empty;

        }

        private void callSearchCliente(string start_filtro)
        {
            using (Cliente_SearchUI win = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SAIDAS, null, true))
            {
                win.ShowDialog();
                // The picker's result replaces the current client.
                selCliente = win.selectedObject;
                fillCliente();
            }
        }
        private void txtCliente_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == System.Windows.Input.Key.Down)
                    callSearchCliente(txtCliente.Text);

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());

            }
        }

        /// <summary>
        /// Same handling as the operation field, but the code is parsed as a 64-bit number and no
        /// user check runs.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(txtCliente.Text))
                {
                    long rec;
                    if (Int64.TryParse(txtCliente.Text, out rec))
                    {
                        selCliente = Cli_ForBLL.get(txtCliente.getLongValue());
                    }
                    else
                        selCliente = new Cli_For();
                }
                else
                    selCliente = new Cli_For();

                fillCliente();
            }
            catch (ExceptionFP ex)
            {
                selCliente = new Cli_For();
                fillCliente();
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                selCliente = new Cli_For();
                fillCliente();
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchCliente(txtCliente.Text);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());

            }
        }

        #endregion

        #region Filiais
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search win = new FilialUI_Search(start_filtro))
            {
                win.ShowDialog();
                // The dialog's result replaces the branch; fillFilial(true) only shows it.
                selFilial = win.filialSelected;
                fillFilial(true);
            }
        }

        private void txtFilial_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
                callFilialSearch(txtFilial_Codigo.Text);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                fillFilial(false);
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial_Codigo.Text);
        }
        #endregion

        /// <summary>
        /// Saves the setting each time the box changes, so it stays for later imports; only
        /// ExceptionFP is caught here.
        /// </summary>
        private void chkManterFilialOriginal_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                importProdutosConfig.ManterFilialOriginal = chkManterFilialOriginal.IsChecked.Value;
                SaidaImportProdutosConfigBLL.save(importProdutosConfig);
            }
            catch (ExceptionFP ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        /// <summary>
        /// With search false, the branch is reloaded from the code box's display text, and
        /// non-numeric text clears it. With true, the branch already in selFilial is only shown.
        /// </summary>
        private void fillFilial(bool search)
        {
            if (search == false)
            {
                int rec;
                if (Int32.TryParse(txtFilial_Codigo.DisplayText, out rec))
                    selFilial = FilialBLL.get(txtFilial_Codigo.getIntValue());
                else
                    selFilial = new Filial();
            }
            txtFilial_Codigo.Text = selFilial.Codigo.ToString();
            lblFilial__Nome.Label = selFilial.Nome;
            // Code 0 shows a blank box, as in the other fill methods.
            if (selFilial.Codigo == 0) txtFilial_Codigo.Text = string.Empty;
        }
    }
}

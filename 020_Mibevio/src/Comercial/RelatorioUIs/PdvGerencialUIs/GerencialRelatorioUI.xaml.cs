/*
 * Shows the list of managerial report types in a grid and turns the chosen row into the matching
 * report action for the current cash movement. The grid is filled and its first row focused as
 * soon as the window is built, so Enter works at once. The select button, a double-click and Enter
 * all go through selectedRowDataGrid, which reads the row's type, closes this window and then
 * dispatches it to callPrintRelGerenciais. After the window closes, the caller can read the public
 * fields solicitarSenhaPDV and tipoRelatorio.
 */
using Entity;
using Util.Exceptions;
using BLL;
using DevExpress.Xpf.WindowsUI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.RelatoriosGerenciaisEnumerators;
using MibeVio.Comercial.SaidaUIs;

namespace MibeVio.Comercial.RelatorioUIs.PdvGerencialUIs
{
    public partial class GerencialRelatorioUI : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Cash movement passed to the thermal print of cancelled items; only that report uses it.
        /// </summary>
        private Financeiro_Caixa_Mov caixa_Mov;
        /// <summary>
        /// Set to true when the user lacks permission for the cancelled-items report, so the caller
        /// can ask for a password.
        /// </summary>
        public bool solicitarSenhaPDV;
        /// <summary>
        /// Last type picked in the grid, stored before this window closes.
        /// </summary>
        public TipoRelatorioGerencial tipoRelatorio;
        /// <summary>
        /// Passed on to the report windows this one opens.
        /// </summary>
        private Keys.TIPO tipoKey;
            
        public GerencialRelatorioUI(Financeiro_Caixa_Mov caixa_Mov, Keys.TIPO tipoKey)
        {
            this.tipoKey = tipoKey;
            initializeWindow();
            this.caixa_Mov = caixa_Mov;
        }
        private void initializeWindow()
        {
            this.InitializeComponent();

            preencheListRelatorios();
            setFocoPrimeiraLinhaGrid();
        }
        private void setFocoPrimeiraLinhaGrid()
        {
            // Focus, move to the first row and select index 0, so the first report type is active
            // without clicking.
            this.gridControl.Focus();
            this.gridControl.View.MoveFirstRow();
            this.gridControl.SelectItem(0);
        }
        private void preencheListRelatorios()
        {
            this.gridControl.ItemsSource = RelatorioGerencial.listTipoRelatorio();
        }
        private void selectedRowDataGrid()
        {
            try
            {
                // Throws when no row is selected; the catch below shows that message to the user.
                this.gridControl.validRegistroSelecionado();
                tipoRelatorio = this.gridControl.getSelectedItem<RelatorioGerencial>().Tipo;
                // The window closes before the report runs, so the report dialogs open without
                // this list behind them.
                this.Close();
                callPrintRelGerenciais(tipoRelatorio);
            }
            catch (ExceptionFP ex) { mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Exclamation); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }
        }
        private void callPrintRelGerenciais(TipoRelatorioGerencial tipo)
        {
            try
            {
                // Cancelled items uses the boolean permission check, so a refusal ends in a
                // password request instead of an exception.
                if (tipo.Equals(TipoRelatorioGerencial.RelatorioItemCancelados))
                {
                    if (PermissionValidatorBLL.valPermissaoBool(Tela.Rel_Item_Cancelado_PDV, TipoPermissionEnumerator.Permitir))
                    {
                        // The access is logged before the ticket is printed.
                        LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Rel_Item_Cancelado_PDV.logAcessou(), Tela.Rel_Item_Cancelado_PDV);
                        TicketBLL.printTermica_ItensCancelados(caixa_Mov);
                    }
                    else
                    {
                        solicitarSenhaPDV = true;
                        this.Close();
                    }
                }
                else if (tipo.Equals(TipoRelatorioGerencial.RelatorioResumoProdutosVendidos))
                {
                    ResumoProdutoVendidoRelatorioUI produtovendido = new ResumoProdutoVendidoRelatorioUI(tipoKey);
                    produtovendido.ShowDialog();
                }
                else if (tipo.Equals(TipoRelatorioGerencial.exportarXMLparaCte) && PermissionValidatorBLL.valPermissao(Tela.NFe_ExportXML, TipoPermissionEnumerator.Permitir))
                {
                    try
                    {
                        NFe_ExportXMLUI xmlPedido = new NFe_ExportXMLUI();
                        xmlPedido.ShowDialog();
                    }
                    catch (Exception ex) { mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Exclamation); }

                }
                else if (tipo.Equals(TipoRelatorioGerencial.RelatorioTotalizadorTef))
                {
                    RelatorioTotalizadorTefUI totaliadorFormaPagamento = new RelatorioTotalizadorTefUI(tipoKey);
                    totaliadorFormaPagamento.ShowDialog();
                }
                else
                {
                    // Every type not matched above opens this summary window, and the type itself
                    // is passed in.
                    ResumoNotaEntregaRelatorioUI resumoNotaEntrega = new ResumoNotaEntregaRelatorioUI(tipo, tipoKey);
                    resumoNotaEntrega.ShowDialog();
                }
            }
            catch (ExceptionFP ex) { mensagemPdv(ex.getExceptionMessage(), MessageBoxImage.Exclamation); }
            catch (Exception ex) { MessageBox.Show(ex.getExceptionMessage()); }

        }
        /// <summary>
        /// Shows a WinUI message box with an empty caption and only an OK button; it returns true
        /// when it is closed with OK.
        /// </summary>
        private bool mensagemPdv(string msg, MessageBoxImage img = MessageBoxImage.None)
        {
            MessageBoxResult result = WinUIMessageBox.Show(GetWindow(this), string.Empty, msg, MessageBoxButton.OK, img);
            return result == MessageBoxResult.OK;
        }


        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void btnSelecoinar_Click(object sender, RoutedEventArgs e)
        {
            selectedRowDataGrid();
        }
        private void gridControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            selectedRowDataGrid();
        }
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }
        private void gridControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
            {
                // Marking Enter as handled during the preview phase keeps the grid from processing
                // that key itself.
                e.Handled = true;
                selectedRowDataGrid();
            }
        }



    }
}

/*
 * A list screen for Operacao records, hosted in the Principal window. It has a name search, a
 * multi-select type combo and ribbon actions for new, edit, delete and clone. refreshGrid checks a
 * view permission, reads the filters, uses both S and E when no type is checked, and loads every
 * matching record into the grid in one call. Edit and delete find the selected row by Ide. All
 * errors are written to winPai.bResult. Delete runs its steps in order: row check, Bridge-mode
 * block, delete permission, confirmation, then delete, log and refresh.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Util.Extensions;

namespace MibeVio.Configuracoes.OperacaoUIs
{
    public partial class Operacao_View : UserControl
    {
        public Operacao_View(Principal p)
        {
            // Runs before InitializeComponent, so if it throws, the control is never built.
            App.valCurrentUserActive(Login.get.TipoSerial);

            InitializeComponent();

            winPai = p;

            // All types start checked, which matches the fallback to both S and E in refreshGrid.
            cbTipo.SelectAllItems();
            txtSearch_Nome.Focus();
        }

        #region Variaveis
        private Principal winPai;

        private string criteria = String.Empty;
        private List<string> entrada_saida = new List<string>();
        #endregion

        #region Metodos
        public void refreshGrid()
        {
            try
            {
                // If this check throws, the grid keeps its previous items and only the message is
                // shown.
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarOperacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                this.criteria = txtSearch_Nome.getStringValue();

                this.entrada_saida = cbTipo.getStringValues();

                // With no type checked the search uses both S and E, so it returns the same rows
                // as with both checked.
                if (entrada_saida.isEmpty())
                    this.entrada_saida = new List<string>()
                    {
                        OperacaoTipoEntradaSaidaEnumerator.S.toString(),
                        OperacaoTipoEntradaSaidaEnumerator.E.toString()
                    };

                gridControl.ItemsSource = OperacaoBLL.list(this.criteria, this.entrada_saida, "", "");
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void validSelectedRow()
        {
            // Callers rely on this exception's message reaching bResult through their catch
            // blocks.
            if (tableView1.Grid.GetSelectedRowHandles().Length.isZero())
                throw new Exception("Selecione um registro.");
        }
        #endregion

        #region Eventos

        #region Ribbon
        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Opened without waiting, so the grid is not refreshed after a new record is
                // saved.
                new OperacaoUI().Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void callEdit()
        {
            try
            {
                // The Ide is validated against the selected row and the record is reloaded from
                // the BLL before the editor opens.
                new OperacaoUI(OperacaoBLL.get(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"))).Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e) => callEdit();

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => callEdit();

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();
                CommonBLL.verifBlockedByModoBridge();

                PermissionValidatorBLL.valPermissao(Tela.Operacao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                // Code and name are read before deleting, because both the confirmation text and
                // the log entry need them.
                String codigo = gridControl.getStringValueFromSelectedItem("Codigo");
                String descricao = gridControl.getStringValueFromSelectedItem("Nome");

                // Any answer other than OK leaves the record in place.
                if (WinUIMessageBox.Show(Window.GetWindow(this),
                                            codigo + " - " + descricao,
                                            "Tem certeza que deseja remover o item?",
                                            MessageBoxButton.OKCancel,
                                            MessageBoxImage.Exclamation).Equals(MessageBoxResult.OK))
                {
                    OperacaoBLL.del(gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
                    // The log entry names the deleted code under the Operacao screen and the
                    // Apagar permission type.
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar,
                                Tela.Operacao.logApagou(codigo),
                                Tela.Operacao);
                    refreshGrid();
                }
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e) => refreshGrid();
        #endregion

        private void biClone_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The clone dialog is modal, and refreshGrid runs after it closes whether or not a
                // clone was saved.
                gridControl.validRegistroSelecionado();
                new OperacaoCloneUI(tableView1.Grid.getSelectedItem<Operacao>()).ShowDialog();
                refreshGrid();
            }
            catch (Exception ex)
            {
                winPai.bResult.setExceptionMessage(ex);
            }
        }

        private void txtBuscar_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter in the search box runs the same refresh as the Buscar button.
            if (e.Key.Equals(System.Windows.Input.Key.Return))
                refreshGrid();
        }
        #endregion
    }
}

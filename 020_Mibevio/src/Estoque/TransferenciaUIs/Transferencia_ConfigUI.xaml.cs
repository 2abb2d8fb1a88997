/*
 * Loads the stock-transfer settings into three checkboxes and a price-table field, and saves them
 * back as a new settings object when the user confirms. The constructor checks access permission
 * and logs the visit before filling the form. Confirming, by button or F2, checks permission
 * again, logs, saves, asks the user to reopen the screen and closes the window. The cost-table
 * checkbox switches the price-table field between cost and sale tables, and Escape or Cancel close
 * without saving.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Estoque.TransferenciaUIs
{
    public partial class Transferencia_ConfigUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// fillForm runs after InitializeComponent because it writes into the XAML controls, which
        /// exist only once that call returns.
        /// </summary>
        public Transferencia_ConfigUI()
        {
            InitializeComponent();

            //valida a permissao de acesso
            PermissionValidatorBLL.valPermissao(Tela.Transferencia_Config, TipoPermissionEnumerator.Permitir, null);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Transferencia_Config.logAcessou(), Tela.Transferencia_Config, false);

            fillForm();
        }

        private void fillForm()
        {
            Transferencia_Config cfg = Transferencia_ConfigBLL.get();
            chkProdutoSemEstoque.IsChecked = cfg.Produto_Sem_Estoque;
            chkTransferenciaComPreco.IsChecked = cfg.Transferencia_Com_Preco;
            chkMostrarTabelaCusto.IsChecked = cfg.Mostrar_Tabela_Custo;

            // Only the stored price-table id is kept in the settings, so the full price table is
            // looked up by that id for the field to display it.
            fieldTabelaPreco.TabelaPreco = TabelaPrecoBLL.get(cfg.TabelaPreco__Ide);
        }

        /// <summary>
        /// Checked limits the price-table field to cost tables and unchecked to sale tables, so the
        /// field follows the checkbox as the user toggles it.
        /// </summary>
        private void chkMostrarTabelaCusto_EditValueChanged(object sender, EditValueChangedEventArgs e) => fieldTabelaPreco.atualizarTipoTabela(chkMostrarTabelaCusto.IsChecked.Value ? TabelaPreco.TipoTabela.PRECO_CUSTO : TabelaPreco.TipoTabela.PRECO_VENDA);

        #region Eventos
        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => callConfirmar();

        /// <summary>
        /// Shared by the Confirm button and the F2 hotkey. The settings object is built fresh from
        /// the controls, so any setting not assigned below is saved with its default value.
        /// </summary>
        private void callConfirmar()
        {
            //validacao de permissao
            PermissionValidatorBLL.valPermissao(Tela.Transferencia_Config, TipoPermissionEnumerator.Permitir, null);
            LogBLL.save(TipoPermissionEnumerator.Gravar, "Gravou configurações da tela de Tranferência de Estoque", Tela.Transferencia_Config, false);

            Transferencia_Config cfg = new Transferencia_Config();
            cfg.Produto_Sem_Estoque = chkProdutoSemEstoque.IsChecked.Value;
            cfg.Transferencia_Com_Preco = chkTransferenciaComPreco.IsChecked.Value;
            cfg.Mostrar_Tabela_Custo = chkMostrarTabelaCusto.IsChecked.Value;
            cfg.TabelaPreco__Ide = fieldTabelaPreco.TabelaPreco.Ide;


            Transferencia_ConfigBLL.save(cfg);
            MessageBox.Show("Para que as configurações sejam aplicadas fecha e abra a tela novamente");
            this.Close();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close();
        #endregion

        #region Hotkeys
        /// <summary>
        /// F2 confirms and Escape closes. Exceptions from callConfirmar, such as a failed
        /// permission check, are caught here and shown in the status bar instead of escaping the
        /// key handler.
        /// </summary>
        private void DXWindow_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == System.Windows.Input.Key.F2)
                    callConfirmar();
                else if (e.Key == System.Windows.Input.Key.Escape)
                    this.Close();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }
        #endregion

        /// <summary>
        /// Called with no argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

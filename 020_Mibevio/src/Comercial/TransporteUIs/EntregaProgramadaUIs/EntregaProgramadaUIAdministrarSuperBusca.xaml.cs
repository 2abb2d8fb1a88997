/*
 * Edits the filters for managing scheduled deliveries (client, product, branch and a flag to skip
 * final-zero balances), all held in an EntregaProgramadaAdministrarParameter supplied by the
 * caller. The constructor deep-clones that object first, so cancelling can hand back the untouched
 * values. Client and product are written into the parameter as soon as a lookup or a focus change
 * resolves them. Branch and the checkbox are copied in only on confirm.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Parameter;
using MibeVio.Estoque;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Cli_For;
using static Entity.EnumExtends<Entity.Enumerators.MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator>;

namespace MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs
{
    public partial class EntregaProgramadaUIAdministrarSuperBusca : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Public so the opener can read the result after ShowDialog; closeForm and clearForm point
        /// it at other instances, so read it from the window, not from the reference passed in.
        /// </summary>
        public EntregaProgramadaAdministrarParameter parameter = new EntregaProgramadaAdministrarParameter();
        /// <summary>
        /// Snapshot for closeForm; being a deep clone, later changes to parameter's Produto or
        /// Cliente do not reach it.
        /// </summary>
        private EntregaProgramadaAdministrarParameter parameterOriginal = new EntregaProgramadaAdministrarParameter();

        public EntregaProgramadaUIAdministrarSuperBusca(EntregaProgramadaAdministrarParameter parameter)
        {
            InitializeComponent();

            this.parameter = parameter;
            // Must run before fillForm or any handler changes parameter, or the snapshot would
            // already hold edited values.
            parameterOriginal = DeepCopyByExpressionTrees.deepCloneByExpressionTree(this.parameter, null);
            fillForm();
        }

        public void Dispose()
        {
        }

        private void fillForm()
        {
            fillCliente();
            fillProduto();
            txtFilial.Filial = parameter.Filial;
            chkNaoBuscarSaldoZero.IsChecked = parameter.NaoBuscarSaldoFinalZero;
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmForm();
        private void confirmForm()
        {
            // Cliente and Produto need no copy here because the lookup and LostFocus handlers
            // already stored them.
            parameter.NaoBuscarSaldoFinalZero = (bool)chkNaoBuscarSaldoZero.IsChecked;
            parameter.Filial = txtFilial.Filial;
            DialogResult = true;
            Close();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => closeForm();
        private void closeForm()
        {
            // Only the field is swapped; a Cliente or Produto assigned while editing stays on the
            // object the constructor received.
            parameter = parameterOriginal;
            DialogResult = false;
            Close();
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e) => clearForm();

        private void clearForm()
        {
            // A fresh parameter object resets every filter to its default, and the form is redrawn
            // from it.
            parameter = new EntregaProgramadaAdministrarParameter();
            fillForm();
        }

        #region SuperBusca
        private void searchProduto_Click(object sender, RoutedEventArgs e) => callSearchProduto(txtProduto.Text);

        private void txtProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSearchProduto(txtProduto.Text);
        }

        private void callSearchProduto(string produtoRelacionado)
        {
            try
            {
                using (ProdutoSearchUI produtoSearchUI = new ProdutoSearchUI(produtoRelacionado, new SuperBuscaProdutoParameter(), Produto_Search_Config.WINDOWS_PROD_SEARCH.CADASTRO_PRODUTO))
                {
                    // The product is replaced only when the search dialog returns true; cancelling
                    // keeps the current selection.
                    if (produtoSearchUI.ShowDialog().Value)
                    {
                        parameter.Produto = produtoSearchUI.selectedObject;
                        fillProduto();
                    }
                }
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fillProduto()
        {
            txtProduto.EditValue = parameter.Produto.getCodigo_PadraoFilial;
            lblProduto_Nome.Label = parameter.Produto.Nome;
        }

        private void clearProduto()
        {
            parameter.Produto = new Produto();
            fillProduto();
        }

        private void txtProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            // A typed code is resolved through ProdutoBLL when the field loses focus; an empty box
            // resets to a new blank Produto, so fillProduto still has an object to read.
            if (txtProduto.getStringValue().isNotEmpty())
                parameter.Produto = ProdutoBLL.getAllCodigoForMovimento_OnlyProduto(txtProduto.getStringValue());
            else parameter.Produto = new Produto();

            fillProduto();
        }

        private void fillCliente()
        {
            // emptyIfZero leaves the box blank when Codigo is 0.
            txtCliente.Text = parameter.Cliente.Codigo.emptyIfZero();
            lblCliente__Nome.Label = parameter.Cliente.Nome;
        }

        private void callSearchCliente(string start_filtro)
        {
            using (MibeVio.CRM.Cliente_SearchUI cliente_SearchUI = new MibeVio.CRM.Cliente_SearchUI(start_filtro, TIPO.Cliente, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {
                // The dialog result is not checked, so whatever selectedObject holds when the
                // search closes becomes the client.
                cliente_SearchUI.ShowDialog();
                parameter.Cliente = cliente_SearchUI.selectedObject;
                fillCliente();
            }
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearchCliente(txtCliente.Text);
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // Non-empty text is read as a numeric code and loaded with Cli_ForBLL.get; empty text
            // yields a blank Cli_For.
            parameter.Cliente = txtCliente.Text.isNotEmpty() ? Cli_ForBLL.get(txtCliente.getLongValue()) : new Cli_For();

            fillCliente();
        }

        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MibeVio.CRM.ClienteUI clienteUI = new MibeVio.CRM.ClienteUI(true))
                {
                    clienteUI.ShowDialog();
                    parameter.Cliente = clienteUI.selectedObject;
                    fillCliente();
                }
            }
            catch (ExceptionFP ex)
            {
                // ExceptionFP messages go to the status bar; any other failure is shown in a
                // message box.
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.Text);
        }

        /// <summary>
        /// Handled on the window's KeyUp, so F2, F5 and Escape work from any field; Down in the
        /// client and product boxes opens their searches instead.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                confirmForm();
            else if (e.Key.Equals(Key.F5))
                clearForm();
            else
            if (e.Key.Equals(Key.Escape))
                closeForm();
        }
        #endregion

        /// <summary>
        /// Called with no argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

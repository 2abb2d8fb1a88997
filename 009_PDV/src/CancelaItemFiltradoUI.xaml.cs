/*
 * Lets the operator pick one sale line from a grid for cancellation, and reports the choice
 * through public fields that the caller reads after the dialog closes. Confirming reads the
 * selected row's line number, and when a cancellation reason is required it asks for the reason
 * and observation through Cancela_ItemUI, which is locked to that line. Select All sets
 * cancelaTodos and then runs the same confirmation. A failed confirmation shows a message and
 * leaves the window open, while Escape closes it with DialogResult false.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Entity;
using Enumerators = Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;

namespace PDV
{
    public partial class CancelaItemFiltradoUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Value of the "Linha" column of the confirmed row, not its index in the grid.
        /// </summary>
        public int linha = 0;
        public List<Movimento_Linha_PDV> listMovimento = new List<Movimento_Linha_PDV>();
        public Funcionario selVendedor = new Funcionario();
        public MotivoCancelamento MotivoCancelamento = new MotivoCancelamento();
        /// <summary>
        /// Set by Select All before confirming, and cleared again when that confirmation fails.
        /// </summary>
        public bool cancelaTodos = false;
        /// <summary>
        /// Observation text copied from the reason dialog; it stays empty when no reason was
        /// required.
        /// </summary>
        public string Obs = string.Empty;

        public CancelaItemFiltradoUI(List<Movimento_Linha_PDV> listMovimento, Funcionario Vendedor)
        {
            InitializeComponent();
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.listMovimento = listMovimento;
            selVendedor = Vendedor;
            fillListProdutos(listMovimento);
            // fillListProdutos clears the selection, so the first row is selected again here,
            // which lets Return confirm at once.
            gridProdutos.selectFirstItem();
        }

        private void fillListProdutos(List<Movimento_Linha_PDV> listMovimento)
        {
            gridProdutos.DataContext = listMovimento;
            gridProdutos.RefreshData();
            gridProdutos.SelectedItem = null;
        }

        private void callConfirm()
        {
            try
            {
                // A row validation failure throws here and goes to the catch below, so the window
                // stays open.
                linha = gridProdutos.getIntValueFromSelectedItemAndValidateRow("Linha");
                //Cancelar certeza
                bool buscaValidador = BLL.PermissionValidatorBLL.valPermissaoObrigatoriedadeBool(Tela.MotivoCancelamentoItem,
                    Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
                if (buscaValidador)
                {
                    // Passing the line number as maxLinhas together with cancelaByCodigo true
                    // fixes that dialog's Linha to this row and hides its line field: with row 3
                    // selected, the dialog asks only for the reason and the observation.
                    using (Cancela_ItemUI ciu = new Cancela_ItemUI(linha, selVendedor, false, MotivoCancelamento.TIPO_CANCELAMENTO.ITEM, true))
                    {

                        // Cancelling the reason dialog throws, and that clears cancelaTodos and
                        // keeps this window open.
                        if (ciu.ShowDialog().Value)
                        {
                            MotivoCancelamento = ciu.MotivoCancelamento;
                            Obs = ciu.Obs;
                            DialogResult = true;
                        }
                        else
                            throw new ExceptionFP("Obrigatório motivo para cancelar item.");
                    }
                }
                else
                    DialogResult = true;

                // Reached only after DialogResult has been set to true on one of the two paths
                // above.
                this.Close();
            }
            catch (Exception ex)
            {
                // Undoes a Select All that couldn't be confirmed, so the caller never sees
                // cancelaTodos true without a confirmation.
                cancelaTodos = false;
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void btnOK_Click(object sender, RoutedEventArgs e) { callConfirm(); }
        private void tableViewProdutos_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                this.callConfirm();
            // F2 acts like the Select All button.
            if (e.Key.Equals(Key.F2))
                this.callSelecionaTodos();
        }
        private void callSelecionaTodos()
        {
            cancelaTodos = true;
            callConfirm();
        }
        private void tableViewProdutos_RowDoubleClick(object sender, RowDoubleClickEventArgs e) { this.callConfirm(); }
        private void btnSelecionarTodos_Click(object sender, RoutedEventArgs e) { callSelecionaTodos(); }
        #region Dispose
        public void Dispose()
        {
        }
        #endregion

        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                e.Handled = true;
                DialogResult = false;
                Close();
            }
        }
    }
}

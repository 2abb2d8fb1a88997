/*
 * Edits the purchase-order number and order item of one Movimento_Produto. The constructor loads
 * xPed and nItemPed into the two editors. save writes the editor text back onto the same object
 * and closes with DialogResult true. The save button or Enter saves, while Escape closes with
 * false and leaves the object unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;
using Entity;
using BLL;
using DevExpress.Xpf.Editors;



namespace MibeVio.Comercial.SaidaUIs
{
    public partial class SaidaUIInformacoesPedido : DevExpress.Xpf.Core.ThemedWindow
    {
        #region Atributos
        Movimento_Produto movimentoProduto;
        #endregion Atributos

        #region Propriedades
        #endregion Propriedades

        public SaidaUIInformacoesPedido(Movimento_Produto movimentoProduto)
        {
            InitializeComponent();
            this.movimentoProduto = movimentoProduto;
            fillForm();
        }

        #region Metodos Privados
        private void fillForm()
        {
            txtPedido.EditValue = movimentoProduto.xPed;
            txtItem.EditValue = movimentoProduto.nItemPed;

            txtPedido.Focus();
        }

        private void save()
        {
            try {

                // The caller's own object is modified in place, so the caller reads the new values
                // through its reference. Any exception goes to bStatus and keeps the window open.
                this.movimentoProduto.xPed      = txtPedido.getStringValue();
                this.movimentoProduto.nItemPed  = txtItem.getStringValue();

                this.DialogResult = true;
            } catch(Exception ex) { bStatus.setExceptionMessage(ex); }
        }
        #endregion Metodos Privados

        #region Eventos

        private void btnSalvar_Click(object sender, RoutedEventArgs e) { save(); }
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter anywhere in the window saves, not only in the last editor.
            if(e.Key.Equals(Key.Return)) { save(); }
            else if(e.Key.Equals(Key.Escape)) { this.DialogResult = false; }
        }
        #endregion Eventos

    }
}

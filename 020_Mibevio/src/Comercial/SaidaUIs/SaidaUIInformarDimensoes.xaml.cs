/*
 * Turns a quantity and the product's dimensions into a calculated quantity. The constructor shows
 * the depth field only for products sold by width × height × depth and preloads the quantity using
 * the product's mask. Key-up on the quantity box recalculates and, on Enter, moves focus to the
 * next spin editor or confirms; OK and F2 also confirm. Confirming copies width, height and depth
 * into public fields and sets DialogResult, so the caller reads QtdeCalculada and the dimension
 * fields after the dialog returns true.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Entity;
using Enum = Util.Extensions.EnumExtension;
using Ent = Entity;
using Extensions = Entity.Extensions;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using LoginEntity = Entity.Login;
using DevExpress.Xpf.Core;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class SaidaUIInformarDimensoes : ThemedWindow
    {
        private Ent.Produto selProduto = new Ent.Produto();
        private decimal qtdeInicial = 0;
        private Ent.Produto.VENDA_POR_DIMENSAO tipoCalculo;

        /// <summary>
        /// These are public results for the caller; QtdeCalculada is updated only by the
        /// calculation, not by confirming.
        /// </summary>
        public decimal QtdeCalculada = 0;
        public decimal dimensaoLargura = 0;
        public decimal dimensaoAltura = 0;
        public decimal dimensaoProfundidade = 0;

        public SaidaUIInformarDimensoes(Ent.Produto produto, decimal qtde)
        {
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, LoginEntity.get.User.getTheme());
            this.InitializeComponent();
            this.selProduto = produto;
            this.qtdeInicial = qtde;
            this.tipoCalculo = (Ent.Produto.VENDA_POR_DIMENSAO)produto.VendaPorDimensao;

            this.grbProfundidade.Visibility = produto.VendaPorDimensao.Equals(Enum.toInt(Ent.Produto.VENDA_POR_DIMENSAO.LARGURA_X_ALTURA_X_PROFUNDIDADE)) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            this.fillForm();
            this.txtQtde.focusAndSelectAll();
        }

        private void fillForm()
        {
            this.txtQtde.Mask = this.txtQtdeCalculada.Mask = this.selProduto.getMaskQtde;
            this.txtQtde.EditValue = this.qtdeInicial;
        }

        private void callCalcular()
        {
            // For example, quantity 2, width 1.5 and height 3 give 9; with depth 0.5 on a
            // three-dimension product the result becomes 4.5.
            this.QtdeCalculada = this.txtQtde.getDecimalValue() * this.txtLargura.getDecimalValue() * this.txtAltura.getDecimalValue();

            if (this.tipoCalculo.Equals(Ent.Produto.VENDA_POR_DIMENSAO.LARGURA_X_ALTURA_X_PROFUNDIDADE))
                this.QtdeCalculada = this.QtdeCalculada * this.txtProfundidade.getDecimalValue();

            this.txtQtdeCalculada.EditValue = this.QtdeCalculada;
        }

        private void mudaFocoValores(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
            {
                e.Handled = true;
                // Enter moves focus to the first visible, enabled SpinEdit whose TabIndex is
                // higher than the sender's, scanning the LayoutGroup children in layout order. The
                // exact type checks skip subclasses of these controls. If no editor qualifies, the
                // form is confirmed.
                foreach (var item in layEdit.Children)
                {
                    if (item.GetType() != typeof(LayoutGroup))
                        continue;

                    var objLayoutGroup = (LayoutGroup)item;
                    foreach (var itemForm in objLayoutGroup.Children)
                    {
                        if (itemForm.GetType() != typeof(LayoutItem))
                            continue;

                        var objLayoutItem = (LayoutItem)itemForm;
                        if (objLayoutItem.Content.GetType() != typeof(SpinEdit))
                            continue;

                        var objSpin = (SpinEdit)objLayoutItem.Content;
                        if (objSpin.Equals((SpinEdit)sender) || !objSpin.IsVisible || !objSpin.IsEnabled || objSpin.TabIndex <= ((SpinEdit)sender).TabIndex)
                            continue;

                        objSpin.focusAndSelectAll();
                        return;
                    }
                }
                this.confirmForm();
            }
        }

        private void confirmForm()
        {
            this.dimensaoLargura = this.txtLargura.getDecimalValue();
            this.dimensaoAltura = this.txtAltura.getDecimalValue();
            // Depth is read even when its field is collapsed.
            this.dimensaoProfundidade = this.txtProfundidade.getDecimalValue();
            // Setting DialogResult closes a window opened with ShowDialog; every calling handler
            // catches exceptions and shows them in bStatus.
            this.DialogResult = true;
        }

        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try { this.confirmForm(); }
            catch (System.Exception ex) { this.bStatus.Content = Extensions.getExceptionMessage(ex); }
        }

        private void btnCancelar_Click(object sender, System.Windows.RoutedEventArgs e) => this.Close();

        private void TxtQtde_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // While the quantity has a validation error the old result is kept, but Enter
                // still moves focus or confirms.
                if (!this.txtQtde.HasValidationError)
                    this.callCalcular();

                this.mudaFocoValores(sender, e);
            }
            catch (System.Exception ex) { this.bStatus.Content = Extensions.getExceptionMessage(ex); }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F2)) this.confirmForm();
            }
            catch (System.Exception ex) { this.bStatus.Content = Extensions.getExceptionMessage(ex); }
        }
    }
}

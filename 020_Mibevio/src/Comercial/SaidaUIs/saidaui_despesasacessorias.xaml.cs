using System;
using System.Windows;
using System.Windows.Controls.Primitives;

using Entity;

using DevExpress.Xpf.Editors;

using Util.Exceptions;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for SaidaUI_DespesasAcessorias.xaml
    /// </summary>
    public partial class SaidaUI_DespesasAcessorias
    {

        public Movimento selObj;

        public SaidaUI_DespesasAcessorias(Movimento mov)
        {
			// Checked before the window is built, so an invalid movement throws from the
			// constructor and no dialog appears.
			BLL.MovimentoBLL.isValidOperacoesBridge(mov, false);
			
			InitializeComponent();

            selObj = mov;

            txValor.Focus();

            // Movements that cannot be edited open read-only, with no way to save the charge.
            if (selObj.isNotEditable) btnConfirmar.Visibility = Visibility.Collapsed;

		}

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Parse throws on empty or malformed text; the message goes to the status bar and
                // the dialog stays open.
                selObj.Valor_Outro = Decimal.Parse(txValor.DisplayText);

                // Spreads the new charge over the items as their surcharge, then the freight
                // again; the value is already stored in selObj even if these calls fail.
                BLL.MovimentoBLL.aplicaDescontoVenda(selObj, selObj.Valor_Outro, 0, false);
                BLL.MovimentoBLL.calcFreteItens(selObj, false, false, null);

                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}

/*
 * Computes the base of the commission editor from the sale's exit items and keeps three linked
 * fields consistent as the user types. Each KeyUp handler treats its own field as the input and
 * rewrites the other two from it and totalProdutos, which is fixed at construction. OK passes the
 * final value and commission to MovimentoBLL.alterarComissao. An exception there leaves the window
 * open with its message in the status bar.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using Entity;
using MibeVio.Interfaces;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Changes the commission a sale adds to its total: shows the items' net total, the
    /// commission ($ and %) and the final value; typing one of the last three recomputes the
    /// others. OK saves it (MovimentoBLL.alterarComissao) and closes the hosting window with true.
    /// </summary>
    public partial class ComissaoUI : UserControl, IBuildable
    {
        private Movimento selMov;
        /// <summary>
        /// Net total of the exit items. It is the base for both the percentage and the final value,
        /// and it is never recomputed after the constructor.
        /// </summary>
        private decimal totalProdutos;

        public WindowStartupLocation WindowStartupLocation => WindowStartupLocation.CenterOwner;
        public WindowStyle WindowStyle => WindowStyle.ToolWindow;
        public bool ShowIcon => false;
        public ResizeMode ResizeMode => ResizeMode.NoResize;
        public string Title => "Alterar comissão";
        public double WindowWidth => 360;
        public double WindowHeight => 280;

        public ComissaoUI(Movimento movimento)
        {
            InitializeComponent();
            selMov = movimento;
            // Only lines for which isSaida holds count toward both the base and the starting
            // commission.
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida()).ToList();
            totalProdutos = itens.Sum(i => i.Total_Liquido);
            txtTotalProdutos.EditValue = totalProdutos;
            // The starting commission is the sum of the items' commissions. For example, a net
            // total of 1000 with commission 50 shows a final value of 1050.
            fillComissao(itens.Sum(i => i.getTotalComissao()));
        }

        public decimal getNovoValorComissao() => txtComissaoValor.getDecimalValue();

        public decimal getNovoValorFinal() => txtValorFinal.getDecimalValue();

        private void fillComissao(decimal comissao)
        {
            txtComissaoValor.EditValue = comissao;
            txtComissaoPerc.EditValue = comissao.calcPercByValor(totalProdutos);
            txtValorFinal.EditValue = totalProdutos + comissao;
        }

        private void txtComissaoValor_KeyUp(object sender, KeyEventArgs e)
        {
            txtComissaoPerc.EditValue = getNovoValorComissao().calcPercByValor(totalProdutos);
            txtValorFinal.EditValue = totalProdutos + getNovoValorComissao();
        }

        private void txtComissaoPerc_KeyUp(object sender, KeyEventArgs e)
        {
            // The value field is written first, because the next line reads it back through
            // getNovoValorComissao.
            txtComissaoValor.EditValue = totalProdutos.calcValorDesconto(txtComissaoPerc.getDecimalValue());
            txtValorFinal.EditValue = totalProdutos + getNovoValorComissao();
        }

        private void txtValorFinal_KeyUp(object sender, KeyEventArgs e)
        {
            // Final minus base gives the commission: a final of 1080 on a base of 1000 gives 80. A
            // final below the base gives a negative commission, which is passed on as is.
            txtComissaoValor.EditValue = getNovoValorFinal() - totalProdutos;
            txtComissaoPerc.EditValue = getNovoValorComissao().calcPercByValor(totalProdutos);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both values are read from the fields at click time, so the last handler that ran
                // decides which of them agree.
                MovimentoBLL.alterarComissao(selMov, getNovoValorFinal(), getNovoValorComissao());
                this.Close(true);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e) => this.Close(false);
    }
}

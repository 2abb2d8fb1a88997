using System;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity;
using Util.Collections;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// Sets the minimum and ideal stock of the logged-in branch from the sales of a period: every
    /// product sold in it, or only the product given (the product register's button).
    /// </summary>
    public partial class ProdutoUICalcularEstoqueLote : ThemedWindow
    {
        private readonly Produto produto;

        public ProdutoUICalcularEstoqueLote(Produto produto = null)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            this.produto = produto;
            if (produto != null) Title += " - " + produto.Codigo + " " + produto.Nome;
            txtDataIN.EditValue = DateTime.Now.Date.AddDays(-30);
            txtDataFN.EditValue = DateTime.Now.Date;
        }

        private void btnCalcular_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int total = BLL.Estoque_AtualBLL.calcularEstoqueMinimoIdealTransaction(new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                    txtDiasMinimo.getDecimalValue(), txtDiasIdeal.getDecimalValue(), produto);
                bStatus.Text = total + " estoque(s) calculado(s).";
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}

using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Calendario;
using System;
using System.Linq;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Financeiro.CalendarioUIs
{
    /// <summary>
    /// The accounts behind one item of the financial calendar: the day's open accounts by due
    /// date, or its settled ones by settlement date, of the item's kind (to pay or to receive).
    /// </summary>
    public partial class CalendarioUIDetalhe : ThemedWindow
    {
        public CalendarioUIDetalhe(ContaPagarReceberCalendario item)
        {
            InitializeComponent();
            try
            {
                if (item == null)
                    return;
                bool aberto = item.Situacao.Equals(Financeiro_Conta.SITUACAO.ABERTA.toStringDescription());
                gridControl.ItemsSource = CalendarioContaDetalheBLL.listFluxoCaixaDetahe(item.Data.Date, aberto)
                    .Where(i => item.Tipo.isEmpty() || i.PagarReceber.Equals(item.Tipo))
                    .ToList();
            }
            catch (Exception ex)
            {
                lblStatus.Text = ex.getExceptionMessage();
            }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();
        }
    }
}

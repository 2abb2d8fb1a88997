using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;

namespace MibeVio.Configuracoes.ImpressaoUIs.Layout_TicketUIs
{
    /// <summary>
    /// Previews a ticket layout on a sale of the branch picked by its sequence: the sale is printed
    /// to the preview with the layout in place of its operation's. The sequence used is read back
    /// from sequencia, so the next preview starts from it.
    /// </summary>
    public partial class PreviewImpressao : DXWindow
    {
        public int sequencia { get; private set; }
        readonly LayoutImpressao layout;

        public PreviewImpressao(LayoutImpressao layout, int sequencia)
        {
            InitializeComponent();
            this.layout = layout;
            this.sequencia = sequencia;
            txtSequencia.EditValue = sequencia;
        }

        private void btnVisualizar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                sequencia = txtSequencia.getIntValue();
                Movimento movimento = MovimentoBLL.get(Login.get.Filial.Codigo, sequencia);
                if (movimento.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Venda não encontrada.");
                movimento.Operacao.Layout_Ticket = layout;
                TicketBLL.printTermica_Ticket(movimento, Impressoras.printTicket, LayoutImpressao.TIPO_IMPRESSAO_TICKET.TICKET, true, true);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

/*
 * Detail row of a scheduled delivery: filial, sale and delivery dates, sequence, client name and
 * remaining balance.
 */
using Util;

namespace Entity.Models.View.MovimentoProdutoEntregaViewModels
{
    public class DetalheProdutoEntregaProgramadaViewModel
    {
        public int Filial__Codigo { get; set; }

        public System.DateTime DataVenda { get; set; }

        public System.DateTime DataEntrega { get; set; }

        public int Sequencia { get; set; }

        public string Cliente__Nome { get; set; }

        public decimal QtdeSaldoFinal { get; set; }

        public DetalheProdutoEntregaProgramadaViewModel()
        {
            Filial__Codigo = 0;
            // Both dates start at Tool.getDefaultDateTime; the other fields start at 0 or empty.
            DataVenda = DataEntrega = Tool.getDefaultDateTime();
            Sequencia = 0;
            Cliente__Nome = string.Empty;
            QtdeSaldoFinal = 0;
        }
    }
}

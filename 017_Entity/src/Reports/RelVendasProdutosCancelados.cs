using System;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// An item cancelled in a sale: the sale, when it was cancelled and by whom, the product, its
    /// quantity and value, the sale's seller and the reason given.
    /// </summary>
    [Serializable]
    public class RelVendasProdutosCancelados
    {
        public int Sequencia { get; set; }
        public DateTime Data { get; set; }
        public DateTime Cancelado_Data { get; set; }
        public Produto Produto { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public string Vendedor__Nome { get; set; }
        public string Cancelado_Funcionario__Nome { get; set; }
        public string Motivo__Nome { get; set; }

        public RelVendasProdutosCancelados()
        {
            Data = Cancelado_Data = Tool.getDefaultDateTime();
            Produto = new Produto();
            Vendedor__Nome = Cancelado_Funcionario__Nome = Motivo__Nome = string.Empty;
        }
    }
}

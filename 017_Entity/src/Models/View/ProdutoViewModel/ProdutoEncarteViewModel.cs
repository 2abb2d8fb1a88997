/*
 * Shows a product with PrecoEncarte next to the regular Preco and Custo. The difference,
 * percentage, margin and markup are computed on each read rather than stored, so they follow any
 * change to the prices. The Produto constructor copies the codes, the name and Custo1. The
 * two-argument constructor chains to it, then takes Preco, and possibly Custo, from the price
 * table.
 */
using Util.Extensions;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoEncarteViewModel
    {
        public System.Guid Ide { get; set; }
        public System.Guid Produto__Ide { get; set; }
        public string Codigo { get; set; }
        public string CodigoOrdenacao { get; set; }
        public string CodigoFabricante1 { get; set; }
        public string CodigoFabricante1Ordenacao { get; set; }
        public string CodigoFabricante2 { get; set; }
        public string CodigoFabricante2Ordenacao { get; set; }
        public string CodigoEan { get; set; }
        public string CodigoEanOrdenacao { get; set; }
        public string CodigoAdicional { get; set; }
        public string Nome { get; set; }
        public decimal Custo { get; set; }
        public decimal Preco { get; set; }
        public int Status { get; set; }
        public decimal PrecoEncarte { get; set; }
        /// <summary>
        /// A negative result means PrecoEncarte is below the regular price. For example, Preco 10
        /// and PrecoEncarte 8 give -2.
        /// </summary>
        public decimal DifPrecoEncarte => PrecoEncarte - Preco;
        /// <summary>
        /// Gives the difference as a percentage of Preco, rounded with getRound(2). It returns zero
        /// when Preco passes isLessThanEqualToZero, which keeps a zero divisor out of the division.
        /// For example, -2 / 10 * 100 = -20.
        /// </summary>
        public decimal DifPerPrecoEncarte => Preco.isLessThanEqualToZero() ? decimal.Zero : (DifPrecoEncarte / Preco * 100).getRound(2);
        public decimal Margem => PrecoEncarte.calcMargem(Custo);
        public decimal Markup => PrecoEncarte.calcMarkup(Custo);
        public System.DateTime EncarteInicio { get; set; }
        public System.DateTime EncarteFim { get; set; }

        public ProdutoEncarteViewModel()
        {
            Ide = System.Guid.Empty;
            Produto__Ide = System.Guid.Empty;
            Codigo = Nome = string.Empty;
            Status = 0;
            PrecoEncarte = decimal.Zero;
        }

        public ProdutoEncarteViewModel(Produto produto)
        {
            Ide = System.Guid.Empty;
            Status = 0;
            PrecoEncarte = decimal.Zero;

            Produto__Ide = produto.Ide;
            Codigo = produto.Codigo;
            CodigoOrdenacao = produto.Codigo_Ordenacao;
            CodigoFabricante1 = produto.Codigo_Fabricante1;
            CodigoFabricante1Ordenacao = produto.Codigo_Fabricante1_Ordenacao;
            CodigoFabricante2 = produto.Codigo_Fabricante2;
            CodigoFabricante2Ordenacao = produto.Codigo_Fabricante2_Ordenacao;
            CodigoEan = produto.Codigo_EAN;
            CodigoEanOrdenacao = produto.Codigo_EAN_Ordenacao;
            Nome = produto.Nome;
            Custo = produto.Custo1;
        }

        public ProdutoEncarteViewModel(Produto produto, TabelaPreco tabelaPreco) : this(produto)
        {
            Preco = produto.getPrecoTabela(tabelaPreco, true);
            // When the table has its Custo flag set, Custo is replaced with the same table price
            // just stored in Preco, so Margem and Markup are measured against that price instead
            // of Custo1.
            if (tabelaPreco.isNotNull() && tabelaPreco.Custo)
                Custo = produto.getPrecoTabela(tabelaPreco, true);
        }

        public string getCodigoPadraoFilial => Entity.Produto.getCodigoPadraoFilial(Codigo, CodigoFabricante1, CodigoFabricante2, CodigoEan);
        public string getCodigoPadraoFilialOrdenacao => Entity.Produto.getCodigoPadraoFilial(CodigoOrdenacao, CodigoFabricante1Ordenacao, CodigoFabricante2Ordenacao, CodigoEanOrdenacao);
    }
}

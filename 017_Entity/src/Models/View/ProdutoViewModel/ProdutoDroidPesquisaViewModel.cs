/*
 * Holds one product search result: code, name, current stock, price and its decimal places,
 * quantity decimals, the sell-by-price flag, quantity, label return type and the scale export
 * flag. No constructor sets defaults, so the strings start null.
 */
using System;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoDroidPesquisaViewModel
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public decimal EstoqueAtual { get; set; }

        public decimal Preco { get; set; }
        public int Preco_Decimal { get; set; }

        public int Qtde_Decimal { get; set; }
        public Boolean Venda_Por_Preco { get; set; }
        public decimal Qtde { get; set; }

        public int TipoRetornoEtiqueta { get; set; }

        public Boolean ExportarBalanca { get; set; }
    }
}

/*
 * Groups a product with its price and promotion; Tabela_Preco reads and writes the promotion's
 * Tabela, so Produto_Promocao must be set first.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Produto_PromocaoWrapper
    {
        public Produto Produto { get; set; }
        public ProdutoPreco Produto_Preco { get; set; }
        public ProdutoPromocao Produto_Promocao { get; set; }

        public TabelaPreco Tabela_Preco
        {
            get { return Produto_Promocao.Tabela; }
            set { Produto_Promocao.Tabela = value; }
        }
    }
}

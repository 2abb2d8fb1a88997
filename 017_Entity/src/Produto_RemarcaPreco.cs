using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A price change of a product in a price table, made from an entry note: the new price and margin and how much they changed.
    /// </summary>
    [Serializable]
    public class Produto_RemarcaPreco
    {
        public Produto Produto { get; set; }
        public Movimento Movimento { get; set; }
        public TabelaPreco Tabela_Preco { get; set; }
        public ProdutoPreco Produto_Preco { get; set; }
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get => Produto.Ide; set => Produto.Ide = value; }
        public Guid Movimento__Ide { get => Movimento.Ide; set => Movimento.Ide = value; }
        public Guid Funcionario__Ide { get; set; }
        public string Produto__Codigo { get => Produto.Codigo; set => Produto.Codigo = value; }
        public DateTime Data { get; set; }
        public decimal Preco_Novo { get; set; }
        public decimal Margem_Novo { get; set; }
        /// <summary>The change from the price it replaces (Produto_Preco), as ProdutoPreco.DifPerc / DifValor work it out.</summary>
        public decimal Dif_Perc => CommonVr.calcMargem(Preco_Novo, Produto_Preco.Preco);
        public decimal Dif_Valor => Preco_Novo - Produto_Preco.Preco;
        public string Funcionario__Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public Produto_RemarcaPreco()
        {
            Produto = new Produto();
            Movimento = new Movimento();
            Tabela_Preco = new TabelaPreco();
            Produto_Preco = new ProdutoPreco();
            Ide = Guid.Empty;
            Produto__Ide = Guid.Empty;
            Produto__Codigo = string.Empty;
            Data = Tool.getDefaultDateTime();
            Preco_Novo = 0;
            Margem_Novo = 0;
            Funcionario__Nome = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
        }
    }
}

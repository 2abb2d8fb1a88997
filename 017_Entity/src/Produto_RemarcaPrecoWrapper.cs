/*
 * Flattens a Produto_RemarcaPreco and the objects it links to into flat properties. Every member
 * reads through Produto_RemarcaPreco, which the class never creates, so it must be assigned before
 * anything else is used. Produto, Movimento, Tabela_Preco and Produto_Preco read and write
 * straight into the wrapped object, so changes made through the wrapper change it too. The
 * remaining getters reach one or two levels further down without null checks, for example
 * MovimentoSequencia reads Movimento.Sequencia.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Produto_RemarcaPrecoWrapper
    {
        public Produto_RemarcaPreco Produto_RemarcaPreco { get; set; }
        public Produto Produto { get { return Produto_RemarcaPreco.Produto; } set { Produto_RemarcaPreco.Produto = value; } }
        public Movimento Movimento { get { return Produto_RemarcaPreco.Movimento; } set { Produto_RemarcaPreco.Movimento = value; } }
        public TabelaPreco Tabela_Preco { get { return Produto_RemarcaPreco.Tabela_Preco; } set { Produto_RemarcaPreco.Tabela_Preco = value; } }
        public ProdutoPreco Produto_Preco { get { return Produto_RemarcaPreco.Produto_Preco; } set { Produto_RemarcaPreco.Produto_Preco = value; } }

        //Preco/Margem não é "referencia" mas sim o preco Anterior a Remarcação
        public decimal Preco_Antigo { get { return Produto_RemarcaPreco.Produto_Preco.Preco; } set { Produto_RemarcaPreco.Produto_Preco.Preco = value; } }
        /// <summary>
        /// Like Preco_Antigo, writing here changes the wrapped record's current price entry; no
        /// separate copy of the old values is kept.
        /// </summary>
        public decimal Margem_Antigo { get { return Produto_RemarcaPreco.Produto_Preco.Margem; } set { Produto_RemarcaPreco.Produto_Preco.Margem = value; } }

        /// <summary>
        /// These getters are read only and pass the wrapped record's values through unchanged.
        /// </summary>
        public Guid Ide                                         { get { return Produto_RemarcaPreco.Ide;                    }}
        public DateTime RemarcacaoData                          { get { return Produto_RemarcaPreco.Data;                   }}
        public int MovimentoSequencia                           { get { return Movimento.Sequencia;                         }}
        /// <summary>
        /// The code comes from getCodigo_PadraoFilial, while the name is read directly from Nome.
        /// </summary>
        public string ProdutoCodigo                             { get { return Produto.getCodigo_PadraoFilial;              }}
        public string ProdutoNome                               { get { return Produto.Nome;                                }}
        public string TabelaPrecoNome                           { get { return             Tabela_Preco.Nome;               }}
        public string FuncionarioNome                           { get { return Produto_RemarcaPreco.Funcionario__Nome;      }}

        /// <summary>
        /// Returns the same value as Preco_Antigo, and ProdutoPrecoMargem the same as
        /// Margem_Antigo, but without a setter.
        /// </summary>
        public decimal ProdutoPrecoPreco                        { get { return             Produto_Preco.Preco;             }}
        public decimal ProdutoPrecoMargem                       { get { return             Produto_Preco.Margem;            }}
        /// <summary>
        /// The new price, new margin and both differences are read as stored on the wrapped record;
        /// nothing is computed here.
        /// </summary>
        public decimal RemarcaPrecoNovo                         { get { return Produto_RemarcaPreco.Preco_Novo;             }}
        public decimal RemarcaPrecoMargemNovo                   { get { return Produto_RemarcaPreco.Margem_Novo;            }}
        public decimal RemarcaPrecoDifPerc                      { get { return Produto_RemarcaPreco.Dif_Perc;               }}
        public decimal RemarcaPrecoDifValor                     { get { return Produto_RemarcaPreco.Dif_Valor;              }}


    }
}

/*
 * Carries one price row of a price table that is being recalculated, and converts it back into a
 * ProdutoPreco entity. The two overloads differ. The parameterless one does not copy
 * ProdutoPreco__Ide into Ide and sets no TabelaPreco. The other copies the row id into Ide and
 * attaches the given calculated table.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.View.ProdutoPrecoViewModels
{
    public class RecalcularTabelaCalculadaViewModel
    {
        public Guid ProdutoPreco__Ide { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public String Produto__Codigo { get; set; }
        public decimal Preco { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Produto__PrecoDecimal { get; set; }

        public RecalcularTabelaCalculadaViewModel()
        {
            TabelaPreco__Ide = Produto__Ide = ProdutoPreco__Ide = Guid.Empty;
            Produto__Codigo = String.Empty;
            Preco = decimal.Zero;
            DataAlteracao = Tool.getDefaultDateTime();
            // Produto__PrecoDecimal defaults to 2, and neither conversion copies it into the
            // entity.
            Produto__PrecoDecimal = 2;
        }

        public ProdutoPreco toProdutoPreco()
        {
            return new ProdutoPreco()
            {
                TabelaPreco__Ide = TabelaPreco__Ide,
                Produto__Ide = Produto__Ide,
                Produto__Codigo = Produto__Codigo,
                Preco = Preco,
                DataAlteracao = DataAlteracao
            };
        }

        /// <summary>
        /// Copying ProdutoPreco__Ide into Ide ties the result to the existing row's id, and
        /// TabelaPreco gets the tabelaPrecoCalculada object that was passed in.
        /// </summary>
        public ProdutoPreco toProdutoPreco(TabelaPreco tabelaPrecoCalculada)
        {
            return new ProdutoPreco() { 
                Ide = ProdutoPreco__Ide,
                TabelaPreco__Ide = TabelaPreco__Ide,
                Produto__Ide = Produto__Ide,
                Produto__Codigo = Produto__Codigo,
                Preco = Preco,
                DataAlteracao = DataAlteracao,
                TabelaPreco = tabelaPrecoCalculada
            };
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity
{
    public partial class Movimento : System.ICloneable
    {
        /// <summary>
        /// Builds one new row per product and grade pair from
        /// ProdutosOnlyEntradaSaidaAjusteComplementar; fields not set below keep their defaults,
        /// and an empty source gives an empty list.
        /// </summary>
        public List<Movimento_Produto> ProdutosAgrupadosConferenciaEntrada()
        {
            // The anonymous key compares both ids by value, so product and Ide come from each
            // group's first item, while the three quantities are summed: lines with Qtde 3 and 2
            // for one pair give Qtde 5.
            var ret = (from mp in ProdutosOnlyEntradaSaidaAjusteComplementar
                       group new { mp } by new { mp.Produto__Ide, mp.ProdutoGrade__Ide } into gmp
                       let prod = gmp.Select(i => i.mp.Produto).First()
                       let composicao = gmp.Select(i => i.mp.Composicao).First()
                       let qtd = gmp.Sum(i => i.mp.Qtde)
                       let qtdeConferencia = gmp.Sum(i => i.mp.QtdeConferencia)
                       let ide = gmp.Select(i => i.mp.Ide).First()
                       let qtdeConferenciaPedido = gmp.Sum(i => i.mp.QtdeConferenciaPedido)
                       select new Movimento_Produto
                       {
                           // The rows are new instances, so changing their quantities leaves the
                           // source lines unchanged.
                           Produto = prod,
                           Composicao = composicao,
                           Qtde = qtd,
                           QtdeConferencia = qtdeConferencia,
                           Ide = ide,
                           ProdutoGrade__Ide = gmp.Key.ProdutoGrade__Ide,
                           Produto__Ide = gmp.Key.Produto__Ide,
                           QtdeConferenciaPedido = qtdeConferenciaPedido,
                       })
                .ToList();

            return ret;
        }
    }
}

/*
 * Collapses a movement's product lines into one line per product, grade and unit price, and
 * optionally per seller. Lines that pass isEnabelForAgrupado are grouped, their quantities and
 * money values summed, and their other fields taken from the first line of each group. Lines that
 * pass isNotEnabelForAgrupado are appended afterwards unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        /// <summary>
        /// Builds new Movimento_Produto objects for the merged groups. Only the lines appended at
        /// the end are the original instances. With agruparVendedor left false, lines from
        /// different sellers merge together.
        /// </summary>
        private static List<Movimento_Produto> createListAgrupadaDeItens(List<Movimento_Produto> itensParaAgrupar, List<Movimento_Produto> produtosNaoCancelados, bool agruparVendedor = false)
        {
            // Each line is tested against produtosNaoCancelados, so that list decides which lines
            // can be merged.
            var movimentosProdutoGlobaisAtivos = itensParaAgrupar
                .Where(i => i.isEnabelForAgrupado(produtosNaoCancelados))
                .ToList() ?? new List<Movimento_Produto>();

            // Valor_Unit is part of the key. Two lines of the same product at 10 with Qtde 2 and 3
            // become one line with Qtde 5 and summed totals. The same product at 10 and at 12
            // stays as two lines.
            var movimentoProdutos = (from mp in movimentosProdutoGlobaisAtivos
                                     group new { mp } by new
                                     {
                                         // Produto__Codigo, Produto__Ide and ProdutoGrade__Ide
                                         // must all match for lines to merge.
                                         mp.Produto__Codigo,
                                         mp.Produto__Ide,
                                         mp.ProdutoGrade__Ide,
                                         mp.Valor_Unit,

                                         Vendedor__Ide = agruparVendedor ? mp.Vendedor__Ide : Guid.Empty,
                                     } into gmp
                                     let qtd = gmp.Sum(i => i.mp.Qtde)
                                     let valTot = gmp.Sum(i => i.mp.Valor_Total)
                                     let descValorTot = gmp.Sum(i => i.mp.Desc_Valor)
                                     let promoValorTot = gmp.Sum(i => i.mp.Valor_Promocao)
                                     let freteTot = gmp.Sum(i => i.mp.Valor_Frete)
                                     let outroValorTot = gmp.Sum(i => i.mp.Valor_Outro)
                                     let valFin = gmp.Sum(i => i.mp.Valor_Final)
                                     let qtdeConferencia = gmp.Sum(i => i.mp.QtdeConferencia)
                                     let qtdeExpedida = gmp.Sum(i => i.mp.QtdeExpedida)
                                     let prod = gmp.Select(i => i.mp.Produto).First()
                                     let ide = gmp.Select(i => i.mp.Ide).First()
                                     let vendedor = gmp.Select(i => i.mp.Vendedor).First()
                                     let movimentoProdutoEncomenda = gmp.Select(i => i.mp.MovimentoProdutoEncomenda).First()
                                     let tipo = gmp.Select(i => i.mp.Tipo).First()
                                     let motivoCancelamento__Ide = gmp.Select(i => i.mp.MotivoCancelamento__Ide).First()
                                     let motivoCancelamento = gmp.Select(i => i.mp.MotivoCancelamento).First()
                                     let combinacao = gmp.SelectMany(i => i.mp.Combinacoes)
                                     let tabelaPreco = gmp.Select(i => i.mp.Tabela_Preco).First()
                                     select new Movimento_Produto
                                     {
                                         // Fields not in the key and not summed come from the
                                         // first line of the group. Ide, Vendedor, Tipo, the
                                         // cancellation reason and Tabela_Preco therefore belong
                                         // to that first line. Combinacoes is the concatenation of
                                         // all lines' combinations.
                                         Produto__Codigo = gmp.Key.Produto__Codigo,
                                         Produto__Ide = gmp.Key.Produto__Ide,
                                         ProdutoGrade__Ide = gmp.Key.ProdutoGrade__Ide,

                                         Produto = prod,
                                         Valor_Unit = gmp.Key.Valor_Unit,
                                         Qtde = qtd,
                                         Desc_Valor = descValorTot,
                                         Valor_Promocao = promoValorTot,
                                         Valor_Frete = freteTot,
                                         Valor_Outro = outroValorTot,
                                         Valor_Total = valTot,
                                         Valor_Final = valFin,
                                         Ide = ide,
                                         Vendedor = vendedor,
                                         QtdeConferencia = qtdeConferencia,
                                         QtdeExpedida = qtdeExpedida,
                                         MovimentoProdutoEncomenda = movimentoProdutoEncomenda,
                                         Tipo = tipo,
                                         MotivoCancelamento__Ide = motivoCancelamento__Ide,
                                         MotivoCancelamento = motivoCancelamento,
                                         Combinacoes = combinacao.ToList(),
                                         Tabela_Preco = tabelaPreco,
                                     })
            .ToList();

            // Appended after all merged lines, so these lines come last in the result, in their
            // input order.
            movimentoProdutos.AddRange(itensParaAgrupar.Where(i => i.isNotEnabelForAgrupado(produtosNaoCancelados)));

            // Returns a new list, separate from the one built above.
            return movimentoProdutos.ToList();
        }
    }

}

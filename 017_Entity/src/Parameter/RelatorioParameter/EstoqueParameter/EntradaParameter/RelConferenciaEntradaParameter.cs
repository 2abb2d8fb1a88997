/*
 * Entry-check report filter that keeps one Movimento and derives its report rows from it.
 */
using Entity.Parameters.Reports;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.EntradaParameter
{
    public class RelConferenciaEntradaParameter : ParameterReportBase
    {
        public Movimento SelMov { get; set; }

        public RelConferenciaEntradaParameter(Movimento selMov)
        {
            SelMov = selMov;
        }

        /// <summary>
        /// Takes the movement's grouped check items, keeps only the divergent ones and sorts them
        /// with the largest getDivergencia first; SelMov must not be null.
        /// </summary>
        public List<Movimento_Produto> ListProdutos()
        {
            return SelMov.ProdutosAgrupadosConferenciaEntrada()
                .Where(i => i.isDivergenteConferenciaEntrada()).OrderByDescending(i => i.getDivergencia()).ToList();
        }
    }
}

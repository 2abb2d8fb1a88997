/*
 * Holds the movement, price table and difference type given to a stock count report; there is no
 * constructor, so every property starts at its type's default.
 */
using Entity.Reports;

namespace Entity.Parameters.Reports.Estoque
{
    public class EstoqueContagemRelatorioParameters : ParameterReportBase
    {
        public Movimento mov { get; set; }

        public TabelaPreco tabelaPreco { get; set; }

        public Entity.Reports.RelEntradas.TipoDiferencaContagem tipoDiferencaContagem { get; set; }
    }
}

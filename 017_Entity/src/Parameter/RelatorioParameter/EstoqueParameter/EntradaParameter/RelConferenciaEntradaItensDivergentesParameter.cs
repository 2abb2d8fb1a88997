/*
 * Divergent-items report filter for an entry check; it passes the chosen Movimento unchanged to
 * RelConferenciaEntradaParameter.
 */
namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.EntradaParameter
{
    public class RelConferenciaEntradaItensDivergentesParameter : RelConferenciaEntradaParameter
    {
        public RelConferenciaEntradaItensDivergentesParameter(Movimento selMov)
            : base(selMov)
        {
        }
    }
}

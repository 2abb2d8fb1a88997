/*
 * Divergences report filter for an entry check; it only forwards the selected Movimento to
 * RelConferenciaEntradaParameter.
 */
namespace Entity.Parameter.RelatorioParameter.EstoqueParameter.EntradaParameter
{
    public class RelConferenciaEntradaDivergenciasParameter : RelConferenciaEntradaParameter
    {
        public RelConferenciaEntradaDivergenciasParameter(Movimento selMov)
            : base(selMov)
        {
        }
    }
}

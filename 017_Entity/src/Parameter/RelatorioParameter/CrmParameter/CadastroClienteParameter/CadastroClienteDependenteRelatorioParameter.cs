/*
 * Concrete dependant-customer report filter that lets the abstract ClienteRelatorioParameter be
 * instantiated, forwarding type and order unchanged.
 */
using static Entity.Cli_For;

namespace Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter
{
    public class CadastroClienteDependenteRelatorioParameter : ClienteRelatorioParameter
    {
        public CadastroClienteDependenteRelatorioParameter(TIPO tipo, ORDEM ordem) : base(tipo, ordem)
        {

        }
    }
}

/*
 * Report parameter for the CadastroClienteDetalhado report; its constructor only forwards tipo and
 * ordem to ClienteRelatorioParameter.
 */
using Util;

namespace Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter
{
    public class CadastroClienteDetalhadoRelatorioParameter : ClienteRelatorioParameter
    {

        public CadastroClienteDetalhadoRelatorioParameter(Cli_For.TIPO tipo, ORDEM ordem)
            : base(tipo, ordem)
        {
        }

    }
}

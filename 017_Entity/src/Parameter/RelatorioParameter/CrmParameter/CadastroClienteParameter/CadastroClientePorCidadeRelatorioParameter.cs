/*
 * Report parameter for the CadastroClientePorCidade report; its constructor only forwards tipo and
 * ordem to ClienteRelatorioParameter.
 */
using Util;

namespace Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter
{
    public class CadastroClientePorCidadeRelatorioParameter : ClienteRelatorioParameter
    {
        public CadastroClientePorCidadeRelatorioParameter(Cli_For.TIPO tipo, ORDEM ordem) : base(tipo, ordem)
        {
        }
    }
}

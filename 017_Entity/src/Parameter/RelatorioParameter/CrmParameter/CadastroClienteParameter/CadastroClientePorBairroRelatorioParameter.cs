/*
 * Report parameter for the CadastroClientePorBairro report; its constructor only forwards tipo and
 * ordem to ClienteRelatorioParameter.
 */
using Util;

namespace Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter
{
    public class CadastroClientePorBairroRelatorioParameter : ClienteRelatorioParameter
    {
        public CadastroClientePorBairroRelatorioParameter(Cli_For.TIPO tipo, ORDEM ordem)
            : base(tipo, ordem)
        {
        }
    }
}

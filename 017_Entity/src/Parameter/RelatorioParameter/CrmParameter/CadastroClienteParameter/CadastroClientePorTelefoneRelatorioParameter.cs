/*
 * Report parameter for the CadastroClientePorTelefone report; its constructor only forwards tipo
 * and ordem to ClienteRelatorioParameter.
 */
using Util;

namespace Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter
{
    public class CadastroClientePorTelefoneRelatorioParameter : ClienteRelatorioParameter
    {

        public CadastroClientePorTelefoneRelatorioParameter(Cli_For.TIPO tipo, ORDEM ordem)
            : base(tipo, ordem)
        {
        }
    }
}

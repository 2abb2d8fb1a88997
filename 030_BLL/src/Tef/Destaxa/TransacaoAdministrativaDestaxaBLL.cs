/*
 * Builds the request for an administrative transaction. Unlike a sale, it carries no amount or
 * card data: only the identifier, the automation capability and company fields, and the
 * terminator.
 */
using Entity;
using Entity.Enumerators;
using Util.Extensions;

namespace BLL.Tef.Destaxa
{
    public class TransacaoAdministrativaDestaxaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao)
        {
            ArquivoTefSolicitacao obj = new ArquivoTefSolicitacao();
            obj.Comando_000000 = "000-000 = ADM";
            obj.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // The sale request sends the same two fixed values for 706-000 and 716-000, so keep
            // the two builders in step.
            obj.CapacidadeAutomacao_706000 = "706-000 = 28";
            obj.EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA";
            obj.RegistroFinalizador_999999 = "999-999 = 0";

            string result = obj.Comando_000000;
            result = result.insertNewLine(obj.Identificacao_001000);
            result = result.insertNewLine(obj.CapacidadeAutomacao_706000);
            result = result.insertNewLine(obj.EmpresaAutomacao_716000);
            result = result.insertNewLine(obj.RegistroFinalizador_999999);

            return result;
        }
    }
}

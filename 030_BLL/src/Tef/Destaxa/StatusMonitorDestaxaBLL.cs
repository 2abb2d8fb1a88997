/*
 * Builds the shortest request: the command, the identifier and the terminator, joined as three
 * lines in that order.
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Destaxa
{
    public class StatusMonitorDestaxaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao)
        {
            ArquivoTefSolicitacao obj = new ArquivoTefSolicitacao();
            obj.Comando_000000 = "000-000 = ATV";
            obj.Identificacao_001000 = "001-000 = " + numIdentificacao;
            obj.RegistroFinalizador_999999 = "999-999 = 0";

            // The terminator stays last here, as it does in the other request builders.
            string result = obj.Comando_000000;
            result = result.insertNewLine(obj.Identificacao_001000);
            result = result.insertNewLine(obj.RegistroFinalizador_999999);
            return result;
        }
    }
}

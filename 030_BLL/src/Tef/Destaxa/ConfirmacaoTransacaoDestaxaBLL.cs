/*
 * Builds the confirmation request for a finished transaction. It carries the identifier, acquirer
 * network and control code passed in, joined in field-number order and closed by the terminator
 * line.
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Destaxa
{
    public class ConfirmacaoTransacaoDestaxaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao, string redeAdquirente, string codControle)
        {
            ArquivoTefSolicitacao obj = new ArquivoTefSolicitacao();
            obj.Comando_000000 = "000-000 = CNF";
            obj.Identificacao_001000 = "001-000 = " + numIdentificacao;
            obj.RedeAdquirente_010000 = "010-000 = " + redeAdquirente;
            obj.CodControle_027000 = "027-000 = " + codControle;
            obj.RegistroFinalizador_999999 = "999-999 = 0";

            // The order of these calls fixes the order of the output, so any new field must be
            // inserted before the terminator line.
            string result = obj.Comando_000000;
            result = result.insertNewLine(obj.Identificacao_001000);
            result = result.insertNewLine(obj.RedeAdquirente_010000);
            result = result.insertNewLine(obj.CodControle_027000);
            result = result.insertNewLine(obj.RegistroFinalizador_999999);

            return result;
        }
    }
}

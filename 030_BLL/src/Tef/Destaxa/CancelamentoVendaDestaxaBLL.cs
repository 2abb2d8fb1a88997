/*
 * Builds the text request that cancels an earlier card sale. Fields of a request object are filled
 * from the payment and its stored TEF record, then joined in a fixed order that ends with the
 * 999-999 terminator line.
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Destaxa
{
    public class CancelamentoVendaDestaxaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            ArquivoTefSolicitacao obj = new ArquivoTefSolicitacao();
            obj.Comando_000000 = "000-000 = CNC";
            obj.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // The amount is sent in cents as an integer, so a Valor of 12.34 gives 1234.
            obj.ValorTotal_003000 = $"003-000 = {(financeiro.Valor * 100).toInt()}";
            obj.RedeAdquirente_010000 = "010-000 = " + financeiro.Movimento_TEF.Rede_Adquirente;
            obj.NSU_012000 = "012-000 = " + financeiro.Movimento_TEF.NSU;
            obj.QtdeParcelas_018000 = $"018-000 = {financeiro.Movimento_TEF.Qtd_Parcelas}";
            // The acquirer network, NSU, installments and receipt date all come from the sale's
            // Movimento_TEF, so that record must already be filled before a cancel is built.
            obj.DataComprovante_022000 = "022-000 = " + financeiro.Movimento_TEF.Data_Comprovante.toStringDataWithoutDivisor();
            obj.RegistroFinalizador_999999 = "999-999 = 0";

            string result = obj.Comando_000000;
            result = result.insertNewLine(obj.Identificacao_001000);
            result = result.insertNewLine(obj.ValorTotal_003000);
            result = result.insertNewLine(obj.RedeAdquirente_010000);
            result = result.insertNewLine(obj.NSU_012000);
            result = result.insertNewLine(obj.QtdeParcelas_018000);
            result = result.insertNewLine(obj.DataComprovante_022000);
            result = result.insertNewLine(obj.RegistroFinalizador_999999);

            return result;
        }
    }
}

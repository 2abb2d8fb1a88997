/*
 * Builds the sale request from a payment. The command depends on whether the card administrator is
 * flagged as Pix, and the card type and financing kind come from the administrator's flags and the
 * installment count. The lines are joined in field order, and the installment and card fields are
 * left out when the payment is Pix.
 */
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Tef.Destaxa
{
    public class TransacaoVendaDestaxaBLL
    {
        public static string gerarSolicitacao(string numIdentificacao, Movimento_Financeiro financeiro)
        {
            ArquivoTefSolicitacao obj = new ArquivoTefSolicitacao();
            // The command comes from the administrator's Pix flag, while the omissions further
            // down test financeiro.isNotPix() instead.
            obj.Comando_000000 = "000-000 = " + (financeiro.AdministradoraCartao.Pix ? "CARTDIGI" : "CRT");
            obj.Identificacao_001000 = "001-000 = " + numIdentificacao;
            // The amount is sent in cents as an integer, so a Valor of 50.00 gives 5000.
            obj.ValorTotal_003000 = $"003-000 = {(financeiro.Valor * 100).toInt()}";
            obj.Moeda_004000 = $"004-000 = {ArquivoTefSolicitacao.TIPO_MOEDA.Real.toInt()}";
            obj.QtdeParcelas_018000 = $"018-000 = {financeiro.Cartao_Qtde}";
            obj.CapacidadeAutomacao_706000 = "706-000 = 28";
            obj.EmpresaAutomacao_716000 = "716-000 = SELVEDOR LTDA";

            // Obs: 731-000 = 01(Crédito parcelado), 02(Débito), 03(Voucher)
            obj.TipoCartao_731000 = $"731-000 = {(financeiro.AdministradoraCartao.Voucher ? ArquivoTefSolicitacao.TIPO_CARTAO.Voucher.toInt() : financeiro.AdministradoraCartao.isCredito() ? ArquivoTefSolicitacao.TIPO_CARTAO.Credito.toInt() : financeiro.AdministradoraCartao.isDebito() ? ArquivoTefSolicitacao.TIPO_CARTAO.Debito.toInt() : ArquivoTefSolicitacao.TIPO_CARTAO.Nenhum.toInt())}";

            // Worked case: a credit sale with Cartao_Qtde 3 and FinanciadoAdministradora false
            // gives Parcelado_Barra. With Cartao_Qtde 1 it gives AVista, whatever the payment form
            // says.
            int tipoFinanciamento = 0;
            if (financeiro.AdministradoraCartao.isCredito())
            {
                if (financeiro.Cartao_Qtde.Equals(1)) tipoFinanciamento = ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.AVista.toInt();
                else if (financeiro.Forma_Pagamento.FinanciadoAdministradora) tipoFinanciamento = ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.Parcelado_Virgula.toInt();
                else tipoFinanciamento = ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.Parcelado_Barra.toInt();
            }
            else if (financeiro.AdministradoraCartao.DebitoPreDatado) tipoFinanciamento = ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.PreDatado.toInt();
            else tipoFinanciamento = ArquivoTefSolicitacao.TIPO_FINANCIAMENTO.AVista.toInt();

            //732-000
            // 01=Débito a vista, Crédito A Vista e Voucher
            // 02 = Parcelado com juros da loja (Parcelado com ',')
            // 03 = Parcelado sem juros da administradora(Parcelado com '/', exemplo: 12/1, 12/2, 12/3, etc...), Esta opção será utilizada também para cartões que "Financia Adm." estar como NÃO e Parcelas maiores que UM
            // 04 = Pre-datado
            obj.TipoFinanciamento_732000 = $"732-000 = {tipoFinanciamento}";

            obj.RegistroFinalizador_999999 = "999-999 = 0";

            string result = obj.Comando_000000;
            result = result.insertNewLine(obj.Identificacao_001000);
            result = result.insertNewLine(obj.ValorTotal_003000);
            result = result.insertNewLine(obj.Moeda_004000);
            if (financeiro.isNotPix()) result = result.insertNewLine(obj.QtdeParcelas_018000);
            result = result.insertNewLine(obj.CapacidadeAutomacao_706000);
            result = result.insertNewLine(obj.EmpresaAutomacao_716000);
            if (financeiro.isNotPix())
            {
                result = result.insertNewLine(obj.TipoCartao_731000);
                // Field 732 is written only when the value is above zero, and only alongside 731,
                // so a Pix sale sends neither field.
                if (tipoFinanciamento.isGreaterThanZero()) result = result.insertNewLine(obj.TipoFinanciamento_732000);
            }
            result = result.insertNewLine(obj.RegistroFinalizador_999999);

            return result;
        }
    }
}

/*
 * Builds a new linked chain of eleven payment-kind handlers on each call and returns its first
 * link, which GeradorMovimentoFinanceiroBLL then hands a Financeiro_Conta. Each handler shown
 * tests its own condition. If the condition matches, it processes the record and stops there;
 * otherwise it passes the record to the next link. So a handler's position decides which one wins
 * when several conditions could match.
 */
using Entity;
using BLL.MovimentoFinanceiroChainOfResponsabilityBLL.TipoFinanceiroContaBLL;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL
{
    public class FinanceiroContaChainOfResponsabilityBLL
    {
        public FinanceiroContaHandler configChainOfResponsability()
        {
            FinanceiroContaHandler handlerFinanceiroContaCartao = new CartaoFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaDinheiro = new DinheiroFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaCheque = new ChequeFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaPix = new PixFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaParcelado = new ParceladoFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaContaReceberPagar = new ContaPagarFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaCredito = new CreditoClienteFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaContaBancariaReceber = new ContaBancariaReceberFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaContaBancariaPagar = new ContaBancariaPagarFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaGerarCredito = new GerarCreditoFinanceiroContaBLL();
            FinanceiroContaHandler handlerFinanceiroContaNone = new NoneFinanceiroContaBLL();
            // setNext returns its argument, so each call links onto the handler just attached. The
            // resulting order puts Parcelado before Pix, unlike the declaration order, puts
            // ContaBancariaReceber ahead of ContaBancariaPagar, and puts None last.
            handlerFinanceiroContaCartao.setNext(handlerFinanceiroContaDinheiro)
                .setNext(handlerFinanceiroContaCheque)
                .setNext(handlerFinanceiroContaParcelado)
                .setNext(handlerFinanceiroContaPix)
                .setNext(handlerFinanceiroContaContaReceberPagar)
                .setNext(handlerFinanceiroContaCredito)
                .setNext(handlerFinanceiroContaContaBancariaReceber)
                .setNext(handlerFinanceiroContaContaBancariaPagar)
                .setNext(handlerFinanceiroContaGerarCredito)
                .setNext(handlerFinanceiroContaNone);

            // Only the head is returned, because starting from any other link would skip the
            // handlers before it.
            return handlerFinanceiroContaCartao;
        }
    }
}

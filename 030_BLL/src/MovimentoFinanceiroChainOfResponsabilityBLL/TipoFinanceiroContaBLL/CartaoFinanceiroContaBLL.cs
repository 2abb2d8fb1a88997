/*
 * Two chain handlers for card-like payments. The Pix handler turns the single account into an open
 * cash entry due after the card administrator's days, then saves it. The card handler splits the
 * amount into Cartao_Qtde installments and saves one cloned account per installment. Both choose
 * the chart-of-accounts entry the same way, copy the bridge token only when it equals the
 * configured one, and run automatic settlement right after saving when the rules allow it.
 */
using BLL.Configs;
using Entity;
using System;
using Util.CustomClasses;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL.TipoFinanceiroContaBLL
{
    public class PixFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, System.Collections.Generic.List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // This branch requires movimentoFinanceiro.AdministradoraCartao to be set, since its
            // days and installments are read below.
            if (movimentoFinanceiro.isPix())
            {
                // The type is set to the card value, so a Pix account is stored with the same Tipo
                // as a card.
                financeiroConta.Tipo = TIPO.CARTAO.toStringDescription();
                financeiroConta.Tipo_Conta = TIPO_CONTA.CAIXA.toStringDescription();
                // Freight movements use the freight plan code. Otherwise a positive existing code
                // is kept, and only a zero or negative code falls back to the default sales plan.
                financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.PedidoVenda.toInt());
                financeiroConta.Tela_Destino = TELA_LINK.Caixa.ToString();
                financeiroConta.Ide_Destino = financeiroCaixa.Ide;
                financeiroConta.Situacao = SITUACAO.ABERTA.toStringDescription();
                // The due date moves forward by the administrator's days, and that shifted date
                // also becomes the original due date.
                financeiroConta.Vencimento = financeiroConta.Vencimento.AddDays(movimentoFinanceiro.AdministradoraCartao.Dias);
                financeiroConta.Vencimento_Original = financeiroConta.Vencimento;
                financeiroConta.AdministradoraCartao = movimentoFinanceiro.AdministradoraCartao;
                // When no installment is chosen, the first one is selected before the net value is
                // computed.
                if (financeiroConta.AdministradoraCartao.ParcelaSelecionada.Ide.isEmpty())
                    financeiroConta.AdministradoraCartao.ParcelaSelecionada = financeiroConta.AdministradoraCartao.getParcela(1);
                financeiroConta.calcValorLiquidoCartao();
                financeiroConta.MovimentoGeradoPorRecebimento__Ide = movimentoFinanceiro.MovimentoGeradoPorRecebimento__Ide;
                // The token is copied only when it is non-empty and equals the configured private
                // bridge token.
                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;
                if (movimento != null)
                    financeiroConta.Descricao = (financeiroConta.isReceber() ? "Recebimento" : "Pagamento") + " em Pix - " + (financeiroConta.isReceber() ? "Saída" : "Entrada") + " " + movimento.getSeqOrIde +
                        (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty);

                Financeiro_ContaBLL.save(financeiroConta, false, false);

                // The account is settled at once when it is marked for automatic settlement. The
                // exception is when the cash setting defers card and Pix settlement to closing and
                // the register has a Caixa_MovIde.
                if (financeiroConta.isBaixaAutomatica() && (!financeiroConta.Caixa.BaixaAutomaticaCartaoPixOnFechamento || financeiroCaixa.Caixa_MovIde.isEmpty()))
                    Financeiro_ContaBLL.efetuaBaixaAutomatica(financeiroConta, movimento);
            }
            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }

    public class CartaoFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, System.Collections.Generic.List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // A zero installment count is passed on to the next handler, which also keeps the
            // division below from running with zero.
            if (movimentoFinanceiro.isCartao() && movimentoFinanceiro.Cartao_Qtde.isGreaterThanZero())
            {
                decimal valor = movimentoFinanceiro.Valor;
                decimal valorParcela = 0, valorUltimaParcela = 0;

                // Example with rounding to cents: 100.00 over 3 gives 33.33 per installment, the
                // rounded total is 99.99, diferenca is 0.01, and the adjusted amount becomes
                // 33.34.
                valorParcela = (valor / movimentoFinanceiro.Cartao_Qtde).getRound();

                valorUltimaParcela = valorParcela.getRound();

                var valorTotalAposArredondamento = valorParcela.getRound() * movimentoFinanceiro.Cartao_Qtde;

                var diferenca = valor - valorTotalAposArredondamento;

                financeiroConta.Tipo_Conta = TIPO_CONTA.CAIXA.toStringDescription();
                financeiroConta.AdministradoraCartao = movimentoFinanceiro.AdministradoraCartao;
                financeiroConta.Cartao_Numero = movimentoFinanceiro.Cartao_Numero;

                if (diferenca.isNotZero())
                    valorUltimaParcela += diferenca;

                // The template holds the adjusted amount only for the first pass, because it is
                // reset to valorParcela at the end of that pass. So installment 1 receives the
                // rounding difference and every later one receives the plain rounded value.
                financeiroConta.Valor = valorUltimaParcela;
                // Each installment's due date is today plus that installment's administrator days,
                // moved to the next business day.
                financeiroConta.Vencimento = DateTime.Now.Date;

                //configuração de dados no loop
                for (int i = 1; i <= movimentoFinanceiro.Cartao_Qtde; i++)
                {
                    // Each installment starts as a clone of the template and gets its own Ide
                    // below, so every saved record is a separate account.
                    var financeiroContaNew = financeiroConta.deepCloneByExpressionTree();
                    // Every installment selects the administrator entry for the total count, not
                    // for i; the per-installment days come from getDiasByParcela(i) instead.
                    financeiroContaNew.AdministradoraCartao.ParcelaSelecionada = financeiroContaNew.AdministradoraCartao.getParcela(movimentoFinanceiro.Cartao_Qtde);
                    financeiroContaNew.Parcela_Numero = i;
                    financeiroContaNew.Situacao = SITUACAO.ABERTA.toStringDescription();
                    financeiroContaNew.Ide = Guid.NewGuid();
                    financeiroContaNew.setDadosSavesAoCriarNovoFinanceiroContaIfoodCcmBridge();
                    financeiroContaNew.Valor = financeiroConta.Valor;
                    financeiroContaNew.Valor_Final = financeiroConta.Valor;
                    // The label uses Cartao_Qtde, as does the description below.
                    financeiroContaNew.Parcela_Descricao = string.Format("{0}/{1}", i, movimentoFinanceiro.Cartao_Qtde);
                    financeiroContaNew.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroContaNew.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroContaNew.Plano_Conta.Codigo : Plano_Conta__Padrao.PedidoVendaCartao.toInt());
                    financeiroContaNew.Vencimento = FeriadoBLL.proximoDiaUtil(financeiroConta.Vencimento.AddDays(financeiroContaNew.AdministradoraCartao.getDiasByParcela(i)));
                    // The original due date is copied from the template rather than from the
                    // computed due date.
                    financeiroContaNew.Vencimento_Original = financeiroConta.Vencimento_Original;
                    financeiroContaNew.calcValorLiquidoCartao();
                    financeiroContaNew.MovimentoGeradoPorRecebimento__Ide = movimentoFinanceiro.MovimentoGeradoPorRecebimento__Ide;
                    if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                        financeiroContaNew.TokenBridge = movimentoFinanceiro.TokenBridge;
                    if (movimento != null)
                        financeiroContaNew.Descricao = string.Format("Saída {0} - parc. {1}/{2}",
                            movimento.getSeqOrIde,
                            i,
                            movimentoFinanceiro.Cartao_Qtde + (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty)
                        );

                    Financeiro_ContaBLL.save(financeiroContaNew, false, false);

                    // Same automatic-settlement rule as for Pix, checked for each installment.
                    if (financeiroContaNew.isBaixaAutomatica() && (!financeiroContaNew.Caixa.BaixaAutomaticaCartaoPixOnFechamento || financeiroCaixa.Caixa_MovIde.isEmpty()))
                        Financeiro_ContaBLL.efetuaBaixaAutomatica(financeiroContaNew, movimento);

                    financeiroConta.Valor = valorParcela;
                }
            }

            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

/*
 * Three chain handlers that finish the account for cheques and for bank-account movements. The
 * cheque handler copies the cheque data and saves the account. Each bank-account handler saves a
 * ContaBancariaMov: a debit on the paying side and a credit on the receiving side. It then records
 * the account as settled now and ties the records together with Financeiro_Caixa_Link rows. The
 * receiving side can instead link a list of existing accounts. Because the receiving handler comes
 * before the paying one in the chain, it sees bank-account movements first.
 */
using BLL.Configs;
using Entity;
using System;
using Util.Extensions;
using static Entity.Financeiro_Conta;

namespace BLL.MovimentoFinanceiroChainOfResponsabilityBLL.TipoFinanceiroContaBLL
{
    public class ChequeFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, System.Collections.Generic.List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // Tipo is left as the initializer set it; only the cash kind, the cheque fields, the
            // plan and the token change.
            if (movimentoFinanceiro.isCheque())
            {
                financeiroConta.Tipo_Conta = TIPO_CONTA.CAIXA.toStringDescription();
                financeiroConta.Cheque_Banco = movimentoFinanceiro.Banco;
                financeiroConta.Cheque_Agencia = movimentoFinanceiro.Cheque_Agencia;
                financeiroConta.Cheque_Conta = movimentoFinanceiro.Cheque_Conta;
                financeiroConta.Cheque_Numero = movimentoFinanceiro.Cheque_Numero;
                financeiroConta.Cheque_Terceiro = movimentoFinanceiro.Cheque_Terceiro;
                // Same plan choice as the other handlers, with the cheque sales plan as the
                // fallback for a non-positive code.
                financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.PedidoVendaCheque.toInt());
                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;

                // Situacao is not changed here, and no automatic settlement or link is created.
                Financeiro_ContaBLL.save(financeiroConta, false, false);
            }

            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }

    public class ContaBancariaPagarFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, System.Collections.Generic.List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // The test is on the account, not the movement, so it can match a movement that the
            // receiving handler passed on because it was not isContaBancaria.
            if (financeiroConta.isContaBancariaEntrada())
            {
                financeiroConta.Tipo = TIPO.CONTA_BANCARIA.toStringDescription();
                financeiroConta.Tipo_Recebimento = TIPO.BOLETO.toStringDescription();
                financeiroConta.Tipo_Conta = TIPO_CONTA.CAIXA.toStringDescription();
                financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.RecebimentoAntecipado.toInt());
                // The account is settled on creation: both settlement dates are set to now and the
                // paid value equals the final value.
                financeiroConta.Situacao = SITUACAO.QUITADA.toStringDescription();
                financeiroConta.Tela_Destino = TELA_LINK.Conta.ToString();
                financeiroConta.Ide_Destino = financeiroCaixa.Ide;
                financeiroConta.Quitacao = financeiroConta.Quitacao_Original = DateTime.Now;
                financeiroConta.Valor_Quitado = financeiroConta.Valor_Final;

                // The bank movement is a debit of the movement's amount, dated on the movement's
                // due date, or now when that date is the default. It takes the account's
                // description as it was before the Movimento-based rewrite below.
                var contaBancariaMov = new ContaBancariaMov()
                {
                    Ide = System.Guid.NewGuid(),
                    DataAlteracao = DateTime.Now,
                    ContaBancaria = movimentoFinanceiro.Conta_Corrente,
                    Data = movimentoFinanceiro.Vencimento.isDefaultDate() ? DateTime.Now : movimentoFinanceiro.Vencimento,
                    Descricao = financeiroConta.Descricao,
                    Valor = movimentoFinanceiro.Valor.toNegativeValue()
                };

                // With a Movimento, the account's description is rewritten and the Movimento is
                // linked as the bank movement's parent; without one, neither happens.
                if (movimento != null)
                {
                    financeiroConta.Descricao = "Debito em conta bancária - Entrada " + movimento.getSeqOrIde + (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty);

                    var financeiroCaixaLink = new Financeiro_Caixa_Link()
                    {
                        Ide = Guid.NewGuid(),
                        DataAlteracao = DateTime.Now,
                        Ide_Filho = contaBancariaMov.Ide,
                        Ide_Pai = movimento.Ide
                    };

                    Financeiro_Caixa_LinkBLL.save(financeiroCaixaLink);
                }

                if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                    financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;

                // The bank movement is saved before the account, and the link added to the
                // account's Link list makes that bank movement the account's parent.
                ContaBancariaMovBLL.save(contaBancariaMov);

                financeiroConta.Link.Add(new Financeiro_Caixa_Link()
                {
                    Ide = Guid.NewGuid(),
                    DataAlteracao = DateTime.Now,
                    Ide_Pai = contaBancariaMov.Ide,
                    Ide_Filho = financeiroConta.Ide
                });

                // Saved with both extra flags false, as in every handler here.
                Financeiro_ContaBLL.save(financeiroConta, false, false);
            }

            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }

    public class ContaBancariaReceberFinanceiroContaBLL : FinanceiroContaHandler
    {
        public override void handler(Movimento_Financeiro movimentoFinanceiro, Financeiro_Conta financeiroConta, Financeiro_Caixa financeiroCaixa, Movimento movimento = null, System.Collections.Generic.List<Guid> idesFinanceiroContaParaBaixar = null, bool possuiRenegociavel = false)
        {
            // Matches on the movement being a bank-account one. A match saves a positive bank
            // movement first, whichever branch follows.
            if (movimentoFinanceiro.isContaBancaria())
            {
                // The credit is the movement's amount, dated on the movement's due date, or now
                // when that date is the default. It uses the account's description as it was
                // before any rewrite below.
                var contaBancariaMov = new ContaBancariaMov()
                {
                    Ide = System.Guid.NewGuid(),
                    DataAlteracao = DateTime.Now,
                    ContaBancaria = movimentoFinanceiro.Conta_Corrente,
                    Data = movimentoFinanceiro.Vencimento.isDefaultDate() ? DateTime.Now : movimentoFinanceiro.Vencimento,
                    Descricao = financeiroConta.Descricao,
                    Valor = movimentoFinanceiro.Valor.toPositiveValue()
                };

                ContaBancariaMovBLL.save(contaBancariaMov);

                // The account itself is filled and saved only when there is a Movimento or the
                // renegotiation flag is set.
                if (movimento != null || possuiRenegociavel)
                {
                    // Only with a Movimento is the description rewritten and a link from the
                    // Movimento to the bank movement saved; the renegotiation flag alone skips
                    // this.
                    if (movimento != null)
                    {
                        financeiroConta.Descricao = "Crédito em conta bancária - Saída " + movimento.getSeqOrIde + (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty);

                        var financeiroCaixaLink = new Financeiro_Caixa_Link()
                        {
                            Ide = Guid.NewGuid(),
                            Ide_Filho = contaBancariaMov.Ide,
                            Ide_Pai = movimento.Ide,
                            DataAlteracao = System.DateTime.Now
                        };

                        Financeiro_Caixa_LinkBLL.save(financeiroCaixaLink);
                    }

                    // The account becomes a settled receivable paid by bank account, issued on its
                    // due date and settled now at its final value.
                    financeiroConta.Tipo = TIPO.CONTAS_A_RECEBER.toStringDescription();
                    financeiroConta.Tipo_Conta = TIPO_CONTA.RECEBIVEL.toStringDescription();
                    financeiroConta.Emissao = financeiroConta.Vencimento;
                    financeiroConta.Plano_Conta = PlanoConta1BLL.get(movimentoFinanceiro.isFinalidadeFrete() ? movimentoFinanceiro.PlanoContaFrete__Codigo : financeiroConta.Plano_Conta.Codigo.isGreaterThanZero() ? financeiroConta.Plano_Conta.Codigo : Plano_Conta__Padrao.PedidoVenda.toInt());
                    financeiroConta.Quitacao = financeiroConta.Quitacao_Original = DateTime.Now;
                    financeiroConta.Valor_Quitado = financeiroConta.Valor_Final;
                    financeiroConta.Tela_Destino = TELA_LINK.Conta.ToString();
                    financeiroConta.Ide_Destino = financeiroCaixa.Ide;
                    financeiroConta.Tipo_Recebimento = TIPO.CONTA_BANCARIA.toStringDescription();
                    financeiroConta.Situacao = SITUACAO.QUITADA.toStringDescription();

                    if (movimentoFinanceiro.TokenBridge.isNotEmpty() && movimentoFinanceiro.TokenBridge.Equals(Bridge_ConfigBLL.getPrivateTokenBridgeGalnoViaForLogin()))
                        financeiroConta.TokenBridge = movimentoFinanceiro.TokenBridge;

                    // The link from the bank movement to this account is added to the account's
                    // Link list before saving.
                    financeiroConta.Link.Add(new Financeiro_Caixa_Link()
                    {
                        Ide = Guid.NewGuid(),
                        Ide_Pai = contaBancariaMov.Ide,
                        Ide_Filho = financeiroConta.Ide,
                        DataAlteracao = DateTime.Now
                    });

                    Financeiro_ContaBLL.save(financeiroConta, false, false);
                }

                else if (idesFinanceiroContaParaBaixar != null)
                {
                    // Otherwise, each listed account id is linked as a child of the bank movement,
                    // and the account built here is not saved. An empty list adds no links, and
                    // repeated ids give repeated links. With no Movimento, no flag and no list,
                    // only the bank movement is saved.
                    foreach (var ide in idesFinanceiroContaParaBaixar)
                    {
                        var financeiroCaixaLink = new Financeiro_Caixa_Link()
                        {
                            Ide = Guid.NewGuid(),
                            Ide_Filho = ide,
                            Ide_Pai = contaBancariaMov.Ide,
                            DataAlteracao = System.DateTime.Now
                        };

                        Financeiro_Caixa_LinkBLL.save(financeiroCaixaLink);
                    }
                }
            }

            else
                base.handler(movimentoFinanceiro, financeiroConta, financeiroCaixa, movimento, idesFinanceiroContaParaBaixar, possuiRenegociavel);
        }
    }
}

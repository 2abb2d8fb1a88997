/*
 * Records how receivables and payables are settled. Each private helper turns one payment form
 * (cash, credit, bank account, Pix, change or a given list) into a single-line
 * Movimento_Financeiro and passes it to GeradorMovimentoFinanceiroBLL.gerarFinanceiroConta with
 * the receivable marker R. Most helpers come in two overloads: one takes the values and a ref
 * cash-register record, the other reads everything from a CalvaTroEfetivacaoRecebivelParameter.
 * The public method settles accounts payable. It checks the accounts and spreads discount, fine
 * and interest over them in memory, then generates the movements and writes the register record
 * and the accounts inside one database transaction, rolling back and rethrowing on any error.
 */
using DALCore.Databases;
using Entity;
using Entity.Parameter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using static Entity.Financeiro_Conta;
using static Entity.Financeiro_Caixa;
using static Entity.Movimento_Financeiro;
using Util.Exceptions;
using Util.Extensions;
using System.Data;
using DevExpress.Xpf.Core;
using Util.CustomClasses;
using ApiWs;
using BLL.MovimentoFinanceiroChainOfResponsabilityBLL;
using Newtonsoft.Json.Linq;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Adds nothing when Dinheiro is zero or negative. Otherwise one cash line is created. Its
        /// value depends on whether the change becomes customer credit: with Dinheiro 100 and Troco
        /// 20, it is 100 when IsTrocoCredito is set and 80 when it is not, so change handed back in
        /// cash is not counted as received.
        /// </summary>
        private static void efetivarManutencaoDinheiro(CalvaTroEfetivacaoRecebivelParameter parameter, List<Guid> idesFinanceiroContaParaQuitar)
        {
            if (parameter.Dinheiro.isGreaterThanZero())
            {
                var md = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.Dinheiro.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = parameter.Vencimento,
                    Valor = parameter.IsTrocoCredito ? parameter.Dinheiro : parameter.Dinheiro - parameter.Troco
                };

                // Branch, due date and the other context come from the parameter object. This call
                // only adds the receivable marker and the list of accounts being settled.
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(md, parameter, idesFinanceiroContaParaQuitar, PAGAR_RECEBER.R.toStringDescription());
            }
        }

        /// <summary>
        /// Every movement in the list goes through the same ref register record, with the same
        /// sequencia for all of them (0 when omitted). Whatever one call changes in financeiroCaixa
        /// is seen by the next.
        /// </summary>
        private static void efetivarManutencaoList(List<Movimento_Financeiro> list, ref Financeiro_Caixa financeiroCaixa, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta, List<Guid> idesFinanceiroContaParaQuitar, bool possuiRenegociavel, Int32 sequencia = 0)
        {
            foreach (Movimento_Financeiro mf in list)
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref financeiroCaixa, cliente, vendedor, planoConta, PAGAR_RECEBER.R.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, sequencia);
        }

        /// <summary>
        /// Same loop as the overload above, but the register, customer, seller and plan come from
        /// the parameter object instead of separate arguments.
        /// </summary>
        private static void efetivarManutencaoList(List<Movimento_Financeiro> list, CalvaTroEfetivacaoRecebivelParameter parameter, List<Guid> idesFinanceiroContaParaQuitar)
        {
            foreach (Movimento_Financeiro mf in list)
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, parameter, idesFinanceiroContaParaQuitar, PAGAR_RECEBER.R.toStringDescription());
        }

        /// <summary>
        /// Generates nothing unless credito is above zero. The customer-credit line is dated today
        /// and is generated only if enough credit is available.
        /// </summary>
        private static void efetivarManutencaoCredito(decimal credito, decimal creditoDisponivel, ref Financeiro_Caixa financeiroCaixa, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta, List<Guid> idesFinanceiroContaParaQuitar, bool possuiRenegociavel, Int32 sequencia)
        {
            if (credito.isGreaterThanZero())
            {
                var mf = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = DateTime.Now.Date,
                    Valor = credito
                };

                // The check runs before generation, so an excess throws with nothing recorded. For
                // example, credito 50 against 30 available throws, while 50 against 50 passes.
                if (creditoDisponivel < credito)
                    throw new ExceptionFP("Valor informado no crédito é superior ao crédito disponível");

                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref financeiroCaixa, cliente, vendedor, planoConta, PAGAR_RECEBER.R.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, sequencia);
            }
        }

        /// <summary>
        /// Parameter-based twin of the method above, with the same today's-date line and the same
        /// comparison against parameter.CreditoDisponivel.
        /// </summary>
        private static void efetivarManutencaoCredito(CalvaTroEfetivacaoRecebivelParameter parameter, List<Guid> idesFinanceiroContaParaQuitar)
        {
            if (parameter.Credito.isGreaterThanZero())
            {
                var mf = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = DateTime.Now.Date,
                    Valor = parameter.Credito
                };

                if (parameter.CreditoDisponivel < parameter.Credito)
                    throw new ExceptionFP("Valor informado no crédito é superior ao crédito disponível");

                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, parameter, idesFinanceiroContaParaQuitar, PAGAR_RECEBER.R.toStringDescription());
            }
        }

        /// <summary>
        /// Generates nothing when the amount is not above zero. Otherwise the bank account is
        /// validated first, so an invalid account stops the method before any movement is built.
        /// The line is due on dataContaBancaria and carries the account itself.
        /// </summary>
        internal static void efetivarManutencaoContaBancaria(
            ContaBancaria contaBancaria,
            decimal valorContaBancaria,
            DateTime dataContaBancaria,
            ref Financeiro_Caixa financeiroCaixa,
            Cli_For cliente,
            Funcionario vendedor,
            PlanoConta1 planoConta,
            List<Guid> idesFinanceiroContaParaQuitar,
            bool possuiRenegociavel,
            int sequencia
            )
        {
            if (valorContaBancaria.isGreaterThanZero())
            {
                validContaCorrente(contaBancaria, valorContaBancaria, dataContaBancaria);

                var mf = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.Conta_Corrente.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = dataContaBancaria,
                    Valor = valorContaBancaria,
                    Conta_Corrente = contaBancaria
                };
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref financeiroCaixa, cliente, vendedor, planoConta, PAGAR_RECEBER.R.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, sequencia);
            }
        }

        /// <summary>
        /// Same steps as the overload above, with the account, amount and date read from the
        /// parameter object.
        /// </summary>
        internal static void efetivarManutencaoContaBancaria(CalvaTroEfetivacaoRecebivelParameter parameter, List<Guid> idesFinanceiroContaParaQuitar)
        {
            if (parameter.ValorContaBancaria.isGreaterThanZero())
            {
                validContaCorrente(parameter.ContaBancaria, parameter.ValorContaBancaria, parameter.DataContaBancaria);

                var mf = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.Conta_Corrente.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = parameter.DataContaBancaria,
                    Valor = parameter.ValorContaBancaria,
                    Conta_Corrente = parameter.ContaBancaria
                };

                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, parameter, idesFinanceiroContaParaQuitar, PAGAR_RECEBER.R.toStringDescription());
            }
        }

        /// <summary>
        /// The Pix movement is passed as received rather than copied. It is generated only when its
        /// value is above zero and the settlement includes renegotiable installments; in any other
        /// case the call does nothing.
        /// </summary>
        private static void efetivarManutencaoPix(Movimento_Financeiro pix, ref Financeiro_Caixa financeiroCaixa, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta, List<Guid> idesFinanceiroContaParaQuitar, bool possuiRenegociavel, Int32 sequencia)
        {
            if ((pix.Valor.isGreaterThanZero()) && (possuiRenegociavel))
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(pix, ref financeiroCaixa, cliente, vendedor, planoConta, PAGAR_RECEBER.R.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, sequencia);
        }

        /// <summary>
        /// Same rule as the overload above, but the renegotiation flag comes from
        /// parameter.possuiRenegociavel().
        /// </summary>
        private static void efetivarManutencaoPix(CalvaTroEfetivacaoRecebivelParameter parameter, List<Guid> idesFinanceiroContaParaQuitar)
        {
            if ((parameter.Pix.Valor.isGreaterThanZero()) && (parameter.possuiRenegociavel()))
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(parameter.Pix, parameter, idesFinanceiroContaParaQuitar, PAGAR_RECEBER.R.toStringDescription());
        }

        /// <summary>
        /// Works only when troco is above zero and the change is to be kept as credit. It generates
        /// a change line through the ref register, then saves a second register record for the
        /// change and returns it. In any other case it returns a new, empty Financeiro_Caixa that
        /// is not saved.
        /// </summary>
        private static Financeiro_Caixa efetivarTroco(decimal troco, bool blnTrocoCredito, ref Financeiro_Caixa financeiroCaixa, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta, List<Guid> idesFinanceiroContaParaQuitar, bool possuiRenegociavel)
        {
            if (troco.isGreaterThanZero() && blnTrocoCredito)
            {
                var mf = new Movimento_Financeiro()
                {
                    Filial = Login.get.Filial.Codigo,
                    Tipo = Financeiro_Conta.TIPO.Troco.toStringDescription(),
                    Linha = 1,
                    Total_Linhas = 1,
                    Vencimento = DateTime.Now.Date,
                    Valor = troco
                };

                // No sequencia is passed here, so gerarFinanceiroConta is called with its shorter
                // form.
                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref financeiroCaixa, cliente, vendedor, planoConta, PAGAR_RECEBER.R.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel);

                Financeiro_Caixa fcTroco = new Financeiro_Caixa();
                // The clone is taken after the change line was generated, so it starts from
                // whatever that call left in financeiroCaixa.
                fcTroco = financeiroCaixa.deepCloneByExpressionTree<Financeiro_Caixa>();
                // A fresh Ide makes the change entry a separate register record, distinct from the
                // record it was cloned from. The current login user is set as its cashier.
                fcTroco.Ide = Guid.NewGuid();
                fcTroco.Usuario_Caixa = Login.get.User;

                // Every payment-form total copied from the original is reset, so the saved change
                // record carries only the amount in Outros.
                fcTroco.Dinheiro = 0;
                fcTroco.Cheque = 0;
                fcTroco.Cartao = 0;
                fcTroco.Cartao_Credito = 0;
                fcTroco.Cartao_Debito = 0;
                fcTroco.Parcelamento_Boleto = 0;
                fcTroco.Parcelamento_Carne = 0;
                fcTroco.Parcelamento_Carteira = 0;
                fcTroco.Pix = 0;
                // The clone also carries the voucher card and bank account totals: zeroed too, so
                // the change entry does not count the receipt's card or deposit a second time.
                fcTroco.CartaoVoucher = 0;
                fcTroco.ContaBancaria = 0;
                fcTroco.Troco = 0;
                // The change leaves the register as a negative amount: troco 15 gives Outros -15.
                fcTroco.Outros = troco * -1;

                fcTroco.Descricao = "Gerado do recebimento de recebíveis";

                // The change record is written here, before it is returned to the caller.
                Financeiro_CaixaBLL.setMovCaixa(fcTroco);

                return fcTroco;
            }
            else
                return new Financeiro_Caixa();
        }


        /// <summary>
        /// Settles the given payable accounts with cash, bank account, cheques, credit and/or
        /// renegotiated installments. All checks and value spreading happen before the transaction,
        /// and all writes happen inside it. It returns the register record built for the payment,
        /// including when that record was not saved because no cash was paid.
        /// </summary>
        public static Financeiro_Caixa efetivaPagamentoContaPagarTransaction(
            List<Financeiro_Conta> contasParaQuitar,
            ContaBancaria contaBancaria,
            decimal valorContaBancaria,
            DateTime dataContaBancaria,
            List<Financeiro_Conta> selCheques,
            List<Movimento_Financeiro> selParcelas,
            Cli_For fornecedor,
            Funcionario usuario,
            PlanoConta1 planoConta,
            Caixa selCaixa,
            DateTime dataPagamento,
            decimal valorDinheiro,
            decimal valorCredito,
            decimal total,
            decimal desconto,
            decimal multa,
            decimal juros
            )
        {
            // Progress messages are shown only while a splash screen is active. Every call is
            // guarded the same way, so the method also runs without one.
            if (DXSplashScreen.IsActive) DXSplashScreen.SetState("Verificando contas...");

            // The register record gets a new Ide that is later written into each settled account
            // and cheque as Ide_Destino. Its Caixa_MovIde comes from selCaixa before any account
            // is changed.
            Financeiro_Caixa fc = new Financeiro_Caixa()
            {
                Ide = Guid.NewGuid(),
                Filial = Login.get.copyFilial,
                Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixaMovAbertoByCaixaAndVerifyLogin(selCaixa),
                Caixa = selCaixa,
                Usuario_Caixa = usuario,
                Tipo_Movimentacao = TIPO_MOVIMENTACAO.Pgto_Conta.toStringDescription(),
                Data = DateTime.Now,
                Data_Alteracao = DateTime.Now
            };
            // The Ides of the accounts being paid are kept on the register record as its parent
            // accounts.
            fc.Financeiro_Conta__Pais.AddRange(contasParaQuitar.Select(x => x.Ide).ToList());

            decimal parcelasTotal = 0;
            // Each installment is told the total number of installments, and their values are
            // summed. That sum later decides whether the accounts become renegotiated instead of
            // settled.
            if (selParcelas.Any())
            {
                foreach (Movimento_Financeiro mf in selParcelas)
                {
                    mf.Total_Linhas = selParcelas.Count;

                    parcelasTotal += mf.Valor;
                }

                Movimento_FinanceiroBLL.preencherPlanoContaAndCentroCusto(selParcelas, planoConta, 0, new CentroCusto());
            }

            // An empty cheque selection gives a total of 0.
            decimal chequeTotal = selCheques.Sum(i => i.Valor);

            // A single account produces "Pgto: " plus its own description, cut to 100 characters.
            // More than one account gets a generic text.
            fc.Descricao = contasParaQuitar.Count().Equals(1) ?
                ("Pgto: " + contasParaQuitar[0].Descricao).formatMaxLenght(100) :
                ("Pagamento contas a pagar");

            string tipoRecebimento;
            // A single payment type is used only when exactly one of cash, bank account and
            // cheques is non-zero and there are no installments. Otherwise the type is Multiplo.
            // For example, cash 50 alone gives Dinheiro, cash 50 plus a cheque of 20 gives
            // Multiplo, and all four at zero also gives Multiplo. Credit is not part of this test.
            if (valorDinheiro.isNotZero() && parcelasTotal.isZero() && valorContaBancaria.isZero() && chequeTotal.isZero())
                tipoRecebimento = Financeiro_Conta.TIPO.Dinheiro.toStringDescription();
            else if (valorContaBancaria.isNotZero() && parcelasTotal.isZero() && valorDinheiro.isZero() && chequeTotal.isZero())
                tipoRecebimento = Financeiro_Conta.TIPO.Conta_Corrente.toStringDescription();
            else if (chequeTotal.isNotZero() && parcelasTotal.isZero() && valorDinheiro.isZero() && valorContaBancaria.isZero())
                tipoRecebimento = Financeiro_Conta.TIPO.Cheque.toStringDescription();
            else
                tipoRecebimento = Financeiro_Conta.TIPO.Multiplo.toStringDescription();

            // If any installment value exists, all paid accounts are marked RENEGOCIADA instead of
            // QUITADA.
            bool possuiRenegociavel = parcelasTotal.isNotZero();
            var situacao = possuiRenegociavel ? SITUACAO.RENEGOCIADA.toStringDescription() : SITUACAO.QUITADA.toStringDescription();
            var tela = TELA_LINK.Conta.ToString();

            decimal totalDesconto = 0;
            decimal totalMulta = 0;
            decimal totalJuros = 0;

            foreach (Financeiro_Conta fcItem in contasParaQuitar)
            {
                // An account already settled or renegotiated stops the whole payment. This happens
                // before the transaction begins, so nothing has been written. Accounts earlier in
                // the list may already have been changed in memory.
                if (fcItem.isQuitadoOrRenegociado())
                    throw new ExceptionFP(String.Format("A conta de vencimento {0} e valor R$ {1:n} consta como baixada.", fcItem.Vencimento.ToShortDateString(), fcItem.Valor));

                fcItem.Tipo_Recebimento = tipoRecebimento;
                fcItem.Situacao = situacao;
                fcItem.Tela_Destino = tela;
                fcItem.Caixa = selCaixa;
                fcItem.Ide_Destino = fc.Ide;
                fcItem.Quitacao = dataPagamento;
                // The settlement date is also stored as the original settlement date.
                fcItem.Quitacao_Original = fcItem.Quitacao;
                fcItem.FuncionarioQuitacao = usuario;

                // Discount, fine and interest are spread in proportion to each account's share.
                // calcPercByValor turns the amount into a share of total (with 2 as the precision
                // argument), and calcValorDesconto applies that share to the account's Valor. With
                // discount 10, total 300 and accounts of 100 and 200, rounding may give 3.33 and
                // 6.66, leaving 0.01 for the adjustment below.
                fcItem.Desconto = fcItem.Valor.calcValorDesconto(Util.Extensions.DecimalExtensions.calcPercByValor(desconto, total, 2));
                fcItem.Multa = fcItem.Valor.calcValorDesconto(Util.Extensions.DecimalExtensions.calcPercByValor(multa, total, 2));
                fcItem.Juros = fcItem.Valor.calcValorDesconto(Util.Extensions.DecimalExtensions.calcPercByValor(juros, total, 2));

                totalDesconto += fcItem.Desconto;
                totalMulta += fcItem.Multa;
                totalJuros += fcItem.Juros;

                // The final value is recalculated from the new discount, fine and interest, and
                // the amount settled is set to that final value.
                fcItem.calcValorFinalComMulta();
                fcItem.Valor_Quitado = fcItem.Valor_Final;
            }

            // Aplicar ajuste no 1º registro com as diferenças obtidas com o calculo por invés de recalcular proporcionalmente
            contasParaQuitar[0].Desconto = totalDesconto != desconto ? contasParaQuitar[0].Desconto + (desconto - totalDesconto) : contasParaQuitar[0].Desconto;
            contasParaQuitar[0].Multa = totalMulta != multa ? contasParaQuitar[0].Multa + (multa - totalMulta) : contasParaQuitar[0].Multa;
            contasParaQuitar[0].Juros = totalJuros != juros ? contasParaQuitar[0].Juros + (juros - totalJuros) : contasParaQuitar[0].Juros;
            // The first account's final value is recalculated after its adjustment. An empty
            // contasParaQuitar reaches this point without error from the loop, but indexing item 0
            // then throws before any transaction starts.
            contasParaQuitar[0].calcValorFinalComMulta();
            contasParaQuitar[0].Valor_Quitado = contasParaQuitar[0].Valor_Final;

            var idesFinanceiroContaParaQuitar = contasParaQuitar.Select(i => i.Ide).ToList();

            try
            {
                // Everything from here to Commit is one transaction. The catch block rolls it back
                // and rethrows the same exception.
                DbHelper.instance.BeginTransaction();

                if (DXSplashScreen.IsActive) DXSplashScreen.SetState("Gerando parcelas...");
                //Gera o financeiro das parcelas
                if (!(!valorDinheiro.isGreaterThanZero() && !valorContaBancaria.isGreaterThanZero()) || valorCredito.isGreaterThanZero())
                {
                    // The enclosing test reduces to: cash, bank account or credit above zero. Cash
                    // is first added to the main register record's totals; that record is only
                    // saved later, and only when cash was paid.
                    if (valorDinheiro.isGreaterThanZero())
                    {
                        var mf = new Movimento_Financeiro()
                        {
                            Tipo = Financeiro_Conta.TIPO.Dinheiro_Pagamento.toStringDescription(),
                            Valor = valorDinheiro
                        };
                        Financeiro_CaixaBLL.fillValoresCaixaByMovimentoFinanceiro(fc, mf, true);
                    }

                    if (selParcelas.Any())
                    {
                        //Dinheiro
                        if (valorDinheiro.isGreaterThanZero())
                        {
                            var mf = new Movimento_Financeiro()
                            {
                                Filial = Login.get.Filial.Codigo,
                                Tipo = Financeiro_Conta.TIPO.Pagamento.toStringDescription(),
                                Tipo_Recebimento = Financeiro_Conta.TIPO.Dinheiro_Pagamento.toStringDescription(),
                                Situacao = SITUACAO.QUITADA.toStringDescription(),
                                Linha = 1,
                                Total_Linhas = 1,
                                Vencimento = DateTime.Now,
                                Valor = valorDinheiro
                            };

                            // With installments present, the cash paid is also recorded as a
                            // settled payment line of type Pagamento, using the main register
                            // record by ref.
                            new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref fc, fornecedor, usuario, planoConta, PAGAR_RECEBER.P.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, 0);
                        }

                        //Conta Corrente
                        if ((selParcelas.Any()) && (valorContaBancaria.isGreaterThanZero()))
                        {
                            // The bank and credit movements use a separate register object, so
                            // their values stay out of fc's totals; it carries fc's Ide, so the
                            // reversal finds their entries as it finds the cash one.
                            var fcCc = new Financeiro_Caixa()
                            {
                                Ide = fc.Ide,
                                Filial =
                                {
                                    Codigo = fc.Filial.Codigo
                                },
                                Caixa = fc.Caixa
                            };

                            var mf = new Movimento_Financeiro()
                            {
                                Conta_Corrente = contaBancaria,
                                Filial = Login.get.Filial.Codigo,
                                Tipo = Financeiro_Conta.TIPO.Pagamento.toStringDescription(),
                                Tipo_Recebimento = Financeiro_Conta.TIPO.Conta_Corrente_Pagamento.toStringDescription(),
                                Situacao = SITUACAO.QUITADA.toStringDescription(),
                                Linha = 1,
                                Total_Linhas = 1,
                                Vencimento = DateTime.Now,
                                Valor = valorContaBancaria
                            };

                            new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref fcCc, fornecedor, usuario, planoConta, PAGAR_RECEBER.P.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, 0);
                        }

                        //Saldo Crédito
                        if (selParcelas.Any())
                        {
                            // This branch is always inside the installment check above, so the
                            // repeated Any() test here is always true.
                            if ((selParcelas.Any()) && (valorCredito.isGreaterThanZero()))
                            {
                                var fc_Credito = new Financeiro_Caixa()
                                {
                                    Ide = fc.Ide,
                                    Filial =
                                    {
                                        Codigo = fc.Filial.Codigo
                                    },
                                    Caixa = fc.Caixa
                                };

                                var mf = new Movimento_Financeiro()
                                {
                                    Filial = Login.get.Filial.Codigo,
                                    Tipo = Financeiro_Conta.TIPO.Pagamento.toStringDescription(),
                                    Tipo_Recebimento = Financeiro_Conta.TIPO.Credito_Manutencao.toStringDescription(),
                                    Situacao = SITUACAO.QUITADA.toStringDescription(),
                                    Linha = 1,
                                    Total_Linhas = 1,
                                    Vencimento = DateTime.Now,
                                    Valor = valorCredito
                                };

                                new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref fc_Credito, fornecedor, usuario, planoConta, PAGAR_RECEBER.P.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, 0);
                            }
                        }
                    }
                }

                // Each installment is generated as a payable through the main register record,
                // with the flag telling the generator the accounts are renegotiated.
                foreach (Movimento_Financeiro mf in selParcelas)
                    new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref fc, fornecedor, usuario, planoConta, PAGAR_RECEBER.P.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, 0);

                if (valorContaBancaria.isGreaterThanZero())
                {
                    // The bank account is validated against dataContaBancaria here, the same date
                    // the movement below uses.
                    validContaCorrente(contaBancaria, valorContaBancaria, dataContaBancaria);
                    // All the accounts being paid are passed along with the register record by
                    // ref. The bank movement is then recorded against the chosen account for the
                    // given amount and date.
                    ContaBancariaMovBLL.efetivaPagamentoViaContaCorrente(contasParaQuitar, ref fc, contaBancaria, dataContaBancaria, valorContaBancaria);
                }

                // Credit used is recorded in every case with Tipo Credito_Manutencao, on its own
                // register object that shares fc's Ide. When installments are present this runs in
                // addition to the Pagamento credit line generated above.
                if (valorCredito.isGreaterThanZero())
                {
                    var fc_Credito_Manut = new Financeiro_Caixa()
                    {
                        Ide = fc.Ide,
                        Filial =
                        {
                            Codigo = fc.Filial.Codigo
                        },
                        Caixa = fc.Caixa
                    };

                    var mf = new Movimento_Financeiro()
                    {
                        Filial = Login.get.Filial.Codigo,
                        Tipo = Financeiro_Conta.TIPO.Credito_Manutencao.toStringDescription(),
                        Tipo_Recebimento = Financeiro_Conta.TIPO.Credito_Manutencao.toStringDescription(),
                        Situacao = SITUACAO.QUITADA.toStringDescription(),
                        Linha = 1,
                        Total_Linhas = 1,
                        Vencimento = DateTime.Now,
                        Valor = valorCredito
                    };

                    new GeradorMovimentoFinanceiroBLL().gerarFinanceiroConta(mf, ref fc_Credito_Manut, fornecedor, usuario, planoConta, PAGAR_RECEBER.P.toStringDescription(), idesFinanceiroContaParaQuitar, possuiRenegociavel, 0);
                }

                //Cheque
                foreach (Financeiro_Conta ctr in selCheques)
                {
                    if (DXSplashScreen.IsActive) DXSplashScreen.SetState("Baixando cheques...");

                    ctr.Situacao = SITUACAO.QUITADA.toStringDescription();
                    ctr.Quitacao = dataPagamento;
                    ctr.Quitacao_Original = ctr.Quitacao;
                    ctr.FuncionarioQuitacao = usuario;
                    ctr.Valor_Quitado = ctr.Valor_Final;
                    ctr.Tipo_Recebimento = Financeiro_Conta.TIPO.Cheque_Pagamento.toStringDescription();
                    ctr.Tela_Destino = tela;
                    ctr.Ide_Destino = fc.Ide;
                    baixarContas(ctr, false);
                }

                if (DXSplashScreen.IsActive) DXSplashScreen.SetState("Gravando caixa...");
                // The main register record is written only when cash was paid. The bank, credit
                // and cheque parts are kept through their own entries instead.
                if (valorDinheiro.isGreaterThanZero()) Financeiro_CaixaBLL.setMovCaixa(fc);

                // The paid accounts are written last, after all movements, so they are stored with
                // the status, values and Ide_Destino set before the transaction.
                foreach (Financeiro_Conta ctr in contasParaQuitar)
                {
                    if (DXSplashScreen.IsActive) DXSplashScreen.SetState($"{"Baixando conta "} {ctr.Ide}");
                    baixarContas(ctr, false);
                }

                DbHelper.instance.Commit();

                return fc;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}

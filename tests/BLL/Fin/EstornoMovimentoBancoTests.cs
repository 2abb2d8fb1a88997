/*
 * Posts a sale or a purchase paid through a new bank account and then reverses it. It checks that
 * the bank entries and the till's bank column return to zero. The helper dados opens a till in a
 * new branch, creates the bank account, the operation and the movement, and returns them. Each
 * test then posts and reverses through MovimentoBLL. Two tests add a statement match and the web
 * sync to the reversal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// A sale (SaidaUI) or a purchase (EntradaUI_Pagamento) paid by bank 100, posted and reversed
    /// (SaidaUI.Ribbon / EntradaUI.Ribbon "Desefetivar"): the bank account back to its balance before.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EstornoMovimentoBancoTests
    {
        /// <summary>
        /// saida picks the sale side (VENDA, "S", a customer, payment type "I") or the purchase
        /// side (COMPRA, "E", a supplier, payment type "N").
        /// </summary>
        static (Financeiro_Caixa_Mov, ContaBancaria, Movimento) dados(bool saida)
        {
            var sessao = FinDados.abrirCaixa(0m);
            // The session is stored on the login so the posting and reversal calls find the open
            // till.
            Login.get.CaixaMov = sessao;
            new global::DAL.FilialDAL().save(Login.get.Filial);
            // Bank 756 is saved only when the lookup gives null or code 0, so repeated runs reuse
            // it.
            if ((BancoBLL.get(756)?.Codigo ?? 0) == 0) BancoBLL.save(new Banco { Codigo = 756, Nome = "BANCO 756" });
            var banco = new ContaBancaria { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "CONTA MOVIMENTO", Filial = Login.get.Filial, Banco = new Banco { Codigo = 756 }, Agencia = "3070", Conta = FinDados.codigo().ToString() };
            ContaBancariaBLL.saveTransaction(banco);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao(saida ? "VENDA" : "COMPRA", saida ? "S" : "E", saida ? Operacao.TIPO.VENDA : Operacao.TIPO.COMPRA);
            // Financeiro is switched on and saved so that posting the movement creates financial
            // entries.
            operacao.Financeiro = true;
            new global::DAL.OperacaoDAL().save(operacao);
            var mov = Tests.BLL.Mv.MovimentoDados.movimento(operacao, (Tests.BLL.Mv.MovimentoDados.produto("BOLO"), 1m, 100m));
            (mov.Produtos[0].Valor_Final, mov.Cli_For, mov.Caixa, mov.Caixa_MovIde) = (100m, FinDados.pessoa("PESSOA BANCO", saida ? Cli_For.TIPO.CLIENTE : Cli_For.TIPO.FORNECEDOR), sessao.CaixaObj, sessao.Ide);
            MovimentoBLL.saveTransaction(mov);
            // The single payment line of 100 is added after the movement is saved and points at
            // the new bank account.
            mov.Financeiro.Add(new Movimento_Financeiro { Ide = Guid.NewGuid(), Movimento__Ide = mov.Ide, Tipo = saida ? "I" : "N", Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now.Date, Valor = 100m, Conta_Corrente = banco });
            return (sessao, banco, mov);
        }

        /// <summary>
        /// Sums today's entries of the given account; the account is new for each test, so the sum
        /// starts at 0.
        /// </summary>
        static decimal saldo(ContaBancaria banco) => ContaBancariaMovBLL.list(banco, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today), 0).Sum(i => i.Valor);

        [Fact]
        public void a_sale_paid_by_bank_reversed_leaves_the_bank_as_before()
        {
            var (sessao, banco, venda) = dados(true);
            MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.DINHEIRO, false, false, true);
            Assert.Equal(100m, saldo(banco));
            // The movement is reloaded before the reversal, so the call works on the posted state.
            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            Assert.Equal((0m, 0m), (saldo(banco), Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).ContaBancaria));
        }

        [Fact]
        public void a_purchase_paid_by_bank_reversed_leaves_the_bank_as_before()
        {
            var (sessao, banco, compra) = dados(false);
            MovimentoBLL.efetivarEntrada(compra, false, false, new global::Entity.Configs.Entrada_Config(), "1");
            // A purchase takes money out, so posting gives -100 where a sale gave +100.
            Assert.Equal(-100m, saldo(banco));
            MovimentoBLL.desefetivarEntradaTransaction(MovimentoBLL.get(compra.Ide));
            Assert.Equal((0m, 0m), (saldo(banco), Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).ContaBancaria));
        }

        /// <summary>
        /// A sale's instalment of 100 and another customer's receivable of 150
        /// matched to a statement line of +250 ("Associar contas"), the sale reversed: the line and
        /// the other account stay as they were.
        /// </summary>
        [Fact]
        public void a_sale_reversed_keeps_the_statement_line_its_instalment_was_matched_to()
        {
            var (sessao, banco, venda) = dados(true);
            (venda.Financeiro[0].Tipo, venda.Financeiro[0].Tipo_Parcelamento, venda.Financeiro[0].Conta_Corrente) = ("P", "C", new ContaBancaria());
            MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.DINHEIRO, false, false, true);
            var outra = FinDados.receber(FinDados.pessoa("OUTRO CLIENTE", Cli_For.TIPO.CLIENTE), sessao.CaixaObj, 150m, DateTime.Today);
            // The statement line of 250 equals the sale's instalment of 100 plus the other
            // receivable of 150.
            ContaBancariaMovBLL.save(new ContaBancariaMov { ContaBancaria = banco, Data = DateTime.Today, Valor = 250m, Descricao = "DEPOSITO" });
            // Single() holds because the sale no longer writes to the bank, so the deposit is the
            // account's only entry today.
            ContaBancariaMovBLL.associarContas(ContaBancariaMovBLL.list(banco, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today), 0).Single(),
                new[] { Financeiro_ContaBLL.listByMovimentoOrigem(venda.Ide).Single(), outra }.Select(i => Financeiro_ContaBLL.get(i.Ide, true)).ToList());

            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            // The bank still shows 250 and the other customer's account keeps status "Q" after the
            // sale's reversal.
            Assert.Equal((250m, "Q"), (saldo(banco), Financeiro_ContaBLL.get(outra.Ide, true).Situacao));
        }

        /// <summary>
        /// With the web sync on, two receivables already sent, the sale's deleted by
        /// its reversal and a typed one by "Excluir" (Recebiveis_View): the sync reader
        /// (FinanceiroContaSyncWebBLL's upload) takes both, deleted.
        /// </summary>
        [Fact]
        public void accounts_deleted_by_a_reversal_or_excluir_go_to_the_web_sync()
        {
            var (sessao, banco, venda) = dados(true);
            (venda.Financeiro[0].Tipo, venda.Financeiro[0].Tipo_Parcelamento) = ("P", "C");
            MovimentoBLL.fechamentoVenda(venda, Movimento_Financeiro.TIPO.DINHEIRO, false, false, true);
            var contas = new[] { Financeiro_ContaBLL.listByMovimentoOrigem(venda.Ide).Single().Ide, FinDados.receber(venda.Cli_For, sessao.CaixaObj, 50m, DateTime.Today).Ide };
            // SaveWeb = 1 marks both accounts as already sent, which is the precondition for the
            // sync reader to report their deletion.
            global::DALCore.Databases.DataWorker.db.executeNonQuery($"UPDATE Financeiro_Conta SET SaveWeb = 1 WHERE Ide IN ('{contas[0]}', '{contas[1]}')");
            // The window starts one second back so both deletions fall inside it.
            var desde = DateTime.Now.AddSeconds(-1);
            Login.get.Bridge = new global::Entity.Configs.Bridge_Config();
            // The sync reader gets a bridge configuration holding the login's token.
            Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia = Login.get.TokenBridge;

            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(venda.Ide), Tela.Desefetivar_Saida, true);
            Financeiro_ContaBLL.del(contas[1]);
            var enviar = global::BLL.Sync.FinanceiroContaSyncBLL.listRegistrosToSync(new global::Util.Collections.DateRangeVr(desde, DateTime.Now.AddSeconds(1)), 100000, 0, true);
            // Both accounts, one removed by the reversal and one by del, appear with status -1.
            Assert.Equal(new[] { -1, -1 }, contas.Select(i => enviar.Single(j => j.Ide == i).Status));
        }
    }
}

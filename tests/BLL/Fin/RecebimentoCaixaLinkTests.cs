using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// A receivable received at an open register with a new instalment for it (Recebiveis'
    /// receipt, efetivaRecebimentoRecebiveisTransaction) on the SQL Server stand-in, then followed by its
    /// links as Financeiro_ContaUI_Link follows them: the screen each entry came from and went to
    /// is stored as the TELA_LINK name the stored rows carry; Recebiveis_View lists the open
    /// one.
    /// </summary>
    [Collection("ArqID.txt")]
    public class RecebimentoCaixaLinkTests
    {
        [Fact]
        public void a_receivable_received_at_the_register_is_followed_by_its_links()
        {
            var usuario = Core.CoreLogin.entrar(true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Caixas", 1000, 99000), Nome = "CAIXA RECIBO" };
            new CaixaDAL().save(caixa);
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, new Financeiro_Caixa_Mov { Filial = Login.get.Filial.Codigo, CaixaObj = caixa, Abertura_UsuarioObj = usuario }, 0, "abertura");
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 990000, 9999), Nome = "CLIENTE CAIXA" };
            new Cli_ForDAL().save(cliente);
            var plano = new PlanoConta1 { Ide = Guid.NewGuid(), Codigo = Livre.codigo("PlanoConta1", 90000, 9999), Nome = "RECEBIMENTOS" };
            new PlanoContaDAL().save(plano);
            var conta = new Financeiro_Conta
            {
                Ide = Guid.NewGuid(), Filial = Login.get.copyFilial, Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription(),
                Tipo = Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription(), Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Cliente = cliente,
                Emissao = DateTime.Today, Vencimento = DateTime.Today, Valor = 30, Valor_Final = 30, Caixa = caixa, Plano_Conta = plano
            };
            Financeiro_ContaBLL.save(conta);

            var contas = new List<Financeiro_Conta> { conta };
            var parcela = new Movimento_Financeiro { Filial = Login.get.Filial.Codigo, Tipo = Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription(), Linha = 1, Valor = 30, Vencimento = DateTime.Today.AddDays(30),
                Tipo_Parcelamento = Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription() };
            Financeiro_Caixa recibo = null;
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref contas, ref recibo, false, 0, null, DateTime.Today, 0, 0, null, null, new List<Movimento_Financeiro> { parcela },
                cliente, usuario, plano, caixa, DateTime.Today, 0, 0, 0, null, null);

            var recebida = Financeiro_ContaBLL.getOnlyFinanceiroConta(conta.Ide);
            Assert.Equal(("Conta", recibo.Ide), (recebida.Tela_Destino, recebida.Ide_Destino));
            var nova = Financeiro_Caixa_LinkBLL.listContasFilho(recibo.Ide).Single(i => i.Ide != conta.Ide);
            Assert.Equal(("Caixa", recibo.Ide, 30m), (nova.Tela_Origem, nova.Ide_Origem, nova.Valor));
            // The link window shows the register receipt for an entry that came from the register.
            Assert.Equal(Financeiro_Conta.TELA_LINK.Caixa.ToString(), nova.Tela_Origem);
            Assert.Equal(recibo.Ide, Financeiro_CaixaBLL.get(nova.Ide_Origem).Ide);
            // Recebiveis_View's search (updateLinq) by due date up to the instalment's, by its items' codes Recebimento P and
            // Aberto A (the account kinds all ticked, as at opening): the instalment, not the account it renegotiated.
            var abertas = Financeiro_ContaBLL.listRecebiveisByTipo(1, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.AddDays(30)), new List<string> { "P" }, Guid.Empty,
                Login.get.copyFilial.Codigo, new List<string> { "A" }, listIntSituacaoSpc: new List<int>(), tipoConta: new List<string> { "Fixa", "Variável" }).Select(i => i.Ide).ToList();
            Assert.Equal((true, false), (abertas.Contains(nova.Ide), abertas.Contains(conta.Ide)));
        }

        /// <summary>
        /// Recebiveis_ManutencaoUI's confirm of a receivable of 100 (60 cash + 40 bank)
        /// refused for the bank account missing, then confirmed with it and the same till entry
        /// (the window's field): cash 60, the receivable linked to the entry once.
        /// </summary>
        [Fact]
        public void a_receipt_refused_then_confirmed_with_the_same_till_entry_books_it_once()
        {
            var sessao = FinDados.abrirCaixa(0m);
            if ((BancoBLL.get(756)?.Codigo ?? 0) == 0) BancoBLL.save(new Banco { Codigo = 756, Nome = "BANCO 756" });
            var banco = new ContaBancaria { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "CONTA RECIBO", Filial = Login.get.Filial, Banco = new Banco { Codigo = 756 }, Agencia = "3070", Conta = FinDados.codigo().ToString() };
            ContaBancariaBLL.saveTransaction(banco);
            var cliente = FinDados.pessoa("CLIENTE RECIBO", Cli_For.TIPO.CLIENTE);
            var conta = FinDados.receber(cliente, sessao.CaixaObj, 100m, DateTime.Today);
            var lista = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(conta.Ide, true) };
            var recibo = new Financeiro_Caixa();
            void confirmar(ContaBancaria contaBancaria) => Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 0, contaBancaria, DateTime.Today, 40m, 0,
                new List<Movimento_Financeiro>(), new List<Movimento_Financeiro>(), new List<Movimento_Financeiro>(), cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 60m, 0, 0, new Movimento_Financeiro(), new Movimento());
            Assert.Equal("Informe a conta bancária.", Assert.Throws<global::Util.Exceptions.ExceptionFP>(() => confirmar(null)).Message);
            confirmar(banco);

            Assert.Equal((60m, 1), (Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro, Financeiro_Caixa_LinkBLL.listLinkFilho(recibo.Ide).Count(i => i.Ide_Pai == conta.Ide)));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// A receivable received at the register (Recebiveis_ManutencaoUI's confirm) by the forms its
    /// fields give, then reversed (Recebiveis_LancUI "Estornar"): the till's columns and the bank
    /// back to their figures before the receipt.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EstornoRecebimentoTests
    {
        static AdministradoraCartao adm(string tipo, bool pix, int taxa)
        {
            var a = new AdministradoraCartao { Ide = Guid.NewGuid(), Codigo = Livre.codigo("AdministradoraCartao", 1000, 8999), Nome = "ADM ESTORNO " + tipo, Tipo = tipo, Pix = pix };
            AdministradoraCartaoBLL.save(a);
            AdministradoraCartaoParcelaBLL.save(new AdministradoraCartaoParcela { AdministradoraCartao__Ide = a.Ide, ParcelaRange = new global::Util.Collections.IntRangeVr { StartInt = 1, EndInt = 1 }, Taxa = taxa });
            return AdministradoraCartaoBLL.getFull(a.Codigo, pix ? FiltrarTipoPix.PIX_PERMITIDO : FiltrarTipoPix.PIX_NAO_PERMITIDO);
        }

        static Financeiro_Conta receberEEstornar(Financeiro_Caixa_Mov sessao, decimal valor, decimal dinheiro, ContaBancaria banco, decimal valorBanco, AdministradoraCartao cartao, AdministradoraCartao pix)
        {
            var cliente = FinDados.pessoa("CLIENTE ESTORNO", Cli_For.TIPO.CLIENTE);
            var conta = FinDados.receber(cliente, sessao.CaixaObj, valor, DateTime.Today);
            var lista = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(conta.Ide, true) };
            var cartoes = cartao == null ? new List<Movimento_Financeiro>() : new List<Movimento_Financeiro> { new Movimento_Financeiro { Filial = Login.get.Filial.Codigo, Tipo = "T", Linha = 1,
                AdministradoraCartao = cartao, Cartao_Qtde = 1, Valor = valor - dinheiro - valorBanco, Vencimento = DateTime.Now.Date } };
            var mfPix = new Movimento_Financeiro { Filial = Login.get.Filial.Codigo, Tipo = Financeiro_Conta.TIPO.PIX.toStringDescription(), Linha = 1, Total_Linhas = 1, Vencimento = DateTime.Now,
                AdministradoraCartao = pix ?? new AdministradoraCartao(), Valor = pix == null ? 0 : valor - dinheiro - valorBanco };
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 0, banco, DateTime.Today, valorBanco, 0, new List<Movimento_Financeiro>(), cartoes,
                new List<Movimento_Financeiro>(), cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, dinheiro, 0, 0, mfPix, new Movimento());
            return Financeiro_ContaBLL.estornarFinanceiroContaTransaction(Financeiro_ContaBLL.get(conta.Ide, true));
        }

        /// <summary>
        /// Cash 40 + bank 70, and bank 40 + debit card 70, on receivables of 110, each reversed: the bank and its column back
        /// to 0, the instalment column back to the two receivables' 220.
        /// </summary>
        [Fact]
        public void a_receipt_with_a_bank_part_reversed_leaves_the_bank_and_the_till_as_before()
        {
            var sessao = FinDados.abrirCaixa(500m);
            if ((BancoBLL.get(756)?.Codigo ?? 0) == 0) BancoBLL.save(new Banco { Codigo = 756, Nome = "BANCO 756" });
            var banco = new ContaBancaria { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "CONTA ESTORNO", Filial = Login.get.Filial, Banco = new Banco { Codigo = 756 }, Agencia = "3070", Conta = FinDados.codigo().ToString() };
            ContaBancariaBLL.saveTransaction(banco);
            receberEEstornar(sessao, 110m, 40m, banco, 70m, null, null);
            receberEEstornar(sessao, 110m, 0m, banco, 40m, adm("D", false, 0), null);

            var saldo = Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide);
            Assert.Equal((500m, 0m, 220m, 0m), (saldo.Dinheiro, saldo.ContaBancaria, saldo.ParceladoTotal(), saldo.Cartao));
            Assert.Equal(0m, ContaBancariaMovBLL.list(banco, new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today), 0).Sum(i => i.Valor));
        }

        /// <summary>Credit card 100 (3 %) and Pix 100 (1 %), each reversed: the credit and Pix columns back to 0, the debit column untouched.</summary>
        [Fact]
        public void a_credit_card_and_a_pix_receipt_reversed_leave_their_columns_as_before()
        {
            var sessao = FinDados.abrirCaixa(0m);
            receberEEstornar(sessao, 100m, 0m, new ContaBancaria(), 0m, adm("C", false, 3), null);
            receberEEstornar(sessao, 100m, 0m, new ContaBancaria(), 0m, null, adm("D", true, 1));

            var saldo = Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide);
            Assert.Equal((0m, 0m, 0m, 0m), (saldo.Cartao_Credito, saldo.Pix, saldo.Cartao_Debito, saldo.Cartao));
        }
        /// <summary>
        /// "Imprimir Estorno" (Recebiveis_LancUI, TicketBLL.printFinanceiroContaEstornado) of a receipt of 110 = bank 40 +
        /// debit card 70, reversed: the ticket's reversed parts are the receipt's bank and card rows.
        /// </summary>
        [Fact]
        public void the_reversal_ticket_lists_the_reversed_parts()
        {
            var sessao = FinDados.abrirCaixa(0m);
            if ((BancoBLL.get(756)?.Codigo ?? 0) == 0) BancoBLL.save(new Banco { Codigo = 756, Nome = "BANCO 756" });
            var banco = new ContaBancaria { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "CONTA TICKET", Filial = Login.get.Filial, Banco = new Banco { Codigo = 756 }, Agencia = "3070", Conta = FinDados.codigo().ToString() };
            ContaBancariaBLL.saveTransaction(banco);
            var estornada = receberEEstornar(sessao, 110m, 0m, banco, 40m, adm("D", false, 0), null);
            Assert.Equal(new[] { 40m, 70m }, Financeiro_ContaBLL.listFinanceiroContabyIdeOrigem(estornada.Ide_Destino).Select(i => i.Valor).OrderBy(i => i));
        }

        /// <summary>
        /// A receivable of 100 received by debit card with its document ("Gerar Movimento para
        /// Recebimento", an operation that moves the till), the document then reversed from SaidaUI
        /// (after the receipt's "Estornar" when estornarAntes): the till's card column stays 100 and the
        /// card receivable no longer points at the document; reversed after the receipt, 0 and 0.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void a_card_receipts_document_reversed_leaves_the_till_and_frees_the_receivable(bool estornarAntes)
        {
            var sessao = FinDados.abrirCaixa(0m);
            Login.get.CaixaMov = sessao;
            new global::DAL.FilialDAL().save(Login.get.Filial);
            var cliente = FinDados.pessoa("CLIENTE DOCUMENTO", Cli_For.TIPO.CLIENTE);
            var operacao = Tests.BLL.Mv.MovimentoDados.operacao("RECEBIMENTO", "S", Operacao.TIPO.VENDA);
            operacao.Financeiro = true;
            new global::DAL.OperacaoDAL().save(operacao);
            var conta = FinDados.receber(cliente, sessao.CaixaObj, 100m, DateTime.Today);
            var lista = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(conta.Ide, true) };
            var cartoes = new List<Movimento_Financeiro> { new Movimento_Financeiro { Filial = Login.get.Filial.Codigo, Tipo = "T", Linha = 1, AdministradoraCartao = adm("D", false, 0),
                Cartao_Qtde = 1, Valor = 100m, Vencimento = DateTime.Now.Date } };
            var documento = MovimentoBLL.criaMovimentoForRecebimentoEletronico(operacao, Tests.BLL.Mv.MovimentoDados.produto("RECEBIMENTO"), cliente, cartoes);
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 0, new ContaBancaria(), DateTime.Today, 0, 0, new List<Movimento_Financeiro>(), cartoes,
                new List<Movimento_Financeiro>(), cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 0, 0, 0, new Movimento_Financeiro(), documento);
            if (estornarAntes) Financeiro_ContaBLL.estornarFinanceiroContaTransaction(Financeiro_ContaBLL.get(conta.Ide, true));

            MovimentoBLL.desefetivarSaidaTransaction(MovimentoBLL.get(documento.Ide, 0), Tela.Desefetivar_Saida, true);
            var saldo = Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide);
            Assert.Equal(estornarAntes ? (0m, 0m) : (100m, 100m), (saldo.Cartao, saldo.Cartao_Debito));
            var cartao = Financeiro_ContaBLL.listFinanceiroContabyIdeOrigem(recibo.Ide).Single(i => i.isCartao());
            Assert.Equal(Guid.Empty, Financeiro_ContaBLL.get(cartao.Ide, true).MovimentoGeradoPorRecebimento__Ide);
        }
        /// <summary>
        /// Recebiveis_ManutencaoUI with receivables of 100 and 50 and a discount of 15 typed (its LostFocus spreads it,
        /// recalculaValorContas), received with 135 in cash: the accounts settled with 10 / 5 of discount at 90 / 45.
        /// </summary>
        [Fact]
        public void a_typed_discount_is_spread_over_the_accounts_received()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE DESCONTO", Cli_For.TIPO.CLIENTE);
            var lista = new[] { 100m, 50m }.Select(v => Financeiro_ContaBLL.get(FinDados.receber(cliente, sessao.CaixaObj, v, DateTime.Today.AddDays(5)).Ide, true)).ToList();
            Financeiro_ContaBLL.recalculaValorContas(lista.Where(i => i.isParcelado()).ToList(), 0, 15m, global::Entity.Enumerators.FinanceiroContaEnumerators.TipoCalculo.Descontos);
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 0, new ContaBancaria(), DateTime.Today, 0, 0, new List<Movimento_Financeiro>(), new List<Movimento_Financeiro>(),
                new List<Movimento_Financeiro>(), cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 135m, 0, 0, new Movimento_Financeiro(), new Movimento());

            var contas = lista.Select(i => Financeiro_ContaBLL.get(i.Ide, true)).Select(i => (i.Desconto, i.Valor_Final, i.Valor_Quitado)).ToList();
            Assert.Equal(new[] { (10m, 90m, 90m), (5m, 45m, 45m) }, contas);
            Assert.Equal(135m, Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide).Dinheiro);
        }

        /// <summary>
        /// Typed receivables of 200 and 100 in the instalment column; the 100
        /// received by cash 60 and a new instalment of 40; Recebiveis_View's "Excluir" of the
        /// instalment and of the 200, then the receipt reversed: each amount left the till once,
        /// the reopened 100 alone is in it.
        /// </summary>
        [Fact]
        public void receivables_deleted_leave_the_till_once()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE EXCLUIR", Cli_For.TIPO.CLIENTE);
            var digitada = FinDados.receber(cliente, sessao.CaixaObj, 200m, DateTime.Today);
            var lista = new List<Financeiro_Conta> { Financeiro_ContaBLL.get(FinDados.receber(cliente, sessao.CaixaObj, 100m, DateTime.Today).Ide, true) };
            var parcelas = new List<Movimento_Financeiro> { new Movimento_Financeiro { Filial = Login.get.Filial.Codigo, Tipo = "P", Tipo_Parcelamento = "C", Linha = 1, Vencimento = DateTime.Today.AddDays(30), Valor = 40m } };
            var recibo = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref recibo, false, 0, null, DateTime.Today, 0, 0, null, null, parcelas,
                cliente, new Funcionario(), new PlanoConta1(), sessao.CaixaObj, DateTime.Now, 60m, 0, 40m, null, new Movimento());

            Financeiro_ContaBLL.del(Financeiro_ContaBLL.listFinanceiroContabyIdeOrigem(recibo.Ide).Single(i => i.Valor == 40m).Ide);
            Financeiro_ContaBLL.del(digitada.Ide);
            Financeiro_ContaBLL.estornarFinanceiroContaTransaction(Financeiro_ContaBLL.get(lista[0].Ide, true));
            var saldo = Financeiro_Caixa_MovBLL.getSaldo(sessao.Ide);
            Assert.Equal((0m, 100m), (saldo.Dinheiro, saldo.Parcelamento_Carteira));
        }
    }
}

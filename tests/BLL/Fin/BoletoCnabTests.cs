using System;
using System.IO;
using System.Linq;
using BLL;
using BLL.Cnab;
using Entity;
using Entity.Cnab;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// The bank-slip jobs of the bank account screens: a wallet registered with its account
    /// (ContaBancariaUI), the remittance of its open slips (ExportarRemessaUI) and the return that
    /// settles them (ImportarRetornoUI).
    /// </summary>
    [Collection("ArqID.txt")]
    public class BoletoCnabTests
    {
        [Fact]
        public void a_bank_account_keeps_the_wallets_saved_with_it()
        {
            FinDados.abrirCaixa(0m);
            var carteira = FinDados.carteira(756, "3069", "12345", "19", CnabRemessa.LayoutCnab.Cnab240);

            var lida = ContaBancariaBLL.get(carteira.ContaBancaria__Ide);
            var salva = Assert.Single(lida.Carteiras);
            Assert.Equal(("19", CnabRemessa.LayoutCnab.Cnab240.toInt(), "NAO RECEBER APOS 30 DIAS"), (salva.Convenio, salva.LayoutCnab, salva.MensagemBoleto1));
            // Edited in the grid and saved again: the same wallet, changed.
            salva.MensagemBoleto1 = "APOS O VENCIMENTO MULTA DE 2%";
            ContaBancariaBLL.saveTransaction(lida);
            Assert.Equal("APOS O VENCIMENTO MULTA DE 2%", Assert.Single(ContaBancariaBLL.get(lida.Ide).Carteiras).MensagemBoleto1);
        }

        [Fact]
        public void the_remittance_lists_the_wallets_open_slips_and_writes_them()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE BOLETO", Cli_For.TIPO.CLIENTE);
            var carteira = FinDados.carteira(756, "3069", "12345", "19", CnabRemessa.LayoutCnab.Cnab240);
            var aberto = FinDados.boleto(cliente, sessao.CaixaObj, carteira, 150.75m);
            var pago = FinDados.boleto(cliente, sessao.CaixaObj, carteira, 80m);
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 80m, 0m, pago);

            var lista = Financeiro_ContaBLL.listBoletasProcessadas(carteira.Ide, DateTime.Today, DateTime.Today, 0, 50, "");
            Assert.Equal(aberto.Ide, Assert.Single(lista).Ide);

            var pasta = Path.Combine(Path.GetTempPath(), "remessa" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string nome = CnabRemessaBLL.gerarCNAB(ContaBancariaCarteiraBLL.get(carteira.Ide), lista, pasta);
            var segmentoP = File.ReadAllLines($"{pasta}\\{nome}.REM").Single(l => l.Substring(13, 1) == "P");
            Assert.Equal(aberto.Nosso_Numero.PadLeft(9, '0'), segmentoP.Substring(37, 9));
            Assert.Equal("000000000015075", segmentoP.Substring(85, 15));
        }
    }
}

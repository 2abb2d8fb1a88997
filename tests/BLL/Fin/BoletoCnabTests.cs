/*
 * Each test opens a cash session through FinDados, registers a bank account wallet from a bank
 * code, agency, account, agreement and CNAB layout, and drives the account, slip, contract and
 * return code against the database. The wallets and open slips feed the remittance writer, whose
 * fixed-width lines are read back by zero-based offsets. A return is built by hand with the local
 * linha helper and goes through reading, settling and the bank account's movements. The xUnit
 * collection keeps these tests from running in parallel with others of the same collection, since
 * they share Login.get and the database.
 */
using System;
using System.IO;
using System.Linq;
using BLL;
using BLL.Cnab;
using BLL.Cnab.Cnab240;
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
            // The returned session is not needed here; other tests use its CaixaObj to hold their
            // slips and contracts.
            FinDados.abrirCaixa(0m);
            var carteira = FinDados.carteira(756, "3069", "12345", "19", CnabRemessa.LayoutCnab.Cnab240);

            var lida = ContaBancariaBLL.get(carteira.ContaBancaria__Ide);
            var salva = Assert.Single(lida.Carteiras);
            // This method never sets the message, so it is what the wallet was created with; the
            // layout is stored as an int and compared through toInt().
            Assert.Equal(("19", CnabRemessa.LayoutCnab.Cnab240.toInt(), "NAO RECEBER APOS 30 DIAS"), (salva.Convenio, salva.LayoutCnab, salva.MensagemBoleto1));
            // Edited in the grid and saved again: the same wallet, changed.
            salva.MensagemBoleto1 = "APOS O VENCIMENTO MULTA DE 2%";
            // Saving the account read back also saves its wallets: re-reading yields one wallet
            // with the new message, so an edited wallet is updated, not added twice.
            ContaBancariaBLL.saveTransaction(lida);
            Assert.Equal("APOS O VENCIMENTO MULTA DE 2%", Assert.Single(ContaBancariaBLL.get(lida.Ide).Carteiras).MensagemBoleto1);
        }

        [Fact]
        public void a_bank_account_holding_a_deleted_wallet_is_saved()
        {
            FinDados.abrirCaixa(0m);
            var carteira = FinDados.carteira(756, "3069", "54321", "19", CnabRemessa.LayoutCnab.Cnab240);
            // A wallet deleted elsewhere arrives through the web sync (ContaBancariaCarteiraSyncWebBLL).
            var apagada = new ContaBancariaCarteira { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), ContaBancaria__Ide = carteira.ContaBancaria__Ide, Carteira = "2",
                NossoNumero = "0", Status = global::Util.Enumerators.Registro.Status.Excluido.toInt(), DataAlteracao = DateTime.Now };
            // Written straight through the DAL with a deleted status, so the account now holds a
            // wallet that its own save never created.
            new global::DAL.ContaBancariaCarteiraDAL().saveLastModified(apagada);

            // ContaBancariaUI: the account renamed and saved with the wallets get read.
            var lida = ContaBancariaBLL.get(carteira.ContaBancaria__Ide);
            lida.Nome = "CONTA RENOMEADA";
            ContaBancariaBLL.saveTransaction(lida);
            var salva = ContaBancariaBLL.get(lida.Ide);
            Assert.Equal("CONTA RENOMEADA", salva.Nome);
            // Both sides are ordered by Ide, so the order of Carteiras does not matter; the
            // deleted wallet must survive the account save and still be marked deleted.
            Assert.Equal(new[] { (carteira.Ide, false), (apagada.Ide, true) }.OrderBy(i => i.Item1),
                salva.Carteiras.Select(i => (i.Ide, i.Status == global::Util.Enumerators.Registro.Status.Excluido.toInt())).OrderBy(i => i.Item1));
        }

        /// <summary>
        /// Branch 2's account, listed by ContaBancariaView, edited from branch 1 (its
        /// Editar: get by Ide, ContaBancariaUI renames it and saves it with the branch it came with)
        /// stays branch 2's.
        /// </summary>
        [Fact]
        public void an_account_of_another_branch_edited_keeps_its_branch()
        {
            FinDados.abrirCaixa(0m);
            var carteira = FinDados.carteira(756, "3069", "67890", "19", CnabRemessa.LayoutCnab.Cnab240);
            // The branch held by Login after the first session is the account's; the second
            // abrirCaixa runs before the account is read, edited and saved.
            int filial2 = Login.get.Filial.Codigo;
            FinDados.abrirCaixa(0m);

            var lida = ContaBancariaBLL.get(carteira.ContaBancaria__Ide);
            lida.Nome = "CONTA RENOMEADA";
            ContaBancariaBLL.saveTransaction(lida);
            // The re-read account keeps the captured branch code, so saving under the later login
            // does not replace it.
            Assert.Equal(filial2, ContaBancariaBLL.get(lida.Ide).Filial.Codigo);
        }

        [Fact]
        public void the_remittance_lists_the_wallets_open_slips_and_writes_them()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE BOLETO", Cli_For.TIPO.CLIENTE);
            var carteira = FinDados.carteira(756, "3069", "12345", "19", CnabRemessa.LayoutCnab.Cnab240);
            var aberto = FinDados.boleto(cliente, sessao.CaixaObj, carteira, 150.75m);
            var pago = FinDados.boleto(cliente, sessao.CaixaObj, carteira, 80m);
            // Paying the 80.00 slip in cash leaves only the 150.75 slip open.
            FinDados.receberEmDinheiro(sessao.CaixaObj, cliente, 80m, 0m, pago);

            // Listed for today, from offset 0 with 50 rows and no search text, only the open slip
            // comes back, so a settled slip is excluded.
            var lista = Financeiro_ContaBLL.listBoletasProcessadas(carteira.Ide, DateTime.Today, DateTime.Today, 0, 50, "");
            Assert.Equal(aberto.Ide, Assert.Single(lista).Ide);

            var pasta = Path.Combine(Path.GetTempPath(), "remessa" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            // gerarCNAB returns the file name without its extension, which is why ".REM" is
            // appended; the path uses a backslash, so the test assumes Windows.
            string nome = CnabRemessaBLL.gerarCNAB(ContaBancariaCarteiraBLL.get(carteira.Ide), lista, pasta);
            // Index 13 holds the segment letter; with one slip there is exactly one P line, and
            // Single fails otherwise.
            var segmentoP = File.ReadAllLines($"{pasta}\\{nome}.REM").Single(l => l.Substring(13, 1) == "P");
            Assert.Equal(aberto.Nosso_Numero.PadLeft(9, '0'), segmentoP.Substring(37, 9));
            // 150.75 is written in cents, 15075, zero-padded to 15 digits from index 85.
            Assert.Equal("000000000015075", segmentoP.Substring(85, 15));
        }

        /// <summary>
        /// "Exportar (F2)" for a Caixa wallet of CNAB 400: the detail line writes the payer's name,
        /// address and city (columns 235-274, 275-314, 335-349) with their spaces, without accents.
        /// </summary>
        [Fact]
        public void the_caixa_remittance_keeps_the_spaces_of_the_payers_name_and_address()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("JOSÉ DA SILVA", Cli_For.TIPO.CLIENTE, "SÃO PAULO");
            (cliente.Endereco, cliente.Bairro, cliente.UF, cliente.CEP) = ("RUA DAS FLORES 123", "CENTRO", "SP", "01001-000");
            // The address fields are set after the person is created, so the person is saved again
            // before the slip exists.
            new global::DAL.Cli_ForDAL().save(cliente);
            // Bank 104 with the CNAB 400 layout, whose file's first line is the header.
            var carteira = FinDados.carteira(104, "3069", "12345", "123456", CnabRemessa.LayoutCnab.Cnab400);
            FinDados.boleto(cliente, sessao.CaixaObj, carteira, 150.75m);

            var pasta = Path.Combine(Path.GetTempPath(), "remessa" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            string nome = CnabRemessaBLL.gerarCNAB(ContaBancariaCarteiraBLL.get(carteira.Ide), Financeiro_ContaBLL.listBoletasProcessadas(carteira.Ide, DateTime.Today, DateTime.Today, 0, 50, ""), pasta);
            var detalhe = File.ReadAllLines($"{pasta}\\{nome}.REM")[1];
            // The zero-based substrings match the one-based columns of the summary (234 + 1 = 235,
            // and so on); Trim drops the padding, while the inner spaces must stay and the accents
            // of JOSÉ and SÃO must be gone.
            Assert.Equal(("JOSE DA SILVA", "RUA DAS FLORES 123", "SAO PAULO"), (detalhe.Substring(234, 40).Trim(), detalhe.Substring(274, 40).Trim(), detalhe.Substring(334, 15).Trim()));
        }

        /// <summary>
        /// ContratosUI's save of a cheque contract of 50.00 every month on the 10th (a cheque
        /// contract's account is of the window's wallet kind, Faturas), then the generator's two
        /// receivables: of that kind (C), not boletos (B), so "Imprimir boletos" refuses them.
        /// A duplicata contract by boleto (its wallet chosen): its two receivables boletos, which
        /// the window's grid of generated receivables lists (it joins the wallet), without the
        /// contract's own account.
        /// </summary>
        [Theory]
        [InlineData("C", "C")]
        [InlineData("P", "B")]
        public void a_contracts_receivables_are_of_its_wallet_kind_and_its_boletos_listed(string tipo, string tipoConta)
        {
            var sessao = FinDados.abrirCaixa(0m);
            // A cheque contract has no wallet, so an empty one is given.
            var carteira = tipoConta == "B" ? FinDados.carteira(756, "3069", "12345", "19", CnabRemessa.LayoutCnab.Cnab240) : new ContaBancariaCarteira();
            new global::DAL.FilialDAL().save(Login.get.Filial);
            // The user's default cash register becomes this session's, and the user is saved with
            // it.
            Login.get.User.Caixa_Padrao = sessao.CaixaObj.Codigo;
            new global::DAL.FuncionarioDAL().save(Login.get.User);
            var plano = new PlanoConta1 { Ide = Guid.NewGuid(), Codigo = FinDados.codigo(), Nome = "MENSALIDADES" };
            new global::DAL.PlanoContaDAL().save(plano);
            // Creates bank 756 when the lookup returns null or a bank with code 0, so the cheque
            // bank below always resolves.
            if ((BancoBLL.get(756)?.Codigo ?? 0) == 0) BancoBLL.save(new Banco { Codigo = 756, Nome = "BANCO 756" });
            var contrato = new FinanceiroContaContrato { DataInicioContrato = DateTime.Today, DataFimContrato = DateTime.Today.AddYears(1), DiaBase = 10, Intervalo = 1,
                TipoIntervalo = Financeiro_Conta.TIPO_INTERVALO.MES.toInt(), SituacaoContrato = SituacaoDoContrato.ATIVO.toInt(), TipoRecebivel = tipo };
            // The contract's own account is filled in place; the generator copies it into each
            // receivable.
            var conta = contrato.FinanceiroConta;
            (conta.Valor, conta.Valor_Final, conta.Descricao, conta.Filial, conta.Caixa, conta.Plano_Conta, conta.Vendedor) = (50m, 50m, "MENSALIDADE", Login.get.Filial, sessao.CaixaObj, plano, Login.get.copyUser);
            (conta.Cliente, conta.Tipo, conta.Pagar_Receber) = (FinDados.pessoa("CLIENTE CONTRATO", Cli_For.TIPO.CLIENTE), Financeiro_Conta.TIPO.CONTA_A_RECEBER.toStringDescription(), Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription());
            (conta.Emissao, conta.Vencimento, conta.Situacao) = (contrato.DataInicioContrato, contrato.DataFimContrato, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription());
            (conta.Tipo_Conta, conta.ContaCorrenteCarteira) = (tipoConta, carteira);
            (conta.Cheque_Banco, conta.Cheque_Numero) = (BancoBLL.get(756), "000123");
            FinanceiroContaContratoBLL.saveTransaction(contrato);

            var periodo = new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today.AddMonths(2));
            // Generated by number of due dates with a first argument of 2 over two months from
            // today, exactly two receivables are expected, each of the contract's kind.
            var gerados = Assert.Single(FinanceiroContaContratoBLL.gerarRecebiveis(2, new System.Collections.Generic.List<FinanceiroContaContrato> { FinanceiroContaContratoBLL.get(contrato.Ide) }, 0,
                global::Entity.Enumerators.ContratoEnumerators.TipoGeracao.QuantidadeVencimentos.toInt(), periodo, false)).FinanceirosGerados;
            Assert.Equal(new[] { tipoConta, tipoConta }, gerados.Select(i => Financeiro_ContaBLL.get(i.Ide, true).Tipo_Conta));
            if (tipoConta == "B")
                Assert.Equal(gerados.Select(i => i.Ide), Financeiro_ContaBLL.listFinanceirosGeradosByContratoIde(contrato.Ide, "", 0, Login.get.User.Linhas).Select(i => i.Ide));
        }

        /// <summary>
        /// Builds one 240-character return line of spaces and writes each text from its zero-based
        /// column; a later field overwrites an earlier one where they overlap, and a text running
        /// past index 239 makes the StringBuilder indexer throw.
        /// </summary>
        static string linha(params (int coluna, string texto)[] campos)
        {
            var l = new System.Text.StringBuilder(new string(' ', 240));
            foreach (var (coluna, texto) in campos)
                for (int i = 0; i < texto.Length; i++) l[coluna + i] = texto[i];
            return l.ToString();
        }

        [Fact]
        public void a_settlement_in_the_return_settles_its_slip_through_the_bank_account()
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE RETORNO", Cli_For.TIPO.CLIENTE);
            // A fresh code as the account number makes this wallet's account unique, so the
            // movement sum below sees only this settlement.
            var conta = FinDados.codigo().ToString();
            var carteira = FinDados.carteira(756, "3069", conta, "19", CnabRemessa.LayoutCnab.Cnab240);
            var boleto = FinDados.boleto(cliente, sessao.CaixaObj, carteira, 150.75m);
            var quitacao = DateTime.Today.ToString("ddMMyyyy");
            // Sicoob's return (FEBRABAN 240): the file header with the beneficiary's agency and
            // account, then the T segment (occurrence 06, settlement) and its U segment.
            var retorno = string.Join("\r\n",
                linha((0, "75600000"), (17, "2"), (18, "12345678000195"), (52, "030690"), (58, conta.PadLeft(12, '0') + "1")),
                linha((0, "7560001"), (7, "3"), (13, "T"), (15, "06"), (37, boleto.Nosso_Numero.PadLeft(9, '0')), (57, "1"), (73, quitacao), (81, "000000000015075")),
                linha((0, "7560001"), (7, "3"), (13, "U"), (77, "000000000015075"), (137, quitacao)));

            // ImportarRetornoUI: the file read, its settlements settled.
            var lidos = Cnab240RetornoBLL.processarRetornoCnab240(new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(retorno))));
            Assert.Equal(CnabRetorno.TipoOcorrenciaRetorno.Liquidacao.ToString(), Assert.Single(lidos).CodOcorrencia);
            // Settling returns the accounts it settled; exactly one must be the slip.
            Assert.Equal(boleto.Ide, Assert.Single(Cnab240RetornoBLL.baixarRetornoTransaction(lidos)).Ide);

            var baixado = Financeiro_ContaBLL.get(boleto.Ide, true);
            Assert.True(baixado.isQuitado());
            Assert.Equal((150.75m, DateTime.Today), (baixado.Valor_Quitado, baixado.Quitacao.Date));
            // The settlement must reach the wallet's bank account as today's movements totalling
            // the slip's value.
            Assert.Equal(150.75m, ContaBancariaMovBLL.list(ContaBancariaBLL.get(carteira.ContaBancaria__Ide), new global::Util.Collections.DateRangeVr(DateTime.Today, DateTime.Today), 0).Sum(i => i.Valor));
        }

        [Theory]
        [InlineData(104, "123456", "10491.23456 60000.100044 00000.000133 7 96820000015075")]
        [InlineData(748, "12345", "74891.12420 00001.030691 00123.451064 8 96820000015075")]
        [InlineData(756, "19", "75691.30698 19000.019901 00000.140012 5 96820000015075")]
        public void a_slip_of_caixa_sicredi_and_sicoob_carries_its_banks_free_field(int banco, string convenio, string linhaDigitavel)
        {
            var sessao = FinDados.abrirCaixa(0m);
            var cliente = FinDados.pessoa("CLIENTE BOLETO " + banco, Cli_For.TIPO.CLIENTE);
            var boleto = FinDados.boleto(cliente, sessao.CaixaObj, FinDados.carteira(banco, "3069", "12345", convenio, CnabRemessa.LayoutCnab.Cnab400), 150.75m);
            boleto = Financeiro_ContaBLL.get(boleto.Ide, true);
            // Fixed issue and due dates keep the expected digitable line stable, since a slip's
            // line depends on its due date and value.
            boleto.Emissao = new DateTime(2024, 3, 5);
            boleto.Vencimento = new DateTime(2024, 4, 10);
            Financeiro_ContaBLL.save(boleto);

            // Recebiveis_LancUI's print: the slip of slip number 1, 150.75, due 2024-04-10.
            Assert.Contains(linhaDigitavel, Financeiro_ContaBLL.genHTMLBoleto(Financeiro_ContaBLL.get(boleto.Ide, true)));
        }
    }
}

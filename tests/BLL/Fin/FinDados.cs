using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Entity.Cnab;
using Util.Extensions;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// Records of a Financeiro test of its own on the SQL Server stand-in: a superuser logged in
    /// at a branch of its own, a register opened with its change fund, a supplier or customer.
    /// </summary>
    static class FinDados
    {
        static readonly Random sorteio = new Random();

        static int ultimaFilial = 10000 + sorteio.Next(8000);

        public static int codigo() => Livre.codigo(Livre.Cadastros, 100000, 800000);

        public static Financeiro_Caixa_Mov abrirCaixa(decimal fundo)
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: System.Threading.Interlocked.Increment(ref ultimaFilial));
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Caixas", 100, 800), Nome = "CAIXA FIN" };
            new CaixaDAL().save(caixa);
            var sessao = new Financeiro_Caixa_Mov { Filial = Login.get.Filial.Codigo, CaixaObj = caixa, Abertura_UsuarioObj = usuario };
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, sessao, fundo, "abertura");
            return sessao;
        }

        /// <summary>A register (a new one, B, unless given) opened by another operator in the logged branch.</summary>
        public static Financeiro_Caixa_Mov abrirOutroCaixa(decimal fundo, Caixa caixa = null)
        {
            if (caixa == null) new CaixaDAL().save(caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = codigo(), Nome = "CAIXA B" });
            var sessao = new Financeiro_Caixa_Mov { Filial = Login.get.Filial.Codigo, CaixaObj = caixa, Abertura_UsuarioObj = new Funcionario { Ide = Guid.NewGuid(), Codigo = codigo(), Nome = "OPERADOR B" } };
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, sessao, fundo, "abertura");
            return sessao;
        }

        public static Cli_For pessoa(string nome, Cli_For.TIPO tipo, string cidade = "")
        {
            var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = codigo(), Nome = nome, Tipo = tipo.toStringDescription(), Cidade = cidade };
            new Cli_ForDAL().save(c);
            return c;
        }

        /// <summary>A receivable of the customer as Recebiveis_LancUI saves it (kind, card administrator, installment kind, wallet).</summary>
        public static Financeiro_Conta receber(Cli_For cliente, Caixa caixa, decimal valor, DateTime vencimento, ContaBancariaCarteira carteira = null,
            Financeiro_Conta.TIPO tipo = Financeiro_Conta.TIPO.PARCELAMENTO, AdministradoraCartao administradora = null)
        {
            var c = new Financeiro_Conta
            {
                Filial = Login.get.Filial, Caixa = caixa, Cliente = cliente, Vendedor = Login.get.copyUser, Plano_Conta = new PlanoConta1 { Codigo = 10001 }, Descricao = "RECEBIVEL", Emissao = DateTime.Today, Vencimento = vencimento,
                DataCompetencia = vencimento, Valor = valor, ValorLiquido = valor, Valor_Final = valor, Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription(), Tipo = tipo.toStringDescription(),
                AdministradoraCartao = administradora ?? new AdministradoraCartao(), Tipo_Conta = (tipo != Financeiro_Conta.TIPO.PARCELAMENTO ? Financeiro_Conta.TIPO_CONTA.UNICA
                    : carteira == null ? Financeiro_Conta.TIPO_CONTA.CARTEIRA : Financeiro_Conta.TIPO_CONTA.BOLETA).toStringDescription(),
                ContaCorrenteCarteira = carteira ?? new ContaBancariaCarteira()
            };
            return Financeiro_ContaBLL.saveLancamentoCheckAlteracaoTransaction(c);
        }

        /// <summary>Recebiveis_ManutencaoUI's confirmation: the accounts received in cash, with the change given.</summary>
        public static void receberEmDinheiro(Caixa caixa, Cli_For cliente, decimal dinheiro, decimal troco, params Financeiro_Conta[] contas)
        {
            var lista = contas.Select(i => Financeiro_ContaBLL.get(i.Ide, true)).ToList();
            var financeiroCaixa = new Financeiro_Caixa();
            Financeiro_ContaBLL.efetivaRecebimentoRecebiveisTransaction(ref lista, ref financeiroCaixa, false, 0, null, DateTime.Now, 0, 0, null, null, null,
                cliente, new Funcionario(), new PlanoConta1(), caixa, DateTime.Now, dinheiro, troco, 0, null, new Movimento());
        }

        /// <summary>
        /// The branch of the login saved (name and CNPJ, which the bank files carry), the bank
        /// and a bank account of it with one wallet saved as ContaBancariaUI saves them.
        /// </summary>
        public static ContaBancariaCarteira carteira(int banco, string agencia, string conta, string convenio, CnabRemessa.LayoutCnab layout)
        {
            Login.get.Filial = new Filial { Codigo = Login.get.Filial.Codigo, Nome = "LOJA BOLETO", Razao = "LOJA BOLETO LTDA", CNPJ = "12.345.678/0001-95", UF = "SC", Carencia = 0 };
            new FilialDAL().save(Login.get.Filial);
            if ((BancoBLL.get(banco)?.Codigo ?? 0) == 0)
                BancoBLL.save(new Banco { Codigo = banco, Nome = "BANCO " + banco });
            var contaBancaria = new ContaBancaria { Filial = Login.get.Filial, Codigo = codigo(), Nome = "CONTA " + banco, Banco = new Banco { Codigo = banco },
                Agencia = agencia, AgenciaDigito = "0", Conta = conta, ContaDigito = "1" };
            contaBancaria.Carteiras.Add(new ContaBancariaCarteira { Carteira = "1", CarteiraVariacao = "19", Convenio = convenio, ConvenioDigito = "9", Cedente = convenio,
                LayoutCnab = layout.toInt(), NossoNumero = "0", MensagemBoleto1 = "NAO RECEBER APOS 30 DIAS" });
            ContaBancariaBLL.saveTransaction(contaBancaria);
            return contaBancaria.Carteiras[0];
        }

        /// <summary>A boleto receivable of the wallet (Recebiveis_LancUI), with its slip number as printing the slip gives it.</summary>
        public static Financeiro_Conta boleto(Cli_For cliente, Caixa caixa, ContaBancariaCarteira carteira, decimal valor)
        {
            var c = receber(cliente, caixa, valor, DateTime.Today.AddDays(10), carteira);
            Financeiro_ContaBLL.gerarNossoNumero(c);
            return c;
        }
    }
}

using System;
using System.Collections.Generic;
using DAL;
using Entity;
using Util.Extensions;

namespace Tests.BLL.Com
{
    /// <summary>
    /// A branch of its own on the SQL Server stand-in as the Comercial screens find it after the
    /// login: saved with its city, CNPJ and NF-e/NFC-e series and numbers, its logged-in employee
    /// saved too; a customer of the branch's state, a sale operation that issues NF-e/NFC-e and a
    /// tax class for it in that state (ICMS CST 00 at 18%, PIS 1.65% and COFINS 7.6%; IPI CST 50 at ipi %
    /// when given; with deson, ICMS CST 40 desonerated at deson %, deducted from the total).
    /// </summary>
    class ComercialLoja
    {
        public readonly Filial Filial;
        public readonly Cli_For Cliente;
        public readonly Operacao Venda;
        public readonly ClasseImposto Classe;

        public ComercialLoja(decimal ipi = 0, decimal deson = 0)
        {
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            new FuncionarioDAL().save(usuario);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            // A branch code of two digits, as the access key takes it (10 to 59: others use 1 and 60-99).
            int codigo = 10 + new Random().Next(50);
            var cidade = new Cidades { Ide = Guid.NewGuid(), Cidade = "FLORIANOPOLIS C" + codigo, UF = "SC", Cod_UF = 42, Cod_Cidade = 4205407 };
            new CidadesDAL().save(cidade);
            Filial = new Filial { Codigo = codigo, Nome = "LOJA COMERCIAL", Razao = "LOJA COMERCIAL LTDA", Fantasia = "LOJA", CNPJ = "12.345.678/0001-95", Inscricao_Estadual = "251.234.567",
                UF = "SC", Cidade = cidade.Cidade, Cidades = cidade, Endereco = "RUA A", Num = "100", Bairro = "CENTRO", CEP = "88000-000", Telefone = "(48) 3333-4444",
                RegimeTributario = global::Entity.Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Normal.toInt(),
                NFe_Modelo = 55, NFe_Ambiente = 2, NFCe_Modelo = 65, NFCe_Ambiente = 2 };
            if (global::BLL.FilialBLL.get(codigo).Codigo == 0)
                new FilialDAL().save(Filial);
            // The series as the branch's NF-e settings keep them (the last numbers go on from run to run).
            var salva = global::BLL.FilialBLL.get(codigo);
            global::BLL.FilialBLL.updateSerieUltimaNotaNfe(codigo, 1, salva.NFe_Numero);
            global::BLL.FilialBLL.updateSerieUltimaNotaNfce(codigo, 2, salva.NFCe_Numero);
            Filial = global::BLL.FilialBLL.get(codigo);
            Login.get.Filial = Filial;
            Cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "CLIENTE COMERCIAL LTDA", CNPJ = "11.222.333/0001-81", Inscricao = "254.000.111",
                FisicaJuridica = Cli_For.FISICA_JURIDICA.JURIDICA.toStringDescription(), Endereco = "RUA B", Numero = "5", Bairro = "CENTRO", UF = "SC", Cidade = cidade.Cidade,
                Tipo_IE = global::Entity.Enumerators.DfeEnumerators.TipoIe.CONTRIBUINTE.toStringDescription() };
            new Cli_ForDAL().save(Cliente);
            Venda = new Operacao { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "VENDA", Entrada_Saida = "S", Tipo = Operacao.TIPO.VENDA.toStringDescription(),
                Nota = true, CupomFiscal = true, Emitir_NF_Sem_Receb = true, CalculaIPI = ipi > 0 };
            new OperacaoDAL().save(Venda);
            global::BLL.CfopBLL.saveOnlyIfNotExist(new Cfop { Ide = Guid.NewGuid(), Codigo = 5102, Nome = "VENDA" });
            Classe = new ClasseImposto { Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "TRIBUTADO 18" };
            global::BLL.ClasseImpostoBLL.saveTransaction(Classe);
            var operacao = new ClasseImpostoOperacao { ClasseImposto__Ide = Classe.Ide, Operacao = Venda, Cfop__Codigo = 5102, IcmsCst = deson > 0 ? "40" : "00", IcmsPercDeson = deson, IcmsPerc = 18, PisCofinsTipo = "01", PisPerc = 1.65m, CofinsPerc = 7.6m, IpiCst = ipi > 0 ? "50" : "", IpiPerc = ipi,
                Ufs = new List<ClasseImpostoOperacaoUf> { new ClasseImpostoOperacaoUf { Ide = Guid.NewGuid(), Uf = "SC" } } };
            global::BLL.ClasseImpostoOperacaoBLL.saveTransaction(Classe, operacao);
        }

        /// <summary>A product of the tax class.</summary>
        public Produto produto(string nome, bool fabricado = false)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome, fabricado);
            p.ClasseImposto = Classe;
            new ProdutoDAL().save(p);
            return p;
        }

        /// <summary>A sale of the branch to its customer, saved as the sale screen saves it.</summary>
        public Movimento venda(params (Produto produto, decimal qtde, decimal unitario)[] itens)
        {
            var m = Tests.BLL.Mv.MovimentoDados.movimento(Venda, itens);
            m.Cli_For = Cliente;
            foreach (var i in m.Produtos) { i.CFOP = 5102; i.ICMS_CST = "00"; i.PIS_CST = "01"; i.COFINS_CST = "01"; }
            return global::BLL.MovimentoBLL.saveTransaction(m, validarEstoque: false);
        }
    }
}

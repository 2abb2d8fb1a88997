/*
 * Runs the tax-class import without showing its window. Each test writes a CSV to a temp file and
 * builds an ImportClasseImpostoUI without running its constructor. It fills the private fields by
 * reflection, loads the file through ClasseImpostoImportCsvBLL, then calls the private asyncWork
 * and checks the errors, the status and each product's ClasseImposto__Ide. The collection
 * attribute makes these tests run one at a time with the other ArqID.txt tests, because they share
 * Login.get and the static separator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;
using ImportarArquivoTexto;
using Tests.BLL.Mv;
using Util.Extensions;
using Xunit;

namespace Tests.ImportarArquivoTexto
{
    /// <summary>
    /// The tax-class import of ImportClasseImpostoUI ("Impostos"): the file read into its grid
    /// (ClasseImpostoImportCsvBLL.importProdutoDataTable, the separator set), each column's header
    /// set to a field, then "Importar arquivo" with the window's configuration (branch, operation,
    /// states).
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImportClasseImpostoTests
    {
        /// <summary>
        /// LAPIS and BORRACHA with the same taxation, IBS/CBS columns mapped, share one new class;
        /// CANETA, the same but for its IBS/CBS classification code, gets a class of its own.
        /// </summary>
        [Fact]
        public void two_products_of_equal_taxation_share_one_class()
        {
            Tests.DAL.ArqIDLocal.write();
            Login.get.User = new Funcionario { Ide = Guid.NewGuid(), Codigo = 1, Nome = "IMPORTADOR", Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO IMPORTACAO", Superusuario = true } };
            // Branch 1 counts as missing when get returns Codigo 0. It is created only then, so
            // later runs reuse it.
            if (FilialBLL.get(1).Codigo == 0) FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA" }, create: true);
            Login.get.Filial = FilialBLL.get(1, false);
            Login.get.IsSyncBridge = false;
            var lapis = MovimentoDados.produto("LAPIS");
            var borracha = MovimentoDados.produto("BORRACHA");
            var caneta = MovimentoDados.produto("CANETA");
            string arquivo = Path.GetTempFileName();
            // There is a header row, then one row per product. Every row has NCM 96091000, CST
            // ICMS 00, PIS 01 and IBS/CBS 000. The only difference is cClassTrib: 000002 for
            // CANETA and 000001 for the other two.
            File.WriteAllLines(arquivo, new[] { "Código;NCM;CST ICMS;CST PIS/COFINS;CST IBS/CBS;cClassTrib" }
                .Concat(new[] { lapis, borracha, caneta }.Select(i => $"{i.Codigo};96091000;00;01;000;{(i == caneta ? "000002" : "000001")}")));

            // GetUninitializedObject skips the constructor, so the window has no controls. Only
            // the fields set below hold values.
            var janela = (ImportClasseImpostoUI)FormatterServices.GetUninitializedObject(typeof(ImportClasseImpostoUI));
            // The field descriptions are listed in column order, so entry i tells what column i of
            // the file holds.
            var campos = new[] { ClasseImpostoImportCampos.CodigoPrincipal, ClasseImpostoImportCampos.Ncm, ClasseImpostoImportCampos.IcmsCst, ClasseImpostoImportCampos.PisCst,
                ClasseImpostoImportCampos.CstIbsCbs, ClasseImpostoImportCampos.cClassTribIbsCbs }.Select(i => i.toStringDescription()).ToList();
            var config = new ImportTxtClasseImpostoConfig { Filial = Login.get.Filial, Operacao = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), EstadosSelecionados = "SP" };
            // The column names coluna0 to coluna5 pair by index with the six fields in campos.
            foreach (var (nome, valor) in new (string, object)[] { ("configTela", config), ("camposSelecionados", campos),
                ("colunasSelecionadas", Enumerable.Range(0, 6).Select(i => "coluna" + i).ToList()), ("erros", new List<string>()), ("status", "") })
                campo(nome).SetValue(janela, valor);
            // The separator is static, so it must be set before the file is read. It also stays
            // set for later tests.
            ClasseImpostoImportCsvBLL.caracterSeparadorCampos = ";";
            // The file is read before asyncWork runs, because asyncWork imports the rows read
            // here.
            ClasseImpostoImportCsvBLL.importProdutoDataTable(arquivo);
            // Invoke runs asyncWork on the test thread. Any exception it throws comes back wrapped
            // in TargetInvocationException.
            typeof(ImportClasseImpostoUI).GetMethod("asyncWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, null);

            Assert.Empty((List<string>)campo("erros").GetValue(janela));
            Assert.Equal("Importação concluída.", campo("status").GetValue(janela));
            var classe = ProdutoBLL.get(lapis.Codigo).ClasseImposto__Ide;
            // An empty Guid would mean LAPIS got no class.
            Assert.NotEqual(Guid.Empty, classe);
            // BORRACHA matches LAPIS on every mapped column, so it must reuse the same class.
            Assert.Equal(classe, ProdutoBLL.get(borracha.Codigo).ClasseImposto__Ide);
            // CANETA differs only in cClassTrib, and that is enough for it to get a different
            // class.
            Assert.NotEqual(classe, ProdutoBLL.get(caneta.Codigo).ClasseImposto__Ide);
        }

        /// <summary>Code in the second column: a short line is refused by its number, TESOURA and COMPASSO are classed.</summary>
        [Fact]
        public void a_short_line_is_refused_and_the_others_are_classed()
        {
            // IsSyncBridge is not reset here, so it keeps whatever value Login.get already held.
            Tests.DAL.ArqIDLocal.write();
            Login.get.User = new Funcionario { Ide = Guid.NewGuid(), Codigo = 1, Nome = "IMPORTADOR", Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO IMPORTACAO", Superusuario = true } };
            if (FilialBLL.get(1).Codigo == 0) FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA" }, create: true);
            Login.get.Filial = FilialBLL.get(1, false);
            var produtos = new[] { MovimentoDados.produto("TESOURA"), MovimentoDados.produto("COMPASSO") };
            string arquivo = Path.GetTempFileName();
            // The one-cell line "82130000" is the second data row after the header. It lacks the
            // code and CST cells.
            File.WriteAllLines(arquivo, new[] { "NCM;Código;CST ICMS;CST PIS/COFINS", $"82130000;{produtos[0].Codigo};00;01", "82130000", $"90172000;{produtos[1].Codigo};00;01" });

            var janela = (ImportClasseImpostoUI)FormatterServices.GetUninitializedObject(typeof(ImportClasseImpostoUI));
            var campos = new[] { ClasseImpostoImportCampos.Ncm, ClasseImpostoImportCampos.CodigoPrincipal, ClasseImpostoImportCampos.IcmsCst, ClasseImpostoImportCampos.PisCst }.Select(i => i.toStringDescription()).ToList();
            var config = new ImportTxtClasseImpostoConfig { Filial = Login.get.Filial, Operacao = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), EstadosSelecionados = "SP" };
            foreach (var (nome, valor) in new (string, object)[] { ("configTela", config), ("camposSelecionados", campos),
                ("colunasSelecionadas", Enumerable.Range(0, 4).Select(i => "coluna" + i).ToList()), ("erros", new List<string>()), ("status", "") })
                campo(nome).SetValue(janela, valor);
            ClasseImpostoImportCsvBLL.caracterSeparadorCampos = ";";
            ClasseImpostoImportCsvBLL.importProdutoDataTable(arquivo);
            typeof(ImportClasseImpostoUI).GetMethod("asyncWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, null);

            // Exactly one error is expected, and it names that second data row.
            Assert.StartsWith("Linha 2:", Assert.Single((List<string>)campo("erros").GetValue(janela)));
            Assert.All(produtos, p => Assert.NotEqual(Guid.Empty, ProdutoBLL.get(p.Codigo).ClasseImposto__Ide));
        }

        /// <summary>
        /// Returns null for a name the class does not declare, and SetValue on that null then
        /// throws.
        /// </summary>
        private static FieldInfo campo(string nome) => typeof(ImportClasseImpostoUI).GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic);
    }
}

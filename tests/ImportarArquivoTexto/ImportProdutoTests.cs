/*
 * Runs the product import of Import_ProdutoUI without showing its window. Each test saves a price
 * table and a tax class under freshly drawn codes and writes a semicolon CSV. It then sets the
 * window's private lists and header choices by reflection and loads the file through
 * ProdutoImportCsvBLL. Finally it calls the private asyncWork and reads back names, prices,
 * margins and stock. Livre gives every new product and class code a value no earlier run used, so
 * reruns against the same database do not collide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BLL;
using Entity;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using ImportarArquivoTexto;
using Util.Extensions;
using Xunit;

namespace Tests.ImportarArquivoTexto
{
    /// <summary>
    /// The product import of Import_ProdutoUI: the file read into its grid
    /// (ProdutoImportCsvBLL.importProdutoDataTable, the separator set), each column's header set to
    /// a field, a price table or a branch's stock (the header template's items), then its import.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImportProdutoTests
    {
        [Fact]
        public void the_columns_chosen_in_the_headers_give_the_names_prices_and_stock_and_update_an_existing_code()
        {
            Tests.DAL.ArqIDLocal.write();
            Login.get.User = new Funcionario { Ide = Guid.NewGuid(), Codigo = 1, Nome = "IMPORTADOR", Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO IMPORTACAO", Superusuario = true } };
            if (FilialBLL.get(1).Codigo == 0) FilialBLL.save(new Filial { Codigo = 1, Nome = "LOJA" }, create: true);
            Login.get.Filial = FilialBLL.get(1, false);
            Login.get.IsSyncBridge = false;
            Login.get.ModoBridge = false;
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = global::Util.VersionMibeVio.version();
            // Eight hex characters from a new Guid keep each run's table name distinct.
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            TabelaPrecoBLL.saveTransaction(tabela);
            // This product already exists before the import, so its row tests updating an existing
            // code rather than creating one.
            var existente = Tests.BLL.Mv.MovimentoDados.produto("NOME ANTIGO");
            string outro = Livre.codigo("Produto", 700000, 99999).ToString();
            string curta = Livre.codigo("Produto", 700000, 99999).ToString();
            int classe = Livre.codigo("ClasseImposto", 700000, 99999);
            // The class is saved directly, and the file's Classe column refers to it by its code.
            new global::DAL.ClasseImpostoDAL().save(new ClasseImposto { Ide = Guid.NewGuid(), Codigo = classe, Nome = "TRIBUTADO " + classe });
            string arquivo = Path.GetTempFileName();
            // Row 1 renames the existing product to CANETA, and row 2 creates LAPIS. Row 3 stops
            // after its class, so it has no price or stock cell.
            File.WriteAllLines(arquivo, new[] { "Código;Nome;Unidade;Classe;Preço;Estoque", $"{existente.Codigo};CANETA;UN;{classe};9,90;12", $"{outro};LAPIS;UN;{classe};4,50;3", $"{curta};REGUA CURTA;UN;{classe}" });

            // The window's lists, its separator and file, and the header choices.
            var janela = (Import_ProdutoUI)FormatterServices.GetUninitializedObject(typeof(Import_ProdutoUI));
            // The price-table and stock headers are built from these same lists, so the Single
            // lookups below find the exact objects the window will match.
            var filiais = FilialBLL.listAll();
            var tabelas = TabelaPrecoBLL.listAll(true);
            // A wrapper holding a TabelaPreco gives that table's price header, and one holding a
            // Filial gives that branch's stock header.
            string item(ProdutoImportWrapper w) => w.Item;
            var campos = new List<string> { ProdutoImportCampos.COD_INTERNO.toStringDescription(), ProdutoImportCampos.DESCRICAO.toStringDescription(), ProdutoImportCampos.UNIDADE.toStringDescription(), ProdutoImportCampos.CLASSE_IMPOSTO.toStringDescription(),
                item(new ProdutoImportWrapper { TabelaPreco = tabelas.Single(i => i.Ide == tabela.Ide) }), item(new ProdutoImportWrapper { Filial = filiais.Single(i => i.Codigo == 1) }) };
            foreach (var (nome, valor) in new (string, object)[] { ("filiais", filiais), ("tabelasPrecos", tabelas), ("camposSelecionados", campos),
                ("colunasSelecionadas", Enumerable.Range(0, 6).Select(i => "coluna" + i).ToList()), ("erros", new List<string>()), ("status", "") })
                campo(nome).SetValue(janela, valor);
            // The static separator must be set before the file is read.
            ProdutoImportCsvBLL.strCaracter = ";";
            ProdutoImportCsvBLL.importProdutoDataTable(arquivo);
            typeof(Import_ProdutoUI).GetMethod("asyncWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, null);

            Assert.Empty((List<string>)campo("erros").GetValue(janela));
            Assert.Equal("Importação concluída.", campo("status").GetValue(janela));
            // The file writes prices with a comma, so "9,90" should read as 9.90m. Stock is
            // checked for branch 1 only.
            foreach (var (codigo, nome, preco, estoque) in new[] { (existente.Codigo, "CANETA", 9.90m, 12m), (outro, "LAPIS", 4.50m, 3m) })
            {
                var p = ProdutoBLL.get(codigo);
                Assert.Equal((nome, preco, estoque), (p.Nome, p.PrecosOnlyAtivo.Single(i => i.TabelaPreco.Ide == tabela.Ide).Preco, Estoque_AtualBLL.get(1, p).Qtde));
            }
            // A line shorter than the columns (the grid takes it) keeps the cells it has.
            var regua = ProdutoBLL.get(curta);
            // No active price means the missing price cell created no entry for the table.
            Assert.Equal(("REGUA CURTA", false), (regua.Nome, regua.PrecosOnlyAtivo.Any(i => i.TabelaPreco.Ide == tabela.Ide)));
        }

        /// <summary>
        /// Code in the second column: a one-cell line between two good ones is refused by its
        /// number, and the line after it, ending before its margin cell, is imported with its price.
        /// </summary>
        [Fact]
        public void a_short_line_is_refused_alone_and_a_line_without_its_margin_keeps_its_price()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "ATACADO " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            TabelaPrecoBLL.saveTransaction(tabela);
            string caneta = Livre.codigo("Produto", 700000, 99999).ToString(), tinta = Livre.codigo("Produto", 700000, 99999).ToString();
            int classe = Livre.codigo("ClasseImposto", 700000, 99999);
            new global::DAL.ClasseImpostoDAL().save(new ClasseImposto { Ide = Guid.NewGuid(), Codigo = classe, Nome = "TRIBUTADO " + classe });
            string arquivo = Path.GetTempFileName();
            // "X" is the second data row and has a single cell. The TINTA row ends after its
            // price, without the Lucro cell.
            File.WriteAllLines(arquivo, new[] { "Nome;Código;Unidade;Classe;Preço;Lucro", $"CANETA;{caneta};UN;{classe};9,90;30", "X", $"TINTA;{tinta};UN;{classe};5,00" });

            var janela = (Import_ProdutoUI)FormatterServices.GetUninitializedObject(typeof(Import_ProdutoUI));
            // These headers are written as text, "Tabela " and "Lucro tabela " followed by the
            // table name, rather than built from a wrapper.
            var campos = new List<string> { ProdutoImportCampos.DESCRICAO.toStringDescription(), ProdutoImportCampos.COD_INTERNO.toStringDescription(), ProdutoImportCampos.UNIDADE.toStringDescription(), ProdutoImportCampos.CLASSE_IMPOSTO.toStringDescription(),
                "Tabela " + tabela.Nome, "Lucro tabela " + tabela.Nome };
            // An empty branch list leaves no stock headers to match.
            foreach (var (nome, valor) in new (string, object)[] { ("filiais", new List<Filial>()), ("tabelasPrecos", TabelaPrecoBLL.listAll(true)), ("camposSelecionados", campos),
                ("colunasSelecionadas", Enumerable.Range(0, 6).Select(i => "coluna" + i).ToList()), ("erros", new List<string>()), ("status", "") })
                campo(nome).SetValue(janela, valor);
            ProdutoImportCsvBLL.strCaracter = ";";
            ProdutoImportCsvBLL.importProdutoDataTable(arquivo);
            typeof(Import_ProdutoUI).GetMethod("asyncWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, null);

            Assert.StartsWith("Linha 2:", Assert.Single((List<string>)campo("erros").GetValue(janela)));
            var precos = new[] { caneta, tinta }.Select(i => ProdutoBLL.get(i).PrecosOnlyAtivo.Single(j => j.TabelaPreco.Ide == tabela.Ide)).ToList();
            // CANETA takes 30 from its Lucro cell. TINTA has no such cell, so its margin is 0
            // while its price 5,00 still imports.
            Assert.Equal(new[] { (9.90m, 30m), (5.00m, 0m) }, precos.Select(i => (i.Preco, i.Margem)));
        }

        /// <summary>
        /// Returns null when the window declares no private field by that name.
        /// </summary>
        private static FieldInfo campo(string nome) => typeof(Import_ProdutoUI).GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic);
    }
}

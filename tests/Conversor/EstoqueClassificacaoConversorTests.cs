/*
 * Two tests build a small old database on MariaDB through ClientesConversorTests.banco, run one
 * ConversorUI conversion over it, and check the rows left in SQL Server and the lines appended to
 * the story list. The stock test uses products made in the logged-in session by MovimentoDados,
 * and their Codigo values double as the old sub-item codes. The classification test reads the last
 * three story lines, so the order in which the conversion appends them is part of what is checked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BLL;
using Conversor;
using DALCore.Databases.SqlRecords;
using Entity;
using MySql.Data.MySqlClient;
using Tests.BLL.Mv;
using Xunit;

namespace Tests.Conversor
{
    /// <summary>
    /// The stock and classification conversions as ConversorUI runs them, from an old database of
    /// their own (MariaDB) to the SQL Server stand-in, with the logged-in branch.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EstoqueClassificacaoConversorTests
    {
        [Fact]
        public void the_stock_of_known_products_is_saved_in_the_logged_in_branch()
        {
            // Logs in first, because the branch read from Login.get in the asserts is the one the
            // stock is expected under.
            Tests.BLL.Core.CoreLogin.entrar(true);
            Produto a = MovimentoDados.produto("CANETA"), b = MovimentoDados.produto("LAPIS");
            // Two of the three stock rows match a product through its Codigo, while 99999999
            // matches none, which gives the 2 of 3 in the final line. Loja 1 has lojNum_Filial 0,
            // yet the rows are expected under the logged-in branch.
            ClientesConversorTests.banco("facil_conversor_estoque", @"CREATE TABLE lojas (Cod_Loja INT PRIMARY KEY, lojNum_Filial INT);
                CREATE TABLE sub_itens (Cod_Sub_Item INT PRIMARY KEY, subInativo TINYINT(1));
                CREATE TABLE estoque (Cod_Sub_Item INT, Cod_Loja INT, estEstoque_Atual DECIMAL(12,3), estEstoque_Min DECIMAL(12,3), estEstoque_Ideal DECIMAL(12,3));
                INSERT INTO lojas VALUES (1, 0);
                INSERT INTO sub_itens VALUES (@a, 0), (@b, 0), (99999999, 0);
                INSERT INTO estoque VALUES (@a, 1, 12.5, 2, 20), (@b, 1, 3, 0, 0), (99999999, 1, 1, 0, 0);",
                new MySqlParameter("@a", a.Codigo), new MySqlParameter("@b", b.Codigo));

            // Run twice, as after registering a product the first run listed as unknown: the branch's
            // row of each product is updated, not doubled.
            var story = new List<string>();
            ConversorUI.converterEstoque(story);
            ConversorUI.converterEstoque(story);

            // Only the last line is checked, because each run appends its own summary, and the
            // unknown sub-item keeps the count at 2 of 3 on the second run as well.
            Assert.Equal("Estoque: 2 de 3 gravados.", story[story.Count - 1]);
            // Quantity, minimum and ideal come straight from estEstoque_Atual, estEstoque_Min and
            // estEstoque_Ideal of sub-item a: 12.5, 2 and 20.
            var e = Estoque_AtualBLL.get(Login.get.Filial.Codigo, a);
            Assert.Equal((a.Ide, 12.5m, 2m, 20m), (e.Produto__Ide, e.Qtde, e.Estoque_Minimo, e.Estoque_Ideal));
            // Filters Estoque_Atual by product b's Ide across all branches, so Assert.Single shows
            // the second run updated the row instead of adding one. The global:: prefix is needed
            // because Tests.DAL would otherwise be found first for DAL inside Tests.Conversor.
            var db = new global::DAL.Estoque_AtualDAL();
            db.where = SqlFilter.equal(() => db.tbl.Produto__Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, b.Ide) };
            Assert.Single(db.list());
        }

        [Fact]
        public void a_classification_links_the_converted_levels()
        {
            Tests.BLL.Core.CoreLogin.entrar(true);
            // One code c names all four levels, so any value c + 1 points at a level the old
            // tables never got.
            int c = MovimentoDados.codigo();
            // The three classification rows are all known, unknown first level, and unknown third
            // level; only the first can link converted levels.
            ClientesConversorTests.banco("facil_conversor_classificacao", @"CREATE TABLE categoria1 (Cod_Categ1 INT, ct1Descricao VARCHAR(40));
                CREATE TABLE categoria2 (Cod_Categ2 INT, ct2Descricao VARCHAR(40));
                CREATE TABLE categoria3 (Cod_Categ3 INT, ct3Descricao VARCHAR(40));
                CREATE TABLE categoria4 (Cod_Categ4 INT, ct4Descricao VARCHAR(40));
                CREATE TABLE classificacao_mercadologica (Cod_Categ1 INT, Cod_Categ2 INT, Cod_Categ3 INT, Cod_Categ4 INT);
                INSERT INTO categoria1 VALUES (@c, 'BEBIDAS'); INSERT INTO categoria2 VALUES (@c, 'SUCOS');
                INSERT INTO categoria3 VALUES (@c, 'NATURAIS'); INSERT INTO categoria4 VALUES (@c, 'LARANJA');
                INSERT INTO classificacao_mercadologica VALUES (@c, @c, @c, @c), (@c + 1, @c, @c, @c), (@c, @c, @c + 1, @c);", new MySqlParameter("@c", c));

            var story = new List<string>();
            ConversorUI.converterClassificacao(story);

            // A level the old database lacks is reported with the old codes, in their order, and nothing is saved.
            Assert.Equal("Classificações mercadológicas: 1 de 3 gravados.", story[story.Count - 1]);
            // The reason after the colon isn't checked. The row with the unknown third level is
            // expected before the one with the unknown first level, though it was inserted after
            // it.
            Assert.StartsWith($"Classificações mercadológicas {c}.{c}.{c + 1}.{c}: ", story[story.Count - 3]);
            Assert.StartsWith($"Classificações mercadológicas {c + 1}.{c}.{c}.{c}: ", story[story.Count - 2]);
            // getNome joins the four level descriptions from first to fourth with " > ".
            Assert.Equal("BEBIDAS > SUCOS > NATURAIS > LARANJA", Classificacao_MercadologicaBLL.get(c, c, c, c).getNome);
        }
    }
}

/*
 * Runs the Moeda DAL against the local SQL Server. Each test makes currencies through moeda, which
 * records their Ides, and Dispose deletes those rows with one filtered del. Rows are told apart by
 * a random code prefix, so prefix filters see only this test's rows even when rows from other runs
 * remain. salvarNaTransacao wraps saves in DbHelper's transaction and ends it by commit or
 * rollback, including when a save throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Xunit;

namespace Tests.DAL
{
    /// <summary>
    /// A table's DAL on the SQL Server stand-in, as the BLL uses it: saves inside a DbHelper
    /// transaction, reads back by key, by filter and by page.
    /// </summary>
    public class MoedaDALTests : IDisposable
    {
        // One prefix per test, so that the rows of a test are its own.
        readonly string prefixo = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Every Ide handed out by moeda, whether or not its row reached the table, so cleanup also
        /// covers a test that failed midway.
        /// </summary>
        readonly List<Guid> ides = new List<Guid>();

        /// <summary>
        /// Each test instance rewrites ArqID.txt so the DAL connects locally.
        /// </summary>
        public MoedaDALTests() => ArqIDLocal.write();

        public void Dispose()
        {
            var db = new MoedaDAL();
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, ides);
            // del is skipped when no currency was made, leaving the filter unused.
            if (ides.Any()) db.del();
        }

        Moeda moeda(int i)
        {
            ides.Add(Guid.NewGuid());
            // Codes run prefix + i, so moeda(2) gets prefix2; the fixed change time lets the
            // read-back compare it exactly.
            return new Moeda { Ide = ides.Last(), Codigo = prefixo + i, Nome = "Moeda " + i, Currency__Code = "C" + i, DataAlteracao = new DateTime(2024, 5, 1, 10, 30, 0) };
        }

        List<Moeda> salvarNaTransacao(List<Moeda> moedas, bool confirmar)
        {
            // If a save throws, the catch rolls back so the transaction doesn't stay open, then
            // rethrows the original error.
            DbHelper.instance.BeginTransaction();
            try
            {
                foreach (var m in moedas) new MoedaDAL().save(m);
                if (confirmar) DbHelper.instance.Commit(); else DbHelper.instance.Rollback();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
            return moedas;
        }

        MoedaDAL porCodigo(string codigo)
        {
            var db = new MoedaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, codigo) };
            return db;
        }

        MoedaDAL doPrefixo()
        {
            var db = new MoedaDAL();
            db.where = SqlFilter.like(() => db.tbl.Codigo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, prefixo + "%") };
            return db;
        }

        [Fact]
        public void saved_in_a_transaction_it_reads_back_by_key_by_filter_and_by_page()
        {
            // Commits prefix1 to prefix5. salvas[1] is prefix2, which is changed and saved again
            // outside the transaction to show that save updates by Ide.
            var salvas = salvarNaTransacao(Enumerable.Range(1, 5).Select(moeda).ToList(), confirmar: true);
            salvas[1].Nome = "Alterada";
            new MoedaDAL().save(salvas[1]);

            var lida = porCodigo(prefixo + 2).get();
            Assert.Equal(salvas[1].Ide, lida.Ide);
            Assert.Equal("Alterada", lida.Nome);
            Assert.Equal("C2", lida.Currency__Code);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), lida.DataAlteracao);

            // LIKE prefix% matches the five rows. In descending order they are 5, 4, 3, 2, 1, and
            // skipping 1 and taking 2 leaves 4 and 3.
            Assert.Equal(5, doPrefixo().list().Count);
            var pagina = doPrefixo();
            pagina.orderby = SqlOrderBy.descending(() => pagina.tbl.Codigo);
            pagina.skip = 1;
            pagina.take = 2;
            Assert.Equal(new[] { prefixo + 4, prefixo + 3 }, pagina.listOrderByPagination().Select(i => i.Codigo));
        }

        [Fact]
        public void a_rolled_back_transaction_leaves_nothing()
        {
            salvarNaTransacao(new List<Moeda> { moeda(1) }, confirmar: false);

            // After the rollback, get finds no row and returns an entity whose Ide is Guid.Empty,
            // not null.
            Assert.False(porCodigo(prefixo + 1).exists());
            Assert.Equal(Guid.Empty, porCodigo(prefixo + 1).get().Ide);
        }

        [Fact]
        public void inserting_the_same_key_twice_is_a_primary_key_violation()
        {
            var m = moeda(1);
            new MoedaDAL().insert(m);

            // 2627 is SQL Server's error number for a primary or unique key violation; insert,
            // unlike save's update-or-insert, fails on a repeated Ide.
            var erro = Assert.Throws<SqlException>(() => new MoedaDAL().insert(m));
            Assert.Equal(2627, erro.Number);
        }

        [Fact]
        public void text_comparisons_ignore_case()
        {
            new MoedaDAL().save(moeda(1));

            // Finding the row by a lowercased code shows that comparisons follow a
            // case-insensitive collation.
            Assert.Equal("Moeda 1", porCodigo(prefixo.ToLowerInvariant() + 1).get().Nome);
        }
    }
}

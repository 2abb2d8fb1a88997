/*
 * Checks the SQL text that DbRepository builds for Moeda without running it. The constructor swaps
 * DataWorker's static _db for a Gravador that records every command, and Dispose puts the previous
 * database back. Reads throw NaoExecutado after being recorded, so each test expects the throw and
 * then inspects the single recorded command, normalized by texto. The assembly turns off parallel
 * test runs, which keeps the static swap from reaching other classes while a test runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Xunit;

namespace Tests.DAL
{
    /// <summary>
    /// The statements that DbRepository builds for one table (Moeda), taken from the commands it
    /// hands to the database, which here only records them.
    /// </summary>
    public class DbRepositorySqlTests : IDisposable
    {
        /// <summary>
        /// Thrown by executeQuery so a read stops before a reader is needed; catching it proves the
        /// command was built and handed over.
        /// </summary>
        class NaoExecutado : Exception { }

        /// <summary>
        /// Keeps commands in arrival order instead of sending them to a server.
        /// </summary>
        class Gravador : Database
        {
            public readonly List<SqlCommand> Comandos = new List<SqlCommand>();
            public override void executeNonQuery(SqlCommand cmd) => Comandos.Add(cmd);
            /// <summary>
            /// Records the command and returns 0 in place of any scalar result.
            /// </summary>
            public override object executeScalar(SqlCommand cmd) { Comandos.Add(cmd); return 0; }
            public override SqlDataReader executeQuery(SqlCommand cmd) { Comandos.Add(cmd); throw new NaoExecutado(); }
        }

        /// <summary>
        /// Private static field reached by reflection; if it is renamed, GetField returns null and
        /// the constructor fails at GetValue.
        /// </summary>
        static readonly FieldInfo banco = typeof(DataWorker).GetField("_db", BindingFlags.NonPublic | BindingFlags.Static);
        readonly object original;
        readonly Gravador gravador = new Gravador();

        public DbRepositorySqlTests()
        {
            ArqIDLocal.write();
            // Keeps the database in place so Dispose can restore it; xUnit builds a new instance,
            // and so a new Gravador, for each test.
            original = banco.GetValue(null);
            banco.SetValue(null, gravador);
        }

        public void Dispose() => banco.SetValue(null, original);

        /// <summary>
        /// Collapses each whitespace run to one space, then drops the space just inside
        /// parentheses, so "(  x  )" becomes "( x )" and then "(x)"; the expected strings rely on
        /// this.
        /// </summary>
        static string texto(SqlCommand cmd) => Regex.Replace(Regex.Replace(cmd.CommandText, @"\s+", " "), @"\( | \)", m => m.Value.Trim()).Trim();

        [Fact]
        public void get_with_a_filter_selects_the_first_row_of_the_table_by_the_DR_parameter()
        {
            var db = new MoedaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, "BRL") };

            // get reaches executeQuery, which records the SELECT and throws, so only the built
            // text is left to check.
            Assert.Throws<NaoExecutado>(() => db.get());

            var sql = texto(gravador.Comandos.Single());
            // Each column is qualified by the alias MoedaCoreDR and renamed alias_column, and the
            // filter's parameter takes the same @alias_column name.
            Assert.StartsWith("SELECT TOP(1) MoedaCoreDR.Ide AS MoedaCoreDR_Ide, MoedaCoreDR.Id AS MoedaCoreDR_Id,", sql);
            Assert.EndsWith("FROM Moeda AS MoedaCoreDR WHERE MoedaCoreDR.Codigo = @MoedaCoreDR_Codigo", sql);
            Assert.Equal("@MoedaCoreDR_Codigo", gravador.Comandos.Single().Parameters.Cast<SqlParameter>().Single().ParameterName);
        }

        [Fact]
        public void a_paged_list_orders_then_offsets_and_fetches()
        {
            // skip and take are expected as literals in the text, OFFSET 20 and FETCH NEXT 10, not
            // as parameters.
            var db = new MoedaDAL { skip = 20, take = 10 };
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome);

            Assert.Throws<NaoExecutado>(() => db.listOrderByPagination());

            Assert.EndsWith("FROM Moeda AS MoedaCoreDR WHERE MoedaCoreDR.Status <> @MoedaCoreDR_Status ORDER BY MoedaCoreDR.Nome ASC OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY",
                texto(gravador.Comandos.Single()));
        }

        [Fact]
        public void save_updates_the_row_of_the_key_or_inserts_it_in_one_batch()
        {
            // Nothing is read back, so save sends one non-query, and that single command holds the
            // whole batch.
            new MoedaDAL().save(new Moeda { Ide = Guid.NewGuid(), Codigo = "BRL", Nome = "Real" });

            var cmd = gravador.Comandos.Single();
            // One batch updates by Ide when the row exists and inserts otherwise, inside its own
            // transaction. The SET list includes Ide itself, and also Currency__Code,
            // DataAlteracao and Status, which this entity left unset.
            Assert.Equal("BEGIN TRAN IF EXISTS (SELECT * FROM Moeda AS MoedaCoreDR WHERE Ide = @MoedaCoreDR_Ide) BEGIN UPDATE Moeda "
                + "SET Ide = @MoedaCoreDR_Ide, Codigo = @MoedaCoreDR_Codigo, Nome = @MoedaCoreDR_Nome, Currency__Code = @MoedaCoreDR_Currency__Code, "
                + "DataAlteracao = @MoedaCoreDR_DataAlteracao, Status = @MoedaCoreDR_Status WHERE (Ide = @MoedaCoreDR_Ide) END ELSE BEGIN "
                + "INSERT INTO Moeda (Ide, Codigo, Nome, Currency__Code, DataAlteracao, Status) VALUES (@MoedaCoreDR_Ide, @MoedaCoreDR_Codigo, "
                + "@MoedaCoreDR_Nome, @MoedaCoreDR_Currency__Code, @MoedaCoreDR_DataAlteracao, @MoedaCoreDR_Status) END COMMIT TRAN", texto(cmd));
            // One parameter per column, in column order, shared by the update and the insert.
            Assert.Equal(new[] { "@MoedaCoreDR_Ide", "@MoedaCoreDR_Codigo", "@MoedaCoreDR_Nome", "@MoedaCoreDR_Currency__Code", "@MoedaCoreDR_DataAlteracao", "@MoedaCoreDR_Status" },
                cmd.Parameters.Cast<SqlParameter>().Select(i => i.ParameterName));
        }
    }
}

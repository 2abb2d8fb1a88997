/*
 * Saves a product group through GrupoBLL and reads it back by name prefix, by code and from the
 * log. It also checks that an empty name and a repeated code are refused, and writes and reads a
 * log entry. The group is built in the constructor after logging in as superuser, and Dispose
 * deletes it by Ide through the DAL.
 */
using System;
using System.Linq;
using BLL;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// A register job on the SQL Server stand-in through the real BLL and DAL: a product group
    /// saved (with its log entry) and listed back, and a log entry written and read back.
    /// </summary>
    [Collection("ArqID.txt")]
    public class CadastroLogTests : IDisposable
    {
        /// <summary>
        /// The prefix is GT plus six upper-case hex digits of a new Guid, e.g. GT1A2B3C. Names
        /// start with it, so searches by it find only this test's rows.
        /// </summary>
        readonly string prefixo = "GT" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpper();
        readonly Grupo grupo;

        public CadastroLogTests()
        {
            CoreLogin.entrar(superusuario: true);
            grupo = new Grupo { Codigo = Livre.codigo("Grupo", 5000, 4999), Nome = prefixo + " PAPELARIA" };
        }

        public void Dispose()
        {
            var db = new GrupoDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, grupo.Ide));
            // The delete runs only for a group that has an Ide.
            if (grupo.Ide != Guid.Empty) db.del();
        }

        [Fact]
        public void a_group_saved_is_listed_back_with_its_log_entry()
        {
            GrupoBLL.saveTransaction(grupo);

            Grupo lido = GrupoBLL.list(prefixo).Single();
            Assert.Equal(grupo.Ide, lido.Ide);
            Assert.Equal(grupo.Codigo, lido.Codigo);
            Assert.Equal(prefixo + " PAPELARIA", lido.Nome);
            Assert.Equal(lido.Codigo, GrupoBLL.get(grupo.Codigo).Codigo);

            // The log is searched by today, the logged branch and user, and the text that
            // Tela.Grupo.logGravou gives for the group's code.
            var log = LogBLL.listByData(DateTime.Today, DateTime.Today, Login.get.Filial.Codigo, Login.get.User.Ide, null, null, Tela.Grupo.logGravou(grupo.Codigo.ToString()));
            Assert.Contains(log, i => i.Tipo == TipoPermissionEnumerator.Gravar.ToString());
        }

        [Fact]
        public void a_group_without_name_or_with_a_code_in_use_is_refused()
        {
            GrupoBLL.saveTransaction(grupo);

            Assert.Throws<ExceptionFP>(() => GrupoBLL.saveTransaction(new Grupo { Codigo = grupo.Codigo + 1, Nome = "" }));
            Assert.Throws<ExceptionFP>(() => GrupoBLL.saveTransaction(new Grupo { Codigo = grupo.Codigo, Nome = prefixo + " OUTRO" }));
            // Neither refused save left a row: only the first group carries the prefix.
            Assert.Single(GrupoBLL.list(prefixo));
        }

        [Fact]
        public void a_log_entry_is_written_for_the_user_and_branch_and_read_back()
        {
            string texto = prefixo + " clicou em imprimir";
            var registro = Guid.NewGuid();

            LogBLL.save(texto, Tela.Grupo, registro);

            // The prefix in the text makes this the single entry found for today.
            Log lido = LogBLL.listByData(DateTime.Today, DateTime.Today, Login.get.Filial.Codigo, Login.get.User.Ide, null, null, prefixo).Single();
            Assert.Equal(texto, lido.Descricao);
            Assert.Equal(TipoPermissionEnumerator.Clicar.ToString(), lido.Tipo);
            Assert.Equal(registro, lido.Identificador);
            Assert.Equal(Login.get.Filial.Codigo, lido.Filial);
        }
    }
}

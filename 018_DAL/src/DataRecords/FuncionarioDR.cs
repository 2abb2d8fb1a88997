/*
 * Extends the core Funcionario record with SQL text helpers and with index/fill pairs for several
 * joined queries. Each buildIndex method stores column positions in this record's fields and in
 * the joined records' fields. Its matching fill method reads one row through those positions, so a
 * pair must run in that order on the same reader. The alias reaches only this record's own
 * columns, because the joined records look up theirs without it.
 */
using System.Linq.Expressions;
using System.Data;
using System.Collections.Generic;
using System;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class FuncionarioDR : DALCore.DataRecords.FuncionarioCoreDR
    {
        /// <summary>
        /// The SQL fragments and parameters of this record's fields, as FuncionarioBLL builds its
        /// queries (db.tbl.equal(() => db.tbl.Ide), db.tbl.param(...)): the same text SqlFilter,
        /// SqlField, SqlOrderBy and SqlDbParameter give.
        /// </summary>
        public string equal<T>(Expression<Func<T>> campo) => SqlFilter.equal(campo);
        public string notEqual<T>(Expression<Func<T>> campo) => SqlFilter.notEqual(campo);
        public string equalOnlyField<T>(Expression<Func<T>> campo) => SqlFilter.equalOnlyField(campo);
        public string like<T>(Expression<Func<T>> campo) => SqlFilter.like(campo);
        public string likeAll<T>(Expression<Func<T>> campo, List<string> valores, bool ignoreAcentos = true) => SqlFilter.likeAll(campo, valores, ignoreAcentos);
        public string inForGuid<T>(Expression<Func<T>> campo, IEnumerable<Guid> valores) => SqlFilter.inForGuid(campo, valores);
        public string field<T>(Expression<Func<T>> campo) => SqlField.get(campo);
        public string tableAndField<T>(Expression<Func<T>> campo) => SqlField.tableAndField(campo);
        public string onlyField<T>(Expression<Func<T>> campo) => SqlField.onlyField(campo);
        public string ascending<T>(Expression<Func<T>> campo) => SqlOrderBy.ascending(campo);
        public SqlParameter param<T>(Expression<Func<T>> campo, SqlDbType tipo, object valor) => SqlDbParameter.create(SqlFilter.get(campo), tipo, valor);
        // With a suffix, for a second parameter of the same field (e.g. its old value).
        public string equalOnlyField<T>(Expression<Func<T>> campo, string alias) => SqlFilter.equalOnlyField(campo, alias);
        public SqlParameter param<T>(Expression<Func<T>> campo, string alias, SqlDbType tipo, object valor) => SqlDbParameter.create(SqlFilter.get(campo, alias), tipo, valor);

        /// <summary>
        /// Indexes the Funcionario columns under the alias, then the Permissao_Grupo columns
        /// without it; run this before fillForSearch.
        /// </summary>
        public void buildIndexForSearch(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Permissao_GrupoDR.buildIndex(dr);
        }

        /// <summary>
        /// Fills the Funcionario, then attaches its Permissao_Grupo read from the same row.
        /// </summary>
        public Funcionario fillForSearch(SqlDataReader dr)
        {
            Funcionario o = fill(dr);
            o.Permissao_Grupo = Permissao_GrupoDR.fill(dr);
            return o;
        }

        /// <summary>
        /// The login pair is just the core buildIndex and fill, with no alias and no joins.
        /// </summary>
        public void buildIndexForLogin(SqlDataReader dr) => buildIndex(dr);

        public Funcionario fillForLogin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Indexes only Apelido, so the matching fill can read just that column; MesaDR calls this
        /// inside its own view index step.
        /// </summary>
        public void buildIndexMesaWrapperForMesaView(SqlDataReader dr, string alias = null)
        {
            Apelido = SqlFunction.getIndex(() => Apelido, dr, alias);
        }

        /// <summary>
        /// Returns a Funcionario with only Apelido set; other properties stay as the constructor
        /// leaves them.
        /// </summary>
        public Funcionario fillMesaWrapperForGourmet_MesaView(SqlDataReader dr)
        {
            Funcionario o = new Funcionario();
            o.Apelido = dr.toString(Apelido);
            return o;
        }

        /// <summary>
        /// Indexes this record under the alias and its Veiculo without one; MesaDR's delivery join
        /// relies on this pair.
        /// </summary>
        public void buildIndexJoinVeiculo(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            VeiculoDR.buildIndex(dr);
        }

        public Funcionario fillJoinVeiculo(SqlDataReader dr)
        {
            Funcionario o = fill(dr);
            o.Veiculo = VeiculoDR.fill(dr);
            return o;
        }

        /// <summary>
        /// Builds on the core buildIndexJoin and adds FuncionarioFuncao, FuncionarioSetor,
        /// JornadaTrabalho, Foto and Setor indexes, none of them under the alias.
        /// </summary>
        public void buildIndexFullJoin(SqlDataReader dr, string alias = null)
        {
            buildIndexJoin(dr, alias);
            FuncionarioFuncaoDR.buildIndex(dr);
            FuncionarioSetorDR.buildIndex(dr);
            JornadaTrabalhoCoreDR.buildIndex(dr);
            FotoCoreDR.buildIndex(dr);
            SetorDR.buildIndex(dr);
        }

        /// <summary>
        /// Mirrors buildIndexFullJoin: fillJoin gives the base object, and each joined part is read
        /// from the same row and assigned to it.
        /// </summary>
        public Funcionario fillFullJoin(SqlDataReader dr)
        {
            Funcionario o = fillJoin(dr);
            o.FuncionarioFuncao = FuncionarioFuncaoDR.fill(dr);
            o.FuncionarioSetor = FuncionarioSetorDR.fill(dr);
            o.JornadaTrabalho = JornadaTrabalhoCoreDR.fill(dr);
            o.Foto = FotoCoreDR.fill(dr);
            o.Setor = SetorDR.fill(dr);
            return o;
        }

        public FuncionarioDR() { }
    }
}

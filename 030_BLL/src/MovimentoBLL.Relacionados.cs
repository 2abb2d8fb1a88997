/*
 * Looks up movement records tied to a parent movement or to an inbound invoice's identifying
 * fields. One method loads through the repository with a predicate and falls back to an empty
 * Movimento. The other two build a WHERE clause on a fresh MovimentoDAL, add one SqlParameter per
 * filter and then call exists(). Each parameter name comes from the same column expression as its
 * clause, which keeps placeholders and values paired.
 */
using DAL;
using DAL.Repositorys;
using DALCore.Databases;
using Entity;
using System;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Extensions;
using SqlRecords = DALCore.Databases.SqlRecords;

namespace BLL
{
    public partial class MovimentoBLL
    {
        public static Movimento getDadosNFParaMovServicoRelacionado(Guid ide)
        {
            // A parent with no matching child yields a new empty Movimento rather than null. Only
            // children whose service total is above zero qualify.
            return new MovimentoRepository().getWithNF(
                    i => i.Mov.MovimentoRelacionadoPai__Ide == ide && i.Mov.TotalServico > 0
                 )
                 ?? new Movimento();
        }

        public static bool hasMovimentoFilho(Guid idePai, bool validNotaProduto = true)
        {
            MovimentoDAL db = new MovimentoDAL();
            // Both where and param must be filled before exists(), and every placeholder added to
            // where needs a matching parameter.
            db.where = $"({SqlRecords.SqlFilter.equal(() => db.tbl.MovimentoRelacionadoPai__Ide)})";
            db.param = new System.Collections.Generic.List<SqlParameter> {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.MovimentoRelacionadoPai__Ide), System.Data.SqlDbType.UniqueIdentifier, idePai)
                };
            // With the default true, only children with a product total above zero count; with
            // false, only those with a service total above zero do. A child holding only services
            // is therefore not found under the default.
            if (validNotaProduto)
            {
                db.where += $" AND ({SqlRecords.SqlFilter.greater(() => db.tbl.Total_Produtos)})";
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Total_Produtos), System.Data.SqlDbType.Decimal, 0));
            }
            else
            {
                db.where += $" AND ({SqlRecords.SqlFilter.greater(() => db.tbl.TotalServico)})";
                db.param.Add(SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.TotalServico), System.Data.SqlDbType.Decimal, 0));
            }
            return db.exists();
        }


        public static bool valExisteNotaEntrada(Movimento_NFe.MODELO modelo, int serie, int numNfEntrada, Guid fornecedor)
        {
            MovimentoDAL db = new MovimentoDAL();
            // A record matches only if it is not undone, its status differs from Excluido and it
            // belongs to the same supplier. Number 100, series 1 from supplier A thus does not
            // collide with the same number from supplier B.
            db.where = $@"{SqlRecords.SqlFilter.equal(() => db.tbl.Nota_Entrada_Modelo)} AND
                          {SqlRecords.SqlFilter.equal(() => db.tbl.Nota_Entrada_Serie)} AND
                          {SqlRecords.SqlFilter.equal(() => db.tbl.Nota_Entrada)} AND
                          {SqlRecords.SqlFilter.equal(() => db.tbl.Desefetivado)} AND                          
                          {SqlRecords.SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlRecords.SqlFilter.equal(() => db.tbl.Cli_For__Ide)}";

            db.param = new System.Collections.Generic.List<SqlParameter> {
                SqlRecords.SqlDbParameter.create( SqlRecords.SqlFilter.get(() => db.tbl.Nota_Entrada_Modelo ), System.Data.SqlDbType.Int, modelo.toInt() ),
                SqlRecords.SqlDbParameter.create( SqlRecords.SqlFilter.get(() => db.tbl.Nota_Entrada_Serie ), System.Data.SqlDbType.Int, serie ),
                SqlRecords.SqlDbParameter.create( SqlRecords.SqlFilter.get(() => db.tbl.Nota_Entrada ), System.Data.SqlDbType.Int, numNfEntrada ),
                SqlRecords.SqlDbParameter.create( SqlRecords.SqlFilter.get(() => db.tbl.Desefetivado ), System.Data.SqlDbType.Bit, false ),
                SqlRecords.SqlDbParameter.create( SqlRecords.SqlFilter.get(() => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt() ),
                SqlRecords.SqlDbParameter.create( SqlRecords.SqlFilter.get(() => db.tbl.Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, fornecedor )
                };
            return db.exists();
        }
    }
}

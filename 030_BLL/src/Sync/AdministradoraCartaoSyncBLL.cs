/*
 * Builds and runs filtered queries for card administrator records through an
 * AdministradoraCartaoDAL: each method creates its own DAL instance, sets its where string,
 * parameter list and, for listing, ordering and paging, then calls the matching DAL query. The
 * listing and counting methods apply the same date-range filter and optional SaveWeb filter, so a
 * count from one matches the rows paged by the other. The duplicate check joins one condition
 * group per input record into a single query.
 */
using System.Collections.Generic;
using DALCore.Databases.SqlRecords;
using Entity;
using DAL;
using System.Data.SqlClient;
using Util.Collections;
using System.Data;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using System.Linq.Expressions;

namespace BLL.Sync
{
    class AdministradoraCartaoSyncBLL
    {
        /// <summary>
        /// Returns one page of records whose DataAlteracao lies in the given range, optionally only
        /// those with SaveWeb false, ordered by Id ascending.
        /// </summary>
        public static List<AdministradoraCartao> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            //inicializando banco de dados
            var db = new AdministradoraCartaoDAL();

            //criando where de acordo com o range de datas
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            // The "IN" and "FN" suffixes given to SqlFilter.get must be the same ones used in the
            // between clause, so each placeholder binds to StartDate and EndDate.
            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate));


            //verificando se é para fazer apenas alteração local
            if (apenasAlteracaoLocal)
            {
                // The SaveWeb condition and its parameter are both built with null suffixes, so
                // the placeholder name in the where string matches the added Bit parameter.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            //setando propriedades da lista
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            // Paging is applied over the Id ordering set above, so successive skip values walk the
            // records in a stable order.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts the rows that listRegistrosToSync would page through for the same range and flag.
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            //inicializando banco de dados
            var db = new AdministradoraCartaoDAL();

            //criando where de acordo com o range de datas
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")  + ")";
            // Parameters must be created after the where string is set and use the same suffixes,
            // or the count query would have unbound placeholders.
            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate));


            //verificando se é para fazer apenas alteração local
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            // The count ignores take and skip, giving the total a caller can use to plan pages.
            return db.count();
        }

        /// <summary>
        /// Fetches paged values for updating a web field, using the local table, field and primary
        /// key named in the input model.
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            //gerando dados para atualizar campo web
            var db = new AdministradoraCartaoDAL();

            // The table, field and key names come from the caller's model, not from the DAL's own
            // table.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        /// <summary>
        /// Returns stored administrators whose Codigo matches an input record under a different
        /// Ide, excluding deleted (Apagado) rows.
        /// </summary>
        public static List<AdministradoraCartao> existListCodigoDuplicadoForWeb(List<AdministradoraCartao> obj)
        {
            //verificar se lista é vazia
            if (obj.isEmpty())
                return new List<AdministradoraCartao>();

            //existir dados duplicados ?
            var db = new AdministradoraCartaoDAL();

            // The counter both controls the OR separator and gives each record unique parameter
            // names.
            int aux = 0;
            foreach (var administradoraCartao in obj)
            {
                //adicionando primeiro codigo duplicado
                if (aux.isGreaterThanZero())
                    db.where += " OR ";

                aux++;

                // With two records the suffixes are administradoraCartao1 and
                // administradoraCartao2, producing two groups joined by OR.
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"administradoraCartao{aux}") +
                            $" AND\r\n" +
                            $"                               " +
                            $"{SqlFilter.equal(() => db.tbl.Codigo, null, $"administradoraCartao{aux}", false)}" +
                            $" AND\r\n" +
                            $"                               " +
                            $"{SqlFilter.notEqual(() => db.tbl.Status, null, $"administradoraCartao{aux}")}";

                // Each record adds three parameters whose names carry the same suffix as its where
                // group.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"administradoraCartao{aux}"), SqlDbType.UniqueIdentifier, administradoraCartao.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"administradoraCartao{aux}"), SqlDbType.Int, administradoraCartao.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"administradoraCartao{aux}"), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            }

            // An empty result means no stored record conflicts with any input Codigo.
            return db.list();
        }


    }
}

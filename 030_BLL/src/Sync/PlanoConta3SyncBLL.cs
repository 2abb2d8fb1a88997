using System.Collections.Generic;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Collections;
using System.Data;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using System.Linq.Expressions;
using DAL;

namespace BLL.Sync
{
    /// <summary>
    /// Sync queries for the accounting plan records: page through records changed in a date range,
    /// count them, and find code clashes before sending to the web.
    /// </summary>
    class PlanoConta3SyncBLL
    {
        /// <summary>
        /// Returns one page of records whose DataAlteracao falls in the range, ordered by Codigo so
        /// that successive take/skip calls walk the same sequence.
        /// </summary>
        public static List<PlanoConta3> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            //inicializando banco de dados
            var db = new PlanoConta3DAL();

            //criando where de acordo com o range de datas
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";

            db.param = new List<SqlParameter>();
            // The "IN" and "FN" suffixes must match the ones given to the between filter, or the
            // placeholders in the where text get no bound value.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate));

            //verificando se é para fazer apenas alteração local
            if (apenasAlteracaoLocal)
            {
                // Appended with AND so that only records not yet sent to the web (SaveWeb false)
                // are kept inside the date range.
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }

            //setando propriedades da lista
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";
            // take is the page size and skip the number of rows passed over, so for a page size of
            // 50 the third page uses skip 100.
            db.take = take;
            db.skip = skip;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts with the same filters as listRegistrosToSync, so the caller can work out how many
        /// pages to request.
        /// </summary>
        public static int getCounRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            //inicializando banco de dados
            var db = new PlanoConta3DAL();

            //criando where de acordo com o range de datas
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";

            db.param = new List<SqlParameter>();
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate));

            //verificando se é para fazer apenas alteração local
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb, null, null, false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb, null, null), SqlDbType.Bit, false));
            }
            return db.count();
        }

        /// <summary>
        /// Returns stored records that share a Codigo with an input record but have a different
        /// Ide, ignoring deleted (Apagado) rows.
        /// </summary>
        public static List<PlanoConta3> existListCodigoDuplicadoForWeb(List<PlanoConta3> listPlanoContas)
        {
            //verificar se lista é vazia
            if (listPlanoContas.isEmpty())
                return new List<PlanoConta3>();

            //existir dados duplicados ?
            var db = new PlanoConta3DAL();

            // aux is incremented before the filter is built, so suffixes start at 1, and each
            // record gets its own parameter names. Two records give suffixes 1 and 2 and six
            // parameters.
            int aux = 0;
            foreach (var obj in listPlanoContas)
            {
                //adicionando primeiro codigo duplicado
                if (aux.isGreaterThanZero())
                    db.where += " OR ";

                // The OR check runs before this increment, so only the first group is written
                // without a leading OR.
                aux++;

                // Each record adds one group: other Ide, same Codigo, status not Apagado.
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"planoConta3{aux}") +
                            $" AND\r\n" +
                            $"                                " +
                            $"{SqlFilter.equal(() => db.tbl.Codigo, null, $"planoConta3{aux}", false)}" +
                            $" AND\r\n" +
                            $"                                " +
                            $"{SqlFilter.notEqual(() => db.tbl.Status, null, $"planoConta3{aux}")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"planoConta3{aux}"), SqlDbType.UniqueIdentifier, obj.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"planoConta3{aux}"), SqlDbType.Int, obj.Codigo));
                // The status value is sent as its integer form to match the Int parameter type.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"planoConta3{aux}"), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            }

            return db.list();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            //gerando dados para atualizar campo web
            var db = new PlanoConta3DAL();

            // Passes the local table, field and key names through unchanged, with take/skip
            // paging.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}

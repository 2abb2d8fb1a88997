using DAL;
using Entity;
using System.Collections.Generic;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using ApiGalnoVia.Model;
using Util.CustomClasses;
using System.Data;
using System.Data.SqlClient;

namespace BLL.Sync
{
    /// <summary>
    /// Classe de negócio de sincronização para unidades de medida
    /// </summary>
    class UnidadeMedidaSyncBLL
    {
        /// <summary>
        /// Retorna lista de registros a serem sincronizados conforme intervalo de data de alteração
        /// </summary>
        /// <param name="dataSync">Intervalo de data de alteração dos registros</param>
        /// <param name="take">Quantidade de registros selecionados</param>
        /// <param name="skip">Caso exista, quantidade a ser ignorada</param>
        /// <param name="apenasAlteracaoLocal">Caso true, realiza teste auxiliar dos registros que foram alterados na máquina local</param>
        /// <returns></returns>
        public static List<UnidadeMedida> listRegistrosToSync(DateRangeVr dataSync, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // Each call uses its own DAL instance, so filters and parameters never leak between
            // calls.
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            // The "IN"/"FN" parameter suffixes must match those the between filter expects.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) + "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataSync.EndDate)
            };

            // SaveWeb false limits the result to local edits not yet marked as saved to the web.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Ordering by Id keeps pagination stable across calls.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) + "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Retorna quantidade de registros a serem sincronizados conforme intervalo de data de alteração
        /// </summary>
        /// <param name="dataAlteracaoRange">Intervalo de data de alteração dos registros</param>
        /// <param name="apenasAlteracaoLocal">Caso true, realiza teste auxiliar dos registros que foram alterados na máquina local</param>
        /// <returns></returns>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            // These filters must stay in step with listRegistrosToSync so that the count equals
            // the total of the paged rows.
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) + "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }

        /// <summary>
        /// Monta uma lista resumida de todos os registros de unidade de medida existentes no sistema
        /// </summary>
        /// <param name="updateTable">Configurações para montar o retorno</param>
        /// <param name="take">Qtd Selecionada</param>
        /// <param name="skip">Regitros já selecionados que devem ser ignorados</param>
        /// <returns></returns>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            // Input names go unchanged to the DAL; take and skip page the summary in the same way
            // as the sync lists.
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
    }
}

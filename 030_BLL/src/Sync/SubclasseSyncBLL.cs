using System.Collections.Generic;
using DAL;
using Entity;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using ApiGalnoVia.Model;

namespace BLL.Sync
{
    /// <summary>
    /// Classe de negócio de sincronização para subclasses
    /// </summary>
    class SubclasseSyncBLL
    {
        /// <summary>
        /// Retorna lista de registros a serem sincronizados conforme intervalo de data de alteração
        /// </summary>
        /// <param name="dataAlteracaoRange">Intervalo de data de alteração dos registros</param>
        /// <param name="take">Quantidade de registros selecionados</param>
        /// <param name="skip">Caso exista, quantidade a ser ignorada</param>
        /// <param name="apenasAlteracaoLocal">Caso true, realiza teste auxiliar dos registros que foram alterados na máquina local</param>
        /// <returns></returns>
        public static List<Subclasse> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            // Builds a fresh DAL per call, so the filter text and parameter list start empty and
            // nothing carries over between calls.
            SubclasseDAL db = new SubclasseDAL();
            // The between filter and the two parameters below must share the "IN" and "FN"
            // suffixes, or the placeholders in the where text will not bind.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) + "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };

            // SaveWeb false marks records edited locally and not yet saved by the web side; the
            // flag only narrows the date filter and never widens it.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            // Ordering by Id keeps the take/skip pages stable, so consecutive calls with skip 0,
            // 100, 200 and take 100 neither repeat nor miss rows while the data is unchanged.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) + "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Retorna quantidade de registros a serem sincronizados conforme intervalo de data de alteração
        /// </summary>
        /// <param name="dataAlteracaoRange">Intervalo de data de alteração dos registros</param>
        ///  <param name="apenasAlteracaoLocal">Caso true, realiza teste auxiliar dos registros que foram alterados na máquina local</param>
        /// <returns></returns>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            // The filters must match listRegistrosToSync exactly, or the count will not agree with
            // the number of rows that paging returns.
            SubclasseDAL db = new SubclasseDAL();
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
        /// Verifica se existem os códigos de subclasses a serem sincronizadas já existem na base local com ids diferentes das informadas - Caso true o sync será abortado
        /// </summary>
        /// <param name="listSubclasses">Lista de registros a serem sincronizados</param>
        /// <returns></returns>
        public static List<Subclasse> existListCodigoDuplicadoForWeb(List<Subclasse> listSubclasses)
        {
            // An empty list would leave the where clause empty, so it returns early and never runs
            // an unfiltered query.
            if (listSubclasses.isEmpty()) return new List<Subclasse>();

            SubclasseDAL db = new SubclasseDAL();
            int i = 0;
            foreach (Subclasse model in listSubclasses)
            {
                // Each record adds its own group of conditions, joined by OR; a row matches if it
                // clashes with any record.
                if (i.isGreaterThanZero()) db.where += " OR ";
                // The counter is incremented before use, so suffixes start at subclasse1; each
                // record gets unique parameter names, and a list of 3 produces subclasse1 to
                // subclasse3.
                i++;

                // A clash is a row with the same Codigo but a different Ide, so a record never
                // counts as a duplicate of itself.
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"subclasse{i}") + " AND\r\n" +
                            SqlFilter.equal(() => db.tbl.Codigo, null, $"subclasse{i}") + " AND\r\n" +
                            SqlFilter.notEqual(() => db.tbl.Status, null, $"subclasse{i}");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, $"subclasse{i}"), SqlDbType.UniqueIdentifier, model.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, $"subclasse{i}"), SqlDbType.Int, model.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, $"subclasse{i}"), SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()));
            }
            // Returns the clashing local rows; an empty result means no code clash was found.
            return db.list();
        }

        /// <summary>
        /// Monta uma lista resumida de todos os registros de subclasses existentes no sistema
        /// </summary>
        /// <param name="updateTable">Configurações para montar o retorno</param>
        /// <param name="take">Qtd Selecionada</param>
        /// <param name="skip">Regitros já selecionados que devem ser ignorados</param>
        /// <returns></returns>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            SubclasseDAL db = new SubclasseDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);

        }
    }
}

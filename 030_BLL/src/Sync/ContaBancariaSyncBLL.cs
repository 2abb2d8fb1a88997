/*
 * Selects ContaBancaria rows for sync paging and finds code clashes among accounts. Each method
 * builds a fresh ContaBancariaDAL, fills its where text and parameter list, then runs one query.
 * listRegistrosToSync and getCountRegistrosToSync apply the same change-date range and optional
 * SaveWeb filter, so a caller can take the count and then page through the same set.
 * getListValuesUpdateTable passes an input model's table, field and key names straight to the DAL.
 * existListCodigosDuplicadosForWeb joins one condition group per given account with OR.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace BLL.Sync
{
    internal class ContaBancariaSyncBLL
    {
        /// <summary>
        /// Pages through accounts changed within dataAlteracaoRange. Ordering by Id ascending gives
        /// take and skip a fixed order to page over.
        /// </summary>
        public static List<Entity.ContaBancaria> listRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            DAL.ContaBancariaDAL db = new DAL.ContaBancariaDAL();
            //where
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            // The start and end dates are bound under names that SqlFilter.get makes with the IN
            // and FN suffixes on DataAlteracao, the same column the between filter above uses. The
            // ?? "" above keeps where a string, so the later += appends work.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.DataAlteracao, "IN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
            };
            //DATAALTERACAO
            if (apenasAlteracaoLocal)
            {
                // Only when apenasAlteracaoLocal is set, this narrows the result to rows whose
                // SaveWeb bit is false; the next line binds that false as a Bit parameter.
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Counts with the same filters as listRegistrosToSync but with no order or paging. A
        /// filter change in one method needs the same change in the other, or the count will not
        /// match the pages.
        /// </summary>
        public static int getCountRegistrosToSync(Util.Collections.DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            DAL.ContaBancariaDAL db = new DAL.ContaBancariaDAL();
            //where
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.DataAlteracao, "IN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(()=> db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime,dataAlteracaoRange.EndDate),
            };
            //DATAALTERACAO
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SaveWeb);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            return db.count();
        }

        /// <summary>
        /// Reads values for a web table update, using the table, field and key names from
        /// updateTable and take and skip for paging. None of the date or SaveWeb filters apply
        /// here.
        /// </summary>
        public static List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip)
        {
            DAL.ContaBancariaDAL db = new DAL.ContaBancariaDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        public static List<Entity.ContaBancaria> existListCodigosDuplicadosForWeb(List<Entity.ContaBancaria> listContaBancaria)
        {
            // An empty input returns a new empty list without querying the database.
            if (listContaBancaria.isEmpty()) return new List<Entity.ContaBancaria>();
            var db = new DAL.ContaBancariaDAL();

            //PARAMETROS
            int cont = 0;
            foreach (var contaBancaria in listContaBancaria)
            {
                // cont starts at 0 and is raised before it is used, so OR goes only between groups
                // and the parameter suffixes start at 1.
                if (cont.isGreaterThanZero())
                {
                    db.where += " OR ";
                }
                cont++;
                // Each group matches a record that has the same Codigo, a different Ide and a
                // Status other than EXCLUIDO. AND binds tighter than OR in SQL, so the groups stay
                // separate. For two accounts the text becomes group1 OR group2, with six
                // parameters suffixed contaBancaria1 and contaBancaria2.
                db.where += DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Ide, null, $"contaBancaria{cont}") + @" AND
                                " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Codigo, null, $"contaBancaria{cont}") + @" AND
                                " + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status, null, $"contaBancaria{cont}") + "";
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide, null, $"contaBancaria{cont}"), System.Data.SqlDbType.UniqueIdentifier, contaBancaria.Ide));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Codigo, null, $"contaBancaria{cont}"), System.Data.SqlDbType.VarChar, contaBancaria.Codigo));
                // Status is compared with the integer value of EXCLUIDO, so deleted records never
                // count as duplicates.
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status, null, $"contaBancaria{cont}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()));
            }

            return db.list();
        }
    }
}

/*
 * Manages the stored SEFAZ web service endpoint records, each identified by a Guid Ide and
 * filtered by UF, city code, environment and service. save validates a record, stamps change
 * metadata unless the login is the sync bridge, and then inserts or updates depending on whether
 * the Ide already exists. saveTransaction wraps save in the shared DbHelper transaction. The get
 * overloads pick one endpoint ordered by descending Versao, and listAllBridge returns the records
 * changed within a date range.
 */
using DAL;
using System;
using System.Collections.Generic;
using static Entity.Movimento_NFe;
using System.Data.SqlClient;
using DALCore.Databases;
using Util.Extensions;
using Util.Exceptions;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using Entity;

namespace BLL
{
    public class NfeWebServiceBLL
    {

        /// <summary>
        /// Checks the required fields in order and throws ExceptionFP with the first missing one,
        /// so a record missing both UF and Servico reports only UF.
        /// </summary>
        public static void isValid(NFe_WebService obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.UF.isEmpty()) throw new ExceptionFP("Uf é obrigatório.");
            if (obj.Ambiente.isZero()) throw new ExceptionFP("Ambiente é obrigatório.");
            if (obj.Servico.isEmpty()) throw new ExceptionFP("Serviço é obrigatório.");
        }

        /// <summary>
        /// Looks up the Ide with a parameter of type uniqueidentifier; save uses the answer to
        /// choose between insert and update.
        /// </summary>
        public static bool valNotExists(NFe_WebService obj)
        {
            var db = new NfeWebServiceDAL();
            // The `?? ""` gives an empty filter if the helper returns null, so the DAL never
            // receives a null where clause.
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
                {
                     SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                };

            return db.notExists();
        }

        public static void save(NFe_WebService obj)
        {
            // A Guid is generated before isValid runs, so a new record with an empty Ide passes
            // the Ide check and then goes down the insert path.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // Records coming through the sync bridge keep the Data_Alteracao and SaveWeb values
            // they arrived with; any other save marks the record as changed now and not yet sent
            // to the web.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            NfeWebServiceDAL db = new NfeWebServiceDAL();

            // The existence check runs as a separate query before the write, so insert versus
            // update depends only on whether this Ide is already stored.
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Runs save inside the shared DbHelper transaction; on any exception it rolls back and
        /// rethrows with `throw;`, which keeps the original exception and stack trace for the
        /// caller.
        /// </summary>
        public static void saveTransaction(NFe_WebService obj)
        {
            try
            {

                DbHelper.instance.BeginTransaction();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }



        /// <summary>
        /// Matches UF, Ambiente and Servico, the last compared as the enum member's name text from
        /// ToString(). Rows are sorted by Versao descending so the newest version comes first for
        /// getOrderBy.
        /// </summary>
        public static NFe_WebService get(string uf, int ambiente, NFe_WebService.Servico_ID servico)
        {
            var db = new NfeWebServiceDAL();
            db.where = SqlFilter.equal(() => db.tbl.UF) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Ambiente) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Servico);
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.UF), System.Data.SqlDbType.VarChar, uf),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ambiente), System.Data.SqlDbType.Int, ambiente),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Servico), System.Data.SqlDbType.VarChar, servico.ToString()),
                };
            db.orderby = SqlOrderBy.descending(() => db.tbl.Versao) ?? "";

            return db.getOrderBy();
        }

        /// <summary>
        /// Works like the three-filter overload but also requires CodCidade to match, for services
        /// that are registered per city.
        /// </summary>
        public static NFe_WebService get(string uf, int codCidade, int ambiente, NFe_WebService.Servico_ID servico)
        {
            var db = new NfeWebServiceDAL();
            db.where = SqlFilter.equal(() => db.tbl.UF) + @" AND
                          " + SqlFilter.equal(() => db.tbl.CodCidade) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Ambiente) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Servico);
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.UF), System.Data.SqlDbType.VarChar, uf),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodCidade), System.Data.SqlDbType.Int, codCidade),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ambiente), System.Data.SqlDbType.Int, ambiente),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Servico), System.Data.SqlDbType.VarChar, servico.ToString()),
                };
            db.orderby = SqlOrderBy.descending(() => db.tbl.Versao) ?? "";

            return db.getOrderBy();
        }

        public static List<NFe_WebService> listAllBridge(DateRangeVr dateRange)
        {
            var db = new NfeWebServiceDAL();
            // The two bounds use the suffixes "IN" and "FN" so that both Data_Alteracao parameters
            // can coexist in one query under distinct names.
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") + ")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, dateRange.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, dateRange.EndDate),
                };

            return db.list();
        }

        /// <summary>
        /// Chooses the national event-reception endpoint: production when ambiente equals
        /// AMBIENTE.PRODUCAO, and the non-production host for any other value.
        /// </summary>
        public static string getDefaultRecepcaoEventoNacional(int ambiente)
        {
            return ambiente.Equals((int)AMBIENTE.PRODUCAO) ? "https://www.nfe.fazenda.gov.br/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx" : "https://hom1.nfe.fazenda.gov.br/NFeRecepcaoEvento4/NFeRecepcaoEvento4.asmx";
        }

        public static List<NFe_WebService> listNFeWebServiceByIdes(List<Guid> listIdesNFeWebService)
        {
            // An empty list returns a new empty result without touching the database, so no IN
            // filter is built from zero Guids.
            if (listIdesNFeWebService.isEmpty()) return new List<NFe_WebService>();

            var db = new NfeWebServiceDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIdesNFeWebService) ?? "";

            return db.list();
        }

    }

}

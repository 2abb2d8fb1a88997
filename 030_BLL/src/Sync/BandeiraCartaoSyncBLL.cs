using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;
using Util.Extensions;
using ApiGalnoVia.Model;
using Util.CustomClasses; 

namespace BLL.Sync
{
    /// <summary>
    /// Sync helpers for card brand records. Every method builds its own DAL instance, so filters
    /// and parameters never carry over between calls.
    /// </summary>
    class BandeiraCartaoSyncBLL
    {
        #region LISTAR REGISTROS COM TODOS OS CAMPOS

        /// <summary>
        /// Returns one page of records whose DataAlteracao falls between the range start and end.
        /// When apenasAlteracaoLocal is set, only records with SaveWeb false are included.
        /// </summary>
        public static List<BandeiraCartao> listRegistrosToSync(
                DateRangeVr dataAlteracaoRange,
                int take,
                int skip,
                bool apenasAlteracaoLocal = false
            )
        {
            //Instanciar classe de acesso ao db
            var db = new BandeiraCartaoDAL();

            #region Where
            // The "IN" and "FN" suffixes here must match the suffixes used in the parameter names
            // below, or the placeholders will not bind.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") + ")";

            //Parametros do where
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            // This narrows the result to records not yet flagged as saved on the web, with SaveWeb
            // bound as a false bit.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);

                //Parametros do where
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            #endregion

            //Ordenar lista
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";

            //Atribuir campos e valores da paginação
            db.take = take;
            // Paging runs over the Codigo ordering, so each page depends on that sort order
            // staying the same between calls.
            db.skip = skip;

            //Consultar registros
            List<BandeiraCartao> data = db.listOrderByPagination();

            return data;
        } 

        #endregion

        #region Count

        /// <summary>
        /// Método responsável por retornar o COUNT de registros de acordo com filtros
        /// </summary>
        public static int getCounRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            //Instanciar classe de acesso ao db
            var db = new BandeiraCartaoDAL();

            #region Where
            // Applies the same date and SaveWeb filters as listRegistrosToSync, so the count
            // describes that set of records.
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";

            //Parametros do where
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);

                //Parametros do where
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            #endregion

            #region Query
            return db.count();
            #endregion
        }
        #endregion

        #region Validações

        /// <summary>
        /// Método responsável por verificar se existe no banco de dados codigo
        /// duplicado com ide diferente do enviado e retornar um bool
        /// </summary>
        /// <param name="listBandeiraCartao"></param>
        /// <returns></returns>
        public static bool existListCodigoDuplicadoForWeb(List<BandeiraCartao> listBandeiraCartao)
        {
            // An empty list returns false without running any query.
            if (listBandeiraCartao.isEmpty())
                return false;

            // Instanciar DAL
            var db = new BandeiraCartaoDAL();

            //Contador para indices diferentes na lista
            int count = 0;

            // Each item adds one clause, joined by OR. For two items the text is "Ide<>..classe1
            // AND Codigo=..classe1 OR Ide<>..classe2 AND Codigo=..classe2". SQL evaluates AND
            // before OR, so each Ide/Codigo pair stays together.
            foreach (var bandeiraCartao in listBandeiraCartao)
            {
                // The OR goes before every clause except the first.
                if (count.isGreaterThanZero())
                {
                    db.where += " OR ";
                }
                // The counter is incremented before use, so suffixes start at 1 and each item gets
                // its own parameter names.
                count++;
                //Where com o codigo e com o ide diferente
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"classe{count}") + " AND\r\n                               " +
                               SqlFilter.equal(() => db.tbl.Codigo, null, $"classe{count}");

                //Parametros
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"classe{count}"), System.Data.SqlDbType.UniqueIdentifier, bandeiraCartao.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"classe{count}"), System.Data.SqlDbType.Int, bandeiraCartao.Codigo));
            }

            // This is true when any stored record has the same Codigo as some item but a different
            // Ide.
            return db.exists();
        }

        /// <summary>
        /// Verifica se existe no db codigos duplicados/nao sincronizados/diferente do ide
        /// </summary>
        /// <param name="listBandeiraCartao"></param>
        /// <returns></returns>
        public static List<BandeiraCartao> existsListCodigoDuplicadoForWeb(List<BandeiraCartao> listBandeiraCartao)
        {
            if (listBandeiraCartao.isEmpty())
                return new List<BandeiraCartao>();

            // Instanciar DAL
            var db = new BandeiraCartaoDAL();

            //Contador para indices diferentes na lista
            int count = 0;

            // This is the same clause pattern as above. It also excludes rows whose Status equals
            // Apagado (deleted), and it returns those rows instead of a bool.
            foreach (var bandeiraCartao in listBandeiraCartao)
            {
                if (count.isGreaterThanZero())
                {
                    db.where += " OR ";
                }
                count++;
                //Where com o codigo e com o ide diferente
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"bandeiraCartao{count}") + " AND\r\n                               " +
                               SqlFilter.equal(() => db.tbl.Codigo, null, $"bandeiraCartao{count}") + " AND\r\n                               " +
                               SqlFilter.notEqual(() => db.tbl.Status, null, $"bandeiraCartao{count}");

                //Parametros
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"bandeiraCartao{count}"), System.Data.SqlDbType.UniqueIdentifier, bandeiraCartao.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"bandeiraCartao{count}"), System.Data.SqlDbType.Int, bandeiraCartao.Codigo));
                // The Status enum is bound as an int.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"bandeiraCartao{count}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            }

            return db.list();
        }
        #endregion

        #region UpdateTable

        /// <summary>
        /// Metodo responsavel por recuperar o valor de um campo que pode nao estar disponivel no processo r
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new BandeiraCartaoDAL();

            // Reads the values of the given local table, field and key, one page at a time.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
        #endregion
    }
}

using ApiGalnoVia.Model;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.Sync
{
    /// <summary>
    /// Sync helpers for card installment records. Every method builds its own DAL instance.
    /// </summary>
    class AdministradoraCartaoParcelaSyncBLL
    {
        #region LISTAR REGISTROS COM TODOS OS CAMPOS

        /// <summary>
        /// Método responsável por listar registros
        /// </summary>
        public static List<AdministradoraCartaoParcela> listRegistrosToSync(DateRangeVr dataAlteracaoRange,
                                                           int take,
                                                           int skip,
                                                           bool apenasAlteracaoLocal = false)
        {
            //Instanciar classe de acesso ao db
            var db = new AdministradoraCartaoParcelaDAL();

            #region Where
            // The date range parameters below use the "IN" and "FN" suffixes. The filter text has
            // to produce matching placeholder names.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";

            //Parametros do where
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, dataAlteracaoRange.EndDate)
            };
            // When set, only records with SaveWeb false are listed.
            if (apenasAlteracaoLocal)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.SaveWeb);

                //Parametros do where
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }
            #endregion
            
            //Ordenar lista
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.DataAlteracao) ?? "") + ", " + (SqlOrderBy.ascending(() => db.tbl.Ide) ?? "");
                
            //Atribuir campos e valores da paginação
            db.take = take;
            // Pages are taken in DataAlteracao order, then Ide for rows that share a DataAlteracao
            // value.
            db.skip = skip;

            //Consultar registros
            return db.listOrderByPagination();
        }
        #endregion

        #region Count

        /// <summary>
        /// Método responsável por buscar o número de registros a serem processados
        /// </summary>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange,
                                                   bool apenasAlteracaoLocal = false)
        {
            //Instanciar classe de acesso ao db
            var db = new AdministradoraCartaoParcelaDAL();

            #region Where
            // Uses the same date and SaveWeb filters as listRegistrosToSync, so the count covers
            // that same record set.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";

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

        #region UpdateTable

        /// <summary>
        /// Metodo responsavel por recuperar o valor de um campo que pode nao estar disponivel no processo r
        /// </summary>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            //Instanciar classe de acesso ao db
            var db = new AdministradoraCartaoDAL();

            // Reads the values of the given local table, field and key, one page at a time.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }
        #endregion


        /// <summary>
        /// Verifica se existe no db parcelas duplicadas/nao sincronizados/diferente do ide
        /// </summary>
        /// <param name="listParcelas"></param>
        /// <returns></returns>
        public static List<AdministradoraCartaoParcela> existsListParcelasDuplicadas(List<AdministradoraCartaoParcela> listParcelas)
        {
            // An empty list returns an empty list without any query.
            if (listParcelas.isEmpty())
                return new List<AdministradoraCartaoParcela>();

            // Instanciar DAL
            var db = new AdministradoraCartaoParcelaDAL();

            //Contador para indices diferentes na lista
            int count = 0;

            // Each installment adds one clause, joined by OR. A stored row matches when it has a
            // different Ide but the same card administrator, branch, ParcelaDe and ParcelaAte, and
            // is not deleted (Apagado). SQL evaluates AND before OR, so each item's conditions stay
            // grouped.
            foreach (var parcela in listParcelas)
            {
                if (count.isGreaterThanZero())
                {
                    db.where += " OR ";
                }
                // The counter starts the suffixes at 1, giving names like admCartaoParcela1 and
                // admCartaoParcela2, so the parameter names never collide across items.
                count++;
                //Where com o codigo e com o ide diferente
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"admCartaoParcela{count}") + " AND\r\n                               " +
                               SqlFilter.equal(() => db.tbl.AdministradoraCartao__Ide, null, $"admCartaoParcela{count}") + " AND \r\n                               " +
                               SqlFilter.equal(() => db.tbl.Filial__Codigo, null, $"admCartaoParcela{count}") + " AND \r\n                               " +
                               SqlFilter.equal(() => db.tbl.ParcelaDe, null, $"admCartaoParcela{count}") + " AND \r\n                               " +
                               SqlFilter.equal(() => db.tbl.ParcelaAte, null, $"admCartaoParcela{count}") + " AND\r\n                               " +
                               SqlFilter.notEqual(() => db.tbl.Status, null, $"admCartaoParcela{count}");

                //Parametros
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"admCartaoParcela{count}"), System.Data.SqlDbType.UniqueIdentifier, parcela.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdministradoraCartao__Ide, null, $"admCartaoParcela{count}"), System.Data.SqlDbType.UniqueIdentifier, parcela.AdministradoraCartao__Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo, null, $"admCartaoParcela{count}"), System.Data.SqlDbType.Int, parcela.Filial__Codigo));
                // ParcelaDe and ParcelaAte are compared for equality with the range bounds. For an
                // item with the range 1 to 3, only a stored 1 to 3 matches, not 2 to 4.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ParcelaDe, null, $"admCartaoParcela{count}"), System.Data.SqlDbType.Int, parcela.ParcelaRange.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ParcelaAte, null, $"admCartaoParcela{count}"), System.Data.SqlDbType.Int, parcela.ParcelaRange.EndInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"admCartaoParcela{count}"), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            }

            // Returns every conflicting stored row. The list is empty when none match.
            return db.list();
        }
    }
}

using TabelaPrecoEnumerators = Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;
using Entity;
using Entity.Enumerators.EstoqueEnumerators;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using DAL;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.Sync
{
    /// <summary>
    /// Classe de negócio de sincronização para tabelas de preço
    /// </summary>
    class TabelaPrecoSyncBLL
    {
        /// <summary>
        /// Retorna lista de registros a serem sincronizados conforme intervalo de data de alteração
        /// </summary>
        /// <param name="dataAlteracaoRange">Intervalo de data de alteração dos registros</param>
        /// <param name="take">Quantidade de registros selecionados</param>
        /// <param name="skip">Caso exista, quantidade a ser ignorada</param>
        /// <param name="apenasAlteracaoLocal">Caso true, realiza teste auxiliar dos registros que foram alterados na máquina local</param>
        /// <param name="incluirCalculados">Caso false serão filtrados apenas os registros que sua propriedade "ModoTabela" for diferente de Calculada</param>
        /// <returns></returns>
        public static List<TabelaPreco> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false, bool incluirCalculados = true)
        {
            // Same date and SaveWeb filtering as the other sync classes, plus the optional
            // ModoTabela filter below.
            TabelaPrecoDAL db = new TabelaPrecoDAL();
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

            // With incluirCalculados false, tables whose ModoTabela is Calculado are left out; the
            // default of true applies no filter on ModoTabela.
            if (!incluirCalculados)
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.ModoTabela);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ModoTabela), SqlDbType.Int, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Calculado.toInt()));
            }

            // The Id order gives stable pages across successive take/skip calls.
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
        /// <param name="incluirCalculados">Caso false serão filtrados apenas os registros que sua propriedade "ModoTabela" for diferente de Calculada</param>
        /// <returns></returns>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false, bool incluirCalculados = true)
        {
            // The filters must stay identical to listRegistrosToSync, including the ModoTabela
            // rule, so the count matches the paged total.
            TabelaPrecoDAL db = new TabelaPrecoDAL();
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

            if (!incluirCalculados)
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.ModoTabela);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ModoTabela), SqlDbType.Int, TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Calculado.toInt()));
            }

            return db.count();
        }

        /// <summary>
        /// Monta uma lista resumida de todos os registros de tabela de preço existentes no sistema
        /// </summary>
        /// <param name="updateTable">Configurações para montar o retorno</param>
        /// <param name="take">Qtd Selecionada</param>
        /// <param name="skip">Regitros já selecionados que devem ser ignorados</param>
        /// <returns></returns>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            // Table, field and key names come from the input model and go straight to the DAL;
            // this class does no checking of them.
            TabelaPrecoDAL db = new TabelaPrecoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        /// <summary>
        /// Verifica se existem os códigos de tabelas de preço a serem sincronizadas já existem na base local com ids diferentes das informadas - Caso true o sync será abortado
        /// </summary>
        /// <param name="listTabelaPreco">Lista tabelas de preço a serem sincronizados</param>
        /// <returns></returns>
        public static List<TabelaPreco> existsListCodigoDuplicadoForWeb(List<TabelaPreco> listTabelaPreco)
        {
            // Returning early avoids running a query with an empty where clause, which would match
            // every row.
            if (listTabelaPreco.isEmpty()) return new List<TabelaPreco>();

            TabelaPrecoDAL db = new TabelaPrecoDAL();
            int i = 0;
            foreach (TabelaPreco model in listTabelaPreco)
            {
                // Record groups are joined by OR; the "tabelaPreco{i}" suffix keeps each record's
                // parameters distinct.
                if (i.isGreaterThanZero()) db.where += " OR ";
                i++;

                // Price tables clash by Nome, not by a code: a row with the same name but a
                // different Ide counts as a duplicate.
                db.where += SqlFilter.notEqual(() => db.tbl.Ide, null, $"tabelaPreco{i}") + " AND \r\n" +
                            SqlFilter.equal(() => db.tbl.Nome, null, $"tabelaPreco{i}") + " AND\r\n" +
                            SqlFilter.notEqual(() => db.tbl.Status, null, $"tabelaPreco{i}");

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, $"tabelaPreco{i}"), SqlDbType.UniqueIdentifier, model.Ide));
                // Nome is bound as VarChar, so the comparison follows the column's collation,
                // which decides whether case counts.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome, $"tabelaPreco{i}"), SqlDbType.VarChar, model.Nome));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, $"tabelaPreco{i}"), SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()));
            }
            // Any row returned is a name clash with a record being synced.
            return db.list();
        }
    }
}

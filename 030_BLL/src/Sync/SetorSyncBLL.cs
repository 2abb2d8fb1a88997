namespace BLL.Sync
{
    using System.Collections.Generic;

    using ApiGalnoVia.Model;

    using DAL;

    using Entity;

    using Util.CustomClasses;

    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;

    using System.Data;
    using System.Data.SqlClient;

    using Util.Collections;
    using Util.Extensions;

    using Newtonsoft.Json;
    using System;

    using System.Net.Http;

    using Newtonsoft.Json.Linq;

    using Util.Enumerators;

    /// <summary>
    /// Same pattern as the supplier sync, applied to SetorDAL. Duplicates here are judged by Codigo
    /// alone.
    /// </summary>
    internal class SetorSyncBLL
    {
        /// <summary>
        /// Listagem dos registros para enviar/fazer o sync
        /// </summary>
        /// <param name="dataAlteracaoRange"></param>
        /// <param name="take"></param>
        /// <param name="skip"></param>
        /// <param name="apenasAlteracaoLocal">Apenas retorna os registros que foram alterados localmente, ou seja, que possivelmente foi deletado e ainda não foi enviado ao Web</param>
        public static List<Setor> listRegistrosToSync(DateRangeVr dataAlteracaoRange, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            /* Estou utilizando a variavel db.tbl para preencher o @where. Ela contem as caracteristicas do campo no banco de dados local.
             * Exemplo: qual o tipo do campo? Qual o tamanho? Campo pode ser null?
             * Isso é possivel porque no método SqlFilter.between() o gerenciador interceptador estara preenchendo as caracteristicas do campo na variavel db.tbl, sendo assim possivel obter estas informações abaixo.*/
            var db = new SetorDAL();
            // Unlike the count method, the between filter here is wrapped in parentheses, and it
            // is not null-coalesced. A null filter leaves "()" in the clause.
            db.where = "(" + SqlFilter.between(() => db.tbl.Data_Alteracao) + ")";



            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // Apenas registros que foram alterados por esse banco local para enviar ao web
            if (apenasAlteracaoLocal)
            {
                // Keeps only rows with SaveWeb false. The parameter name must match the one
                // SqlFilter.equal emits.
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            /* A ordenação precisa ser por algum campo que constante a data de alteração do registro para sempre sair ordenado,
             * porque é por meio desta ordenação que a paginação sera efetuado*/
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "";
            // Paging is ordered by Codigo rather than by the change date. take and skip stay
            // stable only while Codigo is unique and the set does not change between pages.
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Retorna a quantidade de registros para enviar/fazer o sync
        /// </summary>
        /// <param name="dataAlteracaoRange"></param>
        /// <param name="apenasAlteracaoLocal">Apenas retorna os registros que foram alterados localmente, ou seja, que possivelmente foi deletado e ainda não foi enviado ao Web</param>
        public static int getCountRegistrosToSync(DateRangeVr dataAlteracaoRange, bool apenasAlteracaoLocal = false)
        {
            var db = new SetorDAL();
            // Must filter the same rows as listRegistrosToSync so the total agrees with the pages
            // listed.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, dataAlteracaoRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, dataAlteracaoRange.EndDate),
            };

            // Apenas registros que foram alterados por esse banco local para enviar ao web
            if (apenasAlteracaoLocal)
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            return db.count();
        }
        /// <summary>
        /// Verifica todos os campos em p codigo possiveis de terem registros duplicados no web dos que nao persistiram por esse data sync nao mandar os que nao alterou a data e campos
        /// </summary>
        /// <param name="listSetor"></param>
        public static List<Setor> existListCodigoDuplicadoForWeb(List<Entity.Setor> listSetor)
        {
            // An empty input returns an empty list without querying. Otherwise an empty where
            // would select every row.
            if (listSetor.isEmpty())
                return new List<Setor>();

            var db = new SetorDAL();

            var indexWhere = 0;
            foreach (var it in listSetor)
            {
                // Adds OR between per-record groups. The first group gets no leading OR.
                if (indexWhere.isGreaterThanZero())
                    db.where += " OR ";

                // The suffix starts at 1, so parameters are named setor1, setor2 and so on, one
                // set per record.
                indexWhere++;

                // Matches rows with the same Codigo but a different Ide that are not marked
                // Excluido.
                db.where += $"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"setor{indexWhere}")} AND\r\n" +
                           $"{SqlFilter.equal(() => db.tbl.Codigo, null, $"setor{indexWhere}")} AND\r\n" +
                           $"{SqlFilter.notEqual(() => db.tbl.Status, null, $"setor{indexWhere}")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"setor{indexWhere}"), SqlDbType.UniqueIdentifier, it.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, null, $"setor{indexWhere}"), SqlDbType.Int, it.Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"setor{indexWhere}"), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            }

            return db.list();
        }
        /// <summary>
        /// Retorna os valores genéricos da tabela informada para a atualização dos dados no Web
        /// </summary>
        /// <param name="updateTable"></param>
        /// <param name="take"></param>
        /// <param name="skip"></param>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new SetorDAL();

            // Forwards the caller's table, field and key names with take and skip.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

    }
}

namespace BLL.Sync
{
    using System.Collections.Generic;

    using ApiGalnoVia.Model;

    using DAL;

    using Entity;

    using Util.CustomClasses;
    using Util.Extensions;

    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;

    using System.Data;
    using System.Data.SqlClient;

    using Util.Collections;

    using Newtonsoft.Json;
    using System;

    using System.Net.Http;

    using Newtonsoft.Json.Linq;

    using Util.Enumerators;

    /// <summary>
    /// Static helpers that build filtered, parameterised queries over Produto_FornecedoresDAL for
    /// the sync with the web. Each call creates its own DAL instance, so no where clause or
    /// parameters carry over between calls.
    /// </summary>
    internal class ProdutoFornecedoresSyncBLL
    {
        /// <summary>
        /// Listagem dos registros para enviar/fazer o sync
        /// </summary>
        /// <param name="periodo"></param>
        /// <param name="take"></param>
        /// <param name="skip"></param>
        /// <param name="apenasAlteracaoLocal">Apenas retorna os registros que foram alterados localmente, ou seja, que possivelmente foi deletado e ainda não foi enviado ao Web</param>
        public static List<Produto_Fornecedores> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false)
        {
            /* Estou utilizando a variavel db.tbl para preencher o @where. Ela contem as caracteristicas do campo no banco de dados local.
            * Exemplo: qual o tipo do campo? Qual o tamanho? Campo pode ser null?
            * Isso é possivel porque no método SqlFilter.between() o gerenciador interceptador estara preenchendo as caracteristicas do campo na variavel db.tbl, sendo assim possivel obter estas informações abaixo.*/
            var db = new Produto_FornecedoresDAL();
            // The between filter and the two parameters below use the "IN" and "FN" suffixes of
            // the same field, so the parameter names must keep matching the ones the filter emits.
            // A null filter becomes an empty string so the AND appended below still concatenates.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";

            // StartDate and EndDate are passed as DateTime, so both ends of the range come from
            // the caller's DateRangeVr.
            db.param = new List<SqlParameter>
           {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, periodo.EndDate),
           };

            // Apenas registros que foram alterados por esse banco local para enviar ao web
            if (apenasAlteracaoLocal)
            {
                // Narrows to rows with SaveWeb false. The Bit parameter added next must use the
                // same name that SqlFilter.equal puts in the clause.
                db.where += $" AND {SqlFilter.equal(() => db.tbl.SaveWeb)}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false));
            }

            /* A ordenação precisa ser por algum campo que constante a data de alteração do registro para sempre sair ordenado,
             * porque é por meio desta ordenação que a paginação sera efetuado*/
            db.orderby = (SqlOrderBy.ascending(() => db.tbl.Data_Alteracao) ?? "") + ", " + (SqlOrderBy.ascending(() => db.tbl.Ide) ?? "");
            // take and skip only page reliably because the order is fixed by Data_Alteracao, with
            // Ide as tie-breaker for rows with equal timestamps.
            db.take = take;
            db.skip = skip;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Retorna a quantidade de registros para enviar/fazer o sync
        /// </summary>
        /// <param name="periodo"></param>
        /// <param name="apenasAlteracaoLocal">Apenas retorna os registros que foram alterados localmente, ou seja, que possivelmente foi deletado e ainda não foi enviado ao Web</param>
        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false)
        {
            // Uses the same filter as listRegistrosToSync, so the count matches the number of rows
            // paging can return. Keep the two filters in step when changing either one.
            var db = new Produto_FornecedoresDAL();
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao) ?? "";

            db.param = new List<SqlParameter>
           {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), SqlDbType.DateTime, periodo.EndDate),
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
        /// Retorna os valores genéricos da tabela informada para a atualização dos dados no Web
        /// </summary>
        /// <param name="updateTable"></param>
        /// <param name="take"></param>
        /// <param name="skip"></param>
        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(UpdateTableWebInputModel updateTable, int take, int skip)
        {
            var db = new Produto_FornecedoresDAL();

            // Table, field and key names come from the input model and are passed on unchanged,
            // together with take and skip.
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal, updateTable.FieldLocal, updateTable.PkLocal, take, skip);
        }

        /// <summary>
        ///  Verifica os registro com o campos Ide e Codigo_Fornecedor duplicados so no web que nao persistiram por este data sync ser com apenas alteracao do timestamp
        /// </summary>
        /// <param name="listProdutoFornecedores"></param>
        public static List<Produto_Fornecedores> listProdutoFornecedoresForWeb(List<Entity.Produto_Fornecedores> listProdutoFornecedores)
        {
            //   VAI SER VERIFICADO PELOS CAMPOS IDE E CODIGO_FORNECEDOR NA VERIFICACAO DE DUPLICIDADE VIA WEB, MAS PODE OCORRER DE TER UM ID => 0npk4ipy e CODIGO_FORNECEDOR => 85g7M7BNY e TB ESTAR FORA DA DATA ALTERACAO.
            //       ai qdo faz o sync nao pega esse registro e qdo tenta enviar um registro igual ele da erro de duplicidade.

            if (listProdutoFornecedores.isEmpty())
                return new List<Produto_Fornecedores>();

            // Builds one OR group per input record. For example, two records give (group1) OR
            // (group2), and each group gets its own five parameters with suffix 1 and 2.
            var db = new Produto_FornecedoresDAL();

            var indexWhere = 0;
            foreach (var it in listProdutoFornecedores)
            {
                // The OR goes before every group except the first, so the clause never starts or
                // ends with OR.
                if (indexWhere.isGreaterThanZero())
                    db.where += " OR ";

                // The index is incremented before use, so suffixes start at 1. Each record's
                // parameter names stay unique and do not collide in the shared param list.
                indexWhere++;

                // Finds other rows (different Ide) with the same product, supplier code and
                // Cli_For, excluding rows whose Status is Excluido. These are the local rows that
                // the web would reject as duplicates.
                db.where += $"{SqlFilter.notEqual(() => db.tbl.Ide, null, $"produtoFornecedores{indexWhere}")} AND\r\n" +
                            $"{SqlFilter.equal(() => db.tbl.Produto__Ide, null, $"produtoFornecedores{indexWhere}")} AND\r\n" +
                            $"{SqlFilter.equal(() => db.tbl.Codigo_Fornecedor, null, $"produtoFornecedores{indexWhere}")} AND\r\n" +
                            $"{SqlFilter.equal(() => db.tbl.Cli_For__Ide, null, $"produtoFornecedores{indexWhere}")} AND\r\n" +
                            $"{SqlFilter.notEqual(() => db.tbl.Status, null, $"produtoFornecedores{indexWhere}")}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, null, $"produtoFornecedores{indexWhere}"), SqlDbType.UniqueIdentifier, it.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, null, $"produtoFornecedores{indexWhere}"), SqlDbType.UniqueIdentifier, it.Produto__Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Fornecedor, null, $"produtoFornecedores{indexWhere}"), SqlDbType.VarChar, it.Codigo_Fornecedor));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide, null, $"produtoFornecedores{indexWhere}"), SqlDbType.UniqueIdentifier, it.Cli_For__Ide));
                // Status is compared against the Excluido value, not against the record's own
                // status, so deleted rows never count as clashes.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, $"produtoFornecedores{indexWhere}"), SqlDbType.Int, Util.Enumerators.Registro.Status.Excluido.toInt()));
            }

            // No date range is applied here, so matches can fall outside the sync period.
            return db.list();
        }
    }
}

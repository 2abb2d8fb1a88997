/*
 * Pushes local product prices to the Mercos API and records the ids it returns. upProdutoPreco
 * runs a pass by calling syncProdutoPrecoMercos, which loads the qualifying rows through
 * listProdutoForPrecoMercos and hands each to saveProdutoPrecoMercos. That method inserts or
 * updates the price remotely and retries when it gets the 502 message. After an insert, the Mercos
 * id is written back locally, so the next pass updates the row instead of inserting it. Progress,
 * step count and log text live in static fields of MercosBLL, and changeToLocal is called on the
 * connection whatever the outcome.
 */
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Mercos
{
    public class ProdutoPrecoMercosBLL
    {
        /// <summary>
        /// Any exception is caught here and appended to both logHistory and errorHistory rather
        /// than rethrown. A failing price therefore ends the whole loop without reaching the
        /// caller, and step is only incremented when every price succeeded.
        /// </summary>
        public static void upProdutoPreco(BackgroundWorker workerMercos)
        {
            try
            {

                syncProdutoPrecoMercos();

                MercosBLL.step++;
                MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela PRODUTO PRECO sincronizada com sucesso!{Environment.NewLine}";

            }
            catch (Exception ex)
            {

                MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha em um produto preco - {ex.getExceptionMessage()} {Environment.NewLine}";
                MercosBLL.errorHistory += $"Erro: Falha em um produto preco - " +
                    $"{ex.getExceptionMessage()} " +
                    $"{Environment.NewLine}";

            }
            finally
            {
                // Runs in finally, so the progress report is sent whether the pass succeeded or
                // failed.
                MercosBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Returns the prices of the given products whose price table is not a cost table, with
        /// that table's fields loaded. An empty id list returns an empty list without querying.
        /// </summary>
        public static List<ProdutoPreco> listProdutoPrecoByProdutos(List<Guid> ides)
        {
            var ProdutoPrecoES = new List<ProdutoPreco>();

            if (ides.Any())
            {
                var db = new ProdutoPrecoDAL();
                db.select = db.tbl.allFields() + @",
                               " + db.tbl.TabelaPrecoDR.allFields();

                // An INNER join, so prices with no matching price table are left out.
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.TabelaPrecoDR.TABLE_ALIAS,
                    () => db.tbl.TabelaPreco__Ide,
                    () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS) ?? "";

                db.where = $"({SqlFilter.inForGuid(() => db.tbl.Produto__Ide, ides)}) AND " +
                           $"({SqlFilter.equal(() => db.tbl.TabelaPrecoDR.Custo)})";

                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(()=> db.tbl.TabelaPrecoDR.Custo), System.Data.SqlDbType.Bit, false)
                };

                ProdutoPrecoES = db.listJoin();
            }
            return ProdutoPrecoES;
        }

        /// <summary>
        /// Selects the prices to send to Mercos, loading only the price table and product fields
        /// that the insert and update requests need.
        /// </summary>
        public static List<ProdutoPreco> listProdutoForPrecoMercos()
        {
            var db = new ProdutoPrecoDAL();
            // ProdutoDR is assigned before the select, join and filters are built, because all
            // three read its fields and alias.
            db.tbl.ProdutoDR = new ProdutoDR();
            db.select = db.tbl.allFields() + @",
                           " + SqlField.get(() => db.tbl.TabelaPrecoDR.Ide) + @",
                           " + SqlField.get(() => db.tbl.TabelaPrecoDR.IdMercos) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.Tipo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoDR.IdMercos);

            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TabelaPrecoDR.TABLE_ALIAS,
                () => db.tbl.TabelaPreco__Ide, () => db.tbl.TabelaPrecoDR.Ide, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS,
                         () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, "");

            // A row qualifies if it changed inside DateRangeToSync or was never sent (its IdMercos
            // is 0). Its product must not be a service, must have SincronizaWeb set, must already
            // have a Mercos id and must not be deleted. Its price table must have a Mercos id, be
            // active and not be a cost table. Because of the product id condition, products need
            // to reach Mercos before their prices can.
            db.where = $"({SqlFilter.between(() => db.tbl.DataAlteracao)} OR {SqlFilter.equal(() => db.tbl.IdMercos)}) AND " +
                $"{SqlFilter.notEqual(() => db.tbl.ProdutoDR.Tipo)} AND " +
                $"{SqlFilter.equal(() => db.tbl.ProdutoDR.SincronizaWeb)} AND " +
                $"{SqlFilter.notEqual(() => db.tbl.ProdutoDR.IdMercos)} AND " +
                $"{SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status)} AND " +
                $"{SqlFilter.notEqual(() => db.tbl.TabelaPrecoDR.IdMercos)} AND " +
                $"{SqlFilter.equal(() => db.tbl.TabelaPrecoDR.Inativo)} AND " +
                $"{SqlFilter.equal(() => db.tbl.TabelaPrecoDR.Custo)}";

            // The parameters must match the filters above by name. The "IN" and "FN" suffixes give
            // the start and end bounds of the between filter on DataAlteracao.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao, "IN"),  System.Data.SqlDbType.DateTime,  MercosBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao, "FN"),  System.Data.SqlDbType.DateTime,  MercosBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.IdMercos), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.Tipo), System.Data.SqlDbType.VarChar, Produto.TIPO.SERVICO.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.SincronizaWeb), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.IdMercos), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.TabelaPrecoDR.IdMercos), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.TabelaPrecoDR.Inativo), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.TabelaPrecoDR.Custo), System.Data.SqlDbType.Bit, false),
            };

            return db.listForMercos();
        }

            public static void syncProdutoPrecoMercos()
        {
            // A null result is treated as an empty list. The first exception thrown by a save
            // leaves the loop, so the remaining prices wait for the next pass.
            var ProdutoPrecoES = listProdutoForPrecoMercos() ?? new List<ProdutoPreco>();
            foreach (var ProdutoPrecoE in ProdutoPrecoES)
            {
                saveProdutoPrecoMercos(ProdutoPrecoE);
            }
        }

        /// <summary>
        /// A zero IdMercos means the price has not been sent yet, so it is inserted; otherwise it
        /// is updated. Only an exact match on the 502 message triggers a retry, after a 60-second
        /// wait. Trace: tentativa goes 1, 2 … 11. The call with 11 fails the check 11 &lt;= 10, so
        /// at most 11 attempts are made before the error is thrown. Any other error is rethrown
        /// with the price and product ids attached.
        /// </summary>
        public static void saveProdutoPrecoMercos(ProdutoPreco produtoPreco, int tentativa = 1)
        {
            try
            {
                if (produtoPreco.IdMercos.isZero())
                    insertProdutoPrecoMercos(produtoPreco);
                else
                    updateProdutoPrecoMercos(produtoPreco);
            }
            catch (Exception ex)
            {
                // Se ouver algum erro informar qual produto esta dando erro. 
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10)
                {
                    // aguarda um minuto para tentar novamente
                    Thread.Sleep(60000);
                    // The += passes the incremented count into the recursive call. An exception
                    // from that call leaves this catch block unchanged.
                    saveProdutoPrecoMercos(produtoPreco, tentativa += 1);
                    // se a internet voltar a conectar ou se a solicitação funcionar para! 
                }
                else
                {
                    throw new ExceptionFP($"ProdutoPreco: {produtoPreco.Ide} - " +
                                          $"ProdutoIde: {produtoPreco.Produto__Ide} - " +
                                          $"error: {ex.getCompleteExceptionMessage()}");
                }
            }
        }

        /// <summary>
        /// Builds the request from the price plus the Mercos ids of its price table and product,
        /// which are both loaded by listProdutoForPrecoMercos. An empty id in the response throws,
        /// and saveProdutoPrecoMercos then wraps that error with the price's ids.
        /// </summary>
        private static void insertProdutoPrecoMercos(ProdutoPreco produtoPreco)
        {
            var ProdutoPrecoProvider = new ProdutoPrecoProvider();

            var request = new ProdutoPrecoRequest();
            var request2 =request.createProdutoPrecoRequest(produtoPreco, produtoPreco.TabelaPreco.IdMercos, produtoPreco.Produto.IdMercos);


            ProdutoPrecoResponse response = ProdutoPrecoProvider.insertProdutoPreco(request2);

            if (response.IdMercos.isNotEmpty())
            {
                // Stores the returned id on the entity before persisting it, so
                // updateIdMercosProdutoPreco writes the new value.
                produtoPreco.IdMercos = response.IdMercos.toInt();
                updateIdMercosProdutoPreco(produtoPreco);
            }
            else
                throw new ExceptionFP($"A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.");
            
        }

        /// <summary>
        /// Sends the same request shape as the insert but through putProdutoPreco. No response is
        /// read and the local row is not changed.
        /// </summary>
        private static void updateProdutoPrecoMercos(ProdutoPreco produtoPreco)
        {
            var ProdutoPrecoProvider = new ProdutoPrecoProvider();

            var request = new ProdutoPrecoRequest();
            request = request.createProdutoPrecoRequest(produtoPreco, produtoPreco.TabelaPreco.IdMercos, produtoPreco.Produto.IdMercos);



            ProdutoPrecoProvider.putProdutoPreco(request);
        }

        /// <summary>
        /// Updates only the IdMercos column of the single price row whose Ide matches.
        /// </summary>
        public static void updateIdMercosProdutoPreco(ProdutoPreco produtoPreco)
        {
            var db = new ProdutoPrecoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdMercos) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdMercos), System.Data.SqlDbType.VarChar, produtoPreco.IdMercos),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produtoPreco.Ide)
            };

            db.updateField();
        }

        /// <summary>
        /// Sets IdMercos to an empty string on every price row of the given product in one update.
        /// The rows are matched on Produto__Ide rather than on each price's own Ide.
        /// </summary>
        public static void clearIdMercosProdutoPreco(Produto produto)
        {
            var db = new ProdutoPrecoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdMercos) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdMercos), System.Data.SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide)
            };

            db.updateField();
        }
    }
}

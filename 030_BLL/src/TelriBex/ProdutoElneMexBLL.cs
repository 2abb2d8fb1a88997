/*
 * Pushes changed products to the remote product API. A single joined query reads products on the
 * configured price table whose product, price or (when stock control is on) stock changed since
 * the last sync. AutoMapper turns those rows into ProdutoElneMex payloads, and each one is sent
 * with retries on Bad Gateway. After a successful send, updateIdTelriBex sets or clears the
 * product's IdTelriBex, which the query's filter uses to pick already-synced products. The reads
 * depend on Login.get for the last-sync time, price table, branch and stock flag.
 */
using ApiTelriBex.Entities;
using ApiTelriBex.Exceptions;
using ApiTelriBex.Providers;
using AutoMapper;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.Input.ElneMexInputModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Threading;
using Util.Extensions;

namespace BLL.TelriBex
{
    public class ProdutoElneMexBLL
    {
        #region Sync : 

        public static void sync()
        {
            TelriBexBLL.insertLog("> Buscando produtos para enviar...");

            var produtoReadsToSend = new List<ProdutoElneMexInputModel>();

            var db = new ProdutoDAL();
            db.tbl.Estoque_AtualDR = new Estoque_AtualDR();
            // The column list ends with a trailing comma on purpose, because the stock branch
            // below always appends one more column: either the real Qtde or a constant.
            db.select =
                SqlField.get(() => db.tbl.Codigo) + @",
                           " + SqlField.get(() => db.tbl.ProdutoPrecoDR.Preco) + @",
                           " + SqlField.get(() => db.tbl.Inativo) + @",
                           " + SqlField.get(() => db.tbl.Nome) + @",
                           " + SqlField.get(() => db.tbl.Obs) + @",
                           " + SqlField.get(() => db.tbl.ClasseDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.FotoDR.Imagem) + @",
                           " + SqlField.get(() => db.tbl.Status) + @",
                           " + SqlField.get(() => db.tbl.Ide) + @",
                           " + SqlField.get(() => db.tbl.SincronizarNuvemShop) + @",
                           " + SqlField.get(() => db.tbl.IdTelriBex) + ",";
            // Joins price, class and photo. The photo join keeps only the principal photo that is
            // not EXCLUIDO, using the Principal and Status parameters created below.
            db.join = db.tbl.TABLE_ALIAS + SqlJoin.get(() => db.tbl.ProdutoPrecoDR, () => db.tbl.Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide) + @"
                         " + SqlJoin.get(() => db.tbl.ClasseDR, () => db.tbl.Classe__Ide, () => db.tbl.ClasseDR.Ide) + @"
                         " + SqlJoin.get(() => db.tbl.FotoDR, () => db.tbl.Foto__RelacionadoIde, () => db.tbl.FotoDR.RelacionadoIde)
                             + $" AND {SqlFilter.equal(() => db.tbl.FotoDR.Principal)}" +
                             $" AND { SqlFilter.notEqual(() => db.tbl.FotoDR.Status)}";
            // Candidates are products that are flagged SincronizarNuvemShop or already hold an
            // IdTelriBex, are priced on the configured table, and are not of type NONE or SERVICO.
            // The change-date window is appended by whichever stock branch runs below.
            db.where = $@"({SqlFilter.equal(() => db.tbl.SincronizarNuvemShop)} OR
                           {SqlFilter.notEqual(() => db.tbl.IdTelriBex)} ) AND 
                          {SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND
                          {SqlFilter.notInForString(() => db.tbl.Tipo, new List<string> { Produto.TIPO.NONE.toStringDescription(), Produto.TIPO.SERVICO.toStringDescription() })}";//Não pesquisar pizza
            // Parameters for both stock branches are created here and bound by the names
            // SqlFilter.get gives each field. All the dates are the same last-sync value, so each
            // greaterEqual window means changed at or after that moment.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.SincronizarNuvemShop), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.IdTelriBex), System.Data.SqlDbType.VarChar, string.Empty),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ultima_Alteracao), System.Data.SqlDbType.DateTime, Login.get.Bridge.TelriBexLastSync),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, Login.get.Bridge.TabelaTelriBex.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.ProdutoPrecoDR.DataAlteracao), System.Data.SqlDbType.DateTime, Login.get.Bridge.TelriBexLastSync),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Estoque_AtualDR.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Estoque_AtualDR.Filial), System.Data.SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Estoque_AtualDR.Data_Alteracao), System.Data.SqlDbType.DateTime, Login.get.Bridge.TelriBexLastSync),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.FotoDR.Principal), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.FotoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt()),
            };

            //Controle de estoque
            if (Login.get.Bridge.InativarProdutosSemEstoqueTelriBex)
            {
                // With stock control on, Qtde comes from the stock row joined for this product
                // with the grade parameter, and a stock change at the current Filial also counts
                // as a change.
                db.select += SqlField.get(() => db.tbl.Estoque_AtualDR.Qtde);
                db.join += SqlJoin.get(() => db.tbl.Estoque_AtualDR,
                    () => db.tbl.Ide,
                    () => db.tbl.Estoque_AtualDR.Produto__Ide) + $@" AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide)}";
                db.where += $@" AND ({SqlFilter.greaterEqual(() => db.tbl.Estoque_AtualDR.Data_Alteracao)} OR {SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao)} OR {SqlFilter.greaterEqual(() => db.tbl.ProdutoPrecoDR.DataAlteracao)})
                                AND {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)}";
            }
            else
            {
                // Without stock control, a constant 0.0 fills the Qtde column so the reader sees
                // the same column layout, and only product or price changes select a row.
                db.select += "0.0 AS " + SqlField.asTableAndField(() => db.tbl.Estoque_AtualDR.Qtde);
                db.where += $" AND ({SqlFilter.greaterEqual(() => db.tbl.Ultima_Alteracao)} OR {SqlFilter.greaterEqual(() => db.tbl.ProdutoPrecoDR.DataAlteracao)})";
            }

            // Runs the assembled query and turns each row into an input model through the table's
            // sync helpers.
            produtoReadsToSend = db.listJoin<ProdutoElneMexInputModel>(tab => db.tbl.buildIndexSyncProdutoElnemex(tab), reader => db.tbl.fillSyncProdutoElneMex(reader));

            if (produtoReadsToSend.isEmpty())
            {
                TelriBexBLL.insertLog("> Sem produtos alterados para enviar.");
                return;
            }

            // The mapper is initialized on every call, before the list is mapped into the new
            // destination list.
            Mappers.BaseTelriBexMapper.Initialize();
            var produtoElneMexToSend = new List<ProdutoElneMex>();
            produtoElneMexToSend = Mappers.BaseTelriBexMapper.mappers.Map<List<ProdutoElneMexInputModel>, List<ProdutoElneMex>>(produtoReadsToSend, produtoElneMexToSend);
            var provider = new ProdutoProvider();
            foreach (var produto in produtoElneMexToSend)
            {
                TelriBexBLL.insertLog($@"> Sincronizando produto - Cód PDV: {produto.CodPdv} - Nome: {produto.Name}");
                // Allows up to five attempts. A Bad Gateway on attempts i = 0 to 3 waits 2 s and
                // retries, for at most 8 s of waiting. A fifth Bad Gateway, or any other
                // ApiRequestException status, is rethrown and stops the whole sync, leaving later
                // products unsent.
                for (var i = 0; i < 5; i++)
                {
                    try
                    {
                        provider.enviar(produto);
                        break;
                    }
                    catch (ApiRequestException ex)
                    {
                        if (ex.HTTPStatusCode.Equals(HttpStatusCode.BadGateway.toInt()) && i < 4)
                            Thread.Sleep(2000);
                        else
                            throw;
                    }
                }
                // This runs only after a send succeeded. Giving a product without an IdTelriBex a
                // new Guid string makes it match the IdTelriBex filter in future queries, even if
                // its sync flag is later cleared.
                if (produto.IsDeleted) updateIdTelriBex(produto.Produto__Ide, string.Empty);// se for item deletado limpar o IdTelriBex do Sav, pois será usado para controlar se o item está sincronizado ou não
                else if (produto.IdTelriBex.isEmpty()) updateIdTelriBex(produto.Produto__Ide, Guid.NewGuid().ToString());

                // A half-second pause separates products, so 100 products add at least 50 s to a
                // run.
                Thread.Sleep(500);
            }

            TelriBexBLL.insertLog($"{"> Produtos enviados para alteração, qtde: "} {produtoElneMexToSend.Count}");
        }

        /// <summary>
        /// Writes the given IdTelriBex to one product by Ide. The same update sets Ultima_Alteracao
        /// to the current time and SaveWeb to false.
        /// </summary>
        private static void updateIdTelriBex(Guid produto__Ide, string idTelriBex)
        {
            var db = new ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.IdTelriBex) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.IdTelriBex), System.Data.SqlDbType.VarChar, idTelriBex),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ultima_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produto__Ide)
            };
            db.updateField();
        }
        #endregion
    }
}

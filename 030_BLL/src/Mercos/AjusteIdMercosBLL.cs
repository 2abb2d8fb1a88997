/*
 * Reconciles local products with the products registered in Mercos, matching them by code.
 * adjustmentIdMercos loads the local candidates and the remote products and prices that are not
 * marked deleted, and keeps them in static fields that the exclusion helpers read. For each
 * distinct remote code, a matching local product gets its IdMercos updated when it differs. A code
 * with no local match has its remote prices zeroed and the product sent back with excluido set.
 * Remote entries left over after that loop are excluded the same way, while progress runs from 20
 * to 100 and status text goes out through the ref parameter.
 */
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using static Util.Enumerators.Registro;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Mercos
{
    public class AjusteIdMercosBLL
    {
        /// <summary>
        /// These lists are shared by adjustmentIdMercos and the exclusion helpers, and each run
        /// replaces all three. excluirPrecosMercos can only find prices after getPrecosMercos has
        /// filled responsesPrecos.
        /// </summary>
        static List<ProdutoResponse> responsesProdutos = new List<ProdutoResponse>();
        static List<ProdutoPrecoResponse> responsesPrecos = new List<ProdutoPrecoResponse>();
        static List<Produto> produtos = new List<Produto>();

        /// <summary>
        /// Candidate local products: flagged for web sync, not deleted, and not of the
        /// SERVICO type.
        /// </summary>
        public static List<Produto> listProdutoForMercos()
        {
            var db = new DAL.ProdutoDAL();

            db.where = DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Tipo) + " AND\r\n                          " +
                          DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " +
                          DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.SincronizaWeb);

            // Each parameter is created with the name SqlFilter.get gives for the same column that
            // the where clause filters on.
            db.param = new List<System.Data.SqlClient.SqlParameter>() {

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Util.Extensions.EnumExtension.toStringDescription(Produto.TIPO.SERVICO)),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Excluido.toInt()),

                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.SincronizaWeb), System.Data.SqlDbType.Bit, true),

            };

            return db.list();
        }

        public static void adjustmentIdMercos(CancellationToken token, IProgress<int> progress, ref string status)
        {
            MercosBLL.fillTokenAndUrl();

            produtos = listProdutoForMercos();

            status = "Buscando itens para ajustes de identificadores.";

            progress.Report(20);

            int contador = 1;

            responsesProdutos = getProdutosMercos().Where(i => !i.excluido).ToList();

            responsesPrecos = getPrecosMercos().Where(i => !i.excluido).ToList();

            // Distinct codes drive the loop, but responsesProdutos keeps every entry and each pass
            // removes one entry for its code. After the loop only the second and later entries of
            // repeated codes remain, and the foreach below excludes them.
            var codigosMercos = responsesProdutos.Select(i => i.codigo).Distinct().ToList();

            foreach (var codigo in codigosMercos)
            {
                status = $"{"Importando identificadores..."} {contador}/{codigosMercos.Count}";

                // With 4 codes, progress goes 40, 60, 80, 100; with no codes the loop never runs,
                // so the division by zero is never reached.
                progress.Report(20 + (contador * 80 / codigosMercos.Count));
                contador++;

                if (token.IsCancellationRequested)
                    token.ThrowIfCancellationRequested();

                // When no local product matches, this falls back to a new Produto instead of null,
                // and its Ide then decides between updating the id and excluding the remote
                // product.
                Produto produto = produtos.FirstOrDefault(i => i.getCodigo_PadraoFilial.Equals(codigo)) ?? new Produto();

                if (produto.Ide.isNotEmpty())
                {
                    if (!produto.IdMercos.Equals(responsesProdutos.FirstOrDefault(i => i.codigo.Equals(codigo)).id))
                    {
                        produto.IdMercos = responsesProdutos.FirstOrDefault(i => i.codigo.Equals(codigo)).id;
                        // Only the IdMercos column is written, and only when it differs from the
                        // remote id.
                        ProdutoMercosBLL.updateIdMercosProduto(produto);
                    }
                }
                else
                    excluirProdutoMercos(responsesProdutos.FirstOrDefault(i => i.codigo.Equals(codigo)));

                responsesProdutos.Remove(responsesProdutos.FirstOrDefault(i => i.codigo.Equals(codigo)));
            }

            foreach (var produto in responsesProdutos)
                excluirProdutoMercos(produto);
        }

        static List<ProdutoResponse> getProdutosMercos()
        {
            var provider = new ProdutoProvider();
            return provider.getProdutoMercos(Util.Tool.getDefaultDateTime());
        }

        private static List<ProdutoPrecoResponse> getPrecosMercos()
        {
            var provider = new ProdutoPrecoProvider();
            return provider.getPrecosMercos(Util.Tool.getDefaultDateTime());
        }

        static void excluirProdutoMercos(ProdutoResponse response)
        {
            ProdutoRequest request = new ProdutoRequest()
            {
                id = response.id,
                preco_tabela = response.preco_tabela,
                nome = response.nome,
                excluido = true
            };

            // The product's prices are zeroed before the product itself is sent with excluido set.
            excluirPrecosMercos(response);

            requestExcluir(request);
        }

        static void excluirPrecosMercos(ProdutoResponse response)
        {

            // Prices are matched to the product by produto_id against the remote product id.
            var lista = responsesPrecos.Where(i => i.produto_id.Equals(response.id)).ToList();

            foreach (var item in lista)
            {
                ProdutoPrecoRequest request = new ProdutoPrecoRequest()
                {
                    id = item.id,
                    tabela_id = item.tabela_id,
                    produto_id = item.produto_id,
                    preco = 0
                };

                requestPrecoExcluir(request);
            }
        }

        static void requestExcluir(ProdutoRequest produto)
        {
            var produtoProvider = new ProdutoProvider();

            produtoProvider.putProduto(produto);
        }

        static void requestPrecoExcluir(ProdutoPrecoRequest preco)
        {
            var provider = new ProdutoPrecoProvider();

            provider.putProdutoPreco(preco);
        }
    }
}

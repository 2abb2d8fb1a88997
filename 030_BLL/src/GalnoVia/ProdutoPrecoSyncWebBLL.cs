/*
 * Syncs product prices (ProdutoPreco) with the GalnoVia web service through the WebTemplate hooks,
 * running a paged download and then an upload on each pass. Unlike the unpaged lists of the other
 * sync classes, getWeb here passes the shared GalnoViaBLL.Skip and Take to the provider. Those
 * values also page local queries, and resetValuesTakeSkip restores them. Records for saving are
 * matched by Ide, with a missing product code filled in from ProdutoBLL. Duplicates are other
 * prices for the same product and price table.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class ProdutoPrecoSyncWebBLL : WebTemplate<ProdutoPreco, ProdutoPrecoWebInputModel, ProdutoPrecoWebViewModel>
    {
        ProdutoPrecoProvider provider;

        internal ProdutoPrecoSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoPreco)
        {
            provider = new ProdutoPrecoProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            // Runs the paged download, then the upload, within one pass.
            downloadPagination();
            upload();
        }

        /// <summary>
        /// Keeps web prices whose DataAlteracao is strictly later than that of the first local
        /// price with the same Ide. For example, 08:00 against 08:10 is kept, and equal times are
        /// dropped. An unmatched web price is compared against Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<ProdutoPrecoWebViewModel> filterRegistrosWebModified(List<ProdutoPrecoWebViewModel> registrosWeb, List<ProdutoPreco> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) =>
            ProdutoPrecoSyncBLL.getCountRegistrosToSync(periodo, true);

        protected override ProdutoPreco getRegistroForSave(List<ProdutoPreco> registrosLocal, ProdutoPrecoWebViewModel registroResponse)
        {
            // Falls back to a new ProdutoPreco when no local price has the response's Ide, so this
            // never returns null.
            var registroSaldo = registrosLocal.FirstOrDefault(i =>
                i.Ide.Equals(registroResponse.Ide)
            ) ?? new ProdutoPreco();

            // The product code is looked up from Produto__Ide when either the Ide or the code is
            // empty, so a matched record with both set is returned untouched.
            if (registroSaldo.Ide.isEmpty() || registroSaldo.Produto__Codigo.isEmpty())
                registroSaldo.Produto__Codigo = ProdutoBLL.getCodigoProduto(registroResponse.Produto__Ide);

            return registroSaldo;
        }

        /// <summary>
        /// Asks the web for one page at a time using the current shared Skip and Take.
        /// </summary>
        protected override List<ProdutoPrecoWebViewModel> getWeb() =>
            provider.list(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Skip, GalnoViaBLL.Take);

        protected override List<ProdutoPreco> listRegistrosForUpload() =>
            ProdutoPrecoSyncBLL.listRegistrosToSync(
                GalnoViaBLL.DateRangeToSync,
                GalnoViaBLL.Take,
                GalnoViaBLL.Skip,
                true
            );

        /// <summary>
        /// The Ide selection is passed as a lazy sequence, not a list.
        /// </summary>
        protected override List<ProdutoPreco> listRegistrosLocal(List<ProdutoPrecoWebViewModel> registrosWeb) =>
            ProdutoPrecoBLL.listProdutoPrecoByIdes(
                registrosWeb.Select(i => i.Ide)
            );

        /// <summary>
        /// Sends the whole list in one bulk request.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<ProdutoPrecoWebInputModel> registrosPost) =>
            provider.postBulk(registrosPost);

        protected override void saveLastModified(ProdutoPreco registroParaSalvar)
        {
            ProdutoPrecoDAL dal = new ProdutoPrecoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i =>
                i.TableLocal.Equals(TabelaCydaro.toStringDescription())
            ).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            ProdutoPrecoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Delegates the conflict search to ProdutoPrecoSyncBLL.existsListCodigoDuplicadoForWeb.
        /// </summary>
        protected override List<ProdutoPreco> valExistsConflict(List<ProdutoPreco> listProdutoPreco) =>
            ProdutoPrecoSyncBLL.existsListCodigoDuplicadoForWeb(listProdutoPreco);

        /// <summary>
        /// A duplicate is a price with a different Ide but the same product and price table. For a
        /// web price (Ide A, product P, table T), an entry (B, P, T) matches, but (A, P, T) does
        /// not.
        /// </summary>
        protected override ProdutoPreco valExistsCodigoDuplicado(ProdutoPreco produtoPrecoWeb, List<ProdutoPreco> listCodigoDuplicados) =>
            listCodigoDuplicados.FirstOrDefault(i =>
                !i.Ide.Equals(produtoPrecoWeb.Ide) &&
                i.Produto__Ide.Equals(produtoPrecoWeb.Produto__Ide) &&
                i.TabelaPreco__Ide.Equals(produtoPrecoWeb.TabelaPreco__Ide)
            );

        protected override void ajustaCodigoDuplicadoParaWeb(ProdutoPreco produtoPrecoWeb, List<ProdutoPreco> listCodigoDuplicados)
        {
            var exists = valExistsCodigoDuplicado(produtoPrecoWeb, listCodigoDuplicados);
            if (exists != null)
            {
                // Only the Ide is copied, so the web price replaces the existing price record.
                produtoPrecoWeb.Ide = exists.Ide;
            }
        }

        protected override void resetValuesTakeSkip()
        {
            // Paging restarts at Skip 0 with Take 800.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800; 
        }
    }
}

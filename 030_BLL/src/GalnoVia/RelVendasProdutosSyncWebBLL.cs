/*
 * Connects the products sales report to the generic WebTemplate sync, bound to
 * TabelaSyncGalnoVia.RelVendasProdutos, using a provider built from the current bridge host and
 * public token. The sync step only uploads: rows from the report date of
 * GalnoViaBLL.getDateToSyncRelatorio are paged with the shared GalnoViaBLL.Take/Skip counters and
 * sent with postBulk. Rows are paired by Ide, the local lookup returns nothing, and no
 * last-modified value is written back after a post.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    internal class RelVendasProdutosSyncWebBLL : WebTemplate<RelVendasProdutos, RelVendasProdutosWebInputModel, RelVendasProdutosWebViewModel>
    {
        private RelVendasProdutosProvider provider;
        internal RelVendasProdutosSyncWebBLL()
            : base(TabelaSyncGalnoVia.RelVendasProdutos)
        {
            provider = new RelVendasProdutosProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<RelVendasProdutosWebViewModel> filterRegistrosWebModified(List<RelVendasProdutosWebViewModel> registrosWeb, List<RelVendasProdutos> registrosLocal)
        {
            // A web row passes when its DataAlteracao is later than the matching local row's, or
            // later than Tool.getDefaultDateTime when no row with that Ide exists.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // Ignores periodo and counts from the report date, which matches the start used by
            // listRegistrosForUpload.
            return RelVendasProdutosSyncBLL.getCountRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio());
        }

        protected override RelVendasProdutos getRegistroForSave(List<RelVendasProdutos> registrosLocal, RelVendasProdutosWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<RelVendasProdutosWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<RelVendasProdutos> listRegistrosForUpload()
        {
            // Passes an extra true argument that the per-customer report does not pass; its effect
            // is decided inside RelVendasProdutosSyncBLL.
            return RelVendasProdutosSyncBLL.listRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio(), GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<RelVendasProdutos> listRegistrosLocal(List<RelVendasProdutosWebViewModel> registrosWeb)
        {
            // Always returns an empty list, so no local rows are matched against the web data
            // here.
            return new List<RelVendasProdutos>();
        }

        protected override BaseWebViewModel postWeb(List<RelVendasProdutosWebInputModel> registrosPost)
        {
            return provider.postBulk(registrosPost);
        }

        /// <summary>
        /// Has no body, so nothing is stored locally for a record after it is sent.
        /// </summary>
        protected override void saveLastModified(RelVendasProdutos registroParaSalvar)
        {
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return RelVendasProdutosSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Page size is 800 rows starting from offset 0, on the static counters shared with the
            // other GalnoVia sync classes.
            GalnoViaBLL.Take = 800;
        }
    }
}

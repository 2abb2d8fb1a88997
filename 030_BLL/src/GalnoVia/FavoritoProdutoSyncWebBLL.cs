/*
 * Fills in the WebTemplate hooks for Favorito_Produto records exchanged with GalnoVia.
 * downloadUploadSync only uploads, so the download-side overrides (getWeb, filtering and matching
 * web records by Ide, and save lookup) are defined but this method does not start them. Upload
 * records and their count come from Sync.FavoritoProdutoSyncBLL, paged by GalnoViaBLL's date
 * range, Take and Skip. The provider is built from the login's bridge host and public token.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class FavoritoProdutoSyncWebBLL : WebTemplate<Favorito_Produto, FavoritoProdutoWebInputModel, FavoritoProdutoWebViewModel>
    {
        private FavoritoProdutoProvider provider;

        public FavoritoProdutoSyncWebBLL() : base(TabelaSyncGalnoVia.FavoritoProduto) 
        {
            // The provider is created once per instance from the current login configuration.
            provider = new FavoritoProdutoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Upload only; download() is not called from this override.
            upload();
        }

        /// <summary>
        /// A web record survives only if its DataAlteracao is strictly later than that of the local
        /// record with the same Ide. A web record with no local match is compared with
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<FavoritoProdutoWebViewModel> filterRegistrosWebModified(List<FavoritoProdutoWebViewModel> registrosWeb, List<Favorito_Produto> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo) 
            => Sync.FavoritoProdutoSyncBLL.getCountRegistrosToSync(periodo);

        /// <summary>
        /// Returns null if no local record shares the response's Ide.
        /// </summary>
        protected override Favorito_Produto getRegistroForSave(List<Favorito_Produto> registrosLocal, FavoritoProdutoWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<FavoritoProdutoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Favorito_Produto> listRegistrosForUpload()
            => Sync.FavoritoProdutoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// The Ide values are materialized into a list before the query, so the lookup takes a
        /// concrete collection.
        /// </summary>
        protected override List<Favorito_Produto> listRegistrosLocal(List<FavoritoProdutoWebViewModel> registrosWeb)
            => Favorito_ProdutoBLL.listFavoritoProdutoByIdes(registrosWeb.Select(i => i.Ide).ToList());

        protected override BaseWebViewModel postWeb(List<FavoritoProdutoWebInputModel> registrosPost)
            => provider.post(registrosPost);

        /// <summary>
        /// Filters by comparing TableLocal with the description of the inherited TabelaCydaro
        /// value.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.FavoritoProdutoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        protected override void saveLastModified(Favorito_Produto registroParaSalvar)
        {
            var favoritoProdutoDAL = new Favorito_ProdutoDAL();
            // Persists through a new Favorito_ProdutoDAL created on each call.
            favoritoProdutoDAL.saveLastModified(registroParaSalvar);
        }
    }
}

/*
 * Synchronizes product-movement records between the local database and the web service. It plugs
 * into WebTemplate, which drives the overridden hooks below. Each sync downloads first and then
 * uploads. The provider is built from the host and public token in the logged-in bridge
 * configuration. The list returned by getWeb is kept in a field so that saveLastModified can pass
 * it to the stock adjustment of each record being saved.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class MovimentoProdutoSyncWebBLL : WebTemplate<Movimento_Produto, MovimentoProdutoWebInputModel, MovimentoProdutoWebViewModel>
    {
        MovimentoProdutoProvider provider;

        /// <summary>
        /// Holds the most recent result of getWeb. It starts empty, so saveLastModified passes an
        /// empty list if no download has run on this instance.
        /// </summary>
        List<MovimentoProdutoWebViewModel> listMovimentoProdutoViewModel = new List<MovimentoProdutoWebViewModel>();

        internal MovimentoProdutoSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoProduto)
        {
            provider = new MovimentoProdutoProvider
            (
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            // Download runs before upload, so the field above holds the fetched web list by the
            // time upload starts.
            download();
            upload();
        }

        /// <summary>
        /// A web record is kept only when its DataAlteracao is later than that of the local record
        /// with the same Ide. A web record with no local match is compared with
        /// Util.Tool.getDefaultDateTime() instead. Example: local 10:00 and web 10:05 is kept, but
        /// equal times are dropped.
        /// </summary>
        protected override IEnumerable<MovimentoProdutoWebViewModel> filterRegistrosWebModified(List<MovimentoProdutoWebViewModel> registrosWeb, List<Movimento_Produto> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.DataAlteracao ?? Util.Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo) => BLL.Sync.MovimentoProdutoSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns the first local record with the response's Ide, or null when none matches.
        /// </summary>
        protected override Movimento_Produto getRegistroForSave(List<Movimento_Produto> registrosLocal, MovimentoProdutoWebViewModel registroResponse)
        => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<MovimentoProdutoWebViewModel> getWeb()
        {
            // Overwrites the field so that later saves see this download rather than an earlier
            // one.
            listMovimentoProdutoViewModel = provider.list(GalnoViaBLL.DateRangeToSync);

            return listMovimentoProdutoViewModel;
        }

        /// <summary>
        /// Pages through local records using the Take and Skip values shared in GalnoViaBLL.
        /// </summary>
        protected override List<Movimento_Produto> listRegistrosForUpload() => BLL.Sync.MovimentoProdutoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Loads only the local rows whose Ide appears in the downloaded batch.
        /// </summary>
        protected override List<Movimento_Produto> listRegistrosLocal(List<MovimentoProdutoWebViewModel> registrosWeb) => Movimento_ProdutoBLL.listMovimentoProdutoByIdes(registrosWeb.Select(i => i.Ide));

        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<MovimentoProdutoWebInputModel> registrosPost) => provider.postBulk(registrosPost);

        protected override void saveLastModified(Movimento_Produto registroParaSalvar)
        {
            // Stock is adjusted against the downloaded list before the last-modified data is
            // written.
            Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(registroParaSalvar, listMovimentoProdutoViewModel);

            new DAL.Movimento_ProdutoDAL().saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps only the entries whose TableLocal equals the description string of TabelaCydaro.
        /// </summary>
        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable) => Sync.MovimentoProdutoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        protected override void resetValuesTakeSkip()
        {
            // Sets paging back to the first page, at 800 records per page.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

/*
 * Pushes product-promotion rows from the local database to the web service by overriding the
 * WebTemplate hooks for this table. Local rows for the current page are listed, sent in one bulk
 * post through the provider, and matched back to local rows by Ide so their last-modified mark can
 * be stored. Paging comes from the static Take and Skip on GalnoViaBLL, which every sync class
 * reads and writes, so each class resets them before it pages.
 */
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Configs;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    /// <summary>
    /// Syncs product promotions with the web back office. Only uploads, in pages of 800 sized by
    /// the shared GalnoViaBLL paging state.
    /// </summary>
    internal class ProdutoPromocaoSyncWebBLL : WebTemplate<ProdutoPromocao, ProdutoPromocaoWebInputModel, ProdutoPromocaoWebViewModel>
    {
        /// <summary>
        /// Built once per instance and used for every web call this class makes.
        /// </summary>
        private ProdutoPromocaoProvider provider;

        internal ProdutoPromocaoSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoPromocao)
        {
            // Reads the bridge host and public token from Login.get when constructed, so the login
            // and bridge configuration must already be loaded.
            provider = new ProdutoPromocaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<ProdutoPromocaoWebViewModel> filterRegistrosWebModified(List<ProdutoPromocaoWebViewModel> registrosWeb, List<ProdutoPromocao> registrosLocal)
        {
            // Keeps a web record only if its DataAlteracao is later than the matching local row's;
            // with no local match it compares against Tool.getDefaultDateTime(). Example: local
            // 10:00 and web 10:05 keeps it, while equal times drop it.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // The true flag is passed unchanged to the shared counter, the same as in the upload
            // listing.
            return Sync.ProdutoPromocaoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override ProdutoPromocao getRegistroForSave(List<ProdutoPromocao> registrosLocal, ProdutoPromocaoWebViewModel registroResponse)
        {
            // Returns null when no local row has the response's Ide; no new entity is created
            // here, unlike the product class.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ProdutoPromocaoWebViewModel> getWeb()
        {
            // Lists web records for DateRangeToSync in one call, without passing Take or Skip.
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<ProdutoPromocao> listRegistrosForUpload()
        {
            // Reads the current page through GalnoViaBLL.Take and Skip, so resetValuesTakeSkip
            // must run before the first page.
            return Sync.ProdutoPromocaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<ProdutoPromocao> listRegistrosLocal(List<ProdutoPromocaoWebViewModel> registrosWeb)
        {
            // Looks up local rows only for the Ides present in the web batch.
            return ProdutoPromocaoBLL.listProdutoPromocaoByIdes(registrosWeb.Select(i => i.Ide));
        }

        protected override BaseWebViewModel postWeb(List<ProdutoPromocaoWebInputModel> registrosPost)
        {
            // Posts the whole page in a single request and returns the service's response.
            return provider.postBulk(registrosPost);
        }

        protected override void saveLastModified(ProdutoPromocao registroParaSalvar)
        {
            var dal = new DAL.ProdutoPromocaoDAL();
            // A new DAL is created on each call; nothing is kept between saves.
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only update-table entries whose TableLocal equals this table's description
            // string.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Uses the same shared Take and Skip as the upload paging.
            return Sync.ProdutoPromocaoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            // Starting Skip at zero makes the next pass read from the first row again.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

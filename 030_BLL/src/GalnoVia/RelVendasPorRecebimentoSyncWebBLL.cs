/*
 * Uploads sales-by-receipt report rows and never downloads them. The count and the upload listing
 * use the report date from GalnoViaBLL.getDateToSyncRelatorio, while getWeb uses DateRangeToSync.
 * After a post nothing is saved locally, because listRegistrosLocal returns an empty list and
 * saveLastModified has no body. Upload pages are 100 rows, using the static Take and Skip shared
 * through GalnoViaBLL.
 */
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DALCore.Databases;
using Entity;
using Entity.GalnoVia;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class RelVendasPorRecebimentoSyncWebBLL : WebTemplate<RelVendasPorRecebimentoWeb, RelVendasPorRecebimentoWebInputModel, RelVendasPorRecebimentoWebViewModel>
    {
        /// <summary>
        /// Built in the constructor from the bridge host and public token; every web call goes
        /// through it.
        /// </summary>
        private RelVendasPorRecebimentoProvider provider;

        internal RelVendasPorRecebimentoSyncWebBLL() : base(TabelaSyncGalnoVia.RelVendasPorRecebimento)
        {
            provider = new RelVendasPorRecebimentoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<RelVendasPorRecebimentoWebViewModel> filterRegistrosWebModified(List<RelVendasPorRecebimentoWebViewModel> registrosWeb, List<RelVendasPorRecebimentoWeb> registrosLocal)
        {
            // With the empty local list from listRegistrosLocal, any web record newer than
            // Tool.getDefaultDateTime() is kept.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // The periodo argument is not used; the count is taken for the report date instead.
            return Sync.RelVendasPorRecebimentoSyncBLL.getCountRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio());
        }

        protected override RelVendasPorRecebimentoWeb getRegistroForSave(List<RelVendasPorRecebimentoWeb> registrosLocal, RelVendasPorRecebimentoWebViewModel registroResponse)
        {
            // Yields null when no local row shares the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<RelVendasPorRecebimentoWebViewModel> getWeb()
        {
            // Lists web records over DateRangeToSync in one call, without paging.
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<RelVendasPorRecebimentoWeb> listRegistrosForUpload()
        {
            // Reads one page of the report date's rows using the shared Take and Skip.
            return Sync.RelVendasPorRecebimentoSyncBLL.listRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio(), GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<RelVendasPorRecebimentoWeb> listRegistrosLocal(List<RelVendasPorRecebimentoWebViewModel> registrosWeb)
        {
            // No local rows are looked up for web records.
            return new List<RelVendasPorRecebimentoWeb>();
        }

        protected override BaseWebViewModel postWeb(List<RelVendasPorRecebimentoWebInputModel> registrosPost)
        {
            // Sends the whole page in one bulk request.
            return provider.postBulk(registrosPost);
        }

        protected override void saveLastModified(RelVendasPorRecebimentoWeb registroParaSalvar)
        {
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Same shared Take and Skip as the upload paging.
            return Sync.RelVendasPorRecebimentoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Resets paging to the first row with 100-row pages.
            GalnoViaBLL.Take = 100;
        }
    }
}

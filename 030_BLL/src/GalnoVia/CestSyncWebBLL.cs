/*
 * Synchronises Entity.Cest records with the GalnoVia web API through the WebTemplate hooks. Web
 * calls use a CestProvider built from the logged-in bridge config, and local listing, counting and
 * update-table values come from BLL.Sync.CestSyncBLL and CestBLL, paged by the shared Take and
 * Skip on GalnoViaBLL. Unlike the other tables here, downloadUploadSync only uploads. Records are
 * matched by Ide.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using DAL;
using System;
using Util.Extensions;
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Entity;

namespace BLL.GalnoVia
{
    internal class CestSyncWebBLL : WebTemplate<Entity.Cest, CestWebInputModel, CestWebViewModel>
    {
        private CestProvider provider;

        internal CestSyncWebBLL()
            : base(TabelaSyncGalnoVia.Cest)
        {
            provider = new CestProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            // No download step: local Cest changes are pushed, but this method never pulls web
            // records.
            upload();
        }

        protected override IEnumerable<CestWebViewModel> filterRegistrosWebModified(
            List<CestWebViewModel> registrosWeb,
            List<Entity.Cest> registrosLocal)
        {
            // A web record is kept only when its DataAlteracao is strictly later than that of the
            // local row with the same Ide. When no local row has that Ide, it is compared with
            // Tool.getDefaultDateTime() instead.
            return registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.CestSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Entity.Cest getRegistroForSave(List<Entity.Cest> registrosLocal, CestWebViewModel registroResponse)
        {
            // Null when the response's Ide has no local match.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<CestWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Entity.Cest> listRegistrosForUpload()
        {
            return BLL.Sync.CestSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Entity.Cest> listRegistrosLocal(List<CestWebViewModel> registrosWeb)
        {
            // The Ide sequence is passed without ToList, so it is enumerated lazily inside
            // CestBLL.listCestByIdes.
            return CestBLL.listCestByIdes(registrosWeb.Select(i => i.Ide));
        }

        protected override BaseWebViewModel postWeb(List<CestWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.Cest registroParaSalvar)
        {
            var dr = new CestDAL();
            dr.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Exact, case-sensitive comparison of TableLocal with the description of TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.CestSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Synchronises Entity.Cfop records with the GalnoVia web API through the WebTemplate hooks,
 * downloading and then uploading. Unlike the other tables in this folder, records are matched by
 * Codigo rather than Ide. Local rows are loaded by the codes in the web list, and both the
 * modified-record filter and the save lookup compare Codigo. Web calls use a CfopProvider, while
 * local work goes through BLL.Sync.CfopSyncBLL, CfopBLL and CfopDAL.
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
    internal class CfopSyncWebBLL : WebTemplate<Entity.Cfop, CfopWebInputModel, CfopWebViewModel>
    {
        private CfopProvider provider;

        internal CfopSyncWebBLL()
            : base(TabelaSyncGalnoVia.Cfop)
        {
            provider = new CfopProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<CfopWebViewModel> filterRegistrosWebModified(
            List<CfopWebViewModel> registrosWeb,
            List<Entity.Cfop> registrosLocal)
        {
            // Example: local code X changed at 10:00 and web X changed at 10:05 is kept, while
            // equal times are dropped. A code with no local row is compared with
            // Tool.getDefaultDateTime().
            return registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j => j.Codigo.Equals(i.Codigo))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.CfopSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Entity.Cfop getRegistroForSave(List<Entity.Cfop> registrosLocal, CfopWebViewModel registroResponse)
        {
            // Because the match is by Codigo, two local rows sharing a code resolve to the first
            // one in the list.
            return registrosLocal.FirstOrDefault(i => i.Codigo.Equals(registroResponse.Codigo));
        }

        protected override List<CfopWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Entity.Cfop> listRegistrosForUpload()
        {
            return BLL.Sync.CfopSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Entity.Cfop> listRegistrosLocal(List<CfopWebViewModel> registrosWeb)
        {
            // The codes are materialised into a list before the local lookup.
            return CfopBLL.listCfopByCodigos(registrosWeb.Select(i => i.Codigo).ToList());
        }

        protected override BaseWebViewModel postWeb(List<CfopWebInputModel> registrosPost)
        {
            // The response is handed back to the template as a BaseWebViewModel.
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.Cfop registroParaSalvar)
        {
            var dr = new CfopDAL();
            dr.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.CfopSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Synchronizes NF-e web service records between the local database and the web service through the
 * WebTemplate hooks. Each sync downloads and then uploads. Records are matched by Ide, and a web
 * copy wins only when its DataAlteracao is later than the local Data_Alteracao. This class does
 * not override resetValuesTakeSkip, so paging resets follow WebTemplate's own behavior.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class NfeWebServiceSyncWebBLL : WebTemplate<NFe_WebService, NfeWebServiceWebInputModel, NfeWebServiceWebViewModel>
    {
        NfeWebServiceProvider provider;

        internal NfeWebServiceSyncWebBLL() : base(TabelaSyncGalnoVia.NfeWebService)
        {
            provider = new NfeWebServiceProvider
            (
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            download();
            // Upload runs after download.
            upload();
        }

        /// <summary>
        /// A web record with no local Ide match is compared with the default date from Util.Tool.
        /// Equal dates are dropped, so an unchanged record is not saved again.
        /// </summary>
        protected override IEnumerable<NfeWebServiceWebViewModel> filterRegistrosWebModified(List<NfeWebServiceWebViewModel> registrosWeb, List<NFe_WebService> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.Data_Alteracao ?? Util.Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo) => BLL.Sync.NfeWebServiceSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns the first local record with the response's Ide, or null when none matches.
        /// </summary>
        protected override NFe_WebService getRegistroForSave(List<NFe_WebService> registrosLocal, NfeWebServiceWebViewModel registroResponse)
        => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<NfeWebServiceWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// Reads a page of local records using the shared GalnoViaBLL.Take and Skip values.
        /// </summary>
        protected override List<NFe_WebService> listRegistrosForUpload() => BLL.Sync.NfeWebServiceSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        protected override List<NFe_WebService> listRegistrosLocal(List<NfeWebServiceWebViewModel> registrosWeb) => NfeWebServiceBLL.listNFeWebServiceByIdes(registrosWeb.Select(i => i.Ide).ToList());

        /// <summary>
        /// Sends the batch through provider.post, not postBulk as the movement classes do.
        /// </summary>
        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<NfeWebServiceWebInputModel> registrosPost) => provider.post(registrosPost);

        /// <summary>
        /// Stores only the last-modified data through NfeWebServiceDAL.
        /// </summary>
        protected override void saveLastModified(NFe_WebService registroParaSalvar) => new DAL.NfeWebServiceDAL().saveLastModified(registroParaSalvar);

        /// <summary>
        /// Filters update-table entries to those whose TableLocal equals TabelaCydaro's
        /// description.
        /// </summary>
        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable) => Sync.NfeWebServiceSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

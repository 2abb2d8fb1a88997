/*
 * Pushes local NCM records to the web service through the WebTemplate hooks. Each sync only
 * uploads. The download-side hooks below match local and web records by Codigo instead of Ide.
 * Local records to send are paged by the shared GalnoViaBLL.Take and Skip values and posted in
 * bulk.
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
    class NcmSyncWebBLL : WebTemplate<Ncm, NcmWebInputModel, NcmWebViewModel>
    {
        NcmProvider provider;

        internal NcmSyncWebBLL() : base(TabelaSyncGalnoVia.Ncm)
        {
            provider = new NcmProvider
            (
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            // Download is never called for NCM, so getWeb and filterRegistrosWebModified only run
            // if the base class calls them itself.
            upload();
        }

        /// <summary>
        /// Pairs records by Codigo. A web record passes only when its DataAlteracao is later than
        /// the local one. A web record with no local match is compared with the default date from
        /// Util.Tool.
        /// </summary>
        protected override IEnumerable<NcmWebViewModel> filterRegistrosWebModified(List<NcmWebViewModel> registrosWeb, List<Ncm> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Codigo.Equals(i.Codigo)
                )?.DataAlteracao ?? Util.Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo) => BLL.Sync.NcmSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns null when no local NCM has the response's Codigo.
        /// </summary>
        protected override Ncm getRegistroForSave(List<Ncm> registrosLocal, NcmWebViewModel registroResponse)
        => registrosLocal.FirstOrDefault(i => i.Codigo.Equals(registroResponse.Codigo));

        protected override List<NcmWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Ncm> listRegistrosForUpload() => BLL.Sync.NcmSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Passes the web Codigo values to the lookup, even though the method is named after Ide.
        /// </summary>
        protected override List<Ncm> listRegistrosLocal(List<NcmWebViewModel> registrosWeb) => NcmBLL.listNcmByIde(registrosWeb.Select(i => i.Codigo).ToList());

        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<NcmWebInputModel> registrosPost) => provider.postBulk(registrosPost);

        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable) => Sync.NcmSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Writes only the last-modified data through NcmDAL.
        /// </summary>
        protected override void saveLastModified(Ncm registroParaSalvar) => new DAL.NcmDAL().saveLastModified(registroParaSalvar);

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Resets paging to the first page of 800 records.
            GalnoViaBLL.Take = 800;
        }
    }
}

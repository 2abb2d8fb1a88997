/*
 * Supplies the WebTemplate hooks for ICMS_UFs against the GalnoVia API through an IcmsUfsProvider
 * built from the bridge host and public token. downloadUploadSync calls only upload. The
 * download-side hooks are still defined: reading web records, loading local rows by Ide, and
 * keeping only the newer ones. Local rows for GalnoViaBLL.DateRangeToSync are listed in pages of
 * Take and Skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.Provider;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using static Entity.Login;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class IcmsUfsSyncWebBLL : WebTemplate<ICMS_UFs, IcmsUfsWebInputModel, IcmsUfsWebViewModel>
    {
        private readonly IcmsUfsProvider provider;

        internal IcmsUfsSyncWebBLL() : base(TabelaSyncGalnoVia.IcmsUfs)
            => provider = new IcmsUfsProvider(get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        
        protected override void downloadUploadSync()
        {
            // There is no download step here, unlike the Grupo sync.
            upload();
        }

        protected override IEnumerable<IcmsUfsWebViewModel> filterRegistrosWebModified(List<IcmsUfsWebViewModel> registrosWeb, List<ICMS_UFs> registrosLocal) =>
            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => IcmsUfsSyncBLL.getCountRegistrosToSync(periodo, true);
       
        /// <summary>
        /// Matches by Ide and returns null when the response has no local counterpart.
        /// </summary>
        protected override ICMS_UFs getRegistroForSave(List<ICMS_UFs> registrosLocal, IcmsUfsWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<IcmsUfsWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<ICMS_UFs> listRegistrosForUpload() => IcmsUfsSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// The Ides are collected into a List before lookup.
        /// </summary>
        protected override List<ICMS_UFs> listRegistrosLocal(List<IcmsUfsWebViewModel> registrosWeb)=> ICMS_UFsBLL.listIcmsUfsByIde(registrosWeb.Select(i => i.Ide).ToList());

        protected override BaseWebViewModel postWeb(List<IcmsUfsWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableLocal) =>
            listTableLocal.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            IcmsUfsSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Last-modified data is saved through ICMS_UFsDAL.
        /// </summary>
        protected override void saveLastModified(ICMS_UFs registroParaSalvar) => new ICMS_UFsDAL().saveLastModified(registroParaSalvar);
    }
}

/*
 * Synchronises ManifestoDestinatarioEvento records with the GalnoVia API by supplying the
 * WebTemplate hooks, using a provider built once from the bridge host and public token.
 * downloadUploadSync runs download before upload. Web records are matched locally by Ide, and the
 * modified-record filter also requires Nsu to match. Local rows for GalnoViaBLL.DateRangeToSync
 * are listed in pages of Take and Skip for posting.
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
    internal class ManifestoDestinatarioEventoSyncWebBLL : WebTemplate<ManifestoDestinatarioEvento,
                                                                       ManifestoDestinatarioEventoWebInputModel,
                                                                       ManifestoDestinatarioEventoWebViewModel>
    {
        private readonly ManifestoDestinatarioEventoProvider provider;

        internal ManifestoDestinatarioEventoSyncWebBLL() : base(TabelaSyncGalnoVia.ManifestoDestinatarioEvento) 
        {
            provider = new ManifestoDestinatarioEventoProvider(get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Web changes are taken in before local rows are uploaded.
            download();
            upload();
        }

        protected override IEnumerable<ManifestoDestinatarioEventoWebViewModel> filterRegistrosWebModified(List<ManifestoDestinatarioEventoWebViewModel> registrosWeb, List<ManifestoDestinatarioEvento> registrosLocal) =>
            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide) && j.Nsu.Equals(i.Nsu))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// Unlike the listing call below, the count is requested with the date range alone and no
        /// extra flag.
        /// </summary>
        protected override int getCountRegistrosToSync(DateRangeVr dateRangeToSync) => ManifestoDestinatarioEventoSyncBLL.getCountRegistrosToSync(dateRangeToSync);

        protected override ManifestoDestinatarioEvento getRegistroForSave(List<ManifestoDestinatarioEvento> registrosLocal, ManifestoDestinatarioEventoWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<ManifestoDestinatarioEventoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<ManifestoDestinatarioEvento> listRegistrosForUpload() => 
            ManifestoDestinatarioEventoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        protected override List<ManifestoDestinatarioEvento> listRegistrosLocal(List<ManifestoDestinatarioEventoWebViewModel> registrosWeb) => 
            ManifestoDestinatarioEventoBLL.listManifestoDestinatarioEventoByIdes(registrosWeb.Select(i => i.Ide).ToList());

        protected override BaseWebViewModel postWeb(List<ManifestoDestinatarioEventoWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(ManifestoDestinatarioEvento registroParaSalvar) => 
            new ManifestoDestinatarioEventoDAL().saveLastModified(registroParaSalvar);
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            ManifestoDestinatarioEventoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }    
}

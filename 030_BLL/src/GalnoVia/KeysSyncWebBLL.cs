/*
 * Supplies the WebTemplate hooks for Keys records, which are matched by Serie rather than Ide in
 * every lookup here. downloadUploadSync only uploads. Records are read from and posted to the
 * GalnoVia API through a KeysProvider built from the bridge host and public token. Local rows come
 * from KeysSyncBLL for GalnoViaBLL.DateRangeToSync, paged by Take and Skip.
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
    internal class KeysSyncWebBLL : WebTemplate<Keys, KeysWebInputModel, KeysWebViewModel>
    {
        private readonly KeysProvider provider;

        internal KeysSyncWebBLL() : base(TabelaSyncGalnoVia.Keys) 
            => provider = new KeysProvider(get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);

        /// <summary>
        /// Upload only, with no download step.
        /// </summary>
        protected override void downloadUploadSync() => upload();
        protected override IEnumerable<KeysWebViewModel> filterRegistrosWebModified(List<KeysWebViewModel> registrosWeb, List<Keys> registrosLocal) =>
            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Serie.Equals(i.Serie))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// The count comes from KeysSyncBLL.getCounRegistrosToSync with the flag set to true, the
        /// same flag passed to listRegistrosToSync below.
        /// </summary>
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => KeysSyncBLL.getCounRegistrosToSync(periodo, true);
       
        protected override Keys getRegistroForSave(List<Keys> registrosLocal, KeysWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i => i.Serie.Equals(registroResponse.Serie));

        protected override List<KeysWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Keys> listRegistrosForUpload() => KeysSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Loads only local keys whose Serie appears in the web batch.
        /// </summary>
        protected override List<Keys> listRegistrosLocal(List<KeysWebViewModel> registrosWeb) => KeysBLL.listKeysBySerie(registrosWeb.Select(i => i.Serie).ToList());

        protected override BaseWebViewModel postWeb(List<KeysWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(Keys registroParaSalvar) => new KeysDAL().saveLastModified(registroParaSalvar);

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Update-table values are paged by the shared Take and Skip.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            KeysSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);           
    }    
}

/*
 * Sends local Cor records to the GalnoVia web API through WebTemplate's entity-specific overrides.
 * Its sync step calls only upload. Unlike the other sync classes, Cor records are paired with web
 * records by Codigo, not by Ide. The download-side overrides, such as the list, filter and save
 * lookups, therefore all key on Codigo.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using DAL.DataRecords;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class CorSyncWebBLL : WebTemplate<Cor, CorWebInputModel, CorWebViewModel>
    {
        /// <summary>
        /// Created in the constructor from the login's GalnoVia host and public token, then reused
        /// for every web call.
        /// </summary>
        CorProvider provider = null;
        internal CorSyncWebBLL() : base(TabelaSyncGalnoVia.Cor)
        {
            provider = new CorProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Only the upload direction runs; no download call is made.
            upload();
        }
        protected override IEnumerable<CorWebViewModel> filterRegistrosWebModified(List<CorWebViewModel> registrosWeb, List<Cor> registrosLocal)
        {
            // Matches by Codigo and keeps a web record only if its DataAlteracao is strictly later
            // than the local one's. A missing local record counts as Tool.getDefaultDateTime().
            // Example: local 09:00 and web 09:01 keeps the record.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Codigo.Equals(i.Codigo))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.CorSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Cor getRegistroForSave(List<Cor> registrosLocal, CorWebViewModel registroResponse)
        {
            // Gives null when no local Cor has the response's Codigo.
            return registrosLocal.FirstOrDefault(i => i.Codigo.Equals(registroResponse.Codigo));
        }
        protected override List<CorWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<Cor> listRegistrosForUpload()
        {
            // Upload pages use the shared static GalnoViaBLL.Take and Skip values.
            return BLL.Sync.CorSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Cor> listRegistrosLocal(List<CorWebViewModel> registrosWeb)
        {
            // Local colors are fetched by the web records' Codigo values, materialized into a list
            // first.
            return CorBLL.listByCodigos(registrosWeb.Select(i => i.Codigo).ToList());
        }
        protected override BaseWebViewModel postWeb(List<CorWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(Cor registroParaSalvar)
        {
            new CorDAL().saveLastModified(registroParaSalvar);
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.CorSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

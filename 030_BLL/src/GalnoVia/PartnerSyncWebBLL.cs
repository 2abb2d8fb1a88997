/*
 * Synchronises Partner records with the GalnoVia web service by filling in the WebTemplate hooks,
 * and the sync override runs upload only. Records to send come from PartnerSyncBLL for the shared
 * date range and paging values in GalnoViaBLL. Local counterparts of web records are found by Ide
 * through PartnerBLL. Timestamps are persisted via PartnerDAL.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class PartnerSyncWebBLL : WebTemplate<Partner, PartnerWebInputModel, PartnerWebViewModel>
    {
        private PartnerProvider provider;
        public PartnerSyncWebBLL() : base(TabelaSyncGalnoVia.Partner)
        {
            // The provider keeps the host and public token present in the login's bridge
            // configuration at construction, so that configuration must be loaded first.
            provider = new PartnerProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<PartnerWebViewModel> filterRegistrosWebModified(List<PartnerWebViewModel> registrosWeb, List<Partner> registrosLocal)
        {
            // Returns web records whose DataAlteracao is strictly later than the local record with
            // the same Ide. When that Ide is missing locally, Tool.getDefaultDateTime() is
            // compared instead. Example: local 14:00 and web 13:59 drops the record.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return PartnerSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Partner getRegistroForSave(List<Partner> registrosLocal, PartnerWebViewModel registroResponse)
        {
            // Returns null when the response's Ide is absent from the local list.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<PartnerWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Partner> listRegistrosForUpload()
        {
            return PartnerSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Partner> listRegistrosLocal(List<PartnerWebViewModel> registrosWeb)
        {
            return PartnerBLL.listPartnerByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<PartnerWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Partner registroParaSalvar)
        {
            PartnerDAL dal = new PartnerDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Retains update entries whose TableLocal matches this table's description exactly,
            // including case.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return PartnerSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Synchronises OS_Tipo records between the local database and the GalnoVia web service through the
 * WebTemplate hooks. Local data is gathered by OsTipoSyncBLL and OS_TipoBLL. Remote data travels
 * through an OsTipoProvider whose host and token come from the login's bridge settings at
 * construction. Records on both sides are matched by Ide, and the sync override performs upload
 * only.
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
    class OsTipoSyncWebBLL : WebTemplate<OS_Tipo, OsTipoWebInputModel, OsTipoWebViewModel>
    {
        private OsTipoProvider provider;
        public OsTipoSyncWebBLL() : base(TabelaSyncGalnoVia.OsTipo)
        {
            // Provider settings are captured at construction time, so the login's bridge
            // configuration has to be in place before this class is instantiated.
            provider = new OsTipoProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<OsTipoWebViewModel> filterRegistrosWebModified(List<OsTipoWebViewModel> registrosWeb, List<OS_Tipo> registrosLocal)
        {
            // Selects web records newer than their local copy. The local Data_Alteracao is taken
            // from the first record with the same Ide, or Tool.getDefaultDateTime() when none
            // exists. The comparison is strict, so web 09:30 against local 09:30 is not treated as
            // modified.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return OsTipoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override OS_Tipo getRegistroForSave(List<OS_Tipo> registrosLocal, OsTipoWebViewModel registroResponse)
        {
            // Finds the local row that a web response refers to, or null if no row has that Ide.
            return registrosLocal.FirstOrDefault(i => registroResponse.Ide.Equals(i.Ide));
        }

        protected override List<OsTipoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<OS_Tipo> listRegistrosForUpload()
        {
            return OsTipoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<OS_Tipo> listRegistrosLocal(List<OsTipoWebViewModel> registrosWeb)
        {
            return OS_TipoBLL.listOsTipoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<OsTipoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(OS_Tipo registroParaSalvar)
        {
            OS_TipoDAL dal = new OS_TipoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Filters by exact, case-sensitive match between TableLocal and the description string
            // of this table's enum value.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return OsTipoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Syncs the financial summary with GalnoVia through the generic WebTemplate, bound to
 * TabelaSyncGalnoVia.ResumoFinanceiro. Unlike the report syncs, the upload is gated by a
 * per-branch setting: it runs only when the stored last-sync date is today, and otherwise that
 * date is moved forward without uploading. Local rows come from the report date and are paged 100
 * at a time with the shared GalnoViaBLL counters. They are posted with post rather than postBulk.
 * Web rows are matched to local rows loaded by Ide, and saveLastModified writes through
 * ResumoFinanceiroDAL.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DALCore;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using static Entity.Tela;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    internal class ResumoFinanceiroSyncWebBLL : WebTemplate<ResumoFinanceiro, ResumoFinanceiroWebInputModel, ResumoFinanceiroWebViewModel>
    {
        private ResumoFinanceiroProvider provider;
        internal ResumoFinanceiroSyncWebBLL()
            : base(TabelaSyncGalnoVia.ResumoFinanceiro)
        {
            provider = new ResumoFinanceiroProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Reads the DataLastSyncFinanceiro setting stored for the current branch under the
            // GalnoVia screen.
            var config = ConfiguracaoBLL.get(Login.get.Filial.Codigo, TELA.TELA_GALNOVIA.ToString(), "DataLastSyncFinanceiro");

            // DateTime.Equals compares the full value, so only a stored value at midnight of today
            // triggers the upload; any other value moves the marker instead.
            if (config.Valor.toDateTime().Equals(DateTime.Today))
                upload();
            else
                ResumoFinanceiroSyncBLL.upDataLastSync(GalnoViaBLL.DateRangeToSync.StartDate.isDefaultDate() ? DateTime.Now : GalnoViaBLL.DateRangeToSync.StartDate);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override IEnumerable<ResumoFinanceiroWebViewModel> filterRegistrosWebModified(List<ResumoFinanceiroWebViewModel> registrosWeb, List<ResumoFinanceiro> registrosLocal)
        {
            // Keeps web rows whose DataAlteracao is later than the local row with the same Ide, or
            // later than Tool.getDefaultDateTime when there is none.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return ResumoFinanceiroSyncBLL.getCountRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio());
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return ResumoFinanceiroSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override ResumoFinanceiro getRegistroForSave(List<ResumoFinanceiro> registrosLocal, ResumoFinanceiroWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ResumoFinanceiroWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<ResumoFinanceiro> listRegistrosForUpload()
        {
            return ResumoFinanceiroSyncBLL.listRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio(), GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override List<ResumoFinanceiro> listRegistrosLocal(List<ResumoFinanceiroWebViewModel> registrosWeb)
        {
            // Loads only local rows whose Ide appears in the web list, so rows absent locally fall
            // back to the default date in filterRegistrosWebModified.
            return ResumoFinanceiroBLL.listResumoFinanceiroByIde(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ResumoFinanceiroWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(ResumoFinanceiro registroParaSalvar)
        {
            var dbLocal = new ResumoFinanceiroDAL();
            dbLocal.saveLastModified(registroParaSalvar);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Uses pages of 100 rather than the 800 used by the report syncs; the counters are
            // static and shared.
            GalnoViaBLL.Take = 100;
        }
    }
}

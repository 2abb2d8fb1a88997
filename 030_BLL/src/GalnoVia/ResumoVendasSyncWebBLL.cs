/*
 * Syncs the sales summary with GalnoVia through the generic WebTemplate, bound to
 * TabelaSyncGalnoVia.ResumoVendas, using a provider built from the logged-in bridge host and
 * token. The sync step always uploads. Rows are selected from the report date of
 * GalnoViaBLL.getDateToSyncRelatorio, paged 100 at a time with the shared Take/Skip counters and
 * sent with post. Web rows are paired with local rows loaded by their Ide, and a saved record gets
 * its last-modified value through ResumoVendasDAL.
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
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    internal class ResumoVendasSyncWebBLL : WebTemplate<ResumoVendas, ResumoVendasWebInputModel, ResumoVendasWebViewModel>
    {
        private ResumoVendasProvider provider;

        internal ResumoVendasSyncWebBLL()
            : base(TabelaSyncGalnoVia.ResumoVendas)
        {
            provider = new ResumoVendasProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override IEnumerable<ResumoVendasWebViewModel> filterRegistrosWebModified(List<ResumoVendasWebViewModel> registrosWeb, List<ResumoVendas> registrosLocal)
        {
            // A web row is modified when its DataAlteracao is later than its Ide match's, or later
            // than Tool.getDefaultDateTime when no local row has that Ide.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // periodo is not used; counting starts at the same report date used for the upload
            // list.
            return ResumoVendasSyncBLL.getCountRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio());
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return ResumoVendasSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override ResumoVendas getRegistroForSave(List<ResumoVendas> registrosLocal, ResumoVendasWebViewModel registroResponse)
        {
            // Returns null when no local row has the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ResumoVendasWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<ResumoVendas> listRegistrosForUpload()
        {
            return ResumoVendasSyncBLL.listRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio(), GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override List<ResumoVendas> listRegistrosLocal(List<ResumoVendasWebViewModel> registrosWeb)
        {
            // Fetches local rows only for the Ide values present in the web list.
            return ResumoVendasBLL.listResumoVendasByIde(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ResumoVendasWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(ResumoVendas registroParaSalvar)
        {
            var dbLocal = new ResumoVendasDAL();
            dbLocal.saveLastModified(registroParaSalvar);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Resets to offset 0 with 100 rows per page, on static counters shared with the other
            // GalnoVia sync classes.
            GalnoViaBLL.Take = 100;
        }
    }
}

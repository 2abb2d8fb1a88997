/*
 * Connects the sales-by-customer report to the generic WebTemplate sync, bound to
 * TabelaSyncGalnoVia.RelVendasPorCliente. Its provider is built from the host and public token of
 * the logged-in bridge config. The sync step only uploads: it reads local rows from the report
 * date given by GalnoViaBLL.getDateToSyncRelatorio, pages through them with the static
 * GalnoViaBLL.Take/Skip counters and posts them in bulk. Web and local rows are paired by Ide, but
 * the local lookup here always returns an empty list.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.GalnoVia;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    internal class RelVendasPorClienteSyncWebBLL : WebTemplate<RelVendasPorClienteWeb, RelVendasPorClienteWebInputModel, RelVendasPorClienteWebViewModel>
    {
        /// <summary>
        /// Built once in the constructor, so a host or token change made after construction is not
        /// picked up by this instance.
        /// </summary>
        private RelVendasPorClienteProvider provider;
        internal RelVendasPorClienteSyncWebBLL()
            : base(TabelaSyncGalnoVia.RelVendasPorCliente)
        {
            provider = new RelVendasPorClienteProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<RelVendasPorClienteWebViewModel> filterRegistrosWebModified(List<RelVendasPorClienteWebViewModel> registrosWeb, List<RelVendasPorClienteWeb> registrosLocal)
        {
            // A web row counts as modified when its DataAlteracao is later than that of the local
            // row with the same Ide; with no match, the value from Tool.getDefaultDateTime stands
            // in, so the row passes only if its own date is later than that default.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // The periodo argument is ignored; the count uses the same report date as
            // listRegistrosForUpload, so the count and the paged list are drawn from one range.
            return RelVendasPorClienteSyncBLL.getCountRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio());
        }

        protected override RelVendasPorClienteWeb getRegistroForSave(List<RelVendasPorClienteWeb> registrosLocal, RelVendasPorClienteWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<RelVendasPorClienteWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<RelVendasPorClienteWeb> listRegistrosForUpload()
        {
            return RelVendasPorClienteSyncBLL.listRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio(), GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override List<RelVendasPorClienteWeb> listRegistrosLocal(List<RelVendasPorClienteWebViewModel> registrosWeb)
        {
            // Returns a new empty list every time, so no web row is compared with local data
            // through this method.
            return new List<RelVendasPorClienteWeb>();
        }

        protected override BaseWebViewModel postWeb(List<RelVendasPorClienteWebInputModel> registrosPost)
        {
            return provider.postBulk(registrosPost);
        }

        protected override void saveLastModified(RelVendasPorClienteWeb registroParaSalvar)
        {
            var dbLocal = new RelVendasPorClienteDAL();
            dbLocal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only entries whose TableLocal equals the description text of TabelaCydaro
            // exactly; entries for any other table are dropped.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return RelVendasPorClienteSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            // Paging restarts at offset 0 with 800 rows per page; the counters are static on
            // GalnoViaBLL, so every sync class that sets them shares them.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

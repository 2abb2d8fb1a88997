/*
 * Brings ContaBancariaMov records from the GalnoVia web API into the local database by supplying
 * WebTemplate's entity-specific overrides. Its sync step calls only download. A provider created
 * from the logged-in bridge configuration fetches the web list for GalnoViaBLL.DateRangeToSync.
 * Those records are paired with local ones by Ide, and only newer web versions pass the filter.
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
    internal class ContaBancariaMovSyncWebBLL : WebTemplate<ContaBancariaMov, ContaBancariaMovWebInputModel, ContaBancariaMovWebViewModel>
    {
        /// <summary>
        /// Created in the constructor and shared by every web call this instance makes.
        /// </summary>
        ContaBancariaMovProvider provider = null;
        internal ContaBancariaMovSyncWebBLL() : base(TabelaSyncGalnoVia.ContaBancariaMov)
        {
            provider = new ContaBancariaMovProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Only the download direction runs here; no upload call is made.
        /// </summary>
        protected override void downloadUploadSync()
        {
            download();
        }
        protected override IEnumerable<ContaBancariaMovWebViewModel> filterRegistrosWebModified(List<ContaBancariaMovWebViewModel> registrosWeb, List<ContaBancariaMov> registrosLocal)
        {
            // A web record passes only if its DataAlteracao is strictly after the local record's
            // with the same Ide, or after Tool.getDefaultDateTime() when no local record exists.
            // Example: local 14:30 and web 14:30 drops the record.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.ContaBancariaMovSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override ContaBancariaMov getRegistroForSave(List<ContaBancariaMov> registrosLocal, ContaBancariaMovWebViewModel registroResponse)
        {
            // Yields null if the local list holds no record with the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<ContaBancariaMovWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<ContaBancariaMov> listRegistrosForUpload()
        {
            // Paging comes from the static GalnoViaBLL.Take and Skip fields, which are shared with
            // the update-table query below.
            return BLL.Sync.ContaBancariaMovSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<ContaBancariaMov> listRegistrosLocal(List<ContaBancariaMovWebViewModel> registrosWeb)
        {
            // Ides are copied into a list before ContaBancariaMovBLL looks them up.
            return ContaBancariaMovBLL.listContaBancariaMovByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<ContaBancariaMovWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(ContaBancariaMov registroParaSalvar)
        {
            new ContaBancariaMovDAL().saveLastModified(registroParaSalvar);
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Filters the update list down to entries whose TableLocal is TabelaCydaro's
            // description.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.ContaBancariaMovSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

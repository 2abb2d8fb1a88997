/*
 * Keeps ContaBancariaCarteira records in step between the local database and the GalnoVia web API
 * by supplying WebTemplate's entity-specific overrides. A provider built from the logged-in bridge
 * configuration handles listing and posting. The Sync BLL, ContaBancariaCarteiraBLL and the DAL
 * handle local counts, listings and last-modified saves. Local and web records are paired by Ide.
 * Each run downloads first and then uploads.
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
    internal class ContaBancariaCarteiraSyncWebBLL : WebTemplate<ContaBancariaCarteira, ContaBancariaCarteiraWebInputModel, ContaBancariaCarteiraWebViewModel>
    {
        /// <summary>
        /// Created once in the constructor from the login's GalnoVia host and public token, then
        /// reused for all web calls.
        /// </summary>
        ContaBancariaCarteiraProvider provider = null;
        internal ContaBancariaCarteiraSyncWebBLL() : base(TabelaSyncGalnoVia.ContaBancariaCarteira)
        {
            provider = new ContaBancariaCarteiraProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Download runs before upload on every sync.
        /// </summary>
        protected override void downloadUploadSync()
        {
            download();
            upload();
        }
        protected override IEnumerable<ContaBancariaCarteiraWebViewModel> filterRegistrosWebModified(List<ContaBancariaCarteiraWebViewModel> registrosWeb, List<ContaBancariaCarteira> registrosLocal)
        {
            // Keeps web records whose DataAlteracao is strictly later than the matching local
            // record's, found by Ide. A missing local record is treated as having
            // Tool.getDefaultDateTime(). Example: local 08:00 and web 09:00 keeps the record,
            // while web 07:00 drops it.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.ContaBancariaCarteiraSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override ContaBancariaCarteira getRegistroForSave(List<ContaBancariaCarteira> registrosLocal, ContaBancariaCarteiraWebViewModel registroResponse)
        {
            // Gives null when the response's Ide has no local counterpart.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<ContaBancariaCarteiraWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<ContaBancariaCarteira> listRegistrosForUpload()
        {
            // Page size and offset come from the shared GalnoViaBLL.Take and Skip. This class does
            // not reset them, so it uses whatever values were left by earlier work.
            return BLL.Sync.ContaBancariaCarteiraSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<ContaBancariaCarteira> listRegistrosLocal(List<ContaBancariaCarteiraWebViewModel> registrosWeb)
        {
            // The Ides are materialized with ToList before the local lookup.
            return ContaBancariaCarteiraBLL.listContaBancariaCarteiraByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<ContaBancariaCarteiraWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(ContaBancariaCarteira registroParaSalvar)
        {
            new ContaBancariaCarteiraDAL().saveLastModified(registroParaSalvar);
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Only update entries whose TableLocal equals TabelaCydaro's description string take
            // part in the sync.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Reads the same shared Take and Skip paging values as the upload listing.
            return BLL.Sync.ContaBancariaCarteiraSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

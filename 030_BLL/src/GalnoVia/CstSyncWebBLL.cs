/*
 * Binds the Cst table to WebTemplate: the constructor builds a CstProvider from the login's bridge
 * host and public token, and each override hands the template one piece of the sync.
 * downloadUploadSync runs only upload, which draws its count and pages of local records from
 * Sync.CstSyncBLL within GalnoViaBLL.DateRangeToSync, Take and Skip, posts them through the
 * provider and records the last-modified stamp through CstDAL.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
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
    /// <summary>
    /// Sends the tax situation codes changed locally to the web; like the other fiscal tables
    /// (Cest), nothing is downloaded.
    /// </summary>
    internal class CstSyncWebBLL : WebTemplate<Cst, CstWebInputModel, CstWebViewModel>
    {
        private CstProvider provider;

        internal CstSyncWebBLL() : base(TabelaSyncGalnoVia.Cst)
        {
            provider = new CstProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync() => upload();

        /// <summary>
        /// A web record is kept only when it is newer than the local one with the same Ide; with no
        /// local match the default date from Tool.getDefaultDateTime() is compared instead, so such
        /// a record passes whenever its date is later than that default.
        /// </summary>
        protected override IEnumerable<CstWebViewModel> filterRegistrosWebModified(List<CstWebViewModel> registrosWeb, List<Cst> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => Sync.CstSyncBLL.getCountRegistrosToSync(periodo, true);

        protected override Cst getRegistroForSave(List<Cst> registrosLocal, CstWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<CstWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Cst> listRegistrosForUpload() => Sync.CstSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Local rows are loaded by Codigo, while getRegistroForSave picks by Ide, so a local Cst
        /// with the same code under a different Ide is loaded but never chosen for saving.
        /// </summary>
        protected override List<Cst> listRegistrosLocal(List<CstWebViewModel> registrosWeb) => CstBLL.listCstByCodigo(registrosWeb.Select(i => i.Codigo).ToList());

        protected override BaseWebViewModel postWeb(List<CstWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(Cst registroParaSalvar) => new CstDAL().saveLastModified(registroParaSalvar);

        /// <summary>
        /// Only entries whose TableLocal equals the TabelaCydaro description are processed.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.CstSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

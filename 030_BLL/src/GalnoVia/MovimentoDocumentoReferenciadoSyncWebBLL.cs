/*
 * Synchronises MovimentoDocumentoReferenciado records between the local database and the GalnoVia
 * web API by filling WebTemplate's hooks, pairing records by Ide. Download runs before upload. Web
 * records are accepted only when newer than their local match, and local rows are uploaded in
 * pages set by the static GalnoViaBLL.Take and Skip over GalnoViaBLL.DateRangeToSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.ViewModel;
using Entity;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using BLL.Sync;
using DAL;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;

namespace BLL.GalnoVia
{
    class MovimentoDocumentoReferenciadoSyncWebBLL : WebTemplate<MovimentoDocumentoReferenciado, MovimentoDocumentoReferenciadoWebInputModel, MovimentoDocumentoReferenciadoWebViewModel>
    {
        private ApiGalnoVia.Provider.MovimentoDocumentoReferenciadoProvider provider;

        internal MovimentoDocumentoReferenciadoSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoDocumentoReferenciado)
        {
            // Host and public token are read from the bridge config once, when the instance is
            // created.
            this.provider = new ApiGalnoVia.Provider.MovimentoDocumentoReferenciadoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }
        /// <summary>
        /// Kept only if the web DataAlteracao is strictly later than that of the local record with
        /// the same Ide. Equal timestamps are skipped, and an Ide absent locally is compared with
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<MovimentoDocumentoReferenciadoWebViewModel> filterRegistrosWebModified(List<MovimentoDocumentoReferenciadoWebViewModel> registrosWeb, List<MovimentoDocumentoReferenciado> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => MovimentoDocumentoReferenciadoSyncBLL.getCountRegistrosToSync(periodo, true);
        /// <summary>
        /// Null when the response Ide has no local row.
        /// </summary>
        protected override MovimentoDocumentoReferenciado getRegistroForSave(List<MovimentoDocumentoReferenciado> registrosLocal, MovimentoDocumentoReferenciadoWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<MovimentoDocumentoReferenciadoWebViewModel> getWeb()
            => this.provider.list(GalnoViaBLL.DateRangeToSync);
        protected override List<MovimentoDocumentoReferenciado> listRegistrosForUpload()
             => MovimentoDocumentoReferenciadoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        /// <summary>
        /// Fetches only the local rows whose Ide appears in the web list.
        /// </summary>
        protected override List<MovimentoDocumentoReferenciado> listRegistrosLocal(List<MovimentoDocumentoReferenciadoWebViewModel> registrosWeb)
            => MovimentoDocumentoReferenciadoBLL.listDocReferenciadoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        protected override BaseWebViewModel postWeb(List<MovimentoDocumentoReferenciadoWebInputModel> registrosPost)
            => this.provider.post(registrosPost);
        protected override void saveLastModified(MovimentoDocumentoReferenciado registroParaSalvar)
        {
            // A new DAL instance is created for each save.
            var reposDAL = new MovimentoDocumentoReferenciadoDAL();
            reposDAL.saveLastModified(registroParaSalvar);
        }
        /// <summary>
        /// Keeps update-table entries whose TableLocal is exactly equal, by Equals, to
        /// TabelaCydaro's description string.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        /// <summary>
        /// Reads values using the same shared Take and Skip that page the upload list.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => MovimentoDocumentoReferenciadoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

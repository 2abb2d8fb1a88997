/*
 * Synchronises ManifestoDestinatario records between the local database and the GalnoVia web API
 * by filling in WebTemplate's hooks. Local and web records are paired by ChaveAcesso, not by Ide,
 * both when choosing changed web records and when finding the local record to save. Upload batches
 * and update-table values are paged by the static GalnoViaBLL.Take and Skip, which other sync
 * classes also read, inside the GalnoViaBLL.DateRangeToSync window.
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
    class ManifestoDestinatarioSyncWebBLL : WebTemplate<ManifestoDestinatario, ManifestoDestinatarioWebInputModel, ManifestoDestinatarioWebViewModel>
    {
        private ApiGalnoVia.Provider.ManifestoDestinatarioProvider provider;

        internal ManifestoDestinatarioSyncWebBLL() : base(TabelaSyncGalnoVia.ManifestoDestinatario)
        {
            // Host and public token are read from the bridge config once, when this instance is
            // built.
            this.provider = new ApiGalnoVia.Provider.ManifestoDestinatarioProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }
        /// <summary>
        /// A web record is kept only if its DataAlteracao is strictly later than that of the local
        /// record with the same ChaveAcesso. With no local match, Tool.getDefaultDateTime() stands
        /// in for the local date. Example: local 10:00 and web 10:05 keeps it, while both at 10:00
        /// drops it. Each web record scans the whole local list.
        /// </summary>
        protected override IEnumerable<ManifestoDestinatarioWebViewModel> filterRegistrosWebModified(List<ManifestoDestinatarioWebViewModel> registrosWeb, List<ManifestoDestinatario> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.ChaveAcesso.Equals(i.ChaveAcesso))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => ManifestoDestinatarioSyncBLL.getCountRegistrosToSync(periodo, true);
        /// <summary>
        /// Returns null when no local record has the response's ChaveAcesso.
        /// </summary>
        protected override ManifestoDestinatario getRegistroForSave(List<ManifestoDestinatario> registrosLocal, ManifestoDestinatarioWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.ChaveAcesso.Equals(registroResponse.ChaveAcesso));
        protected override List<ManifestoDestinatarioWebViewModel> getWeb()
            => this.provider.list(GalnoViaBLL.DateRangeToSync);
        protected override List<ManifestoDestinatario> listRegistrosForUpload()
             => ManifestoDestinatarioSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        /// <summary>
        /// Passes ChaveAcesso values, which is the same key used by filterRegistrosWebModified and
        /// getRegistroForSave.
        /// </summary>
        protected override List<ManifestoDestinatario> listRegistrosLocal(List<ManifestoDestinatarioWebViewModel> registrosWeb)
            => ManifestoDestinatarioBLL.listManifestoDestinatarioByIdes(registrosWeb.Select(i => i.ChaveAcesso).ToList());
        /// <summary>
        /// Sends the whole batch in a single postBulk call.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<ManifestoDestinatarioWebInputModel> registrosPost)
            => this.provider.postBulk(registrosPost);
        protected override void saveLastModified(ManifestoDestinatario registroParaSalvar)
        {
            var manifestoDestinatarioDAL = new ManifestoDestinatarioDAL();
            manifestoDestinatarioDAL.saveLastModified(registroParaSalvar);
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
           => ManifestoDestinatarioSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        protected override List<ManifestoDestinatario> valExistsConflict(List<ManifestoDestinatario> listParcelas)
            => ManifestoDestinatarioSyncBLL.existsListCodigoDuplicadoForWeb(listParcelas);
        /// <summary>
        /// A conflict is another record with a different Ide that carries the same ChaveAcesso.
        /// Returns the first such record, or null when there is none.
        /// </summary>
        protected override ManifestoDestinatario valExistsCodigoDuplicado(ManifestoDestinatario manifestoDestinatario,
            List<ManifestoDestinatario> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(manifestoDestinatario.Ide) &&
                                                            i.ChaveAcesso.Equals(manifestoDestinatario.ChaveAcesso));
        /// <summary>
        /// Instead of renumbering, moves the existing local record onto the incoming Ide and
        /// re-points its evento rows from the old Ide to the new one, so both tables share the key.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(ManifestoDestinatario manifestoDestinatario, List<ManifestoDestinatario> listCodigoDuplicados)
        {
            var registroLocalJaExistente = this.valExistsCodigoDuplicado(manifestoDestinatario, listCodigoDuplicados);
            if (registroLocalJaExistente != null)
            {
                ManifestoDestinatarioBLL.updateIde(registroLocalJaExistente.Ide, manifestoDestinatario.Ide);
                ManifestoDestinatarioEventoBLL.updateManifestoIde(registroLocalJaExistente.Ide, manifestoDestinatario.Ide);
            }
        }
        /// <summary>
        /// Resets paging to the first page of 800 rows. Take and Skip are static on GalnoViaBLL, so
        /// other sync classes that read them see the reset too.
        /// </summary>
        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

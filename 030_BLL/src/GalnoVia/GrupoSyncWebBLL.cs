/*
 * Synchronises local Grupo records with the GalnoVia web API by supplying the table-specific hooks
 * of the WebTemplate base. Web records for GalnoViaBLL.DateRangeToSync come through a
 * GrupoProvider and are matched to local rows by Ide. Local rows are listed in pages of Take and
 * Skip and posted back. downloadUploadSync runs download before upload. Codigo clashes between
 * different groups are settled by giving the local group a new code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.Provider;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using static Entity.Login;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class GrupoSyncWebBLL : WebTemplate<Grupo, GrupoWebInputModel, GrupoWebViewModel>
    {
        private readonly GrupoProvider provider;

        internal GrupoSyncWebBLL() : base(TabelaSyncGalnoVia.Grupo) 
        {
            // Host and public token are read once, when the object is built, so later changes to
            // the bridge config are not seen by this instance.
            provider = new GrupoProvider(get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Download runs first, so web changes reach the local table before local rows are
            // listed for upload.
            download();
            upload();
        }

        /// <summary>
        /// A web record is kept only if its DataAlteracao is strictly later than that of its local
        /// match by Ide. With no local match, the comparison is against Tool.getDefaultDateTime(),
        /// so an unknown record passes whenever its date is later than that default. Equal
        /// timestamps are dropped.
        /// </summary>
        protected override IEnumerable<GrupoWebViewModel> filterRegistrosWebModified(List<GrupoWebViewModel> registrosWeb, List<Grupo> registrosLocal) =>
            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// Returns null when no local row has the response's Ide.
        /// </summary>
        protected override Grupo getRegistroForSave(List<Grupo> registrosLocal, GrupoWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<GrupoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Grupo> listRegistrosForUpload() => GrupoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Loads only the local groups whose Ide appears in the web batch, and the filter and save
        /// lookups search that subset.
        /// </summary>
        protected override List<Grupo> listRegistrosLocal(List<GrupoWebViewModel> registrosWeb) => GrupoBLL.listGrupoByIde(registrosWeb.Select(i => i.Ide));

        protected override BaseWebViewModel postWeb(List<GrupoWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(Grupo registroParaSalvar) => new GrupoDAL().saveLastModified(registroParaSalvar);

        protected override List<Grupo> valExistsConflict(List<Grupo> listGrupo) => GrupoSyncBLL.existListCodigoDuplicado(listGrupo);

        /// <summary>
        /// A clash is a different group (another Ide) that has the same Codigo, so the group never
        /// clashes with its own entry in the list. Returns the first such group, or null.
        /// </summary>
        protected override Grupo valExistsCodigoDuplicado(Grupo grupo, List<Grupo> listCodigoDuplicados) =>
            listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(grupo.Ide) && i.Codigo.Equals(grupo.Codigo));

        protected override void ajustaCodigoDuplicadoParaWeb(Grupo grupo, List<Grupo> listCodigoDuplicados)
        {
            var grupoCodigoDuplicado = valExistsCodigoDuplicado(grupo, listCodigoDuplicados);
            if (grupoCodigoDuplicado != null)
            {
                // On a clash, the group takes GrupoBLL.nextCodigo(), gets SaveWeb = false and has
                // DataAlteracao moved to now. For example, if Codigo 5 is also held by another
                // Ide, this group's 5 is replaced.
                grupo.Codigo = GrupoBLL.nextCodigo();
                grupo.SaveWeb = false;
                grupo.DataAlteracao = DateTime.Now;
            }
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => GrupoSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Keeps only the update-table entries whose TableLocal equals the description string of
        /// TabelaCydaro.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)=>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// The values sent for a table update are paged with the same Take and Skip as the upload
        /// list.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)=>
            GrupoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

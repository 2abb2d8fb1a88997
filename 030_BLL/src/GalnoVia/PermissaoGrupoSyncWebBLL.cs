/*
 * Keeps local Permissao_Grupo records in step with the GalnoVia web service by filling in the
 * hooks that WebTemplate calls during a sync. Downloaded records come from a
 * PermissaoGrupoProvider for DateRangeToSync. They are matched to local rows by Ide and kept only
 * when the web copy is newer. Uploads read local rows from PermissaoGrupoSyncBLL in Take/Skip
 * pages and post them through the same provider.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using ApiGalnoVia.Model;
using static BLL.GalnoVia.GalnoViaBLL;
using DAL;

namespace BLL.GalnoVia
{
    internal class PermissaoGrupoSyncWebBLL : WebTemplate<Permissao_Grupo, ApiGalnoVia.InputModel.PermissaoGrupoWebInputModel, PermissaoGrupoWebViewModel>
    {
        private PermissaoGrupoProvider provider;

        /// <summary>
        /// Host and public token are read from the logged-in bridge configuration once, when this
        /// instance is built, and handed to the provider.
        /// </summary>
        internal PermissaoGrupoSyncWebBLL() : base(TabelaSyncGalnoVia.PermissaoGrupo)
        {
            provider = new PermissaoGrupoProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        /// <summary>
        /// Pushes local changes before pulling web changes; the plan-of-accounts sync classes use
        /// the reverse order.
        /// </summary>
        protected override void downloadUploadSync()
        {
            upload();
            download();
        }

        protected override IEnumerable<PermissaoGrupoWebViewModel> filterRegistrosWebModified(List<PermissaoGrupoWebViewModel> registrosWeb, List<Permissao_Grupo> registrosLocal)
        {
            // A web record passes only when its DataAlteracao is strictly later than that of the
            // local row with the same Ide. With no local match, the local date falls back to
            // Tool.getDefaultDateTime(). Example: local 10:00 and web 10:05 passes; both at 10:05
            // is skipped.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => PermissaoGrupoSyncBLL.getCountRegistrosToSync(periodo, true);
        /// <summary>
        /// Yields null when no local row carries the response's Ide.
        /// </summary>
        protected override Permissao_Grupo getRegistroForSave(List<Permissao_Grupo> registrosLocal, PermissaoGrupoWebViewModel registroResponse) => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<PermissaoGrupoWebViewModel> getWeb() => provider.list(DateRangeToSync);
        protected override List<Permissao_Grupo> listRegistrosForUpload() => PermissaoGrupoSyncBLL.listRegistrosToSync(DateRangeToSync, Take, Skip, true);
        /// <summary>
        /// Loads local rows for exactly the Ides present in the web batch, which
        /// filterRegistrosWebModified then compares against.
        /// </summary>
        protected override List<Permissao_Grupo> listRegistrosLocal(List<PermissaoGrupoWebViewModel> registrosWeb) => PermissaoGrupoBLL.listPermissaoGrupoByIde(registrosWeb.Select(i => i.Ide).ToList());
        protected override BaseWebViewModel postWeb(List<PermissaoGrupoWebInputModel> registrosPost) => provider.post(registrosPost);
        protected override void saveLastModified(Permissao_Grupo registroParaSalvar) => new Permissao_GrupoDAL().saveLastModified(registroParaSalvar);
        /// <summary>
        /// Keeps only table-update entries whose TableLocal equals the description text of
        /// TabelaCydaro.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
                listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => PermissaoGrupoSyncBLL.getListValuesUpdateTable(updateTable, Take, Skip);
    }
}

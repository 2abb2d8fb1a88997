/*
 * Synchronises Permissao_Grupo_Filial records with the GalnoVia web service through the
 * WebTemplate hooks, running download before upload. Unlike the Ide-keyed tables, the modification
 * filter pairs web and local rows by group Ide plus branch code. Saving a response still locates
 * the local row by Ide. Local lookups go through PermissaoGrupoFilialBLL, and the remote side goes
 * through a PermissaoGrupoFilialProvider built from the login's bridge host and token.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class PermissaoGrupoFilialSyncWebBLL : WebTemplate<Permissao_Grupo_Filial, PermissaoGrupoFilialWebInputModel, PermissaoGrupoFilialWebViewModel>
    {
        private PermissaoGrupoFilialProvider provider;

        internal PermissaoGrupoFilialSyncWebBLL() : base(TabelaSyncGalnoVia.PermissaoGrupoFilial)
        {
            // Host and token are taken from the login's bridge settings once, at construction.
            provider = new PermissaoGrupoFilialProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<PermissaoGrupoFilialWebViewModel> filterRegistrosWebModified(List<PermissaoGrupoFilialWebViewModel> registrosWeb, List<Permissao_Grupo_Filial> registrosLocal)
        {
            // Matches on the pair Grupo__Ide and Filial__Codigo rather than Ide, and keeps a web
            // row only when its DataAlteracao is strictly later than that local row's
            // Data_Alteracao. Tool.getDefaultDateTime() is used when no pair matches. Example:
            // group G with branch 3 at local 10:00 and web 10:01 keeps the row.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Grupo__Ide.Equals(i.Grupo__Ide) && j.Filial__Codigo.Equals(i.Filial__Codigo))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return PermissaoGrupoFilialSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Permissao_Grupo_Filial getRegistroForSave(List<Permissao_Grupo_Filial> registrosLocal, PermissaoGrupoFilialWebViewModel registroResponse)
        {
            // Resolves the local row by Ide, a different key from the group and branch pair used
            // in the modification filter. Returns null when no Ide matches.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<PermissaoGrupoFilialWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Permissao_Grupo_Filial> listRegistrosForUpload()
        {
            return PermissaoGrupoFilialSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Permissao_Grupo_Filial> listRegistrosLocal(List<PermissaoGrupoFilialWebViewModel> registrosWeb)
        {
            // The whole web list is passed rather than a list of Ides, so the lookup can use
            // whatever fields listForWeb needs.
            return PermissaoGrupoFilialBLL.listForWeb(registrosWeb);
        }

        protected override BaseWebViewModel postWeb(List<PermissaoGrupoFilialWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Permissao_Grupo_Filial registroParaSalvar)
        {
            Permissao_Grupo_FilialDAL dal = new Permissao_Grupo_FilialDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps entries whose TableLocal equals this table's description string under
            // case-sensitive comparison.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Values, like the count and upload list, come from PermissaoGrupoFilialSyncBLL.
            return PermissaoGrupoFilialSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

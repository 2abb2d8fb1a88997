/*
 * Synchronises local Permissao records with the GalnoVia web service through the hooks of
 * WebTemplate. Web data is listed by a PermissaoProvider for DateRangeToSync, paired with local
 * rows by Ide, and accepted only when it carries a later change date. Local rows for upload come
 * from PermissaoSyncBLL in Take/Skip pages and are posted through the provider.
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
    internal class PermissaoSyncWebBLL : WebTemplate<Permissao, ApiGalnoVia.InputModel.PermissaoWebInputModel, PermissaoWebViewModel>
    {
        private PermissaoProvider provider;

        /// <summary>
        /// The provider captures the bridge host and public token at construction, so it uses the
        /// configuration current at that moment.
        /// </summary>
        internal PermissaoSyncWebBLL() : base(TabelaSyncGalnoVia.Permissao)
        {
            provider = new PermissaoProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        /// <summary>
        /// Upload runs first, then download.
        /// </summary>
        protected override void downloadUploadSync()
        {
            upload();
            download();
        }

        protected override IEnumerable<PermissaoWebViewModel> filterRegistrosWebModified(List<PermissaoWebViewModel> registrosWeb, List<Permissao> registrosLocal)
        {
            // Keeps web records changed strictly after their local counterpart (same Ide). A
            // record with no local counterpart is compared with Tool.getDefaultDateTime(). Equal
            // timestamps are dropped, so an unchanged record is not downloaded again.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => PermissaoSyncBLL.getCountRegistrosToSync(periodo, true);
        /// <summary>
        /// Returns the local row matching the response by Ide, or null if none exists.
        /// </summary>
        protected override Permissao getRegistroForSave(List<Permissao> registrosLocal, PermissaoWebViewModel registroResponse) => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<PermissaoWebViewModel> getWeb() => provider.list(DateRangeToSync);
        protected override List<Permissao> listRegistrosForUpload() => PermissaoSyncBLL.listRegistrosToSync(DateRangeToSync, Take, Skip, true);
        /// <summary>
        /// Fetches only the local rows whose Ide appears in the downloaded list.
        /// </summary>
        protected override List<Permissao> listRegistrosLocal(List<PermissaoWebViewModel> registrosWeb) => PermissaoBLL.listPermissaoByIde(registrosWeb.Select(i => i.Ide).ToList());
        protected override BaseWebViewModel postWeb(List<PermissaoWebInputModel> registrosPost) => provider.post(registrosPost);
        protected override void saveLastModified(Permissao registroParaSalvar) => new PermissaoDAL().saveLastModified(registroParaSalvar);
        /// <summary>
        /// Restricts table updates to those addressed to TabelaCydaro's description string.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
                listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => PermissaoSyncBLL.getListValuesUpdateTable(updateTable, Take, Skip);
    }
}

/*
 * Synchronises OS_Situacao records with the GalnoVia web service by overriding the hooks of
 * WebTemplate, which drives the sequence. Local rows come from OsSituacaoSyncBLL and
 * OS_SituacaoBLL. Remote rows come from an OsSituacaoProvider built once in the constructor. Both
 * sides are paired by Ide. The sync override here runs only the upload step.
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
    class OsSituacaoSyncWebBLL : WebTemplate<OS_Situacao, OsSituacaoWebInputModel, OsSituacaoWebViewModel>
    {
        private OsSituacaoProvider provider;
        public OsSituacaoSyncWebBLL() : base(TabelaSyncGalnoVia.OsSituacao)
        {
            // Host and public token are read from the current login's bridge settings when the
            // object is built. That configuration must therefore exist before construction, and
            // later changes to it do not reach this provider.
            provider = new OsSituacaoProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<OsSituacaoWebViewModel> filterRegistrosWebModified(List<OsSituacaoWebViewModel> registrosWeb, List<OS_Situacao> registrosLocal)
        {
            // A web record is kept only when its DataAlteracao is strictly later than the
            // Data_Alteracao of the local record with the same Ide. With no local match,
            // Tool.getDefaultDateTime() stands in for the local date. Example: local 10:00 and web
            // 11:00 keeps the record, while two equal times drop it.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return OsSituacaoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override OS_Situacao getRegistroForSave(List<OS_Situacao> registrosLocal, OsSituacaoWebViewModel registroResponse)
        {
            // Yields null when no local record shares the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<OsSituacaoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<OS_Situacao> listRegistrosForUpload()
        {
            return OsSituacaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<OS_Situacao> listRegistrosLocal(List<OsSituacaoWebViewModel> registrosWeb)
        {
            return OS_SituacaoBLL.listOsSituacaoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<OsSituacaoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(OS_Situacao registroParaSalvar)
        {
            OS_SituacaoDAL dal = new OS_SituacaoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return OsSituacaoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only entries whose TableLocal text equals this table's description, using
            // case-sensitive ordinal string equality, so a difference in casing excludes an entry.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }
    }
}

/*
 * Synchronizes FormaPagamento records with the remote service by overriding WebTemplate's hooks.
 * The constructor builds a FormaPagamentoProvider from the login's bridge host and public token.
 * FormaPagamentoSyncBLL, FormaPagamentoBLL and FormaPagamentoDAL serve the local side. Each sync
 * call downloads and then uploads. Paging comes from the static Take and Skip on GalnoViaBLL; this
 * class does not reset them.
 */
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Util.CustomClasses;
using ApiGalnoVia.Model;
using DevExpress.DataAccess;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using BLL.Sync;

namespace BLL.GalnoVia
{
    class FormaPagamentoSyncWebBLL : WebTemplate<FormaPagamento, FormaPagamentoWebInputModel, FormaPagamentoWebViewModel>
    {
        private FormaPagamentoProvider provider;
        internal FormaPagamentoSyncWebBLL() : base (TabelaSyncGalnoVia.FormaPagamento)
        {
            // Host and token are captured when the instance is constructed.
            provider = new FormaPagamentoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            // Download is ordered before upload.
            this.download();
            this.upload();
        }
        protected override IEnumerable<FormaPagamentoWebViewModel> filterRegistrosWebModified(List<FormaPagamentoWebViewModel> registrosWeb, List<FormaPagamento> registrosLocal)
        {
            // Only web records that are newer than their local counterpart, matched by Ide, pass.
            // A missing local counterpart compares as Tool.getDefaultDateTime(). Example: local
            // 12:00 and web 12:30 passes.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FormaPagamentoSyncBLL.getCountRegistrosToSync(periodo, true);
        }
        protected override FormaPagamento getRegistroForSave(List<FormaPagamento> registrosLocal, FormaPagamentoWebViewModel registroResponse)
        {
            // Gives null for a response Ide with no local record; the first match wins if there
            // are several.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<FormaPagamentoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<FormaPagamento> listRegistrosForUpload()
        {
            // The page is defined by whatever Take and Skip GalnoViaBLL holds at the time of the
            // call, within DateRangeToSync.
            return FormaPagamentoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }
        protected override List<FormaPagamento> listRegistrosLocal(List<FormaPagamentoWebViewModel> registrosWeb)
        {
            // Fetches local rows only for the Ides received from the web.
            return FormaPagamentoBLL.listFormaPagamentoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<FormaPagamentoWebInputModel> registrosPost)
        {
            // The batch is sent with post, not postBulk.
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(FormaPagamento registroParaSalvar)
        {
            FormaPagamentoDAL dal = new FormaPagamentoDAL();
            // Each call uses a newly created DAL instance.
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Update entries for other tables are discarded by exact comparison with
            // TabelaCydaro's description.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Delegates to FormaPagamentoSyncBLL, paged by the shared Take and Skip.
            return FormaPagamentoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

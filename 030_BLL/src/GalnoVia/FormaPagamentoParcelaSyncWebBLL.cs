/*
 * Synchronizes FormaPagamentoParcela records with the remote service through the WebTemplate
 * hooks. A FormaPagamentoParcelaProvider, created in the constructor from the login's bridge host
 * and public token, handles the remote list and post. FormaPagamentoParcelaSyncBLL,
 * FormaPagamentoParcelaBLL and FormaPagamentoParcelaDAL handle the local data. A sync call
 * downloads first and then uploads. Upload and table-update paging read the static Take and Skip
 * held on GalnoViaBLL.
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
    class FormaPagamentoParcelaSyncWebBLL : WebTemplate<FormaPagamentoParcela, FormaPagamentoParcelaWebInputModel, FormaPagamentoParcelaWebViewModel>
    {
        private FormaPagamentoParcelaProvider provider;
        internal FormaPagamentoParcelaSyncWebBLL() : base (TabelaSyncGalnoVia.FormaPagamentoParcela)
        {
            // The provider is created once per instance and reused for both the list call and the
            // post call.
            provider = new FormaPagamentoParcelaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            // Download comes before upload inside every sync call.
            this.download();
            this.upload();
        }
        protected override IEnumerable<FormaPagamentoParcelaWebViewModel> filterRegistrosWebModified(List<FormaPagamentoParcelaWebViewModel> registrosWeb, List<FormaPagamentoParcela> registrosLocal)
        {
            // Selects web records whose DataAlteracao is later than that of the local record with
            // the same Ide. When there is no such local record, the comparison falls back to
            // Tool.getDefaultDateTime(). Example: local 08:00 and web 09:00 is selected; web 07:00
            // is skipped.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // Counts local records for the given period; the call passes the same true flag that
            // listRegistrosToSync receives.
            return FormaPagamentoParcelaSyncBLL.getCountRegistrosToSync(periodo, true);
        }
        protected override FormaPagamentoParcela getRegistroForSave(List<FormaPagamentoParcela> registrosLocal, FormaPagamentoParcelaWebViewModel registroResponse)
        {
            // Returns the first local record whose Ide matches the response, or null if there is
            // none.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<FormaPagamentoParcelaWebViewModel> getWeb()
        {
            // The remote list uses the same shared DateRangeToSync period as the local upload
            // query.
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<FormaPagamentoParcela> listRegistrosForUpload()
        {
            // No resetValuesTakeSkip override here, so paging uses whatever Take and Skip the
            // shared GalnoViaBLL currently holds.
            return FormaPagamentoParcelaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }
        protected override List<FormaPagamentoParcela> listRegistrosLocal(List<FormaPagamentoParcelaWebViewModel> registrosWeb)
        {
            // The local lookup is limited to the Ides present in the web batch.
            return FormaPagamentoParcelaBLL.listFormaPagamentoParcelaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<FormaPagamentoParcelaWebInputModel> registrosPost)
        {
            // Posts the whole batch in a single call to the provider's post.
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(FormaPagamentoParcela registroParaSalvar)
        {
            FormaPagamentoParcelaDAL dal = new FormaPagamentoParcelaDAL();
            // A new DAL is created for every saved record.
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // The string comparison is exact, so TableLocal must match the description text of
            // TabelaCydaro character for character.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Reads the table-update values one page at a time, using the shared GalnoViaBLL Take
            // and Skip.
            return FormaPagamentoParcelaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Synchronizes Financeiro_Conta records with the remote service by overriding the hooks of
 * WebTemplate. A FinanceiroContaProvider, built once in the constructor, lists remote records and
 * sends them in bulk. FinanceiroContaSyncBLL, Financeiro_ContaBLL and Financeiro_ContaDAL read and
 * write the local side. Each sync call downloads and then uploads. Paging for uploads and table
 * updates reads the static Take and Skip on GalnoViaBLL, and resetValuesTakeSkip here resets them
 * to a first page of 800 rows.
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
    class FinanceiroContaSyncWebBLL : WebTemplate<Financeiro_Conta, FinanceiroContaWebInputModel, FinanceiroContaWebViewModel>
    {
        private FinanceiroContaProvider provider;
        internal FinanceiroContaSyncWebBLL() : base (TabelaSyncGalnoVia.FinanceiroConta)
        {
            // Host and public token are read from the login's bridge config only here, when the
            // object is built, and the provider keeps them for every call.
            provider = new FinanceiroContaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            // Download always runs before upload within one sync call.
            this.download();
            this.upload();
        }
        protected override IEnumerable<FinanceiroContaWebViewModel> filterRegistrosWebModified(List<FinanceiroContaWebViewModel> registrosWeb, List<Financeiro_Conta> registrosLocal)
        {
            // A web record is kept only if it is newer than the local record with the same Ide.
            // With no local match, the default date is compared instead. Example: local 10:00 and
            // web 10:05 is kept; equal times are dropped.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FinanceiroContaSyncBLL.getCountRegistrosToSync(periodo, true);
        }
        protected override Financeiro_Conta getRegistroForSave(List<Financeiro_Conta> registrosLocal, FinanceiroContaWebViewModel registroResponse)
        {
            // Returns null when no local record has the response's Ide. If Ides repeat, the first
            // in list order is used.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<FinanceiroContaWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<Financeiro_Conta> listRegistrosForUpload()
        {
            // Take and Skip are shared statics on GalnoViaBLL, so this page depends on their
            // values when the call is made.
            return FinanceiroContaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }
        protected override List<Financeiro_Conta> listRegistrosLocal(List<FinanceiroContaWebViewModel> registrosWeb)
        {
            // Loads only the local rows whose Ide appears in the web batch;
            // filterRegistrosWebModified and getRegistroForSave search this list.
            return Financeiro_ContaBLL.listFinanceiroContaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<FinanceiroContaWebInputModel> registrosPost)
        {
            // This entity is sent with postBulk, while the other sync classes here call post.
            return provider.postBulk(registrosPost);
        }
        protected override void saveLastModified(Financeiro_Conta registroParaSalvar)
        {
            Financeiro_ContaDAL dal = new Financeiro_ContaDAL();
            // A fresh DAL is created on each call, so this object keeps no DAL state.
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only update entries whose TableLocal string exactly equals the description of
            // this instance's TabelaCydaro value.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return FinanceiroContaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Starts paging from the first row with pages of 800.
            GalnoViaBLL.Take = 800;
        }
    }
}

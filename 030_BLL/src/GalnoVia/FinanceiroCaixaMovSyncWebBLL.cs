/*
 * Synchronizes Financeiro_Caixa_Mov records with the GalnoVia API in both directions through the
 * WebTemplate hooks, first downloading and then uploading. Web records for
 * GalnoViaBLL.DateRangeToSync are matched to local rows by Ide and kept only when newer. Local
 * rows are then listed page by page with the shared Take and Skip values and posted through the
 * provider. Saving differs from the sibling classes: each downloaded record is given a number and
 * then saved through Financeiro_Caixa_MovBLL instead of a DAL saveLastModified call.
 */
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using BLL.Sync;
using DAL;
using Entity;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using static Util.Tool;

namespace BLL.GalnoVia
{
    /// <summary>
    /// Provider da API usada nessa classe é a <see cref="ApiGalnoVia.Provider.FinanceiroCaixaMovProvider"/>!!
    /// </summary>
    internal class FinanceiroCaixaMovSyncWebBLL : WebTemplate<Financeiro_Caixa_Mov, ApiGalnoVia.InputModel.FinanceiroCaixaMovWebInputModel, ApiGalnoVia.ViewModel.FinanceiroCaixaMovWebViewModel>
    {
        private ApiGalnoVia.Provider.FinanceiroCaixaMovProvider provider;

        internal FinanceiroCaixaMovSyncWebBLL() : base(TabelaSyncGalnoVia.FinanceiroCaixaMov)
        {
            // The provider is built once from the logged-in bridge's host and public token.
            provider = new ApiGalnoVia.Provider.FinanceiroCaixaMovProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Download is called before upload within one sync pass.
            download();
            upload();
        }

        protected override IEnumerable<ApiGalnoVia.ViewModel.FinanceiroCaixaMovWebViewModel> filterRegistrosWebModified(List<ApiGalnoVia.ViewModel.FinanceiroCaixaMovWebViewModel> registrosWeb, List<Financeiro_Caixa_Mov> registrosLocal)
        {
            // The local timestamp here is Data_Alteracao. A web record passes only when its
            // DataAlteracao is strictly later, so equal times are skipped. A missing local row
            // falls back to getDefaultDateTime().
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FinanceiroCaixaMovSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Financeiro_Caixa_Mov getRegistroForSave(List<Financeiro_Caixa_Mov> registrosLocal, ApiGalnoVia.ViewModel.FinanceiroCaixaMovWebViewModel registroResponse)
        {
            // Yields null when the Ide is absent locally; with duplicate Ide values the first
            // match is used.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ApiGalnoVia.ViewModel.FinanceiroCaixaMovWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Financeiro_Caixa_Mov> listRegistrosForUpload()
        {
            // Upload paging depends on the static GalnoViaBLL.Take and GalnoViaBLL.Skip values
            // shared by all sync classes.
            return FinanceiroCaixaMovSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Financeiro_Caixa_Mov> listRegistrosLocal(List<ApiGalnoVia.ViewModel.FinanceiroCaixaMovWebViewModel> registrosWeb)
        {
            // Restricts the local query to the Ide values received from the web.
            return Financeiro_Caixa_MovBLL.listFinanceiroCaixaMovByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<ApiGalnoVia.InputModel.FinanceiroCaixaMovWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Financeiro_Caixa_Mov registroParaSalvar)
        {
            new Financeiro_Caixa_MovDAL();
            // This call runs before save on the same object, so any change it makes to the record
            // is included in what save persists.
            Financeiro_Caixa_MovBLL.nextCaixaMovNumeroForBridge(registroParaSalvar);
            // Persistence goes through the business layer's save method rather than a DAL
            // saveLastModified call.
            Financeiro_Caixa_MovBLL.save(registroParaSalvar);
        }

        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate)
        {
            // Filters update entries to those whose TableLocal matches the description of
            // TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable)
        {
            return FinanceiroCaixaMovSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

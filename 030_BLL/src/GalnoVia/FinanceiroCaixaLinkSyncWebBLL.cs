/*
 * Synchronizes Financeiro_Caixa_Link records with the GalnoVia API by filling in the WebTemplate
 * hooks. getWeb fetches web records for GalnoViaBLL.DateRangeToSync, and listRegistrosLocal loads
 * the local rows with the same Ide values. filterRegistrosWebModified keeps only web records newer
 * than their local copies, and getRegistroForSave pairs each response with its local row before
 * saveLastModified persists it. The sync entry point runs only the download direction, although
 * upload hooks are still supplied.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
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
    /// Provider da API usada nessa classe é a <see cref="FinanceiroCaixaLinkProvider"/>!!
    /// </summary>
    internal class FinanceiroCaixaLinkSyncWebBLL : WebTemplate<Financeiro_Caixa_Link, FinanceiroCaixaLinkWebInputModel, FinanceiroCaixaLinkWebViewModel>
    {
        private FinanceiroCaixaLinkProvider provider;

        internal FinanceiroCaixaLinkSyncWebBLL() : base(TabelaSyncGalnoVia.FinanceiroCaixaLink)
        {
            // Host and public token are read from the logged-in bridge configuration once, at
            // construction, so a changed configuration needs a new instance.
            provider = new FinanceiroCaixaLinkProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Only download is called here, so listRegistrosForUpload and postWeb are not reached
            // through this method.
            download();
        }

        protected override IEnumerable<FinanceiroCaixaLinkWebViewModel> filterRegistrosWebModified(List<FinanceiroCaixaLinkWebViewModel> registrosWeb, List<Financeiro_Caixa_Link> registrosLocal)
        {
            // A web record passes only when its DataAlteracao is strictly later than the local
            // one. For example, local 10:00 against web 10:05 passes, but equal times do not. When
            // no local row matches, the comparison uses getDefaultDateTime() instead.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FinanceiroCaixaLinkSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Financeiro_Caixa_Link getRegistroForSave(List<Financeiro_Caixa_Link> registrosLocal, FinanceiroCaixaLinkWebViewModel registroResponse)
        {
            // Returns null when no local row has the response's Ide; if several rows match, the
            // first one wins.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<FinanceiroCaixaLinkWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Financeiro_Caixa_Link> listRegistrosForUpload()
        {
            // Upload candidates are read one page at a time using the shared static Take and Skip
            // values.
            return FinanceiroCaixaLinkSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Financeiro_Caixa_Link> listRegistrosLocal(List<FinanceiroCaixaLinkWebViewModel> registrosWeb)
        {
            // Only the Ide values that came from the web are looked up, so the other hooks search
            // this narrowed list rather than the whole table.
            return Financeiro_Caixa_LinkBLL.listFinanceiroCaixaLinkByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<FinanceiroCaixaLinkWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Financeiro_Caixa_Link registroParaSalvar)
        {
            new DAL.Financeiro_Caixa_LinkDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only the update entries whose TableLocal equals the description of
            // TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable)
        {
            return FinanceiroCaixaLinkSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

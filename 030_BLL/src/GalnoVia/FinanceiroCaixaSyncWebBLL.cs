/*
 * Synchronizes Financeiro_Caixa records with the GalnoVia API, first downloading newer web records
 * and then uploading local ones. Web and local records are matched by Ide, and a web record is
 * applied only when its DataAlteracao is strictly later than the local Data_Alteracao. Before each
 * downloaded record is saved, the cash register may be initialized for its filial, caixa and date.
 * Uploads use the provider's bulk post. This class also sets its own paging, restarting the shared
 * GalnoViaBLL Skip at 0 with a Take of 800.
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
    /// Provider da API usada nessa classe é a <see cref="ApiGalnoVia.Provider.FinanceiroCaixaProvider"/>!!
    /// </summary>
    internal class FinanceiroCaixaSyncWebBLL : WebTemplate<Financeiro_Caixa, ApiGalnoVia.InputModel.FinanceiroCaixaWebInputModel, ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel>
    {
        private ApiGalnoVia.Provider.FinanceiroCaixaProvider provider;

        internal FinanceiroCaixaSyncWebBLL() : base(TabelaSyncGalnoVia.FinanceiroCaixa)
        {
            // Host and token come from the logged-in bridge configuration at construction time.
            provider = new ApiGalnoVia.Provider.FinanceiroCaixaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel> filterRegistrosWebModified(List<ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel> registrosWeb, List<Financeiro_Caixa> registrosLocal)
        {
            // For example, local 09:00 and web 09:30 passes; equal timestamps do not. When no
            // local row matches, the comparison uses getDefaultDateTime() instead.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FinanceiroCaixaSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Financeiro_Caixa getRegistroForSave(List<Financeiro_Caixa> registrosLocal, ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel registroResponse)
        {
            // Null means the record does not exist locally; duplicates resolve to the first match.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Financeiro_Caixa> listRegistrosForUpload()
        {
            // Pages through local records with the shared static Take and Skip;
            // resetValuesTakeSkip below sets their starting values for this class.
            return FinanceiroCaixaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Financeiro_Caixa> listRegistrosLocal(List<ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel> registrosWeb)
        {
            return Financeiro_CaixaBLL.listFinanceiroCaixaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<ApiGalnoVia.InputModel.FinanceiroCaixaWebInputModel> registrosPost)
        {
            // The batch is sent through postBulk, unlike the sibling sync classes, which call
            // post.
            return provider.postBulk(registrosPost);
        }

        protected override void saveLastModified(Financeiro_Caixa registroParaSalvar)
        {
            // Initialization happens only when valInicializarCaixa returns true for this record's
            // filial code, caixa code, date and Caixa_MovIde. setInicializarCaixa receives the
            // whole Caixa object and Usuario_Caixa rather than the codes.
            if (Financeiro_CaixaBLL.valInicializarCaixa(registroParaSalvar.Filial.Codigo, registroParaSalvar.Caixa.Codigo, registroParaSalvar.Data, registroParaSalvar.Caixa_MovIde))
                Financeiro_CaixaBLL.setInicializarCaixa(registroParaSalvar.Filial.Codigo, registroParaSalvar.Caixa, registroParaSalvar.Data, registroParaSalvar.Usuario_Caixa);

            // Runs after the initialization check, so any initialization is done before this
            // record is written.
            new Financeiro_CaixaDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable)
        {
            // Update-table values are read with the same shared Take and Skip paging.
            return FinanceiroCaixaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            // These are static values on GalnoViaBLL, so the reset also affects any later reader
            // of Skip and Take, not just this instance.
            GalnoViaBLL.Skip = 0;
            // With Skip 0 and Take 800, the first page covers rows 0 to 799.
            GalnoViaBLL.Take = 800;
        }
    }
}

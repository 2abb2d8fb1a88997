/*
 * Synchronizes FinanceiroContaContrato records with the GalnoVia API, first downloading and then
 * uploading. Web records for GalnoViaBLL.DateRangeToSync are matched to local rows by Ide and
 * applied only when their DataAlteracao is strictly later. On the upload side, it resolves
 * Sequencia collisions. valExistsConflict gathers contracts whose Sequencia is duplicated, and
 * valExistsCodigoDuplicado finds a different contract sharing a given contract's Sequencia.
 * ajustaCodigoDuplicadoParaWeb then gives the contract a fresh Sequencia and pushes the change to
 * the linked Financeiro_Conta.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Entity;
using System;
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
    /// Provider da API usada nessa classe é a <see cref="FinanceiroContaContratoProvider"/>!!
    /// </summary>
    internal class FinanceiroContaContratoSyncWebBLL : WebTemplate<FinanceiroContaContrato, FinanceiroContaContratoWebInputModel, FinanceiroContaContratoWebViewModel>
    {
        private FinanceiroContaContratoProvider provider;

        internal FinanceiroContaContratoSyncWebBLL() : base(TabelaSyncGalnoVia.FinanceiroContaContrato)
        {
            // The provider is created once from the logged-in bridge's host and public token.
            provider = new FinanceiroContaContratoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<FinanceiroContaContratoWebViewModel> filterRegistrosWebModified(List<FinanceiroContaContratoWebViewModel> registrosWeb, List<FinanceiroContaContrato> registrosLocal)
        {
            // Strictly later only: local 14:00 against web 14:00 is skipped. With no local row,
            // the web date is compared against getDefaultDateTime().
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FinanceiroContaContratoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override FinanceiroContaContrato getRegistroForSave(List<FinanceiroContaContrato> registrosLocal, FinanceiroContaContratoWebViewModel registroResponse)
        {
            // Returns null for an Ide not found locally; the first match wins if Ide values
            // repeat.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<FinanceiroContaContratoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<FinanceiroContaContrato> listRegistrosForUpload()
        {
            // Reads one page of upload candidates using the shared static Take and Skip.
            return FinanceiroContaContratoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<FinanceiroContaContrato> listRegistrosLocal(List<FinanceiroContaContratoWebViewModel> registrosWeb)
        {
            return FinanceiroContaContratoBLL.listFinanceiroContaContratoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<FinanceiroContaContratoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(FinanceiroContaContrato registroParaSalvar)
        {
            // Persists the downloaded contract through the DAL's saveLastModified.
            new DAL.FinanceiroContaContratoDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable)
        {
            return FinanceiroContaContratoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void ajustaCodigoDuplicadoParaWeb(FinanceiroContaContrato contrato, List<FinanceiroContaContrato> listCodigoDuplicados)
        {
            // The result is null unless another contract, with a different Ide, already uses this
            // Sequencia.
            var exists = valExistsCodigoDuplicado(contrato, listCodigoDuplicados);
            // A Sequencia of zero is renumbered even without a collision. For example, contract A
            // with Sequencia 5, alongside contract B with Sequencia 5 and another Ide, gets a new
            // number. A alone in the list keeps 5.
            if (contrato.Sequencia.isZero() || exists != null)
            {
                // The next Sequencia comes from FinanceiroContaContratoBLL, not from the duplicate
                // list.
                contrato.Sequencia = FinanceiroContaContratoBLL.getNextSequencia();
                // SaveWeb is cleared and DataAlteracao is stamped with the current time, so the
                // renumbered contract is marked as locally changed.
                contrato.SaveWeb = false;
                contrato.DataAlteracao = DateTime.Now;
                // The contract's new state is propagated to its Financeiro_Conta through the
                // FinanceiroConta__Ide link.
                Financeiro_ContaBLL.updateWebFromContrato(contrato.FinanceiroConta__Ide, contrato.Ide);
            }
        }

        protected override List<FinanceiroContaContrato> valExistsConflict(List<FinanceiroContaContrato> listContrato)
        {
            // Detection of duplicated Sequencia values among these contracts is delegated to
            // FinanceiroContaContratoSyncBLL.
            return FinanceiroContaContratoSyncBLL.existListSequenciaDuplicadoForWeb(listContrato);
        }

        protected override FinanceiroContaContrato valExistsCodigoDuplicado(FinanceiroContaContrato contrato, List<FinanceiroContaContrato> listCodigoDuplicados)
        {
            // The Ide check excludes the contract itself, so only a different contract with an
            // equal Sequencia counts as a duplicate.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(contrato.Ide) && i.Sequencia.Equals(contrato.Sequencia));
        }
    }
}

/*
 * Adapts ProducaoProduto records to WebTemplate for sync with the GalnoVia API. Web records are
 * fetched for GalnoViaBLL.DateRangeToSync and matched to local rows by Ide. They are kept only
 * when their DataAlteracao is strictly later than the local one. Local changes in the same date
 * range are paged with the shared GalnoViaBLL.Take and Skip for upload, and provider.post sends
 * them. The counting call here takes only the date range.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Util.Extensions;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using System;
using Util;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.GalnoVia
{
    internal class ProducaoProdutoSyncWebBLL : WebTemplate<ProducaoProduto,
                                                           ProducaoProdutoWebInputModel,
                                                           ProducaoProdutoWebViewModel>
    {
        private ProducaoProdutoProvider provider;

        internal ProducaoProdutoSyncWebBLL() : base(TabelaSyncGalnoVia.ProducaoProduto)
        {
            // The host and public token come from the login's bridge configuration at
            // construction, so that configuration must be loaded first.
            provider = new ProducaoProdutoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                                              Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
        }

        protected override IEnumerable<ProducaoProdutoWebViewModel> filterRegistrosWebModified(List<ProducaoProdutoWebViewModel> registrosWeb,
                                                                            List<ProducaoProduto> registrosLocal)
        {
            // Strictly-later comparison: equal timestamps are skipped. A web record with no local
            // match is compared against Tool.getDefaultDateTime(), so new records normally pass.
            // Example: local 08:00 and web 09:00 passes.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime())
                       < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr dateRangeToSync)
        {
            return ProducaoProdutoSyncBLL.getCountRegistrosToSync(dateRangeToSync);
        }

        protected override ProducaoProduto getRegistroForSave(List<ProducaoProduto> registrosLocal, ProducaoProdutoWebViewModel registroResponse)
        {
            // Gives null when no local row has the response's Ide. If Ides repeat, the first match
            // is used.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ProducaoProdutoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<ProducaoProduto> listRegistrosForUpload()
        {
            // Reuses the same date range as getWeb, with paging taken from shared GalnoViaBLL
            // state.
            return ProducaoProdutoSyncBLL.listRegistrosToSync(dataAlteracaoRange: GalnoViaBLL.DateRangeToSync,
                                                    take: GalnoViaBLL.Take,
                                                    skip: GalnoViaBLL.Skip,
                                                    apenasAlteracaoLocal: true);
        }

        protected override List<ProducaoProduto> listRegistrosLocal(List<ProducaoProdutoWebViewModel> registrosWeb)
        {
            // Loads local rows only for the Ides present in the web batch, materialized into a
            // list before the call.
            return ProducaoProdutoBLL.listProducaoProdutoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ProducaoProdutoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.ProducaoProduto registroParaSalvar)
        {
            new DAL.ProducaoProdutoDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Exact string match of TableLocal against TabelaCydaro's description, and the result
            // is a new list.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Values are paged with the same shared Take and Skip used for upload listing.
            return ProducaoProdutoSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);
        }
    }
}

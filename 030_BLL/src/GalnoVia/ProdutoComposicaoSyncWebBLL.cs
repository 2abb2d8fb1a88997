/*
 * Syncs ProdutoComposicao records with the GalnoVia API by supplying WebTemplate's per-table
 * hooks. Web records for GalnoViaBLL.DateRangeToSync are looked up locally by Ide and kept only
 * when their DataAlteracao is strictly later. Local records changed in the same range are paged by
 * the shared GalnoViaBLL.Take and Skip and sent via provider.post. saveLastModified writes through
 * a new ProdutoComposicaoDAL. The sync hook calls upload alone.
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
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.GalnoVia
{
    internal class ProdutoComposicaoSyncWebBLL : WebTemplate<ProdutoComposicao,
                                                             ProdutoComposicaoWebInputModel,
                                                             ProdutoComposicaoWebViewModel>
    {
        private ProdutoComposicaoProvider provider;

        internal ProdutoComposicaoSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoComposicao)
        {
            // The host and public token are read from Login.get at construction, so the bridge
            // configuration has to be in place before this object is created.
            provider = new ProdutoComposicaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                                                    Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Only the upload direction is called from this hook.
            upload();
        }

        protected override IEnumerable<ProdutoComposicaoWebViewModel> filterRegistrosWebModified(List<ProdutoComposicaoWebViewModel> registrosWeb,
                                                                                    List<ProdutoComposicao> registrosLocal)
        {
            // Strict comparison means equal timestamps are not treated as modified. Unmatched web
            // records are compared with Tool.getDefaultDateTime(). Example: web 12:00 and local
            // 11:59 is kept. The local list is scanned once per web record.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime())
                       < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return ProdutoComposicaoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override ProdutoComposicao getRegistroForSave(List<ProdutoComposicao> registrosLocal, ProdutoComposicaoWebViewModel registroResponse)
        {
            // Null means the response has no local row with its Ide. With duplicates, the first in
            // list order is chosen.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ProdutoComposicaoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<ProdutoComposicao> listRegistrosForUpload()
        {
            // Shares its date range with getWeb and its paging with getListValuesUpdateTableLocal,
            // all through static GalnoViaBLL values.
            return ProdutoComposicaoSyncBLL.listRegistrosToSync(dataAlteracaoRange: GalnoViaBLL.DateRangeToSync,
                                                                    take: GalnoViaBLL.Take,
                                                                    skip: GalnoViaBLL.Skip,
                                                                    apenasAlteracaoLocal: true);
        }

        protected override List<ProdutoComposicao> listRegistrosLocal(List<ProdutoComposicaoWebViewModel> registrosWeb)
        {
            // Restricts the local query to Ides from the current web batch, materialized as a
            // list.
            return ProdutoComposicaoBLL.listProdutoComposicaoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ProdutoComposicaoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(ProdutoComposicao registroParaSalvar)
        {
            // A fresh DAL instance is created on every call.
            new DAL.ProdutoComposicaoDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // An exact, case-sensitive string comparison against TabelaCydaro's description
            // decides which update entries are kept.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return ProdutoComposicaoSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);
        }
    }
}

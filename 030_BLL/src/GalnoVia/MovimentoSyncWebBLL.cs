/*
 * Synchronizes movement records between the local database and the web service through the
 * WebTemplate hooks. Each sync downloads first and then uploads. Local and web records are matched
 * by Ide, and a web record is taken only when its change date is newer. When a record is saved,
 * its product lines whose stock state changed but has not yet reached the bridge are saved along
 * with it.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class MovimentoSyncWebBLL : WebTemplate<Movimento, MovimentoWebInputModel, MovimentoWebViewModel>
    {
        MovimentoProvider provider;

        internal MovimentoSyncWebBLL() : base(TabelaSyncGalnoVia.Movimento)
        {
            provider = new MovimentoProvider
            (
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        /// <summary>
        /// Compares the local Data_Alteracao with the web DataAlteracao. A web record with no local
        /// match is compared with the default date from Util.Tool. Only a strictly later web date
        /// passes.
        /// </summary>
        protected override IEnumerable<MovimentoWebViewModel> filterRegistrosWebModified(List<MovimentoWebViewModel> registrosWeb, List<Movimento> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.Data_Alteracao ?? Util.Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo) => BLL.Sync.MovimentoSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns null when no local movement has the response's Ide.
        /// </summary>
        protected override Movimento getRegistroForSave(List<Movimento> registrosLocal, MovimentoWebViewModel registroResponse)
        => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        /// <summary>
        /// Fetches web movements for the date range in GalnoViaBLL.DateRangeToSync.
        /// </summary>
        protected override List<MovimentoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// Paged by the shared GalnoViaBLL.Take and Skip values.
        /// </summary>
        protected override List<Movimento> listRegistrosForUpload() => BLL.Sync.MovimentoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        protected override List<Movimento> listRegistrosLocal(List<MovimentoWebViewModel> registrosWeb) => MovimentoBLL.listMovimentoByIdes(registrosWeb.Select(i => i.Ide));

        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<MovimentoWebInputModel> registrosPost) => provider.postBulk(registrosPost);

        protected override void saveLastModified(Movimento registroParaSalvar)
        {
            // Selects product lines whose stock was effected but not yet effected on the bridge,
            // or de-effected but not yet de-effected on the bridge. Example: Efetivado_Estoque
            // true with Efetivado_Estoque_Bridge false is selected, while both true is skipped.
            // Those lines are then reloaded by Ide in the form the bridge expects.
            var listMovimentoProduto = Movimento_ProdutoBLL.listMovimentoProdutoByIdesForBridge(
                registroParaSalvar.Produtos
                    .Where(i => (i.Efetivado_Estoque && !i.Efetivado_Estoque_Bridge) || (i.Desefetivado_Estoque && !i.Desefetivado_Estoque_Bridge))
                    .Select(i => i.Ide).ToList()
            );

            // Saves the movement together with the reloaded product lines.
            MovimentoBLL.saveToBridge(registroParaSalvar, listMovimentoProduto, false, true, false);

        }

        /// <summary>
        /// Only update-table entries whose TableLocal matches TabelaCydaro's description are
        /// processed.
        /// </summary>
        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable) => Sync.MovimentoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        protected override void resetValuesTakeSkip()
        {
            // Paging goes back to the first page of 800 records.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

/*
 * Synchronizes operation records between the local database and the web service through the
 * WebTemplate hooks. Each sync downloads and then uploads, matching records by Ide. Unlike the
 * other sync classes, it also handles operation codes that clash between records. The shared sync
 * BLL lists the duplicates. A local operation whose Codigo is held by a different Ide gets a fresh
 * local code and a new change date.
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
    class OperacaoSyncWebBLL : WebTemplate<Operacao, OperacaoWebInputModel, OperacaoWebViewModel>
    {
        OperacaoProvider provider;

        public OperacaoSyncWebBLL() : base(TabelaSyncGalnoVia.Operacao)
        {
            provider = new OperacaoProvider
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
        /// Keeps a web operation only when its DataAlteracao is later than the local Data_Alteracao
        /// for the same Ide. A web operation with no local match is compared with the default date
        /// from Util.Tool.
        /// </summary>
        protected override IEnumerable<OperacaoWebViewModel> filterRegistrosWebModified(List<OperacaoWebViewModel> registrosWeb, List<Operacao> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.Data_Alteracao ?? Util.Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(Util.Collections.DateRangeVr periodo) => BLL.Sync.OperacaoSyncBLL.getCountRegistrosToSync(periodo, true);

        protected override Operacao getRegistroForSave(List<Operacao> registrosLocal, OperacaoWebViewModel registroResponse)
        => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<OperacaoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// Paged by the shared GalnoViaBLL.Take and Skip values.
        /// </summary>
        protected override List<Operacao> listRegistrosForUpload() => BLL.Sync.OperacaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        protected override List<Operacao> listRegistrosLocal(List<OperacaoWebViewModel> registrosWeb) => OperacaoBLL.listOperacaoByIdes(registrosWeb.Select(i => i.Ide).ToList());

        /// <summary>
        /// Posts the batch with provider.post rather than postBulk.
        /// </summary>
        protected override ApiGalnoVia.ViewModel.BaseWebViewModel postWeb(List<OperacaoWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(Operacao registroParaSalvar) => new DAL.OperacaoDAL().saveLastModified(registroParaSalvar);

        /// <summary>
        /// Delegates to the shared sync BLL to find operations whose codes collide.
        /// </summary>
        protected override List<Operacao> valExistsConflict(List<Operacao> listOperacao) => Sync.OperacaoSyncBLL.existsListCodigoDuplicadoForWeb(listOperacao);

        /// <summary>
        /// Finds a record with the same Codigo but a different Ide. The record itself is excluded,
        /// so its own entry in the list never counts as a clash. Returns null when nothing
        /// collides.
        /// </summary>
        protected override Operacao valExistsCodigoDuplicado(Operacao operacao, List<Operacao> listCodigoDuplicados) => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(operacao.Ide) && i.Codigo.Equals(operacao.Codigo));

        protected override void ajustaCodigoDuplicadoParaWeb(Operacao operacao, List<Operacao> listCodigoDuplicados)
        {
            // Example: operation Ide A has Codigo 5, and the list holds Ide B with Codigo 5, so A
            // is changed here. If only A itself had Codigo 5, nothing changes.
            var registroWebCodigoDuplicado = valExistsCodigoDuplicado(operacao, listCodigoDuplicados);

            if (registroWebCodigoDuplicado != null)
            {
                // Takes a new code from OperacaoBLL and clears SaveWeb. Data_Alteracao is set to
                // now, so the changed record is newer than its previous state.
                operacao.Codigo = OperacaoBLL.nextCodigo();
                operacao.SaveWeb = false;
                operacao.Data_Alteracao = System.DateTime.Now;
            }
        }

        protected override List<ApiGalnoVia.Model.UpdateTableWebViewModel> filterListTableUpdateToSync(List<ApiGalnoVia.Model.UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Reads update-table values in pages of the shared Take and Skip values.
        /// </summary>
        protected override List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable) => Sync.OperacaoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

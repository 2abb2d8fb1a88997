/*
 * Binds the Estoque_Atual table to WebTemplate in the same way as the other table syncs, with an
 * EstoqueAtualProvider built from the login's bridge host and public token. downloadUploadSync
 * runs only upload. Both the count and the pages of records to send come from
 * Sync.EstoqueAtualSyncBLL, limited to GalnoViaBLL.FilialHabilitadaCydaro, and each page goes out
 * in a single bulk post.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    /// <summary>
    /// Sends the stock of the branches with a MibeVio Web serial; stock moves only locally, so
    /// nothing is downloaded.
    /// </summary>
    internal class EstoqueAtualSyncWebBLL : WebTemplate<Estoque_Atual, EstoqueAtualWebInputModel, EstoqueAtualWebViewModel>
    {
        private EstoqueAtualProvider provider;

        internal EstoqueAtualSyncWebBLL() : base(TabelaSyncGalnoVia.EstoqueAtual)
        {
            provider = new EstoqueAtualProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync() => upload();

        /// <summary>
        /// Compares against Data_Alteracao, the stock entity's own spelling of the change date; a
        /// web record with no local match is measured against Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<EstoqueAtualWebViewModel> filterRegistrosWebModified(List<EstoqueAtualWebViewModel> registrosWeb, List<Estoque_Atual> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// The same branch filter is passed here and in listRegistrosForUpload, so the count
        /// matches the rows that are actually paged and sent.
        /// </summary>
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => Sync.EstoqueAtualSyncBLL.getCountRegistrosToSync(periodo, true, GalnoViaBLL.FilialHabilitadaCydaro);

        protected override Estoque_Atual getRegistroForSave(List<Estoque_Atual> registrosLocal, EstoqueAtualWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<EstoqueAtualWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Estoque_Atual> listRegistrosForUpload()
            => Sync.EstoqueAtualSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true, GalnoViaBLL.FilialHabilitadaCydaro);

        /// <summary>
        /// No local rows are ever loaded, so filterRegistrosWebModified finds no match for any web
        /// record, and getRegistroForSave always gets null from FirstOrDefault on the empty list.
        /// </summary>
        protected override List<Estoque_Atual> listRegistrosLocal(List<EstoqueAtualWebViewModel> registrosWeb) => new List<Estoque_Atual>();

        /// <summary>
        /// Unlike the single-record post used for other tables, postBulk sends the whole page in
        /// one call.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<EstoqueAtualWebInputModel> registrosPost) => provider.postBulk(registrosPost);

        protected override void saveLastModified(Estoque_Atual registroParaSalvar) => new Estoque_AtualDAL().saveLastModified(registroParaSalvar);

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Local values for a requested table update are read in pages using the same Take and Skip
        /// as the upload.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.EstoqueAtualSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

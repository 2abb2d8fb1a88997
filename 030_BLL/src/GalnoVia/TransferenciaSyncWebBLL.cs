/*
 * Syncs Transferencia records with the GalnoVia web service through the WebTemplate hooks,
 * downloading first and then uploading. Records are paired by Ide, and uploads go through the
 * provider's bulk post. Each saved record passes a sequence step in TransferenciaBLL before
 * TransferenciaDAL stores it. Paging reads the static Take and Skip on GalnoViaBLL, and
 * resetValuesTakeSkip sets its own values for them.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class TransferenciaSyncWebBLL : WebTemplate<Transferencia, TransferenciaWebInputModel, TransferenciaWebViewModel>
    {
        private TransferenciaProvider provider;

        internal TransferenciaSyncWebBLL()
            : base(TabelaSyncGalnoVia.Transferencia)
        {
            // The host and public token are read once, at construction, so later config changes
            // are not seen by this instance.
            provider = new TransferenciaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Download runs before upload here, which is the reverse of the order in
            // UnidadeMedidaSyncWebBLL.
            download();
            upload();
        }

        /// <summary>
        /// A web record is kept when the local Transferencia with the same Ide has an older
        /// Data_Alteracao. With no local match, Tool's default date is used instead, so the record
        /// is kept if its own date is later than that. Equal dates are dropped.
        /// </summary>
        protected override IEnumerable<TransferenciaWebViewModel> filterRegistrosWebModified(List<TransferenciaWebViewModel> registrosWeb, List<Transferencia> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => TransferenciaSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        /// <summary>
        /// Returns null when no local record has the response's Ide.
        /// </summary>
        protected override Transferencia getRegistroForSave(List<Transferencia> registrosLocal, TransferenciaWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<TransferenciaWebViewModel> getWeb()
            => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Transferencia> listRegistrosForUpload()
            => TransferenciaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        protected override List<Transferencia> listRegistrosLocal(List<TransferenciaWebViewModel> registrosWeb)
            => TransferenciaBLL.listTransferenciaByIdes(registrosWeb.Select(i => i.Ide).ToList());

        /// <summary>
        /// Uses postBulk, whereas the other sync classes here call post.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<TransferenciaWebInputModel> registrosPost)
            => provider.postBulk(registrosPost);

        protected override void saveLastModified(Transferencia registroParaSalvar)
        {
            TransferenciaDAL dalTransferencia = new TransferenciaDAL();
            // This runs before the DAL save, so the record is stored only after the sequence step.
            // If this step throws an exception, the save does not happen.
            TransferenciaBLL.validAndCreateSequenciaForWeb(registroParaSalvar);
            dalTransferencia.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => TransferenciaSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);

        /// <summary>
        /// Restores paging to 800 records per page from the start. Take and Skip are static on
        /// GalnoViaBLL and shared with the other sync classes, so this value also holds for any
        /// sync that runs after this one without resetting them.
        /// </summary>
        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

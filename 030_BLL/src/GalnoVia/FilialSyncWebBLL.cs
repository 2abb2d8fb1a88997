/*
 * Fills in the WebTemplate hooks for Filial records synced with GalnoVia, keyed by Codigo. Unlike
 * the other sync classes, the run uploads first and then downloads. The upload list comes from
 * FilialBLL.listAllBridge with three flags: the Cydaro filial excluded, only locally changed
 * records, and GalnoViaBLL.FilialHabilitadaCydaro. The count passes the same three flags to
 * Sync.FilialSyncBLL. The upload list takes no Take or Skip, while update-table values are paged.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class FilialSyncWebBLL : WebTemplate<Filial, FilialWebInputModel, FilialWebViewModel>
    {
        private FilialProvider provider;

        internal FilialSyncWebBLL()
            : base(TabelaSyncGalnoVia.Filial)
        {
            // Host and token are read from the login's bridge configuration once per instance.
            provider = new FilialProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Upload runs before download in this class.
            upload();
            download();
        }

        /// <summary>
        /// Not paged, so every matching filial in the range is returned in one list. Flags: the
        /// Cydaro filial is left out, and only locally changed records are included.
        /// </summary>
        protected override List<Filial> listRegistrosForUpload() 
            => FilialBLL.listAllBridge(
                dataSync: GalnoViaBLL.DateRangeToSync,
                incluirFilialCydaro: false,
                apenasAlteracaoLocal: true,
                filialSyncWeb: GalnoViaBLL.FilialHabilitadaCydaro);

        protected override BaseWebViewModel postWeb(List<FilialWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override List<FilialWebViewModel> getWeb() 
            => provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// Looks up local filiais by the Codigo values of the web records.
        /// </summary>
        protected override List<Filial> listRegistrosLocal(List<FilialWebViewModel> registrosWeb)
            => FilialBLL.listOnlyFilial(registrosWeb.Select(i => i.Codigo));

        /// <summary>
        /// Keeps a web record only if its DataAlteracao is strictly later than that of the local
        /// filial with the same Codigo. An unmatched record is compared against
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<FilialWebViewModel> filterRegistrosWebModified(List<FilialWebViewModel> registrosWeb, List<Filial> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Codigo.Equals(i.Codigo))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// Returns null when no local filial has the response's Codigo.
        /// </summary>
        protected override Filial getRegistroForSave(List<Filial> registrosLocal, FilialWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Codigo.Equals(registroResponse.Codigo));

        protected override void saveLastModified(Filial registroParaSalvar)
        {
            var filialDAL = new FilialDAL();
            filialDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Uses the same flags as listRegistrosForUpload, but the period comes from the parameter
        /// instead of GalnoViaBLL.DateRangeToSync.
        /// </summary>
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => Sync.FilialSyncBLL.getCountRegistrosToSync(
                 dataAlteracaoRange: periodo,
                 incluirFilialCydaro: false,
                 apenasAlteracaoLocal: true,
                 filialSyncWeb: GalnoViaBLL.FilialHabilitadaCydaro);

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Only this step uses GalnoViaBLL.Take and Skip for paging.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.FilialSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

/*
 * Fills in the WebTemplate hooks for Filial_Foto records synced with GalnoVia. The run downloads,
 * then uploads. Records are keyed by Filial rather than by Ide. The local entity exposes its
 * timestamp as Data_Alteracao, while the web model uses DataAlteracao, so the freshness check
 * crosses the two names. Upload records and counts come from Sync.FilialFotoSyncBLL, paged by
 * GalnoViaBLL's date range, Take and Skip.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class FilialFotoSyncWebBLL : WebTemplate<Filial_Foto, FilialFotoWebInputModel, FilialFotoWebViewModel>
    {
        private FilialFotoProvider provider;

        internal FilialFotoSyncWebBLL() : base(TabelaSyncGalnoVia.FilialFoto) 
        {
            // The provider is created once from the login's GalnoVia host and public token.
            provider = new FilialFotoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Download runs first, then upload.
            download();
            upload();
        }

        /// <summary>
        /// Matches on Filial and compares local Data_Alteracao with web DataAlteracao. A record is
        /// kept only when the web value is strictly later; an unmatched record is compared against
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<FilialFotoWebViewModel> filterRegistrosWebModified(List<FilialFotoWebViewModel> registrosWeb, List<Filial_Foto> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Filial.Equals(i.Filial))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => Sync.FilialFotoSyncBLL.getCountRegistrosToSync(periodo);

        /// <summary>
        /// Returns null when no local photo record has the response's Filial value.
        /// </summary>
        protected override Filial_Foto getRegistroForSave(List<Filial_Foto> registrosLocal, FilialFotoWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Filial.Equals(registroResponse.Filial));

        protected override List<FilialFotoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Filial_Foto> listRegistrosForUpload()
            => Sync.FilialFotoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Loads local records for the Filial values present in the web list, which is what the
        /// filter and save lookup search.
        /// </summary>
        protected override List<Filial_Foto> listRegistrosLocal(List<FilialFotoWebViewModel> registrosWeb)
            => Filial_FotoBLL.listFilialCodigoByFilial(registrosWeb.Select(i => i.Filial).ToList());

        protected override BaseWebViewModel postWeb(List<FilialFotoWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override void saveLastModified(Filial_Foto registroParaSalvar)
        {
            var filialFotoDAL = new Filial_FotoDAL();
            // A new Filial_FotoDAL is created for each save.
            filialFotoDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps only entries whose TableLocal equals the description of the inherited
        /// TabelaCydaro.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.FilialFotoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

/*
 * Uploads product grades (ProdutoGrade) to the GalnoVia web service through the WebTemplate hooks;
 * downloadUploadSync runs only the upload step. The provider is built from the logged-in bridge
 * host and public token. Local reads, counts and update-table values come from ProdutoGradeSyncBLL
 * and ProdutoGradeBLL, paged by the shared GalnoViaBLL.Take and Skip. Web and local records are
 * paired by Ide, and the local AlteracaoData is compared against the web DataAlteracao.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using BLL.Sync;
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class ProdutoGradeSyncWebBLL : WebTemplate<ProdutoGrade, ProdutoGradeWebInputModel, ProdutoGradeWebViewModel>
    {
        ProdutoGradeProvider provider;

        internal ProdutoGradeSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoGrade)
        {
            provider = new ProdutoGradeProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync() => upload();

        /// <summary>
        /// Keeps web records whose DataAlteracao is strictly after the AlteracaoData of the first
        /// local record with the same Ide. For example, local 09:00 against web 09:30 is kept, and
        /// equal times are dropped. With no local match, the comparison uses
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<ProdutoGradeWebViewModel> filterRegistrosWebModified(List<ProdutoGradeWebViewModel> registrosWeb, List<ProdutoGrade> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.AlteracaoData ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) =>
            ProdutoGradeSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns null when no local grade has the response's Ide.
        /// </summary>
        protected override ProdutoGrade getRegistroForSave(List<ProdutoGrade> registrosLocal, ProdutoGradeWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i =>
                i.Ide.Equals(registroResponse.Ide)
            );

        protected override List<ProdutoGradeWebViewModel> getWeb() =>
            provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// The upload batch depends on the current GalnoViaBLL.Take and Skip, so the caller must
        /// set them before each page.
        /// </summary>
        protected override List<ProdutoGrade> listRegistrosForUpload() =>
            ProdutoGradeSyncBLL.listRegistrosToSync(
                GalnoViaBLL.DateRangeToSync,
                GalnoViaBLL.Take,
                GalnoViaBLL.Skip,
                true
            );

        /// <summary>
        /// Fetches local grades only for the Ides present in the web list.
        /// </summary>
        protected override List<ProdutoGrade> listRegistrosLocal(List<ProdutoGradeWebViewModel> registrosWeb) =>
            ProdutoGradeBLL.listProdutoGradeByIdes(
                registrosWeb.Select(i => i.Ide).ToList()
            );

        /// <summary>
        /// Uses the provider's plain post, passing the whole list in one call.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<ProdutoGradeWebInputModel> registrosPost) =>
            provider.post(registrosPost);

        protected override void saveLastModified(ProdutoGrade registroParaSalvar)
        {
            // A fresh DAL is made for each record saved.
            ProdutoGradeDAL dal = new ProdutoGradeDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            ProdutoGradeSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Filters the update-table list to entries whose TableLocal equals TabelaCydaro's
        /// description, using ordinal, case-sensitive comparison.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i =>
                i.TableLocal.Equals(TabelaCydaro.toStringDescription())
            ).ToList();

    }
}

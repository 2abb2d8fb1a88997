/*
 * Uploads product inputs (ProdutoInsumo) to the GalnoVia web service by filling in the WebTemplate
 * hooks; each sync pass runs only the upload step. A ProdutoInsumoProvider built from the
 * logged-in bridge host and public token does the web calls. ProdutoInsumoSyncBLL and
 * ProdutoInsumoBLL supply local batches, counts and update-table values, paged by the shared
 * GalnoViaBLL.Take and Skip. Records on both sides are paired by Ide, and their DataAlteracao
 * values decide which web records count as modified.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class ProdutoInsumoSyncWebBLL : WebTemplate<ProdutoInsumo, ProdutoInsumoWebInputModel, ProdutoInsumoWebViewModel>
    {
        ProdutoInsumoProvider provider;

        internal ProdutoInsumoSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoInsumo)
        {
            provider = new ProdutoInsumoProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync() => upload();

        /// <summary>
        /// A web record passes only when its DataAlteracao is strictly later than that of the first
        /// local record with the same Ide. For example, local 14:00 against web 14:01 passes, and
        /// 14:00 against 14:00 fails. Without a local match, Tool.getDefaultDateTime() is used as
        /// the local date.
        /// </summary>
        protected override IEnumerable<ProdutoInsumoWebViewModel> filterRegistrosWebModified(List<ProdutoInsumoWebViewModel> registrosWeb, List<ProdutoInsumo> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) =>
            ProdutoInsumoSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns null when no local record has the response's Ide, and the first match when
        /// several do.
        /// </summary>
        protected override ProdutoInsumo getRegistroForSave(List<ProdutoInsumo> registrosLocal, ProdutoInsumoWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i =>
                i.Ide.Equals(registroResponse.Ide)
            );

        protected override List<ProdutoInsumoWebViewModel> getWeb() =>
            provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// The batch follows the shared date range and current Take/Skip values, so paging is
        /// driven by whoever updates those statics.
        /// </summary>
        protected override List<ProdutoInsumo> listRegistrosForUpload() =>
            ProdutoInsumoSyncBLL.listRegistrosToSync(
                GalnoViaBLL.DateRangeToSync,
                GalnoViaBLL.Take,
                GalnoViaBLL.Skip,
                true
            );

        /// <summary>
        /// Only local inputs whose Ide came back from the web are loaded.
        /// </summary>
        protected override List<ProdutoInsumo> listRegistrosLocal(List<ProdutoInsumoWebViewModel> registrosWeb) =>
            ProdutoInsumoBLL.listProdutoInsumoByIdes(
                registrosWeb.Select(i => i.Ide).ToList()
            );

        /// <summary>
        /// Posts the full list through the provider's plain post in one call.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<ProdutoInsumoWebInputModel> registrosPost) =>
            provider.post(registrosPost);

        protected override void saveLastModified(ProdutoInsumo registroParaSalvar)
        {
            // A new DAL is made per saved record.
            ProdutoInsumoDAL dal = new ProdutoInsumoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps entries whose TableLocal equals TabelaCydaro's description; the match is ordinal
        /// and case-sensitive.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i =>
                i.TableLocal.Equals(TabelaCydaro.toStringDescription())
            ).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            ProdutoInsumoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

/*
 * Uploads commission summary rows per seller; downloadUploadSync never downloads. The count and
 * the upload listing pick rows by the report date from GalnoViaBLL.getDateToSyncRelatorio, while
 * getWeb uses DateRangeToSync. Nothing is written back locally after a post: listRegistrosLocal
 * returns an empty list and saveLastModified has no body. Pages are 100 rows of the shared
 * GalnoViaBLL Take and Skip.
 */
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DALCore.Databases;
using Entity;
using Entity.GalnoVia;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class RelComissaoResumoPorVendedorSyncWebBLL : WebTemplate<RelComissaoResumoPorVendedor, RelComissaoResumoPorVendedorWebInputModel, RelComissaoResumoPorVendedorWebViewModel>
    {
        /// <summary>
        /// Created once in the constructor from the bridge host and token read through Login.get.
        /// </summary>
        private RelComissaoResumoPorVendedorProvider provider;

        internal RelComissaoResumoPorVendedorSyncWebBLL() : base(TabelaSyncGalnoVia.RelComissaoResumoPorVendedor)
        {
            provider = new RelComissaoResumoPorVendedorProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<RelComissaoResumoPorVendedorWebViewModel> filterRegistrosWebModified(List<RelComissaoResumoPorVendedorWebViewModel> registrosWeb, List<RelComissaoResumoPorVendedor> registrosLocal)
        {
            // When the local list is empty, as listRegistrosLocal returns here, every web record
            // newer than Tool.getDefaultDateTime() passes.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // Ignores the periodo argument and counts over the report date returned by
            // GalnoViaBLL.getDateToSyncRelatorio instead.
            return Sync.RelComissaoResumoPorVendedorSyncBLL.getCountRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio());
        }

        protected override RelComissaoResumoPorVendedor getRegistroForSave(List<RelComissaoResumoPorVendedor> registrosLocal, RelComissaoResumoPorVendedorWebViewModel registroResponse)
        {
            // Returns null when no local row carries the response's Ide; with an empty local list
            // that is every response.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<RelComissaoResumoPorVendedorWebViewModel> getWeb()
        {
            // Web listing uses DateRangeToSync, not the report date used for upload.
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<RelComissaoResumoPorVendedor> listRegistrosForUpload()
        {
            // Pages through the rows for the report date with the shared Take and Skip; true is
            // passed as in the other sync classes.
            return Sync.RelComissaoResumoPorVendedorSyncBLL.listRegistrosToSync(GalnoViaBLL.getDateToSyncRelatorio(), GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<RelComissaoResumoPorVendedor> listRegistrosLocal(List<RelComissaoResumoPorVendedorWebViewModel> registrosWeb)
        {
            // No local lookup is made; callers always receive an empty list.
            return new List<RelComissaoResumoPorVendedor>();
        }

        protected override BaseWebViewModel postWeb(List<RelComissaoResumoPorVendedorWebInputModel> registrosPost)
        {
            return provider.postBulk(registrosPost);
        }

        /// <summary>
        /// Empty: no last-modified mark is stored for these report rows.
        /// </summary>
        protected override void saveLastModified(RelComissaoResumoPorVendedor registroParaSalvar)
        {
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only the update-table entries whose TableLocal matches this table's
            // description.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return Sync.RelComissaoResumoPorVendedorSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            // Skip back to zero and pages of 100 rows, smaller than the 800 used for products.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 100;
        }
    }
}

/*
 * Synchronizes tax-burden (Carga_Tributaria) records between the local database and the GalnoVia
 * web API through the WebTemplate hooks for the CargaTributaria table. Each run downloads web
 * records newer than their local copies and then uploads local records. Uploads are paged by the
 * shared GalnoViaBLL date range and Take/Skip values. This class posts through the provider's bulk
 * endpoint and also overrides the reset of the shared paging values.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class CargaTributariaSyncWebBLL : WebTemplate<Carga_Tributaria, CargaTributariaWebInputModel, CargaTributariaWebViewModel>
    {
        private CargaTributariaProvider provider;

        /// <summary>
        /// Provider host and token come from the logged-in bridge configuration at construction
        /// time.
        /// </summary>
        internal CargaTributariaSyncWebBLL()
        : base(TabelaSyncGalnoVia.CargaTributaria)
        {
            this.provider = new CargaTributariaProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            //Busca as atualizações no central
            this.download();

            //Gera os post via api para inserção e alteração local
            this.upload();
        }

        /// <summary>
        /// A web record is kept only if its DataAlteracao is strictly later than the local
        /// Data_Alteracao for the same Ide. If there is no local record, Tool.getDefaultDateTime()
        /// is used for the comparison.
        /// </summary>
        protected override IEnumerable<CargaTributariaWebViewModel> filterRegistrosWebModified(List<CargaTributariaWebViewModel> registrosWeb, List<Carga_Tributaria> registrosLocal)
        {
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return CargaTributariaSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Carga_Tributaria getRegistroForSave(List<Carga_Tributaria> registrosLocal, CargaTributariaWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<CargaTributariaWebViewModel> getWeb()
        {
            return this.provider.list(GalnoViaBLL.DateRangeToSync);
        }

        /// <summary>
        /// Each call returns one page of local records, as set by the current GalnoViaBLL.Take and
        /// Skip.
        /// </summary>
        protected override List<Carga_Tributaria> listRegistrosForUpload()
        {
            return CargaTributariaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Carga_Tributaria> listRegistrosLocal(List<CargaTributariaWebViewModel> registrosWeb)
        {
            return Carga_TributariaBLL.listCargaTributariaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        /// <summary>
        /// Unlike the other sync classes, this one sends the batch through postBulk rather than
        /// post.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<CargaTributariaWebInputModel> registrosPost)
        {
            return this.provider.postBulk(registrosPost);
        }

        /// <summary>
        /// A new Carga_TributariaDAL is created for each record saved.
        /// </summary>
        protected override void saveLastModified(Carga_Tributaria registroParaSalvar)
        {
            var bdDAL = new Carga_TributariaDAL();
            bdDAL.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators.TabelaSyncGalnoVia.CargaTributaria.toStringDescription())).ToList();
        }

        /// <summary>
        /// Reads the same shared Take and Skip values that resetValuesTakeSkip sets.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return CargaTributariaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        /// <summary>
        /// Writes straight to the GalnoViaBLL paging values, which all the sync classes here read.
        /// Paging restarts at the first record (Skip 0), with pages of up to 800 records.
        /// </summary>
        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

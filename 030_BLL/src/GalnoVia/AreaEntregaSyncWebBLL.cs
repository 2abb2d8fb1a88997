/*
 * Uploads delivery areas to the GalnoVia web API through the WebTemplate hooks, with no download
 * step: downloadUploadSync calls only upload. listRegistrosLocal returns an empty list regardless
 * of its input. The constructor builds the provider from the logged-in bridge host and public
 * token, and the remaining overrides supply paged records for upload, posting, update-table
 * filtering and last-modified saves. Unlike the other classes in this namespace, it overrides no
 * conflict or duplicate-code hooks.
 */
using ApiGalnoVia.Provider;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util;
using ApiGalnoVia.Model;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class AreaEntregaSyncWebBLL : WebTemplate<AreaEntrega, AreaEntregaWebInputModel, AreaEntregaWebViewModel>
    {
        private AreaEntregaProvider provider;

        internal AreaEntregaSyncWebBLL() : base( TabelaSyncGalnoVia.AreaEntrega )
        { 
            this.provider = new AreaEntregaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Unlike the sibling sync classes, download is not called.
            this.upload();
        }

        /// <summary>
        /// With no local match for an Ide, the web DataAlteracao is compared with
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<AreaEntregaWebViewModel> filterRegistrosWebModified(List<AreaEntregaWebViewModel> registrosWeb, List<AreaEntrega> registrosLocal)
            => registrosWeb.Where( i => ( registrosLocal.FirstOrDefault( j => j.Ide.Equals( i.Ide ) )?.DataAlteracao ?? Tool.getDefaultDateTime() ) < i.DataAlteracao );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => AreaEntregaSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns null when no local Ide matches; given the empty list from listRegistrosLocal, it
        /// returns null.
        /// </summary>
        protected override AreaEntrega getRegistroForSave(List<AreaEntrega> registrosLocal, AreaEntregaWebViewModel registroResponse) => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<AreaEntregaWebViewModel> getWeb() => this.provider.list( GalnoViaBLL.DateRangeToSync );

        /// <summary>
        /// Pages through GalnoViaBLL.Take and Skip inside DateRangeToSync; the trailing true is
        /// passed through unchanged.
        /// </summary>
        protected override List<AreaEntrega> listRegistrosForUpload() => AreaEntregaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true );

        /// <summary>
        /// Ignores registrosWeb and returns a new empty list each call.
        /// </summary>
        protected override List<AreaEntrega> listRegistrosLocal( List<AreaEntregaWebViewModel> registrosWeb ) => new List<AreaEntrega>();

        protected override BaseWebViewModel postWeb( List<AreaEntregaWebInputModel> registrosPost ) => provider.post( registrosPost );

        /// <summary>
        /// Keeps only entries whose TableLocal equals the TabelaCydaro description.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => AreaEntregaSyncBLL.getListValuesUpdateTable( updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        /// <summary>
        /// Creates a new AreaEntregaDAL on each call and passes the record to its saveLastModified.
        /// </summary>
        protected override void saveLastModified(AreaEntrega registroParaSalvar)
        {
            AreaEntregaDAL cardDocumentoDAL = new AreaEntregaDAL();

            cardDocumentoDAL.saveLastModified(registroParaSalvar);
        }

    }
}

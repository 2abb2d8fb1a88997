/*
 * Synchronizes card-administrator installment records between the local database and the GalnoVia
 * web API by filling in the hooks of the generic WebTemplate base. The constructor builds an API
 * provider from the logged-in bridge configuration. downloadUploadSync runs download and then
 * upload, while the other overrides supply the web list, the local rows matched by Ide, the paged
 * records to upload, and the update-table filtering. Conflicts are judged on administrator, branch
 * and installment range, and unlike the code clashes of the other entities they are not
 * renumbered: a clash stops the sync with an exception.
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
using Util.Exceptions;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class AdministradoraCartaoParcelaSyncWebBLL : WebTemplate<AdministradoraCartaoParcela, AdministradoraCartaoParcelaWebInputModel, AdministradoraCartaoParcelaWebViewModel>
    {
        /// <summary>
        /// Built once per instance from the host and public token read at construction, so a later
        /// configuration change is not seen by an existing instance.
        /// </summary>
        private AdministradoraCartaoParcelaProvider provider;

        internal AdministradoraCartaoParcelaSyncWebBLL() : base( TabelaSyncGalnoVia.AdministradoraCartaoParcela )
        { 
            this.provider = new AdministradoraCartaoParcelaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Calls download before upload.
        /// </summary>
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }

        /// <summary>
        /// A web record is kept only when its DataAlteracao is later than that of the local row
        /// with the same Ide. With no local match, the comparison uses Tool.getDefaultDateTime().
        /// Example: local 10:00 and web 10:05 is kept, while equal times are dropped.
        /// </summary>
        protected override IEnumerable<AdministradoraCartaoParcelaWebViewModel> filterRegistrosWebModified( List<AdministradoraCartaoParcelaWebViewModel> registrosWeb, List<AdministradoraCartaoParcela> registrosLocal )
            => registrosWeb.Where( i => ( registrosLocal.FirstOrDefault( j => j.Ide.Equals( i.Ide ) )?.DataAlteracao ?? Tool.getDefaultDateTime() ) < i.DataAlteracao );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => AdministradoraCartaoParcelaSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns the local row with the same Ide, or null when none exists; unlike
        /// AdministradoraCartao, no new entity is created here.
        /// </summary>
        protected override AdministradoraCartaoParcela getRegistroForSave( List<AdministradoraCartaoParcela> registrosLocal, AdministradoraCartaoParcelaWebViewModel registroResponse )
            => registrosLocal.FirstOrDefault( i => i.Ide.Equals( registroResponse.Ide ) );

        protected override List<AdministradoraCartaoParcelaWebViewModel> getWeb() => this.provider.list( GalnoViaBLL.DateRangeToSync ) ;

        /// <summary>
        /// Pages the local records through GalnoViaBLL.Take and Skip within DateRangeToSync; the
        /// trailing true is passed straight to the sync BLL.
        /// </summary>
        protected override List<AdministradoraCartaoParcela> listRegistrosForUpload() => AdministradoraCartaoParcelaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Loads only the local rows whose Ide appears in the web list, so the lookups in
        /// filterRegistrosWebModified and getRegistroForSave search this reduced list.
        /// </summary>
        protected override List<AdministradoraCartaoParcela> listRegistrosLocal( List<AdministradoraCartaoParcelaWebViewModel> registrosWeb ) => AdministradoraCartaoParcelaBLL.listAdministradoraCartaoParcelaByIdes( registrosWeb.Select( i => i.Ide ).ToList() );

        protected override BaseWebViewModel postWeb( List<AdministradoraCartaoParcelaWebInputModel> registrosPost ) => provider.post( registrosPost );

        protected override void saveLastModified(AdministradoraCartaoParcela registroParaSalvar)
        {
            AdministradoraCartaoParcelaDAL cardDocumentoDAL = new AdministradoraCartaoParcelaDAL();

            cardDocumentoDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps only entries whose TableLocal equals the description string of TabelaCydaro.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => AdministradoraCartaoParcelaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        protected override List<AdministradoraCartaoParcela> valExistsConflict(List<AdministradoraCartaoParcela> listParcelas)
            => AdministradoraCartaoParcelaSyncBLL.existsListParcelasDuplicadas(listParcelas);

        /// <summary>
        /// A duplicate is a row with a different Ide but the same AdministradoraCartao__Ide,
        /// Filial__Codigo and exactly the same StartInt and EndInt. Example: ranges 1–3 and 1–3
        /// clash, while 1–3 and 1–4 do not, even though they overlap.
        /// </summary>
        protected override AdministradoraCartaoParcela valExistsCodigoDuplicado(AdministradoraCartaoParcela administradoraCartaoParcela, List<AdministradoraCartaoParcela> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(administradoraCartaoParcela.Ide) && i.AdministradoraCartao__Ide.Equals(administradoraCartaoParcela.AdministradoraCartao__Ide) && i.Filial__Codigo.Equals(administradoraCartaoParcela.Filial__Codigo)
                  && i.ParcelaRange.StartInt.Equals(administradoraCartaoParcela.ParcelaRange.StartInt) && i.ParcelaRange.EndInt.Equals(administradoraCartaoParcela.ParcelaRange.EndInt));

        /// <summary>
        /// Instead of assigning a new code, a clash raises ExceptionFP whose message lists
        /// administrator, branch, installment range, percentage fee and fixed fee; the record
        /// itself is left unchanged.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(AdministradoraCartaoParcela administradoraCartaoParcela, List<AdministradoraCartaoParcela> listCodigoDuplicados)
        {
            AdministradoraCartaoParcela firstDuplicate = valExistsCodigoDuplicado(administradoraCartaoParcela, listCodigoDuplicados);

            if (firstDuplicate != null)
                throw new ExceptionFP
                    ($"AdministradoraCartao: {administradoraCartaoParcela.AdministradoraCartao__Ide} - Filial: {administradoraCartaoParcela.Filial__Codigo}  " + 
                     $"\r\n                                      Parcelas: De: {administradoraCartaoParcela.ParcelaRange.StartInt}, Até: {administradoraCartaoParcela.ParcelaRange.EndInt} - Taxas: % {administradoraCartaoParcela.Taxa} - R$: {administradoraCartaoParcela.TaxaFixa} - {"Conflito nas parcelas adicionadas"}");
        }
    }
}

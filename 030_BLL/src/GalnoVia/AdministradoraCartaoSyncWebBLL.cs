/*
 * Synchronizes card administrators with the GalnoVia web API through the WebTemplate hooks,
 * running download and then upload. Web records are matched to local ones by Ide and taken when
 * their modification date is newer. getRegistroForSave creates a new entity when no local match
 * exists and maps the web plan-account Ide to the local code. A code held by another Ide is
 * resolved by giving this record the next local code, clearing SaveWeb and stamping the change
 * time.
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
    internal class AdministradoraCartaoSyncWebBLL : WebTemplate<AdministradoraCartao, AdministradoraCartaoWebInputModel, AdministradoraCartaoWebViewModel>
    {
        /// <summary>
        /// Built once in the constructor from the logged-in bridge host and public token.
        /// </summary>
        private AdministradoraCartaoProvider provider;

        internal AdministradoraCartaoSyncWebBLL() : base( TabelaSyncGalnoVia.AdministradoraCartao )
        { 
            this.provider = new AdministradoraCartaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }

        /// <summary>
        /// Keeps web records newer than their local match by Ide. Unmatched records are compared
        /// with Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<AdministradoraCartaoWebViewModel> filterRegistrosWebModified(List<AdministradoraCartaoWebViewModel> registrosWeb, List<AdministradoraCartao> registrosLocal)
            => registrosWeb.Where( i => ( registrosLocal.FirstOrDefault( j => j.Ide.Equals( i.Ide ) )?.DataAlteracao ?? Tool.getDefaultDateTime() ) < i.DataAlteracao );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => AdministradoraCartaoSyncBLL.getCountRegistrosToSync(periodo, true);

        protected override AdministradoraCartao getRegistroForSave(List<AdministradoraCartao> registrosLocal, AdministradoraCartaoWebViewModel registroResponse)
        {
            // Falls back to a new AdministradoraCartao so a web record with no local row can still
            // be saved. The web PlanoConta1__Ide is then translated through
            // PlanoConta1BLL.getCodigoByIde, and an empty Ide resets a nonzero code to 0.
            AdministradoraCartao registroForSave = registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide)) ?? new AdministradoraCartao();

            //Faz conversão manual dos campos para objeto
            if (registroResponse.PlanoConta1__Ide.isNotEmpty())
                registroForSave.PlanoConta1__Codigo = PlanoConta1BLL.getCodigoByIde(registroResponse.PlanoConta1__Ide);
            else if (registroResponse.PlanoConta1__Ide.isEmpty() && registroForSave.PlanoConta1__Codigo.isNotZero())
                registroForSave.PlanoConta1__Codigo = 0;

            // PlanoConta1__Codigo is the only field set in this method; nothing else is copied
            // from registroResponse here.
            return registroForSave;
        }

        protected override List<AdministradoraCartaoWebViewModel> getWeb() => this.provider.list( GalnoViaBLL.DateRangeToSync );

        /// <summary>
        /// Pages through GalnoViaBLL.Take and Skip inside DateRangeToSync.
        /// </summary>
        protected override List<AdministradoraCartao> listRegistrosForUpload() => AdministradoraCartaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true );

        /// <summary>
        /// Loads only the local rows whose Ide appears among the web records.
        /// </summary>
        protected override List<AdministradoraCartao> listRegistrosLocal( List<AdministradoraCartaoWebViewModel> registrosWeb ) => AdministradoraCartaoBLL.listAdministradoraCartaoByIdes( registrosWeb.Select( i => i.Ide ).ToList() );

        protected override BaseWebViewModel postWeb( List<AdministradoraCartaoWebInputModel> registrosPost ) => provider.post( registrosPost );

        protected override void saveLastModified(AdministradoraCartao registroParaSalvar)
        {
            AdministradoraCartaoDAL cardDocumentoDAL = new AdministradoraCartaoDAL();

            cardDocumentoDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps only entries whose TableLocal equals the TabelaCydaro description.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => AdministradoraCartaoSyncBLL.getListValuesUpdateTable( updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// When another Ide holds the same Codigo, this record receives
        /// AdministradoraCartaoBLL.nextCodigo(), SaveWeb false and DataAlteracao set to now; the
        /// other record keeps its code.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(AdministradoraCartao obj, List<AdministradoraCartao> listAdministradoraDuplicado)
        {
            AdministradoraCartao firstDuplicate = valExistsCodigoDuplicado(obj, listAdministradoraDuplicado);

            if (firstDuplicate != null)
            {
                obj.Codigo = AdministradoraCartaoBLL.nextCodigo();
                obj.SaveWeb = false;
                obj.DataAlteracao = DateTime.Now;
            }
        }

        protected override List<AdministradoraCartao> valExistsConflict(List<AdministradoraCartao> listAdmCartao)
            => AdministradoraCartaoSyncBLL.existListCodigoDuplicadoForWeb(listAdmCartao);

        /// <summary>
        /// A duplicate is a row with a different Ide and an equal Codigo. A row compared with
        /// itself never matches, because of the Ide check.
        /// </summary>
        protected override AdministradoraCartao valExistsCodigoDuplicado(AdministradoraCartao obj, List<AdministradoraCartao> listAdministradoraDuplicado)
            => listAdministradoraDuplicado.FirstOrDefault(i => !i.Ide.Equals(obj.Ide) && i.Codigo.Equals(obj.Codigo));
    }
}

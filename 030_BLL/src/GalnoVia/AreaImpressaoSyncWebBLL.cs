/*
 * Synchronizes printing areas (Area_Impressao) with the GalnoVia web API through the WebTemplate
 * hooks, running download and then upload. The local entity keeps its change time in
 * Data_Alteracao, which is compared with the web DataAlteracao when selecting modified web
 * records. Code conflicts listed by AreaImpressaoSyncBLL are resolved by giving the local record
 * the next code from Area_ImpressaoBLL, clearing SaveWeb and setting Data_Alteracao to the current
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
    internal class AreaImpressaoSyncWebBLL : WebTemplate<Area_Impressao, AreaImpressaoWebInputModel, AreaImpressaoWebViewModel>
    {
        /// <summary>
        /// Built once in the constructor from the logged-in bridge host and public token.
        /// </summary>
        private AreaImpressaoProvider provider;

        internal AreaImpressaoSyncWebBLL() : base( TabelaSyncGalnoVia.AreaImpressao )
        { 
            this.provider = new AreaImpressaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }

        /// <summary>
        /// The local field is Data_Alteracao, with an underscore, while the web field is
        /// DataAlteracao. Example: local 09:00 and web 09:30 is kept, and unmatched records are
        /// compared with Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<AreaImpressaoWebViewModel> filterRegistrosWebModified(List<AreaImpressaoWebViewModel> registrosWeb, List<Area_Impressao> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => AreaImpressaoSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns the local row with the same Ide, or null; no new Area_Impressao is created for
        /// unmatched web records.
        /// </summary>
        protected override Area_Impressao getRegistroForSave(List<Area_Impressao> registrosLocal, AreaImpressaoWebViewModel registroResponse) => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<AreaImpressaoWebViewModel> getWeb() => this.provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// Pages through GalnoViaBLL.Take and Skip inside DateRangeToSync.
        /// </summary>
        protected override List<Area_Impressao> listRegistrosForUpload() => AreaImpressaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);

        /// <summary>
        /// Loads only the local rows whose Ide appears in the web list.
        /// </summary>
        protected override List<Area_Impressao> listRegistrosLocal( List<AreaImpressaoWebViewModel> registrosWeb ) => Area_ImpressaoBLL.listAreaImpressaoByIde( registrosWeb.Select( i => i.Ide ).ToList() );

        protected override BaseWebViewModel postWeb( List<AreaImpressaoWebInputModel> registrosPost ) => provider.post( registrosPost );

        /// <summary>
        /// Keeps only entries whose TableLocal equals the TabelaCydaro description.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => AreaImpressaoSyncBLL.getListValuesUpdateTable( updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        protected override void saveLastModified(Area_Impressao registroParaSalvar)
        {
            Area_ImpressaoDAL cardDocumentoDAL = new Area_ImpressaoDAL();

            cardDocumentoDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Delegates the search for clashing codes to
        /// AreaImpressaoSyncBLL.existsListCodigoDuplicadoForWeb.
        /// </summary>
        protected override List<Area_Impressao> valExistsConflict(List<Area_Impressao> listAreaImpressao) 
            => AreaImpressaoSyncBLL.existsListCodigoDuplicadoForWeb(listAreaImpressao);

        /// <summary>
        /// A clash is a row with a different Ide and the same Codigo, so a record never conflicts
        /// with itself.
        /// </summary>
        protected override Area_Impressao valExistsCodigoDuplicado(Area_Impressao areaImpressao, List<Area_Impressao> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(areaImpressao.Ide) && i.Codigo.Equals(areaImpressao.Codigo));

        /// <summary>
        /// Example: record A with Codigo 5 and a list holding B with Codigo 5 gives A a new code,
        /// while a list holding only A changes nothing.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(Area_Impressao areaImpressao, List<Area_Impressao> listCodigoDuplicados)
        {
            Area_Impressao firstDuplicate = valExistsCodigoDuplicado(areaImpressao, listCodigoDuplicados);

            if (firstDuplicate != null)
            {
                // Only the record passed in is changed; the clashing row keeps its code. SaveWeb
                // is cleared and Data_Alteracao is set to the current time.
                areaImpressao.Codigo = Area_ImpressaoBLL.nextCodigo();
                areaImpressao.SaveWeb = false;
                areaImpressao.Data_Alteracao = DateTime.Now;
            }
        }
    }
}

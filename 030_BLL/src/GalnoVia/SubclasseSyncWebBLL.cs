/*
 * Keeps Subclasse records in step between the local database and the GalnoVia web service through
 * the WebTemplate hooks. Each pass runs download and then upload. Only downloaded records newer
 * than the local row with the same Ide pass the filter. Upload reads pages of locally changed rows
 * in GalnoViaBLL.DateRangeToSync using the shared Take and Skip, and posts them through
 * SubclasseProvider. A row whose Codigo is also held by another Ide is given a new code and marked
 * as modified.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DALCore.Databases;
using DAL;
using DAL.DataRecords;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Util.Exceptions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    class SubclasseSyncWebBLL : WebTemplate<Subclasse, SubclasseWebInputModel, SubclasseWebViewModel>
    {
        SubclasseProvider provider;

        internal SubclasseSyncWebBLL() :
            base(TabelaSyncGalnoVia.Subclasse) 
        {
            // Connection settings are taken from Login.get.Bridge.BridgeConfigGalnoVia at
            // construction, so that login data must exist before this object is created.
            this.provider = new SubclasseProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();

            upload();
        }

        /// <summary>
        /// The comparison is strict: a web DataAlteracao equal to the local one is filtered out,
        /// and a record missing locally is compared with Tool.getDefaultDateTime.
        /// </summary>
        protected override IEnumerable<SubclasseWebViewModel> filterRegistrosWebModified(List<SubclasseWebViewModel> registrosWeb, List<Subclasse> registrosLocal) =>
            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// apenasAlteracaoLocal is true here as in listRegistrosForUpload, so the count and the
        /// listing select the same rows.
        /// </summary>
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => 
            SubclasseSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        protected override Subclasse getRegistroForSave(List<Subclasse> registrosLocal, SubclasseWebViewModel registroResponse)
        {
            // Yields null when the response Ide has no local Subclasse.
            Subclasse subclasse =
                registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

            return subclasse;
        }

        protected override List<SubclasseWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Subclasse> listRegistrosForUpload() =>
            SubclasseSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        protected override List<Subclasse> listRegistrosLocal(List<SubclasseWebViewModel> registrosWeb) => 
            SubclasseBLL.listSubclasseByIde(registrosWeb.Select(i => i.Ide));

        protected override BaseWebViewModel postWeb(List<SubclasseWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(Subclasse registroParaSalvar)
        {
            SubclasseDAL dal = new SubclasseDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<Subclasse> valExistsConflict(List<Subclasse> listSubclasse) => SubclasseSyncBLL.existListCodigoDuplicadoForWeb(listSubclasse);

        /// <summary>
        /// Matches on Codigo while excluding the record's own Ide; for example, Ide A and Ide B
        /// both holding Codigo 5 clash, but A checked against itself does not.
        /// </summary>
        protected override Entity.Subclasse valExistsCodigoDuplicado(Subclasse subclasse, List<Subclasse> listCodigoDuplicados) =>
            listCodigoDuplicados.FirstOrDefault(i =>
                !i.Ide.Equals(subclasse.Ide) &&
                i.Codigo.Equals(subclasse.Codigo));

        protected override void ajustaCodigoDuplicadoParaWeb(Subclasse subclasse, List<Subclasse> listCodigoDuplicados)
        {
            var setorInCodigo_Duplicado = valExistsCodigoDuplicado(subclasse, listCodigoDuplicados);

            // When no clash is found, the Subclasse keeps its code, its SaveWeb flag and its
            // DataAlteracao.
            if (setorInCodigo_Duplicado != null)
            {
                subclasse.Codigo = SubclasseBLL.nextCodigo();
                subclasse.SaveWeb = false;
                subclasse.DataAlteracao = DateTime.Now;
            }
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Update-table values are paged with the same shared Take and Skip used for upload.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            SubclasseSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        /* UPDATE TABLE LOCAL END */
    }
}

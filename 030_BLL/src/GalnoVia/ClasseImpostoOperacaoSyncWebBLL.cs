/*
 * Keeps ClasseImpostoOperacao records in step between the local database and the GalnoVia web API
 * by filling in the entity-specific overrides of WebTemplate. Web calls go through one provider
 * built from the logged-in bridge configuration, and local reads go through the Sync BLL,
 * ClasseImpostoOperacaoBLL and the DAL. Records are matched by Ide, and each run downloads before
 * it uploads. Paging uses the static GalnoViaBLL.Take and Skip, which this class resets to the
 * first page of 800.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using DAL.DataRecords;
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
    internal class ClasseImpostoOperacaoSyncWebBLL : WebTemplate<ClasseImpostoOperacao, ClasseImpostoOperacaoWebInputModel, ClasseImpostoOperacaoWebViewModel>
    {
        /// <summary>
        /// Built once in the constructor and reused for every list and bulk post call made by this
        /// instance.
        /// </summary>
        ClasseImpostoOperacaoProvider provider = null;
        public ClasseImpostoOperacaoSyncWebBLL() : base(TabelaSyncGalnoVia.ClasseImpostoOperacao)
        {
            // Host and public token are read from the current login only here, so this instance
            // keeps using the values it had when it was built.
            provider = new ClasseImpostoOperacaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Both directions run, and download always comes before upload.
        /// </summary>
        protected override void downloadUploadSync()
        {
            download();
            upload();
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only entries whose TableLocal equals the description string of TabelaCydaro;
            // if none match, the result is an empty list.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }
        /// <summary>
        /// A web record is kept only when its DataAlteracao is strictly later than that of the
        /// local record with the same Ide. With no local match, Tool.getDefaultDateTime() is used
        /// for the comparison. Example: local 10:00 and web 10:05 keeps the record, but equal times
        /// drop it.
        /// </summary>
        protected override IEnumerable<ClasseImpostoOperacaoWebViewModel> filterRegistrosWebModified(List<ClasseImpostoOperacaoWebViewModel> registrosWeb, List<ClasseImpostoOperacao> registrosLocal)
        {
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.ClasseImpostoOperacaoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override ClasseImpostoOperacao getRegistroForSave(List<ClasseImpostoOperacao> registrosLocal, ClasseImpostoOperacaoWebViewModel registroResponse)
        {
            // Returns null when no local record has the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<ClasseImpostoOperacaoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<ClasseImpostoOperacao> listRegistrosForUpload()
        {
            return BLL.Sync.ClasseImpostoOperacaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<ClasseImpostoOperacao> listRegistrosLocal(List<ClasseImpostoOperacaoWebViewModel> registrosWeb)
        {
            // The Ide sequence is passed without ToList, so ClasseImpostoOperacaoBLL receives a
            // lazy query over registrosWeb.
            return ClasseImpostoOperacaoBLL.listClasseImpostoOperacaoByIdes(registrosWeb.Select(i => i.Ide));
        }
        protected override BaseWebViewModel postWeb(List<ClasseImpostoOperacaoWebInputModel> registrosPost)
        {
            // Sends the whole batch in a single postBulk call rather than post.
            return provider.postBulk(registrosPost);
        }
        protected override void saveLastModified(ClasseImpostoOperacao registroParaSalvar)
        {
            new ClasseImpostoOperacaoDAL().saveLastModified(registroParaSalvar);
        }
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.ClasseImpostoOperacaoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
        protected override void resetValuesTakeSkip()
        {
            // Paging restarts at Skip 0 with pages of 800 records. Later upload and update-table
            // queries read these shared static values.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

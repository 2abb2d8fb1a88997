/*
 * Synchronises Entity.ClasseImpostoOperacaoUf records with the GalnoVia web API through the
 * WebTemplate hooks, downloading and then uploading, with records matched by Ide. It differs from
 * the sibling tables in two ways. Uploads go through the provider's postBulk rather than post.
 * resetValuesTakeSkip is also overridden to set its own page size on the shared GalnoViaBLL state.
 * Local listing, counting and update-table values come from
 * BLL.Sync.ClasseImpostoOperacaoUfSyncBLL, using whatever Take and Skip hold at the time of each
 * call.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using System.Collections.Generic;
using DAL.DataRecords;
using System.Linq;
using Util.CustomClasses;
using DAL;
using Entity;
using System;
using Util.Extensions;
using ApiGalnoVia.Model;
using Entity.Enumerators;
using DALCore.Databases;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class ClasseImpostoOperacaoUfSyncWebBLL : WebTemplate<ClasseImpostoOperacaoUf, ClasseImpostoOperacaoUfWebInputModel, ClasseImpostoOperacaoUfWebViewModel>
    {
        private ClasseImpostoOperacaoUfProvider provider;

        public ClasseImpostoOperacaoUfSyncWebBLL()
            : base(TabelaSyncGalnoVia.ClasseImpostoOperacaoUf)
        {
            provider = new ClasseImpostoOperacaoUfProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<ClasseImpostoOperacaoUfWebViewModel> filterRegistrosWebModified(
            List<ClasseImpostoOperacaoUfWebViewModel> registrosWeb,
            List<Entity.ClasseImpostoOperacaoUf> registrosLocal)
        {
            // The web record is kept only if its DataAlteracao is strictly later than the local
            // row with the same Ide. If there is no such row, it is compared with
            // Tool.getDefaultDateTime().
            return registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.ClasseImpostoOperacaoUfSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Entity.ClasseImpostoOperacaoUf getRegistroForSave(List<Entity.ClasseImpostoOperacaoUf> registrosLocal, ClasseImpostoOperacaoUfWebViewModel registroResponse)
        {
            // Null when the response's Ide has no local match.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ClasseImpostoOperacaoUfWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Entity.ClasseImpostoOperacaoUf> listRegistrosForUpload()
        {
            // Take and Skip are read at call time, so the 800-record page set by
            // resetValuesTakeSkip applies here.
            return BLL.Sync.ClasseImpostoOperacaoUfSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Entity.ClasseImpostoOperacaoUf> listRegistrosLocal(List<ClasseImpostoOperacaoUfWebViewModel> registrosWeb)
        {
            // The Ides are passed as a lazy sequence, evaluated inside
            // listClasseImpostoOperacaoUfByIdes.
            return ClasseImpostoOperacaoUfBLL.listClasseImpostoOperacaoUfByIdes(registrosWeb.Select(i => i.Ide));
        }

        protected override BaseWebViewModel postWeb(List<ClasseImpostoOperacaoUfWebInputModel> registrosPost)
        {
            // Sends the whole batch in one call through postBulk instead of post.
            return provider.postBulk(registrosPost);
        }

        protected override void saveLastModified(Entity.ClasseImpostoOperacaoUf registroParaSalvar)
        {
            var dr = new ClasseImpostoOperacaoUfDAL();
            dr.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // Update-table values are paged by the same shared Take and Skip as the upload list.
            return BLL.Sync.ClasseImpostoOperacaoUfSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        /// <summary>
        /// Overrides paging for this table: restarts at the first record and pages 800 at a time.
        /// Skip and Take are shared static state on GalnoViaBLL, so this changes paging for
        /// whatever runs next until it is reset again.
        /// </summary>
        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
    }
}

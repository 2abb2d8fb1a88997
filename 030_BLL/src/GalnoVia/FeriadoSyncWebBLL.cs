/*
 * Fills in the WebTemplate hooks for Feriado records synced with GalnoVia. The run performs only
 * the upload, drawing local records and their count from Sync.FeriadoSyncBLL, paged by
 * GalnoViaBLL's date range, Take and Skip. Download-side hooks match web records to local ones by
 * Ide and keep only newer ones. Unlike the Familia sync, the save lookup falls back to a new
 * Feriado when no local match exists.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class FeriadoSyncWebBLL : WebTemplate<Feriado, FeriadoWebInputModel, FeriadoWebViewModel>
    {
        private FeriadoProvider provider;

        internal FeriadoSyncWebBLL() : base(TabelaSyncGalnoVia.Feriado)
        {
            // Host and token are read from the login's bridge configuration once, at construction.
            provider = new FeriadoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Only upload is triggered; the download hooks are not started from here.
            upload();
        }

        /// <summary>
        /// Strict comparison: a web record with the same DataAlteracao as its local Ide match is
        /// dropped. An unmatched web record is compared against Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<FeriadoWebViewModel> filterRegistrosWebModified(List<FeriadoWebViewModel> registrosWeb, List<Feriado> registrosLocal)
            => registrosWeb.Where(i =>  (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => Sync.FeriadoSyncBLL.getCountRegistrosToSync(periodo);

        protected override Feriado getRegistroForSave(List<Feriado> registrosLocal, FeriadoWebViewModel registroResponse)
        {
            // Falls back to a blank Feriado when no local record has this Ide, so the caller never
            // receives null from this method.
            var registroParaSalvar = registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide)) ?? new Feriado();
            return registroParaSalvar;
        }

        protected override List<FeriadoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Feriado> listRegistrosForUpload()
            => Sync.FeriadoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Collects the web Ide values into a list and loads only the matching local holidays.
        /// </summary>
        protected override List<Feriado> listRegistrosLocal(List<FeriadoWebViewModel> registrosWeb)
            => FeriadoBLL.listFeriadoByIdes(registrosWeb.Select(i => i.Ide).ToList());

        protected override BaseWebViewModel postWeb(List<FeriadoWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override void saveLastModified(Feriado registroParaSalvar)
        {
            var feriadoDAL = new FeriadoDAL();
            feriadoDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps only update entries for the inherited TabelaCydaro table, matched by its
        /// description string.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Values are paged with GalnoViaBLL.Take and Skip, like the upload list.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.FeriadoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

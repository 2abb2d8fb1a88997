/*
 * Uploads Movimento_NFe_Evento records to the GalnoVia web service by supplying WebTemplate's
 * entity-specific steps. Local rows within GalnoViaBLL.DateRangeToSync are read page by page and
 * sent with the provider's bulk post. The remaining members pair web and local records by Ide and
 * keep only web records newer than their local copy. resetValuesTakeSkip sets the shared paging
 * back to Skip 0 and Take 800.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DALCore.Databases;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.CustomClasses;
using Util.Extensions;
using Util.Collections;
using ApiGalnoVia.InputModel;

namespace BLL.GalnoVia;

internal class MovimentoNfeEventoSyncWebBLL : WebTemplate<Movimento_NFe_Evento, MovimentoNfeEventoWebInputModel, MovimentoNfeEventoWebViewModel> {

    private MovimentoNfeEventoProvider provider;

    internal MovimentoNfeEventoSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoNfeEvento) {
        // The host and public token are taken from the login's bridge configuration once, when the
        // instance is created.
        provider = new MovimentoNfeEventoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
    }

    protected override void downloadUploadSync() {
        // Only upload is called; this table is not downloaded here.
        upload();
    }

    protected override IEnumerable<MovimentoNfeEventoWebViewModel> filterRegistrosWebModified(List<MovimentoNfeEventoWebViewModel> registrosWeb, List<Movimento_NFe_Evento> registrosLocal) {
        // Example: local Data_Alteracao 09:00 and web 09:30 keeps the record, while both at 09:30
        // drops it. An Ide missing locally falls back to Tool.getDefaultDateTime() as the time to
        // beat.
        return registrosWeb
            .Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao)
            .AsEnumerable();
    }

    protected override int getCountRegistrosToSync(DateRangeVr periodo) {
        // This count call passes no true argument, while the list call in listRegistrosForUpload
        // passes true.
        return MovimentoNfeEventoSyncBLL.getCountRegistrosToSync(periodo);
    }

    protected override Movimento_NFe_Evento getRegistroForSave(List<Movimento_NFe_Evento> registrosLocal, MovimentoNfeEventoWebViewModel registroResponse) {
        // Null results when no local row shares the response's Ide. When several rows do, the
        // first is returned.
        return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
    }

    protected override List<MovimentoNfeEventoWebViewModel> getWeb() {
        return provider.list(GalnoViaBLL.DateRangeToSync);
    }

    /// <summary>
    /// Pages through records using the shared Take and Skip held on GalnoViaBLL.
    /// </summary>
    protected override List<Movimento_NFe_Evento> listRegistrosForUpload() {
        // The trailing true is passed the same way in the other GalnoVia sync classes.
        return MovimentoNfeEventoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
    }

    protected override List<Movimento_NFe_Evento> listRegistrosLocal(List<MovimentoNfeEventoWebViewModel> registrosWeb) {
        return MovimentoNfeEventoBLL.listMovimentoNfeEventoByIdes(registrosWeb.Select(i => i.Ide).ToList());
    }

    protected override BaseWebViewModel postWeb(List<MovimentoNfeEventoWebInputModel> registrosPost) {
        // The whole page is posted in one bulk request.
        return provider.postBulk(registrosPost);
    }

    protected override void saveLastModified(Movimento_NFe_Evento registroParaSalvar) {
        MovimentoNfeEventoDAL dao = new MovimentoNfeEventoDAL();
        dao.saveLastModified(registroParaSalvar);
    }

    protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) {
        // Filters to entries whose TableLocal string equals TabelaCydaro's description.
        return listTableUpdate
            .Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription()))
            .ToList();
    }

    protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) {
        return MovimentoNfeEventoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }

    protected override void resetValuesTakeSkip() {
        // Writes the shared GalnoViaBLL paging fields, so the next paged read starts at row 0 with
        // pages of 800.
        GalnoViaBLL.Skip = 0;
        GalnoViaBLL.Take = 800;
    }
}

/*
 * Synchronizes Movimento_OS records with the GalnoVia web service by supplying WebTemplate's
 * entity-specific steps. Download runs before upload, and uploads are sent with the provider's
 * post call. Records are paired by Ide and filtered by DataAlteracao. Before an OS is saved, a
 * zero Codigo_OS is replaced with a generated code, the record is stamped with the current time
 * and SaveWeb is cleared; only then is it written.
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
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.CustomClasses;
using Util.Extensions;
using Util.Collections;

namespace BLL.GalnoVia;

internal class MovimentoOsSyncWebBLL : WebTemplate<Movimento_OS, MovimentoOsWebInputModel, MovimentoOsWebViewModel> {

    private MovimentoOsProvider provider;

    internal MovimentoOsSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoOs) {
        // The provider is bound to the bridge configuration's host and public token once, at
        // construction.
        provider = new MovimentoOsProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
    }

    protected override void downloadUploadSync() {
        // Download is called before upload.
        download();
        upload();
    }

    protected override IEnumerable<MovimentoOsWebViewModel> filterRegistrosWebModified(List<MovimentoOsWebViewModel> registrosWeb, List<Movimento_OS> registrosLocal) {
        // Keeps web records whose DataAlteracao beats the local Data_Alteracao; with no local
        // match, the baseline is Tool.getDefaultDateTime(). Equal times are filtered out.
        return registrosWeb
            .Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao)
            .AsEnumerable();
    }

    protected override int getCountRegistrosToSync(DateRangeVr periodo) {
        return MovimentoOsSyncBLL.getCountRegistrosToSync(periodo, true);
    }

    protected override Movimento_OS getRegistroForSave(List<Movimento_OS> registrosLocal, MovimentoOsWebViewModel registroResponse) {
        return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
    }

    protected override List<MovimentoOsWebViewModel> getWeb() {
        return provider.list(GalnoViaBLL.DateRangeToSync);
    }

    protected override List<Movimento_OS> listRegistrosForUpload() {
        return MovimentoOsSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
    }

    protected override List<Movimento_OS> listRegistrosLocal(List<MovimentoOsWebViewModel> registrosWeb) {
        return Movimento_OSBLL.listMovimentoOsByIdes(registrosWeb.Select(i => i.Ide).ToList());
    }

    protected override BaseWebViewModel postWeb(List<MovimentoOsWebInputModel> registrosPost) {
        // Sends the batch through provider.post, not postBulk.
        return provider.post(registrosPost);
    }

    protected override void saveLastModified(Movimento_OS registroParaSalvar) {
        // For a zero code, genCodigoOsSql assigns one first. Data_Alteracao then becomes
        // DateTime.Now, so the saved row is newer than the web timestamp it was compared against.
        // SaveWeb is also set to false before the write.
        if (registroParaSalvar.Codigo_OS.isZero()) {
            Movimento_OSBLL.genCodigoOsSql(registroParaSalvar);
            registroParaSalvar.Data_Alteracao = DateTime.Now;
            registroParaSalvar.SaveWeb = false;
        }

        // Runs for every record, whether or not a code was just generated.
        Movimento_OSDAL dao = new Movimento_OSDAL();
        dao.saveLastModified(registroParaSalvar);
    }

    protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) {
        return listTableUpdate
            .Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription()))
            .ToList();
    }

    protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) {
        // Uses the shared GalnoViaBLL Take and Skip, like listRegistrosForUpload.
        return MovimentoOsSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

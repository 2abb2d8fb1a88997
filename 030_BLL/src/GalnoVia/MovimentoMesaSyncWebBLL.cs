/*
 * Uploads Movimento_Mesa records to the GalnoVia web service by supplying WebTemplate's
 * entity-specific steps. Local rows are paged with GalnoViaBLL's shared Take and Skip within
 * DateRangeToSync, and each batch is sent with the provider's post call. The download-side members
 * are still provided, and they pair web and local records by Ide.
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

internal class MovimentoMesaSyncWebBLL : WebTemplate<Movimento_Mesa, MovimentoMesaWebInputModel, MovimentoMesaWebViewModel> {

    private MovimentoMesaProvider provider;

    public MovimentoMesaSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoMesa) {
        // The provider is bound to the host and public token found in the bridge configuration at
        // construction time.
        provider = new MovimentoMesaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
    }

    protected override void downloadUploadSync() {
        // Only the upload step is started from here; no download runs for this table.
        upload();
    }

    protected override IEnumerable<MovimentoMesaWebViewModel> filterRegistrosWebModified(List<MovimentoMesaWebViewModel> registrosWeb, List<Movimento_Mesa> registrosLocal) {
        // A web record passes only if its DataAlteracao is later than the first local match's
        // Data_Alteracao, or later than Tool.getDefaultDateTime() when none matches.
        return registrosWeb
            .Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao)
            .AsEnumerable();
    }

    protected override int getCountRegistrosToSync(DateRangeVr periodo) {
        // Passes true as the final argument, as listRegistrosForUpload does.
        return MovimentoMesaSyncBLL.getCountRegistrosToSync(periodo, true);
    }

    protected override Movimento_Mesa getRegistroForSave(List<Movimento_Mesa> registrosLocal, MovimentoMesaWebViewModel registroResponse) {
        return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
    }

    protected override List<MovimentoMesaWebViewModel> getWeb() {
        return provider.list(GalnoViaBLL.DateRangeToSync);
    }

    protected override List<Movimento_Mesa> listRegistrosForUpload() {
        return MovimentoMesaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
    }

    protected override List<Movimento_Mesa> listRegistrosLocal(List<MovimentoMesaWebViewModel> registrosWeb) {
        // Collects every web Ide into one list and loads the matching local rows in a single call.
        return Movimento_MesaBLL.listMovimentoMesaByIdes(registrosWeb.Select(i => i.Ide).ToList());
    }

    protected override BaseWebViewModel postWeb(List<MovimentoMesaWebInputModel> registrosPost) {
        // Sends the batch through provider.post rather than postBulk.
        return provider.post(registrosPost);
    }

    protected override void saveLastModified(Movimento_Mesa registroParaSalvar) {
        Movimento_MesaDAL dao = new Movimento_MesaDAL();
        dao.saveLastModified(registroParaSalvar);
    }

    protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) {
        return listTableUpdate
            .Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription()))
            .ToList();
    }

    protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) {
        // Pages with the same shared GalnoViaBLL Take and Skip as listRegistrosForUpload.
        return MovimentoMesaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

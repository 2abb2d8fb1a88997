/*
 * Synchronizes Movimento_NFe records with the GalnoVia web service by supplying WebTemplate's
 * entity-specific steps. Download runs before upload. Web records come from the provider for
 * GalnoViaBLL.DateRangeToSync. Local rows are paged with GalnoViaBLL's shared Take and Skip and
 * sent with a bulk post. Web and local records are paired by Ide, and a web record counts as
 * changed only when its DataAlteracao is later than the local one.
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

internal class MovimentoNfeSyncWebBLL : WebTemplate<Movimento_NFe, MovimentoNfeWebInputModel, MovimentoNfeWebViewModel> {

    private MovimentoNFeProvider provider;

    internal MovimentoNfeSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoNfe) {
        // The provider keeps the host and public token read at construction from the login's
        // bridge configuration.
        provider = new MovimentoNFeProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
    }

    protected override void downloadUploadSync() {
        // Download is called first and upload second.
        download();
        upload();
    }

    protected override IEnumerable<MovimentoNfeWebViewModel> filterRegistrosWebModified(List<MovimentoNfeWebViewModel> registrosWeb, List<Movimento_NFe> registrosLocal) {
        // Each web record looks up its local counterpart linearly by Ide. If none exists,
        // Tool.getDefaultDateTime() stands in for the local time, and the strict less-than drops
        // records with equal timestamps.
        return registrosWeb
            .Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao)
            .AsEnumerable();
    }

    protected override int getCountRegistrosToSync(DateRangeVr periodo) {
        return MovimentoNFeSyncBLL.getCountRegistrosToSync(periodo, true);
    }

    protected override Movimento_NFe getRegistroForSave(List<Movimento_NFe> registrosLocal, MovimentoNfeWebViewModel registroResponse) {
        // Returns the first local row with the response's Ide, or null if there is none.
        return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
    }

    protected override List<MovimentoNfeWebViewModel> getWeb() {
        return provider.list(GalnoViaBLL.DateRangeToSync);
    }

    protected override List<Movimento_NFe> listRegistrosForUpload() {
        return MovimentoNFeSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
    }

    protected override List<Movimento_NFe> listRegistrosLocal(List<MovimentoNfeWebViewModel> registrosWeb) {
        // Fetches the local rows for all web Ides with one call.
        return Movimento_NFeBLL.listMovimentoNFeByIdes(registrosWeb.Select(i => i.Ide).ToList());
    }

    protected override BaseWebViewModel postWeb(List<MovimentoNfeWebInputModel> registrosPost) {
        // Sends the page in a single bulk request.
        return provider.postBulk(registrosPost);
    }

    protected override void saveLastModified(Movimento_NFe registroParaSalvar) {
        Movimento_NFeDAL dao = new Movimento_NFeDAL();
        dao.saveLastModified(registroParaSalvar);
    }

    protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) {
        return listTableUpdate
            .Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription()))
            .ToList();
    }

    protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) {
        return MovimentoNFeSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }

    protected override void resetValuesTakeSkip() {
        GalnoViaBLL.Skip = 0;
        // Skip returns to 0 and Take to 800 on GalnoViaBLL. These fields are shared with the other
        // paging calls in this class.
        GalnoViaBLL.Take = 800;
    }
}

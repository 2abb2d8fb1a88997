/*
 * Synchronizes Movimento_Financeiro records with the GalnoVia web service by supplying
 * WebTemplate's entity-specific steps. It downloads first, then uploads. Web records are fetched
 * through the provider for GalnoViaBLL.DateRangeToSync. Local records are paged with the Take and
 * Skip values shared on GalnoViaBLL. Web and local records are paired by Ide.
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

internal class MovimentoFinanceiroSyncWebBLL : WebTemplate<Movimento_Financeiro, MovimentoFinanceiroWebInputModel, MovimentoFinanceiroWebViewModel> {

    private MovimentoFinanceiroProvider provider;

    internal MovimentoFinanceiroSyncWebBLL() : base(TabelaSyncGalnoVia.MovimentoFinanceiro) {
        // Host and public token are read from the login's bridge configuration once, at
        // construction. An existing instance keeps using those values.
        provider = new MovimentoFinanceiroProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
    }

    protected override void downloadUploadSync() {
        download();
        upload();
    }

    protected override IEnumerable<MovimentoFinanceiroWebViewModel> filterRegistrosWebModified(List<MovimentoFinanceiroWebViewModel> registrosWeb, List<Movimento_Financeiro> registrosLocal) {
        // A web record is kept only when it is strictly newer: local 10:00 against web 10:05 keeps
        // it, while equal times drop it. With no local record of that Ide,
        // Tool.getDefaultDateTime() is the baseline. Duplicate local Ides compare against the
        // first match.
        return registrosWeb
            .Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao)
            .AsEnumerable();
    }

    protected override int getCountRegistrosToSync(DateRangeVr periodo) {
        return MovimentoFinanceiroSyncBLL.getCountRegistrosToSync(periodo, true);
    }

    protected override Movimento_Financeiro getRegistroForSave(List<Movimento_Financeiro> registrosLocal, MovimentoFinanceiroWebViewModel registroResponse) {
        // Yields null when no local record carries the response's Ide.
        return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
    }

    protected override List<MovimentoFinanceiroWebViewModel> getWeb() {
        return provider.list(GalnoViaBLL.DateRangeToSync);
    }

    protected override List<Movimento_Financeiro> listRegistrosForUpload() {
        return MovimentoFinanceiroSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
    }

    protected override List<Movimento_Financeiro> listRegistrosLocal(List<MovimentoFinanceiroWebViewModel> registrosWeb) {
        return Movimento_FinanceiroBLL.listMovimentoFinanceiroByIdes(registrosWeb.Select(i => i.Ide).ToList());
    }

    protected override BaseWebViewModel postWeb(List<MovimentoFinanceiroWebInputModel> registrosPost) {
        return provider.postBulk(registrosPost);
    }

    protected override void saveLastModified(Movimento_Financeiro registroParaSalvar) {
        Movimento_FinanceiroDAL dao = new Movimento_FinanceiroDAL();
        dao.saveLastModified(registroParaSalvar);
    }

    protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) {
        // Keeps only entries whose TableLocal equals the description string of TabelaCydaro.
        return listTableUpdate
            .Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription()))
            .ToList();
    }

    protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) {
        return MovimentoFinanceiroSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }

    protected override void resetValuesTakeSkip() {
        // Restores the shared paging values read by listRegistrosForUpload and
        // getListValuesUpdateTableLocal to Skip 0 and Take 800. They live on GalnoViaBLL, so other
        // classes paging through it see the reset too.
        GalnoViaBLL.Skip = 0;
        GalnoViaBLL.Take = 800;
    }
}

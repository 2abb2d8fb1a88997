/*
 * Syncs Tamanho records with the GalnoVia web service by filling in the hooks of WebTemplate. A
 * TamanhoProvider does the web listing and posting, TamanhoSyncBLL picks the local records and
 * update-table values, and TamanhoDAL stores saved records. Records on both sides are paired by
 * Codigo. Paging comes from the static Take and Skip on GalnoViaBLL, which are shared with the
 * other sync classes.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class TamanhoSyncWebBLL : WebTemplate<Tamanho, TamanhoWebInputModel, TamanhoWebViewModel>
    {
        private TamanhoProvider provider;

        internal TamanhoSyncWebBLL()
            : base(TabelaSyncGalnoVia.Tamanho)
        {
            // The host and public token are read from the bridge config once, here, so this
            // instance does not see later changes to that config.
            provider = new TamanhoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Only the upload step runs in this override, and no download call is made for Tamanho.
        /// </summary>
        protected override void downloadUploadSync()
        {
            // galnovia abre processo de sync com upload pois o registro do tamanho é utilizado no produto
            upload();
        }

        /// <summary>
        /// A web record is kept when its local match by Codigo has an older DataAlteracao. When
        /// there is no local match, Tool's default date is compared instead. Example: local 10:00
        /// against web 10:05 is kept, while equal times are dropped.
        /// </summary>
        protected override IEnumerable<TamanhoWebViewModel> filterRegistrosWebModified(List<TamanhoWebViewModel> registrosWeb, List<Tamanho> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Codigo.Equals(i.Codigo))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => TamanhoSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        /// <summary>
        /// Returns null when no local record shares the response's Codigo.
        /// </summary>
        protected override Tamanho getRegistroForSave(List<Tamanho> registrosLocal, TamanhoWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Codigo.Equals(registroResponse.Codigo));

        protected override List<TamanhoWebViewModel> getWeb()
            => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Tamanho> listRegistrosForUpload()
            => TamanhoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        protected override List<Tamanho> listRegistrosLocal(List<TamanhoWebViewModel> registrosWeb)
            => TamanhoBLL.listByCodigos(registrosWeb.Select(i => i.Codigo).ToList());

        protected override BaseWebViewModel postWeb(List<TamanhoWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override void saveLastModified(Tamanho registroParaSalvar)
        {
            TamanhoDAL dalTamanho = new TamanhoDAL();
            dalTamanho.saveLastModified(registroParaSalvar);
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => TamanhoSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
    }
}

/*
 * Synchronizes Foto records with the remote service through WebTemplate's overridable hooks. A
 * FotoProvider is built from the login's bridge host and public token when the object is
 * constructed. FotoSyncBLL, FotoBLL and FotoDAL perform the local queries and saves. A sync call
 * downloads first and then uploads. resetValuesTakeSkip sets the shared GalnoViaBLL paging to one
 * row per page for uploads and table updates.
 */
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Util.CustomClasses;
using ApiGalnoVia.Model;
using DevExpress.DataAccess;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using BLL.Sync;

namespace BLL.GalnoVia
{
    class FotoSyncWebBLL : WebTemplate<Foto, FotoWebInputModel, FotoWebViewModel>
    {
        private FotoProvider provider;
        internal FotoSyncWebBLL() : base (TabelaSyncGalnoVia.Foto)
        {
            // The provider is bound to the host and token as they are at construction.
            provider = new FotoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            // Within a sync call, download precedes upload.
            this.download();
            this.upload();
        }
        protected override IEnumerable<FotoWebViewModel> filterRegistrosWebModified(List<FotoWebViewModel> registrosWeb, List<Foto> registrosLocal)
        {
            // A web photo is kept when its DataAlteracao is later than the local Foto with the
            // same Ide. An absent local Foto compares as Tool.getDefaultDateTime(). Example: local
            // 14:00 and web 14:01 is kept.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return FotoSyncBLL.getCountRegistrosToSync(periodo, true);
        }
        protected override Foto getRegistroForSave(List<Foto> registrosLocal, FotoWebViewModel registroResponse)
        {
            // Returns null when no local Foto carries the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<FotoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<Foto> listRegistrosForUpload()
        {
            // With the reset below (Skip 0, Take 1), each page holds at most one Foto.
            return FotoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }
        protected override List<Foto> listRegistrosLocal(List<FotoWebViewModel> registrosWeb)
        {
            // Local Fotos are loaded by FotoBLL.listByIdes for the web batch's Ides only.
            return FotoBLL.listByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<FotoWebInputModel> registrosPost)
        {
            // The batch is sent with post.
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(Foto registroParaSalvar)
        {
            FotoDAL dal = new FotoDAL();
            // A new FotoDAL is created for each save.
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only updates whose TableLocal equals the description of this TabelaCydaro
            // value.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            // The same shared Take and Skip page the table-update values as well.
            return FotoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Take is 1 here, whereas FinanceiroContaSyncWebBLL resets it to 800.
            GalnoViaBLL.Take = 1;
        }
    }
}

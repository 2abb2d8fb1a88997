/*
 * Syncs mail server settings with GalnoVia through the generic WebTemplate, bound to
 * TabelaSyncGalnoVia.ServidorEmail. Unlike the report and summary classes, it keys rows by Codigo
 * rather than Ide. It also takes its range from GalnoViaBLL.DateRangeToSync and the periodo
 * argument instead of the report date. The sync step only uploads, paging with the shared
 * Take/Skip counters and sending with post. Local rows are loaded by the web rows' Codigo values,
 * and last-modified values are saved through Servidor_EmailDAL. It does not override
 * resetValuesTakeSkip.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    internal class ServidorEmailSyncWebBLL : WebTemplate<Servidor_Email, ServidorEmailWebInputModel, ServidorEmailWebViewModel>
    {
        private ServidorEmailProvider provider;
        internal ServidorEmailSyncWebBLL()
            :base(TabelaSyncGalnoVia.ServidorEmail)
        {
            provider = new ServidorEmailProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            upload();
        }

        protected override IEnumerable<ServidorEmailWebViewModel> filterRegistrosWebModified(List<ServidorEmailWebViewModel> registrosWeb, List<Servidor_Email> registrosLocal)
        {
            // Pairs rows by Codigo; a web row passes when its DataAlteracao is later than the
            // local row's, or later than Tool.getDefaultDateTime when no local row matches.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Codigo.Equals(i.Codigo))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // Unlike the other GalnoVia sync classes, this passes the caller's periodo through,
            // along with a true flag whose effect is decided inside ServidorEmailSyncBLL.
            return ServidorEmailSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Servidor_Email getRegistroForSave(List<Servidor_Email> registrosLocal, ServidorEmailWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Codigo.Equals(registroResponse.Codigo));
        }

        protected override List<ServidorEmailWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Servidor_Email> listRegistrosForUpload()
        {
            // Uses DateRangeToSync rather than the report date, so its paged list follows the same
            // range as getWeb.
            return ServidorEmailSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Servidor_Email> listRegistrosLocal(List<ServidorEmailWebViewModel> registrosWeb)
        {
            // Loads local servers for the Codigo values of the web rows.
            return Servidor_EmailBLL.listServidorEmailByIdes(registrosWeb.Select(i => i.Codigo).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ServidorEmailWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Servidor_Email registroParaSalvar)
        {
            var dbLocal = new Servidor_EmailDAL();
            dbLocal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only update entries whose TableLocal text equals that of TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return ServidorEmailSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Synchronises Adicional records with the GalnoVia web API through the WebTemplate base class. The
 * provider lists web records and posts upload batches, while AdicionalSyncBLL, AdicionalBLL and
 * AdicionalDAL count, page, match and stamp local rows. Web and local rows are paired by Ide, and
 * the date range and Take/Skip paging come from the shared GalnoViaBLL settings.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DALCore;
using Entity;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class AdicionalSyncWebBLL : WebTemplate<Adicional, AdicionalWebInputModel, AdicionalWebViewModel>
    {
        private ApiGalnoVia.Provider.AdicionalProvider provider;

        internal AdicionalSyncWebBLL() : base(TabelaSyncGalnoVia.Adicional)
        {
            // Host and public token are read from the login bridge config once, at construction,
            // so later config changes reach only instances built afterwards.
            provider = new ApiGalnoVia.Provider.AdicionalProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                                                                   Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);

        }

        protected override void downloadUploadSync()
        {
            // This override runs only the upload step.
            upload();
        }

        protected override IEnumerable<AdicionalWebViewModel> filterRegistrosWebModified(List<AdicionalWebViewModel> registrosWeb, List<Adicional> registrosLocal)
        {
            // A web row counts as modified when its DataAlteracao is later than that of the local
            // row with the same Ide. A row with no local match is compared against
            // Tool.getDefaultDateTime() instead, so it passes whenever its date is later than that
            // default.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return AdicionalSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Adicional getRegistroForSave(List<Adicional> registrosLocal, AdicionalWebViewModel registroResponse)
        {
            // Returns null when no local row shares the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<AdicionalWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Adicional> listRegistrosForUpload()
        {
            // Uses the same trailing true flag as getCountRegistrosToSync, with GalnoViaBLL.Take
            // and Skip selecting the batch.
            return AdicionalSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Adicional> listRegistrosLocal(List <AdicionalWebViewModel> registrosWeb)
        {
            return AdicionalBLL.listByProdutosAdicionais(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<AdicionalWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Adicional registroParaSalvar)
        {
            var dal = new AdicionalDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only update entries whose TableLocal exactly matches the description string of
            // TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return AdicionalSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

/*
 * Synchronises Entity.CentroCusto records with the GalnoVia web API by filling in the hooks of
 * WebTemplate. Web calls go through a CentroCustoProvider built from the host and public token of
 * the logged-in bridge config. Local lists, counts and update-table values come from
 * BLL.Sync.CentroCustoSyncBLL and CentroCustoBLL, paged by the shared static Take, Skip and
 * DateRangeToSync on GalnoViaBLL. Records are matched between sides by Ide. When a code clashes
 * with another local record, the record gets a new local code.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using DAL;
using System;
using Util.Extensions;
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Entity;

namespace BLL.GalnoVia
{
    internal class CentroCustoSyncWebBLL : WebTemplate<Entity.CentroCusto, CentroCustoWebInputModel, CentroCustoWebViewModel>
    {
        /// <summary>
        /// Created once in the constructor and reused for every web call this instance makes.
        /// </summary>
        private CentroCustoProvider provider;

        internal CentroCustoSyncWebBLL()
            : base(TabelaSyncGalnoVia.CentroCusto)
        {
            // Host and token are read only here, so a bridge config change after construction is
            // not seen by this instance.
            provider = new CentroCustoProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            // Download runs first, then upload, both inherited from WebTemplate.
            download();
            upload();
        }

        protected override IEnumerable<CentroCustoWebViewModel> filterRegistrosWebModified(
            List<CentroCustoWebViewModel> registrosWeb,
            List<Entity.CentroCusto> registrosLocal)
        {
            // Keeps a web record only when its DataAlteracao is strictly later than the local one
            // with the same Ide. Example: local 10:00 and web 10:05 is kept, while equal times are
            // dropped. With no local match the comparison uses Tool.getDefaultDateTime().
            return registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.CentroCustoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Entity.CentroCusto getRegistroForSave(List<Entity.CentroCusto> registrosLocal, CentroCustoWebViewModel registroResponse)
        {
            // Returns null when the response carries an Ide with no local record.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<CentroCustoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Entity.CentroCusto> listRegistrosForUpload()
        {
            return BLL.Sync.CentroCustoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Entity.CentroCusto> listRegistrosLocal(List<CentroCustoWebViewModel> registrosWeb)
        {
            // The resulting local list is what filterRegistrosWebModified and getRegistroForSave
            // search by Ide.
            return CentroCustoBLL.listCentroCustoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<CentroCustoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.CentroCusto registroParaSalvar)
        {
            var dr = new CentroCustoDAL();
            dr.saveLastModified(registroParaSalvar);
        }

        protected override List<Entity.CentroCusto> valExistsConflict(List<Entity.CentroCusto> listCentroCusto)
        {
            return BLL.Sync.CentroCustoSyncBLL.existsListCodigoDuplicadoForWeb(listCentroCusto);
        }

        protected override Entity.CentroCusto valExistsCodigoDuplicado(Entity.CentroCusto centroCusto, List<Entity.CentroCusto> listCodigoDuplicados)
        {
            // The record itself never counts as its own duplicate. Example: for Ide A with Codigo
            // 5, a list holding A/5 and B/5 returns B.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(centroCusto.Ide) && i.Codigo.Equals(centroCusto.Codigo));
        }

        protected override void ajustaCodigoDuplicadoParaWeb(Entity.CentroCusto centroCusto, List<Entity.CentroCusto> listCodigoDuplicados)
        {
            var existCodigoDuplicado = valExistsCodigoDuplicado(centroCusto, listCodigoDuplicados);

            // On a clash the record gets the next local code, SaveWeb is set to false and
            // DataAlteracao is set to now. All of this changes only the passed object; nothing
            // here writes it to the database.
            if (existCodigoDuplicado != null)
            {
                centroCusto.Codigo = CentroCustoBLL.nextCodigo();
                centroCusto.SaveWeb = false;
                centroCusto.DataAlteracao = DateTime.Now;
            }
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Exact, case-sensitive string match of TableLocal against the description of
            // TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.CentroCustoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

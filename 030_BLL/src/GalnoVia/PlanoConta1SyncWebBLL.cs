/*
 * Synchronises local PlanoConta1 records with the GalnoVia web service by implementing
 * WebTemplate's hooks. Unlike the permission syncs, it also resolves code clashes.
 * valExistsConflict gathers records whose Codigo is duplicated for the web side, and
 * ajustaCodigoDuplicadoParaWeb gives a clashing record a fresh Codigo. It also clears the record's
 * SaveWeb flag and stamps it with the current time. Web data flows through a PlanoConta1Provider,
 * and local data through PlanoConta1SyncBLL and PlanoConta1BLL, in Take/Skip pages.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using ApiGalnoVia.Model;
using static BLL.GalnoVia.GalnoViaBLL;
using DAL;

namespace BLL.GalnoVia
{
    internal class PlanoConta1SyncWebBLL : WebTemplate<PlanoConta1, ApiGalnoVia.InputModel.PlanoConta1WebInputModel, PlanoConta1WebViewModel>
    {
        private PlanoConta1Provider provider;

        internal PlanoConta1SyncWebBLL() : base(TabelaSyncGalnoVia.PlanoConta1)
        {
            provider = new PlanoConta1Provider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        /// <summary>
        /// Download runs before upload here, the reverse of the permission syncs.
        /// </summary>
        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<PlanoConta1WebViewModel> filterRegistrosWebModified(List<PlanoConta1WebViewModel> registrosWeb, List<PlanoConta1> registrosLocal)
        {
            // Passes a web record only if its DataAlteracao is strictly later than the local row
            // with the same Ide, or later than Tool.getDefaultDateTime() when no such row exists.
            // For example, local 09:00 and web 09:30 passes.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => PlanoConta1SyncBLL.getCounRegistrosToSync(periodo, true);
        /// <summary>
        /// Null when no local row shares the response's Ide.
        /// </summary>
        protected override PlanoConta1 getRegistroForSave(List<PlanoConta1> registrosLocal, PlanoConta1WebViewModel registroResponse) => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<PlanoConta1WebViewModel> getWeb() => provider.list(DateRangeToSync);
        protected override List<PlanoConta1> listRegistrosForUpload() => PlanoConta1SyncBLL.listRegistrosToSync(DateRangeToSync, Take, Skip, true);
        protected override List<PlanoConta1> listRegistrosLocal(List<PlanoConta1WebViewModel> registrosWeb) => PlanoConta1BLL.listPlanoConta1ByIde(registrosWeb.Select(i => i.Ide).ToList());
        protected override BaseWebViewModel postWeb(List<PlanoConta1WebInputModel> registrosPost) => provider.post(registrosPost);
        protected override void saveLastModified(PlanoConta1 registroParaSalvar) => new PlanoContaDAL().saveLastModified(registroParaSalvar);
        /// <summary>
        /// Delegates the search for records whose Codigo clashes to PlanoConta1SyncBLL; the result
        /// feeds valExistsCodigoDuplicado.
        /// </summary>
        protected override List<PlanoConta1> valExistsConflict(List<PlanoConta1> listPlanoConta1) => PlanoConta1SyncBLL.existListCodigoDuplicadoForWeb(listPlanoConta1);
        /// <summary>
        /// A clash is another record, with a different Ide, holding the same Codigo. A record never
        /// clashes with itself, so Ide 5 with Codigo "1.1" against a list holding only Ide 5 gives
        /// null.
        /// </summary>
        protected override PlanoConta1 valExistsCodigoDuplicado(PlanoConta1 planoConta1, List<PlanoConta1> listCodigoDuplicados) => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(planoConta1.Ide) && i.Codigo.Equals(planoConta1.Codigo));
        protected override void ajustaCodigoDuplicadoParaWeb(PlanoConta1 planoConta1, List<PlanoConta1> listCodigoDuplicados)
        {
            // Only a real clash changes the record; otherwise it is left untouched.
            var planoConta1Duplicado = valExistsCodigoDuplicado(planoConta1, listCodigoDuplicados);
            if (planoConta1Duplicado != null)
            {
                // Takes the next free code from PlanoConta1BLL instead of keeping the clashing
                // one.
                planoConta1.Codigo = PlanoConta1BLL.nextCodigo();
                planoConta1.SaveWeb = false;
                // A fresh local timestamp makes the renumbered record newer than earlier change
                // dates seen by the date comparisons.
                planoConta1.DataAlteracao = DateTime.Now;
            }
        }
        /// <summary>
        /// Keeps only table-update entries whose TableLocal matches TabelaCydaro's description
        /// text.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
                listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => PlanoConta1SyncBLL.getListValuesUpdateTable(updateTable, Take, Skip);
    }
}

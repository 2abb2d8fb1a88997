/*
 * Keeps local PlanoConta2 records aligned with the GalnoVia web service through WebTemplate's
 * hooks. It also handles accounts whose Codigo collides with another record's. Conflicting records
 * are found by PlanoConta2SyncBLL, and any record that clashes receives the next code from
 * PlanoConta2BLL, a cleared SaveWeb flag and the current time. Transfers use a PlanoConta2Provider
 * for DateRangeToSync, and local reads are paged with Take and Skip.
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
using DAL.DataRecords;

namespace BLL.GalnoVia
{
    internal class PlanoConta2SyncWebBLL : WebTemplate<PlanoConta2, ApiGalnoVia.InputModel.PlanoConta2WebInputModel, PlanoConta2WebViewModel>
    {
        private PlanoConta2Provider provider;

        /// <summary>
        /// Connection settings come from the logged-in bridge configuration and are fixed into the
        /// provider when this object is created.
        /// </summary>
        internal PlanoConta2SyncWebBLL() : base(TabelaSyncGalnoVia.PlanoConta2)
        {
            provider = new PlanoConta2Provider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        /// <summary>
        /// Pulls web changes first, then pushes local ones.
        /// </summary>
        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<PlanoConta2WebViewModel> filterRegistrosWebModified(List<PlanoConta2WebViewModel> registrosWeb, List<PlanoConta2> registrosLocal)
        {
            // Accepts a web record when its DataAlteracao is strictly later than the matching
            // local row's, found by Ide. Without a match, it is compared with
            // Tool.getDefaultDateTime(). Equal dates, e.g. both 14:00, mean the record is skipped.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => PlanoConta2SyncBLL.getCounRegistrosToSync(periodo, true);
        /// <summary>
        /// Returns the local row with the response's Ide, or null.
        /// </summary>
        protected override PlanoConta2 getRegistroForSave(List<PlanoConta2> registrosLocal, PlanoConta2WebViewModel registroResponse) => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<PlanoConta2WebViewModel> getWeb() => provider.list(DateRangeToSync);
        protected override List<PlanoConta2> listRegistrosForUpload() => PlanoConta2SyncBLL.listRegistrosToSync(DateRangeToSync, Take, Skip, true);
        protected override List<PlanoConta2> listRegistrosLocal(List<PlanoConta2WebViewModel> registrosWeb) => PlanoConta2BLL.listPlanoConta2ByIde(registrosWeb.Select(i => i.Ide).ToList());
        protected override BaseWebViewModel postWeb(List<PlanoConta2WebInputModel> registrosPost) => provider.post(registrosPost);
        protected override void saveLastModified(PlanoConta2 registroParaSalvar) => new PlanoConta2DAL().saveLastModified(registroParaSalvar);

        /// <summary>
        /// PlanoConta2SyncBLL supplies the list of records whose Codigo is duplicated for the web
        /// side.
        /// </summary>
        protected override List<PlanoConta2> valExistsConflict(List<PlanoConta2> listPlanoConta2) => PlanoConta2SyncBLL.existListCodigoDuplicadoForWeb(listPlanoConta2);
        /// <summary>
        /// Finds a different record (other Ide) sharing this record's Codigo. Comparing a record
        /// with itself never counts as a clash.
        /// </summary>
        protected override PlanoConta2 valExistsCodigoDuplicado(PlanoConta2 planoConta2, List<PlanoConta2> listCodigoDuplicados) => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(planoConta2.Ide) && i.Codigo.Equals(planoConta2.Codigo));
        protected override void ajustaCodigoDuplicadoParaWeb(PlanoConta2 planoConta2, List<PlanoConta2> listCodigoDuplicados)
        {
            var planoConta2Duplicado = valExistsCodigoDuplicado(planoConta2, listCodigoDuplicados);
            // Nothing changes unless a clashing record was found.
            if (planoConta2Duplicado != null)
            {
                // Replaces the clashing code with the next one from PlanoConta2BLL.
                planoConta2.Codigo = PlanoConta2BLL.nextCodigo();
                planoConta2.SaveWeb = false;
                // Stamping the current local time marks the renumbered record as recently changed.
                planoConta2.DataAlteracao = DateTime.Now;
            }
        }
        /// <summary>
        /// Filters table updates down to those whose TableLocal equals the description of
        /// TabelaCydaro.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
                listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => PlanoConta2SyncBLL.getListValuesUpdateTable(updateTable, Take, Skip);
    }
}

/*
 * Synchronizes PlanoConta3 records between the local database and the GalnoVia web API by filling
 * in the hooks of WebTemplate. Web records are fetched for the shared GalnoViaBLL.DateRangeToSync
 * and matched to local rows by Ide. Only web records newer than their local match are kept. Local
 * rows changed in that same range are paged with GalnoViaBLL.Take and Skip for upload. When a
 * local record's Codigo clashes with another record's, the record gets a fresh code, which is the
 * one extra step this file adds.
 */
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Util.Extensions;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using ApiGalnoVia.InputModel;
using System.Linq;
using System.Collections.Generic;
using System;
using ApiGalnoVia.Model;

namespace BLL.GalnoVia
{
    internal class PlanoConta3SyncWebBLL : WebTemplate<PlanoConta3,
                                                           PlanoConta3WebInputModel,
                                                           PlanoConta3WebViewModel>
    {
        /// <summary>
        /// API client used by getWeb and postWeb, bound to the host and public token that the
        /// constructor reads.
        /// </summary>
        private PlanoConta3Provider provider;

        internal PlanoConta3SyncWebBLL() : base(TabelaSyncGalnoVia.PlanoConta3)
        {
            // The host and token are read from Login.get at construction time, so the bridge
            // configuration must already be loaded before an instance is created.
            provider = new PlanoConta3Provider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                                              Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Both directions run for this table, with download called before upload.
            download();
            upload();
        }

        protected override IEnumerable<PlanoConta3WebViewModel> filterRegistrosWebModified(List<PlanoConta3WebViewModel> registrosWeb,
                                                                            List<PlanoConta3> registrosLocal)
        {
            // A web record passes only when its DataAlteracao is strictly later than its local
            // match's. With no local match, Tool.getDefaultDateTime() is compared instead, so new
            // web records pass unless dated at or before that default. Example: local 10:00 and
            // web 10:05 is kept, while both at 10:00 is dropped. Each web record scans the local
            // list linearly.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime())
                       < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return PlanoConta3SyncBLL.getCounRegistrosToSync(periodo, true);
        }

        protected override PlanoConta3 getRegistroForSave(List<PlanoConta3> registrosLocal, PlanoConta3WebViewModel registroResponse)
        {
            // Returns null when no local row shares the response's Ide. With duplicate Ides, the
            // first in list order wins.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<PlanoConta3WebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<PlanoConta3> listRegistrosForUpload()
        {
            // The date range matches the one getWeb sends to the provider, and the Take/Skip
            // paging is shared GalnoViaBLL state rather than per-instance.
            return PlanoConta3SyncBLL.listRegistrosToSync(dataAlteracaoRange: GalnoViaBLL.DateRangeToSync,
                                                    take: GalnoViaBLL.Take,
                                                    skip: GalnoViaBLL.Skip,
                                                    apenasAlteracaoLocal: true);
        }

        protected override List<PlanoConta3> listRegistrosLocal(List<PlanoConta3WebViewModel> registrosWeb)
        {
            return PlanoConta3BLL.listPlanoConta3ByIde(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<PlanoConta3WebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.PlanoConta3 registroParaSalvar)
        {
            new DAL.PlanoConta3DAL().saveLastModified(registroParaSalvar);
        }

        protected override List<PlanoConta3> valExistsConflict(List<PlanoConta3> listPlanoConta3)
        {
            return PlanoConta3SyncBLL.existListCodigoDuplicadoForWeb(listPlanoConta3);
        }

        protected override PlanoConta3 valExistsCodigoDuplicado(PlanoConta3 planoConta3, List<PlanoConta3> listCodigoDuplicados)
        {
            // Excludes the record itself by Ide, so a record is never reported as conflicting with
            // its own row. Example: A (Ide 1, Codigo 10) checked against [A, B (Ide 2, Codigo 10)]
            // returns B, while against [A] alone it returns null.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(planoConta3.Ide) && i.Codigo.Equals(planoConta3.Codigo));
        }

        protected override void ajustaCodigoDuplicadoParaWeb(PlanoConta3 planoConta3, List<PlanoConta3> listCodigoDuplicados)
        {
            var codigoExiste = valExistsCodigoDuplicado(planoConta3, listCodigoDuplicados);
            if (codigoExiste != null)
            {
                // On a clash, the passed object is changed in place: it gets
                // PlanoConta3BLL.nextCodigo(), SaveWeb becomes false and DataAlteracao moves to
                // the current time. Without a clash, nothing is touched.
                planoConta3.Codigo = PlanoConta3BLL.nextCodigo();
                planoConta3.SaveWeb = false;
                planoConta3.DataAlteracao = DateTime.Now;
            }
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only update entries whose TableLocal exactly equals the description string of
            // TabelaCydaro.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return PlanoConta3SyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);
        }
    }
}

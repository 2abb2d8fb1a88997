/*
 * Connects Producao records to WebTemplate for two-way sync with the GalnoVia API. Downloaded web
 * records are limited to GalnoViaBLL.DateRangeToSync. They are paired with local rows by Ide and
 * filtered to those whose web DataAlteracao is strictly later. Upload candidates are local changes
 * in that same range, paged by the shared GalnoViaBLL.Take and Skip. Update-table values are
 * filtered to TabelaCydaro and read with the same paging.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Util.Extensions;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using System;
using Util;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.GalnoVia
{
    internal class ProducaoSyncWebBLL : WebTemplate<Producao,
                                                           ProducaoWebInputModel,
                                                           ProducaoWebViewModel>
    {
        private ProducaoProvider provider;

        internal ProducaoSyncWebBLL() : base(TabelaSyncGalnoVia.Producao)
        {
            // Host and public token are captured from Login.get when the instance is built, so the
            // bridge configuration must exist by then.
            provider = new ProducaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                                              Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
        }

        protected override IEnumerable<ProducaoWebViewModel> filterRegistrosWebModified(List<ProducaoWebViewModel> registrosWeb,
                                                                            List<Producao> registrosLocal)
        {
            // Keeps a web record only if it is strictly newer than its local counterpart. Without
            // a counterpart, the comparison uses Tool.getDefaultDateTime(). Example: local 14:30
            // and web 14:30 is dropped, while web 14:31 is kept.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime())
                       < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr dateRangeToSync)
        {
            return ProducaoSyncBLL.getCountRegistrosToSync(dateRangeToSync);
        }

        protected override Producao getRegistroForSave(List<Producao> registrosLocal, ProducaoWebViewModel registroResponse)
        {
            // Null when the response's Ide has no local row. The first row wins on duplicate Ides.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ProducaoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Producao> listRegistrosForUpload()
        {
            // Upload rows use the date range that getWeb also uses, and paging comes from static
            // GalnoViaBLL values.
            return ProducaoSyncBLL.listRegistrosToSync(dataAlteracaoRange: GalnoViaBLL.DateRangeToSync,
                                                    take: GalnoViaBLL.Take,
                                                    skip: GalnoViaBLL.Skip,
                                                    apenasAlteracaoLocal: true);
        }

        protected override List<Producao> listRegistrosLocal(List<ProducaoWebViewModel> registrosWeb)
        {
            // Only Ides seen in the web batch are loaded, passed as a materialized list.
            return ProducaoBLL.listProducaoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ProducaoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.Producao registroParaSalvar)
        {
            new DAL.ProducaoDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Selects update entries whose TableLocal equals TabelaCydaro's description exactly.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return ProducaoSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);
        }
    }
}

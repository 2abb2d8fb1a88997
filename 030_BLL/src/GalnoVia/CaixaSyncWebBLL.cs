/*
 * Synchronizes cash-register (Caixa) records between the local database and the GalnoVia web API
 * by implementing the WebTemplate hooks for the Caixa table. A run downloads web records newer
 * than their local copies and then uploads local records in pages. Paging uses the shared
 * GalnoViaBLL date range and Take/Skip values. The local entity keeps its change date in
 * Data_Alteracao, while the web model uses DataAlteracao.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class CaixaSyncWebBLL : WebTemplate<Caixa, CaixaWebInputModel, CaixaWebViewModel>
    {
        private CaixaProvider provider;

        /// <summary>
        /// The provider's host and public token are taken from the logged-in bridge configuration
        /// when the instance is constructed.
        /// </summary>
        internal CaixaSyncWebBLL()
                                        : base(TabelaSyncGalnoVia.Caixa)
        {
            this.provider = new CaixaProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Downloading before uploading means newer web versions are applied locally before local
        /// records are sent.
        /// </summary>
        protected override void downloadUploadSync()
        {
            //Busca as atualizações no central
            this.download();

            //Gera os post via api para inserção e alteração local
            this.upload();
        }

        /// <summary>
        /// Compares the local Data_Alteracao with the web DataAlteracao for the same Ide and keeps
        /// the web record only when it is strictly newer. A web record with no local match is
        /// compared against Tool.getDefaultDateTime() instead.
        /// </summary>
        protected override IEnumerable<CaixaWebViewModel> filterRegistrosWebModified(List<CaixaWebViewModel> registrosWeb, List<Caixa> registrosLocal)
        {
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return CaixaSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Caixa getRegistroForSave(List<Caixa> registrosLocal, CaixaWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<CaixaWebViewModel> getWeb()
        {
            return this.provider.list(GalnoViaBLL.DateRangeToSync);
        }

        /// <summary>
        /// Returns only the current page inside the sync date range, as selected by
        /// GalnoViaBLL.Take and Skip.
        /// </summary>
        protected override List<Caixa> listRegistrosForUpload()
        {
            return CaixaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Caixa> listRegistrosLocal(List<CaixaWebViewModel> registrosWeb)
        {
            return CaixaBLL.listCaixaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<CaixaWebInputModel> registrosPost)
        {
            return this.provider.post(registrosPost);
        }

        /// <summary>
        /// Uses a fresh CaixaDAL for every record saved.
        /// </summary>
        protected override void saveLastModified(Caixa registroParaSalvar)
        {
            var bdDAL = new CaixaDAL();
            bdDAL.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps update-table entries whose TableLocal equals the Caixa description exactly.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators.TabelaSyncGalnoVia.Caixa.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return CaixaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        /// <summary>
        /// Delegates the search for records whose codes clash on the web side to CaixaSyncBLL.
        /// </summary>
        protected override List<Caixa> valExistsConflict(List<Caixa> listCaixa)
        {
            return CaixaSyncBLL.existsListCodigoDuplicadoForWeb(listCaixa);
        }

        /// <summary>
        /// Returns the first other record (different Ide) sharing this record's Codigo, or null.
        /// </summary>
        protected override Caixa valExistsCodigoDuplicado(Caixa caixa, List<Caixa> listCodigoDuplicados)
        {
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(caixa.Ide) && i.Codigo.Equals(caixa.Codigo));
        }

        /// <summary>
        /// Example: record X with Codigo 3 clashes with record Y, which also has Codigo 3. X
        /// receives CaixaBLL.nextCodigo(), SaveWeb becomes false and Data_Alteracao is set to now.
        /// The change is made in memory only.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(Caixa caixa, List<Caixa> listCodigoDuplicados)
        {
            var valExistsCod = this.valExistsCodigoDuplicado(caixa, listCodigoDuplicados);

            if (valExistsCod != null)
            {

                caixa.Codigo = CaixaBLL.nextCodigo();
                caixa.SaveWeb = false;
                caixa.Data_Alteracao = DateTime.Now;
            }
        }

    }
}

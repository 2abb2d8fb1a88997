/*
 * Synchronises Mesa records between the local database and the GalnoVia web API through
 * WebTemplate's hooks, pairing records by Ide and keeping only web records newer than their local
 * copy. Upload batches and update-table values are paged by the static GalnoViaBLL.Take and Skip
 * over GalnoViaBLL.DateRangeToSync. A Numero clash is judged only within the Filial__Codigo values
 * from Entity.Mesa.getFiltroFilial, and the clashing mesa is given a fresh Numero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.ViewModel;
using Entity;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using BLL.Sync;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using DAL;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    class MesaSyncWebBLL : WebTemplate<Entity.Mesa, MesaWebInputModel, MesaWebViewModel>
    {
        private ApiGalnoVia.Provider.MesaProvider provider;

        internal MesaSyncWebBLL() : base(TabelaSyncGalnoVia.Mesa)
        {
            // Host and public token are read from the bridge config once, at construction.
            this.provider = new ApiGalnoVia.Provider.MesaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }
        /// <summary>
        /// Example: a local Data_Alteracao of 09:00 and a web value of 09:30 keeps the web record.
        /// An Ide missing locally is compared with Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<MesaWebViewModel> filterRegistrosWebModified(List<MesaWebViewModel> registrosWeb, List<Entity.Mesa> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => MesaSyncBLL.getCountRegistrosToSync(periodo, true);
        /// <summary>
        /// Null when the response Ide has no local row.
        /// </summary>
        protected override Entity.Mesa getRegistroForSave(List<Entity.Mesa> registrosLocal, MesaWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<MesaWebViewModel> getWeb()
            => this.provider.list(GalnoViaBLL.DateRangeToSync);
        protected override List<Entity.Mesa> listRegistrosForUpload()
             => MesaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        protected override List<Entity.Mesa> listRegistrosLocal(List<MesaWebViewModel> registrosWeb)
            => MesaBLL.listMesaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        protected override BaseWebViewModel postWeb(List<MesaWebInputModel> registrosPost)
            => this.provider.post(registrosPost);
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => MesaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        /// <summary>
        /// Each call creates a fresh MesaDAL to store the last-modified state.
        /// </summary>
        protected override void saveLastModified(Entity.Mesa registroParaSalvar)
        {
            var mesaDAL = new MesaDAL();
            mesaDAL.saveLastModified(registroParaSalvar);
        }
        protected override List<Entity.Mesa> valExistsConflict(List<Entity.Mesa> listMesa)
            => MesaSyncBLL.existsListCodigoDuplicadoForWeb(listMesa);
        /// <summary>
        /// A clash needs all three of these: a different Ide, the same Numero, and the other
        /// record's Filial__Codigo inside the set that getFiltroFilial returns for this mesa's
        /// Filial__Codigo. An equal Numero in a filial outside that set is not a duplicate.
        /// </summary>
        protected override Entity.Mesa valExistsCodigoDuplicado(Entity.Mesa mesa,
            List<Entity.Mesa> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(mesa.Ide) && i.Numero.Equals(mesa.Numero) && Entity.Mesa.getFiltroFilial(mesa.Filial__Codigo).Contains(i.Filial__Codigo));
        /// <summary>
        /// The new Numero comes from MesaBLL.nextCodigo for Login.get.Bridge.FilialPadrao, not for
        /// the mesa's own Filial__Codigo. SaveWeb is cleared and Data_Alteracao set to now, on the
        /// passed object only.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(Entity.Mesa mesa, List<Entity.Mesa> listCodigoDuplicados)
        {
            var registroLocalJaExistente = this.valExistsCodigoDuplicado(mesa, listCodigoDuplicados);
            if (registroLocalJaExistente != null)
            {
                mesa.Numero = MesaBLL.nextCodigo(Login.get.Bridge.FilialPadrao, false);
                mesa.SaveWeb = false;
                mesa.Data_Alteracao = DateTime.Now;
            }
        }
    }
}

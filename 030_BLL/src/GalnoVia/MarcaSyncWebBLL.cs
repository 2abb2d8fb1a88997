/*
 * Synchronises Marca records between the local database and the GalnoVia web API through
 * WebTemplate's hooks, pairing local and web records by Ide. Records to upload and update-table
 * values are paged by the static GalnoViaBLL.Take and Skip inside GalnoViaBLL.DateRangeToSync. A
 * local record whose Codigo clashes with a record of a different Ide is given a new Codigo by
 * ajustaCodigoDuplicadoParaWeb.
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
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using ApiGalnoVia.InputModel;

using DAL;

namespace BLL.GalnoVia
{
    class MarcaSyncWebBLL : WebTemplate<Marca, MarcaWebInputModel, MarcaWebViewModel>
    {
        private ApiGalnoVia.Provider.MarcaProvider provider;

        internal MarcaSyncWebBLL() : base(TabelaSyncGalnoVia.Marca)
        {
            // Host and public token are read from the bridge config once, at construction.
            this.provider = new ApiGalnoVia.Provider.MarcaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            this.download();
            this.upload();
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        /// <summary>
        /// Keeps only web records strictly newer than the local record with the same Ide, compared
        /// against that record's Data_Alteracao. An Ide with no local match is compared against
        /// Tool.getDefaultDateTime().
        /// </summary>
        protected override IEnumerable<MarcaWebViewModel> filterRegistrosWebModified(List<MarcaWebViewModel> registrosWeb, List<Entity.Marca> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => MarcaSyncBLL.getCountRegistrosToSync(periodo, true);
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTableViewModel)
            => MarcaSyncBLL.getListValuesUpdateTable(updateTableViewModel, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        /// <summary>
        /// Null when the Ide has no local counterpart.
        /// </summary>
        protected override Marca getRegistroForSave(List<Marca> registrosLocal, MarcaWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        protected override List<MarcaWebViewModel> getWeb()
            => this.provider.list(GalnoViaBLL.DateRangeToSync);
        protected override List<Marca> listRegistrosForUpload()
             => MarcaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        protected override List<Marca> listRegistrosLocal(List<MarcaWebViewModel> registrosWeb)
            => MarcaBLL.listByIde(registrosWeb.Select(i => i.Ide).ToList());
        /// <summary>
        /// Uses post, not the postBulk that ManifestoDestinatarioSyncWebBLL uses.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<MarcaWebInputModel> registrosPost)
            => this.provider.post(registrosPost);
        protected override void saveLastModified(Marca registroParaSalvar)
        {
            var marcaDAL = new MarcaDAL();
            marcaDAL.saveLastModified(registroParaSalvar);
        }
        protected override List<Marca> valExistsConflict(List<Marca> listMarca)
            => MarcaSyncBLL.existListCodigoDuplicado(listMarca);
        /// <summary>
        /// A duplicate is a record with a different Ide and an equal Codigo. Returns null when
        /// there is none.
        /// </summary>
        protected override Marca valExistsCodigoDuplicado(Marca marca,
            List<Marca> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(marca.Ide) && i.Codigo.Equals(marca.Codigo));
        /// <summary>
        /// Changes only the passed object: it takes MarcaBLL.nextCodigo(), clears SaveWeb and
        /// stamps Data_Alteracao with the local current time. Nothing is written to the database
        /// here.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(Marca marca, List<Marca> listCodigoDuplicados)
        {
            var registroLocalJaExistente = this.valExistsCodigoDuplicado(marca, listCodigoDuplicados);
            if (registroLocalJaExistente != null)
            {
                marca.Codigo = MarcaBLL.nextCodigo();
                marca.SaveWeb = false;
                marca.Data_Alteracao = DateTime.Now;
            }
        }
    }
}

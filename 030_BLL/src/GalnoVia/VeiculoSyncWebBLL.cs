/*
 * Syncs Veiculo records with the GalnoVia web service through the WebTemplate hooks, downloading
 * first and then uploading, with records paired by Ide. It also handles Codigo conflicts on top of
 * the shared hooks. valExistsConflict gathers duplicates through VeiculoSyncBLL,
 * valExistsCodigoDuplicado finds a clash for one vehicle, and ajustaCodigoDuplicadoParaWeb
 * renumbers a vehicle that clashes. Paging reads the static Take and Skip on GalnoViaBLL.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class VeiculoSyncWebBLL : WebTemplate<Veiculo, VeiculoWebInputModel, VeiculoWebViewModel>
    {
        private VeiculoProvider provider;

        internal VeiculoSyncWebBLL()
            : base(TabelaSyncGalnoVia.Veiculo)
        {
            // The host and public token are read once, at construction.
            provider = new VeiculoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        /// <summary>
        /// A web record is kept when its local match by Ide has an older Data_Alteracao, or when
        /// there is no match and Tool's default date is older. Equal dates are dropped.
        /// </summary>
        protected override IEnumerable<VeiculoWebViewModel> filterRegistrosWebModified(List<VeiculoWebViewModel> registrosWeb, List<Veiculo> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => VeiculoSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        protected override Veiculo getRegistroForSave(List<Veiculo> registrosLocal, VeiculoWebViewModel registrosResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registrosResponse.Ide));

        protected override List<VeiculoWebViewModel> getWeb()
            => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Veiculo> listRegistrosForUpload()
            => VeiculoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        protected override List<Veiculo> listRegistrosLocal(List<VeiculoWebViewModel> registrosWeb)
            => VeiculoBLL.listVeiculoByIde(registrosWeb.Select(i => i.Ide).ToList());

        protected override BaseWebViewModel postWeb(List<VeiculoWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => VeiculoSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);

        protected override void saveLastModified(Veiculo registroParaSalvar)
        {
            VeiculoDAL dalVeiculo = new VeiculoDAL();
            dalVeiculo.saveLastModified(registroParaSalvar);
        }

        protected override List<Veiculo> valExistsConflict(List<Veiculo> listVeiculo)
            => VeiculoSyncBLL.existsListCodigoDuplicadoForWeb(listVeiculo);

        /// <summary>
        /// Matches a different vehicle, one with another Ide, that has the same Codigo, so the
        /// vehicle never matches itself. Example: vehicle A with Codigo 5, checked against a list
        /// holding B with Codigo 5, returns B. Against a list holding only A with Codigo 5, it
        /// returns null.
        /// </summary>
        protected override Veiculo valExistsCodigoDuplicado(Veiculo veiculo, List<Veiculo> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(veiculo.Ide) && i.Codigo.Equals(veiculo.Codigo));

        protected override void ajustaCodigoDuplicadoParaWeb(Veiculo veiculo, List<Veiculo> listCodigoDuplicados)
        {
            Veiculo veiculoDuplicado = this.valExistsCodigoDuplicado(veiculo, listCodigoDuplicados);
            if (veiculoDuplicado != null)
            {
                // On a clash the vehicle takes the next code from VeiculoBLL, SaveWeb is cleared,
                // and Data_Alteracao is set to now. The newer date also makes
                // filterRegistrosWebModified drop web copies dated before this moment.
                veiculo.Codigo = VeiculoBLL.nextCodigo();
                veiculo.SaveWeb = false;
                veiculo.Data_Alteracao = DateTime.Now;
            }
        }
    }
}

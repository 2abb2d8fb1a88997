/*
 * Synchronizes local Cidades records with the GalnoVia web service by filling in the hooks of the
 * generic WebTemplate base, which receives the Cidade table id. Web records are paired with local
 * ones by Ide, both to pick the newer web rows and to find the local row matching a response.
 * Upload candidates come from the sync layer in pages driven by the shared static GalnoViaBLL.Take
 * and Skip, and are sent in one postBulk call. Only the upload step is run for this table.
 */
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
   class CidadeSyncWebBLL : WebTemplate<Cidades, CidadesWebInputModel, CidadesWebViewModel>
   {
      CidadeProvider provider;

      /// <summary>
      /// Host and public token are read from Login.get, so a logged-in session with GalnoVia bridge
      /// config must exist before this is constructed.
      /// </summary>
      internal CidadeSyncWebBLL() : base(TabelaSyncGalnoVia.Cidade)
      {
         provider = new CidadeProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
      }

      protected override void downloadUploadSync()
      {
         upload();
      }

      /// <summary>
      /// Keeps a web record only when its DataAlteracao is strictly later than the matching local
      /// Data_Alteracao: local 10:00 with web 10:05 passes, equal times do not. With no local match
      /// the comparison falls back to Tool.getDefaultDateTime(). Each web record scans the local
      /// list, so cost grows with both list sizes.
      /// </summary>
      protected override IEnumerable<CidadesWebViewModel> filterRegistrosWebModified(List<CidadesWebViewModel> registrosWeb, List<Cidades> registrosLocal) =>
         registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

      protected override int getCountRegistrosToSync(DateRangeVr periodo) => BLL.Sync.CidadesSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

      protected override Cidades getRegistroForSave(List<Cidades> registrosLocal, CidadesWebViewModel registroResponse) =>
         registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

      protected override List<CidadesWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

      protected override List<Cidades> listRegistrosForUpload() => BLL.Sync.CidadesSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

      protected override List<Cidades> listRegistrosLocal(List<CidadesWebViewModel> registrosWeb) => CidadesBLL.listCidadeByIdes(registrosWeb.Select(i => i.Ide));

      protected override BaseWebViewModel postWeb(List<CidadesWebInputModel> registrosPost) => provider.postBulk(registrosPost);

      protected override void saveLastModified(Cidades registroParaSalvar)
      {
         DAL.CidadesDAL dal = new DAL.CidadesDAL();
         dal.saveLastModified(registroParaSalvar);
      }

      protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
         listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

      protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => BLL.Sync.CidadesSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

      /// <summary>
      /// Puts the static paging shared through GalnoViaBLL back to the first page of 800 records,
      /// which every later Take/Skip read in these classes sees.
      /// </summary>
      protected override void resetValuesTakeSkip()
      {
         GalnoViaBLL.Skip = 0;
         GalnoViaBLL.Take = 800;
      }
   }
}

/*
 * Synchronizes local Configuracao records with the GalnoVia web service by implementing the
 * WebTemplate hooks, calling download then upload. Unlike the Ide-keyed tables, records here are
 * paired by Tela, both when picking modified web rows and when finding the local row for a
 * response. Upload candidates are all local changes in GalnoViaBLL.DateRangeToSync, listed at once
 * without Take/Skip paging. They are sent with provider.post.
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
   class ConfiguracaoSyncWebBLL : WebTemplate<Configuracao, ConfiguracaoWebInputModel, ConfiguracaoWebViewModel>
   {
      ConfiguracaoProvider provider;

      internal ConfiguracaoSyncWebBLL() : base(TabelaSyncGalnoVia.Configuracao)
      {
         // Host and token are taken from the current Login bridge config.
         provider = new ConfiguracaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
      }

      protected override void downloadUploadSync()
      {
         download();
         upload();
      }

      /// <summary>
      /// Keeps web rows whose DataAlteracao is strictly later than the local Data_Alteracao for the
      /// same Tela; with no local Tela match the fallback is Tool.getDefaultDateTime().
      /// </summary>
      protected override IEnumerable<ConfiguracaoWebViewModel> filterRegistrosWebModified(List<ConfiguracaoWebViewModel> registrosWeb, List<Configuracao> registrosLocal) =>
         registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Tela.Equals(i.Tela))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

      protected override int getCountRegistrosToSync(DateRangeVr periodo) => BLL.Sync.ConfiguracaoSyncBLL. getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

      /// <summary>
      /// Looks up by Tela and returns null when the response's Tela has no local row.
      /// </summary>
      protected override Configuracao getRegistroForSave(List<Configuracao> registrosLocal, ConfiguracaoWebViewModel registroResponse) =>
         registrosLocal.FirstOrDefault(i => i.Tela.Equals(registroResponse.Tela));

      protected override List<ConfiguracaoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

      /// <summary>
      /// Not paged, so the whole date range is listed in one call even though the table-update
      /// values below use Take and Skip.
      /// </summary>
      protected override List<Configuracao> listRegistrosForUpload() => ConfiguracaoBLL.listAllBridge(GalnoViaBLL.DateRangeToSync, apenasAlteracaoLocal: true);

      protected override List<Configuracao> listRegistrosLocal(List<ConfiguracaoWebViewModel> registrosWeb) => ConfiguracaoBLL.listConfiguracaoByTelas(registrosWeb.Select(i => i.Tela).ToList());

      protected override BaseWebViewModel postWeb(List<ConfiguracaoWebInputModel> registrosPost) => provider.post(registrosPost);

      /// <summary>
      /// A new DAL instance is created for each record saved.
      /// </summary>
      protected override void saveLastModified(Configuracao registroParaSalvar)
      {
         DAL.ConfiguracaoDAL dal = new DAL.ConfiguracaoDAL();
         dal.saveLastModified(registroParaSalvar);
      }

      protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
         listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

      protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => BLL.Sync.ConfiguracaoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
   }
}

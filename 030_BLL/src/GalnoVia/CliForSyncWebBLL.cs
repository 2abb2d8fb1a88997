/*
 * Synchronizes local Cli_For records, registered under the Cliente table id, with the GalnoVia web
 * service by implementing the WebTemplate hooks and running download before upload. Records are
 * matched by Ide, uploads are paged by GalnoViaBLL.Take and Skip, and they are sent in bulk via
 * postBulk. Duplicate codes are found through CliForSyncBLL. A local record whose Codigo belongs
 * to a different Ide is given a new code.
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
   class CliForSyncWebBLL : WebTemplate<Cli_For, CliForWebInputModel, CliForWebViewModel>
   {
      CliForProvider provider;

      internal CliForSyncWebBLL() : base(TabelaSyncGalnoVia.Cliente)
      {
         // Requires Login.get to carry the GalnoVia bridge host and public token at construction
         // time.
         provider = new CliForProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
      }

      protected override void downloadUploadSync()
      {
         download();
         upload();
      }

      /// <summary>
      /// Strictly-later test: a web DataAlteracao equal to the local one is not treated as
      /// modified, and a record missing locally is compared with Tool.getDefaultDateTime().
      /// </summary>
      protected override IEnumerable<CliForWebViewModel> filterRegistrosWebModified(List<CliForWebViewModel> registrosWeb, List<Cli_For> registrosLocal) =>
         registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

      protected override Cli_For getRegistroForSave(List<Cli_For> registrosLocal, CliForWebViewModel registroResponse) =>
         registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

      protected override List<CliForWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

      protected override List<Cli_For> listRegistrosForUpload() => BLL.Sync.CliForSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

      protected override List<Cli_For> listRegistrosLocal(List<CliForWebViewModel> registrosWeb) => Cli_ForBLL.listCliForByIdes(registrosWeb.Select(i => i.Ide));

      protected override BaseWebViewModel postWeb(List<CliForWebInputModel> registrosPost) => provider.postBulk(registrosPost);

      protected override void saveLastModified(Cli_For registroParaSalvar)
      {
         DAL.Cli_ForDAL dal = new DAL.Cli_ForDAL();
         dal.saveLastModified(registroParaSalvar);
      }

      /// <summary>
      /// On a clash, assigns Cli_ForBLL.nextCodigo(), clears SaveWeb and stamps DataAlteracao with
      /// the current time. This changes only the in-memory object, and with no clash nothing
      /// changes.
      /// </summary>
      protected override void ajustaCodigoDuplicadoParaWeb(Cli_For cliente, List<Cli_For> listCodigoDuplicados)
      {
         Cli_For clienteConflito = valExistsCodigoDuplicado(cliente, listCodigoDuplicados);

         if (clienteConflito != null)
         {
            cliente.Codigo = Cli_ForBLL.nextCodigo();
            cliente.SaveWeb = false;
            cliente.DataAlteracao = System.DateTime.Now;
         }
      }

      protected override List<Cli_For> valExistsConflict(List<Cli_For> listCliente) => BLL.Sync.CliForSyncBLL.existListCodigosDuplicadosForWeb(listCliente);

      /// <summary>
      /// Matches on the same Codigo but a different Ide, so a record never clashes with its own
      /// entry; for example, Ide 3 Codigo 20 clashes with Ide 8 Codigo 20. Returns null when there
      /// is no match.
      /// </summary>
      protected override Cli_For valExistsCodigoDuplicado(Cli_For cliente, List<Cli_For> listCodigoDuplicados) =>
         listCodigoDuplicados.FirstOrDefault(i => i.Ide != cliente.Ide && i.Codigo.Equals(cliente.Codigo));

      protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
         listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

      protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => BLL.Sync.CliForSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

      protected override int getCountRegistrosToSync(DateRangeVr periodo) => BLL.Sync.CliForSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

      /// <summary>
      /// Puts the shared static paging back at Skip 0 and Take 800, which every sync class in these
      /// files reads afterwards.
      /// </summary>
      protected override void resetValuesTakeSkip()
      {
         GalnoViaBLL.Skip = 0;
         GalnoViaBLL.Take = 800;
      }
   }
}

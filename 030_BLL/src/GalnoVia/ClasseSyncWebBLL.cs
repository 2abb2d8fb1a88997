/*
 * Synchronizes local Classe records with the GalnoVia web service through the WebTemplate hooks,
 * calling download before upload. Web and local records are paired by Ide, newer web records are
 * chosen by comparing DataAlteracao, and upload pages follow GalnoViaBLL.Take and Skip. Code
 * conflicts are looked up among the local records through ClasseSyncBLL. A record whose Codigo is
 * held by a different Ide gets a new local code, has SaveWeb cleared and its modification time
 * reset.
 */
using System;
using Util;
using Util.Collections;
using System.Linq;
using System.Collections.Generic;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using Entity;
using DAL;
using System.Data.SqlClient;
using System.Data;
using BLL.Sync;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util.Extensions;
using ApiGalnoVia.Model;
using Util.CustomClasses;

namespace BLL.GalnoVia
{
   class ClasseSyncWebBLL : WebTemplate<Classe, ClasseWebInputModel, ClasseWebViewModel>
   {
      ClasseProvider provider;

      internal ClasseSyncWebBLL() : base(TabelaSyncGalnoVia.Classe)
      {
         // Depends on Login.get already holding the GalnoVia bridge host and public token.
         provider = new ClasseProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
      }


      protected override void downloadUploadSync()
      {
         download();
         upload();
      }

      /// <summary>
      /// Strict comparison: a web record with the same DataAlteracao as its local match is skipped,
      /// and one with no local match is compared with Tool.getDefaultDateTime().
      /// </summary>
      protected override IEnumerable<ClasseWebViewModel> filterRegistrosWebModified(List<ClasseWebViewModel> registrosWeb, List<Classe> registrosLocal) =>
         registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

      protected override int getCountRegistrosToSync(DateRangeVr periodo) => ClasseSyncBLL.getCounRegistrosToSync(periodo, apenasAlteracaoLocal: true);

      protected override Classe getRegistroForSave(List<Classe> registrosLocal, ClasseWebViewModel registroResponse) =>
         registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

      protected override List<ClasseWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

      protected override List<Classe> listRegistrosForUpload() => ClasseSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

      protected override List<Classe> listRegistrosLocal(List<ClasseWebViewModel> registrosWeb) => ClasseBLL.listClasseByIde(registrosWeb.Select(i => i.Ide));

      protected override BaseWebViewModel postWeb(List<ClasseWebInputModel> registrosPost) => provider.post(registrosPost);

      protected override void saveLastModified(Classe registroParaSalvar)
      {
         ClasseDAL dal = new ClasseDAL();
         dal.saveLastModified(registroParaSalvar);
      }

      /// <summary>
      /// Delegates the duplicate-code lookup for the given list to ClasseSyncBLL; its result is the
      /// kind of list the two methods below search.
      /// </summary>
      protected override List<Classe> valExistsConflict(List<Classe> listClasse) => ClasseSyncBLL.existListCodigoDuplicadoForWeb(listClasse);

      /// <summary>
      /// Returns the first other record (different Ide) sharing the same Codigo, or null. For
      /// example, Ide 5 with Codigo 10 clashes with Ide 7 Codigo 10 but never with its own entry
      /// for Ide 5.
      /// </summary>
      protected override Classe valExistsCodigoDuplicado(Classe classe, List<Classe> listCodigoDuplicados) =>
         listCodigoDuplicados.FirstOrDefault(i => i.Ide != classe.Ide && i.Codigo.Equals(classe.Codigo));

      /// <summary>
      /// On a clash, takes the next code from ClasseBLL.nextCodigo, clears SaveWeb and sets
      /// DataAlteracao to now. Without a clash the record is left untouched. Only the passed object
      /// changes; nothing is persisted here.
      /// </summary>
      protected override void ajustaCodigoDuplicadoParaWeb(Classe classe, List<Classe> listCodigoDuplicados)
      {
         Classe classeConflito = valExistsCodigoDuplicado(classe, listCodigoDuplicados);

         if (classeConflito != null)
         {
            classe.Codigo = ClasseBLL.nextCodigo();
            classe.SaveWeb = false;
            classe.DataAlteracao = DateTime.Now;
         }
      }

      protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
         listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

      protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => ClasseSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
   }
}

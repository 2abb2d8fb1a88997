/*
 * Synchronizes local Classificacao_Mercadologica records with the GalnoVia web service by
 * implementing the WebTemplate hooks, running download then upload. Web records are paired with
 * local ones by Ide, both for choosing the newer web records and for locating the local record
 * that matches a response. Upload candidates come from ClassificacaoMercadologicaSyncBLL in pages
 * set by the shared GalnoViaBLL.Take and Skip. They are sent through provider.post in one call.
 */
using System;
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
   class ClassificacaoMercadologicaSyncWebBLL : WebTemplate<Classificacao_Mercadologica, ClassificacaoMercadologicaWebInputModel, ClassificacaoMercadologicaWebViewModel>
   {
      ClassificacaoMercadologicaProvider provider;

      internal ClassificacaoMercadologicaSyncWebBLL() : base(TabelaSyncGalnoVia.ClassificacaoMercadologia)
      {
         // Host and token come from the current Login bridge config, which must be loaded before
         // construction.
         provider = new ClassificacaoMercadologicaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
      }

      protected override void downloadUploadSync()
      {
         download();
         upload();
      }

      /// <summary>
      /// A web record passes only if its DataAlteracao is strictly later than the local one with
      /// the same Ide; for example, local 09:00 against web 09:00 is dropped. Without a local match
      /// the fallback is Tool.getDefaultDateTime().
      /// </summary>
      protected override IEnumerable<ClassificacaoMercadologicaWebViewModel> filterRegistrosWebModified(List<ClassificacaoMercadologicaWebViewModel> registrosWeb, List<Classificacao_Mercadologica> registrosLocal) =>
         registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);



      protected override int getCountRegistrosToSync(DateRangeVr periodo) => BLL.Sync.ClassificacaoMercadologicaSyncBLL.getCountRegistrosToSync(periodo, true);

      /// <summary>
      /// Returns null when no local record has the response's Ide.
      /// </summary>
      protected override Classificacao_Mercadologica getRegistroForSave(List<Classificacao_Mercadologica> registrosLocal, ClassificacaoMercadologicaWebViewModel registroResponse) =>
         registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

      protected override List<ClassificacaoMercadologicaWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

      protected override List<Classificacao_Mercadologica> listRegistrosForUpload() => BLL.Sync.ClassificacaoMercadologicaSyncBLL
         .listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

      protected override List<Classificacao_Mercadologica> listRegistrosLocal(List<ClassificacaoMercadologicaWebViewModel> registrosWeb) => Classificacao_MercadologicaBLL.listClassificacaoMercadologicaByIde(registrosWeb.Select(i => i.Ide).ToList());

      protected override BaseWebViewModel postWeb(List<ClassificacaoMercadologicaWebInputModel> registrosPost) => provider.post(registrosPost);

      /// <summary>
      /// A new DAL instance is created on every call to write the record's last-modified data.
      /// </summary>
      protected override void saveLastModified(Classificacao_Mercadologica registroParaSalvar)
      {
         DAL.Classificacao_MercadologicaDAL dal = new DAL.Classificacao_MercadologicaDAL();
         dal.saveLastModified(registroParaSalvar);
      }


      /// <summary>
      /// Keeps only table-update entries whose TableLocal equals the description string of
      /// TabelaCydaro.
      /// </summary>
      protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
         listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

      /// <summary>
      /// Reads the same static Take and Skip as the upload listing, so a reset or change there
      /// shifts this page too.
      /// </summary>
      protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) => BLL.Sync.ClassificacaoMercadologicaSyncBLL
         .getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
   }
}

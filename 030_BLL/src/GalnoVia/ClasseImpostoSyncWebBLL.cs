/*
 * Synchronises Entity.ClasseImposto records with the GalnoVia web API through the WebTemplate
 * hooks, downloading and then uploading, with records matched by Ide. Web calls use a
 * ClasseImpostoProvider built from the logged-in bridge config. Local reads and counts go through
 * BLL.Sync.ClasseImpostoSyncBLL and ClasseImpostoBLL. It also handles code conflicts in three
 * steps. valExistsConflict gathers clashing local records, valExistsCodigoDuplicado finds a clash
 * for one entry, and ajustaCodigoDuplicadoParaWeb gives that entry a fresh code.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using System.Collections.Generic;
using DAL.DataRecords;
using System.Linq;
using Util.CustomClasses;
using DAL;
using System;
using Util.Extensions;
using ApiGalnoVia.Model;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Entity;

namespace BLL.GalnoVia
{
    internal class ClasseImpostoSyncWebBLL : WebTemplate<Entity.ClasseImposto, ClasseImpostoWebInputModel, ClasseImpostoWebViewModel>
    {
        private ClasseImpostoProvider provider;

        internal ClasseImpostoSyncWebBLL()
            : base(TabelaSyncGalnoVia.ClasseImposto)
        {
            // Host and token are read once at construction.
            provider = new ClasseImpostoProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<ClasseImpostoWebViewModel> filterRegistrosWebModified(
            List<ClasseImpostoWebViewModel> registrosWeb,
            List<Entity.ClasseImposto> registrosLocal)
        {
            // Example: local 10:00 and web 10:05 is kept, while equal or older web times are
            // dropped. A web record with no local Ide match is compared with
            // Tool.getDefaultDateTime().
            return registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.ClasseImpostoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Entity.ClasseImposto getRegistroForSave(List<Entity.ClasseImposto> registrosLocal, ClasseImpostoWebViewModel registroResponse)
        {
            // Null when no local record has the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ClasseImpostoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Entity.ClasseImposto> listRegistrosForUpload()
        {
            return BLL.Sync.ClasseImpostoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Entity.ClasseImposto> listRegistrosLocal(List<ClasseImpostoWebViewModel> registroWeb)
        {
            // The Ides are materialised into a list before the local lookup.
            return ClasseImpostoBLL.listClasseImpostoByIdes(registroWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ClasseImpostoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.ClasseImposto registroParaSalvar)
        {
            var dr = new ClasseImpostoDAL();
            dr.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.ClasseImpostoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override List<Entity.ClasseImposto> valExistsConflict(List<Entity.ClasseImposto> listClasseImposto)
        {
            // The clash search is delegated to ClasseImpostoSyncBLL, and its result is returned
            // unfiltered.
            return BLL.Sync.ClasseImpostoSyncBLL.existListCodigoDuplicadoForWeb(listClasseImposto);
        }

        protected override Entity.ClasseImposto valExistsCodigoDuplicado(Entity.ClasseImposto classeImposto, List<Entity.ClasseImposto> listCodigoDuplicados)
        {
            // Excludes the record itself by Ide, so only another record with the same Codigo
            // counts. Example: for A with Codigo 7, a list holding A/7 and C/7 returns C.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(classeImposto.Ide) && i.Codigo.Equals(classeImposto.Codigo));
        }

        protected override void ajustaCodigoDuplicadoParaWeb(Entity.ClasseImposto classeImposto, List<Entity.ClasseImposto> listCodigoDuplicados)
        {
            var existCodigoDuplicado = valExistsCodigoDuplicado(classeImposto, listCodigoDuplicados);

            // Nothing changes when there is no clash. Otherwise the code, SaveWeb and
            // DataAlteracao are changed on the passed object only, with no database write here.
            if (existCodigoDuplicado != null)
            {
                // nextCodigo is called once per clashing record, so each one gets its own code.
                classeImposto.Codigo = ClasseImpostoBLL.nextCodigo();
                classeImposto.SaveWeb = false;
                classeImposto.DataAlteracao = DateTime.Now;
            }
        }
    }
}

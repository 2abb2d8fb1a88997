/*
 * Synchronizes Setor records between the local database and the GalnoVia web service by filling in
 * the hooks of WebTemplate for that table. A sync pass downloads before it uploads. Web records
 * are kept only when they are newer than the local copy with the same Ide. Locally changed records
 * are read in pages sized by GalnoViaBLL.Take and Skip and posted through SetorProvider. When a
 * local Codigo clashes with a record of another Ide, the local record gets a new code and a fresh
 * modification time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DALCore.Databases;
using DAL;
using DAL.DataRecords;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Util.Exceptions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    class SetorSyncWebBLL : WebTemplate<Setor, SetorWebInputModel, SetorWebViewModel>
    {
        SetorProvider provider;

        public SetorSyncWebBLL() : 
            base(TabelaSyncGalnoVia.Setor) 
        {
            // Host and public token come from the logged-in bridge configuration and are read
            // once, when the object is built.
            this.provider = new SetorProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();

            upload();
        }

        /// <summary>
        /// A web record passes only when its DataAlteracao is strictly later than the local
        /// Data_Alteracao of the same Ide, or later than Tool.getDefaultDateTime when no local
        /// match exists; for example, local 10:00 with web 10:00 is dropped, while web 10:01 is
        /// kept.
        /// </summary>
        protected override IEnumerable<SetorWebViewModel> filterRegistrosWebModified
            (List<SetorWebViewModel> registrosWeb, 
            List<Setor> registrosLocal) =>
            
            registrosWeb.Where(i =>
                    (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ??
                     Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => 
            SetorSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        protected override Setor getRegistroForSave(List<Setor> registrosLocal, SetorWebViewModel registroResponse)
        {
            // Returns null when no local Setor has the response Ide.
            Setor setor = registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

            return setor;
        }

        protected override List<SetorWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Setor> listRegistrosForUpload() =>
            SetorSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        protected override List<Setor> listRegistrosLocal(List<SetorWebViewModel> registrosWeb) => 
            SetorBLL.listSetorByIdes(registrosWeb.Select(i => i.Ide).ToList());

        protected override BaseWebViewModel postWeb(List<SetorWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(Setor registroParaSalvar)
        {
            SetorDAL dal = new SetorDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<Setor> valExistsConflict(List<Setor> listSetor) => SetorSyncBLL.existListCodigoDuplicadoForWeb(listSetor);

        /// <summary>
        /// Only another record, with a different Ide, can count as a clash, so a Setor never
        /// matches itself; the first clash or null is returned.
        /// </summary>
        protected override Entity.Setor valExistsCodigoDuplicado(Setor setor, List<Setor> listCodigoDuplicados) =>
            listCodigoDuplicados.FirstOrDefault(i =>
                !i.Ide.Equals(setor.Ide) &&
                i.Codigo.Equals(setor.Codigo));

        protected override void ajustaCodigoDuplicadoParaWeb(Setor setor, List<Setor> listCodigoDuplicados)
        {
            var setorInCodigo_Duplicado = valExistsCodigoDuplicado(setor, listCodigoDuplicados);

            // Only a found clash changes the record; otherwise the Setor is left untouched.
            if (setorInCodigo_Duplicado != null)
            {
                setor.Codigo = SetorBLL.nextCodigo();
                setor.SaveWeb = false;
                setor.Data_Alteracao = DateTime.Now;
            }
        }

        /// <summary>
        /// Keeps only update-table entries whose TableLocal equals the description string of
        /// TabelaCydaro.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            SetorSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        /* UPDATE TABLE LOCAL END */
    }
}

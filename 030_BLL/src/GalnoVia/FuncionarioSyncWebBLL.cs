/*
 * Synchronizes Funcionario records with the remote service by overriding WebTemplate's hooks. The
 * constructor builds a FuncionarioProvider from the login's bridge host and public token.
 * FuncionarioSyncBLL, FuncionarioBLL and FuncionarioDAL do the local work. A sync call downloads
 * and then uploads. This class also overrides the duplicate-Codigo hooks: valExistsConflict lists
 * local records whose codes clash, and ajustaCodigoDuplicadoParaWeb gives a clashing Funcionario a
 * new code, clears SaveWeb and stamps it as modified now.
 */
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Util.CustomClasses;
using ApiGalnoVia.Model;
using DevExpress.DataAccess;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using ApiGalnoVia.Provider;
using BLL.Sync;

namespace BLL.GalnoVia
{
    class FuncionarioSyncWebBLL : WebTemplate<Funcionario, FuncionarioWebInputModel, FuncionarioWebViewModel>
    {
        private FuncionarioProvider provider;
        internal FuncionarioSyncWebBLL() : base(TabelaSyncGalnoVia.Funcionario)
        {
            // Host and token are read once, at construction.
            provider = new FuncionarioProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }
        protected override void downloadUploadSync()
        {
            // Download runs before upload.
            this.download();
            this.upload();
        }
        protected override List<Funcionario> listRegistrosForUpload()
        {
            // Paged by GalnoViaBLL's shared Take and Skip; this class does not override the reset.
            return FuncionarioSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }
        protected override BaseWebViewModel postWeb(List<FuncionarioWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }
        protected override List<FuncionarioWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<Funcionario> listRegistrosLocal(List<FuncionarioWebViewModel> registrosWeb)
        {
            // Passes the Ides as a lazy sequence rather than a list, unlike the other sync classes
            // here.
            return FuncionarioBLL.listOnlyFuncionario(registrosWeb.Select(i => i.Ide));
        }
        protected override IEnumerable<FuncionarioWebViewModel> filterRegistrosWebModified(List<FuncionarioWebViewModel> registrosWeb, List<Funcionario> registrosLocal)
        {
            // Keeps only web employees newer than the local record with the same Ide. If there is
            // no local match, the default date is used. Example: local 09:00 and web 09:10 is
            // kept.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override Funcionario getRegistroForSave(List<Funcionario> registrosLocal, FuncionarioWebViewModel registroResponse)
        {
            // Returns null when no local record has the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override void saveLastModified(Funcionario registroParaSalvar)
        {
            FuncionarioDAL dal = new FuncionarioDAL();
            // A new DAL is created for every save.
            dal.saveLastModified(registroParaSalvar);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            // Counts records in the period, passing the same true flag as the upload listing.
            return FuncionarioSyncBLL.getCountRegistrosToSync(periodo, true);
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps only entries whose TableLocal exactly equals the TabelaCydaro description.
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return FuncionarioSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void ajustaCodigoDuplicadoParaWeb(Funcionario funcionario, List<Funcionario> listCodigoDuplicados)
        {
            // Non-null means another record in the list already uses this Funcionario's Codigo.
            var existsRegistroDuplicado = valExistsCodigoDuplicado(funcionario, listCodigoDuplicados);
            if (existsRegistroDuplicado != null)
            {
                // Example: Ide A with Codigo 5 clashes with Ide B with Codigo 5, so A takes
                // FuncionarioBLL.nextCodigo(). SaveWeb becomes false and DataAlteracao moves to
                // now, so the change carries a fresh modification time.
                funcionario.Codigo = FuncionarioBLL.nextCodigo();
                funcionario.SaveWeb = false;
                funcionario.DataAlteracao = DateTime.Now;
            }
        }

        protected override List<Funcionario> valExistsConflict(List<Funcionario> listFuncionario)
        {
            // Delegates the detection of codes that clash for the web to
            // FuncionarioSyncBLL.existListCodigosDuplicadosForWeb.
            return FuncionarioSyncBLL.existListCodigosDuplicadosForWeb(listFuncionario);
        }

        protected override Funcionario valExistsCodigoDuplicado(Funcionario funcionario, List<Funcionario> listCodigoDuplicados)
        {
            // The record with the same Ide is skipped, so a Funcionario never matches itself; only
            // a different Ide with an equal Codigo counts.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(funcionario.Ide) && i.Codigo.Equals(funcionario.Codigo));
        }
    }
}

/*
 * Synchronizes bank records between the local database and the GalnoVia web API by filling in the
 * WebTemplate hooks for the Banco table. A sync run first downloads web records that are newer
 * than their local copies, then uploads local records. Uploads are paged by the shared GalnoViaBLL
 * date range and Take/Skip values. A local record whose Codigo clashes with another record's can
 * be given a new code and the current time as its change date.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class BancoSyncWebBLL : WebTemplate<Banco, BancoWebInputModel, BancoWebViewModel>
    {
        private BancoProvider provider;

        /// <summary>
        /// The provider is built once per instance from the host and public token in the logged-in
        /// bridge configuration, so later changes to those settings apply only to new instances.
        /// </summary>
        internal BancoSyncWebBLL()
                                    : base(TabelaSyncGalnoVia.Banco)
        {
            this.provider = new BancoProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Download runs first, so changes made on the web side are pulled in before local records
        /// are posted.
        /// </summary>
        protected override void downloadUploadSync()
        {
            //Busca as atualizações no central
            this.download();

            //Gera os post via api para inserção e alteração local
            this.upload();
        }

        /// <summary>
        /// Keeps a web record only if it is strictly newer than the local record with the same Ide.
        /// With no local match, Tool.getDefaultDateTime() is used for the comparison, so a new web
        /// record passes when its date is later than that value. Example: with the local record at
        /// 10:00, a web record at 11:00 is kept, while one at 10:00 or 09:00 is dropped. Each web
        /// record scans the whole local list.
        /// </summary>
        protected override IEnumerable<BancoWebViewModel> filterRegistrosWebModified(List<BancoWebViewModel> registrosWeb, List<Banco> registrosLocal)
        {
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BancoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        /// <summary>
        /// Returns null when the response carries an Ide that has no local record.
        /// </summary>
        protected override Banco getRegistroForSave(List<Banco> registrosLocal, BancoWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<BancoWebViewModel> getWeb()
        {
            return this.provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Banco> listRegistrosForUpload()
        {
            // The Take/Skip values on GalnoViaBLL page the upload, so each call returns only the
            // current batch inside the sync date range.
            return BancoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Banco> listRegistrosLocal(List<BancoWebViewModel> registrosWeb)
        {
            return BancoBLL.listBancoByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<BancoWebInputModel> registrosPost)
        {
            return this.provider.post(registrosPost);
        }

        protected override void saveLastModified(Banco registroParaSalvar)
        {
            var bdDAL = new BancoDAL();
            bdDAL.saveLastModified(registroParaSalvar);
        }

        protected override List<Banco> valExistsConflict(List<Banco> listBancos)
        {
            return BancoSyncBLL.existsListCodigoDuplicadoForWeb(listBancos);
        }

        /// <summary>
        /// Matches only a different record (another Ide) with the same Codigo, so a record never
        /// counts as its own duplicate.
        /// </summary>
        protected override Banco valExistsCodigoDuplicado(Banco banco, List<Banco> listCodigoDuplicados)
        {
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(banco.Ide) && i.Codigo.Equals(banco.Codigo));
        }

        /// <summary>
        /// Example: record A has Codigo 5 and the list holds record B with Codigo 5. A then gets
        /// BancoBLL.nextCodigo(), SaveWeb is cleared and DataAlteracao is set to now. The entity is
        /// only changed in memory here.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(Banco banco, List<Banco> listCodigoDuplicados)
        {
            var valExistsCod = this.valExistsCodigoDuplicado(banco, listCodigoDuplicados);

            if (valExistsCod != null) { 

                banco.Codigo = BancoBLL.nextCodigo();
                banco.SaveWeb = false;
                banco.DataAlteracao = DateTime.Now;
            }
        }

        /// <summary>
        /// string.Equals is an ordinal, case-sensitive comparison, so TableLocal must match the
        /// Banco description exactly.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators.TabelaSyncGalnoVia.Banco.toStringDescription())).ToList();
        }
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BancoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

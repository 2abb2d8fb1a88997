/*
 * Synchronizes card-brand records between the local database and the GalnoVia web API through the
 * WebTemplate hooks for the BandeiraCartao table. Each run downloads web records newer than their
 * local copies, matched by Ide, and then uploads local records. Uploads are paged by the shared
 * GalnoViaBLL date range and Take/Skip values. Local records whose Codigo collides with another
 * record's can be renumbered and re-dated.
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
    class BandeiraCartaoSyncWebBLL : WebTemplate<BandeiraCartao, BandeiraCartaoWebInputModel, BandeiraCartaoWebViewModel>
    {
        private BandeiraCartaoProvider provider;

        /// <summary>
        /// Host and public token are read from the logged-in bridge configuration once, when the
        /// instance is created.
        /// </summary>
        internal BandeiraCartaoSyncWebBLL()
                                    : base(TabelaSyncGalnoVia.BandeiraCartao)
        {
            this.provider = new BandeiraCartaoProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// The order matters: web changes are fetched and applied before local records are posted.
        /// </summary>
        protected override void downloadUploadSync()
        {
            //Busca as atualizações no central
            this.download();

            //Gera os post via api para inserção e alteração local
            this.upload();
        }

        /// <summary>
        /// A web record passes only when its DataAlteracao is strictly later than that of the local
        /// record sharing its Ide, or later than Tool.getDefaultDateTime() when there is no such
        /// record. Example: local 14:30 and web 14:30 are equal, so that web record is skipped.
        /// </summary>
        protected override IEnumerable<BandeiraCartaoWebViewModel> filterRegistrosWebModified(List<BandeiraCartaoWebViewModel> registrosWeb, List<BandeiraCartao> registrosLocal)
        {
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BandeiraCartaoSyncBLL.getCounRegistrosToSync(periodo, true);
        }

        /// <summary>
        /// Yields null when no local record carries the response's Ide.
        /// </summary>
        protected override BandeiraCartao getRegistroForSave(List<BandeiraCartao> registrosLocal, BandeiraCartaoWebViewModel registrosResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registrosResponse.Ide));
        }

        protected override List<BandeiraCartaoWebViewModel> getWeb()
        {
            return this.provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<BandeiraCartao> listRegistrosForUpload()
        {
            // Paged by the shared GalnoViaBLL.Take and Skip, so the template must move Skip
            // forward between batches.
            return BandeiraCartaoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<BandeiraCartao> listRegistrosLocal(List<BandeiraCartaoWebViewModel> registrosWeb)
        {
            return BandeiraCartaoBLL.listBandeiraCartaoByIde(registrosWeb.Select(i => i.Ide).ToList());
        }

        /// <summary>
        /// Sends the whole list in a single provider call and hands back the provider's response.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<BandeiraCartaoWebInputModel> registrosPost)
        {
            return this.provider.post(registrosPost);
        }

        /// <summary>
        /// A new DAL is created on each call, so no DAL state carries over between records.
        /// </summary>
        protected override void saveLastModified(BandeiraCartao registroParaSalvar)
        {
            var bdDAL = new BandeiraCartaoDAL();
            bdDAL.saveLastModified(registroParaSalvar);
        }

        protected override List<BandeiraCartao> valExistsConflict(List<BandeiraCartao> listBandeiraCartao)
        {
            return BandeiraCartaoSyncBLL.existsListCodigoDuplicadoForWeb(listBandeiraCartao);
        }

        /// <summary>
        /// The Ide check keeps a record from matching itself. Only a different record with an equal
        /// Codigo is returned, or null if there is none.
        /// </summary>
        protected override BandeiraCartao valExistsCodigoDuplicado(BandeiraCartao bandeiraCartao, List<BandeiraCartao> listCodigoDuplicados)
        {
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(bandeiraCartao.Ide) && i.Codigo.Equals(bandeiraCartao.Codigo));
        }

        /// <summary>
        /// When a clash is found, the record takes BandeiraCartaoBLL.nextCodigo(), has SaveWeb set
        /// to false and is stamped with the current time. Nothing is saved here; the caller must
        /// persist the changed entity.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(BandeiraCartao bandeiraCartao, List<BandeiraCartao> listCodigoDuplicados)
        {
            var valExistsCod = this.valExistsCodigoDuplicado(bandeiraCartao, listCodigoDuplicados);

            if (valExistsCod != null)
            {

                bandeiraCartao.Codigo = BandeiraCartaoBLL.nextCodigo();
                bandeiraCartao.SaveWeb = false;
                bandeiraCartao.DataAlteracao = DateTime.Now;
            }
        }
        /// <summary>
        /// Ordinal, case-sensitive match against the BandeiraCartao description string.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators.TabelaSyncGalnoVia.BandeiraCartao.toStringDescription())).ToList();
        }

        /// <summary>
        /// Paged with the same GalnoViaBLL.Take and Skip values as the upload listing.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BandeiraCartaoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
    }
}

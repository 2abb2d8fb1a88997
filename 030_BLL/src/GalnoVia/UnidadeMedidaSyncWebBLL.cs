/*
 * Syncs UnidadeMedida records with the GalnoVia web service through the WebTemplate hooks,
 * uploading local changes before downloading web ones. UnidadeMedidaProvider handles the web list
 * and post, and UnidadeMedidaSyncBLL chooses the local records to upload and the update-table
 * values. UnidadeMedidaDAL stores saved records. Records are paired by Ide, and paging reads the
 * static Take and Skip on GalnoViaBLL.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.GalnoVia
{
    class UnidadeMedidaSyncWebBLL : WebTemplate<UnidadeMedida, UnidadeMedidaWebInputModel, UnidadeMedidaWebViewModel>
    {
        private UnidadeMedidaProvider provider;

        internal UnidadeMedidaSyncWebBLL()
            : base(TabelaSyncGalnoVia.UnidadeMedida)
        {
            // The host and token are taken from the bridge config once, when the instance is
            // built.
            provider = new UnidadeMedidaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // galnovia abre processo de sync com upload pois o registro da unidade de medida é utilizado no produto
            upload();
            // The download is called only after upload() returns, so the web list is fetched after
            // this run's post.
            download();
        }

        /// <summary>
        /// A web record is kept when the local record with the same Ide has an older DataAlteracao,
        /// or when there is no local record and Tool's default date is older. Example: local 09:00
        /// against web 09:30 is kept, while local 09:30 against web 09:00 is not.
        /// </summary>
        protected override IEnumerable<UnidadeMedidaWebViewModel> filterRegistrosWebModified(List<UnidadeMedidaWebViewModel> registrosWeb, List<UnidadeMedida> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => UnidadeMedidaSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        protected override UnidadeMedida getRegistroForSave(List<UnidadeMedida> registrosLocal, UnidadeMedidaWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<UnidadeMedidaWebViewModel> getWeb()
            => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<UnidadeMedida> listRegistrosForUpload()
            => UnidadeMedidaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        /// <summary>
        /// The Ide projection is passed as a lazy sequence rather than a list, so it is enumerated
        /// inside listByIde.
        /// </summary>
        protected override List<UnidadeMedida> listRegistrosLocal(List<UnidadeMedidaWebViewModel> registrosWeb)
            => UnidadeMedidaBLL.listByIde(registrosWeb.Select(i => i.Ide));

        protected override BaseWebViewModel postWeb(List<UnidadeMedidaWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override void saveLastModified(UnidadeMedida registroParaSalvar)
        {
            // A new DAL instance is created on every save.
            new DAL.UnidadeMedidaDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => UnidadeMedidaSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);
    }
}

/*
 * Fills in the WebTemplate hooks that sync Familia records between the local database and the
 * GalnoVia web service. The run downloads first, then uploads. On download, web records are
 * matched to local ones by Ide, and only those newer than the local copy are kept. On upload,
 * local records come from Sync.FamiliaSyncBLL one page at a time, using GalnoViaBLL's date range,
 * Take and Skip. A record whose Codigo is already taken by a record with a different Ide is given
 * a fresh Codigo.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class FamiliaSyncWebBLL : WebTemplate<Familia, FamiliaWebInputModel, FamiliaWebViewModel>
    {
        private FamiliaProvider provider;

        /// <summary>
        /// Host and public token are read from the login's bridge configuration once, when the
        /// object is built, so this instance keeps the provider it was created with.
        /// </summary>
        internal FamiliaSyncWebBLL() : base(TabelaSyncGalnoVia.Familia)
        {
            provider = new FamiliaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Download runs before upload here; the Filial sync uses the opposite order.
            download();
            upload();
        }

        /// <summary>
        /// Keeps a web record only if its DataAlteracao is strictly later than that of the local
        /// record with the same Ide. With no local match, the comparison is against
        /// Tool.getDefaultDateTime(). Example: local 10:00 and web 10:05 keeps the record, while
        /// equal times drop it.
        /// </summary>
        protected override IEnumerable<FamiliaWebViewModel> filterRegistrosWebModified(List<FamiliaWebViewModel> registrosWeb, List<Familia> registrosLocal)
            => registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// Returns null when no local record has this Ide; no new Familia is created here.
        /// </summary>
        protected override Familia getRegistroForSave(List<Familia> registrosLocal, FamiliaWebViewModel registroResponse)
            => registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

        protected override List<FamiliaWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Familia> listRegistrosForUpload()
            => Sync.FamiliaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Loads only the local records whose Ide appears among the web records, which is the list
        /// the filter and save lookups search.
        /// </summary>
        protected override List<Familia> listRegistrosLocal(List<FamiliaWebViewModel> registrosWeb)
            => FamiliaBLL.listFamiliaByIde(registrosWeb.Select(i => i.Ide));

        protected override BaseWebViewModel postWeb(List<FamiliaWebInputModel> registrosPost)
            => provider.post(registrosPost);

        protected override void saveLastModified(Familia registroParaSalvar)
        {
            var familiaDAL = new FamiliaDAL();
            familiaDAL.saveLastModified(registroParaSalvar);
        }

        protected override List<Familia> valExistsConflict(List<Familia> listFamilia)
            => Sync.FamiliaSyncBLL.existListCodigoDuplicadoForWeb(listFamilia);

        /// <summary>
        /// A record never conflicts with itself, because matches with the same Ide are skipped. The
        /// result is the first record with the same Codigo and another Ide, or null. Example: Ide A
        /// with Codigo 5 against Ide B with Codigo 5 returns B.
        /// </summary>
        protected override Familia valExistsCodigoDuplicado(Familia familia, List<Familia> listCodigoDuplicados)
            => listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(familia.Ide) && i.Codigo.Equals(familia.Codigo));

        protected override void ajustaCodigoDuplicadoParaWeb(Familia familia, List<Familia> listCodigoDuplicados)
        {
            var duplicadoComMesmoCodigo = valExistsCodigoDuplicado(familia, listCodigoDuplicados);

            if (duplicadoComMesmoCodigo != null)
            {
                // Only the passed entity is changed. It gets the next Codigo, SaveWeb is cleared
                // and DataAlteracao is set to local DateTime.Now; nothing is persisted in this
                // method.
                familia.Codigo = FamiliaBLL.nextCodigo();
                familia.SaveWeb = false;
                familia.DataAlteracao = DateTime.Now;
            }
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
            => Sync.FamiliaSyncBLL.getCountRegistrosToSync(periodo);

        /// <summary>
        /// Keeps only entries whose TableLocal equals the description string of TabelaCydaro, which
        /// this class inherits.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
            => listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// The update-table values are paged with the same Take and Skip as the upload list.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
            => Sync.FamiliaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
    }
}

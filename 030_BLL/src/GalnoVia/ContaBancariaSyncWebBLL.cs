/*
 * Keeps ContaBancaria records in step between the local database and the GalnoVia web API through
 * WebTemplate's entity-specific overrides, downloading first and then uploading. Records are
 * paired by Ide, and only newer web versions pass the filter. This class also settles clashes on
 * Codigo before data goes to the web. valExistsConflict collects the local records whose codes are
 * duplicated for the web. valExistsCodigoDuplicado finds another record sharing a code, and
 * ajustaCodigoDuplicadoParaWeb then gives the record a fresh code and a new change time.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using DAL;
using DAL.DataRecords;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class ContaBancariaSyncWebBLL : WebTemplate<ContaBancaria, ContaBancariaWebInputModel, ContaBancariaWebViewModel>
    {
        /// <summary>
        /// Built once from the login's GalnoVia host and public token, and used for both listing
        /// and posting.
        /// </summary>
        ContaBancariaProvider provider = null;
        internal ContaBancariaSyncWebBLL() : base(TabelaSyncGalnoVia.ContaBancaria)
        {
            provider = new ContaBancariaProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        /// <summary>
        /// Download always runs before upload.
        /// </summary>
        protected override void downloadUploadSync()
        {
            download();
            upload();
        }
        protected override IEnumerable<ContaBancariaWebViewModel> filterRegistrosWebModified(List<ContaBancariaWebViewModel> registrosWeb, List<ContaBancaria> registrosLocal)
        {
            // Keeps a web record only when its DataAlteracao is strictly later than the local
            // record with the same Ide. If there is no local record, it is compared against
            // Tool.getDefaultDateTime().
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }
        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return BLL.Sync.ContaBancariaSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override ContaBancaria getRegistroForSave(List<ContaBancaria> registrosLocal, ContaBancariaWebViewModel registroResponse)
        {
            // Returns null when no local record carries the response's Ide.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }
        protected override List<ContaBancariaWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }
        protected override List<ContaBancaria> listRegistrosForUpload()
        {
            // Uses the shared GalnoViaBLL.Take and Skip as they stand, since this class does not
            // reset them.
            return BLL.Sync.ContaBancariaSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<ContaBancaria> listRegistrosLocal(List<ContaBancariaWebViewModel> registrosWeb)
        {
            return ContaBancariaBLL.listContaBancariaByIdes(registrosWeb.Select(i => i.Ide).ToList());
        }
        protected override BaseWebViewModel postWeb(List<ContaBancariaWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }
        protected override void saveLastModified(ContaBancaria registroParaSalvar)
        {
            new ContaBancariaDAL().saveLastModified(registroParaSalvar);
        }
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return BLL.Sync.ContaBancariaSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
        /// <summary>
        /// When another record uses the same Codigo, this record gets
        /// ContaBancariaBLL.nextCodigo(). SaveWeb is set to false and DataAlteracao to the current
        /// time, so the record reads as locally changed after the renumbering. If there is no
        /// clash, nothing changes.
        /// </summary>
        protected override void ajustaCodigoDuplicadoParaWeb(ContaBancaria contaBancaria, List<ContaBancaria> listCodigoDuplicados)
        {
            var codigoDuplicado = valExistsCodigoDuplicado(contaBancaria, listCodigoDuplicados);
            if (codigoDuplicado != null)
            {
                contaBancaria.Codigo = ContaBancariaBLL.nextCodigo();
                contaBancaria.SaveWeb = false;
                contaBancaria.DataAlteracao = DateTime.Now;
            }
        }
        protected override List<ContaBancaria> valExistsConflict(List<ContaBancaria> listContaBancaria)
        {
            // Delegates to the Sync BLL, which returns the local accounts whose Codigo is treated
            // as a duplicate for the web.
            return BLL.Sync.ContaBancariaSyncBLL.existListCodigosDuplicadosForWeb(listContaBancaria);
        }
        protected override ContaBancaria valExistsCodigoDuplicado(ContaBancaria contaBancaria, List<ContaBancaria> listCodigoDuplicados)
        {
            // The Ide check stops a record from matching itself. Example: Ide A with code 5
            // against a list holding Ide A code 5 and Ide B code 5 returns B. If only A were in
            // the list, the result would be null.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(contaBancaria.Ide) && i.Codigo.Equals(contaBancaria.Codigo));
        }
    }
}

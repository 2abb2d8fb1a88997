/*
 * Synchronises Pais records with the GalnoVia web service through the WebTemplate hooks, running
 * download and then upload in one pass. Records are paired by Ide. The class also supplies the
 * conflict hooks that detect two records sharing a Codigo and reassign one of them. Local queries
 * go through PaisSyncBLL, PaisBLL and PaisDAL. The remote side goes through a PaisProvider
 * configured from the login's bridge host and token.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class PaisSyncWebBLL : WebTemplate<Pais, PaisWebInputModel, PaisWebViewModel>
    {
        private PaisProvider provider;

        internal PaisSyncWebBLL() : base(TabelaSyncGalnoVia.Pais)
        {
            // Host and token are copied from the login's bridge configuration at construction, so
            // that configuration must already be loaded.
            provider = new PaisProvider(Entity.Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Entity.Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        protected override IEnumerable<PaisWebViewModel> filterRegistrosWebModified(List<PaisWebViewModel> registrosWeb, List<Pais> registrosLocal)
        {
            // Marks a web record as modified only if its DataAlteracao is strictly greater than
            // the matched local Data_Alteracao, with Tool.getDefaultDateTime() used when no local
            // Ide matches. Example: local 08:00 and web 08:05 keeps the record.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return PaisSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Pais getRegistroForSave(List<Pais> registrosLocal, PaisWebViewModel registroResponse)
        {
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<PaisWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Pais> listRegistrosForUpload()
        {
            return PaisSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Pais> listRegistrosLocal(List<PaisWebViewModel> registrosWeb)
        {
            // Unlike the sibling classes, the Ide projection is handed over as a lazy sequence
            // rather than a materialised list, so it is evaluated by whatever listPaisByIdes does
            // with it.
            return PaisBLL.listPaisByIdes(registrosWeb.Select(i => i.Ide));
        }

        protected override BaseWebViewModel postWeb(List<PaisWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Pais registroParaSalvar)
        {
            PaisDAL dal = new PaisDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            return listTableUpdate.Where(i => i.TableLocal.Equals(this.TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return PaisSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }
        protected override List<Pais> valExistsConflict(List<Pais> listPais)
        {
            return PaisSyncBLL.existsListCodigoDuplicadoForWeb(listPais);
        }

        protected override Pais valExistsCodigoDuplicado(Pais pais, List<Pais> listCodigoDuplicados)
        {
            // Looks for a different record (other Ide) carrying the same Codigo, so a record never
            // conflicts with itself. Example: pais with Ide A and Codigo 10, against a list
            // holding Ide B with Codigo 10, returns B; if only Ide A has Codigo 10, it returns
            // null.
            return listCodigoDuplicados.FirstOrDefault(i => !i.Ide.Equals(pais.Ide) && i.Codigo.Equals(pais.Codigo));
        }

        protected override void ajustaCodigoDuplicadoParaWeb(Pais pais, List<Pais> listCodigoDuplicados)
        {
            // On a conflict, the local record takes PaisBLL.nextCodigo(), has SaveWeb cleared and
            // gets Data_Alteracao set to the current local time. The new timestamp makes it look
            // freshly modified to date-based comparisons. Without a conflict the record is left
            // untouched.
            var paisConfict = valExistsCodigoDuplicado(pais, listCodigoDuplicados);
            if (paisConfict != null)
            {
                pais.Codigo = PaisBLL.nextCodigo();
                pais.SaveWeb = false;
                pais.Data_Alteracao = DateTime.Now;
            }
        }
    }
}

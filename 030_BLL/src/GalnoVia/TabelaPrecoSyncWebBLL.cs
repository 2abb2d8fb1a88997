/*
 * Synchronizes TabelaPreco records with the GalnoVia web service through the WebTemplate hooks,
 * downloading before uploading. Downloaded records pass only when they are newer than the local
 * record with the same Ide. Uploads take pages of locally changed records from
 * GalnoViaBLL.DateRangeToSync, with incluirCalculados false and the shared Take and Skip. Unlike
 * the code-based tables, a clash here is two records with the same Nome under different Ides. It
 * is resolved by renaming the local record rather than renumbering it.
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
    class TabelaPrecoSyncWebBLL : WebTemplate<TabelaPreco, TabelaPrecoWebInputModel, TabelaPrecoWebViewModel>
    {
        TabelaPrecoProvider provider;

        internal TabelaPrecoSyncWebBLL() : 
            base(TabelaSyncGalnoVia.TabelaPreco) 
        {
            this.provider = new TabelaPrecoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();

            upload();
        }

        /// <summary>
        /// The newer record wins only when strictly newer: equal DataAlteracao values drop the web
        /// record, and an Ide absent locally is compared with Tool.getDefaultDateTime.
        /// </summary>
        protected override IEnumerable<TabelaPrecoWebViewModel> filterRegistrosWebModified(List<TabelaPrecoWebViewModel> registrosWeb, List<TabelaPreco> registrosLocal) =>
            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.DataAlteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        /// <summary>
        /// incluirCalculados is false here and in listRegistrosForUpload, so the count and the listed
        /// records use the same selection.
        /// </summary>
        protected override int getCountRegistrosToSync(DateRangeVr periodo) => 
            TabelaPrecoSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true, incluirCalculados: false);

        /// <summary>
        /// Null is returned when no local TabelaPreco shares the response Ide.
        /// </summary>
        protected override TabelaPreco getRegistroForSave(List<TabelaPreco> registrosLocal, TabelaPrecoWebViewModel registroResponse)
        {
            TabelaPreco tabelaPreco =
                registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));

            return tabelaPreco;
        }

        protected override List<TabelaPrecoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<TabelaPreco> listRegistrosForUpload() =>
            TabelaPrecoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true, incluirCalculados: false);

        /// <summary>
        /// Looks up local records by the Ides of the downloaded list.
        /// </summary>
        protected override List<TabelaPreco> listRegistrosLocal(List<TabelaPrecoWebViewModel> registrosWeb) => 
            TabelaPrecoBLL.listTabelaPrecoByIdes(registrosWeb.Select(i => i.Ide));

        protected override BaseWebViewModel postWeb(List<TabelaPrecoWebInputModel> registrosPost) => provider.post(registrosPost);

        protected override void saveLastModified(TabelaPreco registroParaSalvar)
        {
            TabelaPrecoDAL dal = new TabelaPrecoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        /// <summary>
        /// Update-table values are paged with the same shared Take and Skip.
        /// </summary>
        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            TabelaPrecoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /* COVER REGISTROS DUPLICADOS */
        protected override List<TabelaPreco> valExistsConflict(List<TabelaPreco> listTabelaPreco) => TabelaPrecoSyncBLL.existsListCodigoDuplicadoForWeb(listTabelaPreco);

        /// <summary>
        /// Duplicates are judged by Nome, not Codigo, and a record never counts as its own
        /// duplicate because equal Ides are skipped.
        /// </summary>
        protected override TabelaPreco valExistsCodigoDuplicado(TabelaPreco tabelaPreco, List<TabelaPreco> listCodigoDuplicados) =>
            listCodigoDuplicados.FirstOrDefault(i =>
                !i.Ide.Equals(tabelaPreco.Ide) &&
                i.Nome.Equals(tabelaPreco.Nome));

        protected override void ajustaCodigoDuplicadoParaWeb(TabelaPreco tabelaPreco, List<TabelaPreco> listCodigoDuplicados)
        {
            var tabelaPrecoInDuplicado = valExistsCodigoDuplicado(tabelaPreco, listCodigoDuplicados);

            if (tabelaPrecoInDuplicado != null)
            {
                // A name of 30 or more characters is refused before any suffix is added, since
                // even one "Web" would push it past the 30-character limit.
                if (tabelaPreco.Nome.Length >= 30)
                    throw new ExceptionFP($"TabelaPreco: {tabelaPreco.Nome}, - Nome já existe, escolha um nome diferente");

                // "Web" is appended until TabelaPrecoBLL.validNomeExiste stops finding the name;
                // for example, "Varejo" becomes "VarejoWeb", then "VarejoWebWeb" if that is taken
                // too. A 27-character name reaches exactly 30 and may still pass, while the next
                // append throws.
                do
                {
                    tabelaPreco.Nome = tabelaPreco.Nome + "Web";

                    if (tabelaPreco.Nome.Length > 30)
                        throw new ExceptionFP($"TabelaPreco: {tabelaPreco.Nome}, - Nome já existe, escolha um nome diferente");
                } while (TabelaPrecoBLL.validNomeExiste(tabelaPreco));

                // Only a renamed record is marked SaveWeb false with the current time as
                // DataAlteracao; a record with no duplicate keeps its values.
                tabelaPreco.SaveWeb = false;
                tabelaPreco.DataAlteracao = DateTime.Now;
            }
        }
        /* COVER REGISTROS DUPLICADOS END */
    }
}

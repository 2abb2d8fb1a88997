/*
 * Synchronizes Transferencia_Produto records with the GalnoVia web service through the WebTemplate
 * hooks, running download and then upload. Web records pass when they are newer than the local
 * record with the same Ide. A response with no local match yields a new Transferencia_Produto
 * whose product code is looked up from the product Ide. Local changes go up in one bulk post, and
 * this table resets paging to Skip 0 with Take 800.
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
    class TransferenciaProdutoSyncWebBLL : WebTemplate<Transferencia_Produto, TransferenciaProdutoWebInputModel, TransferenciaProdutoWebViewModel>
    {
        TransferenciaProdutoProvider provider;

        internal TransferenciaProdutoSyncWebBLL() : 
            base(TabelaSyncGalnoVia.TransferenciaProduto) 
        {
            this.provider = new TransferenciaProdutoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            download();

            upload();
        }

        /// <summary>
        /// The comparison on Data_Alteracao is strict, so equal timestamps never pass; a record
        /// missing locally is compared with Tool.getDefaultDateTime.
        /// </summary>
        protected override IEnumerable<TransferenciaProdutoWebViewModel> filterRegistrosWebModified
            (List<TransferenciaProdutoWebViewModel> registrosWeb, 
            List<Transferencia_Produto> registrosLocal) =>

            registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);

        protected override int getCountRegistrosToSync(DateRangeVr periodo) => 
            TransferenciaProdutoSyncBLL.getCountRegistrosToSync(periodo, apenasAlteracaoLocal: true);

        protected override Transferencia_Produto getRegistroForSave(List<Transferencia_Produto> registrosLocal, TransferenciaProdutoWebViewModel registroResponse)
        {
            // Unlike the other tables, a missing local record is replaced by a new instance, so
            // this method does not return null.
            Transferencia_Produto transferencia =
                registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide)) ?? new Transferencia_Produto();

            // Produto__Codigo is filled from the response's Produto__Ide through
            // ProdutoBLL.getCodigoProduto whenever the record lacks an Ide or a product code; a
            // record holding both keeps its code.
            if (transferencia.Ide.isEmpty() || transferencia.Produto__Codigo.isEmpty())
                transferencia.Produto__Codigo = ProdutoBLL.getCodigoProduto(registroResponse.Produto__Ide);

            return transferencia;
        }

        protected override List<TransferenciaProdutoWebViewModel> getWeb() => provider.list(GalnoViaBLL.DateRangeToSync);

        protected override List<Transferencia_Produto> listRegistrosForUpload() =>
            TransferenciaProdutoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, apenasAlteracaoLocal: true);

        protected override List<Transferencia_Produto> listRegistrosLocal(List<TransferenciaProdutoWebViewModel> registrosWeb) =>
            Transferencia_ProdutoBLL.listTransferenciaProdutoByIdes(registrosWeb.Select(i => i.Ide).ToList());

        /// <summary>
        /// Uses postBulk rather than post, so the page of records is sent through the provider's
        /// bulk call.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<TransferenciaProdutoWebInputModel> registrosPost) => provider.postBulk(registrosPost);

        protected override void saveLastModified(Transferencia_Produto registroParaSalvar)
        {
            Transferencia_ProdutoDAL dal = new Transferencia_ProdutoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            TransferenciaProdutoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        /// <summary>
        /// Starts paging from the first record with pages of 800 for this table, writing the shared
        /// GalnoViaBLL values that the upload and update-table listings read.
        /// </summary>
        protected override void resetValuesTakeSkip() 
        {
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800;
        }
        /* UPDATE TABLE LOCAL END */
    }
}

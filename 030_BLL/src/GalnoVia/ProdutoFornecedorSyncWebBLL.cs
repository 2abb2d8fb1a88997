/*
 * Syncs supplier-product links (Produto_Fornecedores) with the GalnoVia web service by filling in
 * the hooks of the generic WebTemplate, running a download and then an upload on each pass. Web
 * reads and bulk posts go through a ProdutoFornecedoresProvider built from the logged-in bridge
 * config. Local reads, counts and update-table values come from ProdutoFornecedoresSyncBLL and
 * Produto_FornecedoresBLL. Local paging reads the shared GalnoViaBLL.Take and Skip, which
 * resetValuesTakeSkip puts back to their start values. Web and local records are paired by Ide,
 * while duplicates are found by product, supplier and supplier code.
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
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;

namespace BLL.GalnoVia
{
    class ProdutoFornecedorSyncWebBLL : WebTemplate<Produto_Fornecedores, ProdutoFornecedoresWebInputModel, ProdutoFornecedoresWebViewModel>
    {
        ProdutoFornecedoresProvider provider;

        internal ProdutoFornecedorSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoFornecedores)
        {
            // Host and public token are read once from the logged-in bridge config when the object
            // is built, and the one provider serves every web call of this instance.
            provider = new ProdutoFornecedoresProvider(
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia
            );
        }

        protected override void downloadUploadSync()
        {
            download();
            upload();
        }

        /// <summary>
        /// Keeps a web record only when its DataAlteracao is strictly later than that of the first
        /// local record with the same Ide. With local 10:00 and web 10:05 the record is kept, but
        /// equal times drop it. With no local match, the record is compared against
        /// Tool.getDefaultDateTime() instead.
        /// </summary>
        protected override IEnumerable<ProdutoFornecedoresWebViewModel> filterRegistrosWebModified(List<ProdutoFornecedoresWebViewModel> registrosWeb, List<Produto_Fornecedores> registrosLocal) =>
            registrosWeb.Where(i =>
                (registrosLocal.FirstOrDefault(j =>
                    j.Ide.Equals(i.Ide)
                )?.Data_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao
            );

        protected override int getCountRegistrosToSync(DateRangeVr periodo) =>
            ProdutoFornecedoresSyncBLL.getCountRegistrosToSync(periodo, true);

        /// <summary>
        /// Returns null when no local record shares the response's Ide; if several do, the first
        /// one wins.
        /// </summary>
        protected override Produto_Fornecedores getRegistroForSave(List<Produto_Fornecedores> registrosLocal, ProdutoFornecedoresWebViewModel registroResponse) =>
            registrosLocal.FirstOrDefault(i =>
                i.Ide.Equals(registroResponse.Ide)
            );

        protected override List<ProdutoFornecedoresWebViewModel> getWeb() =>
            provider.list(GalnoViaBLL.DateRangeToSync);

        /// <summary>
        /// Reads the upload batch from the shared date range and the current Take/Skip, so the
        /// caller's changes to those statics decide which page is sent.
        /// </summary>
        protected override List<Produto_Fornecedores> listRegistrosForUpload() =>
            ProdutoFornecedoresSyncBLL.listRegistrosToSync(
                GalnoViaBLL.DateRangeToSync,
                GalnoViaBLL.Take,
                GalnoViaBLL.Skip,
                true
            );

        /// <summary>
        /// Loads only the local rows whose Ide appears in the downloaded list, which is what
        /// filterRegistrosWebModified and getRegistroForSave search.
        /// </summary>
        protected override List<Produto_Fornecedores> listRegistrosLocal(List<ProdutoFornecedoresWebViewModel> registrosWeb) =>
            Produto_FornecedoresBLL.listProdutoFornecedoresByIdes(
                registrosWeb.Select(i => i.Ide).ToList()
            );

        /// <summary>
        /// Sends the whole list in a single bulk request.
        /// </summary>
        protected override BaseWebViewModel postWeb(List<ProdutoFornecedoresWebInputModel> registrosPost) =>
            provider.postBulk(registrosPost);

        protected override void saveLastModified(Produto_Fornecedores registroParaSalvar)
        {
            // A new DAL object is made for every record saved.
            Produto_FornecedoresDAL dal = new Produto_FornecedoresDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        /// <summary>
        /// Keeps only update-table entries whose TableLocal equals the description string of
        /// TabelaCydaro; string.Equals here is ordinal and case-sensitive.
        /// </summary>
        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate) =>
            listTableUpdate.Where(i =>
                i.TableLocal.Equals(TabelaCydaro.toStringDescription())
            ).ToList();

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable) =>
            ProdutoFornecedoresSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);

        protected override List<Produto_Fornecedores> valExistsConflict(List<Produto_Fornecedores> listParcelas) =>
            ProdutoFornecedoresSyncBLL.listProdutoFornecedoresForWeb(listParcelas);

        /// <summary>
        /// A duplicate is another record (different Ide) with the same product, the same supplier
        /// code and the same Cli_For__Ide. For a web record with Ide A, product P, code X and
        /// supplier S, a list entry with Ide B, P, X and S matches, but one with Ide A is skipped.
        /// </summary>
        protected override Produto_Fornecedores valExistsCodigoDuplicado(Produto_Fornecedores produtoFornecedoresWeb, List<Produto_Fornecedores> listCodigoDuplicados) =>
            listCodigoDuplicados.FirstOrDefault(i =>
                !i.Ide.Equals(produtoFornecedoresWeb.Ide) &&
                i.Produto__Ide.Equals(produtoFornecedoresWeb.Produto__Ide) &&
                i.Codigo_Fornecedor.Equals(produtoFornecedoresWeb.Codigo_Fornecedor) &&
                i.Cli_For__Ide.Equals(produtoFornecedoresWeb.Cli_For__Ide)
            );

        protected override void ajustaCodigoDuplicadoParaWeb(Produto_Fornecedores produtoFornecedoresWeb, List<Produto_Fornecedores> listCodigoDuplicados)
        {
            var exists = valExistsCodigoDuplicado(produtoFornecedoresWeb, listCodigoDuplicados);
            if (exists != null)
            {
                // When a duplicate exists, the web record takes over its Ide together with its
                // supplier code and grade, colour and size fields, so it now points at that
                // existing record.
                produtoFornecedoresWeb.Ide = exists.Ide;
                produtoFornecedoresWeb.Cli_For__Codigo = exists.Cli_For__Codigo;
                produtoFornecedoresWeb.ProdutoGrade__Ide = exists.ProdutoGrade__Ide;
                produtoFornecedoresWeb.Produto__Codigo_Grade = exists.Produto__Codigo_Grade;
                produtoFornecedoresWeb.Produto__Cor = exists.Produto__Cor;
                produtoFornecedoresWeb.Produto__Tamanho = exists.Produto__Tamanho;
            }
        }

        protected override void resetValuesTakeSkip()
        {
            // Paging restarts at Skip 0 with Take 800.
            GalnoViaBLL.Skip = 0;
            GalnoViaBLL.Take = 800; 
        }
    }
}

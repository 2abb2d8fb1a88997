/*
 * Keeps products in step with the web service in both directions: downloadPagination brings web
 * pages in, then upload sends local changes out. Web records are matched to local products by Ide,
 * and a web product with no local match becomes a new Produto. Before saving, the conflict hooks
 * find other products whose codes collide. A collision gets a fresh code, and the branch's
 * priority setting picks which code field is compared and replaced. Paging for both directions
 * uses the static GalnoViaBLL Skip and Take, reset to 0 and 800.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Configs;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;

namespace BLL.GalnoVia
{
    internal class ProdutoSyncWebBLL : WebTemplate<Produto, ProdutoWebInputModel, ProdutoWebViewModel>
    {
        private ProdutoProvider provider;
        /// <summary>
        /// Zero means the EAN type has not been read yet; it is loaded from ProdutoConfigBLL on the
        /// first EAN conflict and then reused for this instance.
        /// </summary>
        private Produto.TIPO_CODIGO_EAN tipoCodigoEan = 0;

        internal ProdutoSyncWebBLL() : base(TabelaSyncGalnoVia.Produto)
        {
            provider = new ProdutoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Download runs before upload within the same pass.
            downloadPagination();
            upload();
        }

        protected override IEnumerable<ProdutoWebViewModel> filterRegistrosWebModified(List<ProdutoWebViewModel> registrosWeb, List<Produto> registrosLocal)
        {
            // Compares against the local Ultima_Alteracao rather than a DataAlteracao field;
            // unmatched web products pass if they are newer than Tool.getDefaultDateTime().
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Ultima_Alteracao ?? Tool.getDefaultDateTime()) < i.DataAlteracao);
        }

        protected override Produto getRegistroForSave(List<Produto> registrosLocal, ProdutoWebViewModel registroResponse)
        {
            // Falls back to a new Produto, so a web product with no local match is still saved, as
            // a new record.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide)) ?? new Produto();
        }

        protected override List<ProdutoWebViewModel> getWeb()
        {
            // Unlike the report and promotion classes, the web listing here is paged with the
            // shared Skip and Take.
            return provider.list(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Skip, GalnoViaBLL.Take);
        }

        protected override List<Produto> listRegistrosForUpload()
        {
            return Sync.ProdutoSyncBLL.listRegistrosToSync(GalnoViaBLL.DateRangeToSync, GalnoViaBLL.Take, GalnoViaBLL.Skip, true);
        }

        protected override List<Produto> listRegistrosLocal(List<ProdutoWebViewModel> registrosWeb)
        {
            // Materialises the Ides into a list before the local lookup.
            return ProdutoBLL.listProdutosByIde(registrosWeb.Select(i => i.Ide).ToList());
        }

        protected override BaseWebViewModel postWeb(List<ProdutoWebInputModel> registrosPost)
        {
            return provider.postBulk(registrosPost);
        }

        protected override void saveLastModified(Produto registroParaSalvar)
        {
            // The code and ordering fields are initialised before the DAL save, so they are set on
            // the entity that gets persisted.
            ProdutoBLL.configInitCodigosSave(registroParaSalvar);
            ProdutoBLL.configInitCodigosOrdenacaoSave(registroParaSalvar);
            var dal = new DAL.ProdutoDAL();
            dal.saveLastModified(registroParaSalvar);
        }

        protected override void ajustaCodigoDuplicadoParaWeb(Produto produto, List<Produto> listCodigoDuplicados)
        {
            // Does nothing when no conflicting product is found; otherwise the primary Codigo is
            // replaced on a match, and at most one secondary code is replaced, chosen by the first
            // priority flag that is set and whose value matches.
            var registro = valExistsCodigoDuplicado(produto, listCodigoDuplicados);
            if (registro != null)
            {
                if (registro.Codigo.Equals(produto.Codigo))
                {
                    // Takes the next free primary code; SaveWeb and the timestamp are set here and
                    // again below.
                    produto.Codigo = ProdutoBLL.nextCodigo().toString();
                    produto.SaveWeb = false;
                    produto.Ultima_Alteracao = DateTime.Now;
                }

                // Example: with Fabricante1 priority, a conflict that shares only
                // Codigo_Fabricante1 keeps Codigo and gets a new Codigo_Fabricante1 from
                // nextCodigo_Fabricante1.
                if (Login.get.Filial.isPriorizarCodigoFabricante1() && registro.Codigo_Fabricante1.Equals(produto.Codigo_Fabricante1))
                    produto.Codigo_Fabricante1 = ProdutoBLL.nextCodigo_Fabricante1().ToString();
                else if (Login.get.Filial.isPriorizarCodigoFabricante2() && registro.Codigo_Fabricante2.Equals(produto.Codigo_Fabricante2))
                    produto.Codigo_Fabricante2 = ProdutoBLL.nextCodigo_Fabricante2().ToString();
                else if (Login.get.Filial.isPriorizarCodigoEan() && registro.Codigo_EAN.Equals(produto.Codigo_EAN))
                {
                    // Lazy load, so the configuration is read only when an EAN collision actually
                    // happens.
                    if (tipoCodigoEan == 0)
                        tipoCodigoEan = (Produto.TIPO_CODIGO_EAN)ProdutoConfigBLL.get().TipoEan;

                    produto.Codigo_EAN = ProdutoBLL.nextCodigo_EAN(tipoCodigoEan);
                }

                // Every product with a conflict ends up with SaveWeb false and Ultima_Alteracao
                // set to now, whichever fields changed.
                produto.SaveWeb = false;
                produto.Ultima_Alteracao = DateTime.Now;
            }
        }

        protected override List<Produto> valExistsConflict(List<Produto> listProdutos)
        {
            // Delegates to ProdutoSyncBLL to find the products among these whose codes clash with
            // others.
            return Sync.ProdutoSyncBLL.exitsListCodigosDuplicadosForWeb(listProdutos);
        }

        protected override Produto valExistsCodigoDuplicado(Produto registroParaSalvar, List<Produto> listCodigoDuplicados)
        {
            // Flags are tried in order: principal, Fabricante1, Fabricante2, EAN, and the first
            // true one decides. The candidate must have a different Ide and share Codigo, or, for
            // the non-principal priorities, also the code field of that priority.
            if (Login.get.Filial.isPriorizarCodigoPrincipal())
                return listCodigoDuplicados.Where(i =>
                    !i.Ide.Equals(registroParaSalvar.Ide)
                    && i.Codigo.Equals(registroParaSalvar.Codigo)).FirstOrDefault();
            else if (Login.get.Filial.isPriorizarCodigoFabricante1())
                return listCodigoDuplicados.Where(i =>
                    !i.Ide.Equals(registroParaSalvar.Ide)
                    && (i.Codigo.Equals(registroParaSalvar.Codigo)
                        || i.Codigo_Fabricante1.Equals(registroParaSalvar.Codigo_Fabricante1))).FirstOrDefault();
            else if (Login.get.Filial.isPriorizarCodigoFabricante2())
                return listCodigoDuplicados.Where(i =>
                    !i.Ide.Equals(registroParaSalvar.Ide)
                    && (i.Codigo.Equals(registroParaSalvar.Codigo)
                        || i.Codigo_Fabricante2.Equals(registroParaSalvar.Codigo_Fabricante2))).FirstOrDefault();
            else if (Login.get.Filial.isPriorizarCodigoEan())
                return listCodigoDuplicados.Where(i =>
                    !i.Ide.Equals(registroParaSalvar.Ide)
                    && (i.Codigo.Equals(registroParaSalvar.Codigo)
                        || i.Codigo_EAN.Equals(registroParaSalvar.Codigo_EAN))).FirstOrDefault();

            // With no priority flag set there is never a conflict, so ajustaCodigoDuplicadoParaWeb
            // leaves the product unchanged.
            return null;
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return Sync.ProdutoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Only update-table entries for this table's description are kept.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return Sync.ProdutoSyncBLL.getListValuesUpdateTable(updateTable, GalnoViaBLL.Take, GalnoViaBLL.Skip);
        }

        protected override void resetValuesTakeSkip()
        {
            GalnoViaBLL.Skip = 0;
            // Product pages are 800 rows, against 100 for the report classes.
            GalnoViaBLL.Take = 800;
        }
    }
}

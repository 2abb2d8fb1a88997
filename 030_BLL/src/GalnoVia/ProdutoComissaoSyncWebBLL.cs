/*
 * Syncs Produto_Comissao records with the GalnoVia API through WebTemplate's hooks. Web records
 * for GalnoViaBLL.DateRangeToSync are paired with local rows by Ide, comparing the local
 * Data_Alteracao against the web DataAlteracao. Local changes in the same range are paged by the
 * shared GalnoViaBLL.Take and Skip and posted through the provider. The sync hook here calls only
 * upload.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.Model;
using ApiGalnoVia.Provider;
using ApiGalnoVia.ViewModel;
using BLL.Sync;
using Util.Extensions;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using System.Collections.Generic;
using System.Linq;
using System;
using Util;
using Util.Collections;
using Util.CustomClasses;

namespace BLL.GalnoVia
{
    internal class ProdutoComissaoSyncWebBLL : WebTemplate<Produto_Comissao,
                                                           ProdutoComissaoWebInputModel,
                                                           ProdutoComissaoWebViewModel>
    {
        private ProdutoComissaoProvider provider;

        internal ProdutoComissaoSyncWebBLL() : base(TabelaSyncGalnoVia.ProdutoComissao)
        {
            // Reads the host and public token from the login's bridge configuration during
            // construction, so it must be loaded beforehand.
            provider = new ProdutoComissaoProvider(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia,
                                              Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia);
        }

        protected override void downloadUploadSync()
        {
            // Only upload is invoked for this table; download is not called from this hook.
            upload();
        }

        protected override IEnumerable<ProdutoComissaoWebViewModel> filterRegistrosWebModified(List<ProdutoComissaoWebViewModel> registrosWeb,
                                                                            List<Produto_Comissao> registrosLocal)
        {
            // The local property is Data_Alteracao while the web one is DataAlteracao. A web
            // record passes only when strictly later than its local match, or than
            // Tool.getDefaultDateTime() if unmatched. Example: local 09:00 and web 09:15 passes.
            return registrosWeb.Where(i => (registrosLocal.FirstOrDefault(j => j.Ide.Equals(i.Ide))?.Data_Alteracao ?? Tool.getDefaultDateTime())
                       < i.DataAlteracao);
        }

        protected override int getCountRegistrosToSync(DateRangeVr periodo)
        {
            return ProdutoComissaoSyncBLL.getCountRegistrosToSync(periodo, true);
        }

        protected override Produto_Comissao getRegistroForSave(List<Produto_Comissao> registrosLocal, ProdutoComissaoWebViewModel registroResponse)
        {
            // Returns null if no local row has this Ide, or the first match if several do.
            return registrosLocal.FirstOrDefault(i => i.Ide.Equals(registroResponse.Ide));
        }

        protected override List<ProdutoComissaoWebViewModel> getWeb()
        {
            return provider.list(GalnoViaBLL.DateRangeToSync);
        }

        protected override List<Produto_Comissao> listRegistrosForUpload()
        {
            // Uses the same date range as getWeb, with shared static paging.
            return ProdutoComissaoSyncBLL.listRegistrosToSync(dataAlteracaoRange: GalnoViaBLL.DateRangeToSync,
                                                    take: GalnoViaBLL.Take,
                                                    skip: GalnoViaBLL.Skip,
                                                    apenasAlteracaoLocal: true);
        }

        protected override List<Produto_Comissao> listRegistrosLocal(List<ProdutoComissaoWebViewModel> registrosWeb)
        {
            // The Ides are handed over as a lazy sequence, not a list, so enumeration happens
            // inside the callee.
            return Produto_ComissaoBLL.listProdutoComissaoByIdes(registrosWeb.Select(i => i.Ide));
        }

        protected override BaseWebViewModel postWeb(List<ProdutoComissaoWebInputModel> registrosPost)
        {
            return provider.post(registrosPost);
        }

        protected override void saveLastModified(Entity.Produto_Comissao registroParaSalvar)
        {
            new DAL.Produto_ComissaoDAL().saveLastModified(registroParaSalvar);
        }

        protected override List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate)
        {
            // Keeps update entries whose TableLocal matches TabelaCydaro's description exactly.
            return listTableUpdate.Where(i => i.TableLocal.Equals(TabelaCydaro.toStringDescription())).ToList();
        }

        protected override List<GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTable)
        {
            return ProdutoComissaoSyncBLL.getListValuesUpdateTable(updateTable, take: GalnoViaBLL.Take, skip: GalnoViaBLL.Skip);
        }
    }
}

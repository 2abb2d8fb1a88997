/*
 * Applies tax data returned for a group of products to each matching local product, in two
 * variants: one for the older group response and one for the V30 response, which builds per-UF
 * input models. Both variants loop over the product codes of a group, running each product in its
 * own DbHelper transaction. Each resolves the product through the subclass lookup, logs codes it
 * cannot resolve, compares tax class, NCM, CEST, ANP code and PIS/COFINS nri, saves only when one
 * differs, then calls the overridable hook. The static lists produtos and Ufs are shared by every
 * instance and must be filled before either method runs.
 */
using ApiImendes.Responses.Tributos;
using DALCore.Databases;
using Entity;
using static Entity.Login;
using Entity.Models.Input.ImendesInputModels;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ApiImendes.Responses;
using BLL.Imendes;

namespace BLL.AnalisaTributacaoMethodTemplate
{
    /// <summary>
    /// Subclasses supply the product lookup and the error log, and may override
    /// setProdutoImendesDataRetorno.
    /// </summary>
    public abstract class AnalisaTributacaoTemplate
    {
        /// <summary>
        /// Static, so it is shared across all subclasses and calls; it is the list passed to
        /// getProdutoInGrupoResponse for every product code.
        /// </summary>
        public static List<Produto> produtos = new List<Produto>();

        /// <summary>
        /// UFs for which tax classes are looked up or modelled; in the V30 flow, each entry yields
        /// up to two input models in getModels.
        /// </summary>
        public static List<String> Ufs = new List<String>();

        /// <summary>
        /// Returning null makes the caller log the code through insertLogErroProduto and skip the
        /// product, while still committing the transaction.
        /// </summary>
        protected abstract Produto getProdutoInGrupoResponse(List<Produto> produtos, String codProduto);

        protected abstract void insertLogErroProduto(String codProduto);
        /// <summary>
        /// Resolves one tax class for the whole group, then updates each product in turn. When the
        /// class has to be created, it is kept in classeImposto, so later products in the group
        /// reuse it rather than creating another. After the loop, the CFOP codes of the class's
        /// active operations are passed on to be saved.
        /// </summary>
        protected void evalGroupReponseTransaction(GrupoResponse grupoResponse, Operacao operacaoCompra, Operacao operacaoVenda, bool convertCstPisCofinsImendes = false)
        {
            // An empty product list or a response with no rules ends the call before any
            // transaction or class lookup.
            if (!grupoResponse.produto.isNotEmpty() || !grupoResponse.regra.Any()) return;

            var classeImposto = ClasseImpostoBLL.findByImendes(grupoResponse, operacaoCompra, operacaoVenda, Ufs, convertCstPisCofinsImendes);
            // Only the rule for the UF of get.Filial drives the CEST; other UFs' rules affect only
            // the class lookup above.
            var regraNcm = grupoResponse.regra.Where(i => i.uf.Equals(get.Filial.UF)).FirstOrDefault();

            // With no rule for that UF, no product is touched and the CFOP step at the end is
            // skipped as well.
            if (regraNcm == null)
                return;

            // The CEST from the UF rule takes precedence; the group-level CEST is only used when
            // the rule has none.
            var codCEST = regraNcm?.cest?.filterChar();

            if (codCEST.isEmpty())
                codCEST = grupoResponse?.cest?.filterChar();

            // When both CEST sources are null, the lookup runs with an empty code.
            var cest = CestBLL.getByCodigo(codCEST ?? string.Empty).Ide;

            // Each product commits separately, so a failure rolls back only the current product
            // and rethrows. Products already committed stay saved, the remaining products are not
            // processed, and the CFOP step is skipped.
            foreach (var codProduto in grupoResponse.produto)
            {
                try
                {
                    DbHelper.instance.BeginTransaction();

                    var produto = getProdutoInGrupoResponse(produtos, codProduto);

                    if (produto == null)
                    {
                        insertLogErroProduto(codProduto);
                    }
                    else
                    {
                        if ((classeImposto == null || classeImposto.Ide.isEmpty()) && grupoResponse.regra.Any())
                            classeImposto = BLL.Imendes.ImendesBLL.createClasseImposto(grupoResponse, operacaoCompra, operacaoVenda, produto.ClasseImposto, convertCstPisCofinsImendes);

                        // Saving is skipped when nothing differs. NCM is compared only when the
                        // response has one, so an empty NCM in the response never counts as a
                        // change.
                        if (produto.ClasseImposto__Ide.isNotEquals(classeImposto.Ide)
                            || (grupoResponse.ncm.filterChar().isNotEmpty()
                                && !produto.NCM.filterChar().Equals(grupoResponse.ncm.filterChar()))
                            || produto.CEST__Codigo.filterChar().isNotEquals(codCEST)
                            || produto.CProdANP.filterChar().isNotEquals(grupoResponse.codANP.filterChar())
                            || produto.NatRecPisCofins.isNotEquals(grupoResponse.piscofins.nri))
                        {
                            produto.ClasseImposto__Ide = classeImposto.Ide;

                            if (grupoResponse.ncm.filterChar().isNotEmpty())
                                produto.NCM = grupoResponse.ncm.filterChar();

                            // The CEST is assigned only when the group-level CEST is non-empty,
                            // even though the comparison above uses codCEST, which may come from
                            // the UF rule.
                            if (grupoResponse.cest.filterChar().isNotEmpty())
                            {
                                // The NCM is assigned before this point, so a new CEST is created
                                // with the product's updated NCM. The new Ide is kept in cest for
                                // the following products.
                                if (cest.isEmpty())
                                    cest = BLL.Imendes.ImendesBLL.createCEST(codCEST, produto.NCM);

                                produto.CEST = cest;
                            }

                            if (grupoResponse.codANP.filterChar().isNotEmpty())
                            {
                                produto.CProdANP = grupoResponse.codANP.filterChar();
                                // Having an ANP code is what marks the product as fuel.
                                produto.Produto_Especifico = Produto.PRODUTO_ESPECIFICO.COMBUSTIVEL.toInt();
                            }

                            if (grupoResponse.piscofins.nri.isNotEmpty())
                                produto.NatRecPisCofins = grupoResponse.piscofins.nri;

                            ProdutoBLL.saveLight(produto);
                        }
                        // Runs even when nothing changed, inside the same transaction as the save.
                        setProdutoImendesDataRetorno(produto);
                    }
                    DbHelper.instance.Commit();
                }
                catch
                {
                    DbHelper.instance.Rollback();
                    throw;
                }
            }

            // One Cfop per distinct code; its name is just the code as text.
            List<Cfop> cfopsEntidadeClasseImposto = classeImposto.OperacoesOnlyAtivos().distinctBy(i => i.Cfop__Codigo).Select(i => new Cfop() { Codigo = i.Cfop__Codigo, Nome = i.Cfop__Codigo.toString() }).ToList();

            CfopBLL.saveCfopNaoCadastrados(cfopsEntidadeClasseImposto);
        }

        /// <summary>
        /// V30 variant: the tax class is chosen per product from input models built across all UFs.
        /// Products that share a current class and produce identical models share one class, found
        /// or created once.
        /// </summary>
        protected void evalGroupReponse30WithInputModelTransaction(
            GrupoResponseV30 grupoResponse,
            TributosResponseV30 responseCompra,
            Operacao operacaoCompra,
            Operacao operacaoVenda)
        {
            if (!grupoResponse.listProdutos().isNotEmpty() || !grupoResponse.regras.Any())
                return;

            ClasseImposto classeImposto = new ClasseImposto();
            // Maps a model signature to the class Ide found or created for it, for the duration of
            // this call.
            Dictionary<string, Guid> classesImpostoGeradasPorAssinatura = new Dictionary<string, Guid>();
            // Null is stored for products with no matching purchase group, so the search is not
            // repeated for a code that appears again.
            Dictionary<string, GrupoResponseV30> gruposCompraPorProduto = new Dictionary<string, GrupoResponseV30>();

            foreach (var codProduto in grupoResponse.listProdutos())
            {
                try
                {
                    DbHelper.instance.BeginTransaction();

                    Produto produto = getProdutoInGrupoResponse(produtos, codProduto);

                    if (produto == null)
                    {
                        insertLogErroProduto(codProduto);
                    }
                    else
                    {
                        string codCEST = grupoResponse?.cest?.filterChar();
                        if (codCEST.isEmpty())
                            codCEST = grupoResponse?.cest?.filterChar();

                        // The CEST is looked up inside the loop, once per product.
                        Guid cest = CestBLL.getByCodigo(codCEST ?? string.Empty).Ide;

                        GrupoResponseV30 grupoCompraProduto = null;
                        if (operacaoCompra.Ide.isNotEmpty() && responseCompra?.grupos.isNotEmpty() == true)
                        {
                            if (!gruposCompraPorProduto.TryGetValue(codProduto, out grupoCompraProduto))
                            {
                                // The first purchase group whose internal codes or EANs contain
                                // the product code wins.
                                grupoCompraProduto = responseCompra.grupos.FirstOrDefault(i =>
                                    (i.prodCodInterno?.Contains(codProduto) ?? false)
                                    || (i.prodEan?.Contains(codProduto) ?? false));

                                gruposCompraPorProduto.Add(codProduto, grupoCompraProduto);
                            }
                        }

                        // Empty when neither operation has an Ide, or when only the purchase one
                        // does and no purchase group matched.
                        List<ClasseImpostoOperacaoImendesInputModel> models = getModels(Ufs, operacaoVenda, grupoResponse, operacaoCompra, grupoCompraProduto);

                        Guid classeImpostoGerada = Guid.Empty;
                        string assinaturaModelos = string.Empty;
                        if (models.Any())
                        {
                            // The signature starts with the product's current class Ide, so
                            // products with different current classes never share a generated
                            // class.
                            assinaturaModelos = getAssinaturaModelosImendes30(models, produto.ClasseImposto__Ide);
                            if (!classesImpostoGeradasPorAssinatura.TryGetValue(assinaturaModelos, out classeImpostoGerada))
                            {
                                // The found Ide is cached even when empty, so the next product
                                // with the same signature skips this lookup too.
                                classeImpostoGerada = ClasseImpostoBLL.findByImendes30Uf(models, produto.ClasseImposto__Ide).Ide;
                                classesImpostoGeradasPorAssinatura.Add(assinaturaModelos, classeImpostoGerada);
                            }
                        }

                        // No models means the product keeps its own class, so the class comparison
                        // below cannot trigger a save.
                        if (models.isEmpty())
                            classeImposto = produto.ClasseImposto;
                        else if (classeImpostoGerada.isEmpty())
                        {
                            // The product's class is cloned and adapted from the models. A
                            // non-empty result replaces the empty cache entry. For example, if two
                            // products share class A and identical models, the first creates class
                            // X and stores signature to X, and the second takes X from the cache.
                            classeImposto = BLL.Imendes.ImendesBLL.createClasseImposto30(produto.ClasseImposto, models, clone: true);

                            if (classeImposto.Ide.isNotEmpty())
                                classesImpostoGeradasPorAssinatura[assinaturaModelos] = classeImposto.Ide;
                        }
                        else
                            classeImposto = new ClasseImposto { Ide = classeImpostoGerada };

                        if (produto.ClasseImposto__Ide.isNotEquals(classeImposto.Ide)
                            || (grupoResponse.ncm.filterChar().isNotEmpty()
                                && !produto.NCM.filterChar().Equals(grupoResponse.ncm.filterChar()))
                            || produto.CEST__Codigo.filterChar().isNotEquals(codCEST)
                            || produto.CProdANP.filterChar().isNotEquals(grupoResponse.codANP.filterChar())
                            || produto.NatRecPisCofins.isNotEquals(grupoResponse.piscofins.nri))
                        {
                            produto.ClasseImposto__Ide = classeImposto.Ide;

                            if (grupoResponse.ncm.filterChar().isNotEmpty())
                                produto.NCM = grupoResponse.ncm.filterChar();

                            if (grupoResponse.cest.filterChar().isNotEmpty())
                            {
                                if (cest.isEmpty())
                                    cest = BLL.Imendes.ImendesBLL.createCEST(codCEST, produto.NCM);

                                produto.CEST = cest;
                            }

                            if (grupoResponse.codANP.filterChar().isNotEmpty())
                            {
                                produto.CProdANP = grupoResponse.codANP.filterChar();
                                produto.Produto_Especifico = Produto.PRODUTO_ESPECIFICO.COMBUSTIVEL.toInt();
                            }

                            if (grupoResponse.piscofins.nri.isNotEmpty())
                                produto.NatRecPisCofins = grupoResponse.piscofins.nri;

                            ProdutoBLL.saveLight(produto);
                        }
                        setProdutoImendesDataRetorno(produto);
                    }
                    DbHelper.instance.Commit();
                }
                catch
                {
                    DbHelper.instance.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Models are sorted by UF, operation code and CFOP code, so the order of the UF list does
        /// not change the key. OrderBy is stable, so ties keep their generation order.
        /// </summary>
        private static string getAssinaturaModelosImendes30(
            List<ClasseImpostoOperacaoImendesInputModel> inputModels,
            Guid classeImpostoProduto)
        {
            string assinaturaModelos = string.Join(
                "|",
                inputModels
                    .OrderBy(i => i.Uf)
                    .ThenBy(i => i.Operacao__Codigo)
                    .ThenBy(i => i.Cfop__Codigo)
                    .Select(i => getAssinaturaModeloImendes30(i)));

            return string.Join("|", classeImpostoProduto, assinaturaModelos);
        }

        /// <summary>
        /// Every field that affects the generated class takes part, so two models give the same key
        /// only when all these values match.
        /// </summary>
        private static string getAssinaturaModeloImendes30(ClasseImpostoOperacaoImendesInputModel model)
        {
            return string.Join(
                "|",
                getValorAssinaturaImendes30(model.Uf),
                getValorAssinaturaImendes30(model.Operacao__Codigo),
                getValorAssinaturaImendes30(model.IpiCst),
                getValorAssinaturaImendes30(model.PisCofinsTipo),
                getValorAssinaturaImendes30(model.Cfop__Codigo),
                getValorAssinaturaImendes30(model.IpiPerc),
                getValorAssinaturaImendes30(model.CodEnq),
                getValorAssinaturaImendes30(model.PisPerc),
                getValorAssinaturaImendes30(model.CofinsPerc),
                getValorAssinaturaImendes30(model.IcmsPerc),
                getValorAssinaturaImendes30(model.IcmsPercRedBc),
                getValorAssinaturaImendes30(model.IcmsBcstMva),
                getValorAssinaturaImendes30(model.IcmsPercSt),
                getValorAssinaturaImendes30(model.IcmsPercRedBcSt),
                getValorAssinaturaImendes30(model.IcmsEfetivoPerc),
                getValorAssinaturaImendes30(model.IcmsEfetivoRedBc),
                getValorAssinaturaImendes30(model.IcmsPercDiferido),
                getValorAssinaturaImendes30(model.IcmsCst),
                getValorAssinaturaImendes30(model.FcpPerc),
                getValorAssinaturaImendes30(model.IcmsPercDeson),
                getValorAssinaturaImendes30(model.MotivoDesonerado),
                getValorAssinaturaImendes30(model.DiminuirIcmsDesonerado),
                getValorAssinaturaImendes30(model.PIcmsDeson),
                getValorAssinaturaImendes30(model.CodigoBenefUf),
                getValorAssinaturaImendes30(model.cClassTribIbsCbs),
                getValorAssinaturaImendes30(model.CstIbsCbs),
                getValorAssinaturaImendes30(model.pCbs),
                getValorAssinaturaImendes30(model.pRedAliqCbs),
                getValorAssinaturaImendes30(model.pIbsUf),
                getValorAssinaturaImendes30(model.pIbsMun),
                getValorAssinaturaImendes30(model.pRedAliqIbsUf),
                getValorAssinaturaImendes30(model.pRedAliqIbsMun),
                getValorAssinaturaImendes30(model.TipoBC),
                getValorAssinaturaImendes30(model.TipoBcSt));
        }

        /// <summary>
        /// The invariant culture makes 12.5 render as "12.5" whatever the thread culture. Escaping
        /// backslash first and then pipe turns "a|b" into "a\|b", so a value cannot imitate a
        /// separator. Null and an empty string give the same piece.
        /// </summary>
        private static string getValorAssinaturaImendes30(object valor)
        {
            return (Convert.ToString(valor, CultureInfo.InvariantCulture) ?? string.Empty)
                .Replace("\\", "\\\\")
                .Replace("|", "\\|");
        }

        private List<ClasseImpostoOperacaoImendesInputModel> getModels(List<string> ufs, Operacao operacaoVenda, GrupoResponseV30 grupoResponse, Operacao operacaoCompra, GrupoResponseV30 grupoCompraProduto)
        {
            List<ClasseImpostoOperacaoImendesInputModel> models = new List<ClasseImpostoOperacaoImendesInputModel>();
            CaracTribResponseV30 caracTribNaPauta = null;

            // For each UF, the sale model uses the main group's per-UF characteristics and the
            // purchase model uses those of the matched purchase group.
            foreach (var uf in ufs)
            {
                // The sale model takes the exit CSTs (isVenda), the purchase model below the entry
                // ones.
                if (operacaoVenda.Ide.isNotEmpty())
                    models.Add(ClasseImpostoBLL.fromGrupoAndRegra(uf, grupoResponse, grupoResponse.getCaracTribByUf(uf), operacaoVenda, isVenda: true));

                if (operacaoCompra.Ide.isNotEmpty() && grupoCompraProduto != null)
                {
                    caracTribNaPauta = grupoCompraProduto.getCaracTribByUf(uf);
                    models.Add(ClasseImpostoBLL.fromGrupoAndRegra(uf, grupoCompraProduto, caracTribNaPauta, operacaoCompra, isVenda: false));
                }
            }

            return models;
        }

        /// <summary>
        /// Does nothing by default. It is called inside the product's transaction after any save,
        /// whether or not a field changed.
        /// </summary>
        protected virtual void setProdutoImendesDataRetorno(Produto produto)
        {

        }
    }
}

/*
 * Clones products, builds products from imported XML movement lines, and lists inventory
 * quantities for SPED and Sintegra output. Cloning reads the original with its photos, prices,
 * suppliers, additionals, composition and grades, gives every record a new Ide pointing at the new
 * product, and saves the product before the records that reference it. Both XML entry points go
 * through fillProdutoFromXml, which copies classification from the movement's Cli_For and derives
 * sale prices from the cost taken from the line. The inventory list runs one joined query, then
 * fills stock quantities from RelModeloP7BLL.list reports.
 */
using BLL.Reports;
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Collections;
using Entity.Configs;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using static Entity.Parameters.Reports.Estoque.RelModeloP7Parameter;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Swaps a display field for its sort column when it is one of six known members, e.g.
        /// "&lt;type name&gt;.Codigo" becomes "&lt;type name&gt;.Codigo_Ordenacao" and the getObs
        /// member maps to Obs. Any other field, or one without the type-name prefix, comes back
        /// unchanged.
        /// </summary>
        public static string getCustomOrderByNameOnlyField(string field)
        {
            // Used only for its type name and for naming members through Tool.GETNAME; no data is
            // read from it.
            Produto p = new Produto();

            // A null field throws here, since StartsWith is called on it.
            if (field.StartsWith(p.getObjectTypeName()))
            {
                if (field.Equals(p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo)))
                    return p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_Ordenacao);
                else if (field.Equals(p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_Fabricante1)))
                    return p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_Fabricante1_Ordenacao);
                else if (field.Equals(p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_Fabricante2)))
                    return p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_Fabricante2_Ordenacao);
                else if (field.Equals(p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_EAN)))
                    return p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Codigo_EAN_Ordenacao);
                else if (field.Equals(p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.getCodigo_PadraoFilial)))
                    return p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.getCodigo_PadraoFilialOrdenado);
                else if (field.Equals(p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.getObs)))
                    return p.getObjectTypeName() + "." + Tool.GETNAME((string i) => p.Obs);
                else
                    return field;
            }
            else
                return field;
        }

        /// <summary>
        /// The codes passed in replace the original's codes. produtoConfig supplies only the EAN
        /// validation and blocking flags for the save.
        /// </summary>
        public static void cloneProdutoTransaction(Guid ideProdutoOriginal, string novoCodigo, string novoCodigo_Fabricante1, string novoCodigo_Fabricante2, string novoCodigo_EAN, bool clonarComposicao, ProdutoConfig produtoConfig)
        {
            Produto prod = getWithFoto(ideProdutoOriginal);
            fillForEdit(prod);
            prod.Adicionais = AdicionalBLL.listJoinByProdutoCodigo(prod.Ide, Adicional.MODELO_ADICIONAL.Produto);
            prod.ProdutosComposicao = ProdutoComposicaoBLL.getLightByProduto(prod);
            // Adicionais, composition and grades are loaded while prod.Ide still holds the
            // original's id, because the next line replaces it.
            List<ProdutoGrade> grades = ProdutoGradeBLL.list(prod.Ide);
            // From here on prod.Ide is the clone's id, and every child record below is relinked to
            // it.
            prod.Ide = Guid.NewGuid();
            prod.Codigo = novoCodigo;
            prod.Codigo_Fabricante1 = novoCodigo_Fabricante1;
            prod.Codigo_Fabricante2 = novoCodigo_Fabricante2;
            prod.Codigo_EAN = novoCodigo_EAN;
            // The Mercos, NuvemShop, TelriBex and iFood ids are cleared, NuvemShop sync is
            // switched off and iFood sync is set to Bloqueado, so the copy carries no integration
            // ids.
            prod.IdMercos = 0;
            prod.IdNuvemShop = prod.IdVariantNuvemShop = 0;
            prod.IdTelriBex = string.Empty;
            prod.SincronizarNuvemShop = false;
            prod.IdIfood = Guid.Empty;
            prod.SincronizarIfood = Produto.SINCRONIZAR_IFOOD.Bloqueado.toInt();
            prod.Data_Cadastro = DateTime.Now;
            // Additional codes are not copied; the clone starts with an empty list.
            prod.CodigoAdicional = new List<ProdutoCodigoAdicional>();
            // A fresh photo-group id is made only when there are photos; otherwise it is
            // Guid.Empty.
            prod.Foto__RelacionadoIde = prod.Fotos.Any() ? Guid.NewGuid() : Guid.Empty;
            // ProdutoImendes is rebuilt for the clone only when the original has one.
            if (prod.ProdutoImendes.Ide.isNotEmpty())
                prod.ProdutoImendes = ProdutoImendes.createNewObjectForClone(prod);
            foreach (Foto foto in prod.Fotos)
            {
                foto.Ide = Guid.NewGuid();
                foto.RelacionadoIde = prod.Foto__RelacionadoIde;
                foto.Tabela__Ide = prod.Ide;
                // FotoAtualizada marks every copied photo so the save writes it for the new
                // product.
                foto.FotoAtualizada = true;
            }
            foreach (ProdutoPreco item in prod.Precos)
            {
                item.Ide = Guid.NewGuid();
                item.Produto__Codigo = prod.Codigo;
                item.Produto__Ide = prod.Ide;
                item.IdMercos = 0;
                // Encarte dates go back to Tool.getDefaultDateTime() and the encarte price to 0,
                // so no price row inherits the original's encarte.
                item.EncarteInicio = item.EncarteFim = Tool.getDefaultDateTime();
                item.PrecoEncarte = 0;
            }
            foreach (Produto_Comissao item in prod.Comissoes)
            {
                item.Ide = Guid.NewGuid();
                item.Produto__Codigo = prod.Codigo;
                item.Produto__Ide = prod.Ide;
            }
            foreach (Produto_Fornecedores item in prod.Fornecedores)
            {
                item.Ide = Guid.NewGuid();
                item.Produto__Codigo = prod.Codigo;
                item.Produto__Ide = prod.Ide;
                // Supplier links are kept but lose the supplier's own product code.
                item.Codigo_Fornecedor = string.Empty;
            }
            foreach (ProdutoPromocao item in prod.Promocao)
            {
                item.Ide = Guid.NewGuid();
                item.Produto__Codigo = prod.Codigo;
                item.Produto__Ide = prod.Ide;
            }
            foreach (ProdutoValidade item in prod.ProdutoValidade)
            {
                item.Ide = Guid.NewGuid();
                item.Produto__Codigo = prod.Codigo;
                item.Produto__Ide = prod.Ide;
            }
            // Nutritional info is saved under a new id before the product, so the product is
            // stored pointing at the copy.
            if (prod.InformacaoNutricional__Ide.isNotEmpty())
            {
                prod.InformacaoNutricional__Ide = Guid.NewGuid();
                saveInformacaoNutricional(prod);
            }
            // A service is cloned as a product with stock control on.
            if (prod.Tipo.Equals(Produto.TIPO.Servico.toStringDescription()))
            {
                prod.Tipo = Produto.TIPO.Produto.toStringDescription();
                prod.Controlar_Estoque = true;
            }
            // Clona o produto não sua grade principal
            prod.TipoVariacao1__Ide = Guid.Empty;
            prod.TipoVariacao2__Ide = Guid.Empty;
            prod.TipoVariacao3__Ide = Guid.Empty;
            // Saving the product comes before the additionals, composition and grades, which all
            // reference the new Ide and code.
            saveTransaction(prod, false, produtoConfig.ValidarEan, produtoConfig.BloquearEan, false);
            foreach (Adicional item in prod.Adicionais)
            {
                item.Ide = Guid.NewGuid();
                item.Produto = prod;
                AdicionalBLL.save(item, Tela.ProdutoClonar);
            }
            // Composition is copied only when asked for and when the original has one. Each insumo
            // is relinked to the new composition id before the save.
            if (clonarComposicao && prod.ProdutosComposicao.Ide.isNotEmpty())
            {
                ProdutoComposicao c = prod.ProdutosComposicao;
                c.Ide = Guid.NewGuid();
                c.Produto__Codigo = prod.Codigo;
                c.Produto__Ide = prod.Ide;
                foreach (ProdutoInsumo p in prod.ProdutosComposicao.Insumos)
                {
                    p.Ide = Guid.NewGuid();
                    p.ProdutoComposicao__Ide = c.Ide;
                }
                ProdutoComposicaoBLL.saveTransaction(c);
            }
            foreach (var g in grades)
            {
                g.Ide = Guid.NewGuid();
                g.Produto__Codigo = prod.Codigo;
                g.Produto__Ide = prod.Ide;
                // genCodigo runs after Produto__Codigo holds the new code. The grade EAN is then
                // cleared, and each grade is saved with its stock initialized.
                g.genCodigo();
                g.CodigoEan = string.Empty;
                ProdutoGradeBLL.saveComInicializacaoEstoqueTransaction(prod, g);

            }
        }

        /// <summary>
        /// Builds an unsaved Produto from one XML line. The line's ProdutoXML is deep-cloned, so
        /// edits here leave the movement untouched.
        /// </summary>
        private static Produto fillProdutoFromXml(Movimento mov, Movimento_Produto movProd, List<Cst> listCst, bool concatenarInfoComplementar, bool ignoraDescontoCustoProduto, bool adicionarDifalAntecipacaoIcmsCusto)
        {
            Cst cst = new Cst();
            // The CST is matched on the line's CST or CSOSN code. A null list or no match leaves
            // an empty Cst, whose ClasseImposto Ide is passed to getLight.
            if (listCst != null)
                cst = listCst.FirstOrDefault(i => i.Codigo.Equals(movProd.getCstOrCsosn)) ?? new Cst();
            Produto produto = Converter.deepClone(movProd.ProdutoXML);
            produto.Nome = produto.Nome.Replace("\r\n", string.Empty);
            if (concatenarInfoComplementar && movProd.Complemento.isNotEmpty())
                produto.Nome = movProd.getProdutoXmlNomeWithComplemento;
            // Any EAN containing "GTIN" in any letter case is treated as no EAN and cleared.
            if (produto.Codigo_EAN.ToUpper().Contains("GTIN"))
                produto.Codigo_EAN = string.Empty;
            produto.CESTobj = CestBLL.get(produto.CEST_XML, false);
            produto.Unidade = Movimento_ProdutoBLL.ajusteUnidade_ImportXML(produto.Unidade_XML);
            // Classification, brand, print area and scale indicator all come from the movement's
            // Cli_For, not from the XML.
            produto.objClasse = mov.Cli_For.ClasseObj;
            produto.objSubclasse = mov.Cli_For.SubclasseObj;
            produto.objGrupo = mov.Cli_For.GrupoObj;
            produto.objFamilia = mov.Cli_For.FamiliaObj;
            produto.objMarca = mov.Cli_For.MarcaObj;
            produto.Area_Impressao = mov.Cli_For.Area_ImpressaoObj;
            produto.Classificacao_Mercadologica = mov.Cli_For.Classificacao_MercadologicaObj;
            produto.ClasseImposto = ClasseImpostoBLL.getLight(cst.ClasseImposto.Ide);
            produto.Indicador_Escala = mov.Cli_For.Indicador_Escala;
            produto.Origem_Mercadoria = movProd.Origem_Mercadoria;
            Produto_Fornecedores fornecedor = new Produto_Fornecedores()
            {
                Cli_For = mov.Cli_For,
                Codigo_Fornecedor = movProd.Produto__Codigo_XML,
                NomeProdutoNoFornecedor = movProd.Produto__Nome_XML,
                Caixa_Com = movProd.Qtde_Caixas_Com,
                ProdutoGrade__Ide = movProd.Produto.SelectedGrade.Ide,
                Produto__Codigo_Grade = movProd.Produto.SelectedGrade.Codigo,
                Produto__Tamanho = movProd.Produto.SelectedGrade.Tamanho__Codigo,
                Produto__Cor = movProd.Produto.SelectedGrade.Cor__Codigo
            };
            // The supplier row is added only when no existing row has the same Cli_For and
            // supplier code, so re-importing does not duplicate it.
            if (!produto.Fornecedores.Any(i => i.Cli_For.Ide.Equals(fornecedor.Cli_For__Ide) && i.Codigo_Fornecedor.Equals(fornecedor.Codigo_Fornecedor)))
            {
                fornecedor.Produto__Ide = produto.Ide;
                produto.Fornecedores.Add(fornecedor);
            }

            produto.Precos = ProdutoPrecoBLL.listAllTabelaPreco(produto.Ide);
            // A new product has no price yet: a row for each table the product screen offers.
            addPrecosTabelasPermitidas(produto);
            // Uses the active price row of the login's default cost table, or a new row for that
            // table. Its price is the line's final unit value, with the discount and DIFAL/ICMS
            // anticipation options applied as passed.
            ProdutoPreco precoCusto = produto.PrecosOnlyAtivo.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(Login.get.TabelaPrecoCustoPadrao__Ide)) ?? new ProdutoPreco()
            {
                TabelaPreco = TabelaPrecoBLL.get(Login.get.TabelaPrecoCustoPadrao__Ide)
            };
            precoCusto.Preco = movProd.getValor_Unit_Final(ignoraDescontoCustoProduto, adicionarDifalAntecipacaoIcmsCusto);
            precoCusto.DataAlteracao = DateTime.Now;
            precoCusto.PrecoAlterado = true;
            // The cost row is appended only when it was newly created; an existing row was already
            // edited in place.
            if (!produto.PrecosOnlyAtivo.Any(i => i.TabelaPreco.Ide.Equals(precoCusto.TabelaPreco.Ide)))
                produto.Precos.Add(precoCusto);

            // Only active tables that are neither cost nor calculated are priced here. When the
            // supplier has a default for the table, its margin is used and the price is rounded
            // from cost; otherwise the table's MargemPadrao is used and the price is
            // PrecoSugeridoFinal.
            foreach (ProdutoPreco pp in produto.PrecosOnlyAtivo.Where(i => !i.TabelaPreco.Custo && i.TabelaPreco.isNotTabelaCalculada()))
            {
                CliForTabelaPrecoPadrao cft = mov.Cli_For.TabelaPrecoPadrao.FirstOrDefault(i => i.TabelaPreco.Ide.Equals(pp.TabelaPreco.Ide)) ?? new CliForTabelaPrecoPadrao();
                pp.Margem = cft.Ide.isNotEmpty() ? cft.Margem : pp.TabelaPreco.MargemPadrao;
                pp.CustoReposicao = precoCusto.Preco;
                pp.Preco = cft.Ide.isNotEmpty() ? ProdutoPrecoBLL.calculaArredondamentoProdutoPreco(precoCusto, cft, fornecedor.Cli_For) :  pp.PrecoSugeridoFinal;
                pp.DataAlteracao = DateTime.Now;
                pp.PrecoAlterado = true;
            }
            //Ajuste das tabelas calculadas
            ProdutoPrecoBLL.recalculeTabelaCalculadaForProduto(produto.PrecosOnlyAtivo, produto);
            return produto;
        }

        /// <summary>
        /// linha picks the movement line. A number with no line makes movProd null and throws, and
        /// a line that already has a product code raises ExceptionFP.
        /// </summary>
        public static Produto searchProdutoCreateInXml(Movimento obj, int linha,
            List<Cst> listCst = null, bool concatenarInfoComplementar = false, bool ignoraDescontoCusto = false,
            bool adicionarDifalAntecipacaoIcmsCusto = false)
        {
            try
            {
                Movimento_Produto movProd = obj.Produtos.Find(e => e.Linha == linha);
                if (movProd.Produto.Codigo.isNotEmpty())
                    throw new ExceptionFP("Produto selecionado já foi cadastrado");
                return fillProdutoFromXml(obj, movProd, listCst, concatenarInfoComplementar, ignoraDescontoCusto,
                    adicionarDifalAntecipacaoIcmsCusto);
            }
            catch
            {
                throw;
            }
        }

        public static Movimento cadastraTodosOsProdutoTransaction(Movimento mov, List<Cst> listCst, List<CliForTabelaPrecoPadrao> listCliForTabelaPrecoPadrao,
            bool concatenarInfoComplementar, bool ignoraDescontoCusto, bool adicionarDifalAntecipacaoIcmsCusto)
        {
            try
            {
                int contador = 0;
                // The CST list is validated before any product is saved.
                validCadastrarTodos(listCst);
                // Only entry/exit lines without a product are taken, one per XML product code. Two
                // lines with the same supplier code create one product.
                var prodCadastrar = mov.ProdutosOnlyEntradaSaida.Where(i => i.Produto.Codigo.isEmpty()).distinctBy(i => i.Produto__Codigo_XML).ToList();
                foreach (var item in prodCadastrar)
                {
                    contador++;
                    Produto prod = fillProdutoFromXml(mov, item, listCst, concatenarInfoComplementar, ignoraDescontoCusto, adicionarDifalAntecipacaoIcmsCusto);
                    // Each product takes the next code at save time, so codes follow the order of
                    // prodCadastrar.
                    prod.Codigo = nextCodigo().ToString();
                    // Splash text such as "Cadastrando produto 2 de 5: Código ..." reports
                    // progress.
                    DevExpress.Xpf.Core.DXSplashScreen.SetState(string.Format("Cadastrando produto {0} de {1}: Código {2}...", contador, prodCadastrar.Count, prod.Codigo));
                    saveTransaction(prod, false, false, false, false);

                    Movimento_Produto movProd = mov.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Linha.Equals(item.Linha)) ?? new Movimento_Produto();
                    movProd.Produto = prod;
                    // Boxes-per-unit come from the new product's supplier row for the movement's
                    // Cli_For. With no row, the null from FirstOrDefault becomes 1.
                    movProd.getQtde_Caixas_Com = (decimal)movProd.Produto.Fornecedores.Where(i => i.Cli_For__Ide.Equals(mov.Cli_For.Ide)).Select(i => (int?)i.Caixa_Com)
                        .FirstOrDefault().GetValueOrDefault(1);
                }
                return mov;
            }
            catch
            {
                throw;
            }
        }

        public static List<ProdutoSpedViewModel> listInventarioForSpedAndSintegra(Guid ideTabelaPreco, Filial filial, DateTime dataEstoque, DateTime dataFinalSped, bool gerarBlocoK = false)
        {
            List<RelModeloP7> estoqueAtualBlocoK = new List<RelModeloP7>();
            ProdutoDAL db = new ProdutoDAL();
            db.tbl.Estoque_AtualDR = new Estoque_AtualDR();
            db.select = db.tbl.selectCompleteForSped();
            db.join = db.tbl.joinCompleteForSped();
            db.where = $@"({SqlFilter.equal(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)} AND
                          {SqlFilter.equal(() => db.tbl.Estoque_AtualDR.Filial)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.Estoque_AtualDR.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.ProdutoPrecoDR.Status)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, ideTabelaPreco),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Filial), System.Data.SqlDbType.Int, filial.Codigo),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.todos.toInt()),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Estoque_AtualDR.Status), System.Data.SqlDbType.Int, Registro.Status.todos.toInt()),
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.Status), System.Data.SqlDbType.Int, Registro.Status.todos.toInt())
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo);
            List<ProdutoSpedViewModel> list = db.listJoinOrderBy(db.tbl.buildIndexJoinForSped, db.tbl.fillForJoinSped);
            TabelaPreco tp = TabelaPrecoBLL.get(ideTabelaPreco);
            // Stock quantities come from the P7 report at dataEstoque.
            RelModeloP7Parameter p = new RelModeloP7Parameter(filial, dataEstoque, tp, new List<ClasseImposto>(), true, true, ORDEM.Codigo.toInt(), false);
            List<RelModeloP7> estoqueAtual = RelModeloP7BLL.list(p);
            // A second report at dataFinalSped runs only for bloco K and only when the two dates
            // differ. Otherwise EstoqueAtualBlocoK simply repeats EstoqueAtual.
            if (gerarBlocoK && !dataEstoque.Equals(dataFinalSped))
            {
                RelModeloP7Parameter pk = new RelModeloP7Parameter(filial, dataFinalSped, tp, new List<ClasseImposto>(), true, true, ORDEM.Codigo.toInt(), false);
                estoqueAtualBlocoK = RelModeloP7BLL.list(pk);
            }
            try
            {
                // Each iteration writes only to its own obj and only reads the two report lists. A
                // product missing from a report gets the Qtde of a new RelModeloP7. Exceptions
                // surface from Parallel.ForEach as an AggregateException, which is rethrown.
                Parallel.ForEach(list, obj =>
                {
                    obj.EstoqueAtual = (estoqueAtual.Where(i => i.Produto.getCodigo.Equals(obj.getCodigo)).FirstOrDefault() ?? new RelModeloP7()).Qtde;
                    obj.EstoqueAtualBlocoK = (gerarBlocoK && !dataEstoque.Equals(dataFinalSped)) ? (estoqueAtualBlocoK.Where(i => i.Produto.getCodigo.Equals(obj.getCodigo)).FirstOrDefault() ?? new RelModeloP7()).Qtde : obj.EstoqueAtual;
                });
            }
            catch
            {
                throw;
            }
            return list;
        }


    }
}

/*
 * Reads product rows from a SqlDataReader into Entity.Produto and several view models, and builds
 * the SQL column lists and JOIN clauses those reads expect. Each read path is a pair of methods. A
 * buildIndex method looks up column ordinals and stores them in this instance's int fields; the
 * field named after a column holds that column's position. The matching fill method then reads the
 * current row at those positions, so the index step must run first on the same reader. Nested
 * record readers for classification, unit, price, stock, grade, CEST, photo, promotion and
 * variation are indexed and filled in the same grouping. Every buildIndex variant writes into the
 * same fields, so an instance holds the layout of only the last query it indexed.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.Input.ElneMexInputModels;
using Entity.Models.View.EstoqueAtualViewModels;
using Entity.Models.View.ProdutoViewModel;
using Entity.Sped.ViewModel;
using Util.Extensions;
using ProdutoNuvemShopViewModel = Entity.Models.View.ProdutoNuvemShopViewModel.ProdutoNuvemShopViewModel;

namespace DAL.DataRecords
{
    /// <summary>
    /// Extends the core product record. The inherited column fields and nested readers used below
    /// (SubclasseDR, GrupoDR, Estoque_AtualDR, ProdutoPrecoDR and others) become ordinal holders
    /// here. The instance is therefore tied to one result-set layout at a time: calling a different
    /// buildIndex method repoints the shared fields.
    /// </summary>
    public class ProdutoDR
        : DALCore.DataRecords.ProdutoCoreDR
    {
        /// <summary>
        /// Ordinal of the current-stock column. The search path resolves it with the product alias,
        /// while the Mercos and NuvemShop paths resolve it from the stock table's Qtde column. The
        /// fill methods read the cell at this position as decimal.
        /// </summary>
        public int EstoqueAtual;
        public int EstoqueUltimaAlteracao;
        /// <summary>
        /// Ordinals for composition stock and the production-order indicator. They are resolved
        /// together under NeedsEstoqueAtualComposicao and read as decimal and bool respectively.
        /// </summary>
        public int EstoqueAtualComposicao;
        public int EstoqueAtualOrdemProducao;
        /// <summary>
        /// Ordinal of the total-stock column. It is set in the search path under NeedsEstoqueTotal
        /// and in the Mercos path, where it points at the same column as EstoqueAtual.
        /// </summary>
        public int EstoqueTotal;
        public int EstoqueAtualLocalizacao;
        public int EstoqueMinimo;
        public int EstoqueIdeal;
        /// <summary>
        /// One price reader per set of price columns in the query. A reader's position in the list
        /// becomes its column suffix, so the first reads columns suffixed "0" and the second "1".
        /// Fill walks the list in the same order, so the list must not change between indexing and
        /// filling.
        /// </summary>
        public List<ProdutoPrecoDR> Produto_PrecoDR = new List<ProdutoPrecoDR>();
        /// <summary>
        /// Sale-unit reader. Unlike most optional joins, it is indexed and filled unconditionally
        /// by the search and price-adjustment paths, so those queries must always include the
        /// unit's columns.
        /// </summary>
        public UnidadeMedidaDR UnidadeVendaDR = new UnidadeMedidaDR();

        /// <summary>
        /// Switches for the search path's optional joins. Each flag gates both the index step and
        /// the fill step of one nested reader or stock column. A flag set true therefore requires
        /// those columns in the SELECT, and it must keep the same value between
        /// buildIndexJoinToSearch and fillJoinToSearch.
        /// </summary>
        public bool NeedsCest = false;
        public bool NeedsEstoqueAtual = false;
        public bool NeedsUnidadeFator = false;
        public bool NeedsUnidadeTributacao = false;
        public bool NeedsEstoqueAtualComposicao = false;
        public bool NeedsPrecos = false;
        public bool NeedsClasseImposto = false;
        public bool NeedsEstoqueTotal = false;
        public bool NeedsImendes = false;

        /// <summary>
        /// Class reader. The search path uses it only under NeedsClasse, but the etiqueta,
        /// classification and Mercos paths index and fill it regardless of that flag.
        /// </summary>
        public ClasseDR ClasseDR = new ClasseDR();
        public bool NeedsClasse = false;

        public bool NeedsSubClasse = false;

        public bool NeedsGrupo = false;

        public bool NeedsFamilia = false;

        public bool NeedsMarca = false;

        /// <summary>
        /// Suffixes passed to the unit readers. Because the factor unit and the tax unit read the
        /// same unit table as the sale unit, these suffixes keep their columns distinct from the
        /// sale unit's. The factor alias is also handed to the SPED join as its custom join field,
        /// so the two must stay identical.
        /// </summary>
        public string ALIAS_UNIDADEFATOR = "UnidadeFator";
        public string ALIAS_UNIDADETRIBUTACAO = "UnidadeTributacao";

        public bool NeedsCodigoAdicional = false;
        public DAL.ProdutoCodigoAdicionalDR CodigoAdicionalDR = new DAL.ProdutoCodigoAdicionalDR();

        public Classificacao_MercadologicaDR Classificacao_MercadologicaDR = new Classificacao_MercadologicaDR();
        public bool NeedsEstoqueAtualLocalizacao = false;
        public bool NeedsProdutoFornecedor = false;

        public bool NeedsFoto = false;
        public FotoDR FotoDR = new FotoDR();

        public MovimentoDR movimentoDR;

        public ProdutoImendesDR ProdutoImendesDR = new ProdutoImendesDR();

        public CestDR CESTDR = new CestDR();

        public ProdutoVariacaoDR ProdutoVariacaoDR = new ProdutoVariacaoDR();

        public ProdutoPromocaoDR ProdutoPromocaoDR = new ProdutoPromocaoDR();

        public ProdutoComposicaoDR ProdutoComposicaoDR = new ProdutoComposicaoDR();

        public List<string> aliasPrecos;

        /// <summary>
        /// Starts as the description text of the default product-code type taken from the
        /// TIPO_CODIGO_PRODUTO enum.
        /// </summary>
        public string tipoCodigoPrioritario = Entity.Produto.TIPO_CODIGO_PRODUTO.CODIGO_PADRAO.toStringDescription();

        public ProdutoGradeDR ProdutoGradeDR = new ProdutoGradeDR();

        /// <summary>
        /// These readers are distinct from Estoque_AtualDR, ProdutoPrecoDR and Unidade_FatorDR.
        /// Indexing the SPED query therefore leaves the ordinals those other readers hold for other
        /// paths untouched.
        /// </summary>
        public Estoque_AtualDR EstoqueAtualSpedDR = new Estoque_AtualDR();
        public ProdutoPrecoDR ProdutoPrecoSpedDR = new ProdutoPrecoDR();
        public UnidadeMedidaDR UnidadeFatorSped = new UnidadeMedidaDR();

        /// <summary>
        /// Category name substituted in fillSyncProdutoElneMex when the class name column reads as
        /// empty.
        /// </summary>
        private const string SemCategoria = "Sem categoria";

        #region join's

        /// <summary>
        /// Resolves ordinals for the base product columns under the optional alias and for the sale
        /// unit. It then resolves each optional join whose flag is set, and finally every price
        /// reader in Produto_PrecoDR. Stock ordinals use the same alias as the product, so stock
        /// columns must be projected under that prefix. Call this before fillJoinToSearch, with the
        /// same flags and the same price list.
        /// </summary>
        public void buildIndexJoinToSearch(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            UnidadeVendaDR.buildIndex(dr);

            if (NeedsClasse) ClasseDR.buildIndex(dr);
            if (NeedsSubClasse) SubclasseDR.buildIndex(dr);
            if (NeedsGrupo) GrupoDR.buildIndex(dr);
            if (NeedsFamilia) FamiliaDR.buildIndex(dr);
            if (NeedsMarca) MarcaDR.buildIndex(dr);
            if (NeedsCest) CESTDR.buildIndex(dr);

            // Tax and factor units each get their own alias. Without these aliases, both readers
            // would resolve to the sale unit's columns.
            if (NeedsUnidadeTributacao) UnidadeTributavelDR.buildIndex(dr, ALIAS_UNIDADETRIBUTACAO);
            if (NeedsUnidadeFator) Unidade_FatorDR.buildIndex(dr, ALIAS_UNIDADEFATOR);

            // Current, minimum and ideal stock share one flag, so a query that sets
            // NeedsEstoqueAtual must supply all three columns.
            if (NeedsEstoqueAtual)
            {
                EstoqueAtual = SqlFunction.getIndex(() => EstoqueAtual, dr, alias);
                EstoqueMinimo = SqlFunction.getIndex(() => EstoqueMinimo, dr, alias);
                EstoqueIdeal = SqlFunction.getIndex(() => EstoqueIdeal, dr, alias);
            }

            if (NeedsEstoqueAtualLocalizacao) EstoqueAtualLocalizacao = SqlFunction.getIndex(() => EstoqueAtualLocalizacao, dr, alias);

            if (NeedsEstoqueAtualComposicao)
            {
                EstoqueAtualComposicao = SqlFunction.getIndex(() => EstoqueAtualComposicao, dr, alias);
                EstoqueAtualOrdemProducao = SqlFunction.getIndex(() => EstoqueAtualOrdemProducao, dr, alias);
            }

            if (NeedsClasseImposto) ClasseImpostoDR.buildIndex(dr);
            if (NeedsEstoqueTotal) EstoqueTotal = SqlFunction.getIndex(() => EstoqueTotal, dr, alias);
            if (NeedsImendes) ProdutoImendesDR.buildIndex(dr);
            if (NeedsFoto) FotoDR.buildIndex(dr);

            // Example: with two price readers, the loop indexes the first with suffix "0" and the
            // second with "1". fillJoinToSearch iterates the list in the same order, so each
            // Precos entry lines up with its own columns.
            int i = 0;
            foreach (ProdutoPrecoDR preco in Produto_PrecoDR)
            {
                preco.buildIndex(dr, i.ToString());
                i++;
            }

        }

        /// <summary>
        /// Builds a product from the current row using the ordinals left by buildIndexJoinToSearch.
        /// Parts whose flag is false are not assigned and keep the values the product has after
        /// fill.
        /// </summary>
        public Entity.Produto fillJoinToSearch(SqlDataReader dr)
        {
            var obj = new Entity.Produto();
            obj = fill(dr);
            // The sale unit is filled unconditionally, matching the unconditional index step.
            obj.Unidade = UnidadeVendaDR.fill(dr);

            if (NeedsClasse) obj.objClasse = ClasseDR.fill(dr);
            if (NeedsSubClasse) obj.objSubclasse = SubclasseDR.fill(dr);
            if (NeedsGrupo) obj.objGrupo = GrupoDR.fill(dr);
            if (NeedsFamilia) obj.objFamilia = FamiliaDR.fill(dr);
            if (NeedsMarca) obj.objMarca = MarcaDR.fill(dr);
            if (NeedsCest) obj.CESTobj = CESTDR.fill(dr);

            if (NeedsUnidadeTributacao) obj.UnidadeTributavel = UnidadeTributavelDR.fill(dr);
            if (NeedsUnidadeFator) obj.Fator_Unidade = Unidade_FatorDR.fill(dr);

            if (NeedsEstoqueAtual)
            {
                // Stock values are converted to decimal from the ordinals resolved under the
                // product alias.
                obj.Estoque_Atual = dr.toDecimal(EstoqueAtual);
                obj.EstoqueMinimo = dr.toDecimal(EstoqueMinimo);
                obj.EstoqueIdeal = dr.toDecimal(EstoqueIdeal);
            }

            // The location value is read as text.
            if (NeedsEstoqueAtualLocalizacao) obj.EstoqueAtual__LocalizacaoFilial = dr.toString(EstoqueAtualLocalizacao);

            if (NeedsEstoqueAtualComposicao)
            {
                obj.EstoqueAtualComposicao = dr.toDecimal(EstoqueAtualComposicao);
                // The production-order value is read as a boolean, whereas the composition stock
                // next to it is read as decimal.
                obj.EstoqueAtualOrdemProducao = dr.toBool(EstoqueAtualOrdemProducao);
            }

            // Adds one price per reader in list order. Precos is appended to rather than replaced.
            foreach (ProdutoPrecoDR preco in Produto_PrecoDR)
            {
                obj.Precos.Add(preco.fill(dr));
            }

            if (NeedsClasseImposto) obj.ClasseImposto = ClasseImpostoDR.fill(dr);

            if (NeedsEstoqueTotal) obj.EstoqueTotal = dr.toDecimal(EstoqueTotal);

            if (NeedsImendes) obj.ProdutoImendes = ProdutoImendesDR.fill(dr);
            // The photo is read whenever NeedsFoto is set, but it is attached only when flagged
            // Principal. A non-principal photo on the row is dropped and FotoPrincipal stays as
            // fill left it.
            if (NeedsFoto)
            {
                var foto = FotoDR.fill(dr);
                if (foto.Principal) obj.FotoPrincipal = foto;
            }

            return obj;
        }

        /// <summary>
        /// Indexes all five classification readers regardless of the Needs flags. It forms the
        /// classification half of the pair used by fillJoinClassificacoesAndGrade and of the
        /// columns produced by selectJoinClassificacoes.
        /// </summary>
        public void buildIndexClassificacoes(SqlDataReader dr, string alias = null)
        {
            ClasseDR.buildIndex(dr);
            SubclasseDR.buildIndex(dr);
            GrupoDR.buildIndex(dr);
            FamiliaDR.buildIndex(dr);
            MarcaDR.buildIndex(dr);
        }

        /// <summary>
        /// Indexes the grade join first, then the classifications. fillJoinClassificacoesAndGrade
        /// reads in the same grouping.
        /// </summary>
        public void buildIndexJoinClassificacoesAndGrade(SqlDataReader dr, string alias = null)
        {
            buildIndexJoinGrade(dr, alias);
            buildIndexClassificacoes(dr);
        }

        /// <summary>
        /// Fills the product and its selected grade through fillJoinGrade, then attaches the five
        /// classification objects. The classification columns must be present because they are read
        /// unconditionally.
        /// </summary>
        public Entity.Produto fillJoinClassificacoesAndGrade(SqlDataReader dr)
        {
            Entity.Produto produto = fillJoinGrade(dr);
            produto.objClasse = ClasseDR.fill(dr);
            produto.objSubclasse = SubclasseDR.fill(dr);
            produto.objGrupo = GrupoDR.fill(dr);
            produto.objFamilia = FamiliaDR.fill(dr);
          
            produto.objMarca = MarcaDR.fill(dr);

            return produto;
        }

        /// <summary>
        /// Uses the grade reader's join-aware index, which pairs with fillJoin in fillJoinGrade
        /// rather than with the plain grade fill.
        /// </summary>
        public void buildIndexJoinGrade(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoGradeDR.buildIndexJoin(dr);
        }

        public Entity.Produto fillJoinGrade(SqlDataReader dr)
        {
            Entity.Produto produto = fill(dr);
            produto.SelectedGrade = ProdutoGradeDR.fillJoin(dr);
            return produto;
        }

        /// <summary>
        /// Indexes base product columns, one supplier row, the plain grade and the tax class.
        /// fillJoinFornecedores reads them in that order.
        /// </summary>
        public void buildIndexJoinFornecedores(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Produto_FornecedorDR.buildIndex(dr);
            ProdutoGradeDR.buildIndex(dr);
            ClasseImpostoDR.buildIndex(dr);
        }

        public Entity.Produto fillJoinFornecedores(SqlDataReader dr)
        {
            Entity.Produto produto = fill(dr);
            // Each row carries one supplier, which is added to the Fornecedores list of the
            // product returned by fill.
            produto.Fornecedores.Add(Produto_FornecedorDR.fill(dr));
            produto.SelectedGrade = ProdutoGradeDR.fill(dr);
            produto.ClasseImposto = ClasseImpostoDR.fill(dr);
            return produto;
        }

        /// <summary>
        /// Adds only the tax class to the base product columns.
        /// </summary>
        public void buildIndexJoinImportXmlCodigoAdicional(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ClasseImpostoDR.buildIndex(dr);
        }

        public Entity.Produto fillJoinImportXmlCodigoAdicional(SqlDataReader dr)
        {
            Entity.Produto produto = fill(dr);
            produto.ClasseImposto = ClasseImpostoDR.fill(dr);
            return produto;
        }

        /// <summary>
        /// Pairs with fillJoinUnidade: base product plus sale unit.
        /// </summary>
        public void buildIndexJoinUnidade(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            UnidadeVendaDR.buildIndex(dr);
        }

        public Entity.Produto fillJoinUnidade(SqlDataReader dr)
        {
            Entity.Produto preco = fill(dr);
            preco.Unidade = UnidadeVendaDR.fill(dr);
            return preco;
        }

        /// <summary>
        /// Indexes the Imendes record and the CEST record on top of the base columns.
        /// fillJoinProdutoImendes fills both.
        /// </summary>
        public void buildIndexJoinProdutoImendes(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoImendesDR.buildIndex(dr);
            CESTDR.buildIndex(dr);
        }

        public Entity.Produto fillJoinProdutoImendes(SqlDataReader dr)
        {
            Entity.Produto preco = fill(dr);
            preco.ProdutoImendes = ProdutoImendesDR.fill(dr);
            preco.CESTobj = CESTDR.fill(dr);
            return preco;
        }

        /// <summary>
        /// Indexes only code, name, identifier and type, with no alias. The result set must
        /// therefore expose these columns under their plain names.
        /// </summary>
        public void buildIndexProdutoSearchMenuFiscal(SqlDataReader dr)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
        }
     
        /// <summary>
        /// Builds a new product holding only the four indexed values. All other properties keep the
        /// defaults of a fresh Entity.Produto.
        /// </summary>
        public Entity.Produto fillProdutoSearchMenuFiscal(SqlDataReader dr)
        {
            Entity.Produto obj = new Entity.Produto();

            obj.Codigo = dr.toString(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Ide = dr.toGuid(Ide);
            obj.Tipo = dr.toString(Tipo);
            
            return obj;
        }

        /// <summary>
        /// Indexes the label layout: base columns, plain grade, sale unit, the grade's color and
        /// size readers, and all five classifications.
        /// </summary>
        public void buildIndexJoinEtiqueta(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoGradeDR.buildIndex(dr);
            UnidadeVendaDR.buildIndex(dr);
            ProdutoGradeDR.CorDR.buildIndex(dr);
            ProdutoGradeDR.TamanhoDR.buildIndex(dr);
            ClasseDR.buildIndex(dr);
            SubclasseDR.buildIndex(dr);
            GrupoDR.buildIndex(dr);
            FamiliaDR.buildIndex(dr);
            MarcaDR.buildIndex(dr);
        }

        public Entity.Produto fillJoinEtiqueta(SqlDataReader dr)
        {
            Entity.Produto preco = fill(dr);
            // The grade must be filled first, because color and size are then stored on the
            // SelectedGrade object it returns.
            preco.SelectedGrade = ProdutoGradeDR.fill(dr);
            preco.Unidade = UnidadeVendaDR.fill(dr);
            preco.SelectedGrade.Cor = ProdutoGradeDR.CorDR.fill(dr);
            preco.SelectedGrade.Tamanho = ProdutoGradeDR.TamanhoDR.fill(dr);

            preco.objClasse = ClasseDR.fill(dr);
            preco.objSubclasse = SubclasseDR.fill(dr);
            preco.objGrupo = GrupoDR.fill(dr);
            preco.objFamilia = FamiliaDR.fill(dr);
            preco.objMarca = MarcaDR.fill(dr);
            return preco;
        }

        /// <summary>
        /// Indexes the identifier, the four code columns and the name under the optional alias, for
        /// fillJoinIdeCodigoNomeProduto.
        /// </summary>
        public void buildIndexJoinIdeCodigoNomeProduto(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr, alias);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr, alias);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
        }

        /// <summary>
        /// Returns a fresh product with only identifier, codes and name set.
        /// </summary>
        public Entity.Produto fillJoinIdeCodigoNomeProduto(SqlDataReader dr)
        {
            Entity.Produto obj = new Entity.Produto();

            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toString(Codigo);
            obj.Codigo_EAN = dr.toString(Codigo_EAN);
            obj.Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1);
            obj.Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2);
            obj.Nome = dr.toString(Nome);

            return obj;
        }

        /// <summary>
        /// Same as buildIndexJoinIdeCodigoNomeProduto but without the identifier, so
        /// fillJoinCodigoNomeProduto leaves Ide at its default.
        /// </summary>
        public void buildIndexJoinCodigoNomeProduto(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr, alias);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr, alias);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
        }

        public Entity.Produto fillJoinCodigoNomeProduto(SqlDataReader dr)
        {
            Entity.Produto obj = new Entity.Produto();
            
            obj.Codigo = dr.toString(Codigo);
            obj.Codigo_EAN = dr.toString(Codigo_EAN);
            obj.Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1);
            obj.Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2);
            obj.Nome = dr.toString(Nome);
            
            return obj;
        }

        #endregion

        #region sql

        /// <summary>
        /// Returns the product columns as a comma-separated list, each qualified through
        /// SqlField.tableAndField with the optional alias. There is no trailing comma, so a caller
        /// appending more columns supplies its own separator.
        /// </summary>
        public string allFieldsTableAndField(string alias = null)
        {
            return $@"
                {SqlField.tableAndField(() => Codigo, alias)},
                {SqlField.tableAndField(() => Codigo_Ordenacao, alias)},
                {SqlField.tableAndField(() => Nome, alias)},
                {SqlField.tableAndField(() => Tipo, alias)},
                {SqlField.tableAndField(() => Adicional, alias)},
                {SqlField.tableAndField(() => Classificacao_Mercadologica__Ide, alias)},
                {SqlField.tableAndField(() => Venda_Por_Preco, alias)},
                {SqlField.tableAndField(() => Classe, alias)},
                {SqlField.tableAndField(() => Subclasse, alias)},
                {SqlField.tableAndField(() => Grupo, alias)},
                {SqlField.tableAndField(() => Familia, alias)},
                {SqlField.tableAndField(() => ClasseImposto__Ide, alias)},
                {SqlField.tableAndField(() => Area_Impressao__Ide, alias)},
                {SqlField.tableAndField(() => NCM, alias)},
                {SqlField.tableAndField(() => Controlar_Estoque, alias)},
                {SqlField.tableAndField(() => Fracionado, alias)},
                {SqlField.tableAndField(() => Inativo, alias)},
                {SqlField.tableAndField(() => Complemento, alias)},
                {SqlField.tableAndField(() => Obs, alias)},
                {SqlField.tableAndField(() => Codigo_Fabricante1, alias)},
                {SqlField.tableAndField(() => Codigo_Fabricante2, alias)},
                {SqlField.tableAndField(() => Custo1, alias)},
                {SqlField.tableAndField(() => Data_Cadastro, alias)},
                {SqlField.tableAndField(() => Ultima_Alteracao, alias)},
                {SqlField.tableAndField(() => Comissao_Sobrepoe, alias)},
                {SqlField.tableAndField(() => Comissao_Perc, alias)},
                {SqlField.tableAndField(() => Comissao_Valor, alias)},
                {SqlField.tableAndField(() => Exportar_Balanca, alias)},
                {SqlField.tableAndField(() => Departamento, alias)},
                {SqlField.tableAndField(() => Margem, alias)},
                {SqlField.tableAndField(() => Localizacao, alias)},
                {SqlField.tableAndField(() => CEST, alias)},
                {SqlField.tableAndField(() => Insumo, alias)},
                {SqlField.tableAndField(() => Fabricado, alias)},
                {SqlField.tableAndField(() => Produto_Especifico, alias)},
                {SqlField.tableAndField(() => CProdANP, alias)},
                {SqlField.tableAndField(() => UFCons, alias)},
                {SqlField.tableAndField(() => Marca, alias)},
                {SqlField.tableAndField(() => Codigo_EAN, alias)},
                {SqlField.tableAndField(() => Codigo_Fabricante1_Ordenacao, alias)},
                {SqlField.tableAndField(() => Codigo_Fabricante2_Ordenacao, alias)},
                {SqlField.tableAndField(() => Codigo_EAN_Ordenacao, alias)},
                {SqlField.tableAndField(() => Unidade_Venda__Ide, alias)},
                {SqlField.tableAndField(() => Tipo_Comissao, alias)},
                {SqlField.tableAndField(() => Utiliza_Mais_De_2_Casas_Decimais, alias)},
                {SqlField.tableAndField(() => Qtde_Decimal, alias)},
                {SqlField.tableAndField(() => Preco_Decimal, alias)},
                {SqlField.tableAndField(() => Produto_Couvert, alias)},
                {SqlField.tableAndField(() => Relacionado_Ide, alias)},
                {SqlField.tableAndField(() => Tipo_Promocao, alias)},
                {SqlField.tableAndField(() => Adicional_Max, alias)},
                {SqlField.tableAndField(() => Fator, alias)},
                {SqlField.tableAndField(() => Fator_Unidade__Ide, alias)},
                {SqlField.tableAndField(() => Indicador_Escala, alias)},
                {SqlField.tableAndField(() => CNPJ_Fabricante, alias)},
                {SqlField.tableAndField(() => Beneficio_UF, alias)},
                {SqlField.tableAndField(() => Validade_Dias, alias)},
                {SqlField.tableAndField(() => Bloqueado, alias)},
                {SqlField.tableAndField(() => Desc_ANP, alias)},
                {SqlField.tableAndField(() => pGLP, alias)},
                {SqlField.tableAndField(() => pGNn, alias)},
                {SqlField.tableAndField(() => pGNi, alias)},
                {SqlField.tableAndField(() => vPart, alias)},
                {SqlField.tableAndField(() => Peso_Liquido, alias)},
                {SqlField.tableAndField(() => Peso_Bruto, alias)},
                {SqlField.tableAndField(() => Origem_Mercadoria, alias)},
                {SqlField.tableAndField(() => Desconto_Maximo_Perc, alias)},
                {SqlField.tableAndField(() => Combinado, alias)},
                {SqlField.tableAndField(() => Combinado_Qtde_Maxima, alias)},
                {SqlField.tableAndField(() => Combinado_Classificacao__Ide, alias)},
                {SqlField.tableAndField(() => xPed, alias)},
                {SqlField.tableAndField(() => nItemPed, alias)},
                {SqlField.tableAndField(() => Status, alias)},
                {SqlField.tableAndField(() => UtilizaKit, alias)},
                {SqlField.tableAndField(() => PermiteAlterarKit, alias)},
                {SqlField.tableAndField(() => MedAbc, alias)},
                {SqlField.tableAndField(() => MedNegPos, alias)},
                {SqlField.tableAndField(() => MedCodigoAnvisa, alias)},
                {SqlField.tableAndField(() => MedPrincipioAtivo, alias)},
                {SqlField.tableAndField(() => Compra_Por_Preco, alias)},
                {SqlField.tableAndField(() => ImprimeDataEmbalagem, alias)},
                {SqlField.tableAndField(() => NomeApelido, alias)},
                {SqlField.tableAndField(() => NomeNF, alias)},
                {SqlField.tableAndField(() => MedPrecoMaximoConsumidor, alias)},
                {SqlField.tableAndField(() => Desagregado, alias)},
                {SqlField.tableAndField(() => BloqueadoParaVenda, alias)},
                {SqlField.tableAndField(() => EditarFator, alias)},
                {SqlField.tableAndField(() => IdMercos, alias)},
                {SqlField.tableAndField(() => NatRecPisCofins, alias)},
                {SqlField.tableAndField(() => Classe__Ide, alias)},
                {SqlField.tableAndField(() => Subclasse__Ide, alias)},
                {SqlField.tableAndField(() => Familia__Ide, alias)},
                {SqlField.tableAndField(() => Grupo__Ide, alias)},
                {SqlField.tableAndField(() => ComissaoPercVendedor2, alias)},
                {SqlField.tableAndField(() => ComissaoValorVendedor2, alias)}
                ";
        }

        /// <summary>
        /// Indexes the seventeen product columns that selectForSped lists, without an alias. These
        /// feed fillForSped.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
            Custo1 = SqlFunction.getIndex(() => Custo1, dr);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr);
            NCM = SqlFunction.getIndex(() => NCM, dr);
            ClasseImposto__Ide = SqlFunction.getIndex(() => ClasseImposto__Ide, dr);
            Fator = SqlFunction.getIndex(() => Fator, dr);
            Produto_Especifico = SqlFunction.getIndex(() => Produto_Especifico, dr);
            // TipoMercadoria and PercentualBiodiesel are indexed here and in selectForSped, but
            // they are not part of allFieldsTableAndField.
            TipoMercadoria = SqlFunction.getIndex(() => TipoMercadoria, dr);
            CProdANP = SqlFunction.getIndex(() => CProdANP, dr);
            Origem_Mercadoria = SqlFunction.getIndex(() => Origem_Mercadoria, dr);
            Fator_Unidade__Ide = SqlFunction.getIndex(() => Fator_Unidade__Ide, dr);
            Fabricado = SqlFunction.getIndex(() => Fabricado, dr);
            PercentualBiodiesel = SqlFunction.getIndex(() => PercentualBiodiesel, dr);
            Beneficio_UF = SqlFunction.getIndex(() => Beneficio_UF, dr);
        }

        /// <summary>
        /// Same price-suffix scheme as the search path: base columns, sale unit, then each price
        /// reader with its list position as suffix. Example: three readers look for suffixes "0",
        /// "1" and "2".
        /// </summary>
        public void buildIndexJoinReajustePreco(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            UnidadeVendaDR.buildIndex(dr);
            int i = 0;
            foreach (var preco in Produto_PrecoDR)
            {
                preco.buildIndex(dr, i.ToString());
                i++;
            }
        }

        /// <summary>
        /// Pairs with buildIndexJoinReajustePreco and appends one price per reader in list order.
        /// </summary>
        public Entity.Produto fillJoinReajustePreco(SqlDataReader dr)
        {
            Entity.Produto obj = fill(dr);
            obj.Unidade = UnidadeVendaDR.fill(dr);
            foreach (var preco in Produto_PrecoDR)
                obj.Precos.Add(preco.fill(dr));

            return obj;
        }

        /// <summary>
        /// Reads only the price value into SelectedPreco instead of a full price object. The
        /// ordinal comes from the ProdutoPrecoDR indexing done in buildIndexJoinByBuscaPreco.
        /// </summary>
        public Entity.Produto fillJoinByBuscaPreco(SqlDataReader dr)
        {
            Entity.Produto obj = fill(dr);
            obj.SelectedPreco = dr.toDecimal(ProdutoPrecoDR.Preco);
            return obj;
        }

        public void buildIndexJoinByBuscaPreco(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoPrecoDR.buildIndex(dr);
        }

        /// <summary>
        /// Fills the classification through its photo-free join reader, which must have been
        /// indexed by buildIndexJoinClassificacao.
        /// </summary>
        public Entity.Produto fillJoinClassificacao(SqlDataReader dr)
        {
            Entity.Produto obj = fill(dr);
            obj.Classificacao_Mercadologica = Classificacao_MercadologicaDR.fillJoinWithoutFotos(dr);
            return obj;
        }

        public void buildIndexJoinClassificacao(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Classificacao_MercadologicaDR.buildIndexJoinWithoutFotos(dr);
        }

        /// <summary>
        /// Lists the product columns followed by the class, subclass, group, family and brand
        /// columns, comma-joined. It pairs with joinClassificacoes for the FROM part and with
        /// buildIndexClassificacoes for reading.
        /// </summary>
        public string selectJoinClassificacoes()
            => $@"
                            {allFields()},
                            {ClasseDR.allFields()},
                            {SubclasseDR.allFields()},
                            {GrupoDR.allFields()},
                            {FamiliaDR.allFields()},
                            {MarcaDR.allFields()}";
        
        /// <summary>
        /// Appends the sale unit's columns to the classification list. Use it with
        /// joinClassificacoesUnidade so the unit table is joined.
        /// </summary>
        public string selectJoinClassificacoesUnidade()
            => $@"
                            {selectJoinClassificacoes()},
                            {UnidadeVendaDR.allFields()}";
       
        /// <summary>
        /// Left joins keep products that lack any classification; the unmatched readers then get
        /// null columns. Only the first join passes the product TABLE_ALIAS explicitly. Brand is
        /// matched on the product's Marca field against MarcaDR.Ide.
        /// </summary>
        public string joinClassificacoes()
            => $@"
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, ClasseDR.TABLE_ALIAS, () => Classe__Ide, () => ClasseDR.Ide, TABLE_ALIAS)}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, SubclasseDR.TABLE_ALIAS, () => Subclasse__Ide, () => SubclasseDR.Ide)}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, GrupoDR.TABLE_ALIAS, () => Grupo__Ide, () => GrupoDR.Ide)}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, FamiliaDR.TABLE_ALIAS, () => Familia__Ide, () => FamiliaDR.Ide)}
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, MarcaDR.TABLE_ALIAS, () => Marca, () => MarcaDR.Ide)}
                            ";
        
        /// <summary>
        /// Adds a left join to the sale unit after the classification joins, so products without a
        /// unit still appear.
        /// </summary>
        public string joinClassificacoesUnidade()
            => $@"
                            {joinClassificacoes()}                            
                            {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, UnidadeVendaDR.TABLE_ALIAS, () => Unidade_Venda__Ide, () => UnidadeVendaDR.Ide)}
                           ";

        /// <summary>
        /// Indexes base columns, the plain grade and the price reader. fillForRelEstoque stores
        /// that price as the product's Custo.
        /// </summary>
        public void buildIndexForRelEstoque(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoGradeDR.buildIndex(dr);
            ProdutoPrecoDR.buildIndex(dr);
        }

        public Entity.Produto fillForRelEstoque(SqlDataReader dr)
        {
            Entity.Produto produto = fill(dr);
            produto.SelectedGrade = ProdutoGradeDR.fill(dr);
            // The price reader's result goes into Custo, not into Precos.
            produto.Custo = ProdutoPrecoDR.fill(dr);
            return produto;
        }

        /// <summary>
        /// Product columns followed by the grade's size-and-color column list. Pair it with a grade
        /// join and with buildIndexJoinGrade.
        /// </summary>
        public string selectJoinGrade()
            => $@"
                                             {allFields()},
                                             {ProdutoGradeDR.selectJoinTamCor()}
                                             ";

        /// <summary>
        /// Unqualified list of name and code columns with their sort variants.
        /// groupByCodigoOrdenacaoAndNome gives the same nine columns table-qualified.
        /// </summary>
        public string selectCodigoOrdenacaoAndNome()
        {
            return $@"
            {SqlField.get(() => Nome)},
            {SqlField.get(() => Codigo)},
            {SqlField.get(() => Codigo_Ordenacao)},
            {SqlField.get(() => Codigo_Fabricante1)},
            {SqlField.get(() => Codigo_Fabricante1_Ordenacao)},
            {SqlField.get(() => Codigo_Fabricante2)},
            {SqlField.get(() => Codigo_Fabricante2_Ordenacao)},
            {SqlField.get(() => Codigo_EAN)},
            {SqlField.get(() => Codigo_EAN_Ordenacao)}
        ";
        }

        /// <summary>
        /// Returns an expression for the code column the filial prioritizes. The checks run in this
        /// order: manufacturer code 1, manufacturer code 2, EAN, then the default code. With no
        /// argument, the logged-in filial is used. Example: a filial reporting priority for both
        /// manufacturer codes gets Codigo_Fabricante1, because that check runs first.
        /// </summary>
        public Expression<Func<int>> getCodigoPrioritario(Entity.Filial filial = null)
        {
            if (filial == null) filial = Entity.Login.get.Filial;

            if (filial.isPriorizarCodigoFabricante1())
                return () => Codigo_Fabricante1;
            else if (filial.isPriorizarCodigoFabricante2())
                return () => Codigo_Fabricante2;
            else if (filial.isPriorizarCodigoEan())
                return () => Codigo_EAN;
            else
                return () => Codigo;
        }

        /// <summary>
        /// The same nine columns as selectCodigoOrdenacaoAndNome, table-qualified. In SQL, a
        /// grouped query must group by every non-aggregated selected column, so the two lists must
        /// stay in step.
        /// </summary>
        public string groupByCodigoOrdenacaoAndNome()
        {
            return $@"
            {SqlField.tableAndField(() => Nome)},
            {SqlField.tableAndField(() => Codigo)},
            {SqlField.tableAndField(() => Codigo_Ordenacao)},
            {SqlField.tableAndField(() => Codigo_Fabricante1)},
            {SqlField.tableAndField(() => Codigo_Fabricante1_Ordenacao)},
            {SqlField.tableAndField(() => Codigo_Fabricante2)},
            {SqlField.tableAndField(() => Codigo_Fabricante2_Ordenacao)},
            {SqlField.tableAndField(() => Codigo_EAN)},
            {SqlField.tableAndField(() => Codigo_EAN_Ordenacao)}
        ";
        }

        /// <summary>
        /// Fills name and code columns only. It needs buildIndexCodigoOrdenacaoAndNome, or the Ide
        /// variant, to have run.
        /// </summary>
        public Entity.Produto fillCodigoOrdenacaoAndNome(SqlDataReader dr)
            => new Entity.Produto()
            {
                Codigo = dr.toString(Codigo),
                Codigo_Ordenacao = dr.toString(Codigo_Ordenacao),
                Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1), 
                Codigo_Fabricante1_Ordenacao = dr.toString(Codigo_Fabricante1_Ordenacao),
                Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2),
                Codigo_Fabricante2_Ordenacao = dr.toString(Codigo_Fabricante2_Ordenacao),
                Codigo_EAN = dr.toString(Codigo_EAN),
                Codigo_EAN_Ordenacao = dr.toString(Codigo_EAN_Ordenacao),
                Nome = dr.toString(Nome)
             };

        /// <summary>
        /// Adds the identifier on top of fillCodigoOrdenacaoAndNome. Ide is resolved only by
        /// buildIndexIdeCodigoOrdenacaoAndNome, not by the plain variant.
        /// </summary>
        public Entity.Produto fillIdeCodigoOrdenacaoAndNome(SqlDataReader dr)
        {
            var produto = fillCodigoOrdenacaoAndNome(dr);
            produto.Ide = dr.toGuid(Ide);

            return produto;
        }

        /// <summary>
        /// Resolves the name, the four codes and their sort columns under the optional alias.
        /// </summary>
        public void buildIndexCodigoOrdenacaoAndNome(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Codigo_Ordenacao = SqlFunction.getIndex(() => Codigo_Ordenacao, dr, alias);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr, alias);
            Codigo_Fabricante1_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante1_Ordenacao, dr, alias);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr, alias);
            Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante2_Ordenacao, dr, alias);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr, alias);
            Codigo_EAN_Ordenacao = SqlFunction.getIndex(() => Codigo_EAN_Ordenacao, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
        }

        public void buildIndexIdeCodigoOrdenacaoAndNome(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            buildIndexCodigoOrdenacaoAndNome(dr, alias);
        }

        /// <summary>
        /// Indexes the text-export layout without an alias: identifier, codes with sort columns,
        /// name, type, NCM, CEST and the grade join.
        /// </summary>
        public void buildIndexWithGradeExportTxt(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Codigo_Ordenacao = SqlFunction.getIndex(() => Codigo_Ordenacao, dr);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr);
            Codigo_Fabricante1_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante1_Ordenacao, dr);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr);
            Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante2_Ordenacao, dr);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr);
            Codigo_EAN_Ordenacao = SqlFunction.getIndex(() => Codigo_EAN_Ordenacao, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
            NCM = SqlFunction.getIndex(() => NCM, dr);
            CEST = SqlFunction.getIndex(() => CEST, dr);
            ProdutoGradeDR.buildIndexJoin(dr);
        }

        public Entity.Produto fillWithGradeExportTxt(SqlDataReader dr)
        {
            var obj = new Entity.Produto();

            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toString(Codigo);
            obj.Codigo_Ordenacao = dr.toString(Codigo_Ordenacao);
            obj.Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1);
            obj.Codigo_Fabricante1_Ordenacao = dr.toString(Codigo_Fabricante1_Ordenacao);
            obj.Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2);
            obj.Codigo_Fabricante2_Ordenacao = dr.toString(Codigo_Fabricante2_Ordenacao);
            obj.Codigo_EAN = dr.toString(Codigo_EAN);
            obj.Codigo_EAN_Ordenacao = dr.toString(Codigo_EAN_Ordenacao);
            obj.Nome = dr.toString(Nome);
            obj.Tipo = dr.toString(Tipo);
            obj.NCM = dr.toString(NCM);
            // CEST is stored on the product as a Guid reference. No CEST object is filled here,
            // unlike fillConsultarGtin.
            obj.CEST = dr.toGuid(CEST);
            obj.SelectedGrade = ProdutoGradeDR.fillJoin(dr);
            return obj;
        }

        /// <summary>
        /// Same columns as the text-export index, plus the CEST reader. fillConsultarGtin can
        /// therefore attach the full CEST object as well as its Guid.
        /// </summary>
        public void buildIndexConsultarGtin(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Codigo_Ordenacao = SqlFunction.getIndex(() => Codigo_Ordenacao, dr);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr);
            Codigo_Fabricante1_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante1_Ordenacao, dr);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr);
            Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante2_Ordenacao, dr);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr);
            Codigo_EAN_Ordenacao = SqlFunction.getIndex(() => Codigo_EAN_Ordenacao, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
            NCM = SqlFunction.getIndex(() => NCM, dr);
            CEST = SqlFunction.getIndex(() => CEST, dr);
            ProdutoGradeDR.buildIndexJoin(dr);
            CESTDR.buildIndex(dr);
        }

        public Entity.Produto fillConsultarGtin(SqlDataReader dr)
        {
            var obj = new Entity.Produto();

            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toString(Codigo);
            obj.Codigo_Ordenacao = dr.toString(Codigo_Ordenacao);
            obj.Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1);
            obj.Codigo_Fabricante1_Ordenacao = dr.toString(Codigo_Fabricante1_Ordenacao);
            obj.Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2);
            obj.Codigo_Fabricante2_Ordenacao = dr.toString(Codigo_Fabricante2_Ordenacao);
            obj.Codigo_EAN = dr.toString(Codigo_EAN);
            obj.Codigo_EAN_Ordenacao = dr.toString(Codigo_EAN_Ordenacao);
            obj.Nome = dr.toString(Nome);
            obj.Tipo = dr.toString(Tipo);
            obj.NCM = dr.toString(NCM);
            obj.CEST = dr.toGuid(CEST);
            obj.SelectedGrade = ProdutoGradeDR.fillJoin(dr);
            // Fills the CEST object from the joined CEST columns, alongside the CEST Guid read
            // above.
            obj.CESTobj = CESTDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Indexes base columns with no alias, then CEST and sale unit, for fillProdutoMenuFiscal.
        /// </summary>
        public void builIndexProdutoMenuFiscal(SqlDataReader dr)
        {
            buildIndex(dr);
            CESTDR.buildIndex(dr);
            UnidadeVendaDR.buildIndex(dr);
        }

        public Entity.Produto fillProdutoMenuFiscal(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.CESTobj = CESTDR.fill(dr);
            obj.Unidade = UnidadeVendaDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Indexes the Mercos layout under the optional alias. EstoqueAtual and EstoqueTotal both
        /// resolve to the stock table's Qtde column, so in this path they hold the same ordinal.
        /// fillProdutoForMercos reads EstoqueAtual. Unit and class use their Mercos-specific index
        /// methods.
        /// </summary>
        public void buildIndexProdutoForMercos(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr, alias);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr, alias);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr, alias);
            NCM = SqlFunction.getIndex(() => NCM, dr, alias);
            ClasseImposto__Ide = SqlFunction.getIndex(() => ClasseImposto__Ide, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
            Comissao_Perc = SqlFunction.getIndex(() => Comissao_Perc, dr, alias);
            Peso_Bruto = SqlFunction.getIndex(() => Peso_Bruto, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Obs = SqlFunction.getIndex(() => Obs, dr, alias);
            SincronizaWeb = SqlFunction.getIndex(() => SincronizaWeb, dr, alias);
            Fracionado = SqlFunction.getIndex(() => Fracionado, dr, alias);
            EstoqueAtual = SqlFunction.getIndex(() => Estoque_AtualDR.Qtde, dr, alias);

            UnidadeVendaDR.buildIndexUnidadeForMercos(dr);
            ClasseDR.buildIndexClasseForMercos(dr);
            EstoqueTotal = SqlFunction.getIndex(() => Estoque_AtualDR.Qtde, dr, alias);
        }
       
        /// <summary>
        /// Builds a new product from the Mercos columns. Stock is read from the Qtde ordinal stored
        /// in EstoqueAtual.
        /// </summary>
        public Entity.Produto fillProdutoForMercos(SqlDataReader dr)
        {
            Entity.Produto obj = new Entity.Produto();

            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toString(Codigo);
            obj.Codigo_EAN = dr.toString(Codigo_EAN);
            obj.Codigo_Fabricante1 = dr.toString(Codigo_Fabricante1);
            obj.Codigo_Fabricante2 = dr.toString(Codigo_Fabricante2);
            obj.NCM = dr.toString(NCM);
            obj.ClasseImposto__Ide = dr.toGuid(ClasseImposto__Ide);
            obj.Nome = dr.toString(Nome);
            obj.Tipo = dr.toString(Tipo);
            obj.IdMercos = dr.toInt(IdMercos);
            obj.Comissao_Perc = dr.toDecimal(Comissao_Perc);
            obj.Peso_Bruto = dr.toDecimal(Peso_Bruto);
            obj.Inativo = dr.toBool(Inativo);
            obj.Status = dr.toInt(Status);
            obj.Obs = dr.toString(Obs);
            obj.SincronizaWeb = dr.toBool(SincronizaWeb);
            obj.Fracionado = dr.toBool(Fracionado);
            obj.Estoque_Atual = dr.toDecimal(EstoqueAtual);

            // Unit and class come from their Mercos-specific fill methods, matching the
            // Mercos-specific index calls.
            obj.Unidade = UnidadeVendaDR.fillUnidadeForMercos(dr);
            obj.objClasse = ClasseDR.fillClasseForMercos(dr);
            return obj;

        }

        /// <summary>
        /// Indexes only the product code and the Mercos identifier, for fillProdutoPrecoForMercos.
        /// </summary>
        public void buildIndexProdutoPrecoForMercos(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
        }

        public Entity.Produto fillProdutoPrecoForMercos(SqlDataReader dr)
        {
            Entity.Produto produto = new Entity.Produto();

            produto.Codigo = dr.toString(Codigo);
            produto.IdMercos = dr.toInt(IdMercos);

            return produto;
        }

        /// <summary>
        /// Unqualified code, sort code and name for the add-on query. groupByJoinAdicional lists
        /// the same three table-qualified.
        /// </summary>
        public string selectJoinAdicional()
            => $@"{SqlField.get(() => Codigo)},
                  {SqlField.get(() => Codigo_Ordenacao)},
                  {SqlField.get(() => Nome)}";
        
        /// <summary>
        /// The inner join keeps only products with at least one matching add-on row. If
        /// SqlJoin.join returns null, the null-coalescing operator turns it into an empty string.
        /// </summary>
        public string joinAdicional()
            => SqlJoin.join(SqlJoin.TIPO_JOIN.InnerJoin, AdicionalDR.TABLE_ALIAS, () => Codigo, () => AdicionalDR.Produto__Codigo, TABLE_ALIAS) ?? "";
       
        public string groupByJoinAdicional()
            => $@"{SqlField.tableAndField(() => Codigo)},
                   {SqlField.tableAndField(() => Codigo_Ordenacao)},
                   {SqlField.tableAndField(() => Nome)}";

        /// <summary>
        /// Resolves code, sort code and name. fillForJoinAdicional reads exactly these three.
        /// </summary>
        public void buildIndexJoinAdicional(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Codigo_Ordenacao = SqlFunction.getIndex(() => Codigo_Ordenacao, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
        }

        public Entity.Produto fillForJoinAdicional(SqlDataReader dr)
        {
            Entity.Produto dao = new Entity.Produto();
            dao.Codigo = dr.toString(Codigo);
            dao.Codigo_Ordenacao = dr.toString(Codigo_Ordenacao);
            dao.Nome = dr.toString(Nome);

            return dao;
        }

        /// <summary>
        /// Indexes base columns plus one price reader. fillJoinCustoPadrao appends that single
        /// price to Precos.
        /// </summary>
        public void buildIndexJoinCustoPadrao(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoPrecoDR.buildIndex(dr);
        }

        public Entity.Produto fillJoinCustoPadrao(SqlDataReader dr)
        {
            Entity.Produto obj = fill(dr);
            obj.Precos.Add(ProdutoPrecoDR.fill(dr));
            return obj;
        }

        /// <summary>
        /// Indexes base columns and the nutritional information reader, read back by
        /// fillForJoinInformacaoNutricional.
        /// </summary>
        public void buildIndexForJoinInformacaoNutricional(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            InformacaoNutricionalDR.buildIndex(dr);
        }

        public Entity.Produto fillForJoinInformacaoNutricional(SqlDataReader dr)
        {
            Entity.Produto obj = fill(dr);
            obj.InformacaoNutricional = InformacaoNutricionalDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Indexes the store-sync layout: identifiers, stock control, price under the alias, stock
        /// from the stock table's Qtde, and dimensions, codes and description. Classification and
        /// brand also use the alias. The three variation-type readers share column names, so the
        /// second and third get suffixes "2" and "3" and the first has none. fillJoinNuvemShop maps
        /// them to TipoVariacao1 to 3 in that order.
        /// </summary>
        public void buildIndexJoinNuvemShop(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            IdNuvemShop = SqlFunction.getIndex(() => IdNuvemShop, dr, alias);
            IdVariantNuvemShop = SqlFunction.getIndex(() => IdVariantNuvemShop, dr, alias);
            Controlar_Estoque = SqlFunction.getIndex(() => Controlar_Estoque, dr, alias);

            ProdutoPrecoDR.buildIndex(dr, alias);

            // Stock ordinal comes from the stock table's Qtde column rather than from a product
            // column.
            EstoqueAtual = SqlFunction.getIndex(() => Estoque_AtualDR.Qtde, dr, alias);

            Peso_Bruto = SqlFunction.getIndex(() => Peso_Bruto, dr, alias);
            Largura = SqlFunction.getIndex(() => Largura, dr, alias);
            Altura = SqlFunction.getIndex(() => Altura, dr, alias);
            Comprimento = SqlFunction.getIndex(() => Comprimento, dr, alias);

            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Obs = SqlFunction.getIndex(() => Obs, dr, alias);

            Classificacao_MercadologicaDR.buildIndex(dr, alias);
            MarcaDR.buildIndex(dr, alias);

            TipoVariacaoCoreDR.buildIndex(dr);
            TipoVariacaoCoreDR2.buildIndex(dr, "2");
            TipoVariacaoCoreDR3.buildIndex(dr, "3");

            ProdutoVariacaoDR.buildIndexForProdutoVariacaoNuvemShop(dr);
            SincronizarNuvemShop = SqlFunction.getIndex(() => SincronizarNuvemShop, dr, alias);
            Foto__RelacionadoIde = SqlFunction.getIndex(() => Foto__RelacionadoIde, dr, alias);
        }

        /// <summary>
        /// Maps the indexed row to the store view model. Gross weight becomes Peso, length becomes
        /// Profundidade and the notes become Descricao. The variation types are filled in suffix
        /// order: none, "2", "3".
        /// </summary>
        public ProdutoNuvemShopViewModel fillJoinNuvemShop(SqlDataReader dr)
        {
            ProdutoNuvemShopViewModel produtoNuvemShopViewModel = new ProdutoNuvemShopViewModel();

            produtoNuvemShopViewModel.ProdutoIde = dr.toGuid(Ide);
            produtoNuvemShopViewModel.ProdutoTipo = dr.toString(Tipo);
            produtoNuvemShopViewModel.IdNuvemShop = dr.toLong(IdNuvemShop);
            produtoNuvemShopViewModel.IdVariacaoNuvemShop = dr.toLong(IdVariantNuvemShop);
            produtoNuvemShopViewModel.ControlaEstoque = dr.toBool(Controlar_Estoque);
            produtoNuvemShopViewModel.Preco = dr.toDecimal(ProdutoPrecoDR.Preco);
            produtoNuvemShopViewModel.Estoque = dr.toDecimal(EstoqueAtual);
            produtoNuvemShopViewModel.Peso = dr.toDecimal(Peso_Bruto);
            produtoNuvemShopViewModel.Largura = dr.toDecimal(Largura);
            produtoNuvemShopViewModel.Altura = dr.toDecimal(Altura);
            produtoNuvemShopViewModel.Profundidade = dr.toDecimal(Comprimento);
            produtoNuvemShopViewModel.CodigoPrincipal = dr.toString(Codigo);
            produtoNuvemShopViewModel.CodigoDeBarras = dr.toString(Codigo_EAN);
            produtoNuvemShopViewModel.Nome = dr.toString(Nome);
            produtoNuvemShopViewModel.Descricao = dr.toString(Obs);
            produtoNuvemShopViewModel.ClassificacaoMercadologica = Classificacao_MercadologicaDR.fill(dr);
            produtoNuvemShopViewModel.Marca = MarcaDR.fill(dr);
            produtoNuvemShopViewModel.ProdutoVariacao = ProdutoVariacaoDR.fillJoinForProdutoVariacaoNuvemShop(dr);
            produtoNuvemShopViewModel.TipoVariacao1 = TipoVariacaoCoreDR.fill(dr);
            produtoNuvemShopViewModel.TipoVariacao2 = TipoVariacaoCoreDR2.fill(dr);
            produtoNuvemShopViewModel.TipoVariacao3 = TipoVariacaoCoreDR3.fill(dr);
            produtoNuvemShopViewModel.SincronizarNuvemShop = dr.toBool(SincronizarNuvemShop);
            produtoNuvemShopViewModel.Foto__RelacionadoIde = dr.toGuid(Foto__RelacionadoIde);

            return produtoNuvemShopViewModel;
        }

        /// <summary>
        /// Indexes the product's SPED columns, then each joined reader's SPED columns. The factor
        /// unit gets ALIAS_UNIDADEFATOR so it stays separate from the sale unit. This matches
        /// selectCompleteForSped and joinCompleteForSped.
        /// </summary>
        public void buildIndexJoinForSped(SqlDataReader dr)
        {
            buildIndexForSped(dr);
            EstoqueAtualSpedDR.buildIndexForSped(dr);
            UnidadeVendaDR.buildIndexForSped(dr);
            ProdutoPrecoSpedDR.buildIndexForSped(dr);
            UnidadeFatorSped.buildIndexForSped(dr, ALIAS_UNIDADEFATOR);
            ProdutoGradeDR.buildIndexForSped(dr);
            ProdutoGradeDR.TamanhoDR.buildIndexForSped(dr);
            ProdutoGradeDR.CorDR.buildIndexForSped(dr);
            CESTDR.buildIndexForSped(dr);
        }

        /// <summary>
        /// Builds the SPED view model from the seventeen columns of buildIndexForSped.
        /// Produto_Especifico, TipoMercadoria and Origem_Mercadoria are read as int.
        /// </summary>
        public ProdutoSpedViewModel fillForSped(SqlDataReader dr)
        {
            var obj = new ProdutoSpedViewModel();
            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toString(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Tipo = dr.toString(Tipo);
            obj.Custo1 = dr.toDecimal(Custo1);

            obj.CodigoEan = dr.toString(Codigo_EAN);
            obj.Ncm = dr.toString(NCM);
            obj.ClasseImposto__Ide = dr.toGuid(ClasseImposto__Ide);
            obj.Fator = dr.toDecimal(Fator);

            obj.ProdutoEspecifico = dr.toInt(Produto_Especifico);
            obj.TipoMercadoria = dr.toInt(TipoMercadoria);
            obj.CProdANP = dr.toString(CProdANP);
            obj.OrigemMercadoria = dr.toInt(Origem_Mercadoria);
            obj.FatorUnidade__Ide = dr.toGuid(Fator_Unidade__Ide);
            obj.Fabricado = dr.toBool(Fabricado);
            obj.PercentualBiodiesel = dr.toDecimal(PercentualBiodiesel);
            obj.BeneficioUf = dr.toString(Beneficio_UF);

            return obj;
        }

        /// <summary>
        /// Extends fillForSped with the joined readers. The Custo1 value read by fillForSped is
        /// replaced by the result of the SPED price reader.
        /// </summary>
        public ProdutoSpedViewModel fillForJoinSped(SqlDataReader dr)
        {
            var obj = fillForSped(dr);
            obj.EstoqueAtual = EstoqueAtualSpedDR.fillForSped(dr);
            obj.Unidade = UnidadeVendaDR.fillForSped(dr);            
            obj.Custo1 = ProdutoPrecoSpedDR.fillForSped(dr);
            obj.FatorUnidade = UnidadeFatorSped.fillForSped(dr);
            // Size and color are set on the SelectedGrade object returned by the grade reader, so
            // the grade must be filled first.
            obj.SelectedGrade = ProdutoGradeDR.fillForSped(dr: dr);
            obj.SelectedGrade.Tamanho = ProdutoGradeDR.TamanhoDR.fillForSped(dr);
            obj.SelectedGrade.Cor = ProdutoGradeDR.CorDR.fillForSped(dr);
            obj.CestObj = CESTDR.fillForSped(dr);
            return obj;
        }

        /// <summary>
        /// Unqualified list of the seventeen SPED product columns, the same set that
        /// buildIndexForSped resolves.
        /// </summary>
        public string selectForSped()
            => $@"{SqlField.get(() => Ide)},
                            {SqlField.get(() => Codigo)},
                            {SqlField.get(() => Nome)},
                            {SqlField.get(() => Tipo)},
                            {SqlField.get(() => Custo1)},
                            {SqlField.get(() => Codigo_EAN)},
                            {SqlField.get(() => NCM)},
                            {SqlField.get(() => ClasseImposto__Ide)},
                            {SqlField.get(() => Fator)},
                            {SqlField.get(() => Produto_Especifico)},
                            {SqlField.get(() => TipoMercadoria)},
                            {SqlField.get(() => CProdANP)},
                            {SqlField.get(() => Origem_Mercadoria)},
                            {SqlField.get(() => Fator_Unidade__Ide)},
                            {SqlField.get(() => Fabricado)},
                            {SqlField.get(() => PercentualBiodiesel)},
                            {SqlField.get(() => Beneficio_UF)}";

        /// <summary>
        /// Product SPED columns, then stock, price, sale unit, grade, size, color, factor unit
        /// under its alias, and CEST.
        /// </summary>
        public string selectCompleteForSped() 
            => $@"{selectForSped()},
                {EstoqueAtualSpedDR.selectForSped()}, 
                {ProdutoPrecoSpedDR.selectForSped()}, 
                {UnidadeVendaDR.selectForSped()}, 
                {ProdutoGradeDR.selectForSped()},
                {ProdutoGradeDR.TamanhoDR.selectForSped()}, 
                {ProdutoGradeDR.CorDR.selectForSped()},
                {UnidadeFatorSped.selectForSped(ALIAS_UNIDADEFATOR)},
                {CESTDR.selectForSped()}";
        
        /// <summary>
        /// Inner joins on stock and sale unit drop products without a matching stock row or unit. A
        /// product yields one row per matching stock row. Grade is reached through the stock row's
        /// grade code, and size and color through the grade. The two filters appended after the
        /// price join's condition restrict which price rows match without removing products from
        /// the left join. The factor unit is joined with the same alias used in indexing.
        /// </summary>
        public string joinCompleteForSped()
            => $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.InnerJoin, EstoqueAtualSpedDR.TABLE_ALIAS, () => Ide, () => EstoqueAtualSpedDR.Produto__Ide, TABLE_ALIAS)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, ProdutoGradeDR.TABLE_ALIAS, () => Estoque_AtualDR.Produto__Codigo_Grade, () => ProdutoGradeDR.Codigo)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => ProdutoGradeDR.Tamanho__Ide, () => ProdutoGradeDR.TamanhoDR.Ide)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, ProdutoGradeDR.CorDR.TABLE_ALIAS, () => ProdutoGradeDR.Cor__Ide, () => ProdutoGradeDR.CorDR.Ide)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, ProdutoPrecoSpedDR.TABLE_ALIAS, () => Ide, () => ProdutoPrecoSpedDR.Produto__Ide)} 
                             AND {SqlFilter.equal(()=> ProdutoPrecoDR.TabelaPreco__Ide)} AND {SqlFilter.notEqual(()=> ProdutoPrecoDR.Status)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.InnerJoin, UnidadeVendaDR.TABLE_ALIAS, () => Unidade_Venda__Ide, () => UnidadeVendaDR.Ide)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, UnidadeFatorSped.TABLE_ALIAS, () => Fator_Unidade__Ide, () => UnidadeFatorSped.Ide, customJoinField: ALIAS_UNIDADEFATOR)}
                             {SqlJoin.join(SqlJoin.TIPO_JOIN.Left, CESTDR.TABLE_ALIAS, () => CEST, () => CESTDR.Ide)}";

        /// <summary>
        /// Indexes the promotional-campaign layout without an alias: identifier, codes with sort
        /// columns, name and promotion type.
        /// </summary>
        public void buildIndexForCampanhaPromocional(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Codigo_Ordenacao = SqlFunction.getIndex(() => Codigo_Ordenacao, dr);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr);
            Codigo_Fabricante1_Ordenacao  = SqlFunction.getIndex(() => Codigo_Fabricante1_Ordenacao, dr);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr);
            Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => Codigo_Fabricante2_Ordenacao, dr);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr);
            Codigo_EAN_Ordenacao = SqlFunction.getIndex(() => Codigo_EAN_Ordenacao, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Tipo_Promocao = SqlFunction.getIndex(() => Tipo_Promocao, dr);
        }
        
        /// <summary>
        /// Adds the promotion reader's columns. fillFromCampanhaPromocional needs them, but
        /// fillForCampanhaPromocional does not.
        /// </summary>
        public void buildIndexFromCampanhaPromocional(SqlDataReader dr)
        {
            buildIndexForCampanhaPromocional(dr);
            ProdutoPromocaoDR.buildIndexForCampanhaPromocional(dr);
        }

        /// <summary>
        /// Reads products already in a campaign, setting IsNovo to false and reading the
        /// promotion's closed flag and status. It requires buildIndexFromCampanhaPromocional,
        /// because the ProdutoPromocaoDR ordinals are set only there.
        /// </summary>
        public ProdutoCampanhaPromocionalViewModel fillFromCampanhaPromocional(SqlDataReader dr)
        {
            var produto = getFillProdutoCampanhaPromocional(dr, false);
            produto.EncerradoCampanhaPromocional = dr.toBool(ProdutoPromocaoDR.EncerradoCampanhaPromocional);
            produto.Status = dr.toInt(ProdutoPromocaoDR.Status);

            return produto;
        }
        
        /// <summary>
        /// Marks rows as new campaign entries (IsNovo true) and reads no promotion columns, so
        /// buildIndexForCampanhaPromocional is enough.
        /// </summary>
        public ProdutoCampanhaPromocionalViewModel fillForCampanhaPromocional(SqlDataReader dr)
            => getFillProdutoCampanhaPromocional(dr, true);

        /// <summary>
        /// Shared mapping for both campaign reads. Only the isNovo argument differs between
        /// callers.
        /// </summary>
        private ProdutoCampanhaPromocionalViewModel getFillProdutoCampanhaPromocional(SqlDataReader dr, 
            bool isNovo)
            => new ProdutoCampanhaPromocionalViewModel()
            {
                Ide = dr.toGuid(Ide),
                Codigo = dr.toString(Codigo),
                CodigoOrdenacao = dr.toString(Codigo_Ordenacao),
                CodigoFabricante1 = dr.toString(Codigo_Fabricante1),
                CodigoFabricante1Ordenacao = dr.toString(Codigo_Fabricante1_Ordenacao),
                CodigoFabricante2 = dr.toString(Codigo_Fabricante2),
                CodigoFabricante2Ordenacao = dr.toString(Codigo_Fabricante2_Ordenacao),
                CodigoEan = dr.toString(Codigo_EAN),
                CodigoEanOrdenacao = dr.toString(Codigo_EAN_Ordenacao),
                Nome = dr.toString(Nome),
                TipoPromocao = dr.toInt(Tipo_Promocao),
                IsNovo = isNovo
            };

        /// <summary>
        /// Writes ordinals into the nested price, stock, class and photo readers as well as into
        /// product fields. Afterwards those readers point into this query's layout until they are
        /// indexed again.
        /// </summary>
        public void buildIndexSyncProdutoElnemex(SqlDataReader dr)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            ProdutoPrecoDR.Preco = SqlFunction.getIndex(() => ProdutoPrecoDR.Preco, dr);
            Inativo = SqlFunction.getIndex(() => Inativo, dr);
            Estoque_AtualDR.Qtde = SqlFunction.getIndex(() => Estoque_AtualDR.Qtde, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Obs = SqlFunction.getIndex(() => Obs, dr);
            ClasseDR.Nome = SqlFunction.getIndex(() => ClasseDR.Nome, dr);
            FotoDR.Imagem = SqlFunction.getIndex(() => FotoDR.Imagem, dr);
            Status = SqlFunction.getIndex(() => Status, dr);
            Ide = SqlFunction.getIndex(() => Ide, dr);
            SincronizarNuvemShop = SqlFunction.getIndex(() => SincronizarNuvemShop, dr);
            IdTelriBex = SqlFunction.getIndex(() => IdTelriBex, dr);
        }

        /// <summary>
        /// Maps the sync row to the input model, with price, stock, class name and photo taken
        /// through the nested readers' ordinals.
        /// </summary>
        public ProdutoElneMexInputModel fillSyncProdutoElneMex(SqlDataReader dr)
        {
            var produtoElneMex = new ProdutoElneMexInputModel();

            produtoElneMex.CodPdv = dr.toString(Codigo);
            produtoElneMex.ValorUnit = dr.toDecimal(ProdutoPrecoDR.Preco);
            produtoElneMex.Inativo = dr.toBool(Inativo);
            produtoElneMex.EstoqueAtual__Qtde = dr.toDecimal(Estoque_AtualDR.Qtde);
            produtoElneMex.Name = dr.toString(Nome);
            produtoElneMex.Description = dr.toString(Obs);
            // When the class name reads as empty, CategoryName gets SemCategoria. Otherwise the
            // column is read a second time and used as is.
            produtoElneMex.CategoryName = dr.toString(ClasseDR.Nome).isEmpty() ? SemCategoria : dr.toString(ClasseDR.Nome);
            // The photo bytes are turned into base64 text by the toStringBase64 extension.
            produtoElneMex.PhotoBase64 = dr.toByteArray(FotoDR.Imagem).toStringBase64();
            produtoElneMex.Status = dr.toInt(Status);
            produtoElneMex.Produto__Ide = dr.toGuid(Ide);
            produtoElneMex.SincronizarNuvemShop = dr.toBool(SincronizarNuvemShop);
            produtoElneMex.IdTelriBex = dr.toString(IdTelriBex);

            return produtoElneMex;
        }

        /// <summary>
        /// Fills the gourmet view from ordinals resolved by buildIndexJoinForGourmetView, including
        /// the photo and the price reader's price and encarte fields.
        /// </summary>
        public ProdutoGourmetPorClassificacaoMercadologicaViewModel fillForGourmetView(SqlDataReader dr)
        {
            var model = new ProdutoGourmetPorClassificacaoMercadologicaViewModel();

            model.Ide = dr.toGuid(Ide);
            model.Codigo = dr.toString(Codigo);
            model.Nome = dr.toString(Nome);
            model.UtilizaKit = dr.toBool(UtilizaKit);
            model.Combinado = dr.toBool(Combinado);
            model.Qtde_Decimal = dr.toInt(Qtde_Decimal);
            model.Venda_Por_Preco = dr.toBool(Venda_Por_Preco);
            model.Foto = dr.toByteArray(FotoDR.Imagem);
            model.Preco = dr.toDecimal(ProdutoPrecoDR.Preco);
            // Encarte start and end dates and the encarte price come from the price reader's
            // ordinals set in buildIndexJoinForGourmetView.
            model.EncarteInicio = dr.toDateTime(ProdutoPrecoDR.EncarteInicio);
            model.EncarteFim = dr.toDateTime(ProdutoPrecoDR.EncarteFim);
            model.PrecoEncarte = dr.toDecimal(ProdutoPrecoDR.PrecoEncarte);
            
            return model;
        }

        /// <summary>
        /// Resolves product columns and, like the sync index, writes the photo and price ordinals
        /// into the nested readers. Ordinals are resolved without an alias.
        /// </summary>
        public void buildIndexJoinForGourmetView(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            UtilizaKit = SqlFunction.getIndex(() => UtilizaKit, dr);
            Combinado = SqlFunction.getIndex(() => Combinado, dr);
            Qtde_Decimal = SqlFunction.getIndex(() => Qtde_Decimal, dr);
            Venda_Por_Preco = SqlFunction.getIndex(() => Venda_Por_Preco, dr);
            FotoDR.Imagem = SqlFunction.getIndex(() => FotoDR.Imagem, dr);
            ProdutoPrecoDR.Preco = SqlFunction.getIndex(() => ProdutoPrecoDR.Preco, dr);
            ProdutoPrecoDR.EncarteInicio = SqlFunction.getIndex(() => ProdutoPrecoDR.EncarteInicio, dr);
            ProdutoPrecoDR.EncarteFim = SqlFunction.getIndex(() => ProdutoPrecoDR.EncarteFim, dr);
            ProdutoPrecoDR.PrecoEncarte = SqlFunction.getIndex(() => ProdutoPrecoDR.PrecoEncarte, dr);
        }

        /// <summary>
        /// Reads only identifier, code and the price-decimals setting, with the decimals value as
        /// int.
        /// </summary>
        public ProdutoRelacionadoViewModel fillForProdutoRelacionado(SqlDataReader dr)
        {
            var model = new ProdutoRelacionadoViewModel()
            {
                Ide = dr.toGuid(Ide),
                Codigo = dr.toString(Codigo),
                PrecoDecimal = dr.toInt(Preco_Decimal)
            };
            
            return model;
        }

        public void buildIndexForProdutoRelacionado(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Preco_Decimal = SqlFunction.getIndex(() => Preco_Decimal, dr);
        }

        /// <summary>
        /// Indexes the stock row's identifiers, filial and grade code from Estoque_AtualDR, plus
        /// decimals and the four product codes, without an alias.
        /// </summary>
        public void buildIndexCalculoEstoqueMinimoIdealLote(SqlDataReader dr)
        {
            Qtde_Decimal = SqlFunction.getIndex(() => Qtde_Decimal, dr);
            Estoque_AtualDR.Ide = SqlFunction.getIndex(() => Estoque_AtualDR.Ide, dr);
            Estoque_AtualDR.Produto__Ide = SqlFunction.getIndex(() => Estoque_AtualDR.Produto__Ide, dr);
            Estoque_AtualDR.ProdutoGrade__Ide = SqlFunction.getIndex(() => Estoque_AtualDR.ProdutoGrade__Ide, dr);
            Estoque_AtualDR.Filial = SqlFunction.getIndex(() => Estoque_AtualDR.Filial, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr);
            Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr);
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr);
            Estoque_AtualDR.Produto__Codigo_Grade = SqlFunction.getIndex(() => Estoque_AtualDR.Produto__Codigo_Grade, dr);
        }

        /// <summary>
        /// Builds one model per stock row. The identifiers come from the stock table, not from the
        /// product.
        /// </summary>
        public CalcularEstoqueMinimoProdutoViewModel fillJoinCalculoEstoqueMinimoIdealLote(SqlDataReader dr)
        {
            var model = new CalcularEstoqueMinimoProdutoViewModel();

            model.QtdeDecimal = dr.toInt(Qtde_Decimal);
            model.EstoqueAtual__Ide = dr.toGuid(Estoque_AtualDR.Ide);
            model.ProdutoIde = dr.toGuid(Estoque_AtualDR.Produto__Ide);
            model.ProdutoGradeIde = dr.toGuid(Estoque_AtualDR.ProdutoGrade__Ide);
            model.Filial = dr.toInt(Estoque_AtualDR.Filial);
            // All four code columns are passed to getCodigoPadraoFilial and only its result is
            // stored. Every one of them must still be indexed.
            model.CodigoPadraoFilial = Entity.Produto.getCodigoPadraoFilial(dr.toString(Codigo), dr.toString(Codigo_Fabricante1), 
                dr.toString(Codigo_Fabricante2), dr.toString(Codigo_EAN));
            model.CodigoGrade = dr.toString(Estoque_AtualDR.Produto__Codigo_Grade);

            return model;
        }

        /// <summary>
        /// Indexes only one code column among Codigo_Fabricante1, Codigo_Fabricante2 and Codigo,
        /// chosen by the logged-in filial; the other two keep whatever ordinal they already held.
        /// Unlike getCodigoPrioritario, EAN priority has no branch here, so such a filial falls to
        /// Codigo. Codigo_EAN is indexed in every case.
        /// </summary>
        public void buildIndexForSyncMobile(SqlDataReader dr)
        {
            if (Entity.Login.get.Filial.isPriorizarCodigoFabricante1())
                Codigo_Fabricante1 = SqlFunction.getIndex(() => Codigo_Fabricante1, dr);
            else if (Entity.Login.get.Filial.isPriorizarCodigoFabricante2())
                Codigo_Fabricante2 = SqlFunction.getIndex(() => Codigo_Fabricante2, dr);
            else
                Codigo = SqlFunction.getIndex(() => Codigo, dr);

            Ide = SqlFunction.getIndex(() => Ide, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            // The EAN ordinal is resolved regardless of the code priority chosen above.
            Codigo_EAN = SqlFunction.getIndex(() => Codigo_EAN, dr);
            // Price and photo ordinals are written into the nested price and photo readers,
            // replacing values set by any earlier index call.
            ProdutoPrecoDR.Preco = SqlFunction.getIndex(() => ProdutoPrecoDR.Preco, dr);
            Qtde_Decimal = SqlFunction.getIndex(() => Qtde_Decimal, dr);
            Inativo = SqlFunction.getIndex(() => Inativo, dr);
            FotoDR.Imagem = SqlFunction.getIndex(() => FotoDR.Imagem, dr);
            FotoDR.FotoUrl = SqlFunction.getIndex(() => FotoDR.FotoUrl, dr);
        }

        #endregion
        
    }
}

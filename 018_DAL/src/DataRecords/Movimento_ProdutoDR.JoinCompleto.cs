/*
 * Supplies the SQL pieces for movement-item queries and turns their result rows into entities and
 * view models. Each query shape has a pair of methods: a buildIndex method looks up column
 * ordinals in the SqlDataReader and stores them in the same-named fields of this record or its
 * nested records, and a fill method reads each row through those stored ordinals. A buildIndex
 * method must run on a reader before its fill method is used on that reader's rows. Because the
 * ordinal fields are shared, calling a different buildIndex method overwrites ordinals that an
 * earlier pair relied on. joinForMovimentoProdutoComplete and orderByForMovimentoProdutoComplete
 * build the complete-item query that the JoinCompleto pair reads.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Entity.Models.Input.MovimentoProdutoInputModels;
using Entity.Models.View.MovimentoProdutoViewModels;
using Entity.Models.View.ProdutoPrecoViewModels;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class Movimento_ProdutoDR : Movimento_ProdutoCoreDR
    {
        /// <summary>
        /// Builds the join chain that loads a movement item with its product, seller, till and
        /// product detail tables. Every join is INNER but the composition's, which a plain product
        /// lacks, so an item whose product, seller, till, unit, class, brand, grade or other joined
        /// row is missing is left out of the result entirely.
        /// </summary>
        public string joinForMovimentoProdutoComplete()
        {
            // Seller, till, sale unit, factor unit, taxable unit and both classification joins get
            // custom aliases; the seller, till, unit and classification aliases must match the
            // ones passed to buildIndexJoinMovimentoProdutoComplete, or the column lookups there
            // will not find these tables. The till join takes Caixa__Ide from the seller row, not
            // from the item. On the grade join the status test sits in the join condition, so with
            // INNER an item whose grade row is marked EXCLUIDO is dropped. On the LEFT composition
            // join the same test only nulls the composition columns and keeps the item.
            var sql = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoDR.Ide, TABLE_ALIAS)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, VendedorDR.TABLE_ALIAS, () => Vendedor__Ide, () => VendedorDR.Ide, "", customJoinField: aliasVndMovProd)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, VendedorDR.CaixaDR.TABLE_ALIAS, () => VendedorDR.Caixa__Ide, () => VendedorDR.CaixaDR.Ide, "", aliasVndMovProd, aliasCxVndMovProd)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => ProdutoDR.Unidade_Venda__Ide, () => ProdutoDR.Unidade_VendaDR.Ide, customJoinField: aliasUnVnd)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.Unidade_FatorDR.TABLE_ALIAS, () => ProdutoDR.Fator_Unidade__Ide, () => ProdutoDR.Unidade_FatorDR.Ide, customJoinField: aliasUnFat)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.UnidadeTributavelDR.TABLE_ALIAS, () => ProdutoDR.UnidadeTributavel__Ide, () => ProdutoDR.UnidadeTributavelDR.Ide, customJoinField: aliasUnTrb)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.ClasseDR.TABLE_ALIAS, () => ProdutoDR.Classe__Ide, () => ProdutoDR.ClasseDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.SubclasseDR.TABLE_ALIAS, () => ProdutoDR.Subclasse__Ide, () => ProdutoDR.SubclasseDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.FamiliaDR.TABLE_ALIAS, () => ProdutoDR.Familia__Ide, () => ProdutoDR.FamiliaDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.GrupoDR.TABLE_ALIAS, () => ProdutoDR.Grupo__Ide, () => ProdutoDR.GrupoDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.Classificacao_MercadologicaDR.TABLE_ALIAS, () => ProdutoDR.Classificacao_Mercadologica__Ide, () => ProdutoDR.Classificacao_MercadologicaDR.Ide, customJoinField: aliasClassMercad)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.Combinado_ClassificacaoDR.TABLE_ALIAS, () => ProdutoDR.Combinado_Classificacao__Ide, () => ProdutoDR.Combinado_ClassificacaoDR.Ide, customJoinField: aliasClassMercadComb)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.CestDR.TABLE_ALIAS, () => ProdutoDR.CEST, () => ProdutoDR.CestDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.MarcaDR.TABLE_ALIAS, () => ProdutoDR.Marca, () => ProdutoDR.MarcaDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.Area_ImpressaoDR.TABLE_ALIAS, () => ProdutoDR.Area_Impressao__Ide, () => ProdutoDR.Area_ImpressaoDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.ClasseImpostoDR.TABLE_ALIAS, () => ProdutoDR.ClasseImposto__Ide, () => ProdutoDR.ClasseImpostoDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoGradeDR.TABLE_ALIAS, () => Produto__Codigo_Grade, () => ProdutoGradeDR.Codigo, "")} AND {SqlField.tableAndField<int>(() => ProdutoGradeDR.Status)} <> {Util.Enumerators.Registro.Status.EXCLUIDO.toInt()}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => ProdutoGradeDR.Tamanho__Ide, () => ProdutoGradeDR.TamanhoDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoGradeDR.CorDR.TABLE_ALIAS, () => ProdutoGradeDR.Cor__Ide, () => ProdutoGradeDR.CorDR.Ide)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, ProdutoComposicaoDR.TABLE_ALIAS, () => ProdutoDR.Ide, () => ProdutoComposicaoDR.Produto__Ide)} AND {SqlField.tableAndField<int>(() => ProdutoComposicaoDR.Status)} <> {Util.Enumerators.Registro.Status.EXCLUIDO.toInt()}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.InformacaoNutricionalDR.TABLE_ALIAS, () => ProdutoDR.InformacaoNutricional__Ide, () => ProdutoDR.InformacaoNutricionalDR.Ide)}";

            return sql;
        }

        public string orderByForMovimentoProdutoComplete() => SqlOrderBy.ascending(() => Movimento__Ide) + ", " +
                                                              SqlOrderBy.ascending(() => Linha);

        public void buildIndexJoinMovimentoProdutoComplete(SqlDataReader dr, string alias = null)
        {
            // Indexes the item's own columns first, then every joined table whose entity is filled
            // in fillItemJoinMovimentoProdutoComplete; the seller, till, unit and classification
            // calls pass the aliases used in the join so their columns resolve under those names.
            buildIndex(dr);
            ProdutoDR.buildIndex(dr);
            VendedorDR.buildIndex(dr, aliasVndMovProd);
            VendedorDR.CaixaDR.buildIndex(dr, aliasCxVndMovProd);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr, aliasUnVnd);
            ProdutoDR.Unidade_FatorDR.buildIndex(dr, aliasUnFat);
            ProdutoDR.ClasseDR.buildIndex(dr);
            ProdutoDR.SubclasseDR.buildIndex(dr);
            ProdutoDR.FamiliaDR.buildIndex(dr);
            ProdutoDR.GrupoDR.buildIndex(dr);
            ProdutoDR.Classificacao_MercadologicaDR.buildIndex(dr, aliasClassMercad);
            ProdutoDR.CestDR.buildIndex(dr);
            ProdutoDR.MarcaDR.buildIndex(dr);
            ProdutoDR.Area_ImpressaoDR.buildIndex(dr);
            ProdutoDR.ClasseImpostoDR.buildIndex(dr);
            ProdutoGradeDR.buildIndex(dr);
            ProdutoGradeDR.TamanhoDR.buildIndex(dr);
            ProdutoGradeDR.CorDR.buildIndex(dr);
            ProdutoDR.Combinado_ClassificacaoDR.buildIndex(dr, aliasClassMercadComb);
        }

        public Movimento_Produto fillItemJoinMovimentoProdutoComplete(SqlDataReader dr, string alias = null)
        {
            // fill uses the ordinals stored by buildIndexJoinMovimentoProdutoComplete, so that
            // method must have run on this reader. The order of steps matters: entity.Produto must
            // be filled before its sub-objects are attached, SelectedGrade before Tamanho and Cor,
            // and Vendedor before CaixaPadrao, since each later line writes into the object the
            // earlier one created.
            var entity = fill(dr);
            entity.Produto = ProdutoDR.fill(dr);
            entity.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);
            entity.Produto.Fator_Unidade = ProdutoDR.Unidade_FatorDR.fill(dr);
            entity.Produto.objClasse = ProdutoDR.ClasseDR.fill(dr);
            entity.Produto.objSubclasse = ProdutoDR.SubclasseDR.fill(dr);
            entity.Produto.objFamilia = ProdutoDR.FamiliaDR.fill(dr);
            entity.Produto.objGrupo = ProdutoDR.GrupoDR.fill(dr);
            entity.Produto.Classificacao_Mercadologica = ProdutoDR.Classificacao_MercadologicaDR.fill(dr);
            entity.Produto.Combinado_Classificacao = ProdutoDR.Combinado_ClassificacaoDR.fill(dr);
            entity.Produto.CESTobj = ProdutoDR.CestDR.fill(dr);
            entity.Produto.objMarca = ProdutoDR.MarcaDR.fill(dr);
            entity.Produto.Area_Impressao = ProdutoDR.Area_ImpressaoDR.fill(dr);
            entity.Produto.ClasseImposto = ProdutoDR.ClasseImpostoDR.fill(dr);
            entity.Produto.SelectedGrade = ProdutoGradeDR.fill(dr);
            entity.Produto.SelectedGrade.Tamanho = ProdutoGradeDR.TamanhoDR.fill(dr);
            entity.Produto.SelectedGrade.Cor = ProdutoGradeDR.CorDR.fill(dr);
            entity.Vendedor = VendedorDR.fill(dr);
            entity.Vendedor.CaixaPadrao = VendedorDR.CaixaDR.fill(dr);
            return entity;
        }

        /// <summary>
        /// Stores the ordinal of each column in the field that names it; the int kept in
        /// Efetivado_Estoque_Data is a reader position, not a date.
        /// </summary>
        internal void buildIndexGraficoDiarioVendaByProduto(SqlDataReader dr, string alias = null)
        {
            Efetivado_Estoque_Data = SqlFunction.getIndex<int>(() => Efetivado_Estoque_Data, dr, alias);
            Qtde = SqlFunction.getIndex<int>(() => Qtde, dr, alias);
        }

        internal Movimento_Produto fillGraficoDiarioVendaByProduto(SqlDataReader dr)
        {
            // Builds a bare entity with only the date and quantity; every other property keeps its
            // default.
            var entity = new Movimento_Produto();
            entity.Efetivado_Estoque_Data = dr.toDateTime(Efetivado_Estoque_Data);
            entity.Qtde = dr.toDecimal(Qtde);
            return entity;
        }

        /// <summary>
        /// Reads Efetivado_Estoque_Data, Qtde and Valor_Final through their stored ordinals.
        /// buildIndexGraficoDiarioVendaByProduto sets only the first two, so Valor_Final must
        /// already hold an ordinal valid for this reader.
        /// </summary>
        internal Movimento_Produto fillGraficoVendaPorHora(SqlDataReader dr)
        {
            var entity = new Movimento_Produto();
            entity.Efetivado_Estoque_Data = dr.toDateTime(Efetivado_Estoque_Data);
            entity.Qtde = dr.toDecimal(Qtde);
            entity.Valor_Final = dr.toDecimal(Valor_Final);
            return entity;
        }

        /// <summary>
        /// Indexes the key and the four stock flags that fillByIdeForBridge reads.
        /// </summary>
        public void buildIndexByIdeForBridge(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Efetivado_Estoque = SqlFunction.getIndex<int>(() => Efetivado_Estoque, dr, alias);
            Efetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => Efetivado_Estoque_Bridge, dr, alias);
            Desefetivado_Estoque = SqlFunction.getIndex<int>(() => Desefetivado_Estoque, dr, alias);
            Desefetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => Desefetivado_Estoque_Bridge, dr, alias);
        }

        /// <summary>
        /// The item key is read as a Guid and each stock flag as a bool, giving the bridge the
        /// applied and reverted stock state on both sides.
        /// </summary>
        public MovimentoProdutoSyncBridgeViewModel fillByIdeForBridge(SqlDataReader dr)
        {
            var entity = new MovimentoProdutoSyncBridgeViewModel();
            entity.Ide = dr.toGuid(Ide);
            entity.EfetivadoEstoque = dr.toBool(Efetivado_Estoque);
            entity.EfetivadoEstoqueBridge = dr.toBool(Efetivado_Estoque_Bridge);
            entity.DesefetivadoEstoque = dr.toBool(Desefetivado_Estoque);
            entity.DesefetivadoEstoqueBridge = dr.toBool(Desefetivado_Estoque_Bridge);
            return entity;
        }

        /// <summary>
        /// The price ordinal is kept on the nested ProdutoPrecoDR, so the query must expose the
        /// price column under the name that record looks up. No alias is passed, so columns resolve
        /// by their plain names.
        /// </summary>
        public void buildIndexPrecoForContagem(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr);            
            ProdutoDR.ProdutoPrecoDR.Preco = SqlFunction.getIndex<int>(() => ProdutoDR.ProdutoPrecoDR.Preco, dr);
        }

        /// <summary>
        /// Pairs each movement item key with one price; a reader holding several price rows per
        /// item yields one view model per row.
        /// </summary>
        public PrecoForContagemViewModel fillPrecoForContagem(SqlDataReader dr)
        {
            var entity = new PrecoForContagemViewModel();
            entity.MovimentoProdutoIde = dr.toGuid(Ide);
            entity.Preco = dr.toDecimal(ProdutoDR.ProdutoPrecoDR.Preco);

            return entity;
        }

        /// <summary>
        /// Indexes the two bridge flags and Liberar_Movimento for fillSaveForBridge.
        /// </summary>
        public void buildIndexSaveForBriddge(SqlDataReader dr)
        {
            Efetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => Efetivado_Estoque_Bridge, dr);
            Desefetivado_Estoque_Bridge = SqlFunction.getIndex<int>(() => Desefetivado_Estoque_Bridge, dr);
            Liberar_Movimento = SqlFunction.getIndex<int>(() => Liberar_Movimento, dr);
        }

        /// <summary>
        /// Liberar_Movimento is read as an int rather than a bool, so any value it holds passes
        /// through unchanged.
        /// </summary>
        public MovimentoProdutoSaveToBridgeViewModel fillSaveForBridge(SqlDataReader dr)
        {
            var entity = new MovimentoProdutoSaveToBridgeViewModel();
            entity.Efetivado_Estoque_Bridge = dr.toBool(Efetivado_Estoque_Bridge);
            entity.Desefetivado_Estoque_Bridge = dr.toBool(Desefetivado_Estoque_Bridge);
            entity.Liberar_Movimento = dr.toInt(Liberar_Movimento);

            return entity;
        }

        /// <summary>
        /// Only the parent movement key column is indexed; the query may return nothing else.
        /// </summary>
        public void buildIndexMovimentoForEntregaProgramada(SqlDataReader dr)
        {
            Movimento__Ide = SqlFunction.getIndex<int>(() => Movimento__Ide, dr);
        }

        /// <summary>
        /// Returns just the parent movement key of the row, with no entity built around it.
        /// </summary>
        public Guid fillMovimentoForEntregaProgramada(SqlDataReader dr)
        {
            var ide = dr.toGuid(Movimento__Ide);
            return ide;
        }

        /// <summary>
        /// These ordinals are stored on the nested MovimentoDR and ProdutoDR, so this call
        /// overwrites any ordinals those records held from an earlier buildIndex on another reader.
        /// </summary>
        public void buildIndexProdutoDevolvido(SqlDataReader dr)
        {
            MovimentoDR.Ide = SqlFunction.getIndex<int>(() => MovimentoDR.Ide, dr);
            MovimentoDR.Sequencia = SqlFunction.getIndex<int>(() => MovimentoDR.Sequencia, dr);
            ProdutoDR.Nome = SqlFunction.getIndex<int>(() => ProdutoDR.Nome, dr);
            MovimentoDR.Data = SqlFunction.getIndex<int>(() => MovimentoDR.Data, dr);
        }

        /// <summary>
        /// The movement's Ide and Data are reported as the return's key and date, and the product
        /// name and movement sequence come from the same row.
        /// </summary>
        public MovimentoProdutoDevolvidoViewModel fillProdutoDevolvido(SqlDataReader dr)
        {
            var entity = new MovimentoProdutoDevolvidoViewModel();
            entity.IdeDevolucao = dr.toGuid(MovimentoDR.Ide);
            entity.Sequencia = dr.toInt(MovimentoDR.Sequencia);
            entity.NomeProduto = dr.toString(ProdutoDR.Nome);
            entity.DataDevolucao = dr.toDateTime(MovimentoDR.Data);

            return entity;
        }
    }
}

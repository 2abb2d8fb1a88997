/*
 * Reads Estoque_Atual query results from a SqlDataReader into entities and view models for several
 * screens: order picking, Sped output, minimum stock with and without grade, ticket location,
 * filial selection and product stock search. Each query shape has a build method and a fill
 * method. The build method looks up column positions in the reader and stores them in this
 * record's own fields, and in related records such as FilialDR, CorDR and TamanhoDR. The fill
 * method then reads the current row through those positions, so the build must run on the reader
 * before its fill. Because every shape writes to the same fields, another shape's build rebinds
 * them.
 */
using System;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using Entity.Models.View.EstoqueAtualViewModels;

namespace DAL.DataRecords {
    /// <summary>
    ///  Data record da entidade de domÌnio: Estoque_Atual&lt;br /&gt;
    ///  Implementa o tratamento de persistÍncia da entidade Estoque_Atual no banco de dados, instruindo o DataHelper em suas
    ///  operaÁıes de SELECT, INSERT, UPDATE e DELETE.
    ///  <p /> 
    ///  InformaÁıes do banco de dados da entidade Estoque_Atual.&lt;br /&gt;
    ///  Tabela: &lt;b&gt;Estoque_Atual&lt;/b&gt;&lt;br /&gt;
    ///  Chave primaria:  &lt;b&gt;Ide&lt;/b&gt;&lt;br /&gt; 
    /// </summary>
    public class Estoque_AtualDR : Estoque_AtualCoreDR {

        /// <summary>
        /// Preenche o DataRecord com o resultado do listPorProdutoLocalizacao da NF
        /// </summary>
        /// <param name="dr">SqlReader que cont√©m o resultado de listPorProdutoLocalizacao</param>
        /// <returns>Preenche o DataRecord com os dados retornados da fun√ß√£o</returns>
        public override Estoque_Atual fillJoin(SqlDataReader dr) {
            // The base join fill builds the entity first, and then the grade id is added.
            // ProdutoGrade__Ide must therefore hold a valid position for this reader when this
            // runs.
            Estoque_Atual dr_ = base.fillJoin(dr);
            dr_.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            return dr_;
        }

        /// <summary>
        /// Utilizado para preencher os dados do produto na tela de picking para pedido
        /// </summary>
        /// <param name="dr">SqlReader que cont√©m o resultado da query</param>
        /// <param name="alias">O alias da tabela</param>
        public void buildIndexForPedido(SqlDataReader dr, string alias = null) {
            // The optional alias is passed to all three lookups, so all three positions are looked
            // up under the same table alias. The other build methods in this class pass no alias.
            Filial = SqlFunction.getIndex(() => Filial, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
        }

        /// <summary>
        /// Utilizado para preencher os dados do produto no estoque, para retorno do objeto contendo os dados da filial, e a quantidade em estoque
        /// </summary>
        /// <param name="dr">SqlReader que cont√©m o resultado da query</param>
        /// <returns>Retorno os dados da filial, e a quantidade em estoque pertencentes ao Produto/Filial/Qtde Estoque</returns>
        public MovimentoPedidoEstoqueAtualWrapper fillForPedido(SqlDataReader dr) {
            // Reads only the three columns indexed by buildIndexForPedido, so that method must
            // have run on the same reader. Filial is read as an int into Filial__Codigo.
            MovimentoPedidoEstoqueAtualWrapper estoqueAtual = new MovimentoPedidoEstoqueAtualWrapper();
            estoqueAtual.Filial__Codigo = dr.toInt(Filial);
            estoqueAtual.Qtde = dr.toDecimal(Qtde);
            estoqueAtual.Produto__Ide = dr.toGuid(Produto__Ide);
            return estoqueAtual;
        }

        #region M√©todos Gerados para Sped

        #region SELECT
        /// <summary>
        /// The Sped shape indexes a single column, Qtde. This matches the one column selectForSped
        /// returns and the one value fillForSped reads.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr) {
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
        }

        public String selectForSped() {
            // Falls back to an empty string when SqlField.get yields null, so a caller building
            // SQL text from it gets no null.
            return SqlField.get(() => Qtde) ?? "";
        }

        public Decimal fillForSped(SqlDataReader dr) {
            // Returns the bare quantity rather than an entity. For example, a row whose Qtde
            // column holds 12.5 yields 12.5m.
            return dr.toDecimal(Qtde);
        }
        #endregion

        #endregion

        #region Estoque Min√≠mo sem Grade
        /// <summary>
        /// Filial code and name are indexed through FilialDR, so the query must return those filial
        /// columns next to the stock columns. Ide and FilialEfetivaEstoque are indexed too, for the
        /// grid row's reference back to its stock record.
        /// </summary>
        public void buildEstoqueMinimoSemGrade(SqlDataReader dr) {
            FilialDR.Codigo = SqlFunction.getIndex(() => FilialDR.Codigo, dr);
            FilialDR.Nome = SqlFunction.getIndex(() => FilialDR.Nome, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Estoque_Minimo = SqlFunction.getIndex(() => Estoque_Minimo, dr);
            Estoque_Ideal = SqlFunction.getIndex(() => Estoque_Ideal, dr);
            Localizacao = SqlFunction.getIndex(() => Localizacao, dr);
            Ide = SqlFunction.getIndex(() => Ide, dr);
            FilialEfetivaEstoque = SqlFunction.getIndex(() => FilialEfetivaEstoque, dr);
        }

        public ProdutoEstoqueMinimoGridViewModel fillEstoqueMinimoSemGrade(SqlDataReader dr) {
            ProdutoEstoqueMinimoGridViewModel produtoEstoqueMinimoGridViewModel = new ProdutoEstoqueMinimoGridViewModel();
            produtoEstoqueMinimoGridViewModel.Filial__Codigo = dr.toInt(FilialDR.Codigo);
            produtoEstoqueMinimoGridViewModel.Filial__Nome = dr.toString(FilialDR.Nome);
            produtoEstoqueMinimoGridViewModel.Estoque = dr.toDecimal(Qtde);
            produtoEstoqueMinimoGridViewModel.EstoqueMinimo = dr.toDecimal(Estoque_Minimo);
            produtoEstoqueMinimoGridViewModel.EstoqueIdeal = dr.toDecimal(Estoque_Ideal);
            produtoEstoqueMinimoGridViewModel.Localizacao = dr.toString(Localizacao);
            // The Estoque_Atual Ide is stored as IdeEstoqueAtual, so the grid row can identify the
            // stock record it came from.
            produtoEstoqueMinimoGridViewModel.IdeEstoqueAtual = dr.toGuid(Ide);
            produtoEstoqueMinimoGridViewModel.FilialEfetivaEstoque = dr.toInt(FilialEfetivaEstoque);
            produtoEstoqueMinimoGridViewModel.FilialEfetivaEstoque = dr.toInt(FilialEfetivaEstoque);
            return produtoEstoqueMinimoGridViewModel;
        }
        #endregion

        #region Estoque Min√≠mo com Grade
        public void buildEstoqueMinimoComGrade(SqlDataReader dr) {
            // Runs the grade-less indexing first, so the grade query must also return every column
            // that method looks up. It then adds the color, size and grade columns.
            this.buildEstoqueMinimoSemGrade(dr);
            CorDR.Codigo = SqlFunction.getIndex(() => CorDR.Codigo, dr);
            CorDR.Nome = SqlFunction.getIndex(() => CorDR.Nome, dr);
            TamanhoDR.Codigo = SqlFunction.getIndex(() => TamanhoDR.Codigo, dr);
            TamanhoDR.Nome = SqlFunction.getIndex(() => TamanhoDR.Nome, dr);
            ProdutoGrade__Ide = SqlFunction.getIndex(() => ProdutoGrade__Ide, dr);
            Produto__Codigo_Grade = SqlFunction.getIndex(() => Produto__Codigo_Grade, dr);
        }

        public ProdutoEstoqueMinimoGridViewModel fillEstoqueMinimoComGrade(SqlDataReader dr) {
            // Builds the grade-less part of the row first and then adds the grade fields. The
            // reader must have been indexed by buildEstoqueMinimoComGrade, not the SemGrade
            // variant, or the color, size and grade positions are unset.
            ProdutoEstoqueMinimoGridViewModel produtoEstoqueMinimoGridViewModel = fillEstoqueMinimoSemGrade(dr);
            produtoEstoqueMinimoGridViewModel.TamanhoCodigo = dr.toInt(TamanhoDR.Codigo);
            produtoEstoqueMinimoGridViewModel.TamanhoNome = dr.toString(TamanhoDR.Nome);
            produtoEstoqueMinimoGridViewModel.CorCodigo = dr.toInt(CorDR.Codigo);
            produtoEstoqueMinimoGridViewModel.CorNome = dr.toString(CorDR.Nome);
            produtoEstoqueMinimoGridViewModel.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            produtoEstoqueMinimoGridViewModel.ProdutoGrade__Codigo = dr.toString(Produto__Codigo_Grade);
            return produtoEstoqueMinimoGridViewModel;
        }
        #endregion

        #region LocalizacaoProdutoPorFilialForTicket
        /// <summary>
        /// Pairs with buildIndexLocalizacaoProdutoPorFilialForTicket below, which must run on the
        /// reader first. Only the product id and location are read.
        /// </summary>
        public ProdutoEstoqueAtualLocalizacaoForTicketViewModel fillLocalizacaoProdutoPorFilialForTicket(SqlDataReader dr) {
            ProdutoEstoqueAtualLocalizacaoForTicketViewModel produtoEstoqueAtualLocalizacaoForTicketViewModel = new ProdutoEstoqueAtualLocalizacaoForTicketViewModel();

            produtoEstoqueAtualLocalizacaoForTicketViewModel.Produto__Ide = dr.toGuid(Produto__Ide);
            produtoEstoqueAtualLocalizacaoForTicketViewModel.Localizacao = dr.toString(Localizacao);

            return produtoEstoqueAtualLocalizacaoForTicketViewModel;
        }

        public void buildIndexLocalizacaoProdutoPorFilialForTicket(SqlDataReader dr) {
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            Localizacao = SqlFunction.getIndex(() => Localizacao, dr);
        }
        #endregion

        #region EfetivaEstoqueSelecionaFilial
        /// <summary>
        /// Indexes only filial code, filial name and quantity, the three values that
        /// fillEfetivaEstoqueSelecionaFilial reads.
        /// </summary>
        public void buildEfetivaEstoqueSelecionaFilial(SqlDataReader dr) {
            FilialDR.Codigo = SqlFunction.getIndex(() => FilialDR.Codigo, dr);
            FilialDR.Nome = SqlFunction.getIndex(() => FilialDR.Nome, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
        }

        public FilialProdutoEfetivarEstoqueViewModel fillEfetivaEstoqueSelecionaFilial(SqlDataReader dr) {
            FilialProdutoEfetivarEstoqueViewModel filialProdutoEfetivarEstoqueViewModel = new FilialProdutoEfetivarEstoqueViewModel();
            filialProdutoEfetivarEstoqueViewModel.Filial__Codigo = dr.toInt(FilialDR.Codigo);
            filialProdutoEfetivarEstoqueViewModel.Filial__Nome = dr.toString(FilialDR.Nome);
            // The stock quantity is stored as EstoqueAtual__Qtde, next to the filial code and
            // name.
            filialProdutoEfetivarEstoqueViewModel.EstoqueAtual__Qtde = dr.toDecimal(Qtde);
            return filialProdutoEfetivarEstoqueViewModel;
        }
        #endregion

        #region EstoqueProdutoSearch
        /// <summary>
        /// Pairs with buildEstoqueProdutoSearch, which is declared after it but must run first on
        /// the same reader. Filial is read as an int.
        /// </summary>
        public EstoqueProdutoSearchViewModel fillEstoqueProdutoSeach(SqlDataReader dr) {
            EstoqueProdutoSearchViewModel estoqueSearch = new EstoqueProdutoSearchViewModel();
            estoqueSearch.Produto__Ide = dr.toGuid(Produto__Ide);
            estoqueSearch.Filial = dr.toInt(Filial);
            estoqueSearch.Qtde = dr.toDecimal(Qtde);
            return estoqueSearch;
        }

        public void buildEstoqueProdutoSearch(SqlDataReader dr) {
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            Filial = SqlFunction.getIndex(() => Filial, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
        }
        #endregion
    }
}

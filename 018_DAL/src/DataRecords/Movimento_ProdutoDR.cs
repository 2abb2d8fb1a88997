/*
 * Builds the SQL column lists and JOIN clauses for product movement lines and their related
 * records, and maps each result row back into entities. Each query shape comes as a set of four
 * methods. A select method joins the allFields lists of the records involved, and a join method
 * strings SqlJoin clauses together. A buildIndex method resolves each needed column's ordinal on a
 * SqlDataReader and stores it in the record objects, and a fill method reads the current row
 * through those stored ordinals. For one reader, buildIndex must run before any fill, and both
 * must cover the same related records that the select and join brought in.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class Movimento_ProdutoDR : Movimento_ProdutoCoreDR
    {
        public MotivoCancelamentoDR MotivoCancelamentoDR;
        /// <summary>
        /// These aliases are used in pairs: each is passed to allFields in
        /// selectForMovimentoProdutoComplete, and the same alias goes to the same record's
        /// buildIndex in buildIndexJoin. If one side changes without the other, the ordinal lookup
        /// no longer matches the aliased columns the select produced.
        /// </summary>
        private const string aliasVndMovProd = "VndMovProd";
        private const string aliasCxVndMovProd = "CxVndMovProd";
        private const string aliasUnVnd = "UnVnd";
        private const string aliasUnFat = "UnFat";
        private const string aliasUnTrb = "UnTrb";
        private const string aliasClassMercad = "ClassMercad";
        private const string aliasClassMercadComb = "ClassMercadComb";

        /// <summary>
        /// Resolves ordinals for the full column list of selectForMovimentoProdutoComplete, with
        /// one call per record and the same alias constants on the same records. A record added to
        /// one method but not the other leaves its ordinals unresolved or its selected columns
        /// unread.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr);
            ProdutoDR.buildIndex(dr);

            VendedorDR.buildIndex(dr, aliasVndMovProd);

            VendedorDR.CaixaDR.buildIndex(dr, aliasCxVndMovProd);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr, aliasUnVnd);
            ProdutoDR.Unidade_FatorDR.buildIndex(dr, aliasUnFat);
            ProdutoDR.UnidadeTributavelDR.buildIndex(dr, aliasUnTrb);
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
            ProdutoComposicaoDR.buildIndex(dr);
            ProdutoDR.InformacaoNutricionalDR.buildIndex(dr);
        }

        #region localize
        // função para criar uma string com todos os campos da tabela
        public string selectJoinProduto()
        {
            return (allFields() + ", " + ProdutoDR.allFields());
        }

        // função com o join entre Movimento_Produto e Produto
        public string joinProduto()
        {
            // The LEFT join keeps a line whose product row is missing. The ?? means callers always
            // get a string, even if SqlJoin.join returns null.
            return (
                 SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoDR.Ide, TABLE_ALIAS) ?? ""
                 );
        }

        // apenas constrói o índice dos campos na linha recebida de acordo com a posição na tabela
        // e não com a posição na string
        public void buildIndexJoinProduto(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
        }
        #endregion

        #region localize select with joins

        // função para criar uma string com todos os campos da tabela
        public string selectJoinProdutoClasseUnidade()
        {
            return (
                selectJoinProduto() + ", " +
                ProdutoDR.ClasseDR.allFields() + ", " +
                ProdutoDR.Unidade_VendaDR.allFields()
                );
        }

        // função com o join entre Produto e a Classe
        public string joinProdutoClasseUnidade()
        {
            // Class is an INNER join while product is LEFT. Because the class condition compares
            // against the product's class column, a line with no product, or a product with no
            // class, is dropped from the result. The sales unit is LEFT, so a product without one
            // keeps its line with empty unit columns.
            return (joinProduto() + " \r\n            " +
                SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, ProdutoDR.ClasseDR.TABLE_ALIAS, () => ProdutoDR.Classe__Ide, () => ProdutoDR.ClasseDR.Ide, tabelaAliasFrom: "") + "\r\n            " +
                SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => ProdutoDR.Unidade_Venda__Ide, () => ProdutoDR.Unidade_VendaDR.Ide, tabelaAliasFrom: "")
                );
        }

        // apenas constrói o índice dos campos na linha recebida de acordo com a posição na tabela
        // e não com a posição na string
        public void buildIndexJoinProdutoClasse(SqlDataReader dr, string alias = null)
        {
            // Besides product, class and unit, this also resolves Movimento and Cli_For ordinals,
            // because fillJoinProdutoClasse reads them. The query it serves must therefore select
            // those columns as well.
            buildIndexJoinProduto(dr);
            MovimentoDR.buildIndex(dr);
            MovimentoDR.Cli_ForDR.buildIndex(dr);
            ProdutoDR.ClasseDR.buildIndex(dr);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr);
        }

        public Movimento_ProdutoWrapper fillJoinProdutoClasse(SqlDataReader dr)
        {
            var lista = new Movimento_ProdutoWrapper();
            lista.Movimento_Produto = fillJoinProduto(dr);
            // Cli_For is assigned after Movimento because it is set on the Movimento object
            // created in the line just above.
            lista.Movimento = MovimentoDR.fill(dr);
            lista.Movimento.Cli_For = MovimentoDR.Cli_ForDR.fill(dr);
            lista.Produto.objClasse = ProdutoDR.ClasseDR.fill(dr);
            lista.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);

            return lista;
        }

        #endregion

        /* ESPECIAL */
        #region localizeE 
        public string selectWithMovimento(string alias = null)
        {
            // Lists the line, movement and transfer columns. The transfer table is joined only in
            // joinWithMovimentoToHistorico, so this list pairs with that join rather than with
            // joinWithMovimento alone.
            return allFields() + ", " + MovimentoDR.allFields() + ", " + TransferenciaDR.allFields();
        }
        public string joinWithMovimento(string alias = null)
        {
            // INNER join: a line whose movement row is missing is left out of the result.
            return
                SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, () => Movimento__Ide, () => MovimentoDR.Ide, TABLE_ALIAS) ?? "";
        }
        public string selectWithMovimentoToHistorico(string alias = null)
        {
            // Starts from the line, movement and transfer columns and appends each optional
            // record's columns only when its flag is set. The same three flags gate the joins, the
            // ordinals and the reads in the matching Historico methods, so all four steps must see
            // the same flag values. Example: with only NeedsCliFor true, the list gains just
            // Cli_For's columns and the other optional records stay out.
            var sel = selectWithMovimento() ?? "";

            if (NeedsVendedor)
                sel += ", " + VendedorDR.allFields();

            if (MovimentoDR.NeedsCliFor)
                sel += ", " + MovimentoDR.Cli_ForDR.allFields();

            if (MovimentoDR.NeedsOperacao)
                sel += ", " + MovimentoDR.OperacaoDR.allFields();

            return sel;
        }
       
        /// <summary>
        /// The Transferencia join references MovimentoDR.Transferencia__Ide, so it has to come
        /// after the Movimento join. The transfer, seller, customer and operation are LEFT joins:
        /// a line without them is kept, their columns empty.
        /// </summary>
        public string joinWithMovimentoToHistorico(string alias = null)
        {
            var join = joinWithMovimento() ?? "";
            join +=" "+ SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, TransferenciaDR.TABLE_ALIAS, () => MovimentoDR.Transferencia__Ide, () => TransferenciaDR.Ide);

            // The seller is joined on this line's own Vendedor__Ide, while customer and operation
            // are reached through the movement. Operation is matched on Codigo, not on an Ide.
            if (NeedsVendedor)
                join += " " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, VendedorDR.TABLE_ALIAS, () => Vendedor__Ide, () => VendedorDR.Ide);

            if (MovimentoDR.NeedsCliFor)
                join += " " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => MovimentoDR.Cli_For__Ide, () => MovimentoDR.Cli_ForDR.Ide);

            if (MovimentoDR.NeedsOperacao)
                join += " " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, MovimentoDR.OperacaoDR.TABLE_ALIAS, () => MovimentoDR.Operacao__Codigo, () => MovimentoDR.OperacaoDR.Codigo);
          

            return join;
        }
        public Movimento_ProdutoWrapper fillWrapper(SqlDataReader dr)
        {
            // Reads line, movement and product from one row. The reader's ordinals must already be
            // resolved for all three, as buildIndexJoinForHistoricoCliente does.
            var ret = new Movimento_ProdutoWrapper();

            ret.Movimento_Produto = fill(dr);
            ret.Movimento = MovimentoDR.fill(dr);
            ret.Produto = ProdutoDR.fill(dr);

            return ret;
        }
        #endregion
        #region localizeHistorico
        public void buildIndexJoinForHistoricoCliente(SqlDataReader dr, string alias = null)
        {
            // Only the line's own columns are looked up under the alias. Movement and product are
            // resolved with their default names.
            buildIndex(dr, alias);
            MovimentoDR.buildIndex(dr);
            ProdutoDR.buildIndex(dr);
        }
        public Movimento_ProdutoWrapper fillRelacionadosWrapper(SqlDataReader dr)
        {
            // Unlike fillWrapper, the movement is not read here. This matches
            // buildIndexJoinRelacionadosForHistoricoCliente, which resolves only line and product
            // ordinals.
            var ret = new Movimento_ProdutoWrapper();

            ret.Movimento_Produto = fill(dr);
            ret.Produto = ProdutoDR.fill(dr);

            return ret;
        }
        public void buildIndexJoinRelacionadosForHistoricoCliente(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
        }
        public void buildIndexJoinMovimento(SqlDataReader dr, string alias = null)
        {
            // Pairs with the columns of selectWithMovimento and with
            // fillMovimentoProdutoWrapperJoinMovimento. The alias applies only to the line's
            // columns.
            buildIndex(dr,alias);
            MovimentoDR.buildIndex(dr);
            TransferenciaDR.buildIndex(dr);
        }
        public void buildIndexForPedido(SqlDataReader dr, string alias = null)
        {
            // Resolves only the five columns that fillForPedido reads. The ordinals are stored
            // both in MovimentoDR's fields and in this record's own fields. All five are looked up
            // under the same alias, so the query must expose them that way.
            MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);
            MovimentoDR.Efetivado_Data = SqlFunction.getIndex(() => MovimentoDR.Efetivado_Data, dr, alias);
            MovimentoDR.Tipo_Operacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);

        }
        public MovimentoPedidoCompraVendaWrapper fillForPedido(SqlDataReader dr)
        {
            // Builds a flat wrapper with no nested entities, converting each of the five values
            // from the ordinal buildIndexForPedido stored.
            var ret = new MovimentoPedidoCompraVendaWrapper();

            ret.Filial__Codigo = dr.toInt(MovimentoDR.Filial__Codigo);
            ret.EfetivadoData = dr.toDateTime(MovimentoDR.Efetivado_Data);
            ret.TipoOperacao = dr.toString(MovimentoDR.Tipo_Operacao);
            ret.Produto__Ide = dr.toGuid(Produto__Ide);
            ret.Qtde = dr.toDecimal(Qtde);
            
            return ret;
        }
        public void buildIndexJoinMovimentoToHistorico(SqlDataReader dr, string alias = null)
        {
            // The base line, movement and transfer ordinals come first. Then each optional record
            // is resolved under the same flag that added its columns in
            // selectWithMovimentoToHistorico.
            buildIndexJoinMovimento(dr);
            if (NeedsVendedor)
                VendedorDR.buildIndex(dr);
            if (MovimentoDR.NeedsCliFor)
                MovimentoDR.Cli_ForDR.buildIndex(dr);
            if (MovimentoDR.NeedsOperacao)
                MovimentoDR.OperacaoDR.buildIndex(dr);
        }
        public Movimento_ProdutoWrapper fillMovimentoProdutoWrapperJoinMovimento(SqlDataReader dr)
        {
            var ret = new Movimento_ProdutoWrapper();

            // The transfer is filled even when the LEFT join found no row for it, so its columns
            // may be empty.
            ret.Movimento_Produto = fill(dr);
            ret.Movimento = MovimentoDR.fill(dr);
            ret.Transferencia = TransferenciaDR.fill(dr);

            return ret;
        }
        public Movimento_ProdutoWrapper fillMovimentoProdutoWrapperJoinMovimentoToHistorico(SqlDataReader dr)
        {
            // Starts from the line, movement and transfer wrapper. Cli_For and Operacao are set on
            // ret.Movimento, which the base call has already filled, and the seller goes on the
            // wrapper itself.
            var ret = fillMovimentoProdutoWrapperJoinMovimento(dr);
            if (NeedsVendedor)
                ret.Vendedor = VendedorDR.fill(dr);
            if (MovimentoDR.NeedsCliFor)
                ret.Movimento.Cli_For = MovimentoDR.Cli_ForDR.fill(dr);
            if (MovimentoDR.NeedsOperacao)
                ret.Movimento.Operacao  = MovimentoDR.OperacaoDR.fill(dr);

            return ret;
        }
        #endregion

        #region localizePlanoPagamento

        public Movimento_Produto fillJoinProduto(SqlDataReader dr)
        {
            // The line's combination is read into its product: the joined product keeps it.
            var mp = this.fill(dr);
            // Assigning ProdutoDR.fill's result replaces mp.Produto. The grade is therefore saved
            // before that assignment and put back afterwards; without this step it would be lost.
            var grade = mp.Produto.SelectedGrade;
            mp.Produto = ProdutoDR.fill(dr);
            mp.Produto.SelectedGrade = grade;

            return mp;
        }

        #endregion

        #region localizeProdutoAndGrade
        public string selectJoinProdutoAndGrade()
        {
            // Column order follows the records resolved in buildIndexJoinProdutoAndGrade: line,
            // product, grade, colour, size.
            return $@"
                                                       {allFields()}, 
                                                       {ProdutoDR.allFields()}, 
                                                       {ProdutoDR.ProdutoGradeDR.allFields()}, 
                                                       {ProdutoDR.ProdutoGradeDR.CorDR.allFields()}, 
                                                       {ProdutoDR.ProdutoGradeDR.TamanhoDR.allFields()}
                                                       ";
        }
        public string joinProdutoAndGrade()
        {
            // The product is required; grade, colour and size are LEFT joins, so a product
            // without a grade keeps its lines. A cancelled grade is not joined (its ON clause).
            return $@"
                                                 {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER,
                                                            ProdutoDR.TABLE_ALIAS,
                                                            () => Produto__Ide, () => ProdutoDR.Ide,
                                                            TABLE_ALIAS)}
                                                 {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                                            ProdutoDR.ProdutoGradeDR.TABLE_ALIAS,
                                                            () => ProdutoGrade__Ide, () => ProdutoDR.ProdutoGradeDR.Ide)} AND ({SqlField.tableAndField(() => ProdutoGradeDR.Status)} <> {Util.Enumerators.Registro.Status.CANCELADO.toInt()})
                                                 {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                                            ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS,
                                                            () => ProdutoDR.ProdutoGradeDR.Cor__Ide, () => ProdutoDR.ProdutoGradeDR.CorDR.Ide)}
                                                 {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                                            ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS,
                                                            () => ProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide)}
                                                 ";
        }
        public void buildIndexJoinProdutoAndGrade(SqlDataReader dr, string alias = null)
        {
            // Grade, colour and size are reached through ProdutoDR, the same objects that
            // joinProdutoAndGrade joins and fillJoinProdutoAndGrade reads.
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.CorDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.TamanhoDR.buildIndex(dr);
        }

        public Movimento_Produto fillJoinProdutoAndGrade(SqlDataReader dr)
        {
            var movimentoProduto = this.fill(dr);

            // SelectedGrade is replaced by the joined grade, and Cor and Tamanho are then set on
            // that new grade object. The grade must therefore be filled before them.
            movimentoProduto.Produto = ProdutoDR.fill(dr);
            movimentoProduto.Produto.SelectedGrade = ProdutoDR.ProdutoGradeDR.fill(dr);
            movimentoProduto.Produto.SelectedGrade.Cor = ProdutoDR.ProdutoGradeDR.CorDR.fill(dr);
            movimentoProduto.Produto.SelectedGrade.Tamanho = ProdutoDR.ProdutoGradeDR.TamanhoDR.fill(dr);

            return movimentoProduto;
        }
        #endregion

        #region localizeJoinForContagem
        public void buildIndexJoinForContagem(SqlDataReader dr, string alias = null, bool needsPreco = false)
        {
            // The price ordinal is resolved without the alias and stored in
            // ProdutoDR.ProdutoPrecoDR.Preco. When needsPreco is true, the query must select that
            // column.
            buildIndexJoinProdutoAndGrade(dr, alias);
            if (needsPreco)
                ProdutoDR.ProdutoPrecoDR.Preco = SqlFunction.getIndex(() => ProdutoDR.ProdutoPrecoDR.Preco, dr);
        }

        public Movimento_Produto fillJoinForContagem(SqlDataReader dr, bool needsPreco = false)
        {
            var movimentoProduto = fillJoinProdutoAndGrade(dr);
            // needsPreco must match the value passed to buildIndexJoinForContagem, because the
            // Preco ordinal is resolved there only when it is true. The price is written to
            // Produto.Preco1.
            if (needsPreco)
                movimentoProduto.Produto.Preco1 = dr.toDecimal(ProdutoDR.ProdutoPrecoDR.Preco);
            return movimentoProduto;
        }
        #endregion


        #region [localizeResumoProdutosVendidosByCaixaMov]
        public void buildIndexResumoProdutosVendidosByCaixaMov(SqlDataReader dr, string alias = null)
        {
            // Resolves ordinals for a summary row: product code and name, the line's final value
            // and quantity, and class code and name, all under the same alias.
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);

            Valor_Final = SqlFunction.getIndex(() => Valor_Final, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);

            ProdutoDR.ClasseDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.ClasseDR.Codigo, dr, alias);
            ProdutoDR.ClasseDR.Nome = SqlFunction.getIndex(() => ProdutoDR.ClasseDR.Nome, dr, alias);
        }

        internal Movimento_Produto fillResumoProdutosVendidosByCaixaMov(SqlDataReader dr)
        {
            // Builds a new entity instead of calling fill, because the row carries only the
            // summary columns indexed in buildIndexResumoProdutosVendidosByCaixaMov, not the
            // line's full column set.
            Movimento_Produto ret = new Entity.Movimento_Produto();

            ret.Produto.Nome = dr.toString(ProdutoDR.Nome);
            ret.Valor_Final = dr.toDecimal(Valor_Final);
            ret.Qtde = dr.toDecimal(Qtde);
            ret.Produto.objClasse.Codigo = dr.toInt(ProdutoDR.ClasseDR.Codigo);
            ret.Produto.objClasse.Nome = dr.toString(ProdutoDR.ClasseDR.Nome);

            return ret;
        }

        #endregion


        #region localizeListWithAdicionais

        internal void buildIndexListWithAdicionais(SqlDataReader dr, string alias = null)
        {
            // Resolves line and product ordinals, the pair that fillListWithAdicionais reads.
            buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
        }

        internal Movimento_Produto fillListWithAdicionais(SqlDataReader dr)
        {
            Movimento_Produto ret = fill(dr);
            // The product from the joined columns replaces whatever fill left in ret.Produto.
            ret.Produto = ProdutoDR.fill(dr);

            return ret;
        }

        #endregion


        #region [localizeMovimentoProduto Complete]

        public string selectForMovimentoProdutoComplete()
        {
            // Lists the same records, with the same aliases and in the same order, as
            // buildIndexJoin, which resolves this list's ordinals. The aliased entries keep the
            // columns of those records under their own prefixes in the result.
            return $@" 
                    {allFields()},
                    {ProdutoDR.allFields()}, 
                    {VendedorDR.allFields(aliasVndMovProd)}, 
                    {VendedorDR.CaixaDR.allFields(aliasCxVndMovProd)}, 
                    {ProdutoDR.Unidade_VendaDR.allFields(aliasUnVnd)}, 
                    {ProdutoDR.Unidade_FatorDR.allFields(aliasUnFat)}, 
                    {ProdutoDR.UnidadeTributavelDR.allFields(aliasUnTrb)}, 
                    {ProdutoDR.ClasseDR.allFields()}, 
                    {ProdutoDR.SubclasseDR.allFields()},
                    {ProdutoDR.FamiliaDR.allFields()}, 
                    {ProdutoDR.GrupoDR.allFields()}, 
                    {ProdutoDR.Classificacao_MercadologicaDR.allFields(aliasClassMercad)}, 
                    {ProdutoDR.CestDR.allFields()}, 
                    {ProdutoDR.MarcaDR.allFields()},
                    {ProdutoDR.Area_ImpressaoDR.allFields()},
                    {ProdutoDR.ClasseImpostoDR.allFields()}, 
                    {ProdutoGradeDR.allFields()}, 
                    {ProdutoGradeDR.TamanhoDR.allFields()}, 
                    {ProdutoGradeDR.CorDR.allFields()}, 
                    {ProdutoDR.Combinado_ClassificacaoDR.allFields(aliasClassMercadComb)},
                    {ProdutoComposicaoDR.allFields()},
                    {ProdutoDR.InformacaoNutricionalDR.allFields()}";
        }

        #endregion
    }
}

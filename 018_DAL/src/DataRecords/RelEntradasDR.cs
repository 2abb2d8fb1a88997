/*
 * Maps purchase entry report rows and only reads them: the table, key, parameter, insert, update
 * and field list members throw NotSupportedException. It pairs index and fill methods for the
 * plain and join reads and for four report shapes: purchase performance, counting, the detailed
 * report and the summarized entry list. Each index method stores column ordinals in this record's
 * int fields or in the child records' own fields. The matching fill must follow it on the same
 * reader, and one instance holds the ordinals of one shape at a time.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class RelEntradasDR:DataRecord<RelEntradas>
    {
        /// <summary>
        /// Child records that resolve and fill the joined tables; FornecedorDR is a Cli_ForDR and
        /// fills the report's Fornecedor.
        /// </summary>
        public FilialDR FilialDR= new FilialDR();
        public Cli_ForDR  FornecedorDR= new Cli_ForDR();
        public MovimentoDR  MovimentoDR= new MovimentoDR();
        public Movimento_ProdutoDR  Movimento_ProdutoDR= new Movimento_ProdutoDR();
        public ProdutoDR  ProdutoDR= new ProdutoDR();
        public MarcaDR MarcaDR= new MarcaDR();
        public ProdutoPrecoDR  Produto_PrecoDR= new ProdutoPrecoDR();
        public ProdutoGradeDR ProdutoGradeDR= new ProdutoGradeDR();
        public Estoque_AtualDR Estoque_AtualDR= new Estoque_AtualDR();
        public CorDR CorDR= new CorDR();
        public TamanhoDR TamanhoDR= new TamanhoDR();
        public FuncionarioDR FuncionarioDR= new FuncionarioDR();

        /// <summary>
        /// Ordinals of this record's own columns. buildIndex finds Valor_Compra, Total_Compra,
        /// Estoque_Atual and Data by their own names. The counting and report shapes instead find
        /// Data by MovimentoDR.Data and Estoque_Atual by Estoque_AtualDR.Qtde. Only the report
        /// shape sets ProdutoPreco.
        /// </summary>
        public int Valor_Compra,Total_Compra,Estoque_Atual,
            Data,ProdutoPreco;

        public override string TABLE_NAME => throw new System.NotSupportedException();
        public override string TABLE_ALIAS => throw new System.NotSupportedException();
        public override string PK => throw new System.NotSupportedException();
        public override SqlParameter[] getParameters(RelEntradas obj)=> throw new System.NotSupportedException();
        public override string allInsert()=> throw new System.NotSupportedException();
        public override string allInsertValues()=> throw new System.NotSupportedException();
        public override string allUpdateValues()=> throw new System.NotSupportedException();
        public override RelEntradas fill(SqlDataReader dr)
        {
            // Reads only the four own columns and leaves the child objects as the new RelEntradas
            // holds them.
            var objEntradas = new RelEntradas();
            objEntradas.Valor_Compra= dr.toDecimal(Valor_Compra);
            objEntradas.Total_Compra= dr.toDecimal(Total_Compra);
            objEntradas.Estoque_Atual= dr.toDecimal(Estoque_Atual);
            objEntradas.Data= dr.toDateTime(Data);            
            return objEntradas;
        }
        public override RelEntradas fillJoin(SqlDataReader dr)
        {
            // Starts from fill for the four own values, then attaches each child record's object;
            // every child must have been indexed by buildIndexJoin.
            var objEntradas = fill(dr);
            objEntradas.Filial = this.FilialDR.fill(dr);
            objEntradas.Fornecedor = FornecedorDR.fill(dr);
            objEntradas.Movimento = this.MovimentoDR.fill(dr);
            objEntradas.Movimento_Produto = this.Movimento_ProdutoDR.fill(dr);
            objEntradas.Produto = this.ProdutoDR.fill(dr);
            objEntradas.Produto_Preco = Produto_PrecoDR.fill(dr);
            objEntradas.ProdutoGrade= this.ProdutoGradeDR.fill(dr);
            objEntradas.Cor = this.CorDR.fill(dr);
            objEntradas.Tamanho= this.TamanhoDR.fill(dr);
            return objEntradas;
        }
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Valor_Compra = SqlFunction.getIndex(() => this.Valor_Compra, dr, alias);
            Total_Compra = SqlFunction.getIndex(() => this.Total_Compra, dr, alias);
            Estoque_Atual = SqlFunction.getIndex(() => this.Estoque_Atual, dr, alias);
            Data= SqlFunction.getIndex(() => this.Data, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // The alias reaches only this record's own columns; the child records resolve theirs
            // without one.
            buildIndex(dr,alias);
            this.FilialDR.buildIndex(dr);
            FornecedorDR.buildIndex(dr);
            this.MovimentoDR.buildIndex(dr);
            this.Movimento_ProdutoDR.buildIndex(dr);
            this.ProdutoDR.buildIndex(dr);
            Produto_PrecoDR.buildIndex(dr);
            this.ProdutoGradeDR.buildIndex(dr);
            this.Estoque_AtualDR.buildIndex(dr);
            this.CorDR.buildIndex(dr);
            this.TamanhoDR.buildIndex(dr);
        }
        public override string allFields(string alias = null)=> throw new System.NotSupportedException();

        /// <summary>
        /// Ordinals of the purchase performance report: bought and sold quantities and values (the
        /// stock under Estoque_Atual).
        /// </summary>
        public int QtdeCompra, TotalCusto, QtdeVenda, TotalVenda;

        /// <summary>
        /// The purchase performance report: one row per product, with its code, name and ordering
        /// code and the sums the BLL selects under this record's ordinals.
        /// </summary>
        public void buildIndexDesempenhoDeCompras(SqlDataReader dr)
        {
            // The product ordinals go into ProdutoDR's own fields, replacing any set by its
            // buildIndex, and Estoque_Atual is reused for the stock sum.
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            ProdutoDR.Codigo_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Ordenacao, dr);
            QtdeCompra = SqlFunction.getIndex(() => QtdeCompra, dr);
            TotalCusto = SqlFunction.getIndex(() => TotalCusto, dr);
            QtdeVenda = SqlFunction.getIndex(() => QtdeVenda, dr);
            TotalVenda = SqlFunction.getIndex(() => TotalVenda, dr);
            Estoque_Atual = SqlFunction.getIndex(() => Estoque_Atual, dr);
        }

        /// <summary>
        /// Builds a bare Produto from just the three product columns instead of calling
        /// ProdutoDR.fill, so the query needs no other product column. The sums are copied as read:
        /// a row with purchase quantity 10 and sold quantity 4 gives QtdeCompra 10 and QtdeVenda 4,
        /// with no arithmetic here.
        /// </summary>
        public RelDesempenhoDeCompras fillDesempenhoDeCompras(SqlDataReader dr) => new RelDesempenhoDeCompras
        {
            Produto = new Produto { Codigo = dr.toString(ProdutoDR.Codigo), Nome = dr.toString(ProdutoDR.Nome), Codigo_Ordenacao = dr.toString(ProdutoDR.Codigo_Ordenacao) },
            QtdeCompra = dr.toDecimal(QtdeCompra),
            TotalCusto = dr.toDecimal(TotalCusto),
            QtdeVenda = dr.toDecimal(QtdeVenda),
            TotalVenda = dr.toDecimal(TotalVenda),
            QtdeEstoque = dr.toDecimal(Estoque_Atual)
        };

        public void buildIndexJoinContagem(SqlDataReader dr, string alias = null)
        {
            // Data and Estoque_Atual are found by the names of the movement date and stock
            // quantity fields, so they read the same columns the movement and stock records use.
            this.Data = SqlFunction.getIndex(() => this.MovimentoDR.Data, dr, alias);
            this.Estoque_Atual = SqlFunction.getIndex(() => this.Estoque_AtualDR.Qtde, dr, alias);
            this.MovimentoDR.buildIndex(dr);
            this.Movimento_ProdutoDR.buildIndex(dr);
            this.ProdutoDR.buildIndex(dr);
            Produto_PrecoDR.buildIndex(dr);
            this.ProdutoGradeDR.buildIndex(dr);
            this.Estoque_AtualDR.buildIndex(dr);
            this.CorDR.buildIndex(dr);
            this.TamanhoDR.buildIndex(dr);
        }
        public RelEntradas fillJoinContagem(SqlDataReader dr)
        {
            // Starts from an empty RelEntradas rather than fill, so Valor_Compra and Total_Compra
            // are not read in this shape, and no branch or supplier is filled.
            var objEntradas = new RelEntradas();
            objEntradas.Estoque_Atual = dr.toDecimal(this.Estoque_Atual);
            objEntradas.Data = dr.toDateTime(this.Data);
            objEntradas.Movimento = this.MovimentoDR.fill(dr);
            objEntradas.Movimento_Produto = this.Movimento_ProdutoDR.fill(dr);
            objEntradas.Produto = this.ProdutoDR.fill(dr);
            objEntradas.Produto_Preco = Produto_PrecoDR.fill(dr);
            objEntradas.ProdutoGrade = this.ProdutoGradeDR.fill(dr);
            objEntradas.Cor = this.CorDR.fill(dr);
            objEntradas.Tamanho = this.TamanhoDR.fill(dr);
            return objEntradas;
        }

        public void buildIndexJoinRelatorio(SqlDataReader dr, string alias = null)
        {
            this.Data = SqlFunction.getIndex(() => this.MovimentoDR.Data, dr, alias);
            this.Estoque_Atual = SqlFunction.getIndex(() => this.Estoque_AtualDR.Qtde, dr, alias);
            // ProdutoPreco is found by this record's own field name, not by ProdutoPrecoDR's.
            this.ProdutoPreco = SqlFunction.getIndex(() => ProdutoPreco, dr, alias);
            this.MovimentoDR.buildIndex(dr);
            this.Movimento_ProdutoDR.buildIndex(dr);
            this.ProdutoDR.buildIndex(dr);
            this.Estoque_AtualDR.buildIndex(dr);

            // Supplier, employee and brand ordinals are resolved here for fillJoinRelatorio; the
            // price row, grade, color and size are not.
            FornecedorDR.buildIndex(dr);
            FuncionarioDR.buildIndex(dr);
            MarcaDR.buildIndex(dr);
        }
        public RelEntradas fillJoinRelatorio(SqlDataReader dr)
        {
            var objEntradas = new RelEntradas(); 
            objEntradas.Estoque_Atual = dr.toDecimal(this.Estoque_Atual);
            objEntradas.Data = dr.toDateTime(this.Data);
            // Only the price is read, into Preco of the report's Produto_Preco, in place of a full
            // ProdutoPrecoDR fill.
            objEntradas.Produto_Preco.Preco = dr.toDecimal(this.ProdutoPreco);
            objEntradas.Movimento = this.MovimentoDR.fill(dr);
            objEntradas.Movimento_Produto = this.Movimento_ProdutoDR.fill(dr);
            objEntradas.Produto = this.ProdutoDR.fill(dr);

            objEntradas.Fornecedor= this.FornecedorDR.fill(dr);
            objEntradas.Funcionario= this.FuncionarioDR.fill(dr);
            // Must come after Produto is assigned above, since the brand goes onto that product
            // object; set earlier, it would be lost when Produto is replaced.
            objEntradas.Produto.objMarca = this.MarcaDR.fill(dr);

            return objEntradas;
        }

        public void buildIndexEntradaResumido(SqlDataReader dr, string alias = null)
        {
            // Ten single columns are indexed straight into MovimentoDR's and FornecedorDR's own
            // ordinal fields, so the summarized query needs only those columns and no full child
            // index.
            this.MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => this.MovimentoDR.Filial__Codigo, dr, alias);
            this.MovimentoDR.Sequencia = SqlFunction.getIndex(() => this.MovimentoDR.Sequencia, dr, alias);
            this.MovimentoDR.Nota_Entrada = SqlFunction.getIndex(() => this.MovimentoDR.Nota_Entrada, dr, alias);
            this.FornecedorDR.Codigo = SqlFunction.getIndex(() => this.FornecedorDR.Codigo, dr, alias);
            this.FornecedorDR.Nome = SqlFunction.getIndex(() => this.FornecedorDR.Nome, dr, alias);
            this.FornecedorDR.Fantasia = SqlFunction.getIndex(() => this.FornecedorDR.Fantasia, dr, alias);
            this.MovimentoDR.Nota_Entrada_Emissao = SqlFunction.getIndex(() => this.MovimentoDR.Nota_Entrada_Emissao, dr, alias);
            this.MovimentoDR.NotaEntradaRecebimento = SqlFunction.getIndex(() => this.MovimentoDR.NotaEntradaRecebimento, dr, alias);
            this.MovimentoDR.Data = SqlFunction.getIndex(() => this.MovimentoDR.Data, dr, alias);
            this.MovimentoDR.Total_Final = SqlFunction.getIndex(() => this.MovimentoDR.Total_Final, dr, alias);
        }

        public RelEntradas fillEntradaResumido(SqlDataReader dr)
        {
            // Values are written field by field into the Movimento and Fornecedor objects of the
            // new RelEntradas rather than into freshly filled child objects. The supplier code is
            // read as long and the movement numbers as int.
            var objEntradas = new RelEntradas();
            objEntradas.Movimento.Filial__Codigo  = dr.toInt(this.MovimentoDR.Filial__Codigo);
            objEntradas.Movimento.Sequencia = dr.toInt(this.MovimentoDR.Sequencia); 
            objEntradas.Movimento.Nota_Entrada = dr.toInt(this.MovimentoDR.Nota_Entrada); 
            objEntradas.Fornecedor.Codigo = dr.toLong(this.FornecedorDR.Codigo); 
            objEntradas.Fornecedor.Nome = dr.toString(this.FornecedorDR.Nome);
            objEntradas.Fornecedor.Fantasia = dr.toString(this.FornecedorDR.Fantasia); 
            objEntradas.Movimento.Nota_Entrada_Emissao = dr.toDateTime(this.MovimentoDR.Nota_Entrada_Emissao); 
            objEntradas.Movimento.NotaEntradaRecebimento = dr.toDateTime(this.MovimentoDR.NotaEntradaRecebimento); 
            objEntradas.Movimento.Data = dr.toDateTime(this.MovimentoDR.Data); 
            objEntradas.Movimento.Total_Final = dr.toDecimal(this.MovimentoDR.Total_Final);
            return objEntradas;
        }
    }
}

/*
 * Maps rows of the product price change report into AlteracaoPrecoProdutoRelatorio objects, and
 * only reads them. Every table, key, parameter, insert, update, field list, plain fill and plain
 * index member throws NotSupportedException, so only the join pair works. buildIndexJoin must run
 * once on the reader first. It stores column ordinals in this record's int fields and has
 * ProdutoDR resolve its own. fillJoin then reads each row by those ordinals; called first, it
 * reads with whatever the fields hold, by default 0.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class AlteracaoPrecoProdutoRelatorioDR : DataRecord<Entity.Reports.AlteracaoPrecoProdutoRelatorio>
    {
        /// <summary>
        /// ProdutoDR both resolves and fills the product columns. The other four records serve only
        /// as sources of column names in the getIndex lambdas of buildIndexJoin and are never
        /// filled.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public UnidadeMedidaDR UnidadeMedidaDR = new UnidadeMedidaDR();
        public ProdutoPrecoDR ProdutoPrecoDR = new ProdutoPrecoDR();
        public TabelaPrecoDR TabelaPrecoDR = new TabelaPrecoDR();
        public Estoque_AtualDR EstoqueAtualDR = new Estoque_AtualDR();

        /// <summary>
        /// Column ordinals, written by buildIndexJoin and read by fillJoin on each row.
        /// </summary>
        public int Unidade,
               NomeTabela,
               NomeProduto,
               CodigoProduto,
               CodigoProdutoOrdenacao,
               Valor,
               DataReajuste,
               ProdutoCodigoGrade;




        public override string TABLE_NAME => throw new System.NotSupportedException();

        public override string TABLE_ALIAS => throw new System.NotSupportedException();

        public override string PK => throw new System.NotSupportedException();

        public override SqlParameter[] getParameters(Entity.Reports.AlteracaoPrecoProdutoRelatorio obj)
        {
            throw new System.NotSupportedException();
        }

        public override string allInsert()
        {
            throw new System.NotSupportedException();
        }

        public override string allInsertValues()
        {
            throw new System.NotSupportedException();
        }

        public override string allUpdateValues()
        {
            throw new System.NotSupportedException();
        }


        public override Entity.Reports.AlteracaoPrecoProdutoRelatorio fill(SqlDataReader dr)
        {
            throw new System.NotSupportedException();
        }

        public override Entity.Reports.AlteracaoPrecoProdutoRelatorio fillJoin(SqlDataReader dr)
        {
            // Each call builds a new report object, so rows share nothing but the ordinals.
            var aPPr = new Entity.Reports.AlteracaoPrecoProdutoRelatorio();
            aPPr.Produto = ProdutoDR.fill(dr);
            aPPr.Unidade = dr.toString(Unidade);
            aPPr.NomeTabela = dr.toString(NomeTabela);
            aPPr.Valor = dr.toDecimal(Valor);
            aPPr.DataReajuste = dr.toDateTime(DataReajuste);
            aPPr.ProdutoCodigoGrade = dr.toString(ProdutoCodigoGrade);
            return aPPr;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new System.NotSupportedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.buildIndex(dr);
            // Each report column is found by the name of another record's field plus the alias:
            // the unit column by UnidadeMedidaDR.Codigo, the price by ProdutoPrecoDR.Preco. The
            // alias does not reach ProdutoDR.buildIndex above.
            Unidade = SqlFunction.getIndex(() => this.UnidadeMedidaDR.Codigo, dr, alias);
            NomeTabela = SqlFunction.getIndex(() => this.TabelaPrecoDR.Nome, dr, alias);
            Valor = SqlFunction.getIndex(() => this.ProdutoPrecoDR.Preco, dr, alias);
            DataReajuste = SqlFunction.getIndex(() => this.ProdutoPrecoDR.DataAlteracao, dr, alias);
            ProdutoCodigoGrade = SqlFunction.getIndex(() => this.EstoqueAtualDR.Produto__Codigo_Grade, dr, alias);
        }

        public override string allFields(string alias = null)
        {
            throw new System.NotSupportedException();
        }
    }
}

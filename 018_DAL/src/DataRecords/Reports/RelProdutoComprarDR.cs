using System;
using System.Data.SqlClient;
using DALCore.Databases;
using Entity.Reports;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The products to buy report: a product's stock row with the product, its grade (colour and
    /// size) and its price in the chosen table, as the BLL selects them.
    /// </summary>
    public class RelProdutoComprarDR : DataRecord<RelProdutosComprar>
    {
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Estoque_AtualDR Estoque_AtualDR = new Estoque_AtualDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelProdutosComprar obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ProdutoDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.CorDR.buildIndex(dr);
            ProdutoDR.ProdutoGradeDR.TamanhoDR.buildIndex(dr);
            ProdutoDR.ProdutoPrecoDR.buildIndex(dr);
            Estoque_AtualDR.buildIndex(dr);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelProdutosComprar fill(SqlDataReader dr)
        {
            var obj = new RelProdutosComprar { Produto = ProdutoDR.fill(dr), Estoque = Estoque_AtualDR.fill(dr) };
            obj.Produto.SelectedGrade = ProdutoDR.ProdutoGradeDR.fill(dr);
            obj.Produto.SelectedGrade.Cor = ProdutoDR.ProdutoGradeDR.CorDR.fill(dr);
            obj.Produto.SelectedGrade.Tamanho = ProdutoDR.ProdutoGradeDR.TamanhoDR.fill(dr);
            obj.Produto.Produto_Preco1 = ProdutoDR.ProdutoPrecoDR.fill(dr);
            return obj;
        }

        public override RelProdutosComprar fillJoin(SqlDataReader dr) => fill(dr);
    }
}

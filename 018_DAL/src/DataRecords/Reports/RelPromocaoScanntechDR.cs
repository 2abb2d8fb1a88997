/*
 * Reads rows of the Scanntech promotions report into RelPromocaoScanntech: a product, a promotion
 * id and description, and the summed quantity, discount and final value. buildIndex first lets
 * ProdutoDR resolve its own subset of product columns, then stores ordinals for the promotion and
 * sum columns. fill reads the row back in the same split, handing the product part to ProdutoDR's
 * matching fill method.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The Scanntech promotions report: the promotion (its Scanntech id and description) and the
    /// product (codes and name) with the quantity, promotion discount and final value the BLL sums
    /// under this record's names.
    /// </summary>
    public class RelPromocaoScanntechDR : DataRecord<RelPromocaoScanntech>
    {
        /// <summary>
        /// These ints hold ordinals after buildIndex; the three sum fields are located by their own
        /// member names.
        /// </summary>
        public int IdScanntech;
        public int Descricao;
        public int Qtde;
        public int ValorPromocao;
        public int ValorFinal;

        public ProdutoPromocaoDR ProdutoPromocaoDR = new ProdutoPromocaoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelPromocaoScanntech obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // ProdutoDR is not given the alias, so only the promotion and sum lookups below use
            // it.
            ProdutoDR.buildIndexIdeCodigoOrdenacaoAndNome(dr);
            IdScanntech = SqlFunction.getIndex(() => ProdutoPromocaoDR.IdScanntech, dr, alias);
            Descricao = SqlFunction.getIndex(() => ProdutoPromocaoDR.Descricao, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            ValorPromocao = SqlFunction.getIndex(() => ValorPromocao, dr, alias);
            ValorFinal = SqlFunction.getIndex(() => ValorFinal, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelPromocaoScanntech fill(SqlDataReader dr)
        {
            var obj = new RelPromocaoScanntech();
            // This fill method reads the ordinals that the matching build method stored inside
            // ProdutoDR, so the two must be kept as a pair.
            obj.Produto = ProdutoDR.fillIdeCodigoOrdenacaoAndNome(dr);
            // The Scanntech id is read as int; the quantity and both values are read as decimals.
            obj.IdScanntech = dr.toInt(IdScanntech);
            obj.Descricao = dr.toString(Descricao);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.ValorPromocao = dr.toDecimal(ValorPromocao);
            obj.ValorFinal = dr.toDecimal(ValorFinal);
            return obj;
        }

        public override RelPromocaoScanntech fillJoin(SqlDataReader dr) => fill(dr);
    }
}

/*
 * Maps each row of the daily sales-with-discount query onto RelVendasDiariasComDesconto.
 * buildIndex looks up each column's ordinal once per reader and keeps it in the int fields, and
 * fill reads every row through them, so buildIndex must run first on the same reader. The Join
 * variants forward to these two.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// The daily (and monthly) sales with discount: the day of the sales (under Movimento's Data)
    /// with the count and sums the BLL selects under this record's names.
    /// </summary>
    public class RelVendasDiariasComDescontoDR : DataRecord<RelVendasDiariasComDesconto>
    {
        /// <summary>
        /// Column ordinals, not values; each stays 0 until buildIndex sets it.
        /// </summary>
        public int Data;
        public int QtdeVendas;
        public int ValorNormal;
        public int ValorDesconto;
        public int ValorFinal;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasDiariasComDesconto obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The lambda points at MovimentoDR.Data only for the column name; the ordinal lands in
            // this record's own Data field, and MovimentoDR itself is left unchanged.
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);
            ValorNormal = SqlFunction.getIndex(() => ValorNormal, dr, alias);
            ValorDesconto = SqlFunction.getIndex(() => ValorDesconto, dr, alias);
            ValorFinal = SqlFunction.getIndex(() => ValorFinal, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendasDiariasComDesconto fill(SqlDataReader dr)
        {
            var obj = new RelVendasDiariasComDesconto();
            obj.Data = dr.toDateTime(Data);
            // The sales count is read as int, while the three amounts are read as decimal.
            obj.QtdeVendas = dr.toInt(QtdeVendas);
            obj.ValorNormal = dr.toDecimal(ValorNormal);
            obj.ValorDesconto = dr.toDecimal(ValorDesconto);
            obj.ValorFinal = dr.toDecimal(ValorFinal);
            return obj;
        }

        public override RelVendasDiariasComDesconto fillJoin(SqlDataReader dr) => fill(dr);
    }
}

/*
 * Reads each row of the sales-by-payment-method report into a RelVendasPorFormaPagamento.
 * buildIndex stores column ordinals in the three int fields and fill reads one row through them,
 * so indexing must happen on the reader before the first fill.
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
    /// The sales by payment method report: the method's description (under FormaPagamento's
    /// Descricao) with the count and sum the BLL selects under this record's names.
    /// </summary>
    public class RelVendasPorFormaPagamentoDR : DataRecord<RelVendasPorFormaPagamento>
    {
        /// <summary>
        /// Ordinal of the payment method's description column, which fill stores as the entity's
        /// FormaPagamento text.
        /// </summary>
        public int FormaPagamento;
        public int QtdeVendas;
        public int Valor;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_FinanceiroDR Movimento_FinanceiroDR = new Movimento_FinanceiroDR();
        public FormaPagamentoDR FormaPagamentoDR = new FormaPagamentoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasPorFormaPagamento obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The method is looked up by FormaPagamentoDR's Descricao, and the count and the sum
            // by this record's own QtdeVendas and Valor names.
            FormaPagamento = SqlFunction.getIndex(() => FormaPagamentoDR.Descricao, dr, alias);
            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }

        /// <summary>
        /// Joined reads use the same three columns as plain ones.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendasPorFormaPagamento fill(SqlDataReader dr)
        {
            var obj = new RelVendasPorFormaPagamento();
            // The description is kept as text. The count is read as an int and the total as a
            // decimal.
            obj.FormaPagamento = dr.toString(FormaPagamento);
            obj.QtdeVendas = dr.toInt(QtdeVendas);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }

        public override RelVendasPorFormaPagamento fillJoin(SqlDataReader dr) => fill(dr);
    }
}

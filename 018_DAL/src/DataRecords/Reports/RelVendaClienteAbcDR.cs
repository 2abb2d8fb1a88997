/*
 * Reads each row of the ABC sales by customer report into RelVendaPorClienteAbc: a customer's name
 * and code, with the count of sales, the product quantity and the total value. buildIndex stores
 * the ordinals once for the result set. fill, called per row afterwards, converts each column at
 * its ordinal.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Entity.Reports;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The ABC sales by customer report: a customer with the count and sums that the BLL selects under
    /// this record's QtdeVendas, QtdeProdutos and ValorTotal.
    /// </summary>
    public class RelVendaClienteAbcDR : DataRecord<RelVendaPorClienteAbc>
    {
        public int QtdeVendas;
        /// <summary>
        /// QtdeProdutos serves only for its name: buildIndex locates that column but stores its
        /// ordinal in iQtde, and fill reads it into the entity's Qtde.
        /// </summary>
        public int QtdeProdutos;
        public int ValorTotal;
        public int iCliente__Nome;
        public int iCliente__Codigo;
        public int iQtde;

        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR MovimentoProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendaPorClienteAbc obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The customer name and code are found through Cli_ForDR; the three totals are found
            // through this record's own members.
            iCliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            iCliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);
            iQtde = SqlFunction.getIndex(() => QtdeProdutos, dr, alias);
            ValorTotal = SqlFunction.getIndex(() => ValorTotal, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendaPorClienteAbc fill(SqlDataReader dr)
        {
            var obj = new RelVendaPorClienteAbc();
            obj.Cliente__Nome = dr.toString(iCliente__Nome);
            obj.Cliente__Codigo = dr.toLong(iCliente__Codigo);
            // QtdeVendas is read as int, while the product quantity and total are decimals and the
            // customer code is a long.
            obj.QtdeVendas = dr.toInt(QtdeVendas);
            obj.Qtde = dr.toDecimal(iQtde);
            obj.ValorTotal = dr.toDecimal(ValorTotal);
            return obj;
        }

        public override RelVendaPorClienteAbc fillJoin(SqlDataReader dr) => fill(dr);
    }
}

/*
 * Reads each row of the ABC sales-by-seller report into a RelVendaPorVendedorAbc. buildIndex
 * stores the reader's column ordinals in the int fields, and fill reads one row through them, so
 * buildIndex has to run first on the same reader.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// The ABC sales by seller report: a seller with the count and sums that the BLL selects under
    /// this record's QtdeVendas, Qtde and ValorTotal, as RelVendaClienteAbcDR reads a customer.
    /// </summary>
    public class RelVendaPorVendedorAbcDR : DataRecord<RelVendaPorVendedorAbc>
    {
        public int Vendedor__Codigo;
        public int Vendedor__Nome;
        public int QtdeVendas;
        public int Qtde;
        public int ValorTotal;

        /// <summary>
        /// The seller is an employee record, so its code and name columns are found by
        /// FuncionarioDR's Codigo and Nome.
        /// </summary>
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendaPorVendedorAbc obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // All five lookups pass the caller's alias unchanged.
            Vendedor__Codigo = SqlFunction.getIndex(() => VendedorDR.Codigo, dr, alias);
            Vendedor__Nome = SqlFunction.getIndex(() => VendedorDR.Nome, dr, alias);
            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            ValorTotal = SqlFunction.getIndex(() => ValorTotal, dr, alias);
        }
        /// <summary>
        /// buildIndexJoin and fillJoin only delegate, so a joined query must expose the same five
        /// columns as a plain one.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendaPorVendedorAbc fill(SqlDataReader dr)
        {
            // QtdeVendas is read as an int count, while Qtde and ValorTotal are read as decimals,
            // so a fractional quantity keeps its fraction.
            return new RelVendaPorVendedorAbc
            {
                Vendedor__Codigo = dr.toInt(Vendedor__Codigo),
                Vendedor__Nome = dr.toString(Vendedor__Nome),
                QtdeVendas = dr.toInt(QtdeVendas),
                Qtde = dr.toDecimal(Qtde),
                ValorTotal = dr.toDecimal(ValorTotal)
            };
        }
        public override RelVendaPorVendedorAbc fillJoin(SqlDataReader dr) => fill(dr);
    }
}

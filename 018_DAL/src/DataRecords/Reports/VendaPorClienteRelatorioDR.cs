/*
 * Reads each row of the sales-by-customer report into a VendaPorClienteRelatorio. buildIndex
 * stores the reader's column ordinals in the five int fields, and fill builds the entity from one
 * row through them, so buildIndex must run on the reader first.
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
    /// Read-only report record of the sales by customer report: a customer with the count and sums
    /// the BLL selects under this record's QtdeVendas, Qtde and Valor. Insert, update and table
    /// members are not implemented.
    /// </summary>
    public class VendaPorClienteRelatorioDR : DataRecord<VendaPorClienteRelatorio>
    {
        /// <summary>
        /// These hold ordinals only; the customer's values end up in the entity that fill returns.
        /// </summary>
        public int Cliente__Codigo;
        public int Cliente__Nome;
        public int QtdeVendas;
        public int Qtde;
        public int Valor;

        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Cli_For_Grupo_Mala_DiretaDR Cli_For_Grupo_Mala_DiretaDR = new Cli_For_Grupo_Mala_DiretaDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(VendaPorClienteRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The customer columns are found by Cli_ForDR's Codigo and Nome. The count and the
            // sums are found by this record's QtdeVendas, Qtde and Valor names, which the query
            // must use for them.
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }
        /// <summary>
        /// Joined queries are indexed and read the same way as plain ones.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override VendaPorClienteRelatorio fill(SqlDataReader dr)
        {
            // The customer code is read as a long and the sale count as an int, while the quantity
            // and value totals are read as decimals.
            return new VendaPorClienteRelatorio
            {
                Cliente__Codigo = dr.toLong(Cliente__Codigo),
                Cliente__Nome = dr.toString(Cliente__Nome),
                QtdeVendas = dr.toInt(QtdeVendas),
                Qtde = dr.toDecimal(Qtde),
                Valor = dr.toDecimal(Valor)
            };
        }
        public override VendaPorClienteRelatorio fillJoin(SqlDataReader dr) => fill(dr);
    }
}

/*
 * Maps each row of the commissions-by-customer query into a RelComissoesPorCliente. buildIndex
 * resolves seven column indices and keeps them in fields: four of them name members of the nested
 * Cli_ForDR and VendedorDR, and three name this record's own count and sum fields. fill then reads
 * the row with those indices. buildIndexJoin and fillJoin simply forward, so they produce the same
 * object. The index step must come first on the reader, because fill only consumes what it stored.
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
    /// Read-only report record of the commissions by customer report: the customer's and the
    /// seller's columns, and the count and sums the BLL selects under this record's QtdeVendas,
    /// Valor and Comissao. Insert, update and table members are not implemented.
    /// </summary>
    public class RelComissoesPorClienteDR : DataRecord<RelComissoesPorCliente>
    {
        public int Cliente__Codigo;
        public int Cliente__Nome;
        public int Vendedor__Codigo;
        public int Vendedor__Nome;
        public int QtdeVendas;
        public int Valor;
        public int Comissao;

        /// <summary>
        /// These instances serve only as members named by the lookup lambdas.
        /// </summary>
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        /// <summary>
        /// Each of these throws NotImplementedException when called.
        /// </summary>
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissoesPorCliente obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Every lookup passes the caller's alias. In contrast, the commissioned-customer
            // record fixes its own alias for one Cli_For instance.
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            Vendedor__Codigo = SqlFunction.getIndex(() => VendedorDR.Codigo, dr, alias);
            Vendedor__Nome = SqlFunction.getIndex(() => VendedorDR.Nome, dr, alias);
            // QtdeVendas, Valor and Comissao are resolved through this record's own fields,
            // because no table record carries them.
            QtdeVendas = SqlFunction.getIndex(() => QtdeVendas, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Comissao = SqlFunction.getIndex(() => Comissao, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelComissoesPorCliente fill(SqlDataReader dr)
        {
            return new RelComissoesPorCliente
            {
                Cliente__Codigo = dr.toLong(Cliente__Codigo),
                Cliente__Nome = dr.toString(Cliente__Nome),
                Vendedor__Codigo = dr.toInt(Vendedor__Codigo),
                Vendedor__Nome = dr.toString(Vendedor__Nome),
                QtdeVendas = dr.toInt(QtdeVendas),
                Valor = dr.toDecimal(Valor),
                Comissao = dr.toDecimal(Comissao)
            };
        }
        /// <summary>
        /// Forwards to fill, since the join index step is the same as buildIndex.
        /// </summary>
        public override RelComissoesPorCliente fillJoin(SqlDataReader dr) => fill(dr);
    }
}

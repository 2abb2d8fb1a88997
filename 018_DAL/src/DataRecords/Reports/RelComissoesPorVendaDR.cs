/*
 * Maps each row of the commissions-by-sale query into a RelComissoesPorVenda. buildIndex resolves
 * eight column indices: the sale's Data and Sequencia through MovimentoDR, the seller's and the
 * customer's code and name through VendedorDR and ClienteDR, and the two final sums through this
 * record's own fields. fill hands those indices to the reader's toX extensions. The join pair
 * forwards to the plain pair, so both give the same object once an index step has run on the
 * reader.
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
    /// The commissions by sale report: a sale with its salesperson and customer, and the sums that the
    /// BLL selects under this record's Valor_Final and Comissao_Final.
    /// </summary>
    public class RelComissoesPorVendaDR : DataRecord<RelComissoesPorVenda>
    {
        /// <summary>
        /// These are indices of the BLL's sums. They are looked up through these same fields
        /// because no table record has them.
        /// </summary>
        public int Valor_Final;
        public int Comissao_Final;
        /// <summary>
        /// The i-prefixed fields hold column indices set by buildIndex and read by fill.
        /// </summary>
        public int iData;
        public int iSequencia;
        public int iVendedor_Codigo;
        public int iVendedor_Nome;
        public int iCliente_Nome;
        public int iCli_For__Codigo;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public FuncionarioDR VendedorDR = new FuncionarioDR();
        /// <summary>
        /// ClienteDR is a Cli_ForDR. This instance and the others are only named by the lookup
        /// lambdas.
        /// </summary>
        public Cli_ForDR ClienteDR = new Cli_ForDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissoesPorVenda obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Every lookup passes the caller's alias, including both the seller's and the
            // customer's columns.
            iData = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            iSequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            iVendedor_Codigo = SqlFunction.getIndex(() => VendedorDR.Codigo, dr, alias);
            iVendedor_Nome = SqlFunction.getIndex(() => VendedorDR.Nome, dr, alias);
            iCliente_Nome = SqlFunction.getIndex(() => ClienteDR.Nome, dr, alias);
            iCli_For__Codigo = SqlFunction.getIndex(() => ClienteDR.Codigo, dr, alias);
            Valor_Final = SqlFunction.getIndex(() => Valor_Final, dr, alias);
            Comissao_Final = SqlFunction.getIndex(() => Comissao_Final, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Every getter here takes an index set by buildIndex, so each call must follow buildIndex
        /// on the same reader. Otherwise all eight reads receive index 0.
        /// </summary>
        public override RelComissoesPorVenda fill(SqlDataReader dr)
        {
            var obj = new RelComissoesPorVenda();
            obj.Data = dr.toDateTime(iData);
            obj.Sequencia = dr.toInt(iSequencia);
            // The seller code is read as int, while the customer code below is read as long.
            obj.Vendedor_Codigo = dr.toInt(iVendedor_Codigo);
            obj.Vendedor_Nome = dr.toString(iVendedor_Nome);
            obj.Cliente_Nome = dr.toString(iCliente_Nome);
            obj.Cli_For__Codigo = dr.toLong(iCli_For__Codigo);
            obj.Valor_Final = dr.toDecimal(Valor_Final);
            obj.Comissao_Final = dr.toDecimal(Comissao_Final);
            return obj;
        }

        /// <summary>
        /// Forwards to fill, since the join index step is the same as buildIndex.
        /// </summary>
        public override RelComissoesPorVenda fillJoin(SqlDataReader dr) => fill(dr);
    }
}

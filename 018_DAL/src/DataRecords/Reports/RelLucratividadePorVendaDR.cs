/*
 * Turns each row of the profitability-by-sale query into a RelLucratividadePorVenda, one per
 * product of a sale. buildIndex must run first on the reader to store every column ordinal in the
 * int fields. fill then reads the current row through them and derives profit and its percentage
 * from value and cost. The join variants simply forward to these two.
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
    /// The profitability by sale report: one row per product of a sale, with the sums that the BLL
    /// selects under this record's Qtde, Valor and Custo.
    /// </summary>
    public class RelLucratividadePorVendaDR : DataRecord<RelLucratividadePorVenda>
    {
        /// <summary>
        /// These three are ordinals as well: each one's own member locates its sum column, and the
        /// field then takes the position found.
        /// </summary>
        public int Qtde;
        public int Valor;
        public int Custo;
        public int iData;
        public int iSequencia;
        public int iTipo;
        public int iProdutoGrade__Ide;
        public int iProduto__Ide;
        public int iProduto__Nome;
        public int iCliente__Nome;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        /// <summary>
        /// Cli_ForDR supplies the customer name column, read into Cliente__Nome; the product and
        /// grade ids come through ProdutoDR and Movimento_ProdutoDR.
        /// </summary>
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelLucratividadePorVenda obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Every lookup gets the same alias, and nothing from the current row is read, so this is
        /// done once per result set before the first fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            iData = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            iSequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            iTipo = SqlFunction.getIndex(() => MovimentoDR.Tipo, dr, alias);
            iProdutoGrade__Ide = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoGrade__Ide, dr, alias);
            iProduto__Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            iProduto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            iCliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Custo = SqlFunction.getIndex(() => Custo, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelLucratividadePorVenda fill(SqlDataReader dr)
        {
            var obj = new RelLucratividadePorVenda();
            obj.Data = dr.toDateTime(iData);
            obj.Sequencia = dr.toInt(iSequencia);
            obj.Tipo = dr.toString(iTipo);
            obj.ProdutoGrade__Ide = dr.toGuid(iProdutoGrade__Ide);
            obj.Produto__Ide = dr.toGuid(iProduto__Ide);
            obj.Produto__Nome = dr.toString(iProduto__Nome);
            obj.Cliente__Nome = dr.toString(iCliente__Nome);
            // Quantity, value and cost are all read as decimals, so the profit arithmetic below
            // works in decimal.
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            obj.Custo = dr.toDecimal(Custo);
            // Profit is derived here, as RelLucratividadeDR derives it; the BLL replaces it when a
            // cost table is chosen.
            obj.Lucro = obj.Valor - obj.Custo;
            // With Valor 80 and Custo 100 the line has Lucro -20 and Lucro_Perc -25. Only a Valor
            // of zero or less skips the division and gives 0.
            obj.Lucro_Perc = obj.Valor > 0 ? (obj.Lucro / obj.Valor) * 100 : 0;
            return obj;
        }

        public override RelLucratividadePorVenda fillJoin(SqlDataReader dr) => fill(dr);
    }
}

/*
 * Reads each row of the profitability ranking into RelRankingLucratividade, one product with its
 * summed quantity, value and cost, and derives profit and its percentage. fill is declared before
 * buildIndex but depends on it. buildIndex stores every column ordinal in the int fields for the
 * result set, and fill reads the current row through them.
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
    /// Read-only report record of the profitability ranking: a product with the quantity, value
    /// and cost the BLL sums under this record's Qtde, Valor and Custo. Insert, update and table
    /// members are not implemented.
    /// </summary>
    public class RelRankingLucratividadeDR : DataRecord<RelRankingLucratividade>
    {
        /// <summary>
        /// After buildIndex each of these holds a column ordinal, not a value; at the default of
        /// zero every read would hit the first column.
        /// </summary>
        public int Produto__Ide;
        public int Produto__Codigo;
        public int Produto__Nome;
        public int Qtde;
        public int Valor;
        public int Custo;

        public ProdutoDR ProdutoDR = new ProdutoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelRankingLucratividade obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override RelRankingLucratividade fill(SqlDataReader dr)
        {
            // The product's id, code and name are copied onto the entity's own fields rather than
            // into a Produto object.
            var obj = new RelRankingLucratividade
            {
                Produto__Ide = dr.toGuid(Produto__Ide),
                Produto__Codigo = dr.toString(Produto__Codigo),
                Produto__Nome = dr.toString(Produto__Nome),
                Qtde = dr.toDecimal(Qtde),
                Valor = dr.toDecimal(Valor),
                Custo = dr.toDecimal(Custo)
            };
            // Profit is derived here, as RelLucratividadeDR derives it.
            obj.Lucro = obj.Valor - obj.Custo;
            // For example, Qtde 10, Valor 500 and Custo 400 give Lucro 100 and Lucro_Perc 20.
            // Quantity plays no part, and a Valor of zero or less gives 0.
            obj.Lucro_Perc = obj.Valor > 0 ? (obj.Lucro / obj.Valor) * 100 : 0;
            return obj;
        }
        public override RelRankingLucratividade fillJoin(SqlDataReader dr) => fill(dr);

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The product columns take their names from ProdutoDR's members.
            Produto__Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            // The three sums have no nested record, so their lookups go by this record's own
            // members.
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Custo = SqlFunction.getIndex(() => Custo, dr, alias);
        }
        /// <summary>
        /// Forwards to buildIndex, so a join read resolves the same six columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);
    }
}

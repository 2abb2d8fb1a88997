/*
 * Maps each row of the movements by product query onto a RelMovimentoPorProduto. buildIndex looks
 * up each wanted column's ordinal once per reader and keeps it in an int field, and fill then
 * reads the current row through those ordinals. The columns are named through members of the
 * movement, product and seller records, while the two sums are named through this record's own
 * Qtde and Valor. Both join variants delegate to the plain ones, so one indexing pass serves
 * either path.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Entity.Reports;

namespace DAL.DataRecords
{
    /// <summary>
    /// The movements by product report: a movement's product line, with the sums that the BLL selects
    /// under this record's Qtde and Valor.
    /// </summary>
    public class RelMovimentoPorProdutoDR : DataRecord<RelMovimentoPorProduto>
    {
        /// <summary>
        /// Qtde and Valor hold column ordinals, not amounts, like every int field below. Each one
        /// is only meaningful after buildIndex has run on the reader that fill will read.
        /// </summary>
        public int Qtde;
        public int Valor;
        public int iData;
        public int iSequencia;
        public int iEfetivado;
        public int iDesefetivado;
        public int iProduto__Codigo;
        public int iProduto__Nome;
        public int iVendedor__Apelido;

        /// <summary>
        /// The lookups in buildIndex refer to members of these nested records, with the seller
        /// taken from FuncionarioDR's Apelido.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public FuncionarioDR VendedorDR = new FuncionarioDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelMovimentoPorProduto obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// This must run on the reader before fill. Every ordinal field starts at 0, so a fill
        /// without it would read column 0 for each value.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            iData = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            iSequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            iEfetivado = SqlFunction.getIndex(() => MovimentoDR.Efetivado, dr, alias);
            iDesefetivado = SqlFunction.getIndex(() => MovimentoDR.Desefetivado, dr, alias);
            iProduto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            iProduto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            iVendedor__Apelido = SqlFunction.getIndex(() => VendedorDR.Apelido, dr, alias);
            // The sum columns are looked up through this record's own fields, with the same alias
            // as the other columns.
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelMovimentoPorProduto fill(SqlDataReader dr)
        {
            var obj = new RelMovimentoPorProduto();
            obj.Data = dr.toDateTime(iData);
            obj.Sequencia = dr.toInt(iSequencia);
            obj.Efetivado = dr.toBool(iEfetivado);
            obj.Desefetivado = dr.toBool(iDesefetivado);
            obj.Produto__Codigo = dr.toString(iProduto__Codigo);
            obj.Produto__Nome = dr.toString(iProduto__Nome);
            obj.Vendedor__Apelido = dr.toString(iVendedor__Apelido);
            // Both sums come back as decimals, read at the ordinals stored in the same-named
            // fields.
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }

        public override RelMovimentoPorProduto fillJoin(SqlDataReader dr) => fill(dr);
    }
}

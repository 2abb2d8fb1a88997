/*
 * Maps each row of the profitability-by-product query into a RelLucratividadePorProduto.
 * buildIndex runs once against the reader and stores, in the int fields, the ordinal of every
 * column it needs, found from member expressions on the nested records and on this record itself.
 * fill then reads the current row through those ordinals, converts each value, and derives profit
 * and its percentage from value and cost. Calls must come in that order: buildIndex for the result
 * set, then fill for each row.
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
    /// The profitability by product report: the product of each sale line, with the sums that the BLL
    /// selects under this record's Qtde, Valor and Custo.
    /// </summary>
    public class RelLucratividadePorProdutoDR : DataRecord<RelLucratividadePorProduto>
    {
        /// <summary>
        /// Despite their names, Qtde, Valor and Custo hold column ordinals, not amounts. Each one
        /// first serves as the member named in its own getIndex call and is then overwritten with
        /// the position found.
        /// </summary>
        public int Qtde;
        public int Valor;
        public int Custo;
        /// <summary>
        /// The i-prefixed fields are ordinals too. Until buildIndex runs they keep the int default
        /// of zero, so fill would read the first column for every value.
        /// </summary>
        public int iData;
        public int iSequencia;
        public int iTipo;
        public int iProdutoIde;
        public int iProdutoCodigo;
        public int iProdutoCodigo_EAN;
        public int iProdutoCodigo_Fabricante1;
        public int iProdutoCodigo_Fabricante2;
        public int iProdutoNome;
        public int iProdutoTipo;
        public int iMovimentoProduto__Produto__Codigo_Grade;
        public int iMovimentoProduto__ProdutoGrade__Ide;

        /// <summary>
        /// These nested records are named only inside the getIndex expressions, where they tell
        /// which entity's column is meant; no state of theirs is read in this record.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelLucratividadePorProduto obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Resolves every ordinal from the reader's columns and passes the same alias to each
        /// lookup; it reads no row data, so one call serves the whole result set.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            iData = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            iSequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            iTipo = SqlFunction.getIndex(() => MovimentoDR.Tipo, dr, alias);
            iProdutoIde = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            iProdutoCodigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            iProdutoCodigo_EAN = SqlFunction.getIndex(() => ProdutoDR.Codigo_EAN, dr, alias);
            iProdutoCodigo_Fabricante1 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante1, dr, alias);
            iProdutoCodigo_Fabricante2 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante2, dr, alias);
            iProdutoNome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            iProdutoTipo = SqlFunction.getIndex(() => ProdutoDR.Tipo, dr, alias);
            iMovimentoProduto__Produto__Codigo_Grade = SqlFunction.getIndex(() => Movimento_ProdutoDR.Produto__Codigo_Grade, dr, alias);
            iMovimentoProduto__ProdutoGrade__Ide = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoGrade__Ide, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Custo = SqlFunction.getIndex(() => Custo, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelLucratividadePorProduto fill(SqlDataReader dr)
        {
            var obj = new RelLucratividadePorProduto();
            obj.Data = dr.toDateTime(iData);
            obj.Sequencia = dr.toInt(iSequencia);
            obj.Tipo = dr.toString(iTipo);
            // Produto's members are written directly, so this depends on a new
            // RelLucratividadePorProduto already holding a Produto instance.
            obj.Produto.Ide = dr.toGuid(iProdutoIde);
            obj.Produto.Codigo = dr.toString(iProdutoCodigo);
            obj.Produto.Codigo_EAN = dr.toString(iProdutoCodigo_EAN);
            obj.Produto.Codigo_Fabricante1 = dr.toString(iProdutoCodigo_Fabricante1);
            obj.Produto.Codigo_Fabricante2 = dr.toString(iProdutoCodigo_Fabricante2);
            obj.Produto.Nome = dr.toString(iProdutoNome);
            obj.Produto.Tipo = dr.toString(iProdutoTipo);
            // The grade code and grade id are kept on the report entity itself rather than on
            // Produto.
            obj.MovimentoProduto__Produto__Codigo_Grade = dr.toString(iMovimentoProduto__Produto__Codigo_Grade);
            obj.MovimentoProduto__ProdutoGrade__Ide = dr.toGuid(iMovimentoProduto__ProdutoGrade__Ide);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            obj.Custo = dr.toDecimal(Custo);
            // Profit is derived here, as RelLucratividadeDR derives it; the BLL replaces it when a
            // cost table is chosen.
            obj.Lucro = obj.Valor - obj.Custo;
            // For example, Valor 200 and Custo 150 give Lucro 50 and Lucro_Perc 25. A Valor of
            // zero or less yields 0 instead of dividing, so a line with Valor 0 and Custo 10 keeps
            // Lucro -10 but reports 0%.
            obj.Lucro_Perc = obj.Valor > 0 ? (obj.Lucro / obj.Valor) * 100 : 0;
            return obj;
        }

        public override RelLucratividadePorProduto fillJoin(SqlDataReader dr) => fill(dr);
    }
}

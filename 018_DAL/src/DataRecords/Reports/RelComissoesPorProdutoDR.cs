/*
 * Reads the commissions-by-product rows into RelComissoesPorProduto objects whose nested product
 * is filled property by property. buildIndex resolves sixteen column indices: eleven named through
 * ProdutoDR, one through Movimento_ProdutoDR, and four through this record's own sum fields. fill
 * uses them to set obj.Produto, obj.Produto.SelectedGrade and the four sums. Every int field here
 * holds an index, not a value. buildIndex must run on the reader before fill, and buildIndexJoin
 * and fillJoin give the same result as the plain pair.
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
    /// The commissions by product report: a product (and the grade of the line) with the sums that the BLL
    /// selects under this record's Qtde, Valor, Comissao and ComissaoVendedor2.
    /// </summary>
    public class RelComissoesPorProdutoDR : DataRecord<RelComissoesPorProduto>
    {
        /// <summary>
        /// These four fields share their names with the entity properties they fill. Each holds a
        /// column index that fill passes to toDecimal.
        /// </summary>
        public int Qtde;
        public int Valor;
        public int Comissao;
        public int ComissaoVendedor2;
        /// <summary>
        /// Product column indices. Each product code has an _Ordenacao companion column that is
        /// mapped to its own property.
        /// </summary>
        public int iProdutoIde;
        public int iProdutoCodigo;
        public int iProdutoCodigo_Ordenacao;
        public int iProdutoCodigo_EAN;
        public int iProdutoCodigo_EAN_Ordenacao;
        public int iProdutoCodigo_Fabricante1;
        public int iProdutoCodigo_Fabricante1_Ordenacao;
        public int iProdutoCodigo_Fabricante2;
        public int iProdutoCodigo_Fabricante2_Ordenacao;
        public int iProdutoNome;
        public int iProdutoTipo;
        /// <summary>
        /// Index of the grade column, filled into Produto.SelectedGrade.
        /// </summary>
        public int iProdutoSelectedGradeIde;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        /// <summary>
        /// This instance is only named by the lookup lambdas for the product columns.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissoesPorProduto obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Every product lookup passes the caller's alias.
            iProdutoIde = SqlFunction.getIndex(() => ProdutoDR.Ide, dr, alias);
            iProdutoCodigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            iProdutoCodigo_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Ordenacao, dr, alias);
            iProdutoCodigo_EAN = SqlFunction.getIndex(() => ProdutoDR.Codigo_EAN, dr, alias);
            iProdutoCodigo_EAN_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_EAN_Ordenacao, dr, alias);
            iProdutoCodigo_Fabricante1 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante1, dr, alias);
            iProdutoCodigo_Fabricante1_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante1_Ordenacao, dr, alias);
            iProdutoCodigo_Fabricante2 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante2, dr, alias);
            iProdutoCodigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante2_Ordenacao, dr, alias);
            iProdutoNome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            iProdutoTipo = SqlFunction.getIndex(() => ProdutoDR.Tipo, dr, alias);
            // The grade index is resolved from the sale line's ProdutoGrade__Ide member, not from
            // ProdutoDR.
            iProdutoSelectedGradeIde = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoGrade__Ide, dr, alias);
            // The sums are looked up through this record's own fields because they belong to no
            // table record.
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Comissao = SqlFunction.getIndex(() => Comissao, dr, alias);
            ComissaoVendedor2 = SqlFunction.getIndex(() => ComissaoVendedor2, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelComissoesPorProduto fill(SqlDataReader dr)
        {
            // Relies on the RelComissoesPorProduto constructor creating Produto and
            // Produto.SelectedGrade. If either were null, the assignments below would throw
            // NullReferenceException.
            var obj = new RelComissoesPorProduto();
            // Both identifiers, Ide here and the grade Ide further down, are read with toGuid. The
            // codes, names and Tipo are read as strings.
            obj.Produto.Ide = dr.toGuid(iProdutoIde);
            obj.Produto.Codigo = dr.toString(iProdutoCodigo);
            obj.Produto.Codigo_Ordenacao = dr.toString(iProdutoCodigo_Ordenacao);
            obj.Produto.Codigo_EAN = dr.toString(iProdutoCodigo_EAN);
            obj.Produto.Codigo_EAN_Ordenacao = dr.toString(iProdutoCodigo_EAN_Ordenacao);
            obj.Produto.Codigo_Fabricante1 = dr.toString(iProdutoCodigo_Fabricante1);
            obj.Produto.Codigo_Fabricante1_Ordenacao = dr.toString(iProdutoCodigo_Fabricante1_Ordenacao);
            obj.Produto.Codigo_Fabricante2 = dr.toString(iProdutoCodigo_Fabricante2);
            obj.Produto.Codigo_Fabricante2_Ordenacao = dr.toString(iProdutoCodigo_Fabricante2_Ordenacao);
            obj.Produto.Nome = dr.toString(iProdutoNome);
            obj.Produto.Tipo = dr.toString(iProdutoTipo);
            obj.Produto.SelectedGrade.Ide = dr.toGuid(iProdutoSelectedGradeIde);
            // Example: if buildIndex was skipped, Qtde, Valor, Comissao and ComissaoVendedor2 all
            // hold 0. All four toDecimal calls then read the same index and return the same
            // amount.
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            obj.Comissao = dr.toDecimal(Comissao);
            obj.ComissaoVendedor2 = dr.toDecimal(ComissaoVendedor2);
            return obj;
        }

        /// <summary>
        /// Forwards to fill, since buildIndexJoin resolves the same indices as buildIndex.
        /// </summary>
        public override RelComissoesPorProduto fillJoin(SqlDataReader dr) => fill(dr);
    }
}

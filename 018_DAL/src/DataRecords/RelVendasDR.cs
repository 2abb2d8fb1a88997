/*
 * Maps rows of two sales-by-product query shapes. The standard build and fill overrides all route
 * to buildIndexVendasProduto and fillVendasProduto, which resolve and read the product columns,
 * the grade, the sums and, behind the two flags, the stock and PIS/COFINS columns. The ForWeb pair
 * serves a second shape and yields RelVendasProdutos instead of RelVendas. Each pair uses the int
 * fields as a per-reader cache of column ordinals, so a fill must follow the build of the same
 * pair on the same reader; the two builds resolve different columns, so a fill after the other
 * pair's build reads ordinals that were never set for that reader.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Reports;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    /// <summary>
    /// The sales by product report: the product columns that the BLL selects, the line's grade and
    /// the sums it selects under this record's Qtde and Total; the stock and the PIS/COFINS
    /// situation come only when joinEstoqueAtual and includePisCofins say they were selected.
    /// </summary>
    public class RelVendasDR : DataRecord<RelVendas>
    {
        /// <summary>
        /// Column ordinals of the summed quantity and value, shared by both pairs of methods.
        /// </summary>
        public int Qtde;
        public int Total;

        /// <summary>
        /// Set both flags to match the SELECT before buildIndex and leave them alone until the last
        /// row is filled: the build and the fill each test them, so turning one on after the build
        /// makes fill read an ordinal that was never looked up.
        /// </summary>
        public bool joinEstoqueAtual;
        public bool includePisCofins;

        /// <summary>
        /// In this class the nested records' int fields hold this reader's column ordinals, written
        /// by the builds below; the members named in the lambdas supply the column names.
        /// </summary>
        public ProdutoDR ProdutoDR = new ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public Estoque_AtualDR EstoqueAtualDR = new Estoque_AtualDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendas obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();
        /// <summary>
        /// Both build overrides drop the alias, so these columns are always looked up by their
        /// plain names.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) => buildIndexVendasProduto(dr);
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndexVendasProduto(dr);
        public override RelVendas fill(SqlDataReader dr) => fillVendasProduto(dr);
        public override RelVendas fillJoin(SqlDataReader dr) => fillVendasProduto(dr);

        public void buildIndexVendasProduto(SqlDataReader dr)
        {
            // Each line stores the ordinal into the same ProdutoDR member the lambda names, so
            // after the build ProdutoDR's own fields hold this reader's ordinals, and any other
            // code using this ProdutoDR instance sees them.
            ProdutoDR.Tipo = SqlFunction.getIndex(() => ProdutoDR.Tipo, dr);
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Codigo_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Ordenacao, dr);
            ProdutoDR.Codigo_Fabricante1 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante1, dr);
            ProdutoDR.Codigo_Fabricante1_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante1_Ordenacao, dr);
            ProdutoDR.Codigo_Fabricante2 = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante2, dr);
            ProdutoDR.Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_Fabricante2_Ordenacao, dr);
            ProdutoDR.Codigo_EAN = SqlFunction.getIndex(() => ProdutoDR.Codigo_EAN, dr);
            ProdutoDR.Codigo_EAN_Ordenacao = SqlFunction.getIndex(() => ProdutoDR.Codigo_EAN_Ordenacao, dr);
            ProdutoDR.Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            ProdutoDR.Fracionado = SqlFunction.getIndex(() => ProdutoDR.Fracionado, dr);
            ProdutoDR.Utiliza_Mais_De_2_Casas_Decimais = SqlFunction.getIndex(() => ProdutoDR.Utiliza_Mais_De_2_Casas_Decimais, dr);
            ProdutoDR.Qtde_Decimal = SqlFunction.getIndex(() => ProdutoDR.Qtde_Decimal, dr);
            ProdutoDR.Preco_Decimal = SqlFunction.getIndex(() => ProdutoDR.Preco_Decimal, dr);
            // The grade's ordinal is kept on Movimento_ProdutoDR, under its ProdutoGrade__Ide
            // member.
            Movimento_ProdutoDR.ProdutoGrade__Ide = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoGrade__Ide, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Total = SqlFunction.getIndex(() => Total, dr);
            // Looked up only when the flag is on; otherwise EstoqueAtualDR.Qtde keeps whatever it
            // held before.
            if (joinEstoqueAtual) EstoqueAtualDR.Qtde = SqlFunction.getIndex(() => EstoqueAtualDR.Qtde, dr);
            if (includePisCofins) Movimento_ProdutoDR.PIS_COFINS_ST = SqlFunction.getIndex(() => Movimento_ProdutoDR.PIS_COFINS_ST, dr);
        }

        public RelVendas fillVendasProduto(SqlDataReader dr)
        {
            // Produto and Movimento_Produto are written into directly without being created here,
            // so RelVendas must provide them non-null.
            var obj = new RelVendas { Qtde = dr.toDecimal(Qtde), Total = dr.toDecimal(Total) };
            obj.Produto.Tipo = dr.toString(ProdutoDR.Tipo);
            obj.Produto.Codigo = dr.toString(ProdutoDR.Codigo);
            obj.Produto.Codigo_Ordenacao = dr.toString(ProdutoDR.Codigo_Ordenacao);
            obj.Produto.Codigo_Fabricante1 = dr.toString(ProdutoDR.Codigo_Fabricante1);
            obj.Produto.Codigo_Fabricante1_Ordenacao = dr.toString(ProdutoDR.Codigo_Fabricante1_Ordenacao);
            obj.Produto.Codigo_Fabricante2 = dr.toString(ProdutoDR.Codigo_Fabricante2);
            obj.Produto.Codigo_Fabricante2_Ordenacao = dr.toString(ProdutoDR.Codigo_Fabricante2_Ordenacao);
            obj.Produto.Codigo_EAN = dr.toString(ProdutoDR.Codigo_EAN);
            obj.Produto.Codigo_EAN_Ordenacao = dr.toString(ProdutoDR.Codigo_EAN_Ordenacao);
            // Ide and the grade are read as Guid, the two flags as bool and the two decimal-place
            // counts as int; every code, ordering codes included, stays a string.
            obj.Produto.Ide = dr.toGuid(ProdutoDR.Ide);
            obj.Produto.Nome = dr.toString(ProdutoDR.Nome);
            obj.Produto.Fracionado = dr.toBool(ProdutoDR.Fracionado);
            obj.Produto.Utiliza_Mais_De_2_Casas_Decimais = dr.toBool(ProdutoDR.Utiliza_Mais_De_2_Casas_Decimais);
            obj.Produto.Qtde_Decimal = dr.toInt(ProdutoDR.Qtde_Decimal);
            obj.Produto.Preco_Decimal = dr.toInt(ProdutoDR.Preco_Decimal);
            obj.Movimento_Produto.ProdutoGrade__Ide = dr.toGuid(Movimento_ProdutoDR.ProdutoGrade__Ide);
            // When the flag is off, Estoque is not touched and keeps whatever the RelVendas
            // constructor gives it.
            if (joinEstoqueAtual) obj.Estoque = dr.toDecimal(EstoqueAtualDR.Qtde);
            if (includePisCofins) obj.Movimento_Produto.PIS_COFINS_ST = dr.toString(Movimento_ProdutoDR.PIS_COFINS_ST);
            return obj;
        }

        /// <summary>
        /// The products sold per branch and day, as the web receives them; the day is the first
        /// column that the BLL selects.
        /// </summary>
        public void buildIndexVendasProdutoForWeb(SqlDataReader dr)
        {
            // This build resolves only the columns the web fill reads; the ordering and
            // manufacturer codes, type and grade are not looked up, so fillVendasProduto must not
            // follow it.
            ProdutoDR.Ide = SqlFunction.getIndex(() => ProdutoDR.Ide, dr);
            ProdutoDR.Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr);
            ProdutoDR.Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr);
            ProdutoDR.Fracionado = SqlFunction.getIndex(() => ProdutoDR.Fracionado, dr);
            ProdutoDR.Qtde_Decimal = SqlFunction.getIndex(() => ProdutoDR.Qtde_Decimal, dr);
            MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Total = SqlFunction.getIndex(() => Total, dr);
        }

        /// <summary>
        /// Unlike every other value, Data is taken by position instead of through a looked-up
        /// ordinal; the branch code comes back as int and the sums as decimal.
        /// </summary>
        public RelVendasProdutos fillVendasProdutoForWeb(SqlDataReader dr) => new RelVendasProdutos
        {
            Data = dr.toDateTime(0),
            Produto__Ide = dr.toGuid(ProdutoDR.Ide),
            Produto__Codigo = dr.toString(ProdutoDR.Codigo),
            Produto__Nome = dr.toString(ProdutoDR.Nome),
            Produto__Fracionado = dr.toBool(ProdutoDR.Fracionado),
            Produto__QtdeDecimal = dr.toInt(ProdutoDR.Qtde_Decimal),
            Filial__Codigo = dr.toInt(MovimentoDR.Filial__Codigo),
            Qtde = dr.toDecimal(Qtde),
            Total = dr.toDecimal(Total)
        };
    }
}

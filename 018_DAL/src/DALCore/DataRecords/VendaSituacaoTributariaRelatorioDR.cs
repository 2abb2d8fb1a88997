/*
 * Maps each row of the sales by tax situation report to a VendaSituacaoTributariaRelatorio in two
 * steps. buildIndex first looks up the ordinal of every selected column by name, and fill then
 * reads each row using those ordinals. The ordinals are kept in this instance's fields, so
 * buildIndex must run on a reader before fill is called. One instance therefore serves one reader
 * at a time.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Read-only report record of the sales by tax situation report: a product with the quantity,
    /// value and ICMS-ST, retained ST and effective ICMS sums the BLL selects under this record's
    /// names. Insert, update and table members are not implemented.
    /// </summary>
    public class VendaSituacaoTributariaRelatorioDR : DataRecord<VendaSituacaoTributariaRelatorio>
    {
        /// <summary>
        /// Each field holds a column ordinal in the current reader, not a value. The product code
        /// and name ordinals are found through ProdutoDR's fields but stored here, so ProdutoDR's
        /// own ordinals are left untouched.
        /// </summary>
        public int Produto__Codigo, Produto__Nome, Quantidade, ValorTotal, BaseIcmsSt, ValorIcmsSt, BaseIcmsStRet, ValorIcmsStRet, IcmsEfetivoBc, IcmsEfetivoValor;

        /// <summary>
        /// Neither buildIndex nor fill touches MovimentoDR or Movimento_ProdutoDR. ProdutoDR is
        /// used only to name the product columns.
        /// </summary>
        public MovimentoCoreDR MovimentoDR = new MovimentoCoreDR();
        public Movimento_ProdutoCoreDR Movimento_ProdutoDR = new Movimento_ProdutoCoreDR();
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(VendaSituacaoTributariaRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// alias is passed to every lookup, so a select that prefixes its columns still maps to the
        /// same fields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            Quantidade = SqlFunction.getIndex(() => Quantidade, dr, alias);
            ValorTotal = SqlFunction.getIndex(() => ValorTotal, dr, alias);
            BaseIcmsSt = SqlFunction.getIndex(() => BaseIcmsSt, dr, alias);
            ValorIcmsSt = SqlFunction.getIndex(() => ValorIcmsSt, dr, alias);
            BaseIcmsStRet = SqlFunction.getIndex(() => BaseIcmsStRet, dr, alias);
            ValorIcmsStRet = SqlFunction.getIndex(() => ValorIcmsStRet, dr, alias);
            IcmsEfetivoBc = SqlFunction.getIndex(() => IcmsEfetivoBc, dr, alias);
            IcmsEfetivoValor = SqlFunction.getIndex(() => IcmsEfetivoValor, dr, alias);
        }
        /// <summary>
        /// Joined reads and plain reads share one mapping, because this record has no related
        /// records of its own to fill separately.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// The sums are read as decimals, and the product code and name as strings, using the
        /// ordinals buildIndex stored.
        /// </summary>
        public override VendaSituacaoTributariaRelatorio fill(SqlDataReader dr)
        {
            var r = new VendaSituacaoTributariaRelatorio
            {
                Quantidade = dr.toDecimal(Quantidade),
                ValorTotal = dr.toDecimal(ValorTotal),
                BaseIcmsSt = dr.toDecimal(BaseIcmsSt),
                ValorIcmsSt = dr.toDecimal(ValorIcmsSt),
                BaseIcmsStRet = dr.toDecimal(BaseIcmsStRet),
                ValorIcmsStRet = dr.toDecimal(ValorIcmsStRet),
                IcmsEfetivoBc = dr.toDecimal(IcmsEfetivoBc),
                IcmsEfetivoValor = dr.toDecimal(IcmsEfetivoValor)
            };
            // Produto is written after the initializer, so this needs r.Produto to be non-null
            // once the object is constructed.
            r.Produto.Codigo = dr.toString(Produto__Codigo);
            r.Produto.Nome = dr.toString(Produto__Nome);
            return r;
        }
        public override VendaSituacaoTributariaRelatorio fillJoin(SqlDataReader dr) => fill(dr);
    }
}

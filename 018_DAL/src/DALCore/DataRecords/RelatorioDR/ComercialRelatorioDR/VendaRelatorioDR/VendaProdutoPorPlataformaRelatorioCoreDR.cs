/*
 * Maps one report row made of a date and four decimal amounts. buildIndex first stores, in the int
 * fields, the position each column has in the reader. fill then reads every row by those stored
 * positions, so buildIndex must run on a reader before fill or fillJoin is called. getParameters
 * turns a report object into SQL parameters named after the same fields, and both join variants
 * delegate to the plain ones.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.VendaPorPlataformaRelatorio;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaRelatorioDR
{
    public class VendaProdutoPorPlataformaRelatorioCoreDR : DataRecord<VendaProdutoPorPlataformaRelatorio>
    {

        #region Table Fields

        /// <summary>
        /// Each field holds a column position in the current reader, set by buildIndex. None of
        /// them holds a report value.
        /// </summary>
        public int DataMovimento;
        public int ValorDelivery;
        public int ValoriFood;
        public int ValorCcm;
        public int ValorLocal;

        #endregion

        #region Table
        public override string TABLE_NAME
        {
            get;
        } = "VendaProdutoPorPlataformaRelatorio";
        #endregion

        #region Table Alias
        /// <summary>
        /// The table name followed by the record's class name as its alias, ready to use in a FROM
        /// clause.
        /// </summary>
        public override string TABLE_ALIAS
        {
            get;
        } = "VendaProdutoPorPlataformaRelatorio AS VendaProdutoPorPlataformaRelatorioCoreDR";
        #endregion

        #region DataRecord
        public DAL.DataRecords.Movimento_ProdutoDR MovimentoProdutoDR;
        /// <summary>
        /// buildIndex uses MovimentoDR to look up the position of the date column.
        /// MovimentoProdutoDR has no initializer, so it stays null until something assigns it.
        /// </summary>
        public MovimentoCoreDR MovimentoDR = new MovimentoCoreDR();
        #endregion

        #region PK
        /// <summary>
        /// The key filter is built from DataMovimento alone, through SqlFilter.equalOnlyField.
        /// </summary>
        public override string PK
        {
            get
            {
                return SqlFilter.equalOnlyField(() => this.DataMovimento);
            }
        }
        #endregion

        #region GetParameters
        public override SqlParameter[] getParameters(VendaProdutoPorPlataformaRelatorio obj)
        {
            // Builds five parameters in field order: DataMovimento as DateTime and the four
            // amounts as Decimal, each named from its record field through SqlFilter.get.
            SqlParameter[] ret = {
               SqlDbParameter.create(SqlFilter.get(() => this.DataMovimento), System.Data.SqlDbType.DateTime, obj.DataMovimento)
              ,SqlDbParameter.create(SqlFilter.get(() => this.ValorDelivery), System.Data.SqlDbType.Decimal, obj.ValorDelivery)
              ,SqlDbParameter.create(SqlFilter.get(() => this.ValoriFood), System.Data.SqlDbType.Decimal, obj.ValoriFood)
              ,SqlDbParameter.create(SqlFilter.get(() => this.ValorCcm), System.Data.SqlDbType.Decimal, obj.ValorCcm)
              ,SqlDbParameter.create(SqlFilter.get(() => this.ValorLocal), System.Data.SqlDbType.Decimal, obj.ValorLocal)
            };
            return ret;
        }
        #endregion

        // The report is read only: no statement is written from this record.
        public override string allFields(string alias = null) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();

        #region Fill
        /// <summary>
        /// Converts the current row using the positions stored by buildIndex. Call it only after
        /// Read has moved the reader onto a row.
        /// </summary>
        public override VendaProdutoPorPlataformaRelatorio fill(SqlDataReader dr)
        {
            VendaProdutoPorPlataformaRelatorio ret = new VendaProdutoPorPlataformaRelatorio
            {
                DataMovimento = dr.toDateTime(this.DataMovimento),
                ValorDelivery = dr.toDecimal(this.ValorDelivery),
                ValoriFood = dr.toDecimal(this.ValoriFood),
                ValorCcm = dr.toDecimal(this.ValorCcm),
                ValorLocal = dr.toDecimal(this.ValorLocal)
            };
            return ret;
        }

        /// <summary>
        /// No joined columns are read, so the join form returns exactly what fill does.
        /// </summary>
        public override VendaProdutoPorPlataformaRelatorio fillJoin(SqlDataReader dr)
        {
            VendaProdutoPorPlataformaRelatorio ret = this.fill(dr);
            return ret;
        }
        #endregion

        #region BuildIndex
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // DataMovimento takes the position of the Movimento record's Data column, while the
            // four amounts are looked up under their own names. The same alias is passed to every
            // lookup.
            this.DataMovimento = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            this.ValorDelivery = SqlFunction.getIndex(() => this.ValorDelivery, dr, alias);
            this.ValoriFood = SqlFunction.getIndex(() => this.ValoriFood, dr, alias);
            this.ValorCcm = SqlFunction.getIndex(() => this.ValorCcm, dr, alias);
            this.ValorLocal = SqlFunction.getIndex(() => this.ValorLocal, dr, alias);
        }

        /// <summary>
        /// Delegates to buildIndex with the same alias, which matches the way fillJoin delegates to
        /// fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }
        #endregion

    }
}

/*
 * Maps the ProdutoUltimaCompra entity to its SQL table and back. The Int32 members hold no data.
 * buildIndex fills them with the reader ordinal of each column, and fill then copies each column
 * of the current row into a new entity through those ordinals. So, on a given reader, buildIndex
 * must run before fill. The insert, update and select text is built from lambda expressions naming
 * the same members, and getParameters supplies the values under names built by the same
 * SqlFilter.get call used for the value list.
 */
#region Header
using System;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data;
using Entity;
using DALCore.Databases;

using DALCore.Databases.SqlRecords;
using Util.Extensions;
#endregion Header     

namespace DALCore.DataRecords {
    public class ProdutoUltimaCompraCoreDR : DataRecord<ProdutoUltimaCompra> {

        #region Indices
        /// <summary>
        /// Each index member below is set by buildIndex and read by fill, and each is an Int32
        /// whatever its column type. If buildIndex has not run, every member keeps the C# default
        /// of 0, so every read in fill would use the first column.
        /// </summary>
        public Int32 Ide;

        public Int32 Id;

        public Int32 Filial__Codigo;

        public Int32 Produto__Ide;

        public Int32 Movimento__Ide;

        public Int32 Data;

        public Int32 BaseStRetido;

        public Int32 ValorIcmsSubstituto;

        public Int32 ValorIcmsStRetido;

        public Int32 PercentualIcmsSt;

        public Int32 BaseFcpStRetido;

        public Int32 PercentualFcpStRetido;

        public Int32 ValorFcpStRetido;

        public Int32 DataAlteracao;

        public Int32 Status;

        public Int32 SaveWeb;

        #endregion Indices

        #region Propriedades de Estrutura
        public override string TABLE_NAME { get; } = "ProdutoUltimaCompra";

        /// <summary>
        /// Puts the class name after AS as the table alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoUltimaCompra AS ProdutoUltimaCompraCoreDR";

        /// <summary>
        /// Built with the same equalOnlyField helper that allUpdateValues applies to every column,
        /// here only for Ide.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField(() => Ide); } }

        #endregion Propriedades de Estrutura

        /// <summary>
        /// Builds one parameter per mapped column, 15 in all, with the SQL type set by hand for
        /// each. Ide, Produto__Ide and Movimento__Ide are UniqueIdentifier. Data and DataAlteracao
        /// are DateTime. The seven tax amounts and percentages are Decimal, and Filial__Codigo,
        /// Status and SaveWeb are Int.
        /// </summary>
        public override SqlParameter[] getParameters(ProdutoUltimaCompra obj) {
            // Each name comes from SqlFilter.get on the same member that allInsertValues uses, so
            // the parameters and the value placeholders line up name for name. A column added
            // elsewhere but not here leaves its placeholder without a value.
            SqlParameter[] sqlParametros =
  {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => BaseStRetido), SqlDbType.Decimal, obj.BaseStRetido),
                SqlDbParameter.create(SqlFilter.get(() => ValorIcmsSubstituto), SqlDbType.Decimal, obj.ValorIcmsSubstituto),
                SqlDbParameter.create(SqlFilter.get(() => ValorIcmsStRetido), SqlDbType.Decimal, obj.ValorIcmsStRetido),
                SqlDbParameter.create(SqlFilter.get(() => PercentualIcmsSt), SqlDbType.Decimal, obj.PercentualIcmsSt),
                SqlDbParameter.create(SqlFilter.get(() => BaseFcpStRetido), SqlDbType.Decimal, obj.BaseFcpStRetido),
                SqlDbParameter.create(SqlFilter.get(() => PercentualFcpStRetido), SqlDbType.Decimal, obj.PercentualFcpStRetido),
                SqlDbParameter.create(SqlFilter.get(() => ValorFcpStRetido), SqlDbType.Decimal, obj.ValorFcpStRetido),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Int, obj.SaveWeb),
            };

            return sqlParametros;
        }

        #region Metodos SQL
        /// <summary>
        /// Returns the comma-separated column list for an INSERT. SQL pairs columns with values by
        /// position, so this list and allInsertValues must keep the same members in the same order.
        /// Adding a column means editing getParameters, both insert lists, allUpdateValues, fill,
        /// buildIndex and allFields together.
        /// </summary>
        public override string allInsert()
        {
            // The text has no trailing comma: SaveWeb is the last entry and ends the list.
            return @"
                    " + SqlField.onlyField(() => this.Ide) + @",
                    " + SqlField.onlyField(() => this.Filial__Codigo) + @",
                    " + SqlField.onlyField(() => this.Produto__Ide) + @",
                    " + SqlField.onlyField(() => this.Movimento__Ide) + @",
                    " + SqlField.onlyField(() => this.Data) + @",
                    " + SqlField.onlyField(() => this.BaseStRetido) + @",
                    " + SqlField.onlyField(() => this.ValorIcmsSubstituto) + @",
                    " + SqlField.onlyField(() => this.ValorIcmsStRetido) + @",
                    " + SqlField.onlyField(() => this.PercentualIcmsSt) + @",
                    " + SqlField.onlyField(() => this.BaseFcpStRetido) + @",
                    " + SqlField.onlyField(() => this.PercentualFcpStRetido) + @",
                    " + SqlField.onlyField(() => this.ValorFcpStRetido) + @",
                    " + SqlField.onlyField(() => this.DataAlteracao) + @",
                    " + SqlField.onlyField(() => this.Status) + @",
                    " + SqlField.onlyField(() => this.SaveWeb) + @"
                    "
             ;
        }
        /// <summary>
        /// Returns the value list for the INSERT in the same 15-member order as allInsert. Each
        /// entry comes from SqlFilter.get, matching the parameter names from getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => this.Ide) + @",
                    " + SqlFilter.get(() => this.Filial__Codigo) + @",
                    " + SqlFilter.get(() => this.Produto__Ide) + @",
                    " + SqlFilter.get(() => this.Movimento__Ide) + @",
                    " + SqlFilter.get(() => this.Data) + @",
                    " + SqlFilter.get(() => this.BaseStRetido) + @",
                    " + SqlFilter.get(() => this.ValorIcmsSubstituto) + @",
                    " + SqlFilter.get(() => this.ValorIcmsStRetido) + @",
                    " + SqlFilter.get(() => this.PercentualIcmsSt) + @",
                    " + SqlFilter.get(() => this.BaseFcpStRetido) + @",
                    " + SqlFilter.get(() => this.PercentualFcpStRetido) + @",
                    " + SqlFilter.get(() => this.ValorFcpStRetido) + @",
                    " + SqlFilter.get(() => this.DataAlteracao) + @",
                    " + SqlFilter.get(() => this.Status) + @",
                    " + SqlFilter.get(() => this.SaveWeb) + @"
                    "
             ;
        }
        /// <summary>
        /// Returns the assignment list for an UPDATE, one equalOnlyField entry per column. Ide is
        /// included too, so the key column is set to its own parameter alongside the others.
        /// </summary>
        public override string allUpdateValues() {
            return @"
                    " + SqlFilter.equalOnlyField(() => this.Ide) + @",
                    " + SqlFilter.equalOnlyField(() => this.Filial__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => this.Produto__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => this.Movimento__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => this.Data) + @",
                    " + SqlFilter.equalOnlyField(() => this.BaseStRetido) + @",
                    " + SqlFilter.equalOnlyField(() => this.ValorIcmsSubstituto) + @",
                    " + SqlFilter.equalOnlyField(() => this.ValorIcmsStRetido) + @",
                    " + SqlFilter.equalOnlyField(() => this.PercentualIcmsSt) + @",
                    " + SqlFilter.equalOnlyField(() => this.BaseFcpStRetido) + @",
                    " + SqlFilter.equalOnlyField(() => this.PercentualFcpStRetido) + @",
                    " + SqlFilter.equalOnlyField(() => this.ValorFcpStRetido) + @",
                    " + SqlFilter.equalOnlyField(() => this.DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => this.Status) + @",
                    " + SqlFilter.equalOnlyField(() => this.SaveWeb) + @"
                    "
             ;
        }
        #endregion Metodos SQL

        #region Metodos Abstratos do DataRecord
        /// <summary>
        /// Copies one row into a new entity through the ordinals stored by buildIndex. It reads
        /// only the current row, so the caller advances the reader and calls it once per row.
        /// </summary>
        public override ProdutoUltimaCompra fill(SqlDataReader dr) {
            ProdutoUltimaCompra obj = new ProdutoUltimaCompra();
            // The three key columns are read with toGuid, matching the UniqueIdentifier
            // parameters.
            obj.Ide = dr.toGuid(this.Ide);
            obj.Filial__Codigo = dr.toInt(this.Filial__Codigo);
            obj.Produto__Ide = dr.toGuid(this.Produto__Ide);
            obj.Movimento__Ide = dr.toGuid(this.Movimento__Ide);
            obj.Data = dr.toDateTime(this.Data);
            // The seven monetary and percentage columns from here to ValorFcpStRetido all go
            // through toDecimal.
            obj.BaseStRetido = dr.toDecimal(this.BaseStRetido);
            obj.ValorIcmsSubstituto = dr.toDecimal(this.ValorIcmsSubstituto);
            obj.ValorIcmsStRetido = dr.toDecimal(this.ValorIcmsStRetido);
            obj.PercentualIcmsSt = dr.toDecimal(this.PercentualIcmsSt);
            obj.BaseFcpStRetido = dr.toDecimal(this.BaseFcpStRetido);
            obj.PercentualFcpStRetido = dr.toDecimal(this.PercentualFcpStRetido);
            obj.ValorFcpStRetido = dr.toDecimal(this.ValorFcpStRetido);
            obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            obj.Status = dr.toInt(this.Status);
            // SaveWeb is read with toBool, unlike Status, which is read with toInt.
            obj.SaveWeb = dr.toBool(this.SaveWeb);
            return obj;
        }

        /// <summary>
        /// This mapping has no joined entities, so the join variant returns exactly what fill
        /// returns.
        /// </summary>
        public override ProdutoUltimaCompra fillJoin(SqlDataReader dr) {
            ProdutoUltimaCompra obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up the ordinal of every mapped column once per reader, passing alias on to each
        /// lookup unchanged. Calling it once before the row loop lets fill avoid name lookups on
        /// every row.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr, alias);
            this.Produto__Ide = SqlFunction.getIndex(() => this.Produto__Ide, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.BaseStRetido = SqlFunction.getIndex(() => this.BaseStRetido, dr, alias);
            this.ValorIcmsSubstituto = SqlFunction.getIndex(() => this.ValorIcmsSubstituto, dr, alias);
            this.ValorIcmsStRetido = SqlFunction.getIndex(() => this.ValorIcmsStRetido, dr, alias);
            this.PercentualIcmsSt = SqlFunction.getIndex(() => this.PercentualIcmsSt, dr, alias);
            this.BaseFcpStRetido = SqlFunction.getIndex(() => this.BaseFcpStRetido, dr, alias);
            this.PercentualFcpStRetido = SqlFunction.getIndex(() => this.PercentualFcpStRetido, dr, alias);
            this.ValorFcpStRetido = SqlFunction.getIndex(() => this.ValorFcpStRetido, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => this.SaveWeb, dr, alias);
        }
        /// <summary>
        /// No joined tables are mapped, so the join variant resolves the same columns as
        /// buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            this.buildIndex(dr, alias);
        }
        /// <summary>
        /// Returns the select list for all 15 columns, each built by SqlField.get with the optional
        /// alias. buildIndex later resolves ordinals for the same members with an alias, so a query
        /// built with one alias should be indexed with the same one.
        /// </summary>
        public override string allFields(string alias = null) {
            return @"
                " + SqlField.get(() => this.Ide, alias) + @",
                " + SqlField.get(() => this.Filial__Codigo, alias) + @",
                " + SqlField.get(() => this.Produto__Ide, alias) + @",
                " + SqlField.get(() => this.Movimento__Ide, alias) + @",
                " + SqlField.get(() => this.Data, alias) + @",
                " + SqlField.get(() => this.BaseStRetido, alias) + @",
                " + SqlField.get(() => this.ValorIcmsSubstituto, alias) + @",
                " + SqlField.get(() => this.ValorIcmsStRetido, alias) + @",
                " + SqlField.get(() => this.PercentualIcmsSt, alias) + @",
                " + SqlField.get(() => this.BaseFcpStRetido, alias) + @",
                " + SqlField.get(() => this.PercentualFcpStRetido, alias) + @",
                " + SqlField.get(() => this.ValorFcpStRetido, alias) + @",
                " + SqlField.get(() => this.DataAlteracao, alias) + @",
                " + SqlField.get(() => this.Status, alias) + @",
                " + SqlField.get(() => this.SaveWeb, alias) + @"
                ";
        }

        #endregion Metodos Abstratos do DataRecord
    }    
}

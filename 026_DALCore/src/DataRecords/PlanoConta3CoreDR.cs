/*
 * Maps PlanoConta3 entities to and from a SQL table of the same name through the DataRecord base.
 * Its eight int fields do double duty. As lambda targets, they identify columns for the SQL text
 * builders. After buildIndex runs, they hold the reader's column ordinals. A read therefore needs
 * buildIndex or buildIndexJoin on the open reader before fill is called for each row. Writes use
 * allInsert with allInsertValues, or allUpdateValues, together with the parameters from
 * getParameters.
 */
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords {
    /// <summary>
    /// Every ordinal field starts at 0, so until buildIndex runs, fill would read column 0 for each
    /// property.
    /// </summary>
    public class PlanoConta3CoreDR : DataRecord<PlanoConta3> {
        public int Ide;
        public int Codigo;
        public int Nome;
        public int Tipo;
        public int Fixo;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;
        /// <summary>
        /// PK and DataAlteracaoForSave pass a lambda rather than the field's value, so the helper
        /// works from the member itself and not from the current ordinal.
        /// </summary>
        public override string PK {
            get {
                return SqlFilter.equalOnlyField<int>(() => Ide);
            }
        }
        /// <summary>
        /// Built from DataAlteracao alone, so the save condition depends on the change timestamp
        /// and not on the key.
        /// </summary>
        public override string DataAlteracaoForSave {
            get {
                return SqlFilter.lessOnlyField<int>(() => DataAlteracao);
            }
        }
        /// <summary>
        /// Builds one parameter per column, and each SqlDbType must fit the entity value: Ide is
        /// sent as UniqueIdentifier, and Fixo and SaveWeb as Bit. Adding a column means adding it
        /// here and in every list below.
        /// </summary>
        public override SqlParameter[] getParameters(PlanoConta3 obj) {
            SqlParameter[] param = new SqlParameter[] {
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get<int>(() => Tipo), SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Fixo), SqlDbType.Bit, obj.Fixo),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };
            return param;
        }
        /// <summary>
        /// Column list for INSERT. Its order must match allInsertValues position by position, since
        /// SQL pairs columns with values by place.
        /// </summary>
        public override string allInsert() {
            return @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Codigo) + @",
                    " + SqlField.onlyField<int>(() => Nome) + @",
                    " + SqlField.onlyField<int>(() => Tipo) + @",
                    " + SqlField.onlyField<int>(() => Fixo) + @",
                    " + SqlField.onlyField<int>(() => DataAlteracao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// Value list for INSERT, built with the same helper that names the parameters in
        /// getParameters, so each placeholder finds its parameter.
        /// </summary>
        public override string allInsertValues() {
            return @"
                    " + SqlFilter.get<int>(() => Ide) + @",
                    " + SqlFilter.get<int>(() => Codigo) + @",
                    " + SqlFilter.get<int>(() => Nome) + @",
                    " + SqlFilter.get<int>(() => Tipo) + @",
                    " + SqlFilter.get<int>(() => Fixo) + @",
                    " + SqlFilter.get<int>(() => DataAlteracao) + @",
                    " + SqlFilter.get<int>(() => Status) + @",
                    " + SqlFilter.get<int>(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// Assignment list for UPDATE. Ide appears here as well as in PK.
        /// </summary>
        public override string allUpdateValues() {
            return @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Nome) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Tipo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Fixo) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// Each read uses the ordinal stored by buildIndex. The converter must match the column
        /// type, such as toGuid for Ide and toBool for the two Bit columns.
        /// </summary>
        public override PlanoConta3 fill(SqlDataReader dr) {
            PlanoConta3 obj = new PlanoConta3();
            obj.Ide = dr.toGuid(Ide);
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Tipo = dr.toInt(Tipo);
            obj.Fixo = dr.toBool(Fixo);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// No related records are read, so joined rows are filled exactly like plain ones.
        /// </summary>
        public override PlanoConta3 fillJoin(SqlDataReader dr) {
            PlanoConta3 obj = fill(dr);
            return obj;
        }
        /// <summary>
        /// Stores each column's ordinal in the matching field, passing alias through so aliased
        /// columns in a joined result can be found. Must run on the reader before fill.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex<int>(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex<int>(() => Nome, dr, alias);
            Tipo = SqlFunction.getIndex<int>(() => Tipo, dr, alias);
            Fixo = SqlFunction.getIndex<int>(() => Fixo, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// Same as buildIndex, since no joined tables are mapped here.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// SELECT list over the same eight columns, with alias passed to each field.
        /// </summary>
        public override string allFields(string alias = null) {
            return @"
                " + SqlField.get<int>(() => Ide, alias) + @",
                " + SqlField.get<int>(() => Codigo, alias) + @",
                " + SqlField.get<int>(() => Nome, alias) + @",
                " + SqlField.get<int>(() => Tipo, alias) + @",
                " + SqlField.get<int>(() => Fixo, alias) + @",
                " + SqlField.get<int>(() => DataAlteracao, alias) + @",
                " + SqlField.get<int>(() => Status, alias) + @",
                " + SqlField.get<int>(() => SaveWeb, alias) + @"
                ";
        }
        public override string TABLE_NAME {
            get;
        } = "PlanoConta3";
        /// <summary>
        /// Table name plus alias, using the class name as the alias.
        /// </summary>
        public override string TABLE_ALIAS {
            get;
        } = "PlanoConta3 AS PlanoConta3CoreDR";
    }
}

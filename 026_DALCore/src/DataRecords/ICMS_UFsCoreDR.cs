/*
 * Carries ICMS_UFs rows between a table of the same name and the entity. It supplies the
 * DataRecord base with column lists, parameter sets and a reader converter. Each int field is used
 * twice: passed by lambda to the SQL helpers to stand for its column, and later filled with that
 * column's ordinal in a SqlDataReader. buildIndex must run on a reader before fill, because fill
 * reads only by those ordinals. Insert and update text comes from three parallel nine-column lists
 * whose values are bound through getParameters.
 */
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class ICMS_UFsCoreDR : DataRecord<ICMS_UFs>
    {
        /// <summary>
        /// Column ordinals, all 0 until buildIndex sets them; adding a column means a new field
        /// here plus an entry in getParameters, in every SQL list, in fill and in buildIndex.
        /// </summary>
        public int Ide;
        public int Origem;
        public int Destino;
        public int Aliquota;
        public int Data_Alteracao;
        public int FundoCombatePobreza;
        public int Status;
        public int AliquotaEstrangeira;
        public int SaveWeb;

        /// <summary>
        /// Equality filter on Ide, serving as the primary-key condition.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField<int>(() => Ide); } }
        /// <summary>
        /// The change-date column here is Data_Alteracao, with an underscore, so the less-than
        /// filter handed to the base for saves targets that name.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField<int>(() => Data_Alteracao); } }

        public override SqlParameter[] getParameters(ICMS_UFs obj)
        {
            // Entity values with their SQL types: Origem and Destino as VarChar, and the three
            // rate columns Aliquota, FundoCombatePobreza and AliquotaEstrangeira as Decimal,
            // matching the toString and toDecimal reads in fill.
            var parameters = new SqlParameter[] { SqlDbParameter.create(SqlFilter.get<int>(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide), SqlDbParameter.create(SqlFilter.get<int>(() => Origem), System.Data.SqlDbType.VarChar, obj.Origem), SqlDbParameter.create(SqlFilter.get<int>(() => Destino), System.Data.SqlDbType.VarChar, obj.Destino), SqlDbParameter.create(SqlFilter.get<int>(() => Aliquota), System.Data.SqlDbType.Decimal, obj.Aliquota), SqlDbParameter.create(SqlFilter.get<int>(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao), SqlDbParameter.create(SqlFilter.get<int>(() => FundoCombatePobreza), System.Data.SqlDbType.Decimal, obj.FundoCombatePobreza), SqlDbParameter.create(SqlFilter.get<int>(() => Status), System.Data.SqlDbType.Int, obj.Status), SqlDbParameter.create(SqlFilter.get<int>(() => AliquotaEstrangeira), System.Data.SqlDbType.Decimal, obj.AliquotaEstrangeira), SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb) };
            return parameters;
        }

        public override string allInsert()
        {
            // Nine columns ordered like allInsertValues: Data_Alteracao is fifth in both, so a
            // reorder in one list must be copied to the other.
            var sql = @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Origem) + @",
                    " + SqlField.onlyField<int>(() => Destino) + @",
                    " + SqlField.onlyField<int>(() => Aliquota) + @",
                    " + SqlField.onlyField<int>(() => Data_Alteracao) + @",
                    " + SqlField.onlyField<int>(() => FundoCombatePobreza) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => AliquotaEstrangeira) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @"
                    ";
            return sql;
        }
        public override string allInsertValues()
        {
            // Placeholders come from the same SqlFilter.get calls that name the parameters in
            // getParameters.
            var sql = @"
                    " + SqlFilter.get<int>(() => Ide) + @",
                    " + SqlFilter.get<int>(() => Origem) + @",
                    " + SqlFilter.get<int>(() => Destino) + @",
                    " + SqlFilter.get<int>(() => Aliquota) + @",
                    " + SqlFilter.get<int>(() => Data_Alteracao) + @",
                    " + SqlFilter.get<int>(() => FundoCombatePobreza) + @",
                    " + SqlFilter.get<int>(() => Status) + @",
                    " + SqlFilter.get<int>(() => AliquotaEstrangeira) + @",
                    " + SqlFilter.get<int>(() => SaveWeb) + @"
                    ";
            return sql;
        }

        public override string allUpdateValues()
        {
            // Assignments for all nine columns, Ide among them.
            var sql = @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Origem) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Destino) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Aliquota) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField<int>(() => FundoCombatePobreza) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<int>(() => AliquotaEstrangeira) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb) + @"
                    ";
            return sql;
        }

        public override ICMS_UFs fill(SqlDataReader dr)
        {
            var obj = new ICMS_UFs();
            // Each value is read at the ordinal that buildIndex stored; without that call all nine
            // reads use column 0.
            obj.Ide = dr.toGuid(this.Ide);
            obj.Origem = dr.toString(this.Origem);
            obj.Destino = dr.toString(this.Destino);
            // The Decimal columns come back through toDecimal, so they stay exact rather than
            // floating-point.
            obj.Aliquota = dr.toDecimal(this.Aliquota);
            obj.Data_Alteracao = dr.toDateTime(this.Data_Alteracao);
            obj.FundoCombatePobreza = dr.toDecimal(this.FundoCombatePobreza);
            obj.Status = dr.toInt(this.Status);
            obj.AliquotaEstrangeira = dr.toDecimal(this.AliquotaEstrangeira);
            obj.SaveWeb = dr.toBool(this.SaveWeb);
            return obj;
        }

        public override string TABLE_NAME
        {
            get
            {
                return "ICMS_UFs";
            }
        }

        public override string TABLE_ALIAS
        {
            get
            {
                // Table name followed by an alias equal to the class name.
                return "ICMS_UFs AS ICMS_UFsCoreDR";
            }
        }

        public override ICMS_UFs fillJoin(SqlDataReader dr)
        {
            // This is a single-table record, so join reads fall back to fill.
            var obj = this.fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Resolves each column's ordinal in dr, with the optional alias forwarded to every
            // lookup.
            this.Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            this.Origem = SqlFunction.getIndex<int>(() => Origem, dr, alias);
            this.Destino = SqlFunction.getIndex<int>(() => Destino, dr, alias);
            this.Aliquota = SqlFunction.getIndex<int>(() => Aliquota, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex<int>(() => Data_Alteracao, dr, alias);
            this.FundoCombatePobreza = SqlFunction.getIndex<int>(() => FundoCombatePobreza, dr, alias);
            this.Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            this.AliquotaEstrangeira = SqlFunction.getIndex<int>(() => AliquotaEstrangeira, dr, alias);
            this.SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Join indexing is the same as plain indexing here.
            this.buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // Select list for the same nine columns, each passed through SqlField.get with the
            // optional alias, in the order buildIndex resolves them.
            var sql = @"
                " + SqlField.get<int>(() => Ide, alias) + @",
                " + SqlField.get<int>(() => Origem, alias) + @",
                " + SqlField.get<int>(() => Destino, alias) + @",
                " + SqlField.get<int>(() => Aliquota, alias) + @",
                " + SqlField.get<int>(() => Data_Alteracao, alias) + @",
                " + SqlField.get<int>(() => FundoCombatePobreza, alias) + @",
                " + SqlField.get<int>(() => Status, alias) + @",
                " + SqlField.get<int>(() => AliquotaEstrangeira, alias) + @",
                " + SqlField.get<int>(() => SaveWeb, alias) + @"
                ";
            return sql;
        }
    }
}

/*
 * Maps the Bancos table to Banco entities for the DataRecord base class. The int fields named
 * after columns serve two roles: lambdas over them give the Sql helpers the column names for field
 * lists, parameters and filters, and buildIndex stores each column's reader ordinal in them so
 * fill can read a row by position. buildIndex must therefore run on a reader before fill or
 * fillJoin read from it.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class BancoCoreDR : DataRecord<Banco>
    {
        /// <summary>
        /// Rows are matched by the Ide GUID column, not by Codigo.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }
        public override string TABLE_NAME { get; } = "Bancos";
        /// <summary>
        /// The alias reuses the class name, so allFields and buildIndex can be given the same alias
        /// to qualify columns.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Bancos AS BancoCoreDR";

        /// <summary>
        /// These hold column ordinals only after buildIndex runs; until then each is 0.
        /// </summary>
        public int Codigo;
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int Ide;
        public int Id;
        public int SaveWeb;

        public override SqlParameter[] getParameters(Banco obj)
        {
            // Parameter names come from the same SqlFilter.get calls used in allInsertValues, so
            // the placeholders in the insert text and these parameters line up by name.
            SqlParameter[] param = new SqlParameter[] {
                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int             , obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar             , obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime   , obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier   , obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit                , obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int             , obj.Status),
            };

            return param;
        }

        public override string allInsert()
        {
            // The column order here must match allInsertValues one to one, or each value would
            // land in the wrong column.
            return @"
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => Status) + @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => Status) + @"
                    ";
        }

        public override string allUpdateValues()
        {
            // Every column is assigned, including Ide, which PK also uses to pick the row.
            return @"
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @"
                    ";
        }

        public override Banco fill(SqlDataReader dr)
        {
            Banco obj = new Banco();
            // Each read goes by the ordinal buildIndex stored; without it every field would read
            // column 0.
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Ide = dr.toGuid(Ide);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        public override Banco fillJoin(SqlDataReader dr)
        {
            // Banco pulls in no joined tables, so the joined read is the plain read.
            Banco obj = fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // getIndex looks up the ordinal of the column name taken from the lambda, using the
            // alias when given.
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            // Status comes before Ide here, unlike the insert list; this is harmless because reads
            // look up ordinals by name.
            return @"
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }

    }
}

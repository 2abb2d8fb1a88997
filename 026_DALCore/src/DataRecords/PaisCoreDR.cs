/*
 * Maps the Pais table to Pais entities and SQL text. Its int fields are column ordinals that
 * buildIndex resolves from a SqlDataReader and fill then uses to read one row, so buildIndex has
 * to come first. getParameters, allInsert, allInsertValues and allUpdateValues each cover the same
 * seven members in the same order; Id joins them only on the read side, in buildIndex, fill and
 * allFields.
 */
namespace DALCore.DataRecords
{
    using Entity;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Util.Extensions;
    using System.Data.SqlClient;
    using System.Data;

    /// <summary>
    /// Ide is the key member here (PK) and comes first in every write list.
    /// </summary>
    public class PaisCoreDR : DataRecord<Pais>
    {
        // [BEGIN] FIELDS - Don't remove this line!
        public int Ide;
        /// <summary>
        /// Id is indexed and read back but has no parameter and no insert or update entry, so it is
        /// load-only.
        /// </summary>
        public int Id;
        public int Codigo;
        public int Codigo__Pais;
        public int Nome;
        public int Data_Alteracao;
        public int Status;
        public int SaveWeb;
        // [END] FIELDS - Don't remove this line!

        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Uses the Data_Alteracao column name with an underscore, unlike DataAlteracao in
        /// GrupoCoreDR.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        /// <summary>
        /// Types line up with fill: Ide UniqueIdentifier and toGuid, Codigo__Pais and Nome VarChar
        /// and toString, Data_Alteracao DateTime and toDateTime, SaveWeb Bit and toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Pais obj)
        {
            //----------------------------------------------------------------
            var sqlParams = new SqlParameter[]{
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Codigo__Pais), SqlDbType.VarChar, obj.Codigo__Pais),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return sqlParams;
        }

        /// <summary>
        /// Seven columns, no Id; the order must stay the same as allInsertValues so each value
        /// lands on its column.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Codigo__Pais) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Codigo__Pais) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Ide is included in the assignment list along with the other six written members.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Codigo__Pais) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// With ordinals left at 0 before buildIndex, every property would read column 0, so
        /// callers index the reader first.
        /// </summary>
        public override Pais fill(SqlDataReader dr)
        {
            //-----------------------------------------------------------
            var obj = new Pais();

            //-----------------------------------------------------------
            obj.Ide = dr.toGuid(Ide);
            // Id is filled here even though nothing in this class writes it.
            obj.Id = dr.toInt(Id);
            obj.Codigo = dr.toInt(Codigo);
            obj.Codigo__Pais = dr.toString(Codigo__Pais);
            obj.Nome = dr.toString(Nome);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);

            //-----------------------------------------------------------
            return obj;
        }

        // [CURSOR - SELECT - JOINS]
        public override Pais fillJoin(SqlDataReader dr)
        {
            //-----------------------------------------------------------
            var obj = fill(dr);

            //-----------------------------------------------------------
            return obj;
        }

        /// <summary>
        /// Resolves eight ordinals, one more than the write lists, because Id is included.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            //----------------------------------------------------------------
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => Id, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            this.Codigo__Pais = SqlFunction.getIndex(() => Codigo__Pais, dr, alias);
            this.Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        //-------------------------------------------------------------------- -
        // [CURSOR - SELECT - JOINS]
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            //----------------------------------------------------------------
            buildIndex(dr, alias);

        }

        /// <summary>
        /// Produces the eight-column select list, including Id, which gives buildIndex and fill a
        /// column to find for every ordinal.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Codigo__Pais, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }

        //----------------------------------------------------------------
        public override string TABLE_NAME => "Pais";
        /// <summary>
        /// The alias text matches the class name, PaisCoreDR.
        /// </summary>
        public override string TABLE_ALIAS => "Pais AS PaisCoreDR";

    }
}

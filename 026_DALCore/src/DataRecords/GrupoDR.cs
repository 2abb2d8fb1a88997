/*
 * Maps the Grupo table and its Grupo_Foto companion table to entity objects and SQL text. Each int
 * field holds a column ordinal, not data: buildIndex resolves the ordinals from an open
 * SqlDataReader, and fill then reads a row through them, so buildIndex must run before fill. For
 * writes, getParameters turns an entity into SqlParameters, while allInsert, allInsertValues and
 * allUpdateValues build column, parameter and assignment lists from the same members. GrupoCoreDR
 * owns one Grupo_FotoCoreDR instance, and its join variants index and fill the photo columns from
 * the same reader row.
 */
namespace DALCore.DataRecords
{
    using Entity;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Util.Extensions;
    using System.Data.SqlClient;
    using System.Data;

    public class GrupoCoreDR : DataRecord<Grupo>
    {
        // [BEGIN] FIELDS - Don't remove this line!
        public int Codigo;
        /// <summary>
        /// These ints are reader ordinals; until buildIndex runs they stay 0, so fill would read
        /// column 0 for every property.
        /// </summary>
        public int Nome;
        public int DataAlteracao;
        public int Status;
        public int IdNuvemShop;
        public int Ide;
        public int Id;
        public int SaveWeb;
        public Classificacao_MercadologicaCoreDR Classificacao_MercadologicaCoreDR;

        // [END] FIELDS - Don't remove this line!

        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Built by SqlFilter.lessOnlyField over the DataAlteracao column, in the same way PK is
        /// built with equalOnlyField over Ide.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// The SqlDbType of each parameter matches the reader call in fill: IdNuvemShop is BigInt
        /// and read with toLong, Ide is UniqueIdentifier and read with toGuid, SaveWeb is Bit and
        /// read with toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Grupo obj)
        {
            //----------------------------------------------------------------
            var sqlParams = new SqlParameter[]{

                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => IdNuvemShop), SqlDbType.BigInt, obj.IdNuvemShop),
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return sqlParams;
        }

        /// <summary>
        /// Lists the same seven members in the same order as allInsertValues; if the two are joined
        /// as column and value lists, adding or moving a member in one without the other shifts
        /// every value onto the wrong column.
        /// </summary>
        public override string allInsert()
        {
            return @"

                    " + SqlField.onlyField(() => Codigo) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => IdNuvemShop) + @",
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"

                    " + SqlFilter.get(() => Codigo) + @",
                    " + SqlFilter.get(() => Nome) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @",
                    " + SqlFilter.get(() => IdNuvemShop) + @",
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Ide, the member behind PK, is part of this assignment list as well.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"

                    " + SqlFilter.equalOnlyField(() => Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => Nome) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => IdNuvemShop) + @",
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Reads only the main Grupo columns; Grupo_Foto stays unset here and is filled only by
        /// fillJoin.
        /// </summary>
        public override Grupo fill(SqlDataReader dr)
        {
            //-----------------------------------------------------------
            var obj = new Grupo();

            //-----------------------------------------------------------
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            // IdNuvemShop is read as a long to match the BigInt parameter in getParameters.
            obj.IdNuvemShop = dr.toLong(IdNuvemShop);
            obj.Ide = dr.toGuid(Ide);
            obj.SaveWeb = dr.toBool(SaveWeb);

            //-----------------------------------------------------------
            return obj;
        }

        // [CURSOR - SELECT - JOINS]
        public override Grupo fillJoin(SqlDataReader dr)
        {
            //-----------------------------------------------------------
            var obj = fill(dr);

            // The photo record reads from the same row through its own ordinals, so this works
            // only after buildIndexJoin has indexed Grupo_FotoDR on this reader.
            obj.Grupo_Foto = Grupo_FotoDR.fill(dr);

            //-----------------------------------------------------------
            return obj;
        }

        /// <summary>
        /// The alias is passed to each lookup so columns can be resolved under a table prefix when
        /// a query uses one.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            //----------------------------------------------------------------
            this.Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            this.Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
            this.IdNuvemShop = SqlFunction.getIndex(() => IdNuvemShop, dr, alias);
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        //-------------------------------------------------------------------- -
        // [CURSOR - SELECT - JOINS]
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            //----------------------------------------------------------------
            buildIndex(dr, alias);

            // The photo record is indexed with no alias, even when an alias is given for the main
            // record.
            Grupo_FotoDR.buildIndex(dr);
        }

        /// <summary>
        /// Same seven members and order as allInsert; Id and the Classificacao_MercadologicaCoreDR
        /// field are not part of any list.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Codigo, alias) + @",
                " + SqlField.get(() => Nome, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @",
                " + SqlField.get(() => IdNuvemShop, alias) + @",
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @"
                ";
        }

        //----------------------------------------------------------------
        public override string TABLE_NAME => "Grupo";
        /// <summary>
        /// The alias text equals the class name, so column prefixes in queries built from it read
        /// as GrupoCoreDR.
        /// </summary>
        public override string TABLE_ALIAS => "Grupo AS GrupoCoreDR";

        /// <summary>
        /// Created once per GrupoCoreDR and reused, so its ordinals from the last buildIndexJoin
        /// call persist between rows.
        /// </summary>
        public Grupo_FotoCoreDR Grupo_FotoDR = new Grupo_FotoCoreDR();

    }


    // ------------------------ DADOS BINARIOS DO IMAGEM
    public class Grupo_FotoCoreDR : DataRecord<Grupo_Foto>
    {
        // [BEGIN] FIELDS - Don't remove this line!
        public int CodigoGrupo;
        /// <summary>
        /// Like the Grupo ordinals, CodigoGrupo and Foto hold column positions, not values.
        /// </summary>
        public int Foto;
        // [END] FIELDS - Don't remove this line!

        public override string PK => SqlFilter.equalOnlyField(() => CodigoGrupo);

        /// <summary>
        /// Foto goes out as VarBinary, matching the toByteArray read in fill.
        /// </summary>
        public override SqlParameter[] getParameters(Grupo_Foto obj)
        {
            //----------------------------------------------------------------
            var sqlParams = new SqlParameter[]{

                SqlDbParameter.create(SqlFilter.get(() => CodigoGrupo), SqlDbType.Int, obj.CodigoGrupo),
                SqlDbParameter.create(SqlFilter.get(() => Foto), SqlDbType.VarBinary, obj.Foto),
            };
            return sqlParams;
        }

        /// <summary>
        /// Column order here must stay aligned with allInsertValues below.
        /// </summary>
        public override string allInsert()
        {
            return @"

                    " + SqlField.onlyField(() => CodigoGrupo) + @",
                    " + SqlField.onlyField(() => Foto) + @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"

                    " + SqlFilter.get(() => CodigoGrupo) + @",
                    " + SqlFilter.get(() => Foto) + @"
                    ";
        }

        /// <summary>
        /// CodigoGrupo, the member behind PK, is assigned here too.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"

                    " + SqlFilter.equalOnlyField(() => CodigoGrupo) + @",
                    " + SqlFilter.equalOnlyField(() => Foto) + @"
                    ";
        }

        /// <summary>
        /// Needs buildIndex first; with default ordinals both properties would read column 0.
        /// </summary>
        public override Grupo_Foto fill(SqlDataReader dr)
        {
            var obj = new Grupo_Foto();
            obj.CodigoGrupo = dr.toInt(CodigoGrupo);
            obj.Foto = dr.toByteArray(Foto);
            return obj;
        }

        // [CURSOR - SELECT - JOINS]
        public override Grupo_Foto fillJoin(SqlDataReader dr)
        {
            //-----------------------------------------------------------
            var obj = fill(dr);
            //-----------------------------------------------------------
            return obj;
        }

        /// <summary>
        /// Called without an alias from GrupoCoreDR.buildIndexJoin, so the reader must expose these
        /// columns by their plain names.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            //----------------------------------------------------------------
            this.CodigoGrupo = SqlFunction.getIndex(() => CodigoGrupo, dr, alias);
            this.Foto = SqlFunction.getIndex(() => Foto, dr, alias);
        }

        //-------------------------------------------------------------------- -
        // [CURSOR - SELECT - JOINS]
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // No nested records exist here, so the join variant only builds the plain index.
            buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => CodigoGrupo, alias) + @",
                " + SqlField.get(() => Foto, alias) + @"
                ";
        }

        //----------------------------------------------------------------

        public override string TABLE_NAME => "Grupo_Foto";
        /// <summary>
        /// No DataAlteracaoForSave override is given for this record.
        /// </summary>
        public override string TABLE_ALIAS => "Grupo_Foto AS Grupo_FotoCoreDR";

    }
}

/*
 * Maps Feriado rows to and from the Feriado table, producing the insert column list, placeholder
 * list, update list, select list and typed parameters from its fields. Each int field holds the
 * ordinal of the column that shares its name, and buildIndex must set these before fill reads a
 * row. No related record is joined, so fillJoin and buildIndexJoin just repeat the plain path.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using Entity;

namespace DALCore.DataRecords
{
    public class FeriadoCoreDR : DataRecord<Feriado>
    {
        #region Atributes

        /// <summary>
        /// Column ordinals set by buildIndex. All eight appear in every list below, so the insert,
        /// update and select columns are the same.
        /// </summary>
        public int Ide;
        public int Filial__Codigo;
        public int Data;
        public int Nome;
        public int Recorrencia;
        public int Status;
        public int DataAlteracao;
        public int SaveWeb;

        #endregion Atributes

        #region properties

        /// <summary>
        /// Key filter on the Ide column.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField(() => Ide); } }

        /// <summary>
        /// Filter built from DataAlteracao with SqlFilter.lessOnlyField, as opposed to the equality
        /// filter used for the key.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField(() => DataAlteracao); } }

        public override string TABLE_NAME { get; } = "Feriado";

        public override string TABLE_ALIAS { get; } = "Feriado AS FeriadoCoreDR";

        #endregion properties

        #region methods

        /// <summary>
        /// Types follow the entity: Nome is sent as VarChar, and Recorrencia and SaveWeb as Bit.
        /// The parameter names come from SqlFilter.get, matching the placeholders in
        /// allInsertValues.
        /// </summary>
        public override SqlParameter[] getParameters(Feriado obj)
        {
         

            SqlParameter[] parameters =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Recorrencia), SqlDbType.Bit, obj.Recorrencia),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };

            return parameters;
        }

        /// <summary>
        /// Matches allInsertValues position by position, so a new column must be added to both
        /// methods at the same position and also to getParameters.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Filial__Codigo) + @",
                    " + SqlField.onlyField(() => Data) + @",
                    " + SqlField.onlyField(() => Nome) + @",
                    " + SqlField.onlyField(() => Recorrencia) + @",
                    " + SqlField.onlyField(() => Status) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"
                     " + SqlFilter.get(() => Ide) + @",
                     " + SqlFilter.get(() => Filial__Codigo) + @",
                     " + SqlFilter.get(() => Data) + @",
                     " + SqlFilter.get(() => Nome) + @",
                     " + SqlFilter.get(() => Recorrencia) + @",
                     " + SqlFilter.get(() => Status) + @",
                     " + SqlFilter.get(() => DataAlteracao) + @",
                     " + SqlFilter.get(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Assigns every column, including the Ide key.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                     " + SqlFilter.equalOnlyField(() => Ide) + @",
                     " + SqlFilter.equalOnlyField(() => Filial__Codigo) + @",
                     " + SqlFilter.equalOnlyField(() => Data) + @",
                     " + SqlFilter.equalOnlyField(() => Nome) + @",
                     " + SqlFilter.equalOnlyField(() => Recorrencia) + @",
                     " + SqlFilter.equalOnlyField(() => Status) + @",
                     " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                     " + SqlFilter.equalOnlyField(() => SaveWeb) + @"
                    ";
        }

        /// <summary>
        /// Reads by the ordinals from buildIndex. The two Bit columns are read with toBool and Nome
        /// with toString, matching the types in getParameters.
        /// </summary>
        public override Feriado fill(SqlDataReader dr)
        {
            Entity.Feriado obj = new Entity.Feriado();
            obj.Ide = dr.toGuid(Ide);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Data = dr.toDateTime(Data);
            obj.Nome = dr.toString(Nome);
            obj.Recorrencia = dr.toBool(Recorrencia);
            obj.Status = dr.toInt(Status);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// With no joined records, this gives the same result as fill.
        /// </summary>
        public override Feriado fillJoin(SqlDataReader dr)
        {
            Feriado obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Passes the optional alias through to SqlFunction.getIndex for each column.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Recorrencia = SqlFunction.getIndex(() => Recorrencia, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// With no nested records, this only indexes this table's columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of all eight columns, each qualified by the optional alias.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                     " + SqlField.get(() => Ide, alias) + @",
                     " + SqlField.get(() => Filial__Codigo, alias) + @",
                     " + SqlField.get(() => Data, alias) + @",
                     " + SqlField.get(() => Nome, alias) + @",
                     " + SqlField.get(() => Recorrencia, alias) + @",
                     " + SqlField.get(() => Status, alias) + @",
                     " + SqlField.get(() => DataAlteracao, alias) + @",
                     " + SqlField.get(() => SaveWeb, alias) + @"
                    ";
        }
        #endregion methods

    }
}

/*
 * Maps certificate rows to Certificado objects and back for the generic DataRecord base, supplying
 * the parameter array, the insert and update column lists, the select list and the reader
 * ordinals. Each int field identifies a column when passed as a lambda to the base helpers, and
 * holds that column's reader ordinal once buildIndex has run, so buildIndex must come before fill
 * on a reader. There is no linked record, so the join variants simply delegate to the plain ones.
 */
using Entity; 
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlDbParameter; 
using static DALCore.Databases.SqlRecords.SqlFunction;
using Util.Extensions;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    public class CertificadoCoreDR : DataRecord<Certificado>
    {
        public override string TABLE_NAME { get; } = "Certificado";
        /// <summary>
        /// Same table as TABLE_NAME with an AS clause, for queries that need to qualify its
        /// columns.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Certificado AS CertificadoCoreDR"; 


        #region Indexs 
        /// <summary>
        /// Each field holds a reader ordinal once buildIndex has run. Before that all of them are
        /// 0, and fill would read column 0 for every property.
        /// </summary>
        public int Ide;
        public int Status;
        public int DataAlteracao; 
        public int Filial__Codigo; 
        /// <summary>
        /// The ArquivoCertificado column is held on the entity as CertificadoFile. It is sent as
        /// VarBinary and read back with toByteArray.
        /// </summary>
        public int ArquivoCertificado; 
        public int Senha; 
        public int SaveWeb; 
        #endregion

        /* ***** PK ***** */
        public override string PK
        {
            // The key condition uses Ide alone.
            get { return equalOnlyField(() => Ide); }
        }
        /* *** DataAlteracao For Save *** */
        public override string DataAlteracaoForSave
        {
            // Condition on DataAlteracao built by lessOnlyField, kept apart from PK so the save
            // path can combine the two.
            get { return lessOnlyField(() => DataAlteracao); }
        }

        #region Métodos

        /* *** Parameters All***************************************************************************************** */
        public override SqlParameter[] getParameters(Entity.Certificado obj)
        {
            // Seven parameters in the same order as the column lists. The certificate bytes go as
            // VarBinary, Senha as VarChar and SaveWeb as Bit.
            return new SqlParameter[]
            {
                create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(() => Status), SqlDbType.Int, obj.Status),
                create(get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                create(get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                create(get(() => ArquivoCertificado), SqlDbType.VarBinary, obj.CertificadoFile),
                create(get(() => Senha), SqlDbType.VarChar, obj.Senha),
                create(get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb) 
            };
        }

        /* *** allInsert***************************************************************************************** */
        public override string allInsert()
        {
            // Column list for insertion. It pairs with allInsertValues by position, so a new
            // column must take the same place in both and in getParameters.
            return $@"
                    {onlyField(() => Ide)},
                    {onlyField(() => Status)},
                    {onlyField(() => DataAlteracao)},
                    {onlyField(() => Filial__Codigo)},
                    {onlyField(() => ArquivoCertificado)},
                    {onlyField(() => Senha)},
                    {onlyField(() => SaveWeb)}
                    ";
        }

        /* *** allInsertValues ***************************************************************************************** */
        public override string allInsertValues()
        {
            // Uses the same get call that names the parameters in getParameters, so each entry
            // here matches one parameter there.
            return $@"
                     {get(() => Ide)},
                     {get(() => Status)},
                     {get(() => DataAlteracao)},
                     {get(() => Filial__Codigo)},
                     {get(() => ArquivoCertificado)},
                     {get(() => Senha)},
                     {get(() => SaveWeb)}
                     ";
        }

        /* *** allUpdateValues ***************************************************************************************** */
        public override string allUpdateValues()
        {
            // Includes Ide with the other six columns, so any column added to the mapping belongs
            // here too.
            return $@"
                     {equalOnlyField(() => Ide)},
                     {equalOnlyField(() => Status)},
                     {equalOnlyField(() => DataAlteracao)},
                     {equalOnlyField(() => Filial__Codigo)},
                     {equalOnlyField(() => ArquivoCertificado)},
                     {equalOnlyField(() => Senha)},
                     {equalOnlyField(() => SaveWeb)}
                     ";
        }

        /* ********** Fill ***************************************************** */
        public override Certificado fill(SqlDataReader dr)
        {
            // Builds a fresh object from the current row, using the ordinals stored by buildIndex.
            var obj = new Certificado(); 
            obj.Ide = dr.toGuid(this.Ide);
            obj.Status = dr.toInt(this.Status);
            obj.DataAlteracao = dr.toDateTime(this.DataAlteracao); 
            obj.Filial__Codigo = dr.toInt(this.Filial__Codigo);
            obj.CertificadoFile = dr.toByteArray(this.ArquivoCertificado);
            obj.Senha = dr.toString(this.Senha);
            obj.SaveWeb = dr.toBool(this.SaveWeb);
            return obj;
        }
        /// <summary>
        /// No other record is read, so this returns the same result as fill.
        /// </summary>
        public override Certificado fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);  
            return obj;
        }

        /* ********** buildIndex ***************************************************** */
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = getIndex(() => Ide, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias); 
            Filial__Codigo = getIndex(() => Filial__Codigo, dr, alias);
            ArquivoCertificado = getIndex(() => ArquivoCertificado, dr, alias);
            Senha = getIndex(() => Senha, dr, alias);
            SaveWeb = getIndex(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// Only this record's own ordinals are needed, since fillJoin reads no joined columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /* ********** allFields ***************************************************** */
        public override string allFields(string alias = null)
        {
            // Select list in the same order as the other lists, with the optional alias passed to
            // every get call. Use the same alias for buildIndex.
            return $@"
                    {get(() => Ide, alias)},
                    {get(() => Status, alias)},
                    {get(() => DataAlteracao, alias)},
                    {get(() => Filial__Codigo, alias)},
                    {get(() => ArquivoCertificado, alias)},
                    {get(() => Senha, alias)},
                    {get(() => SaveWeb, alias)}
                    "; 
        }

        #endregion
    }
}

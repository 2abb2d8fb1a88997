/*
 * Maps rows of the Jardim table to Entity.Jardim objects and builds the SQL fragments and
 * parameters used to write them. The int fields store reader ordinals, which buildIndex or
 * buildIndexJoin must fill before fill reads a row. Ide, a GUID, is the key. Id is selected and
 * read but never written, and buildIndexJoin also prepares the ordinals of a nested JazigoCoreDR
 * against the same reader.
 */
using System;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class JardimCoreDR : Databases.DataRecord<Entity.Jardim>
    {
        /// <summary>
        /// Holds the ordinal of Ide. Ide is the PK column, is sent as a UniqueIdentifier parameter
        /// and is read back with toGuid.
        /// </summary>
        public int Ide;
        
        /// <summary>
        /// Id is resolved by buildIndex, read by fill and listed by allFields. It has no parameter
        /// and is absent from the insert and update lists, so a save never writes it.
        /// </summary>
        public int Id;
        
        public int Codigo;
        
        public int Nome;
        
        public int Ossuario;
        
        public int Data_Alteracao;
        
        public int Status;
        
        /// <summary>
        /// Keeps its own ordinal fields, which buildIndexJoin resolves against the same reader as
        /// this record.
        /// </summary>
        public JazigoCoreDR JazigoDR = new JazigoCoreDR();
        
		public override string TABLE_NAME { get; } = "Jardim";
		
		public override string TABLE_ALIAS { get; } = "Jardim AS JardimCoreDR"; 
        
        /// <summary>
        /// The key condition uses Ide only. Codigo is written like any other column and takes no
        /// part in row identity.
        /// </summary>
        public override String PK { get  => SqlFilter.equalOnlyField(() => Ide);    }
        
        /// <summary>
        /// Builds six parameters, one per written column, with Id left out. Ossuario is sent as Bit
        /// to match the toBool read in fill.
        /// </summary>
        public override System.Data.SqlClient.SqlParameter[] getParameters(Entity.Jardim obj)
        {
            System.Data.SqlClient.SqlParameter[] sqlParameters = new System.Data.SqlClient.SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Ossuario), System.Data.SqlDbType.Bit, obj.Ossuario),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status)
            };
            return sqlParameters;
        }
        
        /// <summary>
        /// Same six columns in the same order as allInsertValues, because INSERT pairs them by
        /// position.
        /// </summary>
        public override string allInsert()
        {
            return  $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Ossuario)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";
        }
        
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Ossuario)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)}
                    ";
        }
        
        /// <summary>
        /// Ide is assigned here with the same equalOnlyField form that PK uses for the key
        /// condition.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Ossuario)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";
        }
        
        /// <summary>
        /// Reads seven members, Id included, each by the ordinal that buildIndex stored.
        /// </summary>
        public override Entity.Jardim fill(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = new Entity.Jardim();

            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Ossuario = dr.toBool(Ossuario);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            return obj;
        }
        
        /// <summary>
        /// Returns the plain fill result. Nothing from JazigoDR is placed on the entity here.
        /// </summary>
        public override Entity.Jardim fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }
        
        public override void buildIndex(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Ossuario = SqlFunction.getIndex(() => Ossuario, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
        }
        
        /// <summary>
        /// Resolves this record's ordinals first, then those of the nested record.
        /// </summary>
        public override void buildIndexJoin(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // The Jazigo columns are looked up with no alias, whatever alias was passed in for the
            // Jardim columns.
            JazigoDR.buildIndex(dr, alias: null);
        }

        /// <summary>
        /// Lists all seven columns with the optional alias, so every ordinal that buildIndex
        /// resolves has a matching selected column.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Ossuario, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
        }
    }
}

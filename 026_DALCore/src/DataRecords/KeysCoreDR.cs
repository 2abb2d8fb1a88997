/*
 * Maps rows of the Keys table to Entity.Keys objects and produces the column lists, placeholders
 * and parameters used to insert or update them. A row is identified by three columns together:
 * Serie, Filial and Tipo. The int fields are reader ordinals, which buildIndex must set before
 * fill. fillJoin also builds the related FilialObj from the same row through FilialObjDR, which
 * buildIndexJoin prepares. DataAlteracaoForSave gives the base class a less-than condition on
 * Data_Alteracao.
 */
using System;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class KeysCoreDR : Databases.DataRecord<Entity.Keys>
    {
        /// <summary>
        /// Holds the ordinal of Filial, which is one part of the composite key and is also the
        /// value that FilialObj describes.
        /// </summary>
        public int Filial;
        
        public int Serie;
        
        public int Data;
        
        public int Tipo;
        
        public int Data_Alteracao;
        
        public int SaveWeb;
        
        /// <summary>
        /// Used only by the join path. Its ordinals are set in buildIndexJoin, and fillJoin reads
        /// through them.
        /// </summary>
        public FilialCoreDR FilialObjDR = new FilialCoreDR();
        
		public override string TABLE_NAME { get; } = "Keys";
		
		public override string TABLE_ALIAS { get; } = "Keys AS KeysCoreDR"; 
        
        /// <summary>
        /// The key text is a leading space followed by three equality conditions joined by AND, in
        /// the order Serie, Filial, Tipo. A row matches only when all three are equal.
        /// </summary>
        public override String PK { get => " " + SqlFilter.equalOnlyField(() => Serie) + " AND " + SqlFilter.equalOnlyField(() => Filial) + " AND " + SqlFilter.equalOnlyField(() => Tipo);    }

        /// <summary>
        /// Overrides the base DataAlteracaoForSave with a less-than comparison on Data_Alteracao
        /// built by SqlFilter.lessOnlyField.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => Data_Alteracao); }

        /// <summary>
        /// Tipo is sent as SmallInt and read with toShort in fill. Serie is VarChar, and SaveWeb is
        /// Bit, read with toBool.
        /// </summary>
        public override System.Data.SqlClient.SqlParameter[] getParameters(Entity.Keys obj)
        {
            System.Data.SqlClient.SqlParameter[] sqlParameters = new System.Data.SqlClient.SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Filial), System.Data.SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => Serie), System.Data.SqlDbType.VarChar, obj.Serie),
                SqlDbParameter.create(SqlFilter.get(() => Data), System.Data.SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.SmallInt, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
            };
            return sqlParameters;
        }
        
        /// <summary>
        /// Column order must match allInsertValues, because INSERT pairs columns with values by
        /// position.
        /// </summary>
        public override string allInsert()
        {
            return  $@"
                    {SqlField.onlyField(() => Filial)},
                    {SqlField.onlyField(() => Serie)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }
        
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Filial)},
                    {SqlFilter.get(() => Serie)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        
        /// <summary>
        /// All three key columns are assigned here, each to its own parameter value.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Filial)},
                    {SqlFilter.equalOnlyField(() => Serie)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        
        public override Entity.Keys fill(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = new Entity.Keys();

            obj.Filial = dr.toInt(Filial);
            obj.Serie = dr.toString(Serie);
            obj.Data = dr.toDateTime(Data);
            obj.Tipo = dr.toShort(Tipo);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        
        /// <summary>
        /// Requires buildIndexJoin beforehand. Otherwise the ordinals in FilialObjDR stay 0 and
        /// FilialObj would be filled from column 0.
        /// </summary>
        public override Entity.Keys fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.FilialObj = FilialObjDR.fill(dr);
            return obj;
        }
        
        public override void buildIndex(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            Filial = SqlFunction.getIndex(() => Filial, dr, alias);
            Serie = SqlFunction.getIndex(() => Serie, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        
        public override void buildIndexJoin(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // The Filial columns are looked up with no alias, even when an alias was given for the
            // Keys columns.
            FilialObjDR.buildIndex(dr, alias: null);
        }

        /// <summary>
        /// Lists only the six Keys columns. The Filial columns that fillJoin reads are not part of
        /// this list.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Filial, alias)},
                {SqlField.get(() => Serie, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}

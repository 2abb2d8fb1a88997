/*
 * Maps rows of the Grupo_Mala_Direta table to and from Entity.Grupo_Mala_Direta objects. The int
 * fields hold reader column ordinals, not data: buildIndex resolves them once for a reader, and
 * fill then uses them for each row, so buildIndex must run before fill. getParameters supplies the
 * values for the placeholders that allInsertValues and allUpdateValues emit, and PK matches on
 * Codigo.
 */
using System;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class Grupo_Mala_DiretaCoreDR : Databases.DataRecord<Entity.Grupo_Mala_Direta>
    {
        /// <summary>
        /// Holds the ordinal of the Codigo column. It stays 0 until buildIndex runs, and before
        /// that fill would read column 0 for every member.
        /// </summary>
        public int Codigo;
        
        public int Nome;
        
        public int Data_Alteracao;
        
		public override string TABLE_NAME { get; } = "Grupo_Mala_Direta";
		
		public override string TABLE_ALIAS { get; } = "Grupo_Mala_Direta AS Grupo_Mala_DiretaCoreDR"; 
        
        /// <summary>
        /// The key condition uses Codigo alone. Codigo also appears in the insert and update lists,
        /// so the caller supplies its value.
        /// </summary>
        public override String PK { get => SqlFilter.equalOnlyField(() => Codigo); }
        
        /// <summary>
        /// Each parameter name comes from the same field lambda as the placeholders in
        /// allInsertValues and allUpdateValues, so the names always agree.
        /// </summary>
        public override System.Data.SqlClient.SqlParameter[] getParameters(Entity.Grupo_Mala_Direta obj)
        {
            System.Data.SqlClient.SqlParameter[] sqlParameters = new System.Data.SqlClient.SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao)
            };
            return sqlParameters;
        }
        
        /// <summary>
        /// Columns follow the order of allInsertValues. An INSERT pairs columns with values by
        /// position, so both lists must change together.
        /// </summary>
        public override string allInsert()
        {
            return  $@"
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Data_Alteracao)}
                    ";
        }
        
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Data_Alteracao)}
                    ";
        }
        
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)}
                    ";
        }
        
        /// <summary>
        /// Reads the current row only. Each extension call takes its ordinal from the field that
        /// buildIndex set.
        /// </summary>
        public override Entity.Grupo_Mala_Direta fill(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = new Entity.Grupo_Mala_Direta();

            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            return obj;
        }
        
        public override Entity.Grupo_Mala_Direta fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }
        
        /// <summary>
        /// The alias goes to SqlFunction.getIndex with each field lambda, just as allFields passes
        /// it to SqlField.get.
        /// </summary>
        public override void buildIndex(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
        }
        
        public override void buildIndexJoin(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Builds the SELECT column list in the same order as buildIndex and fill.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Data_Alteracao, alias)}
                ";
        }
    }
}

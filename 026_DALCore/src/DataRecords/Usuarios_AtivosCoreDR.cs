/*
 * Maps the Usuarios_Ativos table to Usuarios_Ativos entities and can also read a joined
 * Funcionario from the same row. Each public int field stands for one column. Its name, given
 * through a lambda, builds the SQL column lists and parameter names, and its value holds that
 * column's ordinal in the current reader. buildIndex, or buildIndexJoin for joined queries, must
 * run on a reader before fill or fillJoin, since both read columns by those stored ordinals. The
 * nested FuncionarioCoreDR keeps its own ordinals for its part of the row.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
	public class Usuarios_AtivosCoreDR : Databases.DataRecord<Usuarios_Ativos>
    {
        override public string TABLE_NAME { get; } = "Usuarios_Ativos";
        override public string TABLE_ALIAS { get; } = "Usuarios_Ativos AS Usuarios_AtivosCoreDR";
		/// <summary>
		/// Holds the Funcionario column ordinals separately, so a joined row can be read into two
		/// entities without the two sets of ordinals clashing.
		/// </summary>
		public FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();

        /// <summary>
        /// Ordinals into the current reader, filled by buildIndex; until then every one is 0.
        /// </summary>
        public int 
            Ide,
            Funcionario__Codigo,
            Funcionario__Ide,
            Micro,
            MAC,
            Data_Login,
            Tipo,
			Filial__Codigo;



	    /// <summary>
	    /// Rows are keyed on Ide only; Funcionario__Ide and Filial__Codigo are plain columns here.
	    /// </summary>
	    override public string PK => SqlFilter.equalOnlyField(() => Ide);

        override public SqlParameter[] getParameters(Usuarios_Ativos obj)
        {
            // Eight entries, one for each column field, so every column in this table is both
            // written and read.
            SqlParameter[] parametersOut = new SqlParameter[8]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier , obj.Ide),
				SqlDbParameter.create(SqlFilter.get(() => Funcionario__Codigo), System.Data.SqlDbType.Int , obj.Funcionario__Codigo),
				SqlDbParameter.create(SqlFilter.get(() => Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier , obj.Funcionario__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Micro), System.Data.SqlDbType.VarChar , obj.Micro),
				SqlDbParameter.create(SqlFilter.get(() => MAC), System.Data.SqlDbType.VarChar , obj.MAC),
				SqlDbParameter.create(SqlFilter.get(() => Data_Login), System.Data.SqlDbType.DateTime , obj.Data_Login),
				SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.Int , obj.Tipo),
				SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), System.Data.SqlDbType.Int , obj.Filial__Codigo)
			};

            return parametersOut;
        }

       

        /// <summary>
        /// This column list pairs by position with allInsertValues, so the field order must stay
        /// the same in both; for example, the fifth column MAC takes the fifth value.
        /// </summary>
        override public string allInsert()
        {
			return $@"
                    {SqlField.onlyField(()=> Ide)},
                    {SqlField.onlyField(()=> Funcionario__Codigo)},
                    {SqlField.onlyField(()=> Funcionario__Ide)},
                    {SqlField.onlyField(()=> Micro)},
                    {SqlField.onlyField(()=> MAC)},
                    {SqlField.onlyField(()=> Data_Login)},
                    {SqlField.onlyField(()=> Tipo)},
                    {SqlField.onlyField(()=> Filial__Codigo)}
                    ";
        }

        override public string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Funcionario__Codigo)},
                    {SqlFilter.get(() => Funcionario__Ide)},
                    {SqlFilter.get(() => Micro)},
                    {SqlFilter.get(() => MAC)},
                    {SqlFilter.get(() => Data_Login)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Filial__Codigo)}
                    ";
        }

        /// <summary>
        /// The SET list includes Ide, which writes the key back with the same value it is matched
        /// on.
        /// </summary>
        override public string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Codigo)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Ide)},
                    {SqlFilter.equalOnlyField(() => Micro)},
                    {SqlFilter.equalOnlyField(() => MAC)},
                    {SqlFilter.equalOnlyField(() => Data_Login)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)}
                    ";
        }


        /// <summary>
        /// Reads only this table's columns; the Funcionario property is set only by fillJoin.
        /// </summary>
        override public Usuarios_Ativos fill(SqlDataReader dr)
        {
            Usuarios_Ativos obj = new Usuarios_Ativos();
			  obj.Ide = dr.toGuid(Ide);
			  obj.Funcionario__Codigo = dr.toInt(Funcionario__Codigo);
			  obj.Funcionario__Ide = dr.toGuid(Funcionario__Ide);
			  obj.Micro = dr.toString(Micro);
			  obj.MAC = dr.toString(MAC);
			  obj.Data_Login = dr.toDateTime(Data_Login);
			  obj.Tipo = dr.toInt(Tipo);
			  obj.Filial__Codigo = dr.toInt(Filial__Codigo);


			return obj;
        }

        override public Usuarios_Ativos fillJoin(SqlDataReader dr)
        {
            Usuarios_Ativos obj = fill(dr);

            // Reads the Funcionario from the same row using FuncionarioDR's own ordinals, so
            // buildIndexJoin must have run on this reader first.
            obj.Funcionario = FuncionarioDR.fill(dr);

            return obj;
        }

        override public void buildIndex(SqlDataReader dr, string alias = null)
        {
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Funcionario__Codigo = SqlFunction.getIndex(() => Funcionario__Codigo, dr, alias);
			Funcionario__Ide = SqlFunction.getIndex(() => Funcionario__Ide, dr, alias);
			Micro = SqlFunction.getIndex(() => Micro, dr, alias);
			MAC = SqlFunction.getIndex(() => MAC, dr, alias);
			Data_Login = SqlFunction.getIndex(() => Data_Login, dr, alias);
			Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
        }

        /// <summary>
        /// This must be called instead of buildIndex whenever fillJoin will be used, otherwise
        /// FuncionarioDR's ordinals stay at 0.
        /// </summary>
        override public void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
			// The alias is not passed on, so the Funcionario columns are resolved with
			// FuncionarioDR's default lookup rather than the alias given for this table.
			FuncionarioDR.buildIndex(dr);
        }

        public Usuarios_AtivosCoreDR() {}

        override public string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Funcionario__Codigo, alias)},
                {SqlField.get(() => Funcionario__Ide, alias)},
                {SqlField.get(() => Micro, alias)},
                {SqlField.get(() => MAC, alias)},
                {SqlField.get(() => Data_Login, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Filial__Codigo, alias)}
                ";
        }
    }
}

using System;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using System.Data;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
#pragma warning disable 1591

namespace DALCore.DataRecords {
	#region BaseCore

////////////////Cli_For_Contato /////////////////////////////
public class Cli_For_ContatoCoreDR : DataRecord<Cli_For_Contato> {

	// set the table name
	public override string TABLE_NAME { get; } = "Cli_For_Contato";
	/// <summary>
	/// The alias after AS matches the class name, so column names qualified with that alias in
	/// select lists refer to this table.
	/// </summary>
	public override string TABLE_ALIAS { get; } = "Cli_For_Contato AS Cli_For_ContatoCoreDR";

	// fields from the database table
	public int Ide;
	// fields from the database table
	public int Id;
	// fields from the database table
	public int Cli_For__Ide;
	// fields from the database table
	public int Tipo;
	// fields from the database table
	public int Nome;
	// fields from the database table
	public int InscricaoEstadual;
	// fields from the database table
	public int Telefone;
	// fields from the database table
	public int Email;
	// fields from the database table
	public int Data_Alteracao;
	// fields from the database table
	public int Status;
	// fields from the database table
	public int NascimentoDependente;
	// fields from the database table
	public int TipoFisicaOuJuridica;
	// fields from the database table
	public int Cnpj;
	// fields from the database table
	public int Parentesco;


	// get the primary key constraint
	public override string PK {
		get		{
			// The key filter compares only Ide, so Id never takes part in locating a row for
			// update or delete.
			return SqlFilter.equalOnlyField<int>(() => Ide);
		}
	}

	// the string for the rule to copy the records to the core database
	public override string DataAlteracaoForSave{
		// Selects rows whose Data_Alteracao is less than the supplied parameter, which limits the
		// copy to the core database to records older than that value.
		get	{
			return SqlFilter.lessOnlyField(() => Data_Alteracao);
		}
	}

    // transform an entity object to insert into the database
    public override SqlParameter[] getParameters(Cli_For_Contato obj) {
		// Id has no parameter here, unlike fill, which reads it, so it is never written by insert
		// or update. Each parameter name comes from the same field expression used in
		// allInsertValues, so names and placeholders stay in step.
		SqlParameter[] parameters = {

                SqlDbParameter.create(SqlFilter.get(()=>Ide), SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Cli_For__Ide), SqlDbType.UniqueIdentifier,obj.Cli_For__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Tipo), SqlDbType.Int,obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(()=>Nome), SqlDbType.VarChar,obj.Nome),
                SqlDbParameter.create(SqlFilter.get(()=>InscricaoEstadual), SqlDbType.VarChar,obj.InscricaoEstadual),
                SqlDbParameter.create(SqlFilter.get(()=>Telefone), SqlDbType.VarChar,obj.Telefone),
                SqlDbParameter.create(SqlFilter.get(()=>Email), SqlDbType.VarChar,obj.Email),
                SqlDbParameter.create(SqlFilter.get(()=>Data_Alteracao), SqlDbType.DateTime,obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(()=>Status), SqlDbType.Int,obj.Status),
                SqlDbParameter.create(SqlFilter.get(()=>NascimentoDependente), SqlDbType.DateTime,obj.NascimentoDependente),
                SqlDbParameter.create(SqlFilter.get(()=>TipoFisicaOuJuridica), SqlDbType.Int,obj.TipoFisicaOuJuridica),
                SqlDbParameter.create(SqlFilter.get(()=>Cnpj), SqlDbType.VarChar,obj.Cnpj),
                SqlDbParameter.create(SqlFilter.get(()=>Parentesco), SqlDbType.Int,obj.Parentesco)								
			};

			return parameters;
    }


	#region Output Strings; you can modify these strings to customize the sql query
	// the string of fields needed for insert
	public override string allInsert() {
		// The column order here must match allInsertValues entry for entry, because the insert
		// pairs columns with placeholders by position; adding a field means editing both lists and
		// getParameters.
		return @"
                    " + SqlField.onlyField(()=>Ide) + @",
                    " + SqlField.onlyField(()=>Cli_For__Ide) + @",
                    " + SqlField.onlyField(()=>Tipo) + @",
                    " + SqlField.onlyField(()=>Nome) + @",
                    " + SqlField.onlyField(()=>InscricaoEstadual) + @",
                    " + SqlField.onlyField(()=>Telefone) + @",
                    " + SqlField.onlyField(()=>Email) + @",
                    " + SqlField.onlyField(()=>Data_Alteracao) + @",
                    " + SqlField.onlyField(()=>Status) + @",
                    " + SqlField.onlyField(()=>NascimentoDependente) + @",
                    " + SqlField.onlyField(()=>TipoFisicaOuJuridica) + @",
                    " + SqlField.onlyField(()=>Cnpj) + @",
                    " + SqlField.onlyField(()=>Parentesco) + @"
                    ";
	}

	// the '@' strings for the fields needed for insert
	public override string allInsertValues() {
		// Same order as allInsert; every placeholder must also have a parameter in getParameters
		// or the command fails for an undeclared variable.
		return @"
                    " + SqlFilter.get(()=>Ide) + @",
                    " + SqlFilter.get(()=>Cli_For__Ide) + @",
                    " + SqlFilter.get(()=>Tipo) + @",
                    " + SqlFilter.get(()=>Nome) + @",
                    " + SqlFilter.get(()=>InscricaoEstadual) + @",
                    " + SqlFilter.get(()=>Telefone) + @",
                    " + SqlFilter.get(()=>Email) + @",
                    " + SqlFilter.get(()=>Data_Alteracao) + @",
                    " + SqlFilter.get(()=>Status) + @",
                    " + SqlFilter.get(()=>NascimentoDependente) + @",
                    " + SqlFilter.get(()=>TipoFisicaOuJuridica) + @",
                    " + SqlFilter.get(()=>Cnpj) + @",
                    " + SqlFilter.get(()=>Parentesco) + @"
                    ";			
	}

	// the ' = @' strings for the fields needed for update
	public override string allUpdateValues() {
		// The SET list includes Ide itself, so an update rewrites the key with its own parameter
		// value, the same one used by the PK filter.
		return @"
                    " + SqlFilter.equalOnlyField(()=>Ide) + @",
                    " + SqlFilter.equalOnlyField(()=>Cli_For__Ide) + @",
                    " + SqlFilter.equalOnlyField(()=>Tipo) + @",
                    " + SqlFilter.equalOnlyField(()=>Nome) + @",
                    " + SqlFilter.equalOnlyField(()=>InscricaoEstadual) + @",
                    " + SqlFilter.equalOnlyField(()=>Telefone) + @",
                    " + SqlFilter.equalOnlyField(()=>Email) + @",
                    " + SqlFilter.equalOnlyField(()=>Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(()=>Status) + @",
                    " + SqlFilter.equalOnlyField(()=>NascimentoDependente) + @",
                    " + SqlFilter.equalOnlyField(()=>TipoFisicaOuJuridica) + @",
                    " + SqlFilter.equalOnlyField(()=>Cnpj) + @",
                    " + SqlFilter.equalOnlyField(()=>Parentesco) + @"
                    ";	
	}

	// fill the Entity Object from the current row
	public override Cli_For_Contato fill(SqlDataReader dr) {

		// Each reader call uses the ordinal that buildIndex stored in the field of the same name,
		// so buildIndex must run on this reader before the first fill.
		Cli_For_Contato obj = new Cli_For_Contato {
                Ide = dr.toGuid(Ide),
                Id = dr.toInt(Id),
                Cli_For__Ide = dr.toGuid(Cli_For__Ide),
                Tipo = dr.toInt(Tipo),
                Nome = dr.toString(Nome),
                InscricaoEstadual = dr.toString(InscricaoEstadual),
                Telefone = dr.toString(Telefone),
                Email = dr.toString(Email),
                Data_Alteracao = dr.toDateTime(Data_Alteracao),
                Status = dr.toInt(Status),
                NascimentoDependente = dr.toDateTime(NascimentoDependente),
                TipoFisicaOuJuridica = dr.toInt(TipoFisicaOuJuridica),
                Cnpj = dr.toString(Cnpj),
                Parentesco = dr.toInt(Parentesco)			
			};

		return obj;
	}

    // fill the Entity Object and its joined objects
    public override Cli_For_Contato fillJoin(SqlDataReader dr) {
        // No joined records are read for this table, so a join fill is the same as a plain fill.
        Cli_For_Contato obj = fill(dr);
        return obj;
	}

	// build the index of the fields that will be passed to fill method
    public override void buildIndex(SqlDataReader dr, string alias = null) {
		// These int fields are reused as column ordinals for the current reader, overwriting their
		// previous values, so one instance should serve one reader at a time. The alias lets the
		// same column name resolve under a prefixed select.
		Ide = SqlFunction.getIndex(()=>Ide, dr, alias);
		Id = SqlFunction.getIndex(()=>Id, dr, alias);
		Cli_For__Ide = SqlFunction.getIndex(()=>Cli_For__Ide, dr, alias);
		Tipo = SqlFunction.getIndex(()=>Tipo, dr, alias);
		Nome = SqlFunction.getIndex(()=>Nome, dr, alias);
		InscricaoEstadual = SqlFunction.getIndex(()=>InscricaoEstadual, dr, alias);
		Telefone = SqlFunction.getIndex(()=>Telefone, dr, alias);
		Email = SqlFunction.getIndex(()=>Email, dr, alias);
		Data_Alteracao = SqlFunction.getIndex(()=>Data_Alteracao, dr, alias);
		Status = SqlFunction.getIndex(()=>Status, dr, alias);
		NascimentoDependente = SqlFunction.getIndex(()=>NascimentoDependente, dr, alias);
		TipoFisicaOuJuridica = SqlFunction.getIndex(()=>TipoFisicaOuJuridica, dr, alias);
		Cnpj = SqlFunction.getIndex(()=>Cnpj, dr, alias);
		Parentesco = SqlFunction.getIndex(()=>Parentesco, dr, alias);

	}

    // build the index of the fields that will be passed to fillJoin method
    public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
        // No joined records, so only this table's own ordinals are needed.
        buildIndex(dr, alias);
    }

	// get all fields names with alias; do not added comma to the end field
	public override string allFields(string alias = null) {
		// Unlike the insert lists, this includes Id, so selects return it while writes never touch
		// it. No comma follows the last field, so callers can append a FROM clause directly.
		return @"
                " + SqlField.get(()=>Ide, alias) + @",
                " + SqlField.get(()=>Id, alias) + @",
                " + SqlField.get(()=>Cli_For__Ide, alias) + @",
                " + SqlField.get(()=>Tipo, alias) + @",
                " + SqlField.get(()=>Nome, alias) + @",
                " + SqlField.get(()=>InscricaoEstadual, alias) + @",
                " + SqlField.get(()=>Telefone, alias) + @",
                " + SqlField.get(()=>Email, alias) + @",
                " + SqlField.get(()=>Data_Alteracao, alias) + @",
                " + SqlField.get(()=>Status, alias) + @",
                " + SqlField.get(()=>NascimentoDependente, alias) + @",
                " + SqlField.get(()=>TipoFisicaOuJuridica, alias) + @",
                " + SqlField.get(()=>Cnpj, alias) + @",
                " + SqlField.get(()=>Parentesco, alias) + @"
                ";					
	}
	#endregion
}
	#endregion

}

#pragma warning restore 1591

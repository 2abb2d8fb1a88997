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

/////////// Cli_For_Grupo_Mala_Direta /////////////////////////
public class Cli_For_Grupo_Mala_DiretaCoreDR : DataRecord<Cli_For_Grupo_Mala_Direta> {
	// set the table name
	public override string TABLE_NAME { get; } = "Cli_For_Grupo_Mala_Direta";
	/// <summary>
	/// The alias after AS matches the class name, so column names qualified with that alias in
	/// select lists refer to this table.
	/// </summary>
	public override string TABLE_ALIAS { get; } = "Cli_For_Grupo_Mala_Direta AS Cli_For_Grupo_Mala_DiretaCoreDR";

	// fields from the database table
	public int Ide;
	// fields from the database table
	public int Cli_For;
	// fields from the database table
	public int Cli_For__Ide;
	// fields from the database table
	public int Grupo_Mala_Direta;
	// fields from the database table
	public int Status;
	// fields from the database table
	public int DataAlteracao;


	// get the primary key constraint
	public override string PK {
		get		{
			// Rows are located only by Ide; Cli_For and Cli_For__Ide are ordinary updatable
			// columns.
			return SqlFilter.equalOnlyField<int>(() => Ide);
		}
	}


    // transform an entity object to insert into the database
    public override SqlParameter[] getParameters(Cli_For_Grupo_Mala_Direta obj) {
		// Cli_For is sent as BigInt and read back with toLong in fill, so it holds 64-bit values
		// while Grupo_Mala_Direta stays a 32-bit Int.
		SqlParameter[] parameters = {

                SqlDbParameter.create(SqlFilter.get(()=>Ide), SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Cli_For), SqlDbType.BigInt,obj.Cli_For),
                SqlDbParameter.create(SqlFilter.get(()=>Cli_For__Ide), SqlDbType.UniqueIdentifier,obj.Cli_For__Ide),
                SqlDbParameter.create(SqlFilter.get(()=>Grupo_Mala_Direta), SqlDbType.Int,obj.Grupo_Mala_Direta),
                SqlDbParameter.create(SqlFilter.get(()=>Status), SqlDbType.Int,obj.Status),
                SqlDbParameter.create(SqlFilter.get(()=>DataAlteracao), SqlDbType.DateTime,obj.DataAlteracao)								
			};

			return parameters;
    }


	#region Output Strings; you can modify these strings to customize the sql query
	// the string of fields needed for insert
	public override string allInsert() {
		// The column order must match allInsertValues entry for entry, because the insert pairs
		// columns with placeholders by position.
		return @"
                    " + SqlField.onlyField(()=>Ide) + @",
                    " + SqlField.onlyField(()=>Cli_For) + @",
                    " + SqlField.onlyField(()=>Cli_For__Ide) + @",
                    " + SqlField.onlyField(()=>Grupo_Mala_Direta) + @",
                    " + SqlField.onlyField(()=>Status) + @",
                    " + SqlField.onlyField(()=>DataAlteracao) + @"
                    ";
	}

	// the '@' strings for the fields needed for insert
	public override string allInsertValues() {
		return @"
                    " + SqlFilter.get(()=>Ide) + @",
                    " + SqlFilter.get(()=>Cli_For) + @",
                    " + SqlFilter.get(()=>Cli_For__Ide) + @",
                    " + SqlFilter.get(()=>Grupo_Mala_Direta) + @",
                    " + SqlFilter.get(()=>Status) + @",
                    " + SqlFilter.get(()=>DataAlteracao) + @"
                    ";			
	}

	// the ' = @' strings for the fields needed for update
	public override string allUpdateValues() {
		return @"
                    " + SqlFilter.equalOnlyField(()=>Ide) + @",
                    " + SqlFilter.equalOnlyField(()=>Cli_For) + @",
                    " + SqlFilter.equalOnlyField(()=>Cli_For__Ide) + @",
                    " + SqlFilter.equalOnlyField(()=>Grupo_Mala_Direta) + @",
                    " + SqlFilter.equalOnlyField(()=>Status) + @",
                    " + SqlFilter.equalOnlyField(()=>DataAlteracao) + @"
                    ";	
	}

	// fill the Entity Object from the current row
	public override Cli_For_Grupo_Mala_Direta fill(SqlDataReader dr) {

		Cli_For_Grupo_Mala_Direta obj = new Cli_For_Grupo_Mala_Direta {
                Ide = dr.toGuid(Ide),
                Cli_For = dr.toLong(Cli_For),
                Cli_For__Ide = dr.toGuid(Cli_For__Ide),
                Grupo_Mala_Direta = dr.toInt(Grupo_Mala_Direta),
                Status = dr.toInt(Status),
                DataAlteracao = dr.toDateTime(DataAlteracao)			
			};

		return obj;
	}

	/// <summary>
	/// This record keeps its own column ordinals for the group row; one instance is created per
	/// Cli_For_Grupo_Mala_DiretaCoreDR and reused across reads.
	/// </summary>
	public Grupo_Mala_DiretaCoreDR Grupo_Mala_DiretaObjDR = new Grupo_Mala_DiretaCoreDR();

	// fill the Entity Object and its joined objects
	public override Cli_For_Grupo_Mala_Direta fillJoin(SqlDataReader dr) {
		Cli_For_Grupo_Mala_Direta obj = fill(dr);
        // The group record is filled from the same reader row, so the select must include the
        // group table's columns; otherwise the ordinals from buildIndexJoin have nothing to point
        // to.
        obj.Grupo_Mala_DiretaObj = Grupo_Mala_DiretaObjDR.fill(dr);
        return obj;
	}

	// build the index of the fields that will be passed to fill method
    public override void buildIndex(SqlDataReader dr, string alias = null) {
		Ide = SqlFunction.getIndex(()=>Ide, dr, alias);
		Cli_For = SqlFunction.getIndex(()=>Cli_For, dr, alias);
		Cli_For__Ide = SqlFunction.getIndex(()=>Cli_For__Ide, dr, alias);
		Grupo_Mala_Direta = SqlFunction.getIndex(()=>Grupo_Mala_Direta, dr, alias);
		Status = SqlFunction.getIndex(()=>Status, dr, alias);
		DataAlteracao = SqlFunction.getIndex(()=>DataAlteracao, dr, alias);

	}

    // build the index of the fields that will be passed to fillJoin method
    // the joined DataRecords build their own indexes here
    public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
        buildIndex(dr, alias);
 		// The group ordinals are built without an alias, so the group columns must be resolvable
 		// by their bare names in the joined select. If a column name appears in both tables, the
 		// lookup may return this table's column instead of the group's.
 		Grupo_Mala_DiretaObjDR.buildIndex(dr);
   }

	// get all fields names with alias; do not added comma to the end field
	public override string allFields(string alias = null) {
		// No comma follows the last field. Only this table's columns are listed; a join query has
		// to add the group fields itself.
		return @"
                " + SqlField.get(()=>Ide, alias) + @",
                " + SqlField.get(()=>Cli_For, alias) + @",
                " + SqlField.get(()=>Cli_For__Ide, alias) + @",
                " + SqlField.get(()=>Grupo_Mala_Direta, alias) + @",
                " + SqlField.get(()=>Status, alias) + @",
                " + SqlField.get(()=>DataAlteracao, alias) + @"
                ";					
	}
	#endregion
}

	#endregion

}

#pragma warning restore 1591

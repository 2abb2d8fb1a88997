/*
 * Maps the Cest table to Cest entity objects for a SQL Server data layer, supplying the column
 * lists, parameters and row reading that the DataRecord base class uses. The public int fields
 * double as column ordinals: buildIndex looks each one up once against an open SqlDataReader, and
 * fill then reads every row through those stored positions. Each column is named by passing its
 * matching int field as a lambda to the helpers, so adding a column means adding a field and
 * touching every list below.
 */
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using Util.Extensions;
using DALCore;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
	/// <summary>
	/// Cest has no related records, so the join variants only delegate to the plain ones.
	/// </summary>
	public class CestCoreDR : DataRecord<Cest>
	{
		public override string TABLE_NAME { get; } = "Cest";
		public override string TABLE_ALIAS { get; } = "Cest AS CestCoreDR";

		/// <summary>
		/// The key filter is on the Ide guid column, not on the Id column that fill also reads.
		/// </summary>
		public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
		/// <summary>
		/// Builds a less-than comparison on DataAlteracao, unlike the equality filters used for the
		/// key and the update list.
		/// </summary>
		public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

		/// <summary>
		/// Builds eight parameters whose names come from SqlFilter.get, the same call
		/// allInsertValues uses for its placeholders, so the two stay in step. Id has no parameter
		/// and is never written.
		/// </summary>
		public override SqlParameter[] getParameters(Cest obj)
		{
			SqlParameter[] pars = 
			{
					SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
					SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.VarChar, obj.Codigo),
					SqlDbParameter.create(SqlFilter.get(() => NCM), SqlDbType.VarChar, obj.NCM),
					SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
					SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
					SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
					SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
					SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
			};
			
			return pars;
		}

		/// <summary>
		/// The column list is positional against allInsertValues: both list the same eight columns
		/// in the same order, and reordering one without the other would put values in the wrong
		/// columns.
		/// </summary>
		public override string allInsert() => @"
					" + SqlField.onlyField(() => Ide) + @",
					" + SqlField.onlyField(() => Codigo) + @",
					" + SqlField.onlyField(() => NCM) + @",
					" + SqlField.onlyField(() => Nome) + @",
					" + SqlField.onlyField(() => Inativo) + @",
					" + SqlField.onlyField(() => DataAlteracao) + @",
					" + SqlField.onlyField(() => Status) + @",
					" + SqlField.onlyField(() => SaveWeb) + @"
					";
		public override string allInsertValues() => @"
					" + SqlFilter.get(() => Ide) + @",
					" + SqlFilter.get(() => Codigo) + @",
					" + SqlFilter.get(() => NCM) + @",
					" + SqlFilter.get(() => Nome) + @",
					" + SqlFilter.get(() => Inativo) + @",
					" + SqlFilter.get(() => DataAlteracao) + @",
					" + SqlFilter.get(() => Status) + @",
					" + SqlFilter.get(() => SaveWeb) + @"
					";

		/// <summary>
		/// The update list also assigns Ide, the key column, back to its own parameter.
		/// </summary>
		public override string allUpdateValues() => @"
					" + SqlFilter.equalOnlyField(() => Ide) + @",
					" + SqlFilter.equalOnlyField(() => Codigo) + @",
					" + SqlFilter.equalOnlyField(() => NCM) + @",
					" + SqlFilter.equalOnlyField(() => Nome) + @",
					" + SqlFilter.equalOnlyField(() => Inativo) + @",
					" + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
					" + SqlFilter.equalOnlyField(() => Status) + @",
					" + SqlFilter.equalOnlyField(() => SaveWeb) + @"
					";

		/// <summary>
		/// Reads by the ordinals stored in the fields, so buildIndex must run on the same reader
		/// first; otherwise every field is still 0 and every value is read from the first column.
		/// </summary>
		public override Cest fill(SqlDataReader dr)
		{
			Cest obj = new Cest();
			
			obj.Ide = dr.toGuid(this.Ide);
			obj.Codigo = dr.toString(this.Codigo);
			obj.NCM = dr.toString(this.NCM);
			obj.Nome = dr.toString(this.Nome);
			obj.Inativo = dr.toBool(this.Inativo);
			obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
			obj.Status = dr.toInt(this.Status);
			// Id is read here and listed in allFields, but appears in no insert, update or
			// parameter list.
			obj.Id = dr.toInt(this.Id);
			obj.SaveWeb = dr.toBool(this.SaveWeb);
			
			return obj;
		}

		public override Cest fillJoin(SqlDataReader dr)
		{
			Cest obj = fill(dr);
			
			return obj;
		}
		
		/// <summary>
		/// Each field stores a column position in the current reader, not a value; all start at 0
		/// until buildIndex sets them.
		/// </summary>
		public int Ide;
		public int Codigo;
		public int NCM;
		public int Nome;
		public int Inativo;
		public int DataAlteracao;
		public int Status;
		public int Id;
		public int SaveWeb;

		/// <summary>
		/// Resolves all nine positions, including Id, forwarding the alias unchanged to each lookup
		/// as allFields forwards it to each column.
		/// </summary>
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
			NCM = SqlFunction.getIndex(() => NCM, dr, alias);
			Nome = SqlFunction.getIndex(() => Nome, dr, alias);
			Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
			DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
			Status = SqlFunction.getIndex(() => Status, dr, alias);
			Id = SqlFunction.getIndex(() => Id, dr, alias);
			SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
		}

		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			buildIndex(dr, alias);
		}

		/// <summary>
		/// Lists the same nine columns that buildIndex resolves, so a query built from it can be
		/// read back with fill.
		/// </summary>
		public override string allFields(string alias = null) => @"
				" + SqlField.get(() => Ide, alias) + @",
				" + SqlField.get(() => Codigo, alias) + @",
				" + SqlField.get(() => NCM, alias) + @",
				" + SqlField.get(() => Nome, alias) + @",
				" + SqlField.get(() => Inativo, alias) + @",
				" + SqlField.get(() => DataAlteracao, alias) + @",
				" + SqlField.get(() => Status, alias) + @",
				" + SqlField.get(() => Id, alias) + @",
				" + SqlField.get(() => SaveWeb, alias) + @"
				";
	}
}

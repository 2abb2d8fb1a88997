/*
 * Maps the Cfop table to Cfop entity objects for a SQL Server data layer, and can also fill the
 * related ClasseImposto record from the same row. The int fields hold column ordinals that
 * buildIndex resolves against a SqlDataReader and that fill then reads from. For joined reads,
 * buildIndexJoin resolves this record's ordinals and then those of the nested ClasseImpostoCoreDR,
 * and fillJoin reads both in the same order. The insert, update and parameter lists each cover the
 * same nine columns and must change together.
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
	public class CfopCoreDR : DataRecord<Cfop>
	{
		public override string TABLE_NAME { get; } = "Cfop";
		public override string TABLE_ALIAS { get; } = "Cfop AS CfopCoreDR";

		/// <summary>
		/// The key filter uses Codigo, so updates and lookups match on the numeric code rather than
		/// on the Ide guid.
		/// </summary>
		public override string PK { get => SqlFilter.equalOnlyField(() => Codigo); }
		public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

		/// <summary>
		/// Codigo is sent as Int here. The parameter names come from SqlFilter.get, which also
		/// builds the placeholders in allInsertValues.
		/// </summary>
		public override SqlParameter[] getParameters(Cfop obj)
		{
			SqlParameter[] pars = 
			{
					SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
					SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
					SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
					SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
					SqlDbParameter.create(SqlFilter.get(() => ClasseImposto__Codigo), SqlDbType.Int, obj.ClasseImposto__Codigo),
					SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
					SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
					SqlDbParameter.create(SqlFilter.get(() => CfopMov), SqlDbType.Int, obj.CfopMov),
					SqlDbParameter.create(SqlFilter.get(() => CfopOperacoes), SqlDbType.VarChar, obj.CfopOperacoes),
			};
			
			return pars;
		}

		/// <summary>
		/// The column order must match allInsertValues position by position for the nine columns.
		/// </summary>
		public override string allInsert() => @"
					" + SqlField.onlyField(() => Ide) + @",
					" + SqlField.onlyField(() => Codigo) + @",
					" + SqlField.onlyField(() => Nome) + @",
					" + SqlField.onlyField(() => DataAlteracao) + @",
					" + SqlField.onlyField(() => ClasseImposto__Codigo) + @",
					" + SqlField.onlyField(() => Status) + @",
					" + SqlField.onlyField(() => SaveWeb) + @",
					" + SqlField.onlyField(() => CfopMov) + @",   
					" + SqlField.onlyField(() => CfopOperacoes) + @" 
					";
		public override string allInsertValues() => @"
					" + SqlFilter.get(() => Ide) + @",
					" + SqlFilter.get(() => Codigo) + @",
					" + SqlFilter.get(() => Nome) + @",
					" + SqlFilter.get(() => DataAlteracao) + @",
					" + SqlFilter.get(() => ClasseImposto__Codigo) + @",
					" + SqlFilter.get(() => Status) + @",
					" + SqlFilter.get(() => SaveWeb) + @",
					" + SqlFilter.get(() => CfopMov) + @",
					" + SqlFilter.get(() => CfopOperacoes) + @"
					";

		/// <summary>
		/// Assigns every column, including the key column Codigo and Ide.
		/// </summary>
		public override string allUpdateValues() => @"
					" + SqlFilter.equalOnlyField(() => Ide) + @",
					" + SqlFilter.equalOnlyField(() => Codigo) + @",
					" + SqlFilter.equalOnlyField(() => Nome) + @",
					" + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
					" + SqlFilter.equalOnlyField(() => ClasseImposto__Codigo) + @",
					" + SqlFilter.equalOnlyField(() => Status) + @",
					" + SqlFilter.equalOnlyField(() => SaveWeb) + @",
					" + SqlFilter.equalOnlyField(() => CfopMov) + @",
					" + SqlFilter.equalOnlyField(() => CfopOperacoes) + @"
					";

		/// <summary>
		/// Requires buildIndex to have run on this reader; the ordinals stay 0 until then.
		/// </summary>
		public override Cfop fill(SqlDataReader dr)
		{
			Cfop obj = new Cfop();
			
			obj.Ide = dr.toGuid(this.Ide);
			obj.Codigo = dr.toInt(this.Codigo);
			obj.Nome = dr.toString(this.Nome);
			obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
			// Only the foreign code is stored here; the ClasseImposto object itself is set only by
			// fillJoin.
			obj.ClasseImposto__Codigo = dr.toInt(this.ClasseImposto__Codigo);
			obj.Status = dr.toInt(this.Status);
			obj.SaveWeb = dr.toBool(this.SaveWeb);
			obj.CfopMov = dr.toInt(this.CfopMov);
			obj.CfopOperacoes = dr.toString(this.CfopOperacoes);
			
			return obj;
		}

		/// <summary>
		/// Fills this record's columns first, then the nested ClasseImposto from the same row. This
		/// works only if buildIndexJoin has run, so the nested record's ordinals are set too.
		/// </summary>
		public override Cfop fillJoin(SqlDataReader dr)
		{
			Cfop obj = fill(dr);
			
			obj.ClasseImposto = ClasseImpostoDR.fill(dr);
			return obj;
		}
		
		public int Ide;
		public int Codigo;
		public int Nome;
		public int DataAlteracao;
		public int ClasseImposto__Codigo;
		public int Status;
		public int SaveWeb;
		public int CfopMov;
		public int CfopOperacoes;
		
		/// <summary>
		/// The nested record keeps its own ordinals, so it is one instance that buildIndexJoin and
		/// fillJoin both use.
		/// </summary>
		public ClasseImpostoCoreDR ClasseImpostoDR = new ClasseImpostoCoreDR();

		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
			Nome = SqlFunction.getIndex(() => Nome, dr, alias);
			DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
			ClasseImposto__Codigo = SqlFunction.getIndex(() => ClasseImposto__Codigo, dr, alias);
			Status = SqlFunction.getIndex(() => Status, dr, alias);
			SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
			CfopMov = SqlFunction.getIndex(() => CfopMov, dr, alias);
			CfopOperacoes = SqlFunction.getIndex(() => CfopOperacoes, dr, alias);
		}

		/// <summary>
		/// The nested lookup is always done with a null alias, whatever alias is passed in for
		/// Cfop's own columns.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			buildIndex(dr, alias);
			ClasseImpostoDR.buildIndex(dr, null);
		}

		/// <summary>
		/// Lists only Cfop's own nine columns, not ClasseImpostoDR's. A query read through fillJoin
		/// must select those columns by other means.
		/// </summary>
		public override string allFields(string alias = null) => @"
				" + SqlField.get(() => Ide, alias) + @",
				" + SqlField.get(() => Codigo, alias) + @",
				" + SqlField.get(() => Nome, alias) + @",
				" + SqlField.get(() => DataAlteracao, alias) + @",
				" + SqlField.get(() => ClasseImposto__Codigo, alias) + @",
				" + SqlField.get(() => Status, alias) + @",
				" + SqlField.get(() => SaveWeb, alias) + @",
				" + SqlField.get(() => CfopMov, alias) + @",
				" + SqlField.get(() => CfopOperacoes, alias) + @"
				";
	}
}

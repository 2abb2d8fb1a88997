/*
 * Maps FuncionarioRelatorioFavorito entities to and from the table of that name. buildIndex stores
 * in the int fields the index that getIndex finds for each column of a SqlDataReader, and fill
 * then reads each row at those indexes, so buildIndex has to run first. getParameters, allInsert,
 * allInsertValues and allUpdateValues cover the same six columns in one order. There is no nested
 * record, so the join methods fall back to the plain ones.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;

namespace DALCore.DataRecords
{
	public class FuncionarioRelatorioFavoritoCoreDR : DALCore.Databases.DataRecord<FuncionarioRelatorioFavorito>
	{
		/// <summary>
		/// Column indexes set by buildIndex and passed to the reader extensions in fill; they stay
		/// zero until buildIndex runs.
		/// </summary>
		public int Ide;
		public int Id;
		public int Funcionario__Ide;
		public int RelatorioId;
		public int CustomReport__Ide;
		public int DataAlteracao;
		public int Status;
		
		public override string TABLE_NAME { get; } = "FuncionarioRelatorioFavorito";
		
		public override string TABLE_ALIAS { get; } = "FuncionarioRelatorioFavorito AS FuncionarioRelatorioFavoritoCoreDR";
		
		/// <summary>
		/// Rows are matched on the Ide Guid.
		/// </summary>
		public override string PK => equalOnlyField(() => Ide);
		
		public override SqlParameter[] getParameters(FuncionarioRelatorioFavorito obj)
		{
			// Three of the six columns are Guids sent as UniqueIdentifier; RelatorioId and Status
			// are sent as Int and DataAlteracao as DateTime.
			var parameters = new SqlParameter[]{
				create(get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
				create(get(() => Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Funcionario__Ide),
				create(get(() => RelatorioId), System.Data.SqlDbType.Int, obj.RelatorioId),
				create(get(() => CustomReport__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.CustomReport__Ide),
				create(get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
				create(get(() => Status), System.Data.SqlDbType.Int, obj.Status)};
			return parameters;
		}
		/// <summary>
		/// The order must match allInsertValues so that each column pairs with its parameter.
		/// </summary>
		public override string allInsert() =>
			$@"
                    {onlyField(() => Ide)},
                    {onlyField(() => Funcionario__Ide)},
                    {onlyField(() => RelatorioId)},
                    {onlyField(() => CustomReport__Ide)},
                    {onlyField(() => DataAlteracao)},
                    {onlyField(() => Status)}
                    ";
		public override string allInsertValues() =>
			$@"
                    {get(() => Ide)},
                    {get(() => Funcionario__Ide)},
                    {get(() => RelatorioId)},
                    {get(() => CustomReport__Ide)},
                    {get(() => DataAlteracao)},
                    {get(() => Status)}
                    ";
									
		/// <summary>
		/// The update list includes Ide, the same column that PK matches on.
		/// </summary>
		public override string allUpdateValues() =>
			$@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => Funcionario__Ide)},
                    {equalOnlyField(() => RelatorioId)},
                    {equalOnlyField(() => CustomReport__Ide)},
                    {equalOnlyField(() => DataAlteracao)},
                    {equalOnlyField(() => Status)}
                    ";
		/// <summary>
		/// Reads one row at the indexes from buildIndex; Funcionario__Ide and CustomReport__Ide are
		/// read as Guids, matching their UniqueIdentifier parameters.
		/// </summary>
		public override FuncionarioRelatorioFavorito fill(SqlDataReader dr) => new FuncionarioRelatorioFavorito{
			Ide = dr.toGuid(Ide),
			Funcionario__Ide = dr.toGuid(Funcionario__Ide),
			RelatorioId = dr.toInt(RelatorioId),
			CustomReport__Ide = dr.toGuid(CustomReport__Ide),
			DataAlteracao = dr.toDateTime(DataAlteracao),
			Status = dr.toInt(Status)};
		/// <summary>
		/// With no related record to read, a join read is the same as a plain read.
		/// </summary>
		public override FuncionarioRelatorioFavorito fillJoin(SqlDataReader dr) => fill(dr);
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			Ide = getIndex(() => Ide, dr, alias);
			Funcionario__Ide = getIndex(() => Funcionario__Ide, dr, alias);
			RelatorioId = getIndex(() => RelatorioId, dr, alias);
			CustomReport__Ide = getIndex(() => CustomReport__Ide, dr, alias);
			DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
			Status = getIndex(() => Status, dr, alias);
		}
		/// <summary>
		/// Only delegates, since there is no nested record whose indexes need building.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			buildIndex(dr, alias);
		}
		/// <summary>
		/// Lists the same six columns that buildIndex looks up, passing alias to each.
		/// </summary>
		public override string allFields(string alias = null) =>
			$@"
                {get(() => Ide, alias)},
                {get(() => Funcionario__Ide, alias)},
                {get(() => RelatorioId, alias)},
                {get(() => CustomReport__Ide, alias)},
                {get(() => DataAlteracao, alias)},
                {get(() => Status, alias)}
                ";
	}
}

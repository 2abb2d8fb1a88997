/*
 * Maps Budget entities to and from the Budget table using the static SQL helpers. The int fields
 * hold column indexes: buildIndex sets them from an open SqlDataReader, and fill then reads each
 * row at those indexes, so buildIndex must run before fill. getParameters, allInsert,
 * allInsertValues and allUpdateValues cover the same eight columns in the same order, while Id is
 * only read. The join variants also read PlanoConta columns from the same row through a nested
 * record.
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
	public class BudgetCoreDR : DALCore.Databases.DataRecord<Budget>
	{
		/// <summary>
		/// Each int is the index that getIndex returns for its column, stored by buildIndex and
		/// passed to the reader extensions in fill; until buildIndex runs, each one is zero.
		/// </summary>
		public int Ide;
		/// <summary>
		/// Id is read by fill and listed by allFields, but it is absent from getParameters,
		/// allInsert and allUpdateValues, so writes never set it.
		/// </summary>
		public int Id;
		public int PlanoConta__Codigo;
		public int MesBase;
		public int ValorBase;
		public int Nota;
		public int DataAlteracao;
		public int Status;
		public int Filial__Codigo;
		
		/// <summary>
		/// Nested record for the joined PlanoConta columns; it keeps its own indexes across rows,
		/// just as this record does.
		/// </summary>
		public PlanoConta1CoreDR PlanoContaDR = new PlanoConta1CoreDR();
		public override string TABLE_NAME { get; } = "Budget";
		
		public override string TABLE_ALIAS { get; } = "Budget AS BudgetCoreDR";
		
		/// <summary>
		/// Rows are matched on Ide alone, not on Id.
		/// </summary>
		public override string PK => equalOnlyField(() => Ide);
		
		public override SqlParameter[] getParameters(Budget obj)
		{
			// The SQL types here must fit the entity values: Ide is sent as UniqueIdentifier,
			// MesBase and DataAlteracao as DateTime, ValorBase as Decimal and Nota as VarChar.
			var parameters = new SqlParameter[]{
				create(get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
				create(get(() => PlanoConta__Codigo), System.Data.SqlDbType.Int, obj.PlanoConta__Codigo),
				create(get(() => MesBase), System.Data.SqlDbType.DateTime, obj.MesBase),
				create(get(() => ValorBase), System.Data.SqlDbType.Decimal, obj.ValorBase),
				create(get(() => Nota), System.Data.SqlDbType.VarChar, obj.Nota),
				create(get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
				create(get(() => Status), System.Data.SqlDbType.Int, obj.Status),
				create(get(() => Filial__Codigo), System.Data.SqlDbType.Int, obj.Filial__Codigo)};
			return parameters;
		}
		/// <summary>
		/// Column list for INSERT; its order must match allInsertValues so that each column pairs
		/// with its value.
		/// </summary>
		public override string allInsert() =>
			$@"
                    {onlyField(() => Ide)},
                    {onlyField(() => PlanoConta__Codigo)},
                    {onlyField(() => MesBase)},
                    {onlyField(() => ValorBase)},
                    {onlyField(() => Nota)},
                    {onlyField(() => DataAlteracao)},
                    {onlyField(() => Status)},
                    {onlyField(() => Filial__Codigo)}
                    ";
		/// <summary>
		/// Value list for INSERT, built with the same get helper that names the parameters in
		/// getParameters, in the same order as allInsert.
		/// </summary>
		public override string allInsertValues() =>
			$@"
                    {get(() => Ide)},
                    {get(() => PlanoConta__Codigo)},
                    {get(() => MesBase)},
                    {get(() => ValorBase)},
                    {get(() => Nota)},
                    {get(() => DataAlteracao)},
                    {get(() => Status)},
                    {get(() => Filial__Codigo)}
                    ";
									
		/// <summary>
		/// The update list includes Ide itself, alongside every other column that getParameters
		/// supplies.
		/// </summary>
		public override string allUpdateValues() =>
			$@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => PlanoConta__Codigo)},
                    {equalOnlyField(() => MesBase)},
                    {equalOnlyField(() => ValorBase)},
                    {equalOnlyField(() => Nota)},
                    {equalOnlyField(() => DataAlteracao)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => Filial__Codigo)}
                    ";
		/// <summary>
		/// Reads one row at the indexes stored by buildIndex; if buildIndex has not run, every
		/// field is still zero.
		/// </summary>
		public override Budget fill(SqlDataReader dr) => new Budget{
			Ide = dr.toGuid(Ide),
			Id = dr.toInt(Id),
			PlanoConta__Codigo = dr.toInt(PlanoConta__Codigo),
			MesBase = dr.toDateTime(MesBase),
			ValorBase = dr.toDecimal(ValorBase),
			Nota = dr.toString(Nota),
			DataAlteracao = dr.toDateTime(DataAlteracao),
			Status = dr.toInt(Status),
			Filial__Codigo = dr.toInt(Filial__Codigo)};
		public override Budget fillJoin(SqlDataReader dr)
		{
			Budget entity = fill(dr);
			// Reads PlanoConta from the same row, which needs PlanoContaDR's indexes to be built
			// first, as buildIndexJoin does.
			entity.PlanoConta=PlanoContaDR.fill(dr);
			return entity;
		}
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			Ide = getIndex(() => Ide, dr, alias);
			Id = getIndex(() => Id, dr, alias);
			PlanoConta__Codigo = getIndex(() => PlanoConta__Codigo, dr, alias);
			MesBase = getIndex(() => MesBase, dr, alias);
			ValorBase = getIndex(() => ValorBase, dr, alias);
			Nota = getIndex(() => Nota, dr, alias);
			DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
			Status = getIndex(() => Status, dr, alias);
			Filial__Codigo = getIndex(() => Filial__Codigo, dr, alias);
		}
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			buildIndex(dr, alias);
			// PlanoContaDR gets no alias, so its columns are looked up without the alias passed to
			// this record.
			PlanoContaDR.buildIndex(dr);
		}
		/// <summary>
		/// Lists all nine columns, Id included, the same ones buildIndex looks up, and passes alias
		/// to each.
		/// </summary>
		public override string allFields(string alias = null) =>
			$@"
                {get(() => Ide, alias)},
                {get(() => Id, alias)},
                {get(() => PlanoConta__Codigo, alias)},
                {get(() => MesBase, alias)},
                {get(() => ValorBase, alias)},
                {get(() => Nota, alias)},
                {get(() => DataAlteracao, alias)},
                {get(() => Status, alias)},
                {get(() => Filial__Codigo, alias)}
                ";
	}
}

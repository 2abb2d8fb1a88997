/*
 * Maps rows of the Transferencia_Produto table to and from Transferencia_Produto entities over
 * SqlClient. Each int field plays two roles. Lambdas such as () => Ide hand the field to the
 * SqlField, SqlFilter and SqlFunction helpers to name a column, while the field's int value holds
 * the reader position that buildIndex stores and fill later reads. A caller must run buildIndex
 * (or buildIndexJoin) on a reader before fill (or fillJoin), since until then every field is 0.
 * getParameters, allInsert, allInsertValues and allUpdateValues cover the same 24 columns, leaving
 * out Id, while allFields, buildIndex and fill cover all 25.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
/// <summary>
/// Data Record da tabela [Transferencia_Produto] do banco de dados.
/// </summary>
namespace DALCore.DataRecords
{
	/// <summary>
	/// Instances are stateful: the positions stored by buildIndex belong to one reader's column
	/// layout, so an instance must rebuild its indexes before reading a reader whose columns come
	/// in a different order.
	/// </summary>
	public class Transferencia_ProdutoCoreDR : Databases.DataRecord<Transferencia_Produto>
	{
		#region Atributos

		/// <summary>
		/// Holds the position of Ide in the current reader, and through () =&gt; Ide it also names
		/// the key column that PK and getParameters build on.
		/// </summary>
		public int Ide;
		/// <summary>
		/// Id is read in allFields, buildIndex and fill but never written: getParameters and the
		/// insert and update lists leave it out, so this class only reads it back.
		/// </summary>
		public int Id;
		public int Transferencia__Ide;
		public int Produto__Codigo;
		public int Qtde;
		public int Qtde_Conferencia;
		public int Valor_Unit;
		public int Valor_Total;
		public int Tabela_Preco__Ide;
		/// <summary>
		/// Data_Alteracao also feeds DataAlteracaoForSave, where it forms the save condition
		/// instead of a plain equality.
		/// </summary>
		public int Data_Alteracao;
		public int Produto__Tipo;
		public int Produto__Codigo_Grade;
		public int Produto__Tamanho;
		public int Produto__Cor;
		public int Tipo;
		public int Produto__Ide;
		public int ProdutoGrade__Ide;
		public int DesefetivadoEstoque;
		public int DesefetivadoEstoqueData;
		public int DesefetivadoEstoquePor__Ide;
		public int DesefetivadoEstoqueMachineMac;
		public int DesefetivadoEstoqueMachineName;
		public int DesefetivadoEstoqueVersao;
		public int DesefetivadoEstoqueBridge;
		public int SaveWeb;
		#endregion 

		#region Atributos estáticos

		/// <summary>
		/// Bare table name, while TABLE_ALIAS gives the same table the alias
		/// Transferencia_ProdutoCoreDR, which matches the class name.
		/// </summary>
		public override string TABLE_NAME { get; } = "Transferencia_Produto";
		public override string TABLE_ALIAS { get; } = "Transferencia_Produto AS Transferencia_ProdutoCoreDR";

		#endregion

		#region Propriedades

		/// <summary>
		/// Key condition built from the Ide field with equalOnlyField, the same helper
		/// allUpdateValues applies to each column.
		/// </summary>
		public override string PK
		{
			get
			{
				return SqlFilter.equalOnlyField(() => Ide);
			}
		}
		/// <summary>
		/// Save condition on Data_Alteracao built with lessOnlyField rather than the equalOnlyField
		/// that PK uses.
		/// </summary>
		public override string DataAlteracaoForSave
		{
			get
			{
				return SqlFilter.lessOnlyField(() => Data_Alteracao);
			}
		}

		#endregion

		#region Publics

		/// <summary>
		/// Builds one SqlParameter per writable column from the entity, 24 in all with Id left out.
		/// Each SqlDbType here must agree with the reader method fill uses for the same column, for
		/// example UniqueIdentifier with toGuid, Decimal with toDecimal and Bit with toBool. A new
		/// column needs an entry here and in allInsert, allInsertValues, allUpdateValues,
		/// allFields, buildIndex and fill.
		/// </summary>
		public override SqlParameter[] getParameters(Transferencia_Produto obj)
		{
			// Parameter names come from SqlFilter.get on each field, the same call allInsertValues
			// makes, so the placeholders in the insert text and these parameters carry identical
			// names.
			SqlParameter[] parameters = {
				SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
				SqlDbParameter.create(SqlFilter.get(() => Transferencia__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Transferencia__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), System.Data.SqlDbType.VarChar, obj.Produto__Codigo),
				SqlDbParameter.create(SqlFilter.get(() => Qtde), System.Data.SqlDbType.Decimal, obj.Qtde),
				SqlDbParameter.create(SqlFilter.get(() => Qtde_Conferencia), System.Data.SqlDbType.Decimal, obj.Qtde_Conferencia),
				SqlDbParameter.create(SqlFilter.get(() => Valor_Unit), System.Data.SqlDbType.Decimal, obj.Valor_Unit),
				SqlDbParameter.create(SqlFilter.get(() => Valor_Total), System.Data.SqlDbType.Decimal, obj.Valor_Total),
				SqlDbParameter.create(SqlFilter.get(() => Tabela_Preco__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Tabela_Preco__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
				SqlDbParameter.create(SqlFilter.get(() => Produto__Tipo), System.Data.SqlDbType.VarChar, obj.Produto__Tipo),
				SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo_Grade), System.Data.SqlDbType.VarChar, obj.Produto__Codigo_Grade),
				SqlDbParameter.create(SqlFilter.get(() => Produto__Tamanho), System.Data.SqlDbType.Int, obj.Produto__Tamanho),
				SqlDbParameter.create(SqlFilter.get(() => Produto__Cor), System.Data.SqlDbType.Int, obj.Produto__Cor),
				SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.VarChar, obj.Tipo),
				SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Produto__Ide),
				SqlDbParameter.create(SqlFilter.get(() => ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ProdutoGrade__Ide),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoque), System.Data.SqlDbType.Bit, obj.DesefetivadoEstoque),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoqueData), System.Data.SqlDbType.DateTime, obj.DesefetivadoEstoqueData),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoquePor__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.DesefetivadoEstoquePor__Ide),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoqueMachineMac), System.Data.SqlDbType.VarChar, obj.DesefetivadoEstoqueMachineMac),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoqueMachineName), System.Data.SqlDbType.VarChar, obj.DesefetivadoEstoqueMachineName),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoqueVersao), System.Data.SqlDbType.VarChar, obj.DesefetivadoEstoqueVersao),
				SqlDbParameter.create(SqlFilter.get(() => DesefetivadoEstoqueBridge), System.Data.SqlDbType.Bit, obj.DesefetivadoEstoqueBridge),
				SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
			};

			return parameters;
		}
		/// <summary>
		/// Column list for an insert, 24 names in the same order as allInsertValues; Id is absent,
		/// so an insert built from it never supplies that column.
		/// </summary>
		public override string allInsert()
		{
			return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Transferencia__Ide)},
                    {SqlField.onlyField(() => Produto__Codigo)},
                    {SqlField.onlyField(() => Qtde)},
                    {SqlField.onlyField(() => Qtde_Conferencia)},
                    {SqlField.onlyField(() => Valor_Unit)},
                    {SqlField.onlyField(() => Valor_Total)},
                    {SqlField.onlyField(() => Tabela_Preco__Ide)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Produto__Tipo)},
                    {SqlField.onlyField(() => Produto__Codigo_Grade)},
                    {SqlField.onlyField(() => Produto__Tamanho)},
                    {SqlField.onlyField(() => Produto__Cor)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => ProdutoGrade__Ide)},
                    {SqlField.onlyField(() => DesefetivadoEstoque)},
                    {SqlField.onlyField(() => DesefetivadoEstoqueData)},
                    {SqlField.onlyField(() => DesefetivadoEstoquePor__Ide)},
                    {SqlField.onlyField(() => DesefetivadoEstoqueMachineMac)},
                    {SqlField.onlyField(() => DesefetivadoEstoqueMachineName)},
                    {SqlField.onlyField(() => DesefetivadoEstoqueVersao)},
                    {SqlField.onlyField(() => DesefetivadoEstoqueBridge)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
		}
		/// <summary>
		/// Value list for the insert, built with SqlFilter.get exactly as getParameters names its
		/// parameters; entries must keep the column order of allInsert so each value lands in its
		/// own column.
		/// </summary>
		public override string allInsertValues()
		{
			return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Transferencia__Ide)},
                    {SqlFilter.get(() => Produto__Codigo)},
                    {SqlFilter.get(() => Qtde)},
                    {SqlFilter.get(() => Qtde_Conferencia)},
                    {SqlFilter.get(() => Valor_Unit)},
                    {SqlFilter.get(() => Valor_Total)},
                    {SqlFilter.get(() => Tabela_Preco__Ide)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Produto__Tipo)},
                    {SqlFilter.get(() => Produto__Codigo_Grade)},
                    {SqlFilter.get(() => Produto__Tamanho)},
                    {SqlFilter.get(() => Produto__Cor)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => ProdutoGrade__Ide)},
                    {SqlFilter.get(() => DesefetivadoEstoque)},
                    {SqlFilter.get(() => DesefetivadoEstoqueData)},
                    {SqlFilter.get(() => DesefetivadoEstoquePor__Ide)},
                    {SqlFilter.get(() => DesefetivadoEstoqueMachineMac)},
                    {SqlFilter.get(() => DesefetivadoEstoqueMachineName)},
                    {SqlFilter.get(() => DesefetivadoEstoqueVersao)},
                    {SqlFilter.get(() => DesefetivadoEstoqueBridge)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
		}
		/// <summary>
		/// Assignment list for an update, one equalOnlyField entry per writable column, including
		/// the key Ide and excluding Id; which row gets updated is not chosen here.
		/// </summary>
		public override string allUpdateValues()
		{
			return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Transferencia__Ide)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo)},
                    {SqlFilter.equalOnlyField(() => Qtde)},
                    {SqlFilter.equalOnlyField(() => Qtde_Conferencia)},
                    {SqlFilter.equalOnlyField(() => Valor_Unit)},
                    {SqlFilter.equalOnlyField(() => Valor_Total)},
                    {SqlFilter.equalOnlyField(() => Tabela_Preco__Ide)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Produto__Tipo)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo_Grade)},
                    {SqlFilter.equalOnlyField(() => Produto__Tamanho)},
                    {SqlFilter.equalOnlyField(() => Produto__Cor)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => ProdutoGrade__Ide)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoque)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoqueData)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoquePor__Ide)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoqueMachineMac)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoqueMachineName)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoqueVersao)},
                    {SqlFilter.equalOnlyField(() => DesefetivadoEstoqueBridge)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
		}
		/// <summary>
		/// Builds a fresh entity from the reader's current row, reading each column at the position
		/// buildIndex stored in the matching field. If buildIndex has not run, every field is 0 and
		/// every read targets the first column. The reader method for each column must match its
		/// stored type, for example toGuid for UniqueIdentifier columns and toDecimal for the
		/// quantity and value columns.
		/// </summary>
		public override Transferencia_Produto fill(SqlDataReader dr)
		{
			var obj = new Transferencia_Produto();

			obj.Ide = dr.toGuid(Ide);
			obj.Id = dr.toInt(Id);
			obj.Transferencia__Ide = dr.toGuid(Transferencia__Ide);
			obj.Produto__Codigo = dr.toString(Produto__Codigo);
			obj.Qtde = dr.toDecimal(Qtde);
			obj.Qtde_Conferencia = dr.toDecimal(Qtde_Conferencia);
			obj.Valor_Unit = dr.toDecimal(Valor_Unit);
			obj.Valor_Total = dr.toDecimal(Valor_Total);
			obj.Tabela_Preco__Ide = dr.toGuid(Tabela_Preco__Ide);
			obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
			obj.Produto__Tipo = dr.toString(Produto__Tipo);
			obj.Produto__Codigo_Grade = dr.toString(Produto__Codigo_Grade);
			obj.Produto__Tamanho = dr.toInt(Produto__Tamanho);
			obj.Produto__Cor = dr.toInt(Produto__Cor);
			obj.Tipo = dr.toString(Tipo);
			obj.Produto__Ide = dr.toGuid(Produto__Ide);
			obj.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
			obj.DesefetivadoEstoque = dr.toBool(DesefetivadoEstoque);
			obj.DesefetivadoEstoqueData = dr.toDateTime(DesefetivadoEstoqueData);
			obj.DesefetivadoEstoquePor__Ide = dr.toGuid(DesefetivadoEstoquePor__Ide);
			obj.DesefetivadoEstoqueMachineMac = dr.toString(DesefetivadoEstoqueMachineMac);
			obj.DesefetivadoEstoqueMachineName = dr.toString(DesefetivadoEstoqueMachineName);
			obj.DesefetivadoEstoqueVersao = dr.toString(DesefetivadoEstoqueVersao);
			obj.DesefetivadoEstoqueBridge = dr.toBool(DesefetivadoEstoqueBridge);
			obj.SaveWeb = dr.toBool(SaveWeb);
			return obj;
		}
		/// <summary>
		/// Fills the base entity and then the related Produto and Tabela_Preco entities from the
		/// same row. The query must therefore select their columns alongside these, and
		/// buildIndexJoin must have run on the reader first.
		/// </summary>
		public override Transferencia_Produto fillJoin(SqlDataReader dr)
		{
			var obj = fill(dr);

			// The nested records read at the positions they stored during buildIndexJoin,
			// independent of the alias used for this table.
			obj.Produto = ProdutoDR.fill(dr);
			obj.Tabela_Preco = Tabela_PrecoDR.fill(dr);

			return obj;
		}
		/// <summary>
		/// Looks up each column's position in the reader, passing the optional alias to every
		/// lookup, and stores it in the field of the same name; all 25 columns including Id are
		/// covered, matching allFields and fill.
		/// </summary>
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Id = SqlFunction.getIndex(() => Id, dr, alias);
			Transferencia__Ide = SqlFunction.getIndex(() => Transferencia__Ide, dr, alias);
			Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr, alias);
			Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
			Qtde_Conferencia = SqlFunction.getIndex(() => Qtde_Conferencia, dr, alias);
			Valor_Unit = SqlFunction.getIndex(() => Valor_Unit, dr, alias);
			Valor_Total = SqlFunction.getIndex(() => Valor_Total, dr, alias);
			Tabela_Preco__Ide = SqlFunction.getIndex(() => Tabela_Preco__Ide, dr, alias);
			Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
			Produto__Tipo = SqlFunction.getIndex(() => Produto__Tipo, dr, alias);
			Produto__Codigo_Grade = SqlFunction.getIndex(() => Produto__Codigo_Grade, dr, alias);
			Produto__Tamanho = SqlFunction.getIndex(() => Produto__Tamanho, dr, alias);
			Produto__Cor = SqlFunction.getIndex(() => Produto__Cor, dr, alias);
			Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
			Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
			ProdutoGrade__Ide = SqlFunction.getIndex(() => ProdutoGrade__Ide, dr, alias);
			DesefetivadoEstoque = SqlFunction.getIndex(() => DesefetivadoEstoque, dr, alias);
			DesefetivadoEstoqueData = SqlFunction.getIndex(() => DesefetivadoEstoqueData, dr, alias);
			DesefetivadoEstoquePor__Ide = SqlFunction.getIndex(() => DesefetivadoEstoquePor__Ide, dr, alias);
			DesefetivadoEstoqueMachineMac = SqlFunction.getIndex(() => DesefetivadoEstoqueMachineMac, dr, alias);
			DesefetivadoEstoqueMachineName = SqlFunction.getIndex(() => DesefetivadoEstoqueMachineName, dr, alias);
			DesefetivadoEstoqueVersao = SqlFunction.getIndex(() => DesefetivadoEstoqueVersao, dr, alias);
			DesefetivadoEstoqueBridge = SqlFunction.getIndex(() => DesefetivadoEstoqueBridge, dr, alias);
			SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
		}
		/// <summary>
		/// Indexes this table with the given alias, then indexes the nested Produto and
		/// Tabela_Preco records with no alias argument, so a caller's alias never reaches their
		/// lookups.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			buildIndex(dr, alias);
			ProdutoDR.buildIndex(dr);
			Tabela_PrecoDR.buildIndex(dr);
		}
		#endregion

		#region publics override

		/// <summary>
		/// Select list of all 25 columns, each passed through SqlField.get with the optional alias;
		/// unlike the write lists it includes Id, so the reader can supply every column that
		/// buildIndex and fill expect.
		/// </summary>
		public override string allFields(string alias = null)
		{
			return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Transferencia__Ide, alias)},
                {SqlField.get(() => Produto__Codigo, alias)},
                {SqlField.get(() => Qtde, alias)},
                {SqlField.get(() => Qtde_Conferencia, alias)},
                {SqlField.get(() => Valor_Unit, alias)},
                {SqlField.get(() => Valor_Total, alias)},
                {SqlField.get(() => Tabela_Preco__Ide, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Produto__Tipo, alias)},
                {SqlField.get(() => Produto__Codigo_Grade, alias)},
                {SqlField.get(() => Produto__Tamanho, alias)},
                {SqlField.get(() => Produto__Cor, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => ProdutoGrade__Ide, alias)},
                {SqlField.get(() => DesefetivadoEstoque, alias)},
                {SqlField.get(() => DesefetivadoEstoqueData, alias)},
                {SqlField.get(() => DesefetivadoEstoquePor__Ide, alias)},
                {SqlField.get(() => DesefetivadoEstoqueMachineMac, alias)},
                {SqlField.get(() => DesefetivadoEstoqueMachineName, alias)},
                {SqlField.get(() => DesefetivadoEstoqueVersao, alias)},
                {SqlField.get(() => DesefetivadoEstoqueBridge, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
		}
		#endregion

		#region Fields

		/// <summary>
		/// Nested records used only by fillJoin and buildIndexJoin; each instance creates its own
		/// pair, so their stored positions belong to this instance alone.
		/// </summary>
		public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
		public TabelaPrecoCoreDR Tabela_PrecoDR = new TabelaPrecoCoreDR();
		#endregion
	}
}

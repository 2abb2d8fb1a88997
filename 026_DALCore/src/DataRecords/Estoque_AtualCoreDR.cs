/*
 * Maps rows of the Estoque_Atual table to Estoque_Atual entities for the DataRecord base class. It
 * supplies column lists, placeholders and typed SqlParameters for writes, and reader logic that
 * turns a row into an entity. Each int field named after a column holds no stock data: buildIndex
 * stores the reader ordinal of that column in it, and fill reads each column at that ordinal. So
 * buildIndex (or buildIndexJoin) must run on a reader before fill (or fillJoin) is used on its
 * rows. The join variants do the same for product columns through ProdutoDR.
 */
#pragma warning disable 1591

namespace DALCore.DataRecords
{
	using System;
	using System.Data.SqlClient;
	
	using DALCore.Databases.SqlRecords;
	using Util.Extensions;
	using Entity;
	using DALCore.Databases;
	
	public class Estoque_AtualCoreDR : DataRecord<Estoque_Atual>
	{
		public override string TABLE_NAME { get; } = "Estoque_Atual";
		
		/// <summary>
		/// The alias given to the table is the class name, Estoque_AtualCoreDR.
		/// </summary>
		public override string TABLE_ALIAS { get; } = "Estoque_Atual AS Estoque_AtualCoreDR";
		
		/// <summary>
		/// Each field is used only through lambdas such as () =&gt; Filial, so the field names its
		/// column; its value is that column's reader ordinal, set by buildIndex and 0 before then.
		/// </summary>
		public int	Filial;
		public int	Produto;
		public int	Qtde;
		public int	Estoque_Minimo;
		public int	Estoque_Ideal;
		public int	Data_Alteracao;
		public int	Iniciado;
		public int	Produto__Codigo_Grade;
		public int	Tamanho;
		public int	Cor;
		public int	Ide;
		public int	Status;
		public int	Produto__Ide;
		public int	ProdutoGrade__Ide;
		/// <summary>
		/// Id appears in allFields, buildIndex and fill but in no insert, update or parameter list,
		/// so it is read back and never written.
		/// </summary>
		public int	Id;
		public int	SaveWeb;
		public int	Localizacao;
		public int	FilialEfetivaEstoque;
		public int	Tamanho__Ide;
		public int	Cor__Ide;
		public CorCoreDR CorDR;
		public TamanhoCoreDR TamanhoDR;
		public FilialCoreDR FilialDR;
		/// <summary>
		/// Created here because fillJoin and buildIndexJoin call into it, unlike CorDR, TamanhoDR
		/// and FilialDR, which start as null.
		/// </summary>
		public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
		public override string PK
		{
			get
			{
				// The key filter is built from Ide alone, not from the integer Id.
				return SqlFilter.equalOnlyField(() => Ide);
			}
		}
		public override string DataAlteracaoForSave
		{
			get
			{
				// Built from Data_Alteracao with lessOnlyField, where PK uses equalOnlyField.
				return SqlFilter.lessOnlyField(() => Data_Alteracao);
			}
		}
		
		/// <summary>
		/// Builds one parameter per written column, named by the same SqlFilter.get call that
		/// allInsertValues uses for its placeholders, so names line up; each gets an explicit
		/// SqlDbType, for example Qtde as Decimal, Ide as UniqueIdentifier and Iniciado as Bit.
		/// </summary>
		public override SqlParameter[] getParameters(Estoque_Atual obj)
		{
			var p =
				new[]
				{ 
					SqlDbParameter.create(SqlFilter.get(() => Filial) , System.Data.SqlDbType.Int			, obj.Filial		),
					SqlDbParameter.create(SqlFilter.get(() => Produto) , System.Data.SqlDbType.VarChar 	, obj.Produto		),
					SqlDbParameter.create(SqlFilter.get(() => Qtde) , System.Data.SqlDbType.Decimal		, obj.Qtde		),
					SqlDbParameter.create(SqlFilter.get(() => Estoque_Minimo) , System.Data.SqlDbType.Decimal		, obj.Estoque_Minimo		),
					SqlDbParameter.create(SqlFilter.get(() => Estoque_Ideal) , System.Data.SqlDbType.Decimal		, obj.Estoque_Ideal		),
					SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao) , System.Data.SqlDbType.DateTime 		, obj.Data_Alteracao		),
					SqlDbParameter.create(SqlFilter.get(() => Iniciado) , System.Data.SqlDbType.Bit			, obj.Iniciado		),
					SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo_Grade) , System.Data.SqlDbType.VarChar 	, obj.Produto__Codigo_Grade		),
					SqlDbParameter.create(SqlFilter.get(() => Tamanho) , System.Data.SqlDbType.Int			, obj.Tamanho		),
					SqlDbParameter.create(SqlFilter.get(() => Cor) , System.Data.SqlDbType.Int			, obj.Cor		),
					SqlDbParameter.create(SqlFilter.get(() => Ide) , System.Data.SqlDbType.UniqueIdentifier	, obj.Ide		),
					SqlDbParameter.create(SqlFilter.get(() => Status) , System.Data.SqlDbType.Int			, obj.Status		),
					SqlDbParameter.create(SqlFilter.get(() => Produto__Ide) , System.Data.SqlDbType.UniqueIdentifier	, obj.Produto__Ide		),
					SqlDbParameter.create(SqlFilter.get(() => ProdutoGrade__Ide) , System.Data.SqlDbType.UniqueIdentifier	, obj.ProdutoGrade__Ide		),
					SqlDbParameter.create(SqlFilter.get(() => SaveWeb) , System.Data.SqlDbType.Bit			, obj.SaveWeb		),
					SqlDbParameter.create(SqlFilter.get(() => Localizacao) , System.Data.SqlDbType.VarChar 	, obj.Localizacao		),
					SqlDbParameter.create(SqlFilter.get(() => FilialEfetivaEstoque) , System.Data.SqlDbType.Int			, obj.FilialEfetivaEstoque		),
					SqlDbParameter.create(SqlFilter.get(() => Tamanho__Ide) , System.Data.SqlDbType.UniqueIdentifier	, obj.Tamanho__Ide		),
					SqlDbParameter.create(SqlFilter.get(() => Cor__Ide) , System.Data.SqlDbType.UniqueIdentifier	, obj.Cor__Ide		)
				};
				
			return p;
		}
		
		
		/// <summary>
		/// Lists the insert columns in the same order as the placeholders in allInsertValues; the
		/// two pair by position, so a new column must go into both at the same place and get a
		/// parameter in getParameters.
		/// </summary>
		public override string allInsert()
		{
			return $@"
					{SqlField.onlyField(() => Filial)},
					{SqlField.onlyField(() => Produto)},
					{SqlField.onlyField(() => Qtde)},
					{SqlField.onlyField(() => Estoque_Minimo)},
					{SqlField.onlyField(() => Estoque_Ideal)},
					{SqlField.onlyField(() => Data_Alteracao)},
					{SqlField.onlyField(() => Iniciado)},
					{SqlField.onlyField(() => Produto__Codigo_Grade)},
					{SqlField.onlyField(() => Tamanho)},
					{SqlField.onlyField(() => Cor)},
					{SqlField.onlyField(() => Ide)},
					{SqlField.onlyField(() => Status)},
					{SqlField.onlyField(() => Produto__Ide)},
					{SqlField.onlyField(() => ProdutoGrade__Ide)},
					{SqlField.onlyField(() => SaveWeb)},
					{SqlField.onlyField(() => Localizacao)},
					{SqlField.onlyField(() => FilialEfetivaEstoque)},
					{SqlField.onlyField(() => Tamanho__Ide)},
					{SqlField.onlyField(() => Cor__Ide)}
					";
		}
		
		public override string allInsertValues()
		{
			return $@"
					{SqlFilter.get(() => Filial)},
					{SqlFilter.get(() => Produto)},
					{SqlFilter.get(() => Qtde)},
					{SqlFilter.get(() => Estoque_Minimo)},
					{SqlFilter.get(() => Estoque_Ideal)},
					{SqlFilter.get(() => Data_Alteracao)},
					{SqlFilter.get(() => Iniciado)},
					{SqlFilter.get(() => Produto__Codigo_Grade)},
					{SqlFilter.get(() => Tamanho)},
					{SqlFilter.get(() => Cor)},
					{SqlFilter.get(() => Ide)},
					{SqlFilter.get(() => Status)},
					{SqlFilter.get(() => Produto__Ide)},
					{SqlFilter.get(() => ProdutoGrade__Ide)},
					{SqlFilter.get(() => SaveWeb)},
					{SqlFilter.get(() => Localizacao)},
					{SqlFilter.get(() => FilialEfetivaEstoque)},
					{SqlFilter.get(() => Tamanho__Ide)},
					{SqlFilter.get(() => Cor__Ide)}
					";
		}
		
		/// <summary>
		/// Emits one equalOnlyField assignment per written column, Ide included, so an update also
		/// sets the key column to the value in its parameter.
		/// </summary>
		public override string allUpdateValues()
		{
			return $@"
					{SqlFilter.equalOnlyField(() => Filial)},
					{SqlFilter.equalOnlyField(() => Produto)},
					{SqlFilter.equalOnlyField(() => Qtde)},
					{SqlFilter.equalOnlyField(() => Estoque_Minimo)},
					{SqlFilter.equalOnlyField(() => Estoque_Ideal)},
					{SqlFilter.equalOnlyField(() => Data_Alteracao)},
					{SqlFilter.equalOnlyField(() => Iniciado)},
					{SqlFilter.equalOnlyField(() => Produto__Codigo_Grade)},
					{SqlFilter.equalOnlyField(() => Tamanho)},
					{SqlFilter.equalOnlyField(() => Cor)},
					{SqlFilter.equalOnlyField(() => Ide)},
					{SqlFilter.equalOnlyField(() => Status)},
					{SqlFilter.equalOnlyField(() => Produto__Ide)},
					{SqlFilter.equalOnlyField(() => ProdutoGrade__Ide)},
					{SqlFilter.equalOnlyField(() => SaveWeb)},
					{SqlFilter.equalOnlyField(() => Localizacao)},
					{SqlFilter.equalOnlyField(() => FilialEfetivaEstoque)},
					{SqlFilter.equalOnlyField(() => Tamanho__Ide)},
					{SqlFilter.equalOnlyField(() => Cor__Ide)}
					";
		}
		
		
		/// <summary>
		/// Reads every column at the ordinal held in its field; for example, if buildIndex found
		/// Qtde at position 2, Qtde is 2 and dr.toDecimal reads column 2.
		/// </summary>
		public override Estoque_Atual fill(SqlDataReader dr)
		{
			var obj = new Estoque_Atual();
			obj.Filial = dr.toInt(Filial);
			obj.Produto = dr.toString(Produto);
			obj.Qtde = dr.toDecimal(Qtde);
			obj.Estoque_Minimo = dr.toDecimal(Estoque_Minimo);
			obj.Estoque_Ideal = dr.toDecimal(Estoque_Ideal);
			obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
			obj.Iniciado = dr.toBool(Iniciado);
			obj.Produto__Codigo_Grade = dr.toString(Produto__Codigo_Grade);
			obj.Tamanho = dr.toInt(Tamanho);
			obj.Cor = dr.toInt(Cor);
			obj.Ide = dr.toGuid(Ide);
			obj.Status = dr.toInt(Status);
			obj.Produto__Ide = dr.toGuid(Produto__Ide);
			obj.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
			obj.Id = dr.toInt(Id);
			obj.SaveWeb = dr.toBool(SaveWeb);
			obj.Localizacao = dr.toString(Localizacao);
			obj.FilialEfetivaEstoque = dr.toInt(FilialEfetivaEstoque);
			obj.Tamanho__Ide = dr.toGuid(Tamanho__Ide);
			obj.Cor__Ide = dr.toGuid(Cor__Ide);
			return obj;
		}
		
		/// <summary>
		/// Reads this record's columns and then the product columns from the same reader row, so
		/// the reader needs ordinals from buildIndexJoin, not just buildIndex.
		/// </summary>
		public override Estoque_Atual fillJoin(SqlDataReader dr)
		{
			var obj = fill(dr);
			obj.objProduto = ProdutoDR.fill(dr);
			return obj;
		}
		
		/// <summary>
		/// Looks each column up in the reader, with alias passed through to getIndex, and
		/// overwrites the field with the ordinal found; it must run once per reader, because a
		/// different select list can put columns at other positions.
		/// </summary>
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			Filial = SqlFunction.getIndex(() => Filial, dr, alias);
			Produto = SqlFunction.getIndex(() => Produto, dr, alias);
			Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
			Estoque_Minimo = SqlFunction.getIndex(() => Estoque_Minimo, dr, alias);
			Estoque_Ideal = SqlFunction.getIndex(() => Estoque_Ideal, dr, alias);
			Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
			Iniciado = SqlFunction.getIndex(() => Iniciado, dr, alias);
			Produto__Codigo_Grade = SqlFunction.getIndex(() => Produto__Codigo_Grade, dr, alias);
			Tamanho = SqlFunction.getIndex(() => Tamanho, dr, alias);
			Cor = SqlFunction.getIndex(() => Cor, dr, alias);
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Status = SqlFunction.getIndex(() => Status, dr, alias);
			Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
			ProdutoGrade__Ide = SqlFunction.getIndex(() => ProdutoGrade__Ide, dr, alias);
			Id = SqlFunction.getIndex(() => Id, dr, alias);
			SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
			Localizacao = SqlFunction.getIndex(() => Localizacao, dr, alias);
			FilialEfetivaEstoque = SqlFunction.getIndex(() => FilialEfetivaEstoque, dr, alias);
			Tamanho__Ide = SqlFunction.getIndex(() => Tamanho__Ide, dr, alias);
			Cor__Ide = SqlFunction.getIndex(() => Cor__Ide, dr, alias);
		}
		
		/// <summary>
		/// The product columns are looked up with a null alias, whatever alias was passed for this
		/// record.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			buildIndex(dr, alias);
			ProdutoDR.buildIndex(dr, null);
		}
		
		/// <summary>
		/// Builds the select list, with alias passed to each SqlField.get call; it holds one more
		/// column than the insert lists, Id.
		/// </summary>
		public override string allFields(string alias = null)
		{
			return $@"
				{SqlField.get(() => Filial, alias)},
				{SqlField.get(() => Produto, alias)},
				{SqlField.get(() => Qtde, alias)},
				{SqlField.get(() => Estoque_Minimo, alias)},
				{SqlField.get(() => Estoque_Ideal, alias)},
				{SqlField.get(() => Data_Alteracao, alias)},
				{SqlField.get(() => Iniciado, alias)},
				{SqlField.get(() => Produto__Codigo_Grade, alias)},
				{SqlField.get(() => Tamanho, alias)},
				{SqlField.get(() => Cor, alias)},
				{SqlField.get(() => Ide, alias)},
				{SqlField.get(() => Status, alias)},
				{SqlField.get(() => Produto__Ide, alias)},
				{SqlField.get(() => ProdutoGrade__Ide, alias)},
				{SqlField.get(() => Id, alias)},
				{SqlField.get(() => SaveWeb, alias)},
				{SqlField.get(() => Localizacao, alias)},
				{SqlField.get(() => FilialEfetivaEstoque, alias)},
				{SqlField.get(() => Tamanho__Ide, alias)},
				{SqlField.get(() => Cor__Ide, alias)}
				";
		}
	}
}
#pragma warning restore 1591

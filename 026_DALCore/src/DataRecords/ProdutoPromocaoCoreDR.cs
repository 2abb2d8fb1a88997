/*
 * Maps rows of the ProdutoPromocao table to ProdutoPromocao entities, and builds the SQL fragments
 * and parameters used to insert, update and select them. Each int field named after a column holds
 * that column's ordinal in the current SqlDataReader, not a column value. buildIndex fills those
 * ordinals and fill then reads each value by them, so buildIndex must run on a reader before fill
 * is called on its rows. The joined variants do the same for a TabelaPrecoCoreDR instance and
 * attach its entity as Tabela. The column lists in getParameters, allInsert, allInsertValues,
 * allUpdateValues, fill, buildIndex and allFields follow one order, so a column change has to be
 * made in each of them.
 */
using Util;
using Util.Extensions;
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using Entity;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static DALCore.Databases.SqlRecords.SqlOrderBy;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
	/*
	 * ATENÇÃO: ESTE ARQUIVO É GERADO AUTOMATICAMENTE.
	 * PORTANTO, NÃO É RECOMENDADO EDITÁ-LO NEM ADICIONAR CÓDIGO!
	 * 
	 * A etapa de geração de código sobrescreverá qualquer alteração e
	 * adições de código serão apagadas neste arquivo.
	 * 
	 * Caso seja necessário sobrescrever algumas das propriedades
	 * ou métodos de acesso de dados (selects, inserts, updates, deletes)
	 * deste DataRecord, sobrescreva-os em "ProdutoPromocaoDR.cs"
	 */
	public class ProdutoPromocaoCoreDR : DataRecord<ProdutoPromocao>
	{
		public override string TABLE_NAME { get; } = "ProdutoPromocao";
		/// <summary>
		/// Gives the table the alias ProdutoPromocaoCoreDR, so any column reference qualified with
		/// that alias in a query built from this record must use the same name.
		/// </summary>
		public override string TABLE_ALIAS { get; } = "ProdutoPromocao AS ProdutoPromocaoCoreDR";
		/// <summary>
		/// These ints start at 0 and are overwritten by buildIndex for the reader at hand, so one
		/// instance holds the ordinals of a single result shape at a time and should not be shared
		/// between readers with different column layouts.
		/// </summary>
		public int Ide;
		public int Id;
		public int Produto__Codigo;
		public int Tipo;
		public int Tabela__Ide;
		public int DataIn;
		public int DataFn;
		public int HoraIn;
		public int HoraFn;
		public int DiaSemana;
		public int Qtde;
		public int Perc;
		public int Valor;
		public int Status;
		public int DataAlteracao;
		public int Produto__Ide;
		public int QtdeMaxima;
		public int IdScanntech;
		public int Descricao;
		public int QtdeAPagar;
		public int SaveWeb;
		public int CampanhaPromocional__Ide;
		public int IdentificadorDaPromocaoParaCampanhaPromocional;
		public int EncerradoCampanhaPromocional;
		public ProdutoCoreDR produtoDR;
		public override string PK
		{
			get
			{
				// Key condition built from the Ide column alone, through the same equalOnlyField
				// helper that forms each assignment in allUpdateValues.
				return equalOnlyField(() => Ide);
			}
		}
		public override string DataAlteracaoForSave
		{
			get
			{
				// Builds the DataAlteracao fragment with lessOnlyField, a different helper from
				// the equality used for PK, so this condition compares DataAlteracao instead of
				// matching it.
				return lessOnlyField(() => DataAlteracao);
			}
		}
		public override SqlParameter[] getParameters(ProdutoPromocao obj)
		{
			// The SqlDbType is set per column here: GUID keys as UniqueIdentifier, codes and text
			// as VarChar, quantities, percentage and value as Decimal, flags as Bit, and dates and
			// times as DateTime. Each name comes from the same get call used in allInsertValues,
			// which ties every parameter to its placeholder.
			SqlParameter[] parameters = new SqlParameter[]
			{
				create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
				create(get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo),
				create(get(() => Tipo), SqlDbType.Int, obj.Tipo),
				create(get(() => Tabela__Ide), SqlDbType.UniqueIdentifier, obj.Tabela__Ide),
				create(get(() => DataIn), SqlDbType.DateTime, obj.DataIn),
				create(get(() => DataFn), SqlDbType.DateTime, obj.DataFn),
				create(get(() => HoraIn), SqlDbType.DateTime, obj.HoraIn),
				create(get(() => HoraFn), SqlDbType.DateTime, obj.HoraFn),
				create(get(() => DiaSemana), SqlDbType.Int, obj.DiaSemana),
				create(get(() => Qtde), SqlDbType.Decimal, obj.Qtde),
				create(get(() => Perc), SqlDbType.Decimal, obj.Perc),
				create(get(() => Valor), SqlDbType.Decimal, obj.Valor),
				create(get(() => Status), SqlDbType.Int, obj.Status),
				create(get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
				create(get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
				create(get(() => QtdeMaxima), SqlDbType.Int, obj.QtdeMaxima),
				create(get(() => IdScanntech), SqlDbType.Int, obj.IdScanntech),
				create(get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
				create(get(() => QtdeAPagar), SqlDbType.Decimal, obj.QtdeAPagar),
				create(get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
				create(get(() => CampanhaPromocional__Ide), SqlDbType.UniqueIdentifier, obj.CampanhaPromocional__Ide),
				create(get(() => IdentificadorDaPromocaoParaCampanhaPromocional), SqlDbType.UniqueIdentifier, obj.IdentificadorDaPromocaoParaCampanhaPromocional),
				create(get(() => EncerradoCampanhaPromocional), SqlDbType.Bit, obj.EncerradoCampanhaPromocional)
			};
			return parameters;
		}
		public override string allInsert()
		{
			// Column list for an INSERT; its order must match allInsertValues position by
			// position, or values are written into the wrong columns.
			return @"
                    " + onlyField(() => Ide) + @",
                    " + onlyField(() => Produto__Codigo) + @",
                    " + onlyField(() => Tipo) + @",
                    " + onlyField(() => Tabela__Ide) + @",
                    " + onlyField(() => DataIn) + @",
                    " + onlyField(() => DataFn) + @",
                    " + onlyField(() => HoraIn) + @",
                    " + onlyField(() => HoraFn) + @",
                    " + onlyField(() => DiaSemana) + @",
                    " + onlyField(() => Qtde) + @",
                    " + onlyField(() => Perc) + @",
                    " + onlyField(() => Valor) + @",
                    " + onlyField(() => Status) + @",
                    " + onlyField(() => DataAlteracao) + @",
                    " + onlyField(() => Produto__Ide) + @",
                    " + onlyField(() => QtdeMaxima) + @",
                    " + onlyField(() => IdScanntech) + @",
                    " + onlyField(() => Descricao) + @",
                    " + onlyField(() => QtdeAPagar) + @",
                    " + onlyField(() => SaveWeb) + @",
                    " + onlyField(() => CampanhaPromocional__Ide) + @",
                    " + onlyField(() => IdentificadorDaPromocaoParaCampanhaPromocional) + @",
                    " + onlyField(() => EncerradoCampanhaPromocional) + @"
                    ";
		}
		public override string allInsertValues()
		{
			// Placeholder list for the INSERT VALUES clause, in the same order as allInsert and
			// built with the same get calls that name the parameters in getParameters.
			return @"
                    " + get(() => Ide) + @",
                    " + get(() => Produto__Codigo) + @",
                    " + get(() => Tipo) + @",
                    " + get(() => Tabela__Ide) + @",
                    " + get(() => DataIn) + @",
                    " + get(() => DataFn) + @",
                    " + get(() => HoraIn) + @",
                    " + get(() => HoraFn) + @",
                    " + get(() => DiaSemana) + @",
                    " + get(() => Qtde) + @",
                    " + get(() => Perc) + @",
                    " + get(() => Valor) + @",
                    " + get(() => Status) + @",
                    " + get(() => DataAlteracao) + @",
                    " + get(() => Produto__Ide) + @",
                    " + get(() => QtdeMaxima) + @",
                    " + get(() => IdScanntech) + @",
                    " + get(() => Descricao) + @",
                    " + get(() => QtdeAPagar) + @",
                    " + get(() => SaveWeb) + @",
                    " + get(() => CampanhaPromocional__Ide) + @",
                    " + get(() => IdentificadorDaPromocaoParaCampanhaPromocional) + @",
                    " + get(() => EncerradoCampanhaPromocional) + @"
                    ";
		}
		public override string allUpdateValues()
		{
			// Assignment list for an UPDATE that covers every column, Ide included, each fragment
			// built with equalOnlyField and bound to the matching parameter from getParameters.
			return @"
                    " + equalOnlyField(() => Ide) + @",
                    " + equalOnlyField(() => Produto__Codigo) + @",
                    " + equalOnlyField(() => Tipo) + @",
                    " + equalOnlyField(() => Tabela__Ide) + @",
                    " + equalOnlyField(() => DataIn) + @",
                    " + equalOnlyField(() => DataFn) + @",
                    " + equalOnlyField(() => HoraIn) + @",
                    " + equalOnlyField(() => HoraFn) + @",
                    " + equalOnlyField(() => DiaSemana) + @",
                    " + equalOnlyField(() => Qtde) + @",
                    " + equalOnlyField(() => Perc) + @",
                    " + equalOnlyField(() => Valor) + @",
                    " + equalOnlyField(() => Status) + @",
                    " + equalOnlyField(() => DataAlteracao) + @",
                    " + equalOnlyField(() => Produto__Ide) + @",
                    " + equalOnlyField(() => QtdeMaxima) + @",
                    " + equalOnlyField(() => IdScanntech) + @",
                    " + equalOnlyField(() => Descricao) + @",
                    " + equalOnlyField(() => QtdeAPagar) + @",
                    " + equalOnlyField(() => SaveWeb) + @",
                    " + equalOnlyField(() => CampanhaPromocional__Ide) + @",
                    " + equalOnlyField(() => IdentificadorDaPromocaoParaCampanhaPromocional) + @",
                    " + equalOnlyField(() => EncerradoCampanhaPromocional) + @"
                    ";
		}
		public override ProdutoPromocao fill(SqlDataReader dr)
		{
			// Reads each property at the ordinal stored by buildIndex. Because the index fields
			// default to 0, calling this before buildIndex would read column 0 for every property.
			var o = new ProdutoPromocao();
			// If getIndex resolves Ide to ordinal 0, for example, this reads the GUID in the first
			// column of the current row; each later line follows the same pattern with its own
			// stored ordinal.
			o.Ide = dr.toGuid( Ide );
			o.Produto__Codigo = dr.toString( Produto__Codigo );
			o.Tipo = dr.toInt( Tipo );
			o.Tabela__Ide = dr.toGuid( Tabela__Ide );
			o.DataIn = dr.toDateTime( DataIn );
			o.DataFn = dr.toDateTime( DataFn );
			o.HoraIn = dr.toDateTime( HoraIn );
			o.HoraFn = dr.toDateTime( HoraFn );
			o.DiaSemana = dr.toInt( DiaSemana );
			o.Qtde = dr.toDecimal( Qtde );
			o.Perc = dr.toDecimal( Perc );
			o.Valor = dr.toDecimal( Valor );
			o.Status = dr.toInt( Status );
			o.DataAlteracao = dr.toDateTime( DataAlteracao );
			o.Produto__Ide = dr.toGuid( Produto__Ide );
			o.QtdeMaxima = dr.toInt( QtdeMaxima );
			o.IdScanntech = dr.toInt( IdScanntech );
			o.Descricao = dr.toString( Descricao );
			o.QtdeAPagar = dr.toDecimal( QtdeAPagar );
			o.SaveWeb = dr.toBool( SaveWeb );
			o.CampanhaPromocional__Ide = dr.toGuid( CampanhaPromocional__Ide );
			o.IdentificadorDaPromocaoParaCampanhaPromocional = dr.toGuid( IdentificadorDaPromocaoParaCampanhaPromocional );
			o.EncerradoCampanhaPromocional = dr.toBool( EncerradoCampanhaPromocional );
			return o;
		}
		public override ProdutoPromocao fillJoin(SqlDataReader dr)
		{
			// Fills the promotion first and then lets TabelaPrecoDR read its own columns from the
			// same row. That second step depends on buildIndexJoin having indexed the price
			// table's columns on this reader.
			var o = fill( dr );
			o.Tabela = TabelaPrecoDR.fill(dr);
			return o;
		}
		/// <summary>
		/// Separate record holding the price table's column ordinals for joined reads.
		/// buildIndexJoin indexes it and fillJoin reads through it, so both must be used with the
		/// same reader.
		/// </summary>
		public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();
		public override void buildIndex(SqlDataReader dr, string alias=null)
		{
			// Every getIndex call receives the same alias, so the lookups follow the alias used
			// when the select list was built with allFields.
			Ide = getIndex(() => Ide, dr, alias);
			Produto__Codigo = getIndex(() => Produto__Codigo, dr, alias);
			Tipo = getIndex(() => Tipo, dr, alias);
			Tabela__Ide = getIndex(() => Tabela__Ide, dr, alias);
			DataIn = getIndex(() => DataIn, dr, alias);
			DataFn = getIndex(() => DataFn, dr, alias);
			HoraIn = getIndex(() => HoraIn, dr, alias);
			HoraFn = getIndex(() => HoraFn, dr, alias);
			DiaSemana = getIndex(() => DiaSemana, dr, alias);
			Qtde = getIndex(() => Qtde, dr, alias);
			Perc = getIndex(() => Perc, dr, alias);
			Valor = getIndex(() => Valor, dr, alias);
			Status = getIndex(() => Status, dr, alias);
			DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
			Produto__Ide = getIndex(() => Produto__Ide, dr, alias);
			QtdeMaxima = getIndex(() => QtdeMaxima, dr, alias);
			IdScanntech = getIndex(() => IdScanntech, dr, alias);
			Descricao = getIndex(() => Descricao, dr, alias);
			QtdeAPagar = getIndex(() => QtdeAPagar, dr, alias);
			SaveWeb = getIndex(() => SaveWeb, dr, alias);
			CampanhaPromocional__Ide = getIndex(() => CampanhaPromocional__Ide, dr, alias);
			IdentificadorDaPromocaoParaCampanhaPromocional = getIndex(() => IdentificadorDaPromocaoParaCampanhaPromocional, dr, alias);
			EncerradoCampanhaPromocional = getIndex(() => EncerradoCampanhaPromocional, dr, alias);
		}
		public override void buildIndexJoin(SqlDataReader dr, string alias=null)
		{
			// Indexes the promotion columns under the given alias before indexing the price table
			// on the same reader.
			buildIndex(dr, alias);
			// The price table is indexed without the alias passed in, so only the promotion
			// columns are looked up under that alias.
			TabelaPrecoDR.buildIndex(dr);
		}
		public override string allFields(string alias=null)
		{
			// Select list of the same columns that buildIndex looks up; passing the same alias to
			// both keeps the selected columns and the ordinal lookups in step.
			return @"
                " + get(() => Ide, alias) + @",
                " + get(() => Produto__Codigo, alias) + @",
                " + get(() => Tipo, alias) + @",
                " + get(() => Tabela__Ide, alias) + @",
                " + get(() => DataIn, alias) + @",
                " + get(() => DataFn, alias) + @",
                " + get(() => HoraIn, alias) + @",
                " + get(() => HoraFn, alias) + @",
                " + get(() => DiaSemana, alias) + @",
                " + get(() => Qtde, alias) + @",
                " + get(() => Perc, alias) + @",
                " + get(() => Valor, alias) + @",
                " + get(() => Status, alias) + @",
                " + get(() => DataAlteracao, alias) + @",
                " + get(() => Produto__Ide, alias) + @",
                " + get(() => QtdeMaxima, alias) + @",
                " + get(() => IdScanntech, alias) + @",
                " + get(() => Descricao, alias) + @",
                " + get(() => QtdeAPagar, alias) + @",
                " + get(() => SaveWeb, alias) + @",
                " + get(() => CampanhaPromocional__Ide, alias) + @",
                " + get(() => IdentificadorDaPromocaoParaCampanhaPromocional, alias) + @",
                " + get(() => EncerradoCampanhaPromocional, alias) + @"
                ";
		}
	}
}

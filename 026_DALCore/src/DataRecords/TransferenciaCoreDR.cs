/*
 * Maps rows of the Transferencia table to Transferencia objects and back for a SQL Server data
 * layer. It builds SQL text fragments as strings: the INSERT column list, the value placeholders,
 * the SET list and the SELECT list. It also builds the typed SqlParameter array for writes and
 * reads rows from a SqlDataReader. Reading takes two ordered steps: buildIndex or buildIndexJoin
 * first stores each column's ordinal in the matching int field of this instance, and fill or
 * fillJoin then reads every row through those ordinals. The five nested DR fields let one joined
 * row also fill the two branches and three employees linked to the transfer.
 */
using DALCore.Databases;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlFunction;

namespace DALCore.DataRecords
{
    
	/// <summary>
	/// An instance keeps the ordinals of the reader it was last indexed against, so it must be
	/// indexed again before it reads a reader whose columns are laid out differently.
	/// </summary>
	public class TransferenciaCoreDR : DataRecord<Transferencia>
	{
        /// <summary>
        /// Each int field does two jobs. Lambdas such as () =&gt; Ide hand it to the SQL helpers to
        /// name its column, and buildIndex overwrites it with that column's ordinal. Until
        /// buildIndex runs, every field is 0, so fill would read column 0 for every property.
        /// </summary>
        public int Ide;
		/// <summary>
		/// Id is read by fill, buildIndex and allFields, but getParameters, allInsert,
		/// allInsertValues and allUpdateValues leave it out, so none of the write statements built
		/// here sets it.
		/// </summary>
		public int Id;
		public int Filial_Origem;
		public int Filial_Destino;
		public int Data;
		public int Sequencia;
		public int Efetivado;
		public int Efetivado_Data;
		public int Efetivado_Por;
		public int Descricao;
		public int Confirmacao_Recebimento;
		public int Recebido;
		public int Recebido_Data;
		public int Recebido_Por;
		public int Data_Alteracao;
		public int Status;
		public int Situacao;
		public int Efetivado_Por__Ide;
		public int Recebido_Por__Ide;
		public int Desefetivado;
		public int DesefetivadoData;
		public int DesefetivadoPor;
		public int DesefetivadoPor__Ide;
		public int DesefetivadoVersao;
		public int MargemErroQuantidade;
		public int MargemErroFracionado;
		public int SaveWeb;
		public int Funcionario__Ide;

        /// <summary>
        /// The key condition uses only Ide, the column sent as UniqueIdentifier, and not the int
        /// Id.
        /// </summary>
        public override string PK => equalOnlyField(() => Ide);

        /// <summary>
        /// Built with lessOnlyField on Data_Alteracao rather than the equality helper that PK uses.
        /// </summary>
        public override string DataAlteracaoForSave => lessOnlyField(() => Data_Alteracao);

        public override string TABLE_NAME { get; } = "Transferencia";
		/// <summary>
		/// Queries that select through this alias name the table TransferenciaCoreDR.
		/// </summary>
		public override string TABLE_ALIAS { get; } = "Transferencia AS TransferenciaCoreDR";

		/// <summary>
		/// Creates one parameter for each written column: 27 in all, every field except Id. Each
		/// name comes from get(() =&gt; X), the same expression that allInsertValues emits as a
		/// placeholder, so each placeholder pairs with a parameter here. A column added to one list
		/// must be added to the other. Five columns go as UniqueIdentifier, the two margins as
		/// Decimal and the flags as Bit.
		/// </summary>
		public override SqlParameter[] getParameters(Transferencia obj)
		{
			SqlParameter[] parms = {
				create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
				create(get(() => Filial_Origem), SqlDbType.Int, obj.Filial_Origem),
				create(get(() => Filial_Destino), SqlDbType.Int, obj.Filial_Destino),
				create(get(() => Data), SqlDbType.DateTime, obj.Data),
				create(get(() => Sequencia), SqlDbType.Int, obj.Sequencia),
				create(get(() => Efetivado), SqlDbType.Bit, obj.Efetivado),
				create(get(() => Efetivado_Data), SqlDbType.DateTime, obj.Efetivado_Data),
				create(get(() => Efetivado_Por), SqlDbType.Int, obj.Efetivado_Por),
				create(get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
				create(get(() => Confirmacao_Recebimento), SqlDbType.Bit, obj.Confirmacao_Recebimento),
				create(get(() => Recebido), SqlDbType.Bit, obj.Recebido),
				create(get(() => Recebido_Data), SqlDbType.DateTime, obj.Recebido_Data),
				create(get(() => Recebido_Por), SqlDbType.Int, obj.Recebido_Por),
				create(get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
				create(get(() => Status), SqlDbType.Int, obj.Status),
				create(get(() => Situacao), SqlDbType.Int, obj.Situacao),
				create(get(() => Efetivado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Efetivado_Por__Ide),
				create(get(() => Recebido_Por__Ide), SqlDbType.UniqueIdentifier, obj.Recebido_Por__Ide),
				create(get(() => Desefetivado), SqlDbType.Bit, obj.Desefetivado),
				create(get(() => DesefetivadoData), SqlDbType.DateTime, obj.DesefetivadoData),
				create(get(() => DesefetivadoPor), SqlDbType.Int, obj.DesefetivadoPor),
				create(get(() => DesefetivadoPor__Ide), SqlDbType.UniqueIdentifier, obj.DesefetivadoPor__Ide),
				create(get(() => DesefetivadoVersao), SqlDbType.VarChar, obj.DesefetivadoVersao),
				create(get(() => MargemErroQuantidade), SqlDbType.Decimal, obj.MargemErroQuantidade),
				create(get(() => MargemErroFracionado), SqlDbType.Decimal, obj.MargemErroFracionado),
				create(get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
				create(get(() => Funcionario__Ide), SqlDbType.UniqueIdentifier, obj.Funcionario__Ide)
			};
			return parms;
		}

		/// <summary>
		/// fillJoin fills these nested DRs from the same row. Origem and Destino need two separate
		/// FilialCoreDR instances because each instance keeps its own set of ordinals.
		/// </summary>
		public FilialCoreDR OrigemDR = new FilialCoreDR();
		public FilialCoreDR DestinoDR = new FilialCoreDR();
		public FuncionarioCoreDR Funcionario_EfetivacaoDR = new FuncionarioCoreDR();
		public FuncionarioCoreDR Funcionario_RecebimentoDR = new FuncionarioCoreDR();
		public FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();

		/// <summary>
		/// The INSERT column list. Columns and values pair by position in the statement, so this
		/// order must match allInsertValues entry for entry. For example, the fourth column, Data,
		/// takes the fourth value, get(() =&gt; Data).
		/// </summary>
		public override string allInsert() {
			return $@"
                    {onlyField(() => Ide)},
                    {onlyField(() => Filial_Origem)},
                    {onlyField(() => Filial_Destino)},
                    {onlyField(() => Data)},
                    {onlyField(() => Sequencia)},
                    {onlyField(() => Efetivado)},
                    {onlyField(() => Efetivado_Data)},
                    {onlyField(() => Efetivado_Por)},
                    {onlyField(() => Descricao)},
                    {onlyField(() => Confirmacao_Recebimento)},
                    {onlyField(() => Recebido)},
                    {onlyField(() => Recebido_Data)},
                    {onlyField(() => Recebido_Por)},
                    {onlyField(() => Data_Alteracao)},
                    {onlyField(() => Status)},
                    {onlyField(() => Situacao)},
                    {onlyField(() => Efetivado_Por__Ide)},
                    {onlyField(() => Recebido_Por__Ide)},
                    {onlyField(() => Desefetivado)},
                    {onlyField(() => DesefetivadoData)},
                    {onlyField(() => DesefetivadoPor)},
                    {onlyField(() => DesefetivadoPor__Ide)},
                    {onlyField(() => DesefetivadoVersao)},
                    {onlyField(() => MargemErroQuantidade)},
                    {onlyField(() => MargemErroFracionado)},
                    {onlyField(() => SaveWeb)},
                    {onlyField(() => Funcionario__Ide)}
                    ";
		}

		/// <summary>
		/// The VALUES list uses the same get(() =&gt; X) expressions that name the parameters in
		/// getParameters. It has the same 27 entries in the same order as allInsert.
		/// </summary>
		public override string allInsertValues() {
			return $@"
                    {get(() => Ide)},
                    {get(() => Filial_Origem)},
                    {get(() => Filial_Destino)},
                    {get(() => Data)},
                    {get(() => Sequencia)},
                    {get(() => Efetivado)},
                    {get(() => Efetivado_Data)},
                    {get(() => Efetivado_Por)},
                    {get(() => Descricao)},
                    {get(() => Confirmacao_Recebimento)},
                    {get(() => Recebido)},
                    {get(() => Recebido_Data)},
                    {get(() => Recebido_Por)},
                    {get(() => Data_Alteracao)},
                    {get(() => Status)},
                    {get(() => Situacao)},
                    {get(() => Efetivado_Por__Ide)},
                    {get(() => Recebido_Por__Ide)},
                    {get(() => Desefetivado)},
                    {get(() => DesefetivadoData)},
                    {get(() => DesefetivadoPor)},
                    {get(() => DesefetivadoPor__Ide)},
                    {get(() => DesefetivadoVersao)},
                    {get(() => MargemErroQuantidade)},
                    {get(() => MargemErroFracionado)},
                    {get(() => SaveWeb)},
                    {get(() => Funcionario__Ide)}
                    ";
		}

		/// <summary>
		/// The SET list covers the same 27 columns as the insert. It includes Ide, built with the
		/// same helper as PK, and leaves out Id.
		/// </summary>
		public override string allUpdateValues() {
			return $@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => Filial_Origem)},
                    {equalOnlyField(() => Filial_Destino)},
                    {equalOnlyField(() => Data)},
                    {equalOnlyField(() => Sequencia)},
                    {equalOnlyField(() => Efetivado)},
                    {equalOnlyField(() => Efetivado_Data)},
                    {equalOnlyField(() => Efetivado_Por)},
                    {equalOnlyField(() => Descricao)},
                    {equalOnlyField(() => Confirmacao_Recebimento)},
                    {equalOnlyField(() => Recebido)},
                    {equalOnlyField(() => Recebido_Data)},
                    {equalOnlyField(() => Recebido_Por)},
                    {equalOnlyField(() => Data_Alteracao)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => Situacao)},
                    {equalOnlyField(() => Efetivado_Por__Ide)},
                    {equalOnlyField(() => Recebido_Por__Ide)},
                    {equalOnlyField(() => Desefetivado)},
                    {equalOnlyField(() => DesefetivadoData)},
                    {equalOnlyField(() => DesefetivadoPor)},
                    {equalOnlyField(() => DesefetivadoPor__Ide)},
                    {equalOnlyField(() => DesefetivadoVersao)},
                    {equalOnlyField(() => MargemErroQuantidade)},
                    {equalOnlyField(() => MargemErroFracionado)},
                    {equalOnlyField(() => SaveWeb)},
                    {equalOnlyField(() => Funcionario__Ide)}
                    ";
		}

		/// <summary>
		/// Each property is read through the ordinal that buildIndex stored in the field of the
		/// same name, using the Util.Extensions converters that match the property's type. The
		/// reader is not advanced here, so the caller must already have moved it to a row.
		/// </summary>
		public override Transferencia fill(SqlDataReader dr) {
			Transferencia obj = new Transferencia {
                Ide = dr.toGuid(Ide),
				Id = dr.toInt(Id),
				Filial_Origem = dr.toInt(Filial_Origem),
				Filial_Destino = dr.toInt(Filial_Destino),
				Data = dr.toDateTime(Data),
				Sequencia = dr.toInt(Sequencia),
				Efetivado = dr.toBool(Efetivado),
				Efetivado_Data = dr.toDateTime(Efetivado_Data),
				Efetivado_Por = dr.toInt(Efetivado_Por),
				Descricao = dr.toString(Descricao),
				Confirmacao_Recebimento = dr.toBool(Confirmacao_Recebimento),
				Recebido = dr.toBool(Recebido),
				Recebido_Data = dr.toDateTime(Recebido_Data),
				Recebido_Por = dr.toInt(Recebido_Por),
				Data_Alteracao = dr.toDateTime(Data_Alteracao),
				Status = dr.toInt(Status),
				Situacao = dr.toInt(Situacao),
				Efetivado_Por__Ide = dr.toGuid(Efetivado_Por__Ide),
				Recebido_Por__Ide = dr.toGuid(Recebido_Por__Ide),
				Desefetivado = dr.toBool(Desefetivado),
				DesefetivadoData = dr.toDateTime(DesefetivadoData),
				DesefetivadoPor = dr.toInt(DesefetivadoPor),
				DesefetivadoPor__Ide = dr.toGuid(DesefetivadoPor__Ide),
				DesefetivadoVersao = dr.toString(DesefetivadoVersao),
				MargemErroQuantidade = dr.toDecimal(MargemErroQuantidade),
				MargemErroFracionado = dr.toDecimal(MargemErroFracionado),
				SaveWeb = dr.toBool(SaveWeb),
				Funcionario__Ide = dr.toGuid(Funcionario__Ide)
			};
			return obj;
		}

		/// <summary>
		/// Reads the transfer and its five related objects from the current row of one reader; the
		/// reader is not moved between the calls. This depends on buildIndexJoin having indexed all
		/// six instances against this same reader. Otherwise the nested fills read whatever columns
		/// their stale or zero ordinals point to.
		/// </summary>
		public override Transferencia fillJoin(SqlDataReader dr)
		{
			var obj = fill(dr);
			obj.Origem = OrigemDR.fill(dr);
			obj.Destino = DestinoDR.fill(dr);
			obj.FuncionarioEfetivacao = Funcionario_EfetivacaoDR.fill(dr);
			obj.FuncionarioRecebimento = Funcionario_RecebimentoDR.fill(dr);
			obj.Funcionario = FuncionarioDR.fill(dr);
			return obj;
		}

		/// <summary>
		/// getIndex resolves each column in the reader, optionally under the alias, and the result
		/// replaces the field's value. The list covers all 28 fields, Id included, because fill
		/// reads every one of them.
		/// </summary>
		public override void buildIndex(SqlDataReader dr, string alias = null) {
			Ide = getIndex(() => Ide, dr, alias);
			Id = getIndex(() => Id, dr, alias);
			Filial_Origem = getIndex(() => Filial_Origem, dr, alias);
			Filial_Destino = getIndex(() => Filial_Destino, dr, alias);
			Data = getIndex(() => Data, dr, alias);
			Sequencia = getIndex(() => Sequencia, dr, alias);
			Efetivado = getIndex(() => Efetivado, dr, alias);
			Efetivado_Data = getIndex(() => Efetivado_Data, dr, alias);
			Efetivado_Por = getIndex(() => Efetivado_Por, dr, alias);
			Descricao = getIndex(() => Descricao, dr, alias);
			Confirmacao_Recebimento = getIndex(() => Confirmacao_Recebimento, dr, alias);
			Recebido = getIndex(() => Recebido, dr, alias);
			Recebido_Data = getIndex(() => Recebido_Data, dr, alias);
			Recebido_Por = getIndex(() => Recebido_Por, dr, alias);
			Data_Alteracao = getIndex(() => Data_Alteracao, dr, alias);
			Status = getIndex(() => Status, dr, alias);
			Situacao = getIndex(() => Situacao, dr, alias);
			Efetivado_Por__Ide = getIndex(() => Efetivado_Por__Ide, dr, alias);
			Recebido_Por__Ide = getIndex(() => Recebido_Por__Ide, dr, alias);
			Desefetivado = getIndex(() => Desefetivado, dr, alias);
			DesefetivadoData = getIndex(() => DesefetivadoData, dr, alias);
			DesefetivadoPor = getIndex(() => DesefetivadoPor, dr, alias);
			DesefetivadoPor__Ide = getIndex(() => DesefetivadoPor__Ide, dr, alias);
			DesefetivadoVersao = getIndex(() => DesefetivadoVersao, dr, alias);
			MargemErroQuantidade = getIndex(() => MargemErroQuantidade, dr, alias);
			MargemErroFracionado = getIndex(() => MargemErroFracionado, dr, alias);
			SaveWeb = getIndex(() => SaveWeb, dr, alias);
			Funcionario__Ide = getIndex(() => Funcionario__Ide, dr, alias);
		}

		/// <summary>
		/// The alias applies only to the Transferencia columns. The two branches are indexed under
		/// the "origem" and "destino" aliases, which the query must use; the other joined DRs have
		/// none.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			// The transfer's own columns are indexed first, under the caller's alias.
			buildIndex(dr, alias);
			OrigemDR.buildIndex(dr, "origem");
			DestinoDR.buildIndex(dr, "destino");
			Funcionario_EfetivacaoDR.buildIndex(dr);
			Funcionario_RecebimentoDR.buildIndex(dr);
			FuncionarioDR.buildIndex(dr);
		}

		/// <summary>
		/// The SELECT list takes the same optional alias parameter as buildIndex. It includes Id,
		/// so it lists 28 columns against the 27 written, which matches what buildIndex looks up
		/// and what fill reads.
		/// </summary>
		public override string allFields(string alias = null) {
			return $@"
                {get(() => Ide, alias)},
                {get(() => Id, alias)},
                {get(() => Filial_Origem, alias)},
                {get(() => Filial_Destino, alias)},
                {get(() => Data, alias)},
                {get(() => Sequencia, alias)},
                {get(() => Efetivado, alias)},
                {get(() => Efetivado_Data, alias)},
                {get(() => Efetivado_Por, alias)},
                {get(() => Descricao, alias)},
                {get(() => Confirmacao_Recebimento, alias)},
                {get(() => Recebido, alias)},
                {get(() => Recebido_Data, alias)},
                {get(() => Recebido_Por, alias)},
                {get(() => Data_Alteracao, alias)},
                {get(() => Status, alias)},
                {get(() => Situacao, alias)},
                {get(() => Efetivado_Por__Ide, alias)},
                {get(() => Recebido_Por__Ide, alias)},
                {get(() => Desefetivado, alias)},
                {get(() => DesefetivadoData, alias)},
                {get(() => DesefetivadoPor, alias)},
                {get(() => DesefetivadoPor__Ide, alias)},
                {get(() => DesefetivadoVersao, alias)},
                {get(() => MargemErroQuantidade, alias)},
                {get(() => MargemErroFracionado, alias)},
                {get(() => SaveWeb, alias)},
                {get(() => Funcionario__Ide, alias)}
                ";
		}
	}
}

/*
 * Maps ManifestoDestinatario entities to and from the ManifestoDestinatario SQL table by supplying
 * the column lists, parameter arrays and reader mapping that the DataRecord base works with. Each
 * public int field does double duty: a lambda over it names the column for the SQL helpers, and
 * its value holds that column's ordinal in the current reader. buildIndex or buildIndexJoin must
 * run against a reader before fill or fillJoin, because fill reads by those stored ordinals.
 * Writes cover 24 columns and leave out Id, while reads through allFields, buildIndex and fill
 * cover all 25.
 */
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using Entity;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Binds the generic DataRecord to ManifestoDestinatario. Every override below lists the same
    /// columns in the same order, so a column added or removed here has to change in each list
    /// together.
    /// </summary>
    public class ManifestoDestinatarioCoreDR : DataRecord<ManifestoDestinatario>
    {
		/// <summary>
		/// These ints are ordinals, not data. They start at 0, and buildIndex overwrites them for
		/// each reader, so one instance's ordinals describe the last reader it indexed.
		/// </summary>
		public int Ide;
		/// <summary>
		/// Id is only on the read side: allFields, buildIndex and fill include it, but
		/// getParameters and the insert and update lists do not, so a save never sends it.
		/// </summary>
		public int Id;
		public int TipoAmbiente;
		public int Nsu;
		public int ChaveAcesso;
		public int Cnpj;
		public int Nome;
		public int Inscricao;
		public int DataEmissao;
		public int TipoOperacao;
		public int ValorNf;
		public int DigestValue;
		public int DataAutorizacao;
		public int DataCancelamento;
		public int Situacao;
		public int SituacaoManifesto;
		public int XmlAutorizacao;
		public int XmlCancelamento;
		public int DataAlteracao;
		public int Status;
		public int Filial__Codigo;
		public int XmlDocumento;
		public int GeradoEntrada;
		public int DadoIntegracao;
		public int SaveWeb;
		public ManifestoDestinatarioEventoCoreDR ManifestoDestinatarioEventoDR = new ManifestoDestinatarioEventoCoreDR();


		/// <summary>
		/// The bare table name, as opposed to TABLE_ALIAS below, which adds an alias.
		/// </summary>
		public override string TABLE_NAME { get; } = "ManifestoDestinatario";
        /// <summary>
        /// The key filter is an equality on Ide, the column that getParameters sends as
        /// UniqueIdentifier and fill reads with toGuid.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField(() => Ide);  } }
        /// <summary>
        /// Built with the less-than form of the filter helper over DataAlteracao, in contrast to
        /// the equality form used for PK.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField(() => DataAlteracao);  } }
        /// <summary>
        /// The alias is the class name itself, so alias-qualified field text for this record refers
        /// to ManifestoDestinatarioCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ManifestoDestinatario AS ManifestoDestinatarioCoreDR";

        /// <summary>
        /// Builds one typed parameter per written column from the entity's values. The SqlDbType
        /// chosen for each column matches the helper fill uses to read it back, for example Bit for
        /// GeradoEntrada and SaveWeb, which are read with toBool.
        /// </summary>
        public override SqlParameter[] getParameters(ManifestoDestinatario obj)
        {
            // Parameter names come from SqlFilter.get, the same call allInsertValues uses, so each
            // placeholder in the VALUES text lines up with a parameter here. A column present in
            // one but not the other leaves a placeholder without a value, or a value without a
            // placeholder.
            SqlParameter[] param = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
				SqlDbParameter.create(SqlFilter.get(() => TipoAmbiente), SqlDbType.Int, obj.TipoAmbiente),
				SqlDbParameter.create(SqlFilter.get(() => Nsu), SqlDbType.VarChar, obj.Nsu),
				SqlDbParameter.create(SqlFilter.get(() => ChaveAcesso), SqlDbType.VarChar, obj.ChaveAcesso),
				SqlDbParameter.create(SqlFilter.get(() => Cnpj), SqlDbType.VarChar, obj.Cnpj),
				SqlDbParameter.create(SqlFilter.get(() => Nome), SqlDbType.VarChar, obj.Nome),
				SqlDbParameter.create(SqlFilter.get(() => Inscricao), SqlDbType.VarChar, obj.Inscricao),
				SqlDbParameter.create(SqlFilter.get(() => DataEmissao), SqlDbType.DateTime, obj.DataEmissao),
				SqlDbParameter.create(SqlFilter.get(() => TipoOperacao), SqlDbType.Int, obj.TipoOperacao),
				SqlDbParameter.create(SqlFilter.get(() => ValorNf), SqlDbType.Decimal, obj.ValorNf),
				SqlDbParameter.create(SqlFilter.get(() => DigestValue), SqlDbType.VarChar, obj.DigestValue),
				SqlDbParameter.create(SqlFilter.get(() => DataAutorizacao), SqlDbType.DateTime, obj.DataAutorizacao),
				SqlDbParameter.create(SqlFilter.get(() => DataCancelamento), SqlDbType.DateTime, obj.DataCancelamento),
				SqlDbParameter.create(SqlFilter.get(() => Situacao), SqlDbType.Int, obj.Situacao),
				SqlDbParameter.create(SqlFilter.get(() => SituacaoManifesto), SqlDbType.Int, obj.SituacaoManifesto),
				SqlDbParameter.create(SqlFilter.get(() => XmlAutorizacao), SqlDbType.VarChar, obj.XmlAutorizacao),
				SqlDbParameter.create(SqlFilter.get(() => XmlCancelamento), SqlDbType.VarChar, obj.XmlCancelamento),
				SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
				SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
				SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
				SqlDbParameter.create(SqlFilter.get(() => XmlDocumento), SqlDbType.VarChar, obj.XmlDocumento),
				SqlDbParameter.create(SqlFilter.get(() => GeradoEntrada), SqlDbType.Bit, obj.GeradoEntrada),
				SqlDbParameter.create(SqlFilter.get(() => DadoIntegracao), SqlDbType.VarChar, obj.DadoIntegracao),
				SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            }; return param;
        }

        /// <summary>
        /// Produces the comma-separated column-name list for an INSERT. It pairs with
        /// allInsertValues by position, so entry n here must be the same column as entry n there;
        /// here, for example, entry 18 is DataAlteracao in both.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => TipoAmbiente)},
                    {SqlField.onlyField(() => Nsu)},
                    {SqlField.onlyField(() => ChaveAcesso)},
                    {SqlField.onlyField(() => Cnpj)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Inscricao)},
                    {SqlField.onlyField(() => DataEmissao)},
                    {SqlField.onlyField(() => TipoOperacao)},
                    {SqlField.onlyField(() => ValorNf)},
                    {SqlField.onlyField(() => DigestValue)},
                    {SqlField.onlyField(() => DataAutorizacao)},
                    {SqlField.onlyField(() => DataCancelamento)},
                    {SqlField.onlyField(() => Situacao)},
                    {SqlField.onlyField(() => SituacaoManifesto)},
                    {SqlField.onlyField(() => XmlAutorizacao)},
                    {SqlField.onlyField(() => XmlCancelamento)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => XmlDocumento)},
                    {SqlField.onlyField(() => GeradoEntrada)},
                    {SqlField.onlyField(() => DadoIntegracao)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Produces the matching VALUES list of parameter placeholders, in the same 24-entry order
        /// as allInsert and with names taken from the same SqlFilter.get call that getParameters
        /// uses.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => TipoAmbiente)},
                    {SqlFilter.get(() => Nsu)},
                    {SqlFilter.get(() => ChaveAcesso)},
                    {SqlFilter.get(() => Cnpj)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Inscricao)},
                    {SqlFilter.get(() => DataEmissao)},
                    {SqlFilter.get(() => TipoOperacao)},
                    {SqlFilter.get(() => ValorNf)},
                    {SqlFilter.get(() => DigestValue)},
                    {SqlFilter.get(() => DataAutorizacao)},
                    {SqlFilter.get(() => DataCancelamento)},
                    {SqlFilter.get(() => Situacao)},
                    {SqlFilter.get(() => SituacaoManifesto)},
                    {SqlFilter.get(() => XmlAutorizacao)},
                    {SqlFilter.get(() => XmlCancelamento)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => XmlDocumento)},
                    {SqlFilter.get(() => GeradoEntrada)},
                    {SqlFilter.get(() => DadoIntegracao)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Produces the column-equals-parameter assignments for an UPDATE over the same 24 columns.
        /// Ide is among them, so the key column is assigned its own parameter value as part of the
        /// list.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => TipoAmbiente)},
                    {SqlFilter.equalOnlyField(() => Nsu)},
                    {SqlFilter.equalOnlyField(() => ChaveAcesso)},
                    {SqlFilter.equalOnlyField(() => Cnpj)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Inscricao)},
                    {SqlFilter.equalOnlyField(() => DataEmissao)},
                    {SqlFilter.equalOnlyField(() => TipoOperacao)},
                    {SqlFilter.equalOnlyField(() => ValorNf)},
                    {SqlFilter.equalOnlyField(() => DigestValue)},
                    {SqlFilter.equalOnlyField(() => DataAutorizacao)},
                    {SqlFilter.equalOnlyField(() => DataCancelamento)},
                    {SqlFilter.equalOnlyField(() => Situacao)},
                    {SqlFilter.equalOnlyField(() => SituacaoManifesto)},
                    {SqlFilter.equalOnlyField(() => XmlAutorizacao)},
                    {SqlFilter.equalOnlyField(() => XmlCancelamento)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => XmlDocumento)},
                    {SqlFilter.equalOnlyField(() => GeradoEntrada)},
                    {SqlFilter.equalOnlyField(() => DadoIntegracao)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Creates a new entity from the reader's current row. It passes the ordinals stored by
        /// buildIndex to the reader helpers, which is why buildIndex must have run on this same
        /// reader with the same alias first.
        /// </summary>
        public override ManifestoDestinatario fill(SqlDataReader dr)
        {
            // A new object is created on every call, so fill holds no reference to earlier rows
            // and can be called once per row as the reader advances.
            ManifestoDestinatario obj = new ManifestoDestinatario();
			obj.Ide = dr.toGuid(Ide);
			obj.Id = dr.toInt(Id);
			obj.TipoAmbiente = dr.toInt(TipoAmbiente);
			obj.Nsu = dr.toString(Nsu);
			obj.ChaveAcesso = dr.toString(ChaveAcesso);
			obj.Cnpj = dr.toString(Cnpj);
			obj.Nome = dr.toString(Nome);
			obj.Inscricao = dr.toString(Inscricao);
			obj.DataEmissao = dr.toDateTime(DataEmissao);
			obj.TipoOperacao = dr.toInt(TipoOperacao);
			obj.ValorNf = dr.toDecimal(ValorNf);
			obj.DigestValue = dr.toString(DigestValue);
			obj.DataAutorizacao = dr.toDateTime(DataAutorizacao);
			obj.DataCancelamento = dr.toDateTime(DataCancelamento);
			obj.Situacao = dr.toInt(Situacao);
			obj.SituacaoManifesto = dr.toInt(SituacaoManifesto);
			obj.XmlAutorizacao = dr.toString(XmlAutorizacao);
			obj.XmlCancelamento = dr.toString(XmlCancelamento);
			obj.DataAlteracao = dr.toDateTime(DataAlteracao);
			obj.Status = dr.toInt(Status);
			obj.Filial__Codigo = dr.toInt(Filial__Codigo);
			obj.XmlDocumento = dr.toString(XmlDocumento);
			// The two flag columns are read as bool, matching the Bit type they are written with.
			obj.GeradoEntrada = dr.toBool(GeradoEntrada);
			obj.DadoIntegracao = dr.toString(DadoIntegracao);
			obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// No joined columns are mapped for this record, so a joined read gives the same object as
        /// a plain fill.
        /// </summary>
        public override ManifestoDestinatario fillJoin(SqlDataReader dr)
        {
            ManifestoDestinatario obj = fill(dr);
            return obj;
        }
        /// <summary>
        /// Finds each column's position in the reader's result set and stores it in the field of
        /// the same name. The alias given here should be the one passed to allFields when the query
        /// was built, so that the names looked up are the ones that were selected.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Id = SqlFunction.getIndex(() => Id, dr, alias);
			TipoAmbiente = SqlFunction.getIndex(() => TipoAmbiente, dr, alias);
			Nsu = SqlFunction.getIndex(() => Nsu, dr, alias);
			ChaveAcesso = SqlFunction.getIndex(() => ChaveAcesso, dr, alias);
			Cnpj = SqlFunction.getIndex(() => Cnpj, dr, alias);
			Nome = SqlFunction.getIndex(() => Nome, dr, alias);
			Inscricao = SqlFunction.getIndex(() => Inscricao, dr, alias);
			DataEmissao = SqlFunction.getIndex(() => DataEmissao, dr, alias);
			TipoOperacao = SqlFunction.getIndex(() => TipoOperacao, dr, alias);
			ValorNf = SqlFunction.getIndex(() => ValorNf, dr, alias);
			DigestValue = SqlFunction.getIndex(() => DigestValue, dr, alias);
			DataAutorizacao = SqlFunction.getIndex(() => DataAutorizacao, dr, alias);
			DataCancelamento = SqlFunction.getIndex(() => DataCancelamento, dr, alias);
			Situacao = SqlFunction.getIndex(() => Situacao, dr, alias);
			SituacaoManifesto = SqlFunction.getIndex(() => SituacaoManifesto, dr, alias);
			XmlAutorizacao = SqlFunction.getIndex(() => XmlAutorizacao, dr, alias);
			XmlCancelamento = SqlFunction.getIndex(() => XmlCancelamento, dr, alias);
			DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
			Status = SqlFunction.getIndex(() => Status, dr, alias);
			Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
			XmlDocumento = SqlFunction.getIndex(() => XmlDocumento, dr, alias);
			GeradoEntrada = SqlFunction.getIndex(() => GeradoEntrada, dr, alias);
			DadoIntegracao = SqlFunction.getIndex(() => DadoIntegracao, dr, alias);
			SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Like fillJoin, this only delegates to the plain version, with the alias passed through
        /// unchanged.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
        /// <summary>
        /// Produces the SELECT column list, each column qualified by the optional alias. It covers
        /// all 25 columns including Id, which is the same set that buildIndex looks up and fill
        /// reads.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)}, 
                {SqlField.get(() => Id, alias)}, 
                {SqlField.get(() => TipoAmbiente, alias)}, 
                {SqlField.get(() => Nsu, alias)}, 
                {SqlField.get(() => ChaveAcesso, alias)}, 
                {SqlField.get(() => Cnpj, alias)}, 
                {SqlField.get(() => Nome, alias)}, 
                {SqlField.get(() => Inscricao, alias)}, 
                {SqlField.get(() => DataEmissao, alias)}, 
                {SqlField.get(() => TipoOperacao, alias)}, 
                {SqlField.get(() => ValorNf, alias)}, 
                {SqlField.get(() => DigestValue, alias)}, 
                {SqlField.get(() => DataAutorizacao, alias)}, 
                {SqlField.get(() => DataCancelamento, alias)}, 
                {SqlField.get(() => Situacao, alias)}, 
                {SqlField.get(() => SituacaoManifesto, alias)}, 
                {SqlField.get(() => XmlAutorizacao, alias)}, 
                {SqlField.get(() => XmlCancelamento, alias)}, 
                {SqlField.get(() => DataAlteracao, alias)}, 
                {SqlField.get(() => Status, alias)}, 
                {SqlField.get(() => Filial__Codigo, alias)}, 
                {SqlField.get(() => XmlDocumento, alias)}, 
                {SqlField.get(() => GeradoEntrada, alias)}, 
                {SqlField.get(() => DadoIntegracao, alias)}, 
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

    }

}

/*
 * Maps the Filial entity onto its database table for the data-record layer: it gives the plain and
 * aliased table names, builds the column list for a SELECT, and indexes the columns of a
 * SqlDataReader. When a query joins the city table, buildIndexJoin indexes this record's own
 * columns first and then the city record's columns, both from the same reader. allFields and
 * buildIndexJoin each take an optional alias, which they hand on unchanged to SqlField.get and
 * buildIndex. Two child data records, one for cities and one for photos, are created with each
 * instance and exposed as public fields.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    public partial class FilialCoreDR: DataRecord<Filial>
    {
        /// <summary>
        /// Bare table name with no alias attached, for SQL that refers to the table directly rather
        /// than through TABLE_ALIAS.
        /// </summary>
        public override string TABLE_NAME { get { return "Filial"; } }
		/// <summary>
		/// Reads as a complete SQL table source, "Filial AS FilialCoreDR", so it can go straight
		/// after FROM or JOIN. The alias is the class name, so any column in the same statement
		/// that is qualified against this source has to use FilialCoreDR as its prefix.
		/// </summary>
		public override string TABLE_ALIAS { get { return "Filial AS FilialCoreDR"; } }
		/// <summary>
		/// City data record that buildIndexJoin uses to index the joined city columns. The field
		/// initializer runs for every new FilialCoreDR, so each instance owns its own CidadesCoreDR
		/// and two Filial records never share one.
		/// </summary>
		public CidadesCoreDR CidadesDR = new CidadesCoreDR();
		/// <summary>
		/// Photo data record, created with each instance like the city record. buildIndexJoin here
		/// only calls the city record, so photo columns in a joined reader are not indexed by that
		/// method.
		/// </summary>
		public Filial_FotoCoreDR Filial_FotoDR = new Filial_FotoCoreDR();

		/// <summary>
		/// Override used when the reader comes from a query that also selects the city columns. The
		/// alias argument reaches only this record's own indexing, not the city record's.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
			// This record's columns are indexed first, with the caller's alias passed through. It
			// is the same optional alias that allFields accepts when it builds the column list.
			buildIndex(dr, alias);
			// City columns are indexed from the same reader, with no alias argument. So an alias
			// given for Filial does not reach this call, and the city side always gets whatever
			// buildIndex does when the alias is left out.
			CidadesDR.buildIndex(dr);
		}

		/// <summary>
		/// Builds the comma-separated column list for a SELECT over Filial. The alias is passed
		/// unchanged to every SqlField.get call, so one alias qualifies every column, and a null
		/// alias is handed on as null for SqlField.get to deal with.
		/// </summary>
		public override string allFields(string alias = null)
		{
		    // Each entry is a lambda naming one member of this record, which SqlField.get turns
		    // into column text along with the alias. The verbatim strings between entries add a
		    // comma, a line break and indentation, and the last entry, TokenApiPlacas, has no
		    // comma after it. A new column therefore goes before that line, or the old last line
		    // gets a comma when the column is appended at the end. Columns come out in the order
		    // written, from Codigo to TokenApiPlacas. The text starts with a line break and ends
		    // with whitespace, which SQL ignores. Every call passes int as the type argument,
		    // whatever the member.
		    return @"
                "+SqlField.get<int>(() => Codigo, alias)+@",
                "+SqlField.get<int>(() => Nome, alias)+@",
                "+SqlField.get<int>(() => Sequencia, alias)+@",
                "+SqlField.get<int>(() => Fantasia, alias)+@",
                "+SqlField.get<int>(() => Razao, alias)+@",
                "+SqlField.get<int>(() => CNPJ, alias)+@",
                "+SqlField.get<int>(() => Tipo_IE, alias)+@",
                "+SqlField.get<int>(() => Inscricao_Estadual, alias)+@",
                "+SqlField.get<int>(() => Inscricao_Municipal, alias)+@",
                "+SqlField.get<int>(() => Integracao, alias)+@",
                "+SqlField.get<int>(() => Endereco, alias)+@",
                "+SqlField.get<int>(() => Num, alias)+@",
                "+SqlField.get<int>(() => Comp, alias)+@",
                "+SqlField.get<int>(() => Bairro, alias)+@",
                "+SqlField.get<int>(() => Cidade, alias)+@",
                "+SqlField.get<int>(() => UF, alias)+@",
                "+SqlField.get<int>(() => CEP, alias)+@",
                "+SqlField.get<int>(() => Contato, alias)+@",
                "+SqlField.get<int>(() => Telefone, alias)+@",
                "+SqlField.get<int>(() => Liberacao_Data, alias)+@",
                "+SqlField.get<int>(() => Simples_Perc_Aprov, alias)+@",
                "+SqlField.get<int>(() => Carencia, alias)+@",
                "+SqlField.get<int>(() => Juros, alias)+@",
                "+SqlField.get<int>(() => Multa, alias)+@",
                "+SqlField.get<int>(() => Desconto, alias)+@",
                "+SqlField.get<int>(() => NFe_Cert_Nome, alias)+@",
                "+SqlField.get<int>(() => NFe_Cert_Serie, alias)+@",
                "+SqlField.get<int>(() => NFe_Cert_Validade, alias)+@",
                "+SqlField.get<int>(() => NFe_Serie, alias)+@",
                "+SqlField.get<int>(() => NFe_Modelo, alias)+@",
                "+SqlField.get<int>(() => NFe_Numero, alias)+@",
                "+SqlField.get<int>(() => NFe_Ambiente, alias)+@",
                "+SqlField.get<int>(() => NFCe_Serie, alias)+@",
                "+SqlField.get<int>(() => NFCe_Modelo, alias)+@",
                "+SqlField.get<int>(() => NFCe_Numero, alias)+@",
                "+SqlField.get<int>(() => NFCe_Ambiente, alias)+@",
                "+SqlField.get<int>(() => NFCe_Cod_Seq, alias)+@",
                "+SqlField.get<int>(() => NFCe_Token, alias)+@",
                "+SqlField.get<int>(() => NFCe_Tam_QrCode, alias)+@",
                "+SqlField.get<int>(() => PriorizarCodigo, alias)+@",
                "+SqlField.get<int>(() => NFCe_ModeloImpressao, alias)+@",
                "+SqlField.get<int>(() => Email, alias)+@",
                "+SqlField.get<int>(() => Contador_Nome, alias)+@",
                "+SqlField.get<int>(() => Contador_Email, alias)+@",
                "+SqlField.get<int>(() => Contador_Email2, alias)+@",
                "+SqlField.get<int>(() => Senha_Bridge, alias)+@",
                "+SqlField.get<int>(() => DataAlteracao, alias)+@",
                "+SqlField.get<int>(() => Bot_Ativo, alias)+@",
                "+SqlField.get<int>(() => Bot_Periodo, alias)+@",
                "+SqlField.get<int>(() => Bot_Comportamento, alias)+@",
                "+SqlField.get<int>(() => Email_CC, alias)+@",
                "+SqlField.get<int>(() => Contador_Email3, alias)+@",
                "+SqlField.get<int>(() => Contador_Email4, alias)+@",
                "+SqlField.get<int>(() => Calculo_Custo, alias)+@",
                "+SqlField.get<int>(() => Ativar_TEF, alias)+@",
                "+SqlField.get<int>(() => Caminho_TEF, alias)+@",
                "+SqlField.get<int>(() => Registro_Certificacao, alias)+@",
                "+SqlField.get<int>(() => NFe_SSL, alias)+@",
                "+SqlField.get<int>(() => Nome_Contador, alias)+@",
                "+SqlField.get<int>(() => CPF_Contador, alias)+@",
                "+SqlField.get<int>(() => CNPJ_Contador, alias)+@",
                "+SqlField.get<int>(() => CRC_Contador, alias)+@",
                "+SqlField.get<int>(() => CEP_Contador, alias)+@",
                "+SqlField.get<int>(() => Endereco_Contador, alias)+@",
                "+SqlField.get<int>(() => Numero_Contador, alias)+@",
                "+SqlField.get<int>(() => Complemento_Contador, alias)+@",
                "+SqlField.get<int>(() => Bairro_Contador, alias)+@",
                "+SqlField.get<int>(() => Telefone_Contador, alias)+@",
                "+SqlField.get<int>(() => Email_Contador, alias)+@",
                "+SqlField.get<int>(() => Cidade_Contador, alias)+@",
                "+SqlField.get<int>(() => UF_Contador, alias)+@",
                "+SqlField.get<int>(() => Fuso_Horario, alias)+@",
                "+SqlField.get<int>(() => NFeTSL12, alias)+@",
                "+SqlField.get<int>(() => Ind_Perfil, alias)+@",
                "+SqlField.get<int>(() => Ind_Atividade, alias)+@",
                "+SqlField.get<int>(() => CodIncidenciaTrib, alias)+@",
                "+SqlField.get<int>(() => NaturezaPessoaJuridica, alias)+@",
                "+SqlField.get<int>(() => TipoContribuicaoApurada, alias)+@",
                "+SqlField.get<int>(() => MDFe_Serie, alias)+@",
                "+SqlField.get<int>(() => MDFe_Modelo, alias)+@",
                "+SqlField.get<int>(() => MDFe_Numero, alias)+@",
                "+SqlField.get<int>(() => MDFe_Ambiente, alias)+@",
                "+SqlField.get<int>(() => TipoEmitente, alias)+@",
                "+SqlField.get<int>(() => TipoTransportador, alias)+@",
                "+SqlField.get<int>(() => ModeloTEF, alias)+@",
                "+SqlField.get<int>(() => XmlBackupUrl, alias)+@",
                "+SqlField.get<int>(() => XmlPathBackup, alias)+@",
                "+SqlField.get<int>(() => ForcarEnvioLink, alias)+@",
                "+SqlField.get<int>(() => CFeModeloEquipamento, alias)+@",
                "+SqlField.get<int>(() => CFeNumeroSessaoSat, alias)+@",
                "+SqlField.get<int>(() => CFeCodigoAtivacao, alias)+@",
                "+SqlField.get<int>(() => CFeNumero, alias)+@",
                "+SqlField.get<int>(() => CFeSerie, alias)+@",
                "+SqlField.get<int>(() => CFeCodigoVinculacaoSat, alias)+@",
                "+SqlField.get<int>(() => CFeTamQrCode, alias)+@",
                "+SqlField.get<int>(() => CFeModeloImpressao, alias)+@",
                "+SqlField.get<int>(() => ResponsavelTipo, alias)+@",
                "+SqlField.get<int>(() => ResponsavelCnpj, alias)+@",
                "+SqlField.get<int>(() => ResponsavelNome, alias)+@",
                "+SqlField.get<int>(() => ResponsavelEmail, alias)+@",
                "+SqlField.get<int>(() => ResponsavelFone, alias)+@",
                "+SqlField.get<int>(() => ResponsavelIdCsrt, alias)+@",
                "+SqlField.get<int>(() => ResponsavelCsrt, alias)+@",
                "+SqlField.get<int>(() => TimeoutEnvioNota, alias)+@",
                "+SqlField.get<int>(() => ModoEnvioNfe, alias)+@",
                "+SqlField.get<int>(() => ModoEnvioMdfe, alias)+@",
                "+SqlField.get<int>(() => Ultimo_Codigo_OS, alias)+@",
                "+SqlField.get<int>(() => CfeVersaoLayout, alias)+@",
                "+SqlField.get<int>(() => CnpjSoftwareHouse, alias)+@",
                "+SqlField.get<int>(() => RegimeTributario, alias)+@",
                "+SqlField.get<int>(() => NfeUltimoNsu, alias)+@",
                "+SqlField.get<int>(() => TokenConsultaClienteApi, alias)+@",
                "+SqlField.get<int>(() => LayoutImpressaoNfce__Ide, alias)+@",
                "+SqlField.get<int>(() => LayoutImpressaoCfe__Ide, alias)+@",
                "+SqlField.get<int>(() => TokenApiStock, alias)+@",
                "+SqlField.get<int>(() => SincronizarMoedaCotacao, alias)+@",
                "+SqlField.get<int>(() => CompanyTokenMercos, alias)+@",
                "+SqlField.get<int>(() => LayoutImpressaoRecebivel__Ide, alias)+@",
                "+SqlField.get<int>(() => ValorMinimoDescontoVenda, alias)+@",
                "+SqlField.get<int>(() => BotZiparArquivos, alias)+@",
                "+SqlField.get<int>(() => BotVerificaPendencias, alias)+@",
                "+SqlField.get<int>(() => IdLocalScanntech, alias)+@",
                "+SqlField.get<int>(() => OperacaoMercos__Codigo, alias)+@",
                "+SqlField.get<int>(() => NfseUsuario, alias)+@",
                "+SqlField.get<int>(() => NfseSenha, alias)+@",
                "+SqlField.get<int>(() => NfseIdCertificado, alias)+@",
                "+SqlField.get<int>(() => NfseRpsSerie, alias)+@",
                "+SqlField.get<int>(() => NfseRpsNumero, alias)+@",
                "+SqlField.get<int>(() => NfseRpsLote, alias)+@",
                "+SqlField.get<int>(() => NfseTipoIntegracao, alias)+@",
                "+SqlField.get<int>(() => NfseTokenTerceiro, alias)+@",
                "+SqlField.get<int>(() => Telefone2, alias)+@",
                "+SqlField.get<int>(() => EmailComercial, alias)+@",
                "+SqlField.get<int>(() => Site, alias)+@",
                "+SqlField.get<int>(() => AutorizadoDefaultDownloadXmlNfe, alias)+@",
                "+SqlField.get<int>(() => Inicializar, alias)+@",
                "+SqlField.get<int>(() => TipoDataRelatorio, alias)+@",
                "+SqlField.get<int>(() => AvisoDiasValidadeCertificado, alias)+@",
                "+SqlField.get<int>(() => RegimeEspecial, alias)+@",
                "+SqlField.get<int>(() => Cnae, alias)+@",
                "+SqlField.get<int>(() => Faixa, alias)+@",
                "+SqlField.get<int>(() => AtivaContingenciaFSDA, alias)+@",
                "+SqlField.get<int>(() => SaveWeb, alias)+@",
                "+SqlField.get<int>(() => Status, alias)+@",
                "+SqlField.get<int>(() => LogAvancado, alias)+@",
                "+SqlField.get<int>(() => EixoHorizontalGrade, alias)+@",
                "+SqlField.get<int>(() => Inativo, alias)+@",
                "+SqlField.get<int>(() => SenhaTef, alias)+@",
                "+SqlField.get<int>(() => CresceVendasEmail, alias)+@",
                "+SqlField.get<int>(() => CresceVendasToken, alias)+@",
                "+SqlField.get<int>(() => ShipayAccessKey, alias)+@",
                "+SqlField.get<int>(() => ShipaySecretKey, alias)+@",
                "+SqlField.get<int>(() => DiaUtilSabado, alias)+@",
                "+SqlField.get<int>(() => DiaUtilDomingo, alias)+@",
                "+SqlField.get<int>(() => RegEspTrib, alias)+@",
                "+SqlField.get<int>(() => NfseAmbiente, alias)+@",
                "+SqlField.get<int>(() => NfseSerie, alias)+@",
                "+SqlField.get<int>(() => NfseNumero, alias)+@",
                "+SqlField.get<int>(() => NfseDps, alias)+@",
                "+SqlField.get<int>(() => RegApTribSN, alias)+@",
                "+SqlField.get<int>(() => TokenApiPlacas, alias)+@"
                "; 
        }
    }
}

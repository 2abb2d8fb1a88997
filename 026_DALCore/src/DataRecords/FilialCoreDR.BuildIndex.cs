/*
 * Fills in one integer per property of a Filial data record by asking SqlFunction.getIndex about
 * each property, given an SqlDataReader and an optional alias. The buildIndex override is the only
 * member in this part of the partial class; the properties it writes are declared in its other
 * parts or in the DataRecord<Filial> base. Each of the 161 statements passes a lambda naming one
 * property, plus the same reader and alias, to getIndex. It then stores the int result back into
 * that same property, so afterwards each property holds what getIndex returned. No statement uses
 * another's result, so reordering the lines leaves the outcome the same.
 */
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;

namespace DALCore.DataRecords
{
    public partial class FilialCoreDR : DataRecord<Filial>
    {
        /// <summary>
        /// Overrides the base record's buildIndex so this type supplies its own list of properties.
        /// The alias parameter defaults to null, so a caller that omits it sends null to every
        /// getIndex call. Whatever alias value arrives is forwarded unchanged to all 161 calls, so
        /// a single call cannot mix two alias values. Calling the method again with another reader
        /// or alias overwrites every property listed below.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Every line follows one pattern. The lambda names the property being resolved, the
            // type argument int fixes the result type, and the result is assigned back to the
            // property the lambda names. The lambda and the assignment target must be the same
            // property. If they differ, one property receives the result meant for another, and
            // the property the lambda names is never written.
            Codigo = SqlFunction.getIndex<int>(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex<int>(() => Nome, dr, alias);
            Sequencia = SqlFunction.getIndex<int>(() => Sequencia, dr, alias);
            Fantasia = SqlFunction.getIndex<int>(() => Fantasia, dr, alias);
            Razao = SqlFunction.getIndex<int>(() => Razao, dr, alias);
            CNPJ = SqlFunction.getIndex<int>(() => CNPJ, dr, alias);
            // A property that has no line in this method is never written here and keeps whatever
            // value it held before the call. Supporting a new property therefore needs one more
            // line in exactly this form.
            Tipo_IE = SqlFunction.getIndex<int>(() => Tipo_IE, dr, alias);
            Inscricao_Estadual = SqlFunction.getIndex<int>(() => Inscricao_Estadual, dr, alias);
            Inscricao_Municipal = SqlFunction.getIndex<int>(() => Inscricao_Municipal, dr, alias);
            Integracao = SqlFunction.getIndex<int>(() => Integracao, dr, alias);
            Endereco = SqlFunction.getIndex<int>(() => Endereco, dr, alias);
            Num = SqlFunction.getIndex<int>(() => Num, dr, alias);
            Comp = SqlFunction.getIndex<int>(() => Comp, dr, alias);
            Bairro = SqlFunction.getIndex<int>(() => Bairro, dr, alias);
            Cidade = SqlFunction.getIndex<int>(() => Cidade, dr, alias);
            UF = SqlFunction.getIndex<int>(() => UF, dr, alias);
            CEP = SqlFunction.getIndex<int>(() => CEP, dr, alias);
            Contato = SqlFunction.getIndex<int>(() => Contato, dr, alias);
            Telefone = SqlFunction.getIndex<int>(() => Telefone, dr, alias);
            // Because the result is typed int, every property assigned here must accept an int.
            // That holds even where a name such as Liberacao_Data, Simples_Perc_Aprov or Juros
            // might suggest another type. The stored value is what getIndex returns; this method
            // reads no field values from a row.
            Liberacao_Data = SqlFunction.getIndex<int>(() => Liberacao_Data, dr, alias);
            Simples_Perc_Aprov = SqlFunction.getIndex<int>(() => Simples_Perc_Aprov, dr, alias);
            Carencia = SqlFunction.getIndex<int>(() => Carencia, dr, alias);
            Juros = SqlFunction.getIndex<int>(() => Juros, dr, alias);
            Multa = SqlFunction.getIndex<int>(() => Multa, dr, alias);
            Desconto = SqlFunction.getIndex<int>(() => Desconto, dr, alias);
            NFe_Cert_Nome = SqlFunction.getIndex<int>(() => NFe_Cert_Nome, dr, alias);
            NFe_Cert_Serie = SqlFunction.getIndex<int>(() => NFe_Cert_Serie, dr, alias);
            NFe_Cert_Validade = SqlFunction.getIndex<int>(() => NFe_Cert_Validade, dr, alias);
            NFe_Serie = SqlFunction.getIndex<int>(() => NFe_Serie, dr, alias);
            NFe_Modelo = SqlFunction.getIndex<int>(() => NFe_Modelo, dr, alias);
            NFe_Numero = SqlFunction.getIndex<int>(() => NFe_Numero, dr, alias);
            NFe_Ambiente = SqlFunction.getIndex<int>(() => NFe_Ambiente, dr, alias);
            NFCe_Serie = SqlFunction.getIndex<int>(() => NFCe_Serie, dr, alias);
            NFCe_Modelo = SqlFunction.getIndex<int>(() => NFCe_Modelo, dr, alias);
            NFCe_Numero = SqlFunction.getIndex<int>(() => NFCe_Numero, dr, alias);
            NFCe_Ambiente = SqlFunction.getIndex<int>(() => NFCe_Ambiente, dr, alias);
            NFCe_Cod_Seq = SqlFunction.getIndex<int>(() => NFCe_Cod_Seq, dr, alias);
            NFCe_Token = SqlFunction.getIndex<int>(() => NFCe_Token, dr, alias);
            NFCe_Tam_QrCode = SqlFunction.getIndex<int>(() => NFCe_Tam_QrCode, dr, alias);
            PriorizarCodigo = SqlFunction.getIndex<int>(() => PriorizarCodigo, dr, alias);
            NFCe_ModeloImpressao = SqlFunction.getIndex<int>(() => NFCe_ModeloImpressao, dr, alias);
            Email = SqlFunction.getIndex<int>(() => Email, dr, alias);
            // If one property were listed twice, the later assignment would win. Names that look
            // alike here are separate properties with separate lines, such as Contador_Nome and
            // Nome_Contador, or Contador_Email and Email_Contador.
            Contador_Nome = SqlFunction.getIndex<int>(() => Contador_Nome, dr, alias);
            Contador_Email = SqlFunction.getIndex<int>(() => Contador_Email, dr, alias);
            Contador_Email2 = SqlFunction.getIndex<int>(() => Contador_Email2, dr, alias);
            Senha_Bridge = SqlFunction.getIndex<int>(() => Senha_Bridge, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
            Bot_Ativo = SqlFunction.getIndex<int>(() => Bot_Ativo, dr, alias);
            Bot_Periodo = SqlFunction.getIndex<int>(() => Bot_Periodo, dr, alias);
            Bot_Comportamento = SqlFunction.getIndex<int>(() => Bot_Comportamento, dr, alias);
            Email_CC = SqlFunction.getIndex<int>(() => Email_CC, dr, alias);
            Contador_Email3 = SqlFunction.getIndex<int>(() => Contador_Email3, dr, alias);
            Contador_Email4 = SqlFunction.getIndex<int>(() => Contador_Email4, dr, alias);
            Calculo_Custo = SqlFunction.getIndex<int>(() => Calculo_Custo, dr, alias);
            Ativar_TEF = SqlFunction.getIndex<int>(() => Ativar_TEF, dr, alias);
            Caminho_TEF = SqlFunction.getIndex<int>(() => Caminho_TEF, dr, alias);
            Registro_Certificacao = SqlFunction.getIndex<int>(() => Registro_Certificacao, dr, alias);
            NFe_SSL = SqlFunction.getIndex<int>(() => NFe_SSL, dr, alias);
            // Nome_Contador is a different property from Contador_Nome above. Merging the two
            // lines or renaming one would leave one of them unset by this method.
            Nome_Contador = SqlFunction.getIndex<int>(() => Nome_Contador, dr, alias);
            CPF_Contador = SqlFunction.getIndex<int>(() => CPF_Contador, dr, alias);
            CNPJ_Contador = SqlFunction.getIndex<int>(() => CNPJ_Contador, dr, alias);
            CRC_Contador = SqlFunction.getIndex<int>(() => CRC_Contador, dr, alias);
            CEP_Contador = SqlFunction.getIndex<int>(() => CEP_Contador, dr, alias);
            Endereco_Contador = SqlFunction.getIndex<int>(() => Endereco_Contador, dr, alias);
            Numero_Contador = SqlFunction.getIndex<int>(() => Numero_Contador, dr, alias);
            Complemento_Contador = SqlFunction.getIndex<int>(() => Complemento_Contador, dr, alias);
            Bairro_Contador = SqlFunction.getIndex<int>(() => Bairro_Contador, dr, alias);
            Telefone_Contador = SqlFunction.getIndex<int>(() => Telefone_Contador, dr, alias);
            Email_Contador = SqlFunction.getIndex<int>(() => Email_Contador, dr, alias);
            Cidade_Contador = SqlFunction.getIndex<int>(() => Cidade_Contador, dr, alias);
            UF_Contador = SqlFunction.getIndex<int>(() => UF_Contador, dr, alias);
            Fuso_Horario = SqlFunction.getIndex<int>(() => Fuso_Horario, dr, alias);
            NFeTSL12 = SqlFunction.getIndex<int>(() => NFeTSL12, dr, alias);
            Ind_Perfil = SqlFunction.getIndex<int>(() => Ind_Perfil, dr, alias);
            Ind_Atividade = SqlFunction.getIndex<int>(() => Ind_Atividade, dr, alias);
            CodIncidenciaTrib = SqlFunction.getIndex<int>(() => CodIncidenciaTrib, dr, alias);
            NaturezaPessoaJuridica = SqlFunction.getIndex<int>(() => NaturezaPessoaJuridica, dr, alias);
            TipoContribuicaoApurada = SqlFunction.getIndex<int>(() => TipoContribuicaoApurada, dr, alias);
            MDFe_Serie = SqlFunction.getIndex<int>(() => MDFe_Serie, dr, alias);
            MDFe_Modelo = SqlFunction.getIndex<int>(() => MDFe_Modelo, dr, alias);
            MDFe_Numero = SqlFunction.getIndex<int>(() => MDFe_Numero, dr, alias);
            MDFe_Ambiente = SqlFunction.getIndex<int>(() => MDFe_Ambiente, dr, alias);
            TipoEmitente = SqlFunction.getIndex<int>(() => TipoEmitente, dr, alias);
            TipoTransportador = SqlFunction.getIndex<int>(() => TipoTransportador, dr, alias);
            ModeloTEF = SqlFunction.getIndex<int>(() => ModeloTEF, dr, alias);
            // There is no try/catch around these calls. If any getIndex call throws, the
            // properties on earlier lines are already overwritten, while those on this line and
            // below keep their old values. A caller that catches the exception is left holding a
            // mix of new and old values.
            XmlBackupUrl = SqlFunction.getIndex<int>(() => XmlBackupUrl, dr, alias);
            XmlPathBackup = SqlFunction.getIndex<int>(() => XmlPathBackup, dr, alias);
            ForcarEnvioLink = SqlFunction.getIndex<int>(() => ForcarEnvioLink, dr, alias);
            CFeModeloEquipamento = SqlFunction.getIndex<int>(() => CFeModeloEquipamento, dr, alias);
            CFeNumeroSessaoSat = SqlFunction.getIndex<int>(() => CFeNumeroSessaoSat, dr, alias);
            CFeCodigoAtivacao = SqlFunction.getIndex<int>(() => CFeCodigoAtivacao, dr, alias);
            CFeNumero = SqlFunction.getIndex<int>(() => CFeNumero, dr, alias);
            CFeSerie = SqlFunction.getIndex<int>(() => CFeSerie, dr, alias);
            CFeCodigoVinculacaoSat = SqlFunction.getIndex<int>(() => CFeCodigoVinculacaoSat, dr, alias);
            CFeTamQrCode = SqlFunction.getIndex<int>(() => CFeTamQrCode, dr, alias);
            CFeModeloImpressao = SqlFunction.getIndex<int>(() => CFeModeloImpressao, dr, alias);
            ResponsavelTipo = SqlFunction.getIndex<int>(() => ResponsavelTipo, dr, alias);
            ResponsavelCnpj = SqlFunction.getIndex<int>(() => ResponsavelCnpj, dr, alias);
            ResponsavelNome = SqlFunction.getIndex<int>(() => ResponsavelNome, dr, alias);
            ResponsavelEmail = SqlFunction.getIndex<int>(() => ResponsavelEmail, dr, alias);
            ResponsavelFone = SqlFunction.getIndex<int>(() => ResponsavelFone, dr, alias);
            ResponsavelIdCsrt = SqlFunction.getIndex<int>(() => ResponsavelIdCsrt, dr, alias);
            ResponsavelCsrt = SqlFunction.getIndex<int>(() => ResponsavelCsrt, dr, alias);
            // Names such as TimeoutEnvioNota do not change how a property is handled. It receives
            // the same kind of int result from getIndex as every other line.
            TimeoutEnvioNota = SqlFunction.getIndex<int>(() => TimeoutEnvioNota, dr, alias);
            ModoEnvioNfe = SqlFunction.getIndex<int>(() => ModoEnvioNfe, dr, alias);
            ModoEnvioMdfe = SqlFunction.getIndex<int>(() => ModoEnvioMdfe, dr, alias);
            Ultimo_Codigo_OS = SqlFunction.getIndex<int>(() => Ultimo_Codigo_OS, dr, alias);
            CfeVersaoLayout = SqlFunction.getIndex<int>(() => CfeVersaoLayout, dr, alias);
            CnpjSoftwareHouse = SqlFunction.getIndex<int>(() => CnpjSoftwareHouse, dr, alias);
            RegimeTributario = SqlFunction.getIndex<int>(() => RegimeTributario, dr, alias);
            NfeUltimoNsu = SqlFunction.getIndex<int>(() => NfeUltimoNsu, dr, alias);
            TokenConsultaClienteApi = SqlFunction.getIndex<int>(() => TokenConsultaClienteApi, dr, alias);
            // A name containing a double underscore, such as LayoutImpressaoNfce__Ide, goes
            // through the lambda exactly like any other property. This method gives it no special
            // handling.
            LayoutImpressaoNfce__Ide = SqlFunction.getIndex<int>(() => LayoutImpressaoNfce__Ide, dr, alias);
            LayoutImpressaoCfe__Ide = SqlFunction.getIndex<int>(() => LayoutImpressaoCfe__Ide, dr, alias);
            TokenApiStock = SqlFunction.getIndex<int>(() => TokenApiStock, dr, alias);
            SincronizarMoedaCotacao = SqlFunction.getIndex<int>(() => SincronizarMoedaCotacao, dr, alias);
            CompanyTokenMercos = SqlFunction.getIndex<int>(() => CompanyTokenMercos, dr, alias);
            LayoutImpressaoRecebivel__Ide = SqlFunction.getIndex<int>(() => LayoutImpressaoRecebivel__Ide, dr, alias);
            ValorMinimoDescontoVenda = SqlFunction.getIndex<int>(() => ValorMinimoDescontoVenda, dr, alias);
            BotZiparArquivos = SqlFunction.getIndex<int>(() => BotZiparArquivos, dr, alias);
            BotVerificaPendencias = SqlFunction.getIndex<int>(() => BotVerificaPendencias, dr, alias);
            IdLocalScanntech = SqlFunction.getIndex<int>(() => IdLocalScanntech, dr, alias);
            OperacaoMercos__Codigo = SqlFunction.getIndex<int>(() => OperacaoMercos__Codigo, dr, alias);
            NfseUsuario = SqlFunction.getIndex<int>(() => NfseUsuario, dr, alias);
            // Nothing in this method calls Read on dr or looks at any row. It only hands the
            // reader on to getIndex, so moving the reader and reading values is left to other
            // code.
            NfseSenha = SqlFunction.getIndex<int>(() => NfseSenha, dr, alias);
            NfseIdCertificado = SqlFunction.getIndex<int>(() => NfseIdCertificado, dr, alias);
            NfseRpsSerie = SqlFunction.getIndex<int>(() => NfseRpsSerie, dr, alias);
            NfseRpsNumero = SqlFunction.getIndex<int>(() => NfseRpsNumero, dr, alias);
            NfseRpsLote = SqlFunction.getIndex<int>(() => NfseRpsLote, dr, alias);
            NfseTipoIntegracao = SqlFunction.getIndex<int>(() => NfseTipoIntegracao, dr, alias);
            NfseTokenTerceiro = SqlFunction.getIndex<int>(() => NfseTokenTerceiro, dr, alias);
            Telefone2 = SqlFunction.getIndex<int>(() => Telefone2, dr, alias);
            EmailComercial = SqlFunction.getIndex<int>(() => EmailComercial, dr, alias);
            Site = SqlFunction.getIndex<int>(() => Site, dr, alias);
            AutorizadoDefaultDownloadXmlNfe = SqlFunction.getIndex<int>(() => AutorizadoDefaultDownloadXmlNfe, dr, alias);
            Inicializar = SqlFunction.getIndex<int>(() => Inicializar, dr, alias);
            TipoDataRelatorio = SqlFunction.getIndex<int>(() => TipoDataRelatorio, dr, alias);
            AvisoDiasValidadeCertificado = SqlFunction.getIndex<int>(() => AvisoDiasValidadeCertificado, dr, alias);
            RegimeEspecial = SqlFunction.getIndex<int>(() => RegimeEspecial, dr, alias);
            Cnae = SqlFunction.getIndex<int>(() => Cnae, dr, alias);
            Faixa = SqlFunction.getIndex<int>(() => Faixa, dr, alias);
            AtivaContingenciaFSDA = SqlFunction.getIndex<int>(() => AtivaContingenciaFSDA, dr, alias);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);
            // Status and Inativo are resolved like the rest. This method never inspects any
            // property's value, so none of them can cause another line to be skipped.
            Status = SqlFunction.getIndex<int>(() => Status, dr, alias);
            LogAvancado = SqlFunction.getIndex<int>(() => LogAvancado, dr, alias);
            EixoHorizontalGrade = SqlFunction.getIndex<int>(() => EixoHorizontalGrade, dr, alias);
            Inativo = SqlFunction.getIndex<int>(() => Inativo, dr, alias);
            SenhaTef = SqlFunction.getIndex<int>(() => SenhaTef, dr, alias);
            CresceVendasEmail = SqlFunction.getIndex<int>(() => CresceVendasEmail, dr, alias);
            CresceVendasToken = SqlFunction.getIndex<int>(() => CresceVendasToken, dr, alias);
            ShipayAccessKey = SqlFunction.getIndex<int>(() => ShipayAccessKey, dr, alias);
            ShipaySecretKey = SqlFunction.getIndex<int>(() => ShipaySecretKey, dr, alias);
            // DiaUtilSabado and DiaUtilDomingo are two separate properties, each resolved on its
            // own line with the same reader and alias as all the others.
            DiaUtilSabado = SqlFunction.getIndex<int>(() => DiaUtilSabado, dr, alias);
            DiaUtilDomingo = SqlFunction.getIndex<int>(() => DiaUtilDomingo, dr, alias);
            RegEspTrib = SqlFunction.getIndex<int>(() => RegEspTrib, dr, alias);
            NfseAmbiente = SqlFunction.getIndex<int>(() => NfseAmbiente, dr, alias);
            NfseSerie = SqlFunction.getIndex<int>(() => NfseSerie, dr, alias);
            NfseNumero = SqlFunction.getIndex<int>(() => NfseNumero, dr, alias);
            NfseDps = SqlFunction.getIndex<int>(() => NfseDps, dr, alias);
            RegApTribSN = SqlFunction.getIndex<int>(() => RegApTribSN, dr, alias);
            // Last assignment in the method, which returns nothing. A caller can learn the results
            // only by reading the properties after the call returns.
            TokenApiPlacas = SqlFunction.getIndex<int>(() => TokenApiPlacas, dr, alias);
        }
    }
}

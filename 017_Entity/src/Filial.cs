/*
 * Holds one branch's configuration: identity and address, tax regime, per-document series, numbers
 * and environments, certificate, payment terminal, integration credentials and print layouts. The
 * constructor gives most properties empty strings, zeros or enum defaults, and many helpers call
 * string methods on them without null checks, so instances filled any other way must keep those
 * strings non-null. Helpers derive formatted tax ids and addresses, the environment for a document
 * model, the contingency type for UF, and startup options kept as one semicolon-joined string. Two
 * password properties encrypt on set and decrypt on get through Crypto; a few members read session
 * state through Login.get instead of the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Enumerators;
using static Util.Enumerators.Registro;
using Util.Exceptions;
using Util.Extensions;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Entity.Enumerators.ConfiguracaoEnumerators.FilialEnumerators;
using static Entity.Enumerators.DfeEnumerators;

namespace Entity
{
    /// <summary>
    /// With both attributes, formatter-based serialization writes every field, while a
    /// data-contract serializer writes only the members marked DataMember, which here are just
    /// Codigo and Nome.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Filial
    {
        #region CONSTANTES

        #region MELLETIA

        /// <summary>
        /// These are const, so their values are copied into every assembly that reads them at
        /// compile time; changing one needs those assemblies rebuilt before the new value takes
        /// effect.
        /// </summary>
        public const string RT_MELLETIA_APLICACAO = "MIBEVIO";
        public const string RT_MELLETIA_NOME = "EXEMPLO SISTEMAS LTDA";
        public const string RT_MELLETIA_CNPJ = "00000000000000";
        public const string RT_MELLETIA_EMAIL = "suporte@exemplo.example";
        public const string RT_MELLETIA_FONE = "0000000000";

        #endregion

        #region GERAIS

        /// <summary>
        /// Has a backslash on both ends, so it can be joined between a base folder and a file name
        /// with plain concatenation.
        /// </summary>
        public const string XmlBackupDirectory = "\\XmlBackup\\";

        #endregion

        #endregion

        #region PROPRIEDADES

        #region FILIAL

        /// <summary>
        /// isValid treats zero here as no branch, and getCodigo_SistemaNF, getFormatNome and
        /// getCodigoNome all start from this value.
        /// </summary>
        [DataMember]
        public int Codigo { get; set; }
        [DataMember]
        public string Nome { get; set; }
        public int Sequencia { get; set; }
        public string Fantasia { get; set; }
        public string Razao { get; set; }
        public string CNPJ { get; set; }
        /// <summary>
        /// Compared with the description text of TipoIe values in getFormatInscricaoEstadual, so it
        /// must hold exactly that text for the exempt and non-contributor cases to be recognized.
        /// </summary>
        public string Tipo_IE { get; set; }
        public string Inscricao_Estadual { get; set; }
        public string Inscricao_Municipal { get; set; }
        public int Integracao { get; set; }
        public string Endereco { get; set; }
        public string Num { get; set; }
        public string Comp { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }
        public string CEP { get; set; }
        public string Contato { get; set; }
        public string Telefone { get; set; }
        public bool Liberacao_Data { get; set; }
        public decimal Simples_Perc_Aprov { get; set; }
        public short Carencia { get; set; }
        public decimal Juros { get; set; }
        public decimal Multa { get; set; }
        public decimal Desconto { get; set; }
        public string NFe_Cert_Nome { get; set; }
        /// <summary>
        /// getCertificado looks for the certificate whose SerialNumber equals this string exactly,
        /// and an empty value makes it skip the store; isCertificadoNaValidadeComAviso also
        /// requires it to be non-empty.
        /// </summary>
        public string NFe_Cert_Serie { get; set; }
        /// <summary>
        /// Read by diferencaValidadeCertificadoAvisoDias, where only the date part counts; the
        /// constructor's far-past default makes the remaining days strongly negative until a real
        /// validity is stored.
        /// </summary>
        public DateTime NFe_Cert_Validade { get; set; }
        public int NFe_Serie { get; set; }
        public int NFe_Modelo { get; set; }
        public int NFe_Numero { get; set; }
        /// <summary>
        /// Returned by getNFe_Ambiente for the NFe model and checked against AMBIENTE values in
        /// isResponsavelTecnico.
        /// </summary>
        public int NFe_Ambiente { get; set; }
        public int NFCe_Serie { get; set; }
        public int NFCe_Modelo { get; set; }
        public int NFCe_Numero { get; set; }
        public int NFCe_Ambiente { get; set; }
        public int NFCe_Cod_Seq { get; set; }
        public string NFCe_Token { get; set; }
        public int NFCe_Tam_QrCode { get; set; }
        /// <summary>
        /// Compared case-sensitively to fixed strings by the isPriorizarCodigo helpers; an empty
        /// value selects the principal code.
        /// </summary>
        public string PriorizarCodigo { get; set; }
        public int EixoHorizontalGrade { get; set; }
        public int NFCe_ModeloImpressao { get; set; }
        public string Email { get; set; }
        public string Contador_Nome { get; set; }
        public string Contador_Email { get; set; }
        public string Contador_Email2 { get; set; }
        public Cidades Cidades { get; set; }
        /// <summary>
        /// Raw image bytes; getLogo decodes them and setLogo replaces them, and an empty array
        /// means no logo is stored.
        /// </summary>
        public byte[] Logo { get; set; }
        /// <summary>
        /// Holds the encrypted form; read and write the plain password through CryptoSenhaBridge so
        /// both stay consistent.
        /// </summary>
        public string Senha_Bridge { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool Bot_Ativo { get; set; }
        public int Bot_Periodo { get; set; }
        public int Bot_Comportamento { get; set; }
        public string Email_CC { get; set; }
        public string Contador_Email3 { get; set; }
        public string Contador_Email4 { get; set; }
        public int Calculo_Custo { get; set; }
        public bool Ativar_TEF { get; set; }
        public string Caminho_TEF { get; set; }
        public string Registro_Certificacao { get; set; }
        public bool NFe_SSL { get; set; }
        public int Ultimo_Codigo_OS { get; set; }
        public int Ind_Atividade { get; set; }
        public int Ind_Perfil { get; set; }
        public string Nome_Contador { get; set; }
        public string CPF_Contador { get; set; }
        public string CNPJ_Contador { get; set; }
        public string CRC_Contador { get; set; }
        public string CEP_Contador { get; set; }
        public string Endereco_Contador { get; set; }
        public string Numero_Contador { get; set; }
        public string Complemento_Contador { get; set; }
        public string Bairro_Contador { get; set; }
        public string Telefone_Contador { get; set; }
        public string Email_Contador { get; set; }
        public string Cidade_Contador { get; set; }
        public string UF_Contador { get; set; }
        public int Fuso_Horario { get; set; }
        public bool NFeTSL12 { get; set; }
        public int CodIncidenciaTrib { get; set; }
        public int NaturezaPessoaJuridica { get; set; }
        public int TipoContribuicaoApurada { get; set; }
        public int MDFe_Serie { get; set; }
        public int MDFe_Modelo { get; set; }
        public int MDFe_Numero { get; set; }
        public int MDFe_Ambiente { get; set; }
        public int TipoEmitente { get; set; }
        public int TipoTransportador { get; set; }
        /// <summary>
        /// Compared against ModeloTef values by the TEF helpers, most of which ignore it unless
        /// Ativar_TEF is also true.
        /// </summary>
        public int ModeloTEF { get; set; }
        public string XmlPathBackup { get; set; }
        public string XmlBackupUrl { get; set; }
        public bool ForcarEnvioLink { get; set; }
        public int CFeModeloEquipamento { get; set; }
        public int CFeNumeroSessaoSat { get; set; }
        public string CFeCodigoAtivacao { get; set; }
        public int CFeNumero { get; set; }
        public int CFeSerie { get; set; }
        public string CFeCodigoVinculacaoSat { get; set; }
        public int CFeTamQrCode { get; set; }
        public int CFeModeloImpressao { get; set; }
        public int ResponsavelTipo { get; set; }
        public string ResponsavelCnpj { get; set; }
        public string ResponsavelNome { get; set; }
        public string ResponsavelEmail { get; set; }
        public string ResponsavelFone { get; set; }
        public int ResponsavelIdCsrt { get; set; }
        public string ResponsavelCsrt { get; set; }
        public int TimeoutEnvioNota { get; set; }
        public int ModoEnvioNfe { get; set; }
        public int ModoEnvioMdfe { get; set; }
        public string CfeVersaoLayout { get; set; }
        public string CnpjSoftwareHouse { get; set; }
        public int RegimeTributario { get; set; }
        public int NfeUltimoNsu { get; set; }
        public string TokenConsultaClienteApi { get; set; }
        public string TokenApiStock { get; set; }
        public bool SincronizarMoedaCotacao { get; set; }
        public Guid CompanyTokenMercos { get; set; }
        public LayoutImpressao LayoutImpressaoNfce { get; set; }
        /// <summary>
        /// Forwards to the Ide of the layout object, so reading or writing it throws
        /// NullReferenceException if LayoutImpressaoNfce has been set to null; the constructor
        /// creates all three layout objects, which keeps these pass-through properties usable.
        /// </summary>
        public Guid LayoutImpressaoNfce__Ide { get => LayoutImpressaoNfce.Ide; set { LayoutImpressaoNfce.Ide = value; } }
        public LayoutImpressao LayoutImpressaoCfe { get; set; }
        public Guid LayoutImpressaoCfe__Ide { get => LayoutImpressaoCfe.Ide; set { LayoutImpressaoCfe.Ide = value; } }
        public LayoutImpressao LayoutImpressaoRecebivel { get; set; }
        public Guid LayoutImpressaoRecebivel__Ide { get => LayoutImpressaoRecebivel.Ide; set { LayoutImpressaoRecebivel.Ide = value; } }
        public int IdLocalScanntech { get; set; }
        public bool BotZiparArquivos { get; set; }
        public int BotVerificaPendencias { get; set; }
        public decimal ValorMinimoDescontoVenda { get; set; }
        public int OperacaoMercos__Codigo { get; set; }
        public string NfseUsuario { get; set; }
        /// <summary>
        /// Encrypted value; CryptoSenhaNfse is the plain-text accessor.
        /// </summary>
        public string NfseSenha { get; set; }
        public string NfseIdCertificado { get; set; }
        public string NfseRpsSerie { get; set; }
        public int NfseRpsNumero { get; set; }
        public int NfseRpsLote { get; set; }
        public int NfseTipoIntegracao { get; set; }
        public string NfseTokenTerceiro { get; set; }
        public string EmailComercial { get; set; }
        public string Site { get; set; }
        public string Telefone2 { get; set; }
        /// <summary>
        /// Comma-separated list, read as a list through getAutorizadoDefaultDownloadXmlNfe.
        /// </summary>
        public string AutorizadoDefaultDownloadXmlNfe { get; set; }
        /// <summary>
        /// Semicolon-joined option codes behind the Inicializacoes list and the isInicializar
        /// checks.
        /// </summary>
        public string Inicializar { get; set; }
        public int TipoDataRelatorio { get; set; }
        /// <summary>
        /// Number of days before certificate expiry from which isCertificadoNaValidadeComAviso
        /// starts to answer true; zero turns the warning off.
        /// </summary>
        public int AvisoDiasValidadeCertificado { get; set; }
        public string RegimeEspecial { get; set; }
        public string Cnae { get; set; }
        public int Faixa { get; set; }
        public bool AtivaContingenciaFSDA { get; set; }
        public bool SaveWeb { get; set; }
        public int Status { get; set; }
        public bool LogAvancado { get; set; }
        public bool Inativo { get; set; }
        public string SenhaTef { get; set; }
        public string CresceVendasEmail { get; set; }
        public string CresceVendasToken { get; set; }
        public string ShipayAccessKey { get; set; }
        public string ShipaySecretKey { get; set; }
        public bool DiaUtilSabado { get; set; }
        public bool DiaUtilDomingo { get; set; }
        public int RegEspTrib { get; set; }
        public int NfseAmbiente { get; set; }
        public int NfseSerie { get; set; }
        public int NfseNumero { get; set; }
        public int NfseDps { get; set; }
        public int RegApTribSN { get; set; }
        public string TokenApiPlacas { get; set; }

        #endregion

        #region DICTIONARY

        /// <summary>
        /// Keyed by UF; states not listed give id 0 from getIdCsrtMelleTiaByUf and an empty CSRT
        /// from getCsrtMelleTiaByUf.
        /// </summary>
        public Dictionary<string, int> dictIdCsrtValteZa = new Dictionary<string, int>() { { "RJ", 1 }, { "SP", 2 }, { "MG", 3 } };
        /// <summary>
        /// Uses the same state keys as the id dictionary above and is read by getCsrtMelleTiaByUf.
        /// Both are public instance fields, so each Filial gets its own copy that callers may
        /// change.
        /// </summary>
        public Dictionary<string, string> dictCsrtValteZa = new Dictionary<string, string>() { { "RJ", "CSRT_RJ_PLACEHOLDER" }, { "SP", "CSRT_SP_PLACEHOLDER" }, { "MG", "CSRT_MG_PLACEHOLDER" } };

        #endregion

        #endregion

        #region MÉTODOS

        /// <summary>
        /// Document numbers start at zero and series at one, and the nested layout objects and the
        /// partner list are created so that the pass-through properties and FilialSocioOnlyAtivo
        /// work on a fresh instance.
        /// </summary>
        public Filial()
        {
            Codigo = 0;
            Nome = string.Empty;
            Sequencia = 0;
            Fantasia = string.Empty;
            Razao = string.Empty;
            CNPJ = string.Empty;
            Tipo_IE = string.Empty;
            Inscricao_Estadual = string.Empty;
            Inscricao_Municipal = string.Empty;
            Integracao = 0;
            Endereco = string.Empty;
            Num = string.Empty;
            Comp = string.Empty;
            Bairro = string.Empty;
            Cidade = string.Empty;
            UF = string.Empty;
            CEP = string.Empty;
            Contato = string.Empty;
            Telefone = string.Empty;
            Liberacao_Data = false;
            Simples_Perc_Aprov = 0.00M;
            Carencia = 0;
            Juros = 0.00M;
            Multa = 0.00M;
            Desconto = 0.00M;
            NFe_Cert_Nome = string.Empty;
            NFe_Cert_Serie = string.Empty;
            // Far-past default meaning no validity stored; see
            // diferencaValidadeCertificadoAvisoDias for how it reads.
            NFe_Cert_Validade = new DateTime(1900, 1, 1);
            NFe_Serie = 1;
            NFe_Modelo = 55;
            NFe_Numero = 0;
            NFe_Ambiente = 1;
            NFCe_Serie = 1;
            NFCe_Modelo = 65;
            NFCe_Numero = 0;
            NFCe_Ambiente = 1;
            NFCe_Cod_Seq = 0;
            NFCe_Token = string.Empty;
            NFCe_Tam_QrCode = 96;
            PriorizarCodigo = string.Empty;
            NFCe_ModeloImpressao = (int)MODELO_IMPRESSAO_NFCE.PADRAO;
            Email = string.Empty;
            Contador_Nome = string.Empty;
            Contador_Email = string.Empty;
            Contador_Email2 = string.Empty;
            Senha_Bridge = string.Empty;
            DataAlteracao = new DateTime(1900, 1, 1);
            Bot_Ativo = false;
            Bot_Periodo = BOT_PERIODO.INICIO_MES.toInt();
            Bot_Comportamento = BOT_COMPORTAMENTO.NAO_FAZER_NADA.toInt();
            Email_CC = string.Empty;
            Contador_Email3 = string.Empty;
            Contador_Email4 = string.Empty;
            Calculo_Custo = 0;
            Ativar_TEF = false;
            Caminho_TEF = string.Empty;
            Registro_Certificacao = string.Empty;
            NFe_SSL = false;
            Ultimo_Codigo_OS = 0;
            Ind_Atividade = INDICADOR_ATIVIDADE_SPED.INDUSTRIAL.toInt();
            Ind_Perfil = PERFIL_APRESENTACAO_SPED.PERFIL_A.toInt();
            CodIncidenciaTrib = REGIME_INCIDENCIA_TRIBUTARIA.NAO_CUMULATIVO.toInt();
            Nome_Contador = string.Empty;
            CPF_Contador = string.Empty;
            CNPJ_Contador = string.Empty;
            CRC_Contador = string.Empty;
            CEP_Contador = string.Empty;
            Endereco_Contador = string.Empty;
            Numero_Contador = string.Empty;
            Complemento_Contador = string.Empty;
            Bairro_Contador = string.Empty;
            Telefone_Contador = string.Empty;
            Email_Contador = string.Empty;
            Cidade_Contador = string.Empty;
            UF_Contador = string.Empty;
            Fuso_Horario = -3;
            NFeTSL12 = false;
            TipoContribuicaoApurada = TIPO_CONTRIBUICAO_APURADA.ALIQUOTA_BASICA.toInt();
            EixoHorizontalGrade = Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ProdutoGradeEnumerators.TipoGrade.Tamanho.toInt();
            MDFe_Serie = 1;
            MDFe_Modelo = 58;
            MDFe_Numero = 0;
            MDFe_Ambiente = 1;
            TipoEmitente = TIPO_EMITENTE.CARGA_PROPRIA.toInt();
            TipoTransportador = TIPO_TRANSPORTADOR.NONE.toInt();
            ModeloTEF = 0;
            CFeModeloEquipamento = MODELO_SAT.ELGIN.toInt();
            CFeNumeroSessaoSat = 0;
            CFeCodigoAtivacao = string.Empty;
            CFeNumero = 0;
            CFeSerie = 0;
            CFeCodigoVinculacaoSat = string.Empty;
            CFeTamQrCode = 98;
            CFeModeloImpressao = MODELO_IMPRESSAO_CFE.COMPLETO.toInt();
            Logo = new byte[]{};
            XmlBackupUrl = string.Empty;
            XmlPathBackup = string.Empty;
            ResponsavelTipo = RESPONSAVEL_TECNICO.NENHUM.toInt();
            ResponsavelCnpj = string.Empty;
            ResponsavelNome = string.Empty;
            ResponsavelEmail = string.Empty;
            ResponsavelFone = string.Empty;
            ResponsavelIdCsrt = 0;
            ResponsavelCsrt = string.Empty;
            TimeoutEnvioNota = 9999;
            ModoEnvioNfe = MODO_DE_ENVIO.SINCRONA.toInt();
            ModoEnvioMdfe = MODO_DE_ENVIO.ASSINCRONA.toInt();
            CfeVersaoLayout = string.Empty;
            CnpjSoftwareHouse = string.Empty;
            RegimeTributario = Entity.Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Simples.toInt();
            NfeUltimoNsu = 0;
            TokenConsultaClienteApi = string.Empty;
            LayoutImpressaoNfce = new LayoutImpressao();
            LayoutImpressaoCfe = new LayoutImpressao();
            TokenApiStock = string.Empty;
            SincronizarMoedaCotacao = false;
            CompanyTokenMercos = Guid.Empty;
            LayoutImpressaoRecebivel = new LayoutImpressao();
            ValorMinimoDescontoVenda = 0M;
            BotZiparArquivos = false;
            BotVerificaPendencias = 0;
            IdLocalScanntech = 0;
            OperacaoMercos__Codigo = 0;
            // Chained assignment gives all four strings the same empty value; strings are
            // immutable, so a later change to one leaves the others untouched.
            NfseUsuario = NfseSenha = NfseIdCertificado = NfseRpsSerie = string.Empty;
            NfseRpsLote = NfseRpsNumero = 0;
            NfseTipoIntegracao = TIPO_INTEGRACAO_NFSE.TERCEIRO.toInt();
            NfseTokenTerceiro = string.Empty;
            EmailComercial = string.Empty;
            Site = string.Empty;
            Telefone2 = string.Empty;
            AutorizadoDefaultDownloadXmlNfe = string.Empty;
            Inicializar = string.Empty;
            // Created empty so FilialSocioOnlyAtivo has a list to filter on a new instance.
            FilialSocios = new List<FilialSocio>();
            TipoDataRelatorio = Movimento_NFe.TIPO_DATA_RELATORIO.DATA_AUTORIZACAO.toInt();
            AvisoDiasValidadeCertificado = 7;
            RegimeEspecial = string.Empty;
            Cnae = string.Empty;
            Faixa = 0;
            AtivaContingenciaFSDA = false;
            SaveWeb = false;
            Status = Util.Enumerators.Registro.Status.Ativo.toInt();
            LogAvancado = true;
            Inativo = false;
            ShipayAccessKey = ShipaySecretKey = SenhaTef = CresceVendasToken = CresceVendasEmail = string.Empty;
            // Saturdays and Sundays both count as working days until turned off; isNotSabadoUtil
            // and isNotDomingoUtil read these flags.
            DiaUtilSabado = DiaUtilDomingo = true;
            RegEspTrib = RegimeEspecialMunicipalEnumerator.Nenhum.toInt();
            NfseAmbiente = Movimento_NFe.AMBIENTE.PRODUCAO.toInt();
            NfseNumero = NfseSerie = NfseDps = 0;
            TokenApiPlacas = string.Empty;
        }

        /// <summary>
        /// Throws ExceptionFP when Codigo.isZero() holds and otherwise returns nothing, so callers
        /// use it as a guard rather than reading a result.
        /// </summary>
        public void isValid()
        {
            if (Codigo.isZero())
                throw new ExceptionFP("Filial inválida.");
        }

        /// <summary>
        /// Looks UF up with the dictionary's default case-sensitive string keys, so "sp" or " SP"
        /// give 0. Example: UF "MG" returns 3 and UF "BA" returns 0. A null UF would make
        /// ContainsKey throw, which the constructor's empty default avoids.
        /// </summary>
        public int getIdCsrtMelleTiaByUf()
        {
            if (dictIdCsrtValteZa.ContainsKey(UF))
                return dictIdCsrtValteZa[UF];

            else
                return 0;
        }

        /// <summary>
        /// Never null on a constructed instance; code that assigns it must not store null before
        /// FilialSocioOnlyAtivo is called.
        /// </summary>
        public List<FilialSocio> FilialSocios { get; set; }

        public List<FilialSocio> FilialSocioOnlyAtivo() => FilialSocios.onlyAtivos();

        /// <summary>
        /// Same lookup rules as getIdCsrtMelleTiaByUf, with an empty string for any state not in
        /// the dictionary.
        /// </summary>
        public string getCsrtMelleTiaByUf()
        {
            if (dictCsrtValteZa.ContainsKey(UF))
                return dictCsrtValteZa[UF];

            else
                return string.Empty;
        }

        /// <summary>
        /// The getter builds a new list on every read, so adding to or removing from the returned
        /// list changes nothing; assign the whole list back to update Inicializar. Example: "1;4"
        /// reads as ["1","4"], and an empty Inicializar reads as a one-element list holding an
        /// empty string, not as an empty list.
        /// </summary>
        public List<string> Inicializacoes
        {
            get { return Inicializar.Split(';').ToList(); }
            // Values are written with ";" between them, so a value that itself contains ";" would
            // come back as two entries on the next read.
            set { this.Inicializar = string.Join(";", value); }
        }

        /// <summary>
        /// Each check turns the option's integer into its decimal text and looks for an exactly
        /// equal entry, so option 1 matches "1" but not "11" or " 1".
        /// </summary>
        public bool isInicializarBot() => Inicializacoes.Contains(OpcaoInicializar.Bot.toInt().ToString());
        public bool isInicializarConfirmarLiberacao() => Inicializacoes.Contains(OpcaoInicializar.ConfirmarLiberacao.toInt().ToString());
        public bool isInicializarNoticia() => Inicializacoes.Contains(OpcaoInicializar.Noticia.toInt().ToString());
        public bool isInicializarPendenciasInicio() => Inicializacoes.Contains(OpcaoInicializar.PendenciasInicio.toInt().ToString());
        public bool isInicializarGraficoComercial() => Inicializacoes.Contains(OpcaoInicializar.GraficoComercial.toInt().ToString());
        public bool isInicializarAjusteCreditoVencido() => Inicializacoes.Contains(OpcaoInicializar.AjusteCreditoVencido.toInt().ToString());
        public bool isVerificarSituacaoEmpresa() => Inicializacoes.Contains(OpcaoInicializar.VerificarSituacaoEmpresa.toInt().ToString());

        /// <summary>
        /// Exact, case-sensitive comparisons; any other non-empty text makes all four checks false,
        /// and a null PriorizarCodigo makes the first three throw.
        /// </summary>
        public bool isPriorizarCodigoFabricante1() => this.PriorizarCodigo.Equals("Codigo_Fabricante1");
        public bool isPriorizarCodigoFabricante2() => this.PriorizarCodigo.Equals("Codigo_Fabricante2");
        public bool isPriorizarCodigoEan() => this.PriorizarCodigo.Equals("Codigo_EAN");
        public bool isPriorizarCodigoPrincipal() => this.PriorizarCodigo.isEmpty();
        /// <summary>
        /// Writing encrypts the plain text into Senha_Bridge; reading decrypts it, returns an empty
        /// string when nothing is stored, and turns any decryption failure into a plain Exception,
        /// so the original error is not passed on.
        /// </summary>
        public string CryptoSenhaBridge
        {
            set { this.Senha_Bridge = Crypto.Criptografar(value); }
            get
            {

                try
                {
                    if (!string.IsNullOrEmpty(this.Senha_Bridge))
                        return Crypto.Descriptografar(this.Senha_Bridge);

                    return "";
                }
                catch
                {
                    throw new Exception("Senha incorreta");
                }
            }
        }

        /// <summary>
        /// Opens the current user's personal store, keeps only certificates valid at the current
        /// time, and returns the first whose SerialNumber equals NFe_Cert_Serie exactly. When the
        /// serial is empty or nothing matches it returns an empty certificate instead of null or an
        /// exception, so callers must check what they get before use.
        /// </summary>
        public X509Certificate2 getCertificado()
        {
            X509Certificate2 certificado = new X509Certificate2();
            if (string.IsNullOrEmpty(NFe_Cert_Serie) == false)
            {
                // OpenExistingOnly opens the store without creating it, so a missing store raises
                // an exception instead of giving an empty result.
                X509Store store = new X509Store("MY", StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);

                X509Certificate2Collection certs = store.Certificates;
                // Passing true for validOnly also drops certificates whose chain does not verify,
                // not only those outside their validity dates.
                var certsValidos = certs.Find(X509FindType.FindByTimeValid, DateTime.Now, true);

                foreach (X509Certificate2 x509 in certsValidos)
                {
                    // SerialNumber is uppercase hexadecimal text, so a serial stored in lowercase
                    // or with spaces never matches.
                    if (NFe_Cert_Serie.Equals(x509.SerialNumber))
                    {
                        certificado = x509;
                        break;
                    }
                }
                store.Close();
            }

            return certificado;
        }

        public string getCodigo_SistemaNF
        {
            // Pads Codigo to at least two digits and appends a fixed suffix: Codigo 5 gives
            // "056664" and Codigo 123 gives "1236664". The empty private setter means nothing can
            // change it.
            get { return $"{Codigo:00}6664"; }
            private set { }
        }

        /// <summary>
        /// Picks the environment field that matches the document model. NFSe does not read
        /// NfseAmbiente; it returns homologation when the session's DebugMode is on and production
        /// otherwise. Any other model gives 0.
        /// </summary>
        public int getNFe_Ambiente(Movimento_NFe.MODELO tipo_doc)
        {
            if (tipo_doc == Movimento_NFe.MODELO.NFe)
                return NFe_Ambiente;

            else if (tipo_doc == Movimento_NFe.MODELO.NFCe)
                return NFCe_Ambiente;

            else if (tipo_doc == Movimento_NFe.MODELO.MDFE)
                return MDFe_Ambiente;

            else if (tipo_doc.Equals(Movimento_NFe.MODELO.NFSe))
                return ((Movimento_NFe.AMBIENTE)(Login.get.DebugMode ? Movimento_NFe.AMBIENTE.HOMOLOGACAO : Movimento_NFe.AMBIENTE.PRODUCAO)).toInt();

            else
                return 0;
        }

        /// <summary>
        /// Each cast the stored integer to AMBIENTE and return the text that toStringDescription
        /// gives for it.
        /// </summary>
        public string getNFCe_Ambiente_Desc() => ((Movimento_NFe.AMBIENTE)this.NFCe_Ambiente).toStringDescription();
        public string getNFe_Ambiente_Desc() => ((Movimento_NFe.AMBIENTE)this.NFe_Ambiente).toStringDescription();
        public string getMDFe_Ambiente_Desc() => ((Movimento_NFe.AMBIENTE)this.MDFe_Ambiente).toStringDescription();
        /// <summary>
        /// Chooses the XML tag name from isPessoaJuridica, so a 14-character CNPJ field gives
        /// "CNPJ" and anything else, including an 11-digit number or an empty field, gives "CPF".
        /// </summary>
        public string getTagCpfCnpjXML() => isPessoaJuridica() ? "CNPJ" : "CPF";
        /// <summary>
        /// Strips through removeCaracteresEspeciais and pads with leading zeros to 14 only when
        /// asked and the value is not 14 long: an 11-digit 12345678901 becomes 00012345678901,
        /// while a 14-digit value is never padded.
        /// </summary>
        public string getFormatCNPJ(bool completeWithZero = false)
            => completeWithZero && !isPessoaJuridica() ? CNPJ.removeCaracteresEspeciais().PadLeft(14, '0') : CNPJ.removeCaracteresEspeciais();
        /// <summary>
        /// Classification rests only on length after removeCaracteresEspeciais: exactly 14
        /// characters means legal entity.
        /// </summary>
        public bool isPessoaJuridica() => CNPJ.removeCaracteresEspeciais().Length.Equals(14);

        /// <summary>
        /// Removes dots, dashes, slashes, commas and underscores only; spaces and letters stay.
        /// </summary>
        public string getFormatInscricaoMunicipal()
        {
            return this.Inscricao_Municipal.Replace(".", "").Replace("-", "").Replace("/", "").Replace(",", "").Replace("_", "");
        }

        /// <summary>
        /// Exempt branches get the literal "ISENTO", non-contributors an empty string, and all
        /// others the registration number run through formatInscricaoEstadual.
        /// </summary>
        public string getFormatInscricaoEstadual()
        {
            if (this.Tipo_IE.Equals(TipoIe.ISENTO.toStringDescription()))
                return "ISENTO";

            else if (this.Tipo_IE.Equals(TipoIe.NAO_CONTRIBUINTE.toStringDescription()))
                return string.Empty;

            else
                return this.Inscricao_Estadual.formatInscricaoEstadual();
        }

        /// <summary>
        /// Strips parentheses, spaces and dashes, so "(11) 3333-4444" becomes "1133334444"; a plus
        /// sign or dots stay.
        /// </summary>
        public string getFormatTelefone()
        {
            return Telefone.Replace("(", "").Replace(")", "").Replace(" ", "").Replace("-", "");
        }

        /// <summary>
        /// Only dashes are removed, so a dotted CEP such as "12.345-678" keeps its dot.
        /// </summary>
        public string getFormatCEP()
        {
            return CEP.Replace("-", "");
        }

        public System.Drawing.Image getLogo
        {
            // Decodes the stored bytes when there are any; otherwise each read creates a new blank
            // 100 by 90 bitmap, so callers always receive an image.
            get { return (Logo != null && Logo.Length.isGreaterThanZero()) ? Logo.toImage() : new System.Drawing.Bitmap(100, 90); }
        }

        /// <summary>
        /// Replaces Logo with the bytes produced by toByteArray; nothing of the previous logo is
        /// kept.
        /// </summary>
        public void setLogo(System.Drawing.Image value)
        {
            Logo = value.toByteArray();
        }

        /// <summary>
        /// Codigo 5 and Nome "Centro" read as "5 - Filial Centro"; the empty private setter ignores
        /// assignments.
        /// </summary>
        public string getFormatNome
        {
            get { return Codigo.ToString() + " - Filial " + this.Nome; }
            private set { }
        }

        /// <summary>
        /// Same as getFormatNome without the word "Filial": "5 - Centro".
        /// </summary>
        public string getCodigoNome => $"{Codigo} - {Nome}";

        /// <summary>
        /// True only for UF "SP" or "BA", compared case-sensitively; it does not look at
        /// ModoEnvioNfe, and the list is rebuilt on every read.
        /// </summary>
        public bool isNFe_Assincrona
        {
            get
            {
                var ufAssincronas = new List<string>() { "SP", "BA" };
                return ufAssincronas.Contains(this.UF);
            }
        }

        /// <summary>
        /// True when a responsible type other than NENHUM is chosen and either the NFe environment
        /// is homologation, or it is production and today's local date is on or after a fixed start
        /// date. Any other environment value gives false.
        /// </summary>
        public bool isResponsavelTecnico
        {
            get => !ResponsavelTipo.Equals(RESPONSAVEL_TECNICO.NENHUM.toInt())
                && (NFe_Ambiente.Equals((int)Movimento_NFe.AMBIENTE.HOMOLOGACAO)
                || (NFe_Ambiente.Equals((int)Movimento_NFe.AMBIENTE.PRODUCAO) && DateTime.Now.Date >= new DateTime(2019, 04, 29)));
        }

        /// <summary>
        /// True when a certificate serial is set, the warning window is nonzero, and the days left
        /// are at most the window. With a 15-day window, 10 days left gives true, 20 gives false,
        /// and an already expired certificate, with negative days, also gives true.
        /// </summary>
        public bool isCertificadoNaValidadeComAviso() => NFe_Cert_Serie.isNotEmpty() && AvisoDiasValidadeCertificado.isNotZero() && !(this.diferencaValidadeCertificadoAvisoDias() > AvisoDiasValidadeCertificado);
        /// <summary>
        ///  é necessario avisar o usuario se a validade do certificado está próxima de vencer; 
        ///  se o usuário parametrizou para começar a ser avisado a partir de 15 dias antes do vencimento e falta apenas 10 dias avisar.
        /// </summary>
        public int diferencaValidadeCertificadoAvisoDias() => (this.NFe_Cert_Validade.Date - DateTime.Now.Date).TotalDays.toInt();
        
        /// <summary>
        /// Same test as isRegimeSimples: both Simples and MEI count as optants.
        /// </summary>
        public bool OptanteSimples => RegimeTributario.Equals(RegimeTributarioEnumerator.Simples.toInt())
            || RegimeTributario.Equals(RegimeTributarioEnumerator.Mei.toInt());
        /// <summary>
        /// Passes the four accountant addresses and then the copy address to addIfNotEmpty in that
        /// order; duplicates are kept.
        /// </summary>
        public List<string> getDestinatariosForElastic()
        {
            var destinatarios = new List<string>();
            destinatarios.addIfNotEmpty(Contador_Email);
            destinatarios.addIfNotEmpty(Contador_Email2);
            destinatarios.addIfNotEmpty(Contador_Email3);
            destinatarios.addIfNotEmpty(Contador_Email4);
            destinatarios.addIfNotEmpty(Email_CC);
            return destinatarios;
        }

        /// <summary>
        /// Fantasia wins whenever it has text; otherwise Razao is returned even if it is empty too.
        /// </summary>
        public string getFantasiaOrRazao() => this.Fantasia.isEmpty() ? this.Razao : this.Fantasia;

        /// <summary>
        /// Same scheme as CryptoSenhaBridge but on NfseSenha: writing encrypts, reading decrypts or
        /// returns empty, and any decryption error becomes an Exception with a fixed message.
        /// </summary>
        public string CryptoSenhaNfse
        {
            set { NfseSenha = Crypto.Criptografar(value); }
            get
            {
                try
                {
                    return NfseSenha.isNotEmpty() ? Crypto.Descriptografar(NfseSenha) : string.Empty;
                }
                catch
                {
                    throw new Exception("Senha incorreta.");
                }
            }
        }

        /// <summary>
        /// Splits on commas without trimming, so "a,b" gives two entries but "a, b" keeps the
        /// leading space in the second; empty input gives an empty list.
        /// </summary>
        public List<string> getAutorizadoDefaultDownloadXmlNfe
            => AutorizadoDefaultDownloadXmlNfe.isEmpty() ? new List<string>() : AutorizadoDefaultDownloadXmlNfe.Split(',').ToList();

        /// <summary>
        /// Appends ", Num" and ", Comp" only when each is non-empty: Endereco "Rua A", Num "10" and
        /// Comp "" give "Rua A, 10".
        /// </summary>
        public string getEndereco_Completo => Endereco + (Num.isEmpty() ? string.Empty : ", " + Num) + (Comp.isEmpty() ? string.Empty : ", " + Comp);
        /// <summary>
        /// The space before UF is always written, so Bairro "Centro", Cidade "Lima" and UF "SP"
        /// give "Centro - Lima SP", and empty fields leave stray spaces.
        /// </summary>
        public string getEnderecoWithBairroAndCidadeAndUf => $"{(this.Bairro.isEmpty() ? string.Empty : this.Bairro)}{(this.Cidade.isEmpty() ? string.Empty : " - " + this.Cidade)}{" "}{(this.UF.isEmpty() ? string.Empty : this.UF)}";
        /// <summary>
        /// Each separator comes with its non-empty part, but the single spaces between parts are
        /// always added, so empty parts leave doubled spaces, and Cidade gets " - " after one of
        /// those added spaces.
        /// </summary>
        public string getEnderecoWithCidadeAndUf => $"{(this.getEndereco_Completo.isEmpty() ? string.Empty : this.getEndereco_Completo)}{" "}{(this.Bairro.isEmpty() ? string.Empty : "- " + this.Bairro)}{" "}{(this.Cidade.isEmpty() ? string.Empty : " - " + this.Cidade)}{" "}{(this.UF.isEmpty() ? string.Empty : "- " + this.UF)}";
        /// <summary>
        /// Lines end with " \n"; the CNPJ line appears only when includeCnpj is true and uses CNPJ
        /// as stored, unformatted.
        /// </summary>
        public string getHeaderForTicket(bool includeCnpj = false) => Razao + " \n" + (includeCnpj ? "CNPJ: " + CNPJ + " \n" : string.Empty) + getEndereco_Completo + " \n" + getEnderecoWithBairroAndCidadeAndUf;
        /// <summary>
        /// Static lists shared by every instance; getTipoContingenciaSVC reads only listaUfSVCAN.
        /// </summary>
        public static List<string> listaUfSVCAN = new List<string>() { "AC", "AL", "AP", "DF", "ES", "MG","PA", "PB", "RJ", "RN", "RO", "RR", "RS", "SC", "SE", "SP", "TO" };
        public static List<string> listaUfSVCRS = new List<string>() { "AM", "BA", "CE", "GO", "MA", "MS", "MT", "PE", "PI", "PR" };

        /// <summary>
        /// States in listaUfSVCAN get ContingenciaSVCAN; every other value, including states in
        /// neither list and an empty UF, falls through to ContingenciaSVCRS.
        /// </summary>
        public int getTipoContingenciaSVC()
        {
            return listaUfSVCAN.Contains(UF) ? Movimento_NFe.TIPO_EMISSAO.ContingenciaSVCAN.toInt()
                                             : Movimento_NFe.TIPO_EMISSAO.ContingenciaSVCRS.toInt();
        }

        /// <summary>
        /// MEI counts as Simples here; isRegimeNormal is false for both, and a regime value outside
        /// these three makes both methods false.
        /// </summary>
        public bool isRegimeSimples() => RegimeTributario.Equals(Entity.Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Simples.toInt()) 
            || RegimeTributario.Equals(Entity.Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Mei.toInt());

        public bool isRegimeNormal() => RegimeTributario.Equals(Entity.Enumerators.DfeEnumerators.RegimeTributarioEnumerator.Normal.toInt());
        /// <summary>
        /// Reads the logged-in branch through Login.get.Filial, not this instance, so it answers
        /// the same for every Filial object.
        /// </summary>
        public bool isTamanhoEixoHorizontal() => Login.get.Filial.EixoHorizontalGrade.Equals(Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.ProdutoGradeEnumerators.TipoGrade.Tamanho.toInt());

        /// <summary>
        /// Runtime flag only; it has no DataMember mark and starts false.
        /// </summary>
        public bool isSelected { get; set; }

        public bool isTefPosPc() => isTefConfigurado() && (isTefPos() || isTefSmartTef());
        public bool isTefPosIntegrado() => isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.PosIntegrado.toInt());
        public bool isTefPayGoApi() => isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.PayGoApi.toInt());
        public bool isTefSkyTefDll() => isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.SiTefDll.toInt());
        public bool isTefSmartTef() => isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.SmartTef.toInt());
        public bool isTefDestaxaDll() => isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.DestaxaDll.toInt());
        public bool isTefPos() => (isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.PosIntegrado.toInt()))
            || ModeloTEF > Entity.Enumerators.Tef.ModeloTef.StonePosAndroid.toInt();
        public bool isTefDestaxaGerenciadorPadrao() => isTefConfigurado() && ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.Destaxa.toInt());
        /// <summary>
        /// Gate used by most TEF checks: the terminal must be switched on and a model other than
        /// None chosen.
        /// </summary>
        public bool isTefConfigurado() => Ativar_TEF && !ModeloTEF.Equals(Entity.Enumerators.Tef.ModeloTef.None.toInt());
        public bool isTefNotConfigurado() => !isTefConfigurado();
        public bool isNotSitefDll() => !isTefSkyTefDll();
        /// <summary>
        /// Nullable; isCresceVendasConfigurado treats null as false.
        /// </summary>
        public bool? IsCresceVendasEnabled { get; set; }
        /// <summary>
        /// Needs both credentials non-empty and the enable flag true; an unset flag counts as off.
        /// </summary>
        public bool isCresceVendasConfigurado() => this.CresceVendasEmail.isNotEmpty() && this.CresceVendasToken.isNotEmpty() && (IsCresceVendasEnabled ?? false);
        public bool isShipayConfigurado() => this.ShipayAccessKey.isNotEmpty() && this.ShipaySecretKey.isNotEmpty();

        /// <summary>
        /// True for the two DLL-based models listed, regardless of Ativar_TEF.
        /// </summary>
        public bool isTefComLeituraPinpad() => new int[] { Entity.Enumerators.Tef.ModeloTef.SiTefDll.toInt(), Entity.Enumerators.Tef.ModeloTef.DestaxaDll.toInt() }.Contains(ModeloTEF);
        public bool isNotSabadoUtil() => !DiaUtilSabado;
        public bool isNotDomingoUtil() => !DiaUtilDomingo;
        public bool isMei() => RegimeTributario.Equals(RegimeTributarioEnumerator.Mei.toInt());
        public bool isNotMei() => !isMei();
        public bool isNfseWebService() => NfseTipoIntegracao.Equals(NfseTipoIntegracaoEnumerator.WebService.toInt());

        public bool isNfseNacional() => NfseTipoIntegracao.Equals(NfseTipoIntegracaoEnumerator.NfseNacional.toInt());

        /// <summary>
        /// MEI is tested first because isRegimeSimples also accepts MEI; the chosen enum value is
        /// returned as its decimal text.
        /// </summary>
        public string getOpSimpNac()
        {
            if (isMei())
                return SituacaoSimplesNacionalEnumerator.OptanteMei.toInt().ToString();
            else if (isRegimeSimples())
                return SituacaoSimplesNacionalEnumerator.OptanteMicroEmpresa.toInt().ToString();
            else
                return SituacaoSimplesNacionalEnumerator.NaoOptante.toInt().ToString();
        }
        #endregion

        #region ENUMERADORES
        /// <summary>
        /// Several names share each value. A stored int reads back the same, but Enum.ToString on a
        /// shared value may return any of the sharing names, so compare by value rather than by
        /// name text; the repeated descriptions keep the description text the same whichever name
        /// comes back.
        /// </summary>
        public enum REGIME_INCIDENCIA_TRIBUTARIA
        {
            [System.ComponentModel.Description("Não-cumulativo")]
            NAO_CUMULATIVO = 1,
            [System.ComponentModel.Description("Cumulativo")]
            CUMULATIVO = 2,
            [System.ComponentModel.Description("Não-cumulativo e cumulativo")]
            AMBOS = 3,
            // The names the SPED and SINTEGRA code uses for the same values.
            [System.ComponentModel.Description("Não-cumulativo")]
            NaoCumulativa = NAO_CUMULATIVO,
            [System.ComponentModel.Description("Não-cumulativo")]
            Regime_Nao_Cumulativo = NAO_CUMULATIVO,
            [System.ComponentModel.Description("Não-cumulativo")]
            LUCRO_REAL = NAO_CUMULATIVO,
            [System.ComponentModel.Description("Não-cumulativo")]
            SEM_APURACAO = NAO_CUMULATIVO,
            [System.ComponentModel.Description("Cumulativo")]
            Cumulativa = CUMULATIVO,
            [System.ComponentModel.Description("Cumulativo")]
            LUCRO_PRESUMIDO = CUMULATIVO,
            [System.ComponentModel.Description("Não-cumulativo e cumulativo")]
            Regime_Aprop_Nao_Cumulativo = AMBOS,
        }
        /// <summary>
        /// Values jump from 2 to 9, and the last member is another name for 9.
        /// </summary>
        public enum TIPO_REGIME_CUMULATIVO
        {
            [System.ComponentModel.Description("Regime de caixa - Escrituração consolidada")]
            REGIME_CAIXA_CONSOLIDADO = 1,
            [System.ComponentModel.Description("Regime de competência- Escrituração consolidada")]
            REGIME_COMPETENCIA_CONSOLIDADA = 2,
            [System.ComponentModel.Description("Regime de competência - Escrituração detalhada")]
            REGIME_COMPETENCIA_DETALHADA = 9,
            // The names the SPED and SINTEGRA code uses for the same values.
            [System.ComponentModel.Description("Regime de competência - Escrituração detalhada")]
            Demais_Empresas_Nao_Incluidas_No_Item_08 = REGIME_COMPETENCIA_DETALHADA,
        }
        public enum METODO_APROPRIACAO_CREDITO
        {
            [System.ComponentModel.Description("Apropriação direta")]
            APROPRIACAO_DIRETA = 1,
            [System.ComponentModel.Description("Rateio proporcional (Receita Bruta)")]
            RATEIO_PROPORCIONAL = 2,
            // The names the SPED and SINTEGRA code uses for the same values.
            [System.ComponentModel.Description("Apropriação direta")]
            Metodo_De_Apropriacao_Direta = APROPRIACAO_DIRETA,
        }
        /// <summary>
        /// The constructor stores ALIQUOTA_BASICA in TipoContribuicaoApurada.
        /// </summary>
        public enum TIPO_CONTRIBUICAO_APURADA
        {
            [System.ComponentModel.Description("Aliquota básica")]
            ALIQUOTA_BASICA = 1,
            [System.ComponentModel.Description("Aliquotas específicas - Diferenciada e/ou por unidade medida de produto")]
            ALIQUOTA_ESPECIFICA = 2
        }
        public enum INDICADOR_NATUREZA_PESSOA_JURIDICA
        {
            [System.ComponentModel.Description("Pessoa jurídica em geral")]
            PESSOA_JURIDICA_EM_GERAL = 0,
            [System.ComponentModel.Description("Sociedade cooperativa")]
            SOCIEDADE_COOPERATIVA = 1,
            [System.ComponentModel.Description("Sujeita ao PIS/Pasep com base na folha de salários")]
            SUJEITA_AO_PISPASEP_PELA_FOLHA_SALARIOS = 2,
            [System.ComponentModel.Description("Pessoa jurídica participante SCP como sócia ostensiva")]
            PESSOA_JURIDICA_SOCIA_OSTENSIVA = 3,
            [System.ComponentModel.Description("Sociedade cooperativa participante SCP como sócia ostensiva")]
            SOCIEDADE_COOPERATIVA_SOCIA_OSTENSIVA = 4,
            [System.ComponentModel.Description("Sociedade em Conta de Participação - SCP")]
            SOCIEDADE_CONTA_PARTICIPACAO = 5
        }
        /// <summary>
        /// The constructor stores INDUSTRIAL in Ind_Atividade; values 5 to 8 have no member.
        /// </summary>
        public enum INDICADOR_ATIVIDADE_SPED
        {
            [System.ComponentModel.Description("Industrial ou equiparado a industrial")]
            INDUSTRIAL = 0,
            [System.ComponentModel.Description("Prestador de serviços")]
            PRESTADOR_SERVICO = 1,
            [System.ComponentModel.Description("Atividade de comércio")]
            ATIVIDADE_COMERCIO = 2,
            [System.ComponentModel.Description("Pessoa jurídica referida em lei")]
            PESSOA_JURIDICA_REFERIDA_EM_LEI = 3,
            [System.ComponentModel.Description("Atividade imobiliária")]
            ATIVIDADE_IMOBILIARIA = 4,
            [System.ComponentModel.Description("Outros")]
            OUTROS = 9,
        }
        /// <summary>
        /// The alias refers to a member declared after it, which C# allows; both stand for 0, the
        /// constructor default for CFeModeloEquipamento.
        /// </summary>
        public enum MODELO_SAT
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Sat Elgin")]
            SAT_EM_DLL = ELGIN,
            [System.ComponentModel.Description("Sat Elgin")]
            ELGIN = 0,
            [System.ComponentModel.Description("Outros")]
            OUTROS = 1
        }
        /// <summary>
        /// Only COMPLETO, RESUMIDO and PERSONALIZADO carry their own numbers; every other name
        /// resolves to one of them, so renumbering those three changes what each alias means.
        /// </summary>
        public enum MODELO_IMPRESSAO_CFE
        {
            // The names callers also use for these values.
            NOTA_REDUZIDA = RESUMIDO,
            TICKET = PERSONALIZADO,
            COMPLETO = 0,
            RESUMIDO = 1,
            PERSONALIZADO = 2,
            LAYOUT_IMPRESSAO = PERSONALIZADO,
            CFE = PERSONALIZADO
        }
        /// <summary>
        /// The first four members take implicit values 0 to 3 in declaration order, so inserting a
        /// member above them shifts stored values; the last three are aliases.
        /// </summary>
        public enum RESPONSAVEL_TECNICO
        {
            [System.ComponentModel.Description("")]
            NENHUM,
            [System.ComponentModel.Description("Exemplo Sistemas")]
            MELLETIA,
            [System.ComponentModel.Description("Partner")]
            PARTNER,
            [System.ComponentModel.Description("Personalizado")]
            PERSONALIZADO,
            [System.ComponentModel.Description("")] EU_MESMO = NENHUM,
            [System.ComponentModel.Description("Exemplo Sistemas")] SELVEDOR = MELLETIA,
            [System.ComponentModel.Description("Personalizado")] OUTRA_EMPRESA = PERSONALIZADO
        }
        public enum TIPO_EMITENTE
        {
            [System.ComponentModel.Description("Prestador de serviço de transporte")]
            PRESTADOR_DE_SERVICO = 1,
            [System.ComponentModel.Description("Transportador de Carga Própria")]
            CARGA_PROPRIA = 2
        }
        public enum TIPO_TRANSPORTADOR
        {
            [System.ComponentModel.Description("")]
            NONE = 0,
            [System.ComponentModel.Description("ETC")]
            ETC = 1,
            [System.ComponentModel.Description("TAC")]
            TAC = 2,
            [System.ComponentModel.Description("CTC")]
            CTC = 3
        }
        /// <summary>
        /// The constructor stores PERFIL_A in Ind_Perfil; A and B are other names for the first two
        /// values.
        /// </summary>
        public enum PERFIL_APRESENTACAO_SPED
        {
            [System.ComponentModel.Description("A")]
            PERFIL_A = 0,
            [System.ComponentModel.Description("B")]
            PERFIL_B = 1,
            [System.ComponentModel.Description("C")]
            PERFIL_C = 2,
            // The names the SPED and SINTEGRA code uses for the same values.
            [System.ComponentModel.Description("A")]
            A = PERFIL_A,
            [System.ComponentModel.Description("B")]
            B = PERFIL_B,
        }
        public enum PROCESSO_EMISSAO
        {
            APLICATIVO_CONTRIBUINTE = 0,
            APLICATIVO_FISCO = 1
        }
        public enum MODELO_IMPRESSAO_NFCE
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Padrão")]
            MODELO1 = PADRAO,
            [System.ComponentModel.Description("Personalizado")]
            MODELO2 = PERSONALIZADO,
            [System.ComponentModel.Description("Padrão")]
            PADRAO = 0,
            [System.ComponentModel.Description("Personalizado")]
            PERSONALIZADO = 1,
            [System.ComponentModel.Description("Personalizado")] LAYOUT_IMPRESSAO = PERSONALIZADO,
            [System.ComponentModel.Description("Personalizado")] CUPOM_NAO_FISCAL = PERSONALIZADO
        }

        /// <summary>
        /// The constructor stores TERCEIRO in NfseTipoIntegracao; the last four names are aliases
        /// of the first two values.
        /// </summary>
        public enum TIPO_INTEGRACAO_NFSE {
            [System.ComponentModel.Description("Webservice")]
            WEBSERVICE = 1,
            [System.ComponentModel.Description("Terceiro")]
            TERCEIRO = 2,
            [System.ComponentModel.Description("Terceiro")] API = TERCEIRO,
            [System.ComponentModel.Description("Webservice")] Webservice = WEBSERVICE,
            [System.ComponentModel.Description("Terceiro")] PLUG_NOTAS = TERCEIRO,
            [System.ComponentModel.Description("Terceiro")] PlugNotas = TERCEIRO
        }
        /// <summary>
        /// Three names share 0 and only A_CADA_X_DIA is distinct; Bot_Periodo starts at 0.
        /// </summary>
        public enum BOT_PERIODO
        {
            INICIO_MES = 0,
            A_CADA_X_DIA = 1,
            TODO_INICIO_DO_MES = INICIO_MES,
            MANUAL = INICIO_MES
        }
        /// <summary>
        /// Stored as an int in Bot_Comportamento, which starts at NAO_FAZER_NADA, that is 0;
        /// several names here are aliases of the same numbers.
        /// </summary>
        public enum BOT_COMPORTAMENTO
        {
            NAO_FAZER_NADA = 0,
            INUTILIZAR = 1,
            AUTORIZAR = 2,
            RESNVIAR_NFISCAL = AUTORIZAR,
            INUTILIZAR_NFISCAL = INUTILIZAR,
            BUSCAR = 3,
            // The names the Gourmet's callers use
            NaoFazNada = 3,
            // The name the PDV uses for the bot that leaves pending documents alone.
            BotDesligado = NAO_FAZER_NADA
        }
        /// <summary>
        /// ModoEnvioNfe starts as SINCRONA and ModoEnvioMdfe as ASSINCRONA.
        /// </summary>
        public enum MODO_DE_ENVIO
        {
            [System.ComponentModel.Description("Síncrona")]
            SINCRONA = 0,
            [System.ComponentModel.Description("Assíncrona")]
            ASSINCRONA = 1
        }
        #endregion

        /// <summary>
        /// Branch filter values; code 0 stands for every branch.
        /// </summary>
        public enum TIPO_FILIAL
        {
            TODAS = 0
        }
    }
}

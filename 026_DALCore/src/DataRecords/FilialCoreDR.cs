/*
 * Maps the Filial entity onto a DataRecord<Filial> by declaring one int member per record field,
 * then overrides two string properties of the base class. PK builds its filter from Codigo, and
 * DataAlteracaoForSave builds its filter from DataAlteracao. Both hand SqlFilter an expression
 * lambda naming the field, so each string follows whichever member its lambda points to.
 */
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using DALCore.DataRecords;
using Util;

namespace DALCore.DataRecords
{
    public partial class FilialCoreDR : DataRecord<Filial>
    {
        /// <summary>
        /// Every member is an int in one shared declaration, including those whose names suggest
        /// dates, text or flags. The class is partial, so other parts of FilialCoreDR can add
        /// members. Only Codigo and DataAlteracao are tied to the overrides below, so renaming
        /// either means updating its lambda.
        /// </summary>
        public int Codigo,
Nome,
Sequencia,
Fantasia,
Razao,
CNPJ,
Tipo_IE,
Inscricao_Estadual,
Inscricao_Municipal,
Integracao,
Endereco,
Num,
Comp,
Bairro,
Cidade,
UF,
CEP,
Contato,
Telefone,
Liberacao_Data,
Simples_Perc_Aprov,
Carencia,
Juros,
Multa,
Desconto,
NFe_Cert_Nome,
NFe_Cert_Serie,
NFe_Cert_Validade,
NFe_Serie,
NFe_Modelo,
NFe_Numero,
NFe_Ambiente,
NFCe_Serie,
NFCe_Modelo,
NFCe_Numero,
NFCe_Ambiente,
NFCe_Cod_Seq,
NFCe_Token,
NFCe_Tam_QrCode,
PriorizarCodigo,
NFCe_ModeloImpressao,
Email,
Contador_Nome,
Contador_Email,
Contador_Email2,
Senha_Bridge,
DataAlteracao,
Bot_Ativo,
Bot_Periodo,
Bot_Comportamento,
Email_CC,
Contador_Email3,
Contador_Email4,
Calculo_Custo,
Ativar_TEF,
Caminho_TEF,
Registro_Certificacao,
NFe_SSL,
Nome_Contador,
CPF_Contador,
CNPJ_Contador,
CRC_Contador,
CEP_Contador,
Endereco_Contador,
Numero_Contador,
Complemento_Contador,
Bairro_Contador,
Telefone_Contador,
Email_Contador,
Cidade_Contador,
UF_Contador,
Fuso_Horario,
NFeTSL12,
Ind_Atividade,
Ind_Perfil,
CodIncidenciaTrib,
NaturezaPessoaJuridica,
TipoContribuicaoApurada,
MDFe_Serie,
MDFe_Modelo,
MDFe_Numero,
MDFe_Ambiente,
TipoEmitente,
TipoTransportador,
ModeloTEF,
XmlBackupUrl,
XmlPathBackup,
ForcarEnvioLink,
CFeModeloEquipamento,
CFeNumeroSessaoSat,
CFeCodigoAtivacao,
CFeNumero,
CFeCodigoVinculacaoSat,
CFeSerie,
CFeTamQrCode,
CFeModeloImpressao,
ResponsavelTipo,
ResponsavelCnpj,
ResponsavelNome,
ResponsavelEmail,
ResponsavelFone,
ResponsavelIdCsrt,
ResponsavelCsrt,
TimeoutEnvioNota,
ModoEnvioNfe,
ModoEnvioMdfe,
Ultimo_Codigo_OS,
CfeVersaoLayout,
CnpjSoftwareHouse,
RegimeTributario,
NfeUltimoNsu,
TokenConsultaClienteApi,
LayoutImpressaoNfce__Ide,
LayoutImpressaoCfe__Ide,
TokenApiStock,
SincronizarMoedaCotacao,
CompanyTokenMercos,
LayoutImpressaoRecebivel__Ide,
ValorMinimoDescontoVenda,
BotZiparArquivos,
BotVerificaPendencias,
IdLocalScanntech,
OperacaoMercos__Codigo,
NfseUsuario,
NfseSenha,
NfseIdCertificado,
NfseRpsSerie,
NfseRpsNumero,
NfseRpsLote,
NfseTipoIntegracao,
NfseTokenTerceiro,
Telefone2,
EmailComercial,
Site,
AutorizadoDefaultDownloadXmlNfe,
Inicializar,
TipoDataRelatorio,
AvisoDiasValidadeCertificado,
RegimeEspecial,
Cnae,
Faixa,
AtivaContingenciaFSDA,
SaveWeb,
Status,
LogAvancado,
EixoHorizontalGrade,
Inativo,
SenhaTef,
CresceVendasEmail,
CresceVendasToken,
ShipayAccessKey,
ShipaySecretKey,
DiaUtilSabado,
DiaUtilDomingo,
RegEspTrib,
NfseAmbiente,
NfseSerie,
NfseNumero,
NfseDps,
RegApTribSN,
TokenApiPlacas;


        /// <summary>
        /// Recomputed on every read. The lambda () =&gt; Codigo reaches
        /// SqlFilter.equalOnlyField&lt;int&gt; as an expression tree rather than as a copied value,
        /// so the helper receives the Codigo member itself. The int type argument matches Codigo's
        /// declaration.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField<int>(() => Codigo) ; } }

        public override string DataAlteracaoForSave
        {
            get
            {
                // Uses lessOnlyField on DataAlteracao, unlike the equality helper that PK uses. As
                // with PK, the field is passed as an expression lambda and the string is rebuilt
                // on every get.
                return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }
        
    }
}

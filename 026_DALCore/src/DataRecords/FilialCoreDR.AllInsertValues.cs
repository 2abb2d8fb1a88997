/*
 * Turns the current property values of a Filial data record into one block of comma-separated SQL
 * value fragments, as an override on its DataRecord<Filial> base. The method passes each property
 * to SqlRecords.SqlFilter.get, one call per property in a fixed order, and joins the results with
 * commas inside a single verbatim interpolated string. Nothing is cached or stored between calls,
 * so every call rebuilds the text from the record's state at that moment. The fragments carry no
 * column names, so each value's meaning depends only on its position in the list.
 */
using Entity;
using System.Data.SqlClient;
using Util;
using DALCore.Databases;
using SqlRecords = DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    public partial class FilialCoreDR: DataRecord<Filial>
    {
        #region Overrides

        /// <summary>
        /// Because this overrides the base member, code that holds the record as a
        /// DataRecord&lt;Filial&gt; gets this list. The returned text holds only the values, with
        /// no parentheses, VALUES keyword or column names around them. When it is used as an
        /// INSERT's value list, SQL pairs values with columns by position. Adding, dropping or
        /// swapping a line here therefore moves every later value onto a different column unless
        /// the column order changes in step. An extra or missing entry makes the value and column
        /// counts differ, and SQL Server rejects that statement.
        /// </summary>
        public override string allInsertValues()
        {
            // The placeholders are evaluated left to right when the method runs, so the string
            // reflects the property values at call time. SqlFilter.get receives a lambda rather
            // than the value itself, which leaves reading and formatting each property to that
            // helper. The separators are literal commas in the string, not output of get, so the
            // final entry, TokenApiPlacas, has none. A property added after it needs a comma on
            // the line before, or two values run together. Because the string is verbatim, its
            // line breaks and indentation go into the result, and SQL treats them as whitespace.
            return $@"
                    {SqlRecords.SqlFilter.get(() => Codigo)},
                    {SqlRecords.SqlFilter.get(() => Nome)},
                    {SqlRecords.SqlFilter.get(() => Sequencia)},
                    {SqlRecords.SqlFilter.get(() => Fantasia)},
                    {SqlRecords.SqlFilter.get(() => Razao)},
                    {SqlRecords.SqlFilter.get(() => CNPJ)},
                    {SqlRecords.SqlFilter.get(() => Tipo_IE)},
                    {SqlRecords.SqlFilter.get(() => Inscricao_Estadual)},
                    {SqlRecords.SqlFilter.get(() => Inscricao_Municipal)},
                    {SqlRecords.SqlFilter.get(() => Integracao)},
                    {SqlRecords.SqlFilter.get(() => Endereco)},
                    {SqlRecords.SqlFilter.get(() => Num)},
                    {SqlRecords.SqlFilter.get(() => Comp)},
                    {SqlRecords.SqlFilter.get(() => Bairro)},
                    {SqlRecords.SqlFilter.get(() => Cidade)},
                    {SqlRecords.SqlFilter.get(() => UF)},
                    {SqlRecords.SqlFilter.get(() => CEP)},
                    {SqlRecords.SqlFilter.get(() => Contato)},
                    {SqlRecords.SqlFilter.get(() => Telefone)},
                    {SqlRecords.SqlFilter.get(() => Liberacao_Data)},
                    {SqlRecords.SqlFilter.get(() => Simples_Perc_Aprov)},
                    {SqlRecords.SqlFilter.get(() => Carencia)},
                    {SqlRecords.SqlFilter.get(() => Juros)},
                    {SqlRecords.SqlFilter.get(() => Multa)},
                    {SqlRecords.SqlFilter.get(() => Desconto)},
                    {SqlRecords.SqlFilter.get(() => NFe_Cert_Nome)},
                    {SqlRecords.SqlFilter.get(() => NFe_Cert_Serie)},
                    {SqlRecords.SqlFilter.get(() => NFe_Cert_Validade)},
                    {SqlRecords.SqlFilter.get(() => NFe_Modelo)},
                    {SqlRecords.SqlFilter.get(() => NFe_Ambiente)},
                    {SqlRecords.SqlFilter.get(() => NFCe_Modelo)},
                    {SqlRecords.SqlFilter.get(() => NFCe_Ambiente)},
                    {SqlRecords.SqlFilter.get(() => NFCe_Cod_Seq)},
                    {SqlRecords.SqlFilter.get(() => NFCe_Token)},
                    {SqlRecords.SqlFilter.get(() => NFCe_Tam_QrCode)},
                    {SqlRecords.SqlFilter.get(() => PriorizarCodigo)},
                    {SqlRecords.SqlFilter.get(() => NFCe_ModeloImpressao)},
                    {SqlRecords.SqlFilter.get(() => Email)},
                    {SqlRecords.SqlFilter.get(() => Contador_Nome)},
                    {SqlRecords.SqlFilter.get(() => Contador_Email)},
                    {SqlRecords.SqlFilter.get(() => Contador_Email2)},
                    {SqlRecords.SqlFilter.get(() => Senha_Bridge)},
                    {SqlRecords.SqlFilter.get(() => DataAlteracao)},
                    {SqlRecords.SqlFilter.get(() => Bot_Ativo)},
                    {SqlRecords.SqlFilter.get(() => Bot_Periodo)},
                    {SqlRecords.SqlFilter.get(() => Bot_Comportamento)},
                    {SqlRecords.SqlFilter.get(() => Email_CC)},
                    {SqlRecords.SqlFilter.get(() => Contador_Email3)},
                    {SqlRecords.SqlFilter.get(() => Contador_Email4)},
                    {SqlRecords.SqlFilter.get(() => Calculo_Custo)},
                    {SqlRecords.SqlFilter.get(() => Ativar_TEF)},
                    {SqlRecords.SqlFilter.get(() => Caminho_TEF)},
                    {SqlRecords.SqlFilter.get(() => Registro_Certificacao)},
                    {SqlRecords.SqlFilter.get(() => NFe_SSL)},
                    {SqlRecords.SqlFilter.get(() => Nome_Contador)},
                    {SqlRecords.SqlFilter.get(() => CPF_Contador)},
                    {SqlRecords.SqlFilter.get(() => CNPJ_Contador)},
                    {SqlRecords.SqlFilter.get(() => CRC_Contador)},
                    {SqlRecords.SqlFilter.get(() => CEP_Contador)},
                    {SqlRecords.SqlFilter.get(() => Endereco_Contador)},
                    {SqlRecords.SqlFilter.get(() => Numero_Contador)},
                    {SqlRecords.SqlFilter.get(() => Complemento_Contador)},
                    {SqlRecords.SqlFilter.get(() => Bairro_Contador)},
                    {SqlRecords.SqlFilter.get(() => Telefone_Contador)},
                    {SqlRecords.SqlFilter.get(() => Email_Contador)},
                    {SqlRecords.SqlFilter.get(() => Cidade_Contador)},
                    {SqlRecords.SqlFilter.get(() => UF_Contador)},
                    {SqlRecords.SqlFilter.get(() => Fuso_Horario)},
                    {SqlRecords.SqlFilter.get(() => NFeTSL12)},
                    {SqlRecords.SqlFilter.get(() => Ind_Atividade)},
                    {SqlRecords.SqlFilter.get(() => Ind_Perfil)},
                    {SqlRecords.SqlFilter.get(() => CodIncidenciaTrib)},
                    {SqlRecords.SqlFilter.get(() => NaturezaPessoaJuridica)},
                    {SqlRecords.SqlFilter.get(() => TipoContribuicaoApurada)},
                    {SqlRecords.SqlFilter.get(() => MDFe_Modelo)},
                    {SqlRecords.SqlFilter.get(() => MDFe_Ambiente)},
                    {SqlRecords.SqlFilter.get(() => TipoEmitente)},
                    {SqlRecords.SqlFilter.get(() => TipoTransportador)},
                    {SqlRecords.SqlFilter.get(() => ModeloTEF)},
                    {SqlRecords.SqlFilter.get(() => XmlBackupUrl)},
                    {SqlRecords.SqlFilter.get(() => XmlPathBackup)},
                    {SqlRecords.SqlFilter.get(() => ForcarEnvioLink)},
                    {SqlRecords.SqlFilter.get(() => CFeModeloEquipamento)},
                    {SqlRecords.SqlFilter.get(() => CFeCodigoAtivacao)},
                    {SqlRecords.SqlFilter.get(() => CFeCodigoVinculacaoSat)},
                    {SqlRecords.SqlFilter.get(() => CFeTamQrCode)},
                    {SqlRecords.SqlFilter.get(() => CFeModeloImpressao)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelTipo)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelCnpj)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelNome)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelEmail)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelFone)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelIdCsrt)},
                    {SqlRecords.SqlFilter.get(() => ResponsavelCsrt)},
                    {SqlRecords.SqlFilter.get(() => TimeoutEnvioNota)},
                    {SqlRecords.SqlFilter.get(() => ModoEnvioNfe)},
                    {SqlRecords.SqlFilter.get(() => ModoEnvioMdfe)},
                    {SqlRecords.SqlFilter.get(() => Ultimo_Codigo_OS)},
                    {SqlRecords.SqlFilter.get(() => CfeVersaoLayout)},
                    {SqlRecords.SqlFilter.get(() => CnpjSoftwareHouse)},
                    {SqlRecords.SqlFilter.get(() => RegimeTributario)},
                    {SqlRecords.SqlFilter.get(() => NfeUltimoNsu)},
                    {SqlRecords.SqlFilter.get(() => TokenConsultaClienteApi)},
                    {SqlRecords.SqlFilter.get(() => LayoutImpressaoNfce__Ide)},
                    {SqlRecords.SqlFilter.get(() => LayoutImpressaoCfe__Ide)},
                    {SqlRecords.SqlFilter.get(() => TokenApiStock)},
                    {SqlRecords.SqlFilter.get(() => SincronizarMoedaCotacao)},
                    {SqlRecords.SqlFilter.get(() => CompanyTokenMercos)},
                    {SqlRecords.SqlFilter.get(() => LayoutImpressaoRecebivel__Ide)},
                    {SqlRecords.SqlFilter.get(() => ValorMinimoDescontoVenda)},
                    {SqlRecords.SqlFilter.get(() => BotZiparArquivos)},
                    {SqlRecords.SqlFilter.get(() => BotVerificaPendencias)},
                    {SqlRecords.SqlFilter.get(() => IdLocalScanntech)},
                    {SqlRecords.SqlFilter.get(() => OperacaoMercos__Codigo)},
                    {SqlRecords.SqlFilter.get(() => NfseUsuario)},
                    {SqlRecords.SqlFilter.get(() => NfseSenha)},
                    {SqlRecords.SqlFilter.get(() => NfseIdCertificado)},
                    {SqlRecords.SqlFilter.get(() => NfseRpsSerie)},
                    {SqlRecords.SqlFilter.get(() => NfseRpsNumero)},
                    {SqlRecords.SqlFilter.get(() => NfseRpsLote)},
                    {SqlRecords.SqlFilter.get(() => NfseTipoIntegracao)},
                    {SqlRecords.SqlFilter.get(() => NfseTokenTerceiro)},
                    {SqlRecords.SqlFilter.get(() => Telefone2)},
                    {SqlRecords.SqlFilter.get(() => EmailComercial)},
                    {SqlRecords.SqlFilter.get(() => Site)},
                    {SqlRecords.SqlFilter.get(() => AutorizadoDefaultDownloadXmlNfe)},
                    {SqlRecords.SqlFilter.get(() => Inicializar)},
                    {SqlRecords.SqlFilter.get(() => TipoDataRelatorio)},
                    {SqlRecords.SqlFilter.get(() => AvisoDiasValidadeCertificado)},
                    {SqlRecords.SqlFilter.get(() => RegimeEspecial)},
                    {SqlRecords.SqlFilter.get(() => Cnae)},
                    {SqlRecords.SqlFilter.get(() => Faixa)},
                    {SqlRecords.SqlFilter.get(() => AtivaContingenciaFSDA)},
                    {SqlRecords.SqlFilter.get(() => SaveWeb)},
                    {SqlRecords.SqlFilter.get(() => Status)},
                    {SqlRecords.SqlFilter.get(() => LogAvancado)},
                    {SqlRecords.SqlFilter.get(() => EixoHorizontalGrade)},
                    {SqlRecords.SqlFilter.get(() => Inativo)},
                    {SqlRecords.SqlFilter.get(() => SenhaTef)},
                    {SqlRecords.SqlFilter.get(() => CresceVendasEmail)},
                    {SqlRecords.SqlFilter.get(() => CresceVendasToken)},
                    {SqlRecords.SqlFilter.get(() => ShipayAccessKey)},
                    {SqlRecords.SqlFilter.get(() => ShipaySecretKey)},
                    {SqlRecords.SqlFilter.get(() => DiaUtilSabado)},
                    {SqlRecords.SqlFilter.get(() => DiaUtilDomingo)},
                    {SqlRecords.SqlFilter.get(() => RegEspTrib)},
                    {SqlRecords.SqlFilter.get(() => NfseAmbiente)},
                    {SqlRecords.SqlFilter.get(() => NfseSerie)},
                    {SqlRecords.SqlFilter.get(() => NfseNumero)},
                    {SqlRecords.SqlFilter.get(() => NfseDps)},
                    {SqlRecords.SqlFilter.get(() => RegApTribSN)},
                    {SqlRecords.SqlFilter.get(() => TokenApiPlacas)}
                    ";
        }
        #endregion

    }
}

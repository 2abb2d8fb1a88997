/*
 * Holds the Portuguese messages for failures around a movement's fiscal documents: issuing,
 * printing, cancelling and voiding NF-e, NFC-e, NFS-e and CF-e-SAT, plus contingency and XML
 * generation. Each is a public const string compiled into its callers. NaoEnvioNotaSituacao and
 * ErroAoGerarDanfse each take one {0} argument, placed after 'Status:' and after the colon
 * respectively.
 */
namespace ConstantManager.Exceptions {
    public class MovimentoNfeExceptionConstant {
        public const string NAO_LOCALIZAMOS_NUM_NOTA = "Não conseguimos localizar o número da nota, verifique se gerou a nota.";
        /// <summary>
        /// Voiding is refused for notes that are cancelled, authorized, already voided or not sent.
        /// </summary>
        public const string NAO_PERMITE_INUTILIZAR_NOTA_CANC = "Não é permitido inutilizar notas Canceladas, Autorizadas, já Inutilizadas ou Não Enviadas.";
        /// <summary>
        /// A movement created at a workstation may send only a pending or contingency document, and
        /// EmissaoDfeBloqueadoNoGalnoVia applies the same rule to web-created movements.
        /// </summary>
        public const string EMISSAO_DFE_MOVIMENTO_GERADO_NA_ESTACAO = "Movimento gerado em uma estação. Só é possivel enviar documento fiscal pendente ou em contingência.";
        public const string NAO_PERMITE_SAT_EM_CONTINGENCIA = "Não é possível emissão de CF-e-SAT em contingência.";
        public const string DOCUMENTO_FISCAL_NAO_AUTORIZADO = "Documento fiscal deve estar autorizado para impressão";
        public const string SEM_XML_GERADO = "Não conseguimos nem gerar o XML, nada para copiar!";
        /// <summary>
        /// Monthly NFS-e quota per branch; the text warns that a license upgrade cannot later be
        /// reversed.
        /// </summary>
        public const string NUMERO_NFSE_EXCEDIDO = "O número de NFS-e mensais foi excedido para essa filial. Entre em contato com o comercial para solicitar um upgrade de licença. Lembre-se que depois não é possível voltar para o limite de emissão atual.";
        public const string ERRO_VALIDAR_TOTAL_NOTAS_EMITIDO = "Validar total de NFSe emitidas";
        public const string NAO_ENCONTRAMOS_SERIAL_NFSE = "Não encontramos serial de NFSe válido";
        public const string TIPO_SERVICO_URL_NAO_IDENTIFICADO_NFE = "Não foi possível identificar o tipo de serviço para a URL de envio da NFe";
        public const string TIPO_SERVICO_URL_NAO_IDENTIFICADO_NFSE = "Não foi possível identificar o tipo de serviço para a URL de envio da NFSe";
        public const string CIDADE_NAO_AUTORIZADA_CANCELAR_NFSE = "A cidade selecionada não é autorizada a cencelar a Nfse. Procure a prefeitura para efetuar o cancelamento.";
        public const string ErroAoGerarNfeJaRegistradaNoBanco = "DF-e já registrada no banco com identificador diferente";
        public const string NfeGeradoDeTrocaComSaidaNaoEfetivada = "Não permitimos enviar DFe de movimento gerado de troca e com Saída não efetivada. Efetive a Saída antes!";
        public const string NfeDeveEstarAutorizadaOuCanceladaParaImpressao = "Nota Fiscal deve estar Autorizada ou Cancelada para impressão";
        /// <summary>
        /// Requires authorization and model 55 together, so an authorized note of another model
        /// still gets this message.
        /// </summary>
        public const string NFeNaoEstaAutorizada = "Nota fiscal deve estar autorizada e estar com o modelo 55";
        public const string CFeNaoAutorizada = "Cupom Fiscal Eletrônico deve estar autorizado para impressão";
        public const string NaoEncontradoMovimentoGeradoDaNfe = "Não foi possível encontrar movimento gerado da NF para a saída";
        /// <summary>
        /// The wording allows an equal start and end, such as 10 to 10, unlike
        /// SequenciaInicialMaiorQueSequenciaFinal in MovimentoExceptionConstant, which asks for a
        /// strictly greater final value.
        /// </summary>
        public const string NfceInicialMaiorQueNfceFinal = "NFC-e final deve ser maior ou igual á inicial!";
        public const string CancelamentoVariasNotasAoMesmoTempo = "Não é possível cancelar várias notas ao mesmo tempo.";
        public const string EmissaoDfeBloqueadoNoGalnoVia = "Movimento gerado no MibeVio web. Só é possivel enviar documento fiscal pendente ou em contingência.";
        public const string NaoEncerrarEmContigencia = "Não é possível fechar esta janela enquanto houver notas em contingência.";
        /// <summary>
        /// Formatting with the status, for example string.Format(NaoEnvioNotaSituacao,
        /// "Cancelada"), ends the text with 'Status: Cancelada'.
        /// </summary>
        public const string NaoEnvioNotaSituacao = "Esta nota não pode ser enviada com o status atual. Status: {0}";
        /// <summary>
        /// The 15-character figure is written into the text, so the message must follow any change
        /// to the length rule.
        /// </summary>
        public const string JustificativaMenorQueOEsperado = "Justificativa deve ter mais de 15 caracteres";
        public const string NaoEnvioNfcParaCnpj = "Não é permitida a emissão de NFC-e para destinatários com CNPJ";

        public const string NfseNacionalPodeTerApenasUmServico = "Movimento precisa de ter apenas um serviço para emissão de NFS-e nacional";
        public const string ErroAoGerarDanfse = "Erro ao gerar DANFSe: {0}";

        /// <summary>
        /// Pair of messages for missing approximate taxes: the simplified-regime text also suggests
        /// filling the ISS percentage on the tax class, while the normal-regime text does not.
        /// </summary>
        public const string TotTribVazioRegimeSimples = "Erro ao gerar os tributos aproximados. Verifique a carga tributária do serviço ou preencha o percentual do ISS na classe de imposto";
        public const string TotTribVazioRegimeNormal = "Erro ao gerar os tributos aproximados. Verifique a carga tributária do serviço";
        public const string ErroServidorAdn = "Erro interno do servidor da ADN";
        public const string EmissaoBloqueada = "Não é possível emitir nota fiscal";
    }
}

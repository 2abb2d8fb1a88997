using System;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        #region [ ENUMERATORS ] 

        #region [ TIPO_MOVIMENTO ] 

        /// <summary>
        /// Tipo do movimento.
        /// </summary>
        public enum TIPO_MOVIMENTO
        {
            /// <summary>
            /// E
            /// </summary>
            [System.ComponentModel.Description("E")]
            ENTRADA = 'E',
            /// <summary>
            /// S
            /// </summary>
            [System.ComponentModel.Description("S")]
            SAIDA = 'S',
            /// <summary>
            /// C
            /// </summary>
            [System.ComponentModel.Description("C")]
            CONTAGEM = 'C',
            /// <summary>
            /// T
            /// </summary>
            [System.ComponentModel.Description("T")]
            TRANSFERENCIA = 'T',
            /// <summary>
            /// I
            /// </summary>
            [System.ComponentModel.Description("I")]
            INDUSTRIA = 'I',
            /// <summary>
            /// M
            /// </summary>
            [System.ComponentModel.Description("M")]
            MDFE = 'M',
            /// <summary>
            /// Stored as the character code of 'P', as for the other members of this enum; the
            /// Description text matches that character, so both the numeric value and the
            /// description carry the same code.
            /// </summary>
            [System.ComponentModel.Description("P")]
            Producao = 'P',
            /// <summary>
            /// A
            /// </summary>
            [System.ComponentModel.Description("A")]
            AjusteOuComplementarEntrada = 'A',
            /// <summary>
            /// B
            /// </summary>
            [System.ComponentModel.Description("B")]
            AjusteOuComplementarSaida = 'B'
        }

        #endregion

        #region [ TIPO_ATUALIZACAO_ITEM ]

        /// <summary>
        /// Tipo da atualização dos itens.
        /// </summary>
        public enum TIPO_ATUALIZACAO_ITEM
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Incrementar quantidades")]
            Soma = INCREMENTAR,
            /// <summary>
            /// NONE is 0, so default(TIPO_ATUALIZACAO_ITEM) lands here; its empty description
            /// leaves nothing to show for this member where descriptions are displayed.
            /// </summary>
            [System.ComponentModel.Description("")]
            NONE = 0,
            [System.ComponentModel.Description("Atualizar quantidades")]
            ATUALIZAR = 1,
            [System.ComponentModel.Description("Incrementar quantidades")]
            INCREMENTAR = 2,
            [System.ComponentModel.Description("Atualizar quantidades")] SUBTRAIR = ATUALIZAR,
            [System.ComponentModel.Description("Incrementar quantidades")] INSERIR = INCREMENTAR,
            [System.ComponentModel.Description("Incrementar quantidades")] ADICIONAR = INCREMENTAR,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Atualizar quantidades")] Atualizado = ATUALIZAR,
        }
        #endregion

        #region [ TIPO_CONTAGEM ]

        /// <summary>
        /// Tipo de contagem
        /// </summary>
        public enum TIPO_CONTAGEM
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Incrementar estoque")]
            Entrada = INCREMENTAR,
            /// <summary>
            /// The blank value is the space character, not zero, so default(TIPO_CONTAGEM) is 0 and
            /// matches no member; code that needs "no mode" must use None explicitly.
            /// </summary>
            [System.ComponentModel.Description("")]
            None = ' ',
            /// <summary>
            /// Stored as the character code of 'A', unlike TIPO_ATUALIZACAO_ITEM.ATUALIZAR which is
            /// 1; the two enums describe similar choices but their numbers do not match and cannot
            /// be cast into each other.
            /// </summary>
            [System.ComponentModel.Description("Atualizar estoque")]
            ATUALIZAR = 'A',
            [System.ComponentModel.Description("Incrementar estoque")]
            INCREMENTAR = 'I',
            [System.ComponentModel.Description("Atualizar estoque")] CONTAGEM_SIMPLES = ATUALIZAR,
            [System.ComponentModel.Description("Incrementar estoque")] PARCIAL = INCREMENTAR,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Incrementar estoque")] SALVAR_SEM_CONFERIR = INCREMENTAR,
        }
        #endregion

        #region [ TIPO_EMISSAO ]
        
        /// <summary>
        /// Tipo de emissão da NF (própria/terceiros).
        /// </summary>
        public enum TIPO_EMISSAO
        {
            /// <summary>
            /// PROPRIO is 0, so an unset TIPO_EMISSAO reads as the issuer's own invoice.
            /// </summary>
            [System.ComponentModel.Description("Emissão própria")]
            PROPRIO = 0,
            [System.ComponentModel.Description("Terceiros")]
            TERCEIROS = 1,

            // Whether the movement has an invoice of its own (fiscal, the issuer's own emission)
            // or none (a pre-sale or a typed-in entry note: a third party's), as the SPED and
            // SINTEGRA code compares them with PROPRIO and TERCEIROS.
            [System.ComponentModel.Description("Fiscal")]
            FISCAL = PROPRIO,
            [System.ComponentModel.Description("Fiscal")]
            NORMAL = FISCAL,
            [System.ComponentModel.Description("Pré-venda")]
            PRE_VENDA = TERCEIROS,
            [System.ComponentModel.Description("Pré-venda")]
            NOTA_ACERTO = PRE_VENDA,
            // The names the SPED and SINTEGRA code uses for the same values.
            [System.ComponentModel.Description("Emissão própria")]
            Propria = PROPRIO,
            [System.ComponentModel.Description("Emissão própria")]
            Proprio = PROPRIO,
            [System.ComponentModel.Description("Terceiros")]
            Terceiros = TERCEIROS,
        }

        #endregion

        #region [ LIBERAR_MOVIMENTO ] 

        /// <summary>
        /// Flag para liberar ou não o movimento.
        /// </summary>
        public enum LIBERAR_MOVIMENTO
        {
            // The names callers also use for these values.
            NAO = INATIVO,
            Pendente = BLOQUEADO,
            Manuseado = LIBERADO,
            ManuseadoAsterisco = LIBERADO,
            COMPLETO = LIBERADO,
            DIFERENCA = BLOQUEADO,
            FAZIA_PARTE_DE_UM_MULTI_NF = CANCELADO_LIBERACAO,
            /// <summary>
            /// Values are explicit; any stored or compared number depends on them, so new states
            /// should take new numbers instead of renumbering these.
            /// </summary>
            INATIVO = 0,
            BLOQUEADO = 1,
            LIBERADO = 2,
            CANCELADO_LIBERACAO = 3,
            // The names the Estoque screens use for the same values.
            Preenchido = LIBERADO,
            none = INATIVO,
            NORMAL = INATIVO,
            INSERIDO = INATIVO,
            aguarda = BLOQUEADO,
            liberado = LIBERADO,
            L_SERVIDOR = LIBERADO,
            SINCRONIZADO = LIBERADO,
            VENDA_OK = LIBERADO,
            reprovado = CANCELADO_LIBERACAO,
            C_L_SERVIDOR = CANCELADO_LIBERACAO,
            // The names the Gourmet's callers use: its receipt's save changes no release state (as the PDV's NenhumaAcao)
            LIBERA_SAIDA = INATIVO,
            // The names the PDV's callers use
            MANUTENCAO = INATIVO,
            NenhumaAcao = INATIVO
        }
        #endregion

        #region [ FILTRO_ITENS ] 

        /// <summary>
        /// Enumerador de Confirmação ou nao do movimento
        /// </summary>
        public enum FILTRO_ITENS
        {

            TODOS = 0,

            EFETIVADOS = 1,

            NAO_EFETIVADOS = 2,

            GERADO_MOVIMENTO = 3,

            NAO_GERADO_MOVIMENTO = 4,
            TODOS_ITENS = TODOS,
            ITENS_EFETIVADOS = EFETIVADOS,
            ITENS_NAO_EFETIVADOS = NAO_EFETIVADOS,
            ITENS_GERADO_MOVIMENTO = GERADO_MOVIMENTO,
            ITENS_NAO_GERADO_MOVIMENTO = NAO_GERADO_MOVIMENTO
        }

        #endregion

        #region [ TIPO_PEDIDO ]

        /// <summary>
        /// Tipo de pedido.
        /// </summary>
        public enum TIPO_PEDIDO
        {
            // The names callers also use for these values.
            Agrupador = AGRUPADO,
            Divisor = POR_FILIAL,
            AGRUPADO = 0,
            /// <summary>
            /// The value -1 sits below the default, so default(TIPO_PEDIDO) is AGRUPADO; a caller
            /// that never sets the type gets grouped orders.
            /// </summary>
            POR_FILIAL = -1,
            // The names the Estoque screens use for the same values.
            Compra = AGRUPADO,
            Cotacao = POR_FILIAL,
        }

        #endregion

        #region [ SITUACAO_MOVIMENTO ]
        /// <summary>
        /// Enumerador de situação do movimento
        /// </summary>
        public enum SITUACAO_MOVIMENTO
        {
            /// <summary>
            /// Todos
            /// </summary>
            [System.ComponentModel.Description("Todos")]
            TODOS = -1,
            /// <summary>
            /// Não informado
            /// </summary>
            [System.ComponentModel.Description("Não informado")]
            NONE = 0,
            /// <summary>
            /// Pendente
            /// </summary>
            [System.ComponentModel.Description("Pendente")]
            PENDENTE = 1,
            /// <summary>
            /// Aguardando pagamento
            /// </summary>
            [System.ComponentModel.Description("Aguardando pagamento")]
            AGUARDANDO_PAGAMENTO = 2,
            /// <summary>
            /// Embalado
            /// </summary>
            [System.ComponentModel.Description("Embalado")]
            EMBALADO = 3,
            /// <summary>
            /// Pronto para entrega
            /// </summary>
            [System.ComponentModel.Description("Pronto para entrega")]
            PRONTO_PARA_ENTREGA = 4,
            /// <summary>
            /// Entregue
            /// </summary>
            [System.ComponentModel.Description("Entregue")]
            ENTREGUE = 5,
            /// <summary>
            /// Saiu para entrega
            /// </summary>
            [System.ComponentModel.Description("Saiu para entrega")]
            SAIU_PARA_ENTREGA = 6,
            /// <summary>
            /// Cancelado
            /// </summary>
            [System.ComponentModel.Description("Cancelado")]
            CANCELADO = 7,
            /// <summary>
            /// Pronto para embalar
            /// </summary>
            [System.ComponentModel.Description("Pronto para embalar")]
            PRONTO_PARA_EMBALAR = 8,
            /// <summary>
            /// Conferido
            /// </summary>
            [System.ComponentModel.Description("Conferido")]
            CONFERIDO = 9,
            /// <summary>
            /// Aguardando conferência
            /// </summary>
            [System.ComponentModel.Description("Aguardando conferência")]
            AGUARDANDO_CONFERENCIA = 10,
            /// <summary>
            /// Recusado
            /// </summary>
            [System.ComponentModel.Description("Recusado")]
            RECUSADO = 11,
            /// <summary>
            /// Finalizado
            /// </summary>
            [System.ComponentModel.Description("Finalizado")]
            FINALIZADO = 12,
            /// <summary>
            /// Integrado
            /// </summary>
            [System.ComponentModel.Description("Integrado")]
            INTEGRADO = 13,
            /// <summary>
            /// Conferindo
            /// </summary>
            [System.ComponentModel.Description("Conferindo")]
            Conferindo = 14,
            /// <summary>
            /// Preparacao
            /// </summary>
            [System.ComponentModel.Description("Preparação")]
            Preparacao = 15,
            /// <summary>
            /// AguardandoEntregador
            /// </summary>
            [System.ComponentModel.Description("Aguardando entregador")]
            AguardandoEntregador = 16,
            /// <summary>
            /// Alteração End. Pendente
            /// </summary>
            [System.ComponentModel.Description("Alteração end. pendente")]
            AlteracaoEnderecoPendente = 17,
            /// <summary>
            /// Aguardando cancelamento do Entregador
            /// </summary>
            [System.ComponentModel.Description("Solicitando canc. entregador")]
            AguardandoCancelamentoEntregador = 18,
            /// <summary>
            /// Pedido cancelado pelo Ifood
            /// </summary>
            [System.ComponentModel.Description("Cancelado no Ifood")]
            CanceladoIfood = 19,
            [System.ComponentModel.Description("Finalizado")] Finalizado = FINALIZADO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Conferido")] CONFERENCIA_FINALIZADA = CONFERIDO,
            [System.ComponentModel.Description("Conferindo")] CONFERENCIA_INICIANDO = Conferindo,
            [System.ComponentModel.Description("Conferido")] EFETIVADO_CONFERIDO = CONFERIDO,
        }
        #endregion

        #region [ TRANSPORTE_POR ]

        /// <summary>
        /// Enum para indicar se o tipo de transporte será por Emitente, Destinatário ou sem frete. 
        /// </summary>
        public enum TRANSPORTE_POR
        {
            /// <summary>
            /// E
            /// </summary>
            [System.ComponentModel.Description("E")]
            EMITENTE = 'E',
            /// <summary>
            /// D
            /// </summary>
            [System.ComponentModel.Description("D")]
            DESTINATARIO = 'D',
            /// <summary>
            /// T
            /// </summary>
            [System.ComponentModel.Description("T")]
            TERCEIROS = 'T',
            /// <summary>
            /// O
            /// </summary>
            [System.ComponentModel.Description("O")]
            SEM_FRETE = 'O',
            [System.ComponentModel.Description("T")] TRANSPORTADOR = TERCEIROS,
            [System.ComponentModel.Description("E")] REMETENTE_EMITENTE = EMITENTE,
            [System.ComponentModel.Description("D")] DESTINATARIO_REMETENTE = DESTINATARIO
        }
        #endregion

        #region [ TIPO_RELATORIO_EXPORT_NF ]
        /// <summary>
        /// Enums para selecionar o tipo de exportação no grid.
        /// </summary>
        public enum TIPO_RELATORIO_EXPORT_NF
        {
            /// <summary>
            /// Each member's value is the character code of the letter in its description, so
            /// casting to char yields the same letter.
            /// </summary>
            [System.ComponentModel.Description("C")]
            COMPLETO = 'C',
            [System.ComponentModel.Description("X")]
            EXPORTAR_XML = 'X',
            PERSONALIZADO = 'P',
            [System.ComponentModel.Description("C")] TUDO = COMPLETO,
            // The names the Gourmet's callers use
            XmlZip = 900,
            // The name the PDV's bot uses for the complete export (XML and PDF files).
            [System.ComponentModel.Description("C")] ArquivosXMLPDF = COMPLETO
        }
        #endregion

        #region [ INDICADOR_IE ] 

        public enum INDICADOR_IE
        {
            /// <summary>
            /// Values 1 and 9 are explicit and are not contiguous with the implicit member below;
            /// do not treat this enum as a dense range.
            /// </summary>
            CONTRIBUINTE_ICMS = 1,
            /// <summary>
            /// Implicitly takes the value 2, one more than CONTRIBUINTE_ICMS; inserting a member
            /// between these two would shift it, so give it an explicit value if the list is
            /// reordered.
            /// </summary>
            CONTRIBUINTE_ISENTO,
            NAO_CONTRIBUINTE = 9
        }
        #endregion

        #region [ FiltroDataEntradaSpedSintegraEnumerator ]

        /// <summary>
        /// Starts at 1, so default(FiltroDataEntradaSpedSintegraEnumerator) is 0 and matches no
        /// member; callers must pick a date source explicitly.
        /// </summary>
        public enum FiltroDataEntradaSpedSintegraEnumerator
        {
            [System.ComponentModel.Description("Gravação")]
            Gravacao = 1,
            [System.ComponentModel.Description("Emissão nota (original)")]
            EmissaoNota = 2,
            /// <summary>
            /// The member name says authorisation while the description shows only "Recebimento";
            /// screens that list descriptions display the shorter text.
            /// </summary>
            [System.ComponentModel.Description("Recebimento")]
            AutorizacaoRecebimento = 3,
            // The names the SPED and SINTEGRA code uses for the same values.
            [System.ComponentModel.Description("Emissão nota (original)")]
            NotaEntradaEmissao = EmissaoNota,
            [System.ComponentModel.Description("Recebimento")]
            NotaEntradaRecebimento = AutorizacaoRecebimento,
            [System.ComponentModel.Description("Emissão nota (original)")]
            DATA_ENTRADA = EmissaoNota,
            [System.ComponentModel.Description("Recebimento")]
            DATA_RECEBIMENTO_PRODUTO = AutorizacaoRecebimento,
            [System.ComponentModel.Description("Recebimento")]
            CHAVE_ACESSO = AutorizacaoRecebimento,
            [System.ComponentModel.Description("Gravação")]
            DATA_EMISSAO = Gravacao,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Gravação")] DataEntradaStrategy = Gravacao,
        }
        #endregion

        #region [ CODIGO_UNIDADE_MEDIDA_MDFE ]

        /// <summary>
        /// Starts at 1, so a zero value matches no unit and the weight unit must always be set
        /// explicitly.
        /// </summary>
        public enum CODIGO_UNIDADE_MEDIDA_MDFE
        {
            KG = 1,
            TON = 2
        }
        #endregion

        #region [ TIPO_BUSCA_MOVIMENTO ]
        public enum TIPO_BUSCA_MOVIMENTO
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Efetivado")]
            CONSIDERAR_EFETIVADOS = EFETIVADOS,
            [System.ComponentModel.Description("Efetivado")]
            EFETIVADO = EFETIVADOS,
            [System.ComponentModel.Description("Efetivado")]
            Efetivado = EFETIVADOS,
            [System.ComponentModel.Description("Efetivado")]
            efetivado = EFETIVADOS,
            [System.ComponentModel.Description("Todos não apagados")]
            CONSIDERAR_TODOS = TODOS,
            [System.ComponentModel.Description("Todos não apagados")]
            todos = TODOS,
            [System.ComponentModel.Description("Todos não apagados")]
            NONE = TODOS,
            [System.ComponentModel.Description("Desefetivado")]
            CONSIDERAR_EFETIVADOS_DESEFETIVADOS = DESEFETIVADOS,
            [System.ComponentModel.Description("Desefetivado")]
            DESEFETIVADO = DESEFETIVADOS,
            [System.ComponentModel.Description("Desefetivado")]
            Desefetivado = DESEFETIVADOS,
            [System.ComponentModel.Description("Desefetivado")]
            desefetivado = DESEFETIVADOS,
            [System.ComponentModel.Description("Não efetivado")]
            CONSIDERAR_DESEFETIVADOS = NAO_EFETIVADOS,
            [System.ComponentModel.Description("Não efetivado")]
            NaoEfetivado = NAO_EFETIVADOS,
            [System.ComponentModel.Description("Não efetivado")]
            naoEfetivado = NAO_EFETIVADOS,
            [System.ComponentModel.Description("Não efetivado")]
            PENDENTES = NAO_EFETIVADOS,
            [System.ComponentModel.Description("Não efetivado")]
            Ativo = NAO_EFETIVADOS,
            [System.ComponentModel.Description("Desefetivado")]
            Cancelado = DESEFETIVADOS,
            [System.ComponentModel.Description("Apagado")]
            CONSIDERAR_SOMENTE_REPROVADOS = Apagado,
            [System.ComponentModel.Description("Efetivado")]
            APENAS_EMBALADOS = EFETIVADOS,
            [System.ComponentModel.Description("Todos não apagados")]
            EMBALADOS = TODOS,
            [System.ComponentModel.Description("Todos não apagados")]
            TODOS = 0,
            [System.ComponentModel.Description("Efetivado")]
            EFETIVADOS = 1,
            [System.ComponentModel.Description("Não efetivado")]
            NAO_EFETIVADOS = 2,
            [System.ComponentModel.Description("Desefetivado")]
            DESEFETIVADOS = 3,
            /// <summary>
            /// The member name uses different casing from the rest of this enum; references must
            /// use Apagado exactly.
            /// </summary>
            [System.ComponentModel.Description("Apagado")]
            Apagado = 4,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Efetivado")] Efetivada = EFETIVADOS,
            [System.ComponentModel.Description("Todos não apagados")] ListarTodos = TODOS,
            [System.ComponentModel.Description("Todos não apagados")] Operacao = TODOS,

            [System.ComponentModel.Description("Apagado")] Apagada = Apagado,
            [System.ComponentModel.Description("Desefetivado")] Cancelada = DESEFETIVADOS,
            [System.ComponentModel.Description("Todos não apagados")] NAO_TRATADA = TODOS,
            [System.ComponentModel.Description("Todos não apagados")] PORTIPOEPERIODO = TODOS
        } 
        #endregion

        #region [ TIPO_TRATAMENTO_MOVIMENTO ]
        /// <summary>
        /// Starts at 1, so default(TIPO_TRATAMENTO_MOVIMENTO) is 0 and matches neither SAIDAS nor
        /// OS.
        /// </summary>
        public enum TIPO_TRATAMENTO_MOVIMENTO
        {
            // The names callers also use for these values.
            SAIDAS = 1,
            OS = 2,
            TESOURARIA_DETALHADO = 3,
            VENDA = SAIDAS,
            Saida = SAIDAS,
            MOVIMENTO = SAIDAS,
            Movimento = SAIDAS,
            OrdemServico = OS,
            ORDEM_SERVICO = OS,
            ListHistoricoCliente = TESOURARIA_DETALHADO
        }
        #endregion

        #endregion
    }
}

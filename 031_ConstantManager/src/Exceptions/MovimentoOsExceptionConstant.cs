/*
 * Supplies the Portuguese messages for service-order movement checks: required fields, open or
 * closed state, custom fields, code lookup, closing situation and closing date. All are public
 * const strings, read by class name and compiled into callers.
 */
namespace ConstantManager.Exceptions {
    public class MovimentoOsExceptionConstant {
        public const string EXCEPTION_MOVIMENTO_OS_IDE = "Não foi gerado identificador para o Movimento OS.";
        public const string EXCEPTION_MOVIMENTO_OS_PROBLEMA_RELATADO = "Problema relatado é obrigatório.";
        /// <summary>
        /// The OS code is required only outside bridge mode, matching
        /// SEQUENCIA_OBRIGATORIA_MODO_BRIDGE for sequences.
        /// </summary>
        public const string EXCEPTION_MOVIMENTO_OS_CODIGO_OS = "Código de OS é obrigatório fora do modo Bridge.";
        public const string EXCEPTION_MOVIMENTO_OS_SITUACAO = "Situação da OS é obrigatória.";
        public const string EXCEPTION_MOVIMENTO_OS_TIPO = "Tipo da OS é obrigatória.";
        public const string EXCEPTION_MOVIMENTO_OS_PRIORIDADE = "Prioridade da OS é obrigatória.";
        /// <summary>
        /// This constant and the next two cover order state: already closed, not yet closed, and no
        /// changes allowed once closed.
        /// </summary>
        public const string EXCEPTION_MOVIMENTO_OS_JA_FECHADO = "Ordem de serviço já se encontra fechada.";
        public const string EXCEPTION_MOVIMENTO_OS_NAO_FECHADO = "Ordem de serviço não se encontra fechada";
        public const string EXCEPTION_MOVIMENTO_ALTERAR_OS_FECHADO = "Não é possível alterar ordem de serviço fechada";
        public const string EXCEPTION_MOVIMENTO_OS_NAO_ENCONTRADO = "Encontre ou grave um movimento de ordem de serviço antes";
        public const string CAMPO_PERSONALIZADO_OBRIGATORIO = "O campo personalizado foi marcado como obrigatório.";
        public const string TIPO_CAMPO_PERSONALIZADO_INVALIDO = "O tipo do campo personalizado está inválido.";

        public const string InformeCodigoOS = "Informe um código de OS";
        public const string codigoNaoCorrespondeOS = "Código não corresponde a uma ordem de serviço.";
        public const string ClienteNaoInformado = "Não foi possível selecionar o cliente para pesquisa de histórico";

        /// <summary>
        /// The literal ends in a space, which stays part of the value, for instance when it is
        /// concatenated.
        /// </summary>
        public const string CampoPersonalizadoVazio = "Informe um valor para campo 1 personalizado ";

        /// <summary>
        /// Closing rules: the order must be closed before its financial entries are made effective,
        /// and the closing situation must exist, be active and have a default configured.
        /// </summary>
        public const string FecheOrdemServicoParaEfetivarFinanceiro = "Feche a ordem de serviço para efetivar o financeiro";
        public const string SituacaoInativo = "Situação de fechamento está inativa";
        public const string SituacaoNaoEncontrada = "Situação não encontrada";
        public const string SituacaoNaoConfigurada = "É necessário configurar uma situação padrão para fechamento de O.S.";
        public const string OperacaoNaoOS = "A operação selecionada não é de ordem de serviço";

        public const string InformeDataOS = "Informe uma data para fechamento da O.S";
    }
}

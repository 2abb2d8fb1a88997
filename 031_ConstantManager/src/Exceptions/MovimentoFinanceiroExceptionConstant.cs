/*
 * Lists the Portuguese messages for payment and installment checks on a movement: zero or invalid
 * values, required due dates, card and check details, change, pending amounts, TEF and pix
 * outcomes. All are public const strings read through the class name, so their text is compiled
 * into each caller. Only FaltaReceber takes a format argument.
 */
namespace ConstantManager.Exceptions {
    public class MovimentoFinanceiroExceptionConstant {
        public const string PARCELA_VALOR_ZERO = "Valor de uma ou mais parcelas igual a 0";
        /// <summary>
        /// The R$ 0,01 threshold is written into the text, so a change to that limit needs this
        /// message changed too.
        /// </summary>
        public const string CHEQUE_VALOR_INVALIDO = "O valor dos cheques deve ser superior a R$ 0,01.";

        public const string METODO_PAGAMENTO_NAO_IMPLEMENTADO = "Método de pagamento não implementado.";
        public const string MOVIMENTO_IDE = "Não possui identificador para o movimento";
        public const string TIPO_OBRIGATORIO = "Tipo financeiro é obrigatório.";
        public const string VENCIMENTO_OBRIGATORIO = "Vencimento é obrigatório.";
        public const string VENCIMENTO_ANTERIOR_DATA_ATUAL = "Vencimento anterior a data atual.";
        public const string FORMA_PAGAMENTO_INATIVA = "Forma de pagamento Inativa.";
        public const string ADMINISTRADORA_CARTAO_OBRIGATORIO = "Administradora é obrigatório para recebimento em cartão";
        public const string BANCO_OBRIGATORIO = "Banco é obrigatório para recebimento em cheque";
        public const string QTDE_CARTAO_ZERADA = "Recebimento tipo cartão e com qtde zerada";
        public const string TEF_NAO_AUTORIZADA = "Operação de TEF não autorizada.";
        public const string ESCOLHA_UMA_OPCAO_TROCO = "Escolha uma opção de troco.";
        public const string VALOR_RECEBIDO_NAO_PODE_SER_MENOR_QUE_O_VALOR_CALCULADO = "Valor não pode ser menor que o valor calculado";
        public const string EXISTEM_VALORES_PENDENTES = "Existem valores pendentes a receber";
        public const string ValorInvalido = "Valor inválido para a forma de pagamento escolhida.";

        /// <summary>
        /// The \n escape is a line feed, so the message shows on two lines wherever line breaks are
        /// honoured.
        /// </summary>
        public const string PagamentoDivergente = "Total de pagamentos divergente. \nA venda pode ter sido alterada em outro terminal, tente recarrega-la.";
        public const string AdministradoraCartaoPix = "Administradora é obrigatória para o recebimento em pix";
        public const string DescontoFormaPagamentoInvalido = "Desconto inválido na forma de pagamento";
        public const string ValorAPagarIgualAZero = "O valor a pagar deve ser maior do que zero";
        /// <summary>
        /// The currency symbol is already part of the text, so the argument should carry the amount
        /// alone: string.Format(FaltaReceber, "10,50") yields 'Falta receber R$ 10,50'.
        /// </summary>
        public const string FaltaReceber = "Falta receber R$ {0}";
        public const string CartaoSemAdministradoraOuTefSemProcessamento = "Existe cartão sem administradora ou TEF sem processamento adicionado no movimento";

        public const string OperacaoPixCancelada = "Operação pix cancelada";
        public const string ErroAoEstornarPix = "Erro ao estornar pix. Tente novamente.";
        public const string OperacaoCancelada = "Operação cancelada";
    }
}

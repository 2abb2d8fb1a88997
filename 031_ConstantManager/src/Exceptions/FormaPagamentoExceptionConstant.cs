/*
 * Holds Portuguese messages for payment method configuration and installment validation as public
 * const strings. Several end in a colon, or a colon and space, so that a value can be appended,
 * and several state numeric limits as literal text.
 */
namespace ConstantManager.Exceptions
{
    public class FormaPagamentoExceptionConstant
    {
        /// <summary>
        /// By wording, Usar como entrada and Obrigar entrada are mutually exclusive flags on one
        /// payment method.
        /// </summary>
        public const string NAO_PODE_USAR_E_OBRIGAR_ENTRADA = "Não pode marcar forma como Usar como entrada e Obrigar entrada.";
        public const string COM_ENTRADA_NAO_PODE_PARCELAR = "Forma marcada como entrada não pode permitir parcelar.";
        /// <summary>
        /// By wording, a minimum entry percentage is only accepted when entry is mandatory.
        /// </summary>
        public const string PERCENTUAL_MINIMO_SEM_ENTRADA_OBRIGATORIA = "Não permite % mínimo de entrada sem entrada obrigatória.";
        public const string PARCELA_OBRIGATORIA = "Parcela é obrigatório";
        public const string PERCENTUAL_MINIMO_NAO_PODE_SER_NEGATIVO = "Percentual mínimo não pode ser negativo.";
        public const string COM_ENTRADA_NAO_PODE_JURO_DESC = "Forma marcada como entrada não pode permitir Juros ou Desconto.";
        /// <summary>
        /// Uses the Brazilian comma decimal separator, so 99,99% reads as 99.99 percent;
        /// PERCENTUAL_MINIMO_SUPERIOR_99 states a different limit of 99%.
        /// </summary>
        public const string PARCELA_COM_DESCONTO_SUPERIOR_99_PERC = "Parcela com desconto superior a 99,99%";

        public const string MOVIMENTO_POSSUI_ITENS_OUTRAS_TABELAS = "Movimento possui produtos em tabela não permitida nessa forma.";

        public const string VALOR_ENTRADA_INVALIDO = "Valor entrada inválido.";
        public const string ValorFinalDestaParcelaInvalido = "Valor final desta parcela inválido.";
        /// <summary>
        /// This and PARCELA_COM_DESCONTO_INVALIDO end in a colon without a space, while
        /// ABAIXO_VALOR_MINIMO ends with a colon and a space, so ABAIXO_VALOR_MINIMO + "10,00"
        /// gives Abaixo do valor mínimo: 10,00.
        /// </summary>
        public const string PARCELA_COM_JUROS_INVALIDO = "Parcela com Juros inválido:";
        public const string PARCELA_COM_DESCONTO_INVALIDO = "Parcela com Desconto inválido:";
        public const string ABAIXO_VALOR_MINIMO = "Abaixo do valor mínimo: ";
        public const string CHEQUE_COM_ENTRADA_NAO_PODE_PARCELAR = "Cheque com entrada não pode parcelar.";
        public const string ESSE_TIPO_NAO_PERMITE_ENTRADA = "Esse tipo de forma não permite entrada obrigatória.";
        public const string PERCENTUAL_MINIMO_SUPERIOR_99 = "Percentual mínimo não pode ser superior a 99%.";
        public const string FORMA_NAO_CONFIGURADA = "Forma de pagamento não configurada corretamente.";
        public const string INATIVO_NAO_PERMITE_USO = "Forma de pagamento está inativa.";
        public const string VALOR_MINIMO_ACEITO_NAO_PODE_NEGATIVO = "Valor mínimo aceito não pode ser negativo.";
        public const string SEM_ENTRADA_CONFIGURADA = "Sem opção de entrada configurada.";
        public const string VIAS_TEF_INVALIDO = "Número de vías ínválido para o TEF.";
        /// <summary>
        /// The identifier contains an accented letter, which C# allows, so code referencing it must
        /// spell it with the accent.
        /// </summary>
        public const string CODIGO_INTEGRACAO_JÁ_EXISTENTE = "O código da integração deve ser único para cada forma de pagamento.";
        public const string SEM_FORMA_PAGAMENTO_TEF = "Não foi selecionado uma forma de pagamento para o TEF.";
        public const string SemAdministradoraTef = "Não foi selecionado uma administradora para o TEF.";
        public const string PagamentoCartaoPixSemAdministradora = "Forma de pagamento pix tem que ter uma administradora que esteja marcada com pix";
        public const string FormaPagamentoNaoSelecionada = "É necessário selecionar uma forma de pagamento";
    }
}

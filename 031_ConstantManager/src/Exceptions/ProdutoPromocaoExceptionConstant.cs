/*
 * Collects the Portuguese error texts for product promotions as public string constants. They
 * cover date, hour and quantity checks, discount and price-table checks, and failures to load or
 * remove promotions. The class has no methods or state. Its only behaviour is the text each
 * constant yields when a caller raises or displays it.
 */
namespace ConstantManager.Exceptions
{
    public class ProdutoPromocaoExceptionConstant
    {
        /// <summary>
        /// Ends with a colon and a space, so any text a caller appends, such as an item code,
        /// follows the colon directly.
        /// </summary>
        public const string NAO_POSSIVEL_CARREGAR_LISTA_PROMO = "Não consegui carregar a lista de promoção do item: ";
        public const string PRECO_TOTAL_APLICADO_PROMO_MAIOR_ZERO = "Preço Total aplicado a promoção deve ser maior do que zero";
        public const string NAO_ENCONTRAMOS_SERIAL = "Não foi encontrado serial para o módulo de Promoção, verifique!";
        public const string IMPOSSIVEL_REMOVER_PROMOCAO_SCANNTECH = "Não é possível remover promoções Scanntech. Rejeite-a pelo Clube de Promoções e sincronize o Bridge!";
        public const string DATAS_OBRIGATORIAS = "Data inicial e final são obrigatórias.";
        public const string DATA_FINAL_MENOR_INICIAL = "Data final não pode ser menor que a data inicial.";
        public const string HORA_FINAL_MENOR_INICIAL = "Hora final não pode ser menor que a hora inicial.";
        public const string CONFLITO_PERIODO = "Conflito no período informado, verifique.";
        public const string CONFLITO_QTDE = "Conflito na quantidade informada, verifique.";
        public const string DATAS_PREENCHIDAS_ATACAREJO = "Data inicial e final não devem ser preenchidas no Atacarejo.";
        public const string QTDE_OBRIGATORIA = "Qtde é obrigatória.";
        /// <summary>
        /// The trailing "..." is part of the string itself, so it appears literally wherever this
        /// message is shown.
        /// </summary>
        public const string CONFLITO_CONDICOES_ATACAREJO = "Não é permitido mais de uma condição promocional para Atacarejo - a cada...";
        public const string PERCENTUAL_OU_VALOR_OBRIGATORIO = "Um percentual ou valor de desconto deve ser preenchido.";
        public const string TABELA_PRECO_OBRIGATORIA = "Tabela de preço é obrigatória.";
        public const string QTDE_LEVAR_MAIOR_QTDE = "A quantidade a levar deve ser maior que a quantidade a pagar.";
        public const string PrecoCalculadoIgualZero = "Preço calculado na promoção não pode ser menor ou igual a zero";
        public const string PromocoesAtivas = "Já existem promoções ativas para estes produtos!";
        public const string PercentualInvalido = "Percentual inválido!";
    }
}

/*
 * Holds Portuguese message constants for Gourmet settings and operations: missing defaults, idle
 * time range, delivery and couvert conditions, period rules, and pix withdrawal data. Callers read
 * them through the class name, and as const values they are compiled into each caller.
 */
namespace ConstantManager.Exceptions
{
    public class GourmetExceptionConstant
    {
        /// <summary>
        /// The default-lookup messages share one form, each reporting that a default could not be
        /// set: price table, ordering, sectors, operation, branch and customer.
        /// </summary>
        public const string GOURMET_CONFIG_NAO_ENCONTRADO = "Não foi possível identificar as configurações do Gourmet.";
        public const string TABELA_PADRAO_NAO_ENCONTRADO = "Não foi possível definir a tabela de preço padrão.";
        public const string ORDEM_PADRAO_NAO_ENCONTRADA = "Não foi possível definir a ordenação padrão.";
        public const string SETOR_PADRAO_NAO_ENCONTRADA = "Não foi possível definir os setores padrão.";
        public const string OPERACAO_PADRAO_NAO_ENCONTRADA = "Não foi possível definir a operação padrão.";
        public const string FILIAL_PADRAO_NAO_ENCONTRADA = "Não foi possível definir a filial padrão.";
        public const string CLIENTE_PADRAO_NAO_ENCONTRADO = "Não foi possível definir o cliente padrão.";
        public const string IMPRESSAO_AUTO_ITEM_NAO_DEFINIDA = "Não foi possível identificar a configuração de impressão automática de itens.";
        /// <summary>
        /// The 0 to 9999 range lives only in this text, so if the limit checked elsewhere changes,
        /// this message must be edited to match.
        /// </summary>
        public const string TEMPO_OCIOSIDADE_INVALIDO = "Selecione um intervalo para o tempo de ociosidade entre 0 e 9999.";
        public const string DELIVERY_DESATIVADO_PARA_SELECAO_ENTREGADOR = "Necessário ativar o delivery para habilitar a seleção de entregador.";
        public const string COBRANCA_COUVERT_DESATIVADA = "A cobrança de couvert não está ativa no momento.";
        public const string SolicitarCpfCnpjOuTelefone = "Marque pelo menos uma das opções: Solicitar CPF/CNPJ ou solicitar telefone";
        public const string TipoObrigatorio = "É necessário informar um tipo";
        public const string HoraInicioHoraFimObrigatorio = "É necessário o preenchimeto do período";
        /// <summary>
        /// The text rejects a period whose start and end times are equal, e.g. 08:00 to 08:00.
        /// </summary>
        public const string ImpossivelIntervaloSerODiaTodo = "O horário de início e término não podem ser iguais";
        public const string ValorPixSaqueObrigatorio = "É obrigatório informar o valor do pix saque";
        public const string FormaPagamentoPixSaqueObrigatorio = "É obrigatório informar a forma de pagamento";
        public const string InformarCaixa = "É obrigatório informar o caixa";
        public const string DescricaoObrigatoria = "Descrição é obrigatório";
        /// <summary>
        /// Covers a pix withdrawal where the credited value is lower than the debited value.
        /// </summary>
        public const string ValorCreditadoMenorQueValorDebitado = "Valor creditado menor que valor debitado do pix saque";
    }
}

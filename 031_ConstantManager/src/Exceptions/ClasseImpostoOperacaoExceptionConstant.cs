/*
 * Gathers the Portuguese validation messages for tax-class and operation settings. They cover
 * missing ICMS/ISS or PIS/COFINS taxation, required search fields, branch, class and operation,
 * state selection, FCP percentages, operations duplicated per state, the IBS/CBS cClassTrib code
 * and ISS immunity.
 */
namespace ConstantManager.Exceptions
{
    public class ClasseImpostoOperacaoExceptionConstant
    {
        public const string TributacaoNaoEncontrada = "Escolha uma tributação para o ICMS ou ISS";
        public const string TributacaoPisCofinsNaoEncontrada = "Escolha uma tributação para o PIS/COFINS";
        public const string CodigoOperacaoEClasseImpostoObrigatorio = "O campo de busca Operação ou Classe Imposto é obrigatório.";        
        public const string FilialObrigatorio = "Filial é obrigatório";
        public const string OperacaoNaoSelecionada = "Erro ao selecionar operação para o item";
        public const string ErroAoSelecionarClasseImpsotoItem = "Erro ao selecionar uma classe de imposto para o item";
        public const string ClasseImpostoObrigatorio = "Classe de imposto é obrigatório.";
        public const string OperacaoObrigatorio = "Operação é obrigatório.";
        public const string EscolhaAoMenosUmEstado = "Escolha ao menos um Estado";
        public const string PercFcpInvalido = "Percentual de Fundo Combate Pobreza incorreto";
        public const string PercFcpStInvalido = "Percentual ST do Fundo Combate Pobreza incorreto";
        public const string PercFcpRetidoInvalido = "Percentual ST Retido do Fundo Combate Pobreza incorreto";
        /// <summary>
        /// Ends with 'de ' and a trailing space, so a state abbreviation concatenated after it
        /// completes the sentence.
        /// </summary>
        public const string OperacaoJaAdicionadaNaUf = "Essa operação já foi adicionada para o estado de ";
        /// <summary>
        /// Takes three format arguments in order: {0} the tax class, {1} the operation and {2} the
        /// state. Passing fewer than three to string.Format throws a FormatException.
        /// </summary>
        public const string ApenasUmaUfParaOperacaoAtual = "Classe de imposto {0}, operação {1} já possui a UF {2} cadastrada com outras UFs. Desmarque essa UF e tente novamente.";
        /// <summary>
        /// The wording requires exactly 6 digits, so both a 5-digit and a 7-digit code fall under
        /// this message.
        /// </summary>
        public const string cClassTribIbsCbsObrigatorio = "O campo cClassTrib é obrigatório com 6 dígitos";
        public const string PreenchaTipoImunidadeParaIss = "Preencha o tipo de imunidade na aba ISS";
    }
}

/*
 * Holds the Portuguese messages for branch registration: code, address, accountant data,
 * certificates, print layouts, notification bot settings and TEF. Members are public const strings
 * except RegistroCertificaoTefInvalido, which is a static field whose value is read at run time
 * rather than compiled into callers.
 */
namespace ConstantManager.Exceptions
{
    public class FilialExceptionConstant
    {
        public const string EXCEPTION_CODIGO = "Código é obrigatório";
        /// <summary>
        /// States 1 to 99 inclusive, a narrower range than the 1 to 9999 written in
        /// CommonExceptionConstant.CodigoInvalido.
        /// </summary>
        public const string EXCEPTION_CODIGO_OUT_OF_RANGE = "Código deve ser entre 1 e 99";
        public const string EXCEPTION_CIDADE = "Cidade da filial é obrigatório";
        public const string EXCEPTION_UF = "UF da filial é obrigatório";
        public const string EXCEPTION_NOME = "Nome filial é obrigatório";
        /// <summary>
        /// IBGE is the Brazilian statistics institute whose city table the text names;
        /// EXCEPTION_CIDADE_CONTADOR_NAO_ENCONTRADA names the same table for the accountant's city.
        /// </summary>
        public const string EXCEPTION_CIDADE_NAO_ENCONTRADA = "Cidade da filial não encontrada na tabela IBGE";
        /// <summary>
        /// Worded as not smaller than 96, so 96 itself is acceptable and 95 is not.
        /// </summary>
        public const string EXCEPTION_QRCODE = "Tamanho do QrCode não pode ser menor que 96";
        /// <summary>
        /// Exactly 4 digits by wording: a length of 3 or 5 fits this message, while
        /// EXCEPTION_BRIDGE_SENHA_FORMAT covers content that is not in the expected format.
        /// </summary>
        public const string EXCEPTION_BRIDGE_SENHA_LENGHT = "A senha Bridge deve conter 4 dígitos";
        public const string EXCEPTION_BRIDGE_SENHA_FORMAT = "Formato incorreto da senha Bridge";
        public const string EXCEPTION_BOT_PERIODO = "Período de envio do bot inválido";
        public const string EXCEPTION_BOT_INCOMPLETO = "Para ativar o bot é preciso preencher o e-mail e nome da contabilidade e da filial";
        public const string EXCEPTION_NOME_CONTADOR = "Nome do contador é obrigatório.";
        public const string EXCEPTION_CODIGO_CONTADOR = "Código da Filial do contador é obrigatório.";
        public const string EXCEPTION_CPF_OBRIGATORIO_CONTADOR = "Obrigatório preencher CPF do contador.";
        public const string EXCEPTION_CPF_CONTADOR = "CPF inválido.";
        public const string EXCEPTION_CNPJ_CONTADOR = "CNPJ inválido.";
        public const string EXCEPTION_CRC_CONTADOR = "CRC do contador é obrigatório.";
        public const string EXCEPTION_EMAIL_CONTADOR = "Email do contador é obrigatório.";
        public const string EXCEPTION_CIDADE_CONTADOR = "Cidade do contador é obrigatório.";
        public const string EXCEPTION_UF_CONTADOR = "UF do contador é obrigatório.";
        public const string EXCEPTION_CIDADE_CONTADOR_NAO_ENCONTRADA = "Cidade do contador não encontrada na tabela IBGE.";
        public const string FILIAL_NAO_ENCONTRADA = "Não foi possível identificar a filial selecionada";
        public const string FILIAL_INVALIDA = "Filial inválida.";
        public const string FILIAL_JA_EXISTE = "Filial já existe.";
        public const string LAYOUT_IMPRESSAO_NFCE_OBRIGATORIO = "É necessário informar o modelo de layout para impressão de NFCe.";
        public const string LAYOUT_IMPRESSAO_CFE_OBRIGATORIO = "É necessário informar o modelo de layout para impressão de CFe.";
        public const string APLICATION_TOKEN_MERCOS = "O application token não é válido.";
        public const string COMPANY_TOKEN_MERCOS = "O company token não é válido.";
        public const string LAYOUT_IMPRESSAO_RECEBIVEL_OBRIGATORIO = "É necessário informar o modelo de layout para impressão de recebíveis (Cadastro de filial - Aba financeiro).";
        /// <summary>
        /// The 30 applies only to the start-of-month periodicity;
        /// BOT_PERIODO_MENSAL_MAIOR_PERIODO_BOT covers the general case, for example a
        /// pending-items period of 10 with a bot period of 7.
        /// </summary>
        public const string BOT_PERIODO_MENSAL_MAIOR_30 = "Período de pendências não pode ser maior que 30 para periodicidade 'todo início de mês'";
        public const string BOT_PERIODO_MENSAL_MAIOR_PERIODO_BOT = "Período de pendências não pode ser maior que a periodicidade do bot";
        public const string CERTIFICADO_INVALIDO = "O certificado informado não é válido.";
        public const string CERTIFICADO_SENHA_INVALIDO = "A senha do certificado informado não é válida.";
        public const string NaoIdentificaTipoNota = "Impossível identificar o tipo de Nota Eletrônica ao gravar o ultimo número no cadastro de filiais.";
        public const string FilialIncorreta = "Filial incorreta, verifique com o suporte";
        public const string SemSerialInformado = "Filial sem serial informado!";
        public const string ListaFilialCydaro = "Selecione pelo menos uma filial para sincronizar";
        public const string ImpossivelInativarUnicaFilialAtiva = "É impossível inativar a única filial ativa!";
        public const string FilialInativa = "Filial inativa, verifique os dados e tente novamente.";
        public const string CaminhoTefObrigatorio = "O caminho do TEF é obrigatório quando o TEF está ativo.";
        public const string TefNaoHabilitadoParaFilial = "TEF não habilitado para esta filial.";
        /// <summary>
        /// Same member name as CommonExceptionConstant.FilialObrigatoria but different text
        /// (obrigatória here, obrigatório. there), so the message shown depends on which class
        /// qualifies the name.
        /// </summary>
        public const string FilialObrigatoria = "Filial é obrigatória";

        /// <summary>
        /// Static, not const: callers read the field at run time, so they see its current value. It
        /// also cannot be used where a constant expression is required, such as a switch case label
        /// or an attribute argument.
        /// </summary>
        public static string RegistroCertificaoTefInvalido = "Preencha o registro de certificação do TEF na filial";
    }
}

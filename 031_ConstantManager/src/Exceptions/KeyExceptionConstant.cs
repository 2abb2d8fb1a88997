/*
 * Groups Portuguese messages for session and license checks. They cover being dropped from the
 * active-user list, a feature outside the licensed module, and serial validation: a required or
 * main serial, a serial already entered, a range mismatch, an unknown serial, and a self-service
 * terminal without its serial.
 */
namespace ConstantManager.Exceptions
{
    public class KeyExceptionConstant
    {
        public const string DESCONECTADO_LISTA_USUARIO = "Você foi desconectado da lista de usuários ativos, entre no sistema novamente!";
        public const string FUNCIONALIDADE_NAO_DISPONIVEL_MODULO = "Essa funcionalidade não está disponível para o seu módulo. Entre em contato com o setor comercial";
        public const string SerialObrigatorio = "Serial é obrigatório.";
        public const string NaoESerialPrincipal = "Não é um serial principal.";
        public const string ArquivoDeValidacaoNaoCompativel = "Arquivo de validação não compatível.";
        public const string SemSerialPrincipalInformado = "Sem serial principal informado";
        public const string SerialJaInformada = "Essa Série já foi informada";
        /// <summary>
        /// Ends with 'na filial' and no trailing space, so a branch identifier appended directly
        /// needs its own leading space.
        /// </summary>
        public const string SerialJaInformadaEmOutraFilial = "Essa Série já foi informada na filial";
        public const string SerieNaoConfereComFaixaPrincipal = "Essa Série não confere com a faixa da série principal";
        public const string SerialNaoCadastrado = "Serial não cadastrado ou inválido";
        /// <summary>
        /// Ends with 'para' and no trailing space, so any name concatenated after it needs its own
        /// leading space.
        /// </summary>
        public const string NaoFoiPossivelEncontrarSerial = "Não foi possível encontrar a serial para";
        public const string NaoEncontramosSerialAutoatendimento = "Terminal ativo como autoatendimento e sem serial de autoatendimento";
    }
}

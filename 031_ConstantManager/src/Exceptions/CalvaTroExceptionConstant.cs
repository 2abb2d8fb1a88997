namespace ConstantManager.Exceptions
{
    /// <summary>
    /// Messages for the CalvaTro sync; {0}-style slots take the ids named in each message.
    /// </summary>
    public class CalvaTroExceptionConstant
    {
        public const string ErroCydaroPrevisao = "Erro ao sincronizar registro uid: {0} - conta previsão: {1} - categoria: {2}";
        /// <summary>
        /// Takes four arguments, one more than ErroCydaroPrevisao: the last one carries the
        /// error text.
        /// </summary>
        public const string ErroCydaroRecebimento = "Erro ao sincronizar registro uid: {0} - conta recebimento: {1} - categoria: {2} - Erro: {3}";
        public const string NaoEncontrouContaBancaria = "Não encontramos conta bancária com este código - {0}";
        public const string NaoEncontrouCarteira = "Não encontramos carteira com este código - {0}";
        public const string NaoEncontrouAdministradoraCartao = "Não encontramos administradora de cartão com este código - {0}";
        public const string PagamentoNaoConfigurado = "Pagamento não configurado corretamente - {0}";
        public const string HostObrigatorio = "Host é obrigatório";
        public const string UsuarioObrigatorio = "Usuário é obrigatório";
        public const string SenhaObrigatoria = "Senha é obrigatória";
        public const string BancoObrigatorio = "Banco de dados é obrigatório";
        public const string ValideConexaoAntesDeSalvar = "Valide a conexão antes de salvar";
        /// <summary>
        /// The sync cannot run while Bridge mode is on.
        /// </summary>
        public const string CalvaTroModoBridge = "CalvaTro não pode rodar com modo Bridge ativado.";
        public const string ModuloDesativado = "Módulo CalvaTro encontra-se desativado no Bridge.";
    }
}

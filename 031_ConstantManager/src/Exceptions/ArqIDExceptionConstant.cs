/*
 * Validation and error texts for managing database connection entries. They cover deleting the
 * only or current entry, editing the current or a nonexistent entry, and no entry selected. They
 * also cover an invalid name, data source, user, password or timeout, and a failed switch.
 */
namespace ConstantManager.Exceptions
{
    public class ArqIDExceptionConstant
    {
        public const string ImpossivelApagarConexaoUnica = "Impossível apagar conexão única.";

        public const string ImpossivelApagarConexaoAtual = "Impossível apagar conexão atual.";

        public const string NomeObrigatorio = "Nome inválido.";

        public const string DataSourceObrigatorio = "Datasource inválido.";

        public const string UserObrigatorio = "User inválido.";

        public const string PasswordObrigatorio = "Password inválido";

        /// <summary>
        /// {0} takes one argument; when string.Format gets no argument for it, it throws
        /// FormatException.
        /// </summary>
        public const string ErroAoTrocarConexao = "Erro ao trocar conexão: {0}";

        public const string ConexaoNaoSelecionada = "Conexão não selecionada.";

        public const string ImpossivelEditarConexaoAtual = "Impossível editar conexão atual.";

        public const string ConexaoNaoExiste = "Impossível editar conexão inexistente.";

        public const string SelecioneUmaConexao = "Selecione uma conexão.";

        public const string TimeoutInvalido = "Timeout inválido";
    }
}

namespace ConstantManager.Exceptions
{
    /// <summary>
    /// Errors for the MibeVio Web integration.
    /// </summary>
    public class GalnoViaExceptionConstant
    {
        /// <summary>
        /// Only one MibeVio Web sync may run at a time, and none while Bridge mode is on.
        /// </summary>
        public const string CydaroExecucao = "Uma cydaro do MibeVio Web já está em execução no momento.";

        public const string GalnoViaModoBridge = "MibeVio Web não pode rodar com modo Bridge ativado.";

        public const string NaoEncontramosSerial = "Não encontramos serial do MibeVio Web para essa filial";

        public const string ModuloDesativado = "Módulo MibeVio Web encontra-se desativado no Bridge.";

        public const string PrivateTokenObrigatorio = "Private Token é obrigatório para o MibeVio Web.";

        public const string PublicTokenObrigatorio = "Public Token é obrigatório para o MibeVio Web.";

        public const string EmailInvalidoParaRegistro = "E-mail inválido, verifique.";

        public const string SemPrivateTokenBridge = "Bridge sem PrivateToken configurado.";

        public const string SemSenhaConfiguradaNoUsuario = "Usuário sem senha configurada ou com senha fraca.";

        public const string NaoEncontradoFiliaisSerialWeb = "Não encontramos filiais com serial MibeVio Web.";

        /// <summary>
        /// Shown when the MibeVio Web private token belongs to a customer other than the one set up
        /// in MibeVio.
        /// </summary>
        public const string PrivateTokenWebCnpjInvalido = "Private Token do MibeVio Web não correspondente ao cliente configurado no MibeVio.";

        public const string ServidorNaoEncontrado = "Servidor não encontrado.";
    }
}

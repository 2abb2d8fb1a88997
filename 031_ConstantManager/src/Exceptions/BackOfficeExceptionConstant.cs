namespace ConstantManager.Exceptions
{
    /// <summary>
    /// Errors raised when back office calls fail, including account creation and capture on BrireTra.
    /// </summary>
    public class BackOfficeExceptionConstant
    {
        public const string ErroComunicarServidor = "Erro ao comunicar com servidor!";

        public const string ErroAoCriarContaNoBrireTra = "Erro ao criar licença no BrireTra";

        public const string ErroAoCaputrarContaNoBrireTra = "Erro ao capturar conta no BrireTra";
    }
}

namespace ConstantManager.Messages
{
    /// <summary>
    /// What the user is told when a permission is missing, by kind of permission.
    /// </summary>
    public class PermissionValidatorMessageConstant
    {
        public const string CannotAccess = "Você não tem permissão para acessar esta tela.";
        public const string CannotGravar = "Você não tem permissão para gravar nesta tela.";
        public const string CannotApagar = "Você não tem permissão para apagar nesta tela.";
        public const string CannotPermitir = "Você não tem permissão para liberar esta operação.";
    }
}

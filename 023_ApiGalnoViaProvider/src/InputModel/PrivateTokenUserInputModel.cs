using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Registers a staff member's e-mail at the gateway under the bridge's private token.
    /// </summary>
    public class PrivateTokenUserInputModel : BaseWebInputModel
    {
        public Guid PrivateTokenBridge { get; set; }
        public Guid Funcionario__Ide { get; set; }
        public string Email { get; set; }

        public PrivateTokenUserInputModel(Guid privateTokenBridge, Guid funcionarioIde, string email)
        {
            PrivateTokenBridge = privateTokenBridge;
            Funcionario__Ide = funcionarioIde;
            Email = email;
        }
    }
}

/*
 * Login request that pairs an employee's Guid with the typed password, built by fillForStartLogin.
 */
using System;

namespace ApiDroid.Requests
{
    public class LoginRequest : BaseEntity
    {
        public Guid Ide { get; set; }
        public string Senha { get; set; }

        public static LoginRequest fillForStartLogin(Guid ide, string senha) => new LoginRequest
        {
            Ide = ide,
            Senha = senha
        };
    }
}

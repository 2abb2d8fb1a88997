/*
 * Response listing funcionário entities in a public field that both constructors leave null; they
 * set the token and, in the second, an error.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class FuncionarioResponseWs : BaseResponseWS
    {
        public List<Funcionario> Funcionarios;

        public FuncionarioResponseWs(Guid token)
        {
            this.Token = token;
        }

        public FuncionarioResponseWs(Guid token, String error)
        {
            this.Token = token;
            this.Error = error;
        }
    }
}

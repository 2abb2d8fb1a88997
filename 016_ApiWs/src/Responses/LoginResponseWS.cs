/*
 * Login response with the funcionário and the available filiais; every constructor creates an
 * empty Funcionario and an empty Filial list, so neither starts null.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class LoginResponseWs : BaseResponseWS
    {
        public List<Filial> Filial { get; set; }
        public Funcionario Funcionario;

        public LoginResponseWs(Guid token)
        {
            this.Token = token;
            this.Funcionario = new Funcionario();
            this.Filial = new List<Filial>();
        }

        public LoginResponseWs(Guid token, String error)
        {
            this.Token = token;
            this.Error = error;
            this.Funcionario = new Funcionario();
            this.Filial = new List<Filial>();
        }

        /// <summary>
        /// Error-only variant with no token, so Token stays Guid.Empty.
        /// </summary>
        public LoginResponseWs(string error)
        {
            Error = error;
            Funcionario = new Funcionario();
            Filial = new List<Filial>();
        }
    }
}

/*
 * Response with client search results and one client detail, both public fields left null by the
 * constructors, which set only the token and error.
 */
using Entity.Models.View.CliForViewModels;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class ClienteResponseWS : BaseResponseWS
    {
        public List<CliForDroidPesquisaViewModel> Clientes;
        public CliForDroidViewModel Cliente;

        public ClienteResponseWS(Guid token)
        {
            this.Token = token;
        }

        public ClienteResponseWS(Guid token, String error)
        {
            this.Token = token;
            this.Error = error;
        }
    }
}

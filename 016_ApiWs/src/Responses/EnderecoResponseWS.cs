/*
 * Response carrying one address as a public field, null from both constructors, which set the
 * token and optionally an error.
 */
using Entity.BuscaCep;
using System;

namespace ApiWs.Responses
{
    public class EnderecoResponseWs : BaseResponseWS
    {
        public Endereco Endereco;

        public EnderecoResponseWs(Guid token)
        {
            this.Token = token;
        }

        public EnderecoResponseWs(Guid token, String error)
        {
            this.Token = token;
            this.Error = error;
        }
    }
}

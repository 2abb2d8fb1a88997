/*
 * Reports in a public field whether a caixa is open, alongside the token and an optional error;
 * CaixaAberto starts false.
 */
using System;

namespace ApiWs.Responses
{
    public class AbrirCaixaMenuAdminResponseWs : BaseResponseWS
    {
        public Boolean CaixaAberto;

        public AbrirCaixaMenuAdminResponseWs(Guid token)
        {
            Token = token;
        }

        public AbrirCaixaMenuAdminResponseWs(Guid token, String error)
        {
            Token = token;
            Error = error;
        }
    }
}

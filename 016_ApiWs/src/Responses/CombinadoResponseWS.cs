/*
 * Response listing combinados as classification wrappers; each constructor starts Combinados as an
 * empty list, and the second also records an error text beside the token.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class CombinadoResponseWs : BaseResponseWS
    {
        public List<Classificacao_MercadologicaWrapper> Combinados { get; set; }

        public CombinadoResponseWs(Guid token)
        {
            Combinados = new List<Classificacao_MercadologicaWrapper>();
            Token = token;
        }

        public CombinadoResponseWs(Guid token, String error)
        {
            Combinados = new List<Classificacao_MercadologicaWrapper>();
            Token = token;
            Error = error;
        }
    }
}

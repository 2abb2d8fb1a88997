/*
 * Response listing adicionais and whether prices may be shown; both constructors start with an
 * empty list and price viewing off.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class AdicionalResponseWs : BaseResponseWS
    {
        public List<Adicional> Adicionais { get; set; }

        public bool PermiteVisualizarPreco { get; set; }

        public AdicionalResponseWs(Guid token)
        {
            Adicionais = new List<Adicional>();
            PermiteVisualizarPreco = false;
            Token = token;
        }

        /// <summary>
        /// The error variant still starts with an empty, non-null list.
        /// </summary>
        public AdicionalResponseWs(Guid token, String error)
        {
            Adicionais = new List<Adicional>();
            PermiteVisualizarPreco = false;
            Token = token;
            Error = error;
        }
    }
}

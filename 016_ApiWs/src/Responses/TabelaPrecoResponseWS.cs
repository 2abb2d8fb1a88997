/*
 * Two responses with the same shape, each a list of price tables; the parameterless constructors
 * leave Token at Guid.Empty and Error null.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class ConfiguracaoResponseWs : BaseResponseWS
    {
        public List<TabelaPreco> TabelaPrecos { get; set; }

        public ConfiguracaoResponseWs()
        {
            TabelaPrecos = new List<TabelaPreco>();
        }

        /// <summary>
        /// Error variant: empty list, plus token and error text.
        /// </summary>
        public ConfiguracaoResponseWs(Guid token, String error)
        {
            TabelaPrecos = new List<TabelaPreco>();
            Token = token;
            Error = error;
        }
    }

    /// <summary>
    /// Same members and constructors as ConfiguracaoResponseWs.
    /// </summary>
    public class TabelaPrecoResponseWs : BaseResponseWS
    {
        public List<TabelaPreco> TabelaPrecos { get; set; }

        public TabelaPrecoResponseWs()
        {
            TabelaPrecos = new List<TabelaPreco>();
        }

        public TabelaPrecoResponseWs(Guid token, String error)
        {
            TabelaPrecos = new List<TabelaPreco>();
            Token = token;
            Error = error;
        }
    }
}

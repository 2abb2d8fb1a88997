/*
 * Response with a list of wrapped merchandise classifications, one single classification and a
 * price-visibility flag.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class ClassificacaoMercadologicaResponseWs : BaseResponseWS
    {
        public List<Classificacao_MercadologicaWrapper> Wrapper;
        public Classificacao_Mercadologica ClassificacaoMercadologica;
        public bool PermiteVisualizarPreco { get; set; }

        /// <summary>
        /// Wrapper starts empty; ClassificacaoMercadologica stays null and PermiteVisualizarPreco
        /// false in both constructors.
        /// </summary>
        public ClassificacaoMercadologicaResponseWs(Guid token)
        {
            this.Wrapper = new List<Classificacao_MercadologicaWrapper>();
            this.Token = token;
        }

        /// <summary>
        /// Same as the token constructor, plus the error text.
        /// </summary>
        public ClassificacaoMercadologicaResponseWs(Guid token, String error)
        {
            this.Wrapper = new List<Classificacao_MercadologicaWrapper>();
            this.Token = token;
            this.Error = error;
        }
    }
}

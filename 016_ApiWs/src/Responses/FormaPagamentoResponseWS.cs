/*
 * Response with payment method view models; FormaPagamento starts null.
 */
using Entity.Models.View.DroidViewModels;
using System;
using System.Collections.Generic;
namespace ApiWs.Responses
{
    public class FormaPagamentoResponseWs : BaseResponseWS
    {
        public List<FormaPagamentoDroidViewModel> FormaPagamento { get; set; }

        public FormaPagamentoResponseWs(Guid token)
        {
            this.Token = token;
        }

        /// <summary>
        /// Chains to the token constructor, then adds the error text.
        /// </summary>
        public FormaPagamentoResponseWs(Guid token, String error) : this(token)
        {
            this.Error = error;
        }
    }
}

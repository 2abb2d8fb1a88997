/*
 * Response with financial movements: received payments, an installment summary and a single
 * movement.
 */
using Entity;
using System;
using System.Collections.Generic;

namespace ApiWs.Responses
{
    public class MovimentoFinanceiroResponseWs : BaseResponseWS
    {
        public List<Movimento_Financeiro> Recebimentos { get; set; }
        public List<Movimento_Financeiro> ResumoParcelas { get; set; }
        public Movimento_Financeiro MovimentoFinanceiro { get; set; }

        /// <summary>
        /// Creates both lists empty and a new Movimento_Financeiro, so no member starts null.
        /// </summary>
        public MovimentoFinanceiroResponseWs()
        {
            this.Recebimentos = new List<Movimento_Financeiro>();
            this.ResumoParcelas = new List<Movimento_Financeiro>();
            this.MovimentoFinanceiro = new Movimento_Financeiro();
        }

        /// <summary>
        /// Runs the parameterless constructor first, then sets the token; the error variant does
        /// the same plus the error.
        /// </summary>
        public MovimentoFinanceiroResponseWs(Guid token) : this()
        {
            this.Token = token;
        }

        public MovimentoFinanceiroResponseWs(Guid token, String error) : this()
        {
            this.Token = token;
            this.Error = error;
        }
    }
}

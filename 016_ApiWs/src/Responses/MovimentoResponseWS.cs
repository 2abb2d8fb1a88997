/*
 * Response for a sale: the movement, one movement product, several flags, the ticket text for POS
 * printing and a list of sale search view models. Several read-only properties compute on each
 * read from Movimento instead of storing values, so they reflect whatever Movimento holds at that
 * moment.
 */
using Entity;
using Entity.Models.View.DroidViewModels;
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace ApiWs.Responses
{
    [Serializable]
    public class MovimentoResponseWs : BaseResponseWS
    {
        public Movimento Movimento { get; set; }
        public Movimento_Produto Movimento_Produto { get; set; }
        public bool SelecionaItemAuto { get; set; }
        public bool MesaCancelada { get; set; }
        /// <summary>
        /// True when the table's StatusMesa equals the value STATUS_MESA.CONFERENCIA.toInt()
        /// returns; it reads through Movimento.Movimento_Mesa.
        /// </summary>
        public bool IsConferencia { get => Movimento.Movimento_Mesa.StatusMesa.Equals(Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt()); }
        public bool IsObrigatorioInformarQtdePessoasNaMesa { get; set; }
        public int QtdePessoasNaMesa { get => Movimento.Movimento_Mesa.Qtde_Pessoas; }
        public bool ObrigaInformarLocalizacaoDaComanda { get; set; }
        /// <summary>
        /// Exposes Movimento.RecebidoTotalComDevolucao under this name.
        /// </summary>
        public decimal RecebidoTotalWithoutTroco { get => Movimento.RecebidoTotalComDevolucao; }
        public decimal getValorRestanteVenda { get => Movimento.getValorRestanteVenda; }
        public decimal getTotalPago { get => Movimento.getTotalPago; }
        public int Sequencia { get => Movimento.Sequencia; }
        public string ConteudoTicketForImpressaoPos { get; set; }
        public List<MovimentoBuscaVendaDroidViewModel> VendasViewModel { get; set; }

        /// <summary>
        /// Movimento, Movimento_Produto and VendasViewModel start as new objects;
        /// ConteudoTicketForImpressaoPos stays null.
        /// </summary>
        public MovimentoResponseWs(Guid token)
        {
            this.Movimento = new Movimento();
            this.Movimento_Produto = new Movimento_Produto();
            this.Token = token;
            this.VendasViewModel = new List<MovimentoBuscaVendaDroidViewModel>();
        }

        public MovimentoResponseWs(Guid token, String error)
        {
            this.Movimento = new Movimento();
            this.Movimento_Produto = new Movimento_Produto();
            this.Token = token;
            this.Error = error;
            this.VendasViewModel = new List<MovimentoBuscaVendaDroidViewModel>();
        }
    }
}

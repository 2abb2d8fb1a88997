/*
 * Holds one sale for the movement summary: its identifier, document numbers, date, customer and
 * seller names, register and amounts. It also exposes the sale date cut to the start of its month
 * for grouping.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosVendasViewModel
    {
        public Guid IdeVenda { get; set; }
        public int Sequencia { get; set; }
        public int NfceNumero { get; set; }
        public int NfeNumero { get; set; }
        public int CfeNumero { get; set; }
        public DateTime DataMovimento { get; set; }
        public int FilialCodigo { get; set; }
        public string ClienteNome { get; set; }
        public string VendedorNome { get; set; }
        public int CaixaCodigo { get; set; }
        public decimal Acrescimo { get; set; }
        public decimal Desconto { get; set; }
        public decimal ValorVenda { get; set; }

        public ResumoDeMovimentosVendasViewModel()
        {
            this.IdeVenda = Guid.Empty;
            this.CaixaCodigo = this.NfeNumero = this.FilialCodigo = this.CfeNumero = this.NfceNumero = this.Sequencia = 0;
            this.DataMovimento = Util.Tool.getDefaultDateTime();
            this.ClienteNome = this.VendedorNome = string.Empty;
            this.ValorVenda = this.Desconto = this.Acrescimo = 0;
        }

        public DateTime DataVendaAgrupadaMes
        {
            // Derived from DataMovimento through startOfMonth, so every sale in the same month
            // shares one grouping key; a sale on the 17th groups with one on the 2nd.
            get => this.DataMovimento.startOfMonth();
        }
    }
}

/*
 * Holds sales totals and averages per seller for the movement summary. All values are filled from
 * outside, and the constructor starts them at Guid.Empty, an empty name and zeros, so an unfilled
 * row has no nulls.
 */
using System;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosVendedoresViewModel
    {
        public Guid IdeVendedor { get; set; }
        public string VendedorNome { get; set; }
        public int QuantidadeVendas { get; set; }
        public decimal TotalDesconto { get; set; }
        public decimal TotalVendas { get; set; }
        public decimal DescontoPorVenda { get; set; }
        public decimal MediaVendas { get; set; }

        public ResumoDeMovimentosVendedoresViewModel()
        {
            this.IdeVendedor = Guid.Empty;
            this.VendedorNome = string.Empty;
            this.QuantidadeVendas = 0;
            this.TotalDesconto = this.TotalVendas = this.DescontoPorVenda = this.MediaVendas = 0;
        }
    }
}

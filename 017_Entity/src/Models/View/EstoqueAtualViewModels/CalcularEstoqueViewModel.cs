/*
 * Collects the parameters and the product list for one run of the stock minimum calculation.
 */
using System.Collections.Generic;

namespace Entity.Models.View.EstoqueAtualViewModels
{
    public class CalcularEstoqueViewModel
    {
        public int TempoEntrega { get; set; }

        public int DiasTrabalhados { get; set; }

        public bool IsAvancado { get; set; }

        public int Mes { get; set; }

        public int Ano { get; set; }

        public List<CalcularEstoqueMinimoProdutoViewModel> ProdutoParaCalcularEstoqueMinimo { get; set; }

        public int Filial { get; set; }

        public CalcularEstoqueViewModel()
        {
            this.TempoEntrega = this.DiasTrabalhados = 0;
            this.IsAvancado = false;
            this.Mes = this.Ano = 0;
            this.ProdutoParaCalcularEstoqueMinimo = new List<CalcularEstoqueMinimoProdutoViewModel>();
            this.Filial = Login.@get.Filial.Codigo;
        }
    }
}

/*
 * Carries the inputs of a minimum stock calculation: delivery time, worked days and the products
 * to compute. The constructor takes both numbers and starts the product list empty, so callers
 * only need to append products.
 */
using System.Collections.Generic;

namespace Entity.Models.Input.IaCalculoEstoqueMinimoIdealInputModels
{
    public class IaCalculoEstoqueMinimoIdealInputModel
    {
        public int TempoEntrega { get; set; }
        public int DiasTrabalhados { get; set; }
        public List<IaCalculoEstoqueMinimoIdealProdutoInputModel> ProdutoParaCalcularEstoqueMinimo { get; set; }

        public IaCalculoEstoqueMinimoIdealInputModel(int tempoEntrega, int diasTrabalhados)
        {
            TempoEntrega = tempoEntrega;
            DiasTrabalhados= diasTrabalhados;
            ProdutoParaCalcularEstoqueMinimo = new List<IaCalculoEstoqueMinimoIdealProdutoInputModel>();
        }
    }
}

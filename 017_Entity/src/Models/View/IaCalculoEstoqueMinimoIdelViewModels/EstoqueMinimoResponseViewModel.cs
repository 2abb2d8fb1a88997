/*
 * Response holding the calculated minimum and ideal values for each product; the list starts null.
 */
using System.Collections.Generic;

namespace Entity.Models.View.IaCalculoEstoqueMinimoIdelViewModels
{
    public class EstoqueMinimoResponseViewModel
    {
        public List<ProdutoCalculadoEstoqueMinimoViewModel> ProdutosCalculadosEstoqueMinimo { get; set; }
    }
}

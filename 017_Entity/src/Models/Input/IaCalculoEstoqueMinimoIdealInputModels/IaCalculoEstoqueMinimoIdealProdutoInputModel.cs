/*
 * Identifies a product and grade in a branch for the stock calculation, with a QtdeDecimal setting
 * and its monthly sales averages. The list starts null.
 */
using System;
using System.Collections.Generic;

namespace Entity.Models.Input.IaCalculoEstoqueMinimoIdealInputModels
{
    public class IaCalculoEstoqueMinimoIdealProdutoInputModel
    {
        public int Filial { get; set; }
        public Guid ProdutoIde { get; set; }
        public Guid ProdutoGradeIde { get; set; }
        public int QtdeDecimal { get; set; }
        public List<IaCalculoEstoqueMinimoIdealMediaMensal> MediaVendasMensais { get; set; }
    }
}

/*
 * Holds a product's id, display code and name with grade. The Serializable attribute marks it for
 * .NET runtime serialization, and the constructor keeps both strings from being null.
 */
using System;

namespace Entity.Models.View.ProdutoViewModel
{
    [Serializable]
    public class ProdutoEntregaProgramadaViewModel
    {
        public Guid Ide { get; set; }
        public string CodigoPadraoFilial { get; set; }
        public String NomeComGrade { get; set; }

        public ProdutoEntregaProgramadaViewModel()
        {
            Ide = Guid.Empty;
            CodigoPadraoFilial = NomeComGrade = string.Empty;
        }
    }
}

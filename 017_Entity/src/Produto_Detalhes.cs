using System;
using System.Collections.Generic;
using System.Linq;
using Util;

namespace Entity
{
    /// <summary>
    /// A product's stock in one branch, with the deliveries scheduled there.
    /// </summary>
    [Serializable]
    public class Produto_Detalhes
    {
        public int Codigo__Filial { get; set; }
        public string Nome__Filial { get; set; }
        public decimal Estoque { get; set; }
        public List<Entity.Models.View.MovimentoProdutoEntregaViewModels.DetalheProdutoEntregaProgramadaViewModel> EntregaProgramada { get; set; }
        /// <summary>What the branch's posted sales still have to deliver (the deliveries' final balance).</summary>
        public decimal getQtde_EntregaProgramada => EntregaProgramada.Sum(i => i.QtdeSaldoFinal);

        public Produto_Detalhes()
        {
            Nome__Filial = string.Empty;
            EntregaProgramada = new List<Entity.Models.View.MovimentoProdutoEntregaViewModels.DetalheProdutoEntregaProgramadaViewModel>();
        }
    }
}

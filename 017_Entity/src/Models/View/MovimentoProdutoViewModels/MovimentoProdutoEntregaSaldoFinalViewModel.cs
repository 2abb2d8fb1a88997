/*
 * Pairs an id with a final balance quantity. The constructor starts them at Guid.Empty and zero
 * until the caller sets them.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.MovimentoProdutoViewModels
{
    public class MovimentoProdutoEntregaSaldoFinalViewModel
    {
        public Guid Ide { get; set; }
        public decimal QtdeSaldoFinal { get; set; }

        public MovimentoProdutoEntregaSaldoFinalViewModel()
        {
            Ide = Guid.Empty;
            QtdeSaldoFinal = decimal.Zero;
        }
    }
}

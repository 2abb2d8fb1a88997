/*
 * Carries one returned product line for display: the return id, the sequence, the product name and
 * the date. The constructor gives each field a default, so NomeProduto is never null.
 */
using System;
using Util;

namespace Entity.Models.View.MovimentoProdutoViewModels
{
    public class MovimentoProdutoDevolvidoViewModel
    {
        public Guid IdeDevolucao { get; set; }
        public int Sequencia { get; set; }
        public String NomeProduto { get; set; }
        public DateTime DataDevolucao { get; set; }

        public MovimentoProdutoDevolvidoViewModel()
        {
            IdeDevolucao = Guid.Empty;
            Sequencia = 0;
            NomeProduto = String.Empty;
            DataDevolucao = Tool.getDefaultDateTime();
        }
    }
}

/*
 * Identifies an open cash register by its number, the Ide of the user who opened it and the branch
 * code.
 */
using System;

namespace Entity.Models.View.CaixaViewModels
{
    public class CaixaAbertoViewModel
    {
        public int Caixa { get; set; }
        public Guid AberturaUsuario__Ide { get; set; }
        public int Filial__Codigo { get; set; }
    }
}

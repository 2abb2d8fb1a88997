/*
 * Cash drawer session summary for the CaixaPdv screen: the drawer, its opening and closing times,
 * the opening user and the machine.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.FinanceiroCaixaMovViewModels
{
    /// <summary>
    /// View para ser usada na  view CaixaPdv
    /// </summary>
    public class FinanceiroCaixaMovForCaixaPdvViewModel
    {
        public Guid Ide { get; set; }

        public int MovCaixa { get; set; }

        public string Caixa__Nome { get; set; }

        public DateTime Abertura { get; set; }

        public DateTime Fechamento { get; set; }

        public string AberturaUsuario__Nome { get; set; }

        public string MachineName { get; set; }

        public int Caixa__Codigo { get; set; }

        /// <summary>
        /// Exposes Fechamento as a nullable DateTime through toDateTimeOrNull; the stored
        /// Fechamento itself is never null.
        /// </summary>
        public DateTime? getFechamento { get { return this.Fechamento.toDateTimeOrNull(); } }
    }
}

/*
 * Row for a shipping list with identifier, date, branch, sequence, client and total; its status
 * text is read on each access from the Expedicao object held in ExpedicaoRelacionada.
 */
using System;
using Util;

namespace Entity.Models.View.ExpedicaoViewModels
{
    public class MovimentoExpedicaoViewModel
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int FilialCodigo { get; set; }
        public int Sequencia { get; set; }
        public String ClienteNome { get; set; }
        public decimal Total { get; set; }

        public String ExpedicaoStatus => this.ExpedicaoRelacionada.getExpedicaoSituacao();
        /// <summary>
        /// Starts as a new Expedicao, so ExpedicaoStatus has an object to read until a caller
        /// replaces it.
        /// </summary>
        public Expedicao ExpedicaoRelacionada = new Expedicao();

        public MovimentoExpedicaoViewModel()
        {
            this.Ide = Guid.Empty;
            this.Data = Tool.getDefaultDateTime();
            this.Sequencia = 0;
            this.ClienteNome = string.Empty;
            this.Total = 0.0m;
            this.FilialCodigo = 0;
        }
    }
}

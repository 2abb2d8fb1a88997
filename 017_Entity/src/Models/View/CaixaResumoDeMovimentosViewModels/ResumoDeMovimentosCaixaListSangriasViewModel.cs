/*
 * Holds one withdrawal line of a cash register for the movement summary, with branch, register,
 * description, amount and date. The constructor fills non-null defaults and takes the date from
 * Tool.getDefaultDateTime.
 */
using System;
using Util;

namespace Entity.Models.View.CaixaResumoDeMovimentosViewModels
{
    public class ResumoDeMovimentosCaixaListSangriasViewModel
    {
        public int FilialCodigo { get; set; }
        public int CaixaCodigo { get; set; }
        public string Descricao { get; set; }
        public decimal Valor { get; set; }
        public DateTime Data { get; set; }

        public ResumoDeMovimentosCaixaListSangriasViewModel()
        {
            this.FilialCodigo = this.CaixaCodigo = 0;
            this.Descricao = string.Empty;
            this.Valor = 0;
            this.Data = Tool.getDefaultDateTime();
        }
    }
}

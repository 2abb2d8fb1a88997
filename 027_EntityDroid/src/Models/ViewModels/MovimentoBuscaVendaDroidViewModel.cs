/*
 * Search result rows for sales and their linked fiscal notes, with two helpers that build short
 * display codes.
 */
using System;

namespace EntityDroid.Models.ViewModels
{
    public class MovimentoBuscaVendaDroidViewModel
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public decimal TotalFinal { get; set; }
        public Guid IdeCliente { get; set; }
        public string NomeCliente { get; set; }
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }

        /// <summary>
        /// Nfce and Cfe are not set here, so each stays null until assigned and callers must check
        /// before use.
        /// </summary>
        public MovimentoNfeBuscaVendaDroidViewModel Nfce { get; set; }
        public MovimentoNfeBuscaVendaDroidViewModel Cfe { get; set; }

        /// <summary>
        /// Both flags set gives "D", only Efetivado gives "E", and anything else gives "-",
        /// including Desefetivado set alone.
        /// </summary>
        public string getDescricaoEfetivadoOrDesefetivado() =>
            (Efetivado && Desefetivado) ? "D" :
            Efetivado ? "E" : "-";
    }

    public class MovimentoNfeBuscaVendaDroidViewModel
    {
        public int Serie { get; set; }

        public int NumeroNota { get; set; }

        public int Modelo { get; set; }

        public bool Cancelado { get; set; }

        public bool Inutilizada { get; set; }

        public bool Autorizada { get; set; }

        public int Tipo_Emissao { get; set; }

        public int Codigo_Status { get; set; }

        public string CorSituacao { get; set; }

        /// <summary>
        /// Joins series and number with a dash, so Serie 1 and NumeroNota 345 give "1-345".
        /// </summary>
        public string getSerieAndNumeroNota() => string.Format("{0}-{1}", Serie, NumeroNota);
    }
}

/*
 * Holds an NCM code record with category, description, validity period and a DIFAL flag, and
 * formats the validity dates for display.
 */
using System;using Util.Extensions;
using Util;
using Util.Enumerators;

namespace Entity
{
    public class Ncm
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Codigo { get; set; }
        public string Categoria { get; set; }
        public string Descricao { get; set; }
        public DateTime InicioVigencia { get; set; }
        public DateTime FimVigencia { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool CalculaDifal { get; set; }
        public bool SaveWeb { get; set; }

        public Ncm()
        {
            this.Ide = Guid.Empty;            
            this.Codigo =
            this.Categoria =
            this.Descricao = string.Empty;
            this.InicioVigencia =
            this.FimVigencia =
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = (int)Registro.Status.ATIVO;
            // Unlike SaveWeb, CalculaDifal starts true.
            this.CalculaDifal = true;
            this.SaveWeb = false;
        }

        /// <summary>
        /// Gives the date as day/month/four-digit year only when it is not the default date, so a
        /// new Ncm shows empty text; the '/' in the pattern is replaced by the current culture's
        /// date separator.
        /// </summary>
        public string getStrInicioVigencia => this.InicioVigencia.isNotDefaultDate() ? this.InicioVigencia.ToString("dd/MM/yyyy") : string.Empty;
        public string getStrFimVigencia => this.FimVigencia.isNotDefaultDate() ? this.FimVigencia.ToString("dd/MM/yyyy") : string.Empty;
    }
}

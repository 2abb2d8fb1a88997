/*
 * Record with Cnpj, InscricaoEstadual and totals fields; QuantRegistro is 0 while Tipo.isZero()
 * holds and 1 otherwise. Counts start at 0, strings at empty, and Sintegra counts these records by
 * the length of ListRegistro90.
 */
using System.Collections.Generic;

using Util.Extensions;

namespace Entity.Sintegra
{
    public class Registro90
    {

        public int Tipo { get; set; }

        public string Cnpj { get; set; }
        public string InscricaoEstadual { get; set; }

        /// <summary>
        /// Created as a new empty list for each instance, so two records never share entries.
        /// </summary>
        public List<string> ListTotalizadorRegistros { set; get; }
        public int TotalRegistrosExistentes { get; set; }
        public int NumeroRegistrosTipo90 { get; set; }
        public string RegistrosTotalizados { get; set; }
        public int QuantRegistro
        {
            get => this.Tipo.isZero() ? 0 : 1;
        }
        public Registro90()
        {
            this.Tipo = 0;
            this.Cnpj = this.InscricaoEstadual = string.Empty;
            this.ListTotalizadorRegistros = new List<string>();
            this.TotalRegistrosExistentes = 0;
            this.NumeroRegistrosTipo90 = 0;
            this.RegistrosTotalizados = string.Empty;
        }

    }
}

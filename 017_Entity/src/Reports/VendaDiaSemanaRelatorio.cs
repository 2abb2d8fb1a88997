using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// Sales of one day, for the report by weekday.
    /// </summary>
    [Serializable]
    public class VendaDiaSemanaRelatorio
    {
        public DateTime Data { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        /// <summary>The weekday's name, where the rows are summed per weekday.</summary>
        public string DiaSemana { get; set; }

        public VendaDiaSemanaRelatorio()
        {
            Data = Tool.getDefaultDateTime();
            DiaSemana = string.Empty;
        }
    }
}

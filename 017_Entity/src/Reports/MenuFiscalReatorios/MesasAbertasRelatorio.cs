/*
 * An open table with its opening date and number, starting at the default date and table 0.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Reports.MenuFiscalReatorios
{
    public class MesasAbertasRelatorio
    {
        public DateTime DataAbertura { get; set; }
        public int NumeroMesa { get; set; }

        public MesasAbertasRelatorio()
        {
            DataAbertura = Tool.getDefaultDateTime();
            NumeroMesa = 0;
        }
    }
}

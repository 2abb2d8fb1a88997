/*
 * Carries one cash register's daily closing totals: counts and amounts of movements and of
 * cancellations for a date. All of them start at zero, with Tool's default date.
 */
using Util;
using System;

namespace Entity.Scanntech
{
    public class FechamentoDiario
    {
        public int IdCaixa { get; set; }
        public DateTime Data { get; set; }
        public int QtdeMovimentos { get; set; }
        public decimal ValorFinalMovimentos { get; set; }
        public int QtdeCancelamentos { get; set; }
        public decimal ValorCancelamentos { get; set; }

        public FechamentoDiario()
        {
            QtdeMovimentos = QtdeCancelamentos = IdCaixa = 0;
            ValorCancelamentos = ValorFinalMovimentos = 0;
            Data = Tool.getDefaultDateTime();
        }
    }
}

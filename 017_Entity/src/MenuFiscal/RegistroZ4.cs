/*
 * Z4 record: monthly totals for one CPF/CNPJ built from a group of movements, split into sales and
 * other operations, with the period covered and the time of the report.
 */
using Entity.Enumerators;
using System;
using System.Linq;

namespace Entity.MenuFiscal
{
    public class RegistroZ4
    {
        public string Tipo => "Z4";
        public string CpfCnpj { get; set; }
        public decimal TotalSaidasMensal { get; set; }
        public decimal TotalVendasMensal { get; set; }
        public decimal TotalOutrosMensal { get; set; }
        public DateTime DataInicial { get; set; }
        public DateTime DataFinal { get; set; }
        public DateTime DataRelatorio { get; set; }

        public RegistroZ4()
        {
            this.CpfCnpj = string.Empty;
            this.TotalOutrosMensal = this.TotalVendasMensal = this.TotalSaidasMensal = 0.0m;
            this.DataFinal = this.DataRelatorio = this.DataInicial = Util.Tool.getDefaultDateTime();
        }

        /// <summary>
        /// Walks the group three times: all totals, those whose operation isVenda, and those whose
        /// operation isNotVenda. For example, sales of 100 and others of 30 give 130, 100 and 30.
        /// Each movement's Operacao must not be null.
        /// </summary>
        public static RegistroZ4 toZ4(System.Linq.IGrouping<string, Movimento> listAgrupada, string cnpj)
        {
            RegistroZ4 registro = new RegistroZ4();

            registro.CpfCnpj = cnpj;
            registro.TotalSaidasMensal = listAgrupada.Sum((Movimento m) => m.Total_Final);
            registro.TotalVendasMensal = listAgrupada.Where((m) => m.Operacao.isVenda()).Sum((m) => m.Total_Final);
            registro.TotalOutrosMensal = listAgrupada.Where(m => m.Operacao.isNotVenda()).Sum(m => m.Total_Final);
            // The dates are those of the first and last movement in the group's order, so the
            // movements must be sorted by Data before grouping for these to be the period bounds.
            // First and Last throw on an empty sequence.
            registro.DataInicial = listAgrupada.First().Data;
            registro.DataFinal = listAgrupada.Last().Data;
            registro.DataRelatorio = DateTime.Now;

            return registro;
        }
    }
}

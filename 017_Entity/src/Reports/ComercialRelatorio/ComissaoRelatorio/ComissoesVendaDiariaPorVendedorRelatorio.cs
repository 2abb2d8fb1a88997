/*
 * One row of a daily commission report per seller. The constructor sets zeros, empty strings and
 * the default date. Getters build the "code - name" labels and derive the net total and the
 * average ticket from the stored values.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Reports.ComercialRelatorio.ComissaoRelatorio
{
    public class ComissoesVendaDiariaPorVendedorRelatorio
    {
        public DateTime Data { get; set; }

        public int Vendedor_Codigo { get; set; }
        public string Vendedor_Nome { get; set; }

        public string Cliente_Nome { get; set; }

        public decimal Valor_Final { get; set; }
        public decimal Comissao_Final { get; set; }
        public long Cli_For__Codigo { get; set; }
        public int ClientesAtendidos { get; set; }


        public ComissoesVendaDiariaPorVendedorRelatorio()
        {
            Data = Tool.getDefaultDateTime();
            Vendedor_Codigo = 0;
            Vendedor_Nome = string.Empty;
            Cliente_Nome = string.Empty;
            Valor_Final = decimal.Zero;
            Comissao_Final = decimal.Zero;
            Cli_For__Codigo = 0;
            ClientesAtendidos = 0;
        }

        /// <summary>
        /// Formats as code then name, e.g. Vendedor_Codigo 12 and Vendedor_Nome "X" give "12 - X".
        /// </summary>
        public string getVendedorWithCodigo
        {
            get => string.Format("{0} - {1}", Vendedor_Codigo, Vendedor_Nome);
        }
        public string getClienteWithCodigo
        {
            get => string.Format("{0} - {1}", Cli_For__Codigo, Cliente_Nome);
        }

        /// <summary>
        /// Sale value minus commission, e.g. Valor_Final 1000 and Comissao_Final 50 give 950.
        /// </summary>
        public decimal getTotalSemComissao
        {
            get => Valor_Final - Comissao_Final;
        }
        /// <summary>
        /// Average sale per attended customer, e.g. 900 over 3 customers gives 300. With no
        /// customers it returns 0 instead of dividing by zero.
        /// </summary>
        public decimal getTicketMedio
        {
            get => ClientesAtendidos.isNotZero()
                ? (Valor_Final / ClientesAtendidos)
                : decimal.Zero;
        }
    }
}

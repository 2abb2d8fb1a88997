/*
 * Search filter for receivables that adds card administrator, boleto number, SPC situation codes,
 * seller id and sequence to the shared financial search fields.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Parameter
{
    public class RecebiveisSuperBuscaParameter: FinanceiroContaSuperBuscaParameter
    {
        public AdministradoraCartao Administradora = new AdministradoraCartao();
        public String NumeroBoleto { get; set; }
        public List<int> listIntSitucaoSpc;
        public Guid VendedorIde { get; set; }
        public int Sequencia { get; set; }

        /// <summary>
        /// Runs after the base constructor; Administradora is created by its initializer and
        /// created again here.
        /// </summary>
        public RecebiveisSuperBuscaParameter()
        {
            Administradora      = new AdministradoraCartao();
            NumeroBoleto        = string.Empty;
            listIntSitucaoSpc   = new List<int>();
            VendedorIde         = Guid.Empty;
            Sequencia           = 0;
        }
    }
}

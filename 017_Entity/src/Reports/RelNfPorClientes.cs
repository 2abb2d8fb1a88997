/*
 * Links a customer's name and code and a movement's date, sequence and total to the invoice data
 * held whole in MovimentoNFe, for a per-customer invoice listing; the constructor starts the name,
 * date and invoice with non-null values.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// An invoice (NF-e) issued to a customer.
    /// </summary>
    [Serializable]
    public class RelNfPorClientes
    {
        public string Cliente__Nome { get; set; }
        public long Cliente__Codigo { get; set; }
        public DateTime Movimento__Data { get; set; }
        public int Movimento__Sequencia { get; set; }
        public decimal Movimento__Total { get; set; }
        public Movimento_NFe MovimentoNFe { get; set; }

        public RelNfPorClientes()
        {
            Cliente__Nome = string.Empty;
            Movimento__Data = Tool.getDefaultDateTime();
            MovimentoNFe = new Movimento_NFe();
        }
    }
}

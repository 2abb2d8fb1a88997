/*
 * Plain data holder for opening a cash register: a selected register code, an opening balance, a
 * print-toggle permission and the list of available CaixaDroid entries.
 */
using System.Collections.Generic;

namespace EntityDroid
{
    public class AbrirCaixaInitializeTelaDroid
    {
        public int Caixa__Codigo { get; set; }
        public decimal SaldoAbertura { get; set; }

        public bool PermitirDesmarcarImprimir { get; set; }

        public List<CaixaDroid> Caixas { get; set; }
    }
}

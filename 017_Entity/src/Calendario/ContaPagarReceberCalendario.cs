using System;

namespace Entity.Calendario
{
    /// <summary>
    /// One day of the financial calendar: the total of the accounts to pay or receive on that date
    /// (Tipo holds Financeiro_Conta.Pagar_Receber) and their situation.
    /// </summary>
    public class ContaPagarReceberCalendario
    {
        public DateTime Data { get; set; }
        public decimal Valor { get; set; }
        public string Tipo { get; set; } = string.Empty;
        public string Situacao { get; set; } = string.Empty;
        /// <summary>
        /// Set while a calendar cell shows the item.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}

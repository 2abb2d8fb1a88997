/*
 * Request to close a cash register. It carries the counted total for each payment type, from cash
 * through bank account to a catch-all Outros, plus an optional password, a print flag and the
 * acting user.
 */
using System;

namespace ApiDroid.Requests
{
    public class FecharCaixaRequest : BaseEntity
    {
        public Guid Caixa__Ide { get; set; }
        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal CartaoCredito { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal Boleto { get; set; }
        public decimal Carteira { get; set; }
        public decimal Carne { get; set; }
        public decimal Pix { get; set; }
        public decimal CartaoVoucher { get; set; }
        public decimal ContaBancaria { get; set; }
        public decimal Outros { get; set; }
        /// <summary>
        /// Nullable, so a close without a password is sent as null.
        /// </summary>
        public string? Senha { get; set; }
        public bool Impressao { get; set; }
        public Guid User__Ide { get; set; }
    }
}

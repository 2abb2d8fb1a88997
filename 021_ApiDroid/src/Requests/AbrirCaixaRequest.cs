/*
 * Request body for opening a cash register: which register, starting balance, optional password,
 * print flag and acting user.
 */
using System;

namespace ApiDroid.Requests
{
    public class AbrirCaixaRequest : BaseEntity
    {
        public Guid Caixa__Ide { get; set; }
        public decimal SaldoInicial { get; set; }
        public string? Senha { get; set; }
        public bool Impressao { get; set; }
        public Guid User__Ide { get; set; }
    }
}

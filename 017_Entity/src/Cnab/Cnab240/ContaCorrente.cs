/*
 * Bank account data for CNAB records: bank code, Agencia and Conta objects and a check digit, with
 * both objects created up front.
 */
using System;

namespace Entity.Cnab.Cnab240
{
    public class ContaCorrente
    {
        public int Banco { get; set; }
        public Agencia Agencia { get; set; }
        public Conta Conta { get; set; }
        public string Dv { get; set; }

        public ContaCorrente()
        {
            this.Banco = 0;
            this.Agencia = new Agencia();
            this.Conta = new Conta();
            Dv = String.Empty;
        }
    }
}

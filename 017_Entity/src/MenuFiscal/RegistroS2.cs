/*
 * S2 record: one table account, with branch CNPJ, opening date, table number as text and the
 * movement's final total.
 */
using System;
using Util.Extensions;

namespace Entity.MenuFiscal
{
    public class RegistroS2
    {
        public string Tipo => "S2";
        public string Cnpj { get; set; }
        public DateTime DataAbertura { get; set; }
        public string NumeroOuConta { get; set; }
        public decimal ValorTotal { get; set; }

        public RegistroS2()
        {
            this.Cnpj = this.NumeroOuConta = string.Empty;
            this.DataAbertura = Util.Tool.getDefaultDateTime();
            this.ValorTotal = 0.0m;
        }

        /// <summary>
        /// Copies the caller's CNPJ and takes the rest from movimento.Movimento_Mesa and its Mesa,
        /// which must not be null. The table number is turned into text, while Total_Final is
        /// copied unchanged.
        /// </summary>
        public static RegistroS2 toS2(Movimento movimento, string cnpjFilial)
        {
            RegistroS2 registro = new RegistroS2();

            registro.Cnpj = cnpjFilial;
            registro.DataAbertura = movimento.Movimento_Mesa.Data_Abertura;
            registro.NumeroOuConta = movimento.Movimento_Mesa.Mesa.Numero.toString();
            registro.ValorTotal = movimento.Total_Final;

            return registro;
        }
    }
}

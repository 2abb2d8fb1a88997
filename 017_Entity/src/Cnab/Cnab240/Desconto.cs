/*
 * Discount entry holding a code, a date and an amount; the date starts at
 * Tool.getDefaultDateTime's value and the others at zero.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab240
{
    public class Desconto
    {
        public int CodDesconto { get; set; }
        public DateTime DataDesconto { get; set; }
        public decimal ValorDesconto { get; set; }

        public Desconto()
        {
            CodDesconto = 0;
            DataDesconto = Tool.getDefaultDateTime();
            ValorDesconto = 0;
        }
    }
}

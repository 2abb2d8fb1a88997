/*
 * Interest entry holding a code, a date and an amount; the date starts at
 * Tool.getDefaultDateTime's value and the others at zero.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab240
{
    public class JurosMulta
    {
        public int CodJurosMora { get; set; }
        public DateTime DataJurosMora { get; set; }
        public decimal JurosMora { get; set; }

        public JurosMulta()
        {
            CodJurosMora = 0;
            DataJurosMora = Tool.getDefaultDateTime();
            JurosMora = 0;
        }
    }
}

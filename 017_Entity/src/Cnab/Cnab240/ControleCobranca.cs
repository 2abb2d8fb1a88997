/*
 * Remittance or return number paired with a recording date that starts at
 * Tool.getDefaultDateTime's value.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab240
{
    public class ControleCobranca
    {
        public int NumRemessaRetorno { get; set; }
        public DateTime DataGravacao { get; set; }

        public ControleCobranca()
        {
            NumRemessaRetorno = 0;
            DataGravacao = Tool.getDefaultDateTime();
        }
    }
}

using System;
using Util;

namespace Entity.Cnab.Cnab400
{
    /// <summary>
    /// The fine record (type 2) that follows a slip's movement in the Itaú remittance.
    /// </summary>
    [Serializable]
    public class Cnab400Multa
    {
        public int CodRegistro { get; set; }
        public string CodMulta { get; set; }
        public DateTime DataMulta { get; set; }
        public decimal PercentMulta { get; set; }
        public int NumSeqRegistro { get; set; }

        public Cnab400Multa()
        {
            CodRegistro = 2;
            CodMulta = string.Empty;
            DataMulta = Tool.getDefaultDateTime();
        }
    }
}

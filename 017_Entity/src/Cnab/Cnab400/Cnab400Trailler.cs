using System;

namespace Entity.Cnab.Cnab400
{
    /// <summary>
    /// The trailer record (type 9) of a CNAB 400 remittance.
    /// </summary>
    [Serializable]
    public class Cnab400Trailler
    {
        public int CodRegistro { get; set; } = 9;
        public int NumSeqRegistro { get; set; }
    }
}

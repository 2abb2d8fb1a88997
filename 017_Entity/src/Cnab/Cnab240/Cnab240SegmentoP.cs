using System;

namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The P segment of a CNAB 240 remittance: the detail record of one bank slip.
    /// </summary>
    [Serializable]
    public class Cnab240SegmentoP
    {
    }
}

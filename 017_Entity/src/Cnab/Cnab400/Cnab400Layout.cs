using System;
using System.Collections.Generic;

namespace Entity.Cnab.Cnab400
{
    /// <summary>
    /// A CNAB 400 remittance: header, one movement per slip and trailer.
    /// </summary>
    [Serializable]
    public class Cnab400Layout
    {
        public Cnab400Header Header { get; set; }
        public List<Cnab400Movimento> Movimentos { get; set; }
        public Cnab400Trailler Trailler { get; set; }

        public Cnab400Layout()
        {
            Header = new Cnab400Header();
            Movimentos = new List<Cnab400Movimento>();
            Trailler = new Cnab400Trailler();
        }
    }
}

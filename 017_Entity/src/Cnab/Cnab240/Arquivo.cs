using System;

namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The file part of the CNAB 240 header: file code, when it was made, its sequence number,
    /// layout version and recording density.
    /// </summary>
    public class Arquivo
    {
        public int Codigo { get; set; }
        public DateTime DataHoraGeracao { get; set; }
        public int Sequencia { get; set; }
        public int Layout { get; set; }
        public int Densidade { get; set; }
    }
}

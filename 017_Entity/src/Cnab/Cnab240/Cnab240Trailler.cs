/*
 * Models the file trailer record: control fields, two string fillers and a Totais object of
 * counts, all created or emptied by the constructor.
 */
using System;

namespace Entity.Cnab.Cnab240
{
    [Serializable]
    public class Cnab240Trailler
    {
        public Controle Controle { get; set; }
        public string Cnab { get; set; }
        public Totais Totais { get; set; }
        public string Cnab2 { get; set; }

        public Cnab240Trailler()
        {
            this.Controle = new Controle();
            this.Cnab = string.Empty;
            this.Totais = new Totais();
            Cnab2 = string.Empty;
        }
    }
}

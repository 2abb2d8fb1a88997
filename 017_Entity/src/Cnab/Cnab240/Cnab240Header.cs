using System;

namespace Entity.Cnab.Cnab240
{
    [Serializable]
    public class Cnab240Header
    {
        public Controle Controle { get; set; }
        public string Cnab { get; set; }
        public Empresa Empresa { get; set; }
        public string NomeBanco { get; set; }
        public string Cnab2 { get; set; }
        public Arquivo Arquivo { get; set; }
        public string ReservadoBanco { get; set; }
        public string ReservadoEmpresa { get; set; }
        public string Cnab3 { get; set; }
    }
}

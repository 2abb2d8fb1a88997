/*
 * Models the file header record of a CNAB 240 file as nested objects and strings. The constructor
 * fills every property with a new child object or an empty string, so callers can set nested
 * fields such as Empresa.Nome or Controle.Lote straight away without null checks.
 */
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

        public Cnab240Header()
        {
            Controle = new Controle();
            Cnab = string.Empty;
            Empresa = new Empresa();
            NomeBanco = string.Empty;
            Cnab2 = string.Empty;
            Arquivo = new Arquivo();
            ReservadoBanco = string.Empty;
            ReservadoEmpresa = string.Empty;
            Cnab3 = string.Empty;
        }
    }
}

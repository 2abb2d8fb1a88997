/*
 * Single optional record whose QuantRegistro is 0 while Tipo.isZero() holds and 1 otherwise, so a
 * fresh instance adds nothing to Sintegra.QuantRegistros; every string field starts empty, not
 * null.
 */
using System.ComponentModel.DataAnnotations;


using Util.Extensions;

namespace Entity.Sintegra
{
    public class Registro88Sms
    {
        public int Tipo { get; set; }
        public string Subtipo { get; set; }

        public string Cnpj { get; set; }
        public string Mensagem { get; set; }
        public string Brancos { get; set; }

        public int QuantRegistro
        {
            get => this.Tipo.isZero() ? 0 : 1;
        }

        public Registro88Sms()
        {
            this.Tipo = 0;
            this.Mensagem = this.Brancos = string.Empty;
            this.Cnpj = this.Subtipo = string.Empty;
        }
    }
}

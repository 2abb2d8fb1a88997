/*
 * Holds a Registrado flag, an Ide and a TipoSerial; the empty constructor leaves them false,
 * Guid.Empty and 0.
 */
using System;

namespace Entity.Models.View.RegistroViewModels
{
    public class RegistroViewModel
    {
        public bool Registrado { get; set; }
        public Guid Ide { get; set; }
        public int TipoSerial { get; set; }

        public RegistroViewModel()
        {

        }
    }
}

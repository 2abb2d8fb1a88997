using System;

namespace Entity.Calendario
{
    /// <summary>
    /// A holiday as the financial calendar shows it (from Feriado).
    /// </summary>
    public class FeriadoCalendario
    {
        public DateTime Data { get; set; }
        public string Nome { get; set; } = string.Empty;
        public bool Recorrencia { get; set; }
        /// <summary>
        /// Set while a calendar cell shows the holiday.
        /// </summary>
        public bool IsVisible { get; set; }
    }
}

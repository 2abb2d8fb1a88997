/*
 * Holds a record with a Guid and an integer id, code and name strings, a Currency__Code string, a
 * change timestamp, a status and a list of MoedaCotacao entries. The constructor gives each
 * property an empty or neutral starting value.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class Moeda
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string Currency__Code { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// A public field rather than a property, created empty, so callers can add entries without
        /// a null check.
        /// </summary>
        public List<MoedaCotacao> MoedaCotacao = new List<MoedaCotacao>();
        public Moeda()
        {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = string.Empty;
            Nome = string.Empty;
            Currency__Code = string.Empty;
            // Local time at construction, so a new record reads as changed when it was built.
            DataAlteracao = DateTime.Now;
            Status = Registro.Status.Liberado.toInt();
        }
    }
}

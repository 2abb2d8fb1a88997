/*
 * Holds one correction letter, tied to its invoice by MovimentoNFe__Ide; the constructor sets
 * empty keys, the shared default date and the active status.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A correction letter (CC-e) sent for an authorized invoice.
    /// </summary>
    [Serializable]
    public class MovimentoNFeCartaCorrecao
    {
        public Guid Ide { get; set; }
        public Guid MovimentoNFe__Ide { get; set; }
        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        public int SequenciaCartaCorrecao { get; set; }
        /// <summary>
        /// Not set by the constructor, so it starts at DateTime.MinValue, not the shared default.
        /// </summary>
        public DateTime Data { get; set; }
        public string Texto { get; set; } = string.Empty;
        public string Xml { get; set; } = string.Empty;
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public MovimentoNFeCartaCorrecao()
        {
            Ide = Guid.Empty;
            MovimentoNFe__Ide = Guid.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
        }
    }
}

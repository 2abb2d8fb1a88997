using System.Collections.Generic;

namespace Entity
{
    /// <summary>
    /// One parameter of a custom report's SQL (@NAME or @NAME#TYPE), as the report screen asks for
    /// it: required unless its name starts with OptionalParam, typed by the suffix after "#"
    /// (STRING when there is none), with the value the user gave.
    /// </summary>
    public class FilterCustomReport
    {
        public const string OptionalParam = "OPCIONAL_";

        public enum TipoParametro
        {
            STRING,
            INT,
            LONG,
            DECIMAL,
            DATE,
            DATETIME,
            BIT,
            ENUM,
            IDE
        }

        /// <summary>
        /// The types whose value is a record's Ide (a uniqueidentifier parameter).
        /// </summary>
        public static List<TipoParametro> tiposParametroIde() => new List<TipoParametro>() { TipoParametro.IDE };

        public string Nome { get; set; }
        public string Label { get; set; }
        public TipoParametro Tipo { get; set; }
        public bool Obrigatorio { get; set; }
        public object Value { get; set; }
    }
}

using System;

namespace Util.Exceptions
{
    /// <summary>
    /// Exception whose message is meant to be shown to the user.
    /// </summary>
    public class ExceptionFP : Exception
    {
        public ExceptionFP() { }
        public ExceptionFP(string message) : base(message) { }
        public ExceptionFP(string message, Exception inner) : base(message, inner) { }

        /// <summary>The messages the movement screens show when an action needs a loaded movement or operation.</summary>
        public const string Movimento_EncontreOuGraveUmaSequenciaAntes = "Encontre ou grave uma sequência antes";
        public const string Movimento_EncontreOuGraveUmaOperacaoAntes = "Encontre ou grave uma operação antes";
    }
}

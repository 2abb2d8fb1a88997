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
    }
}

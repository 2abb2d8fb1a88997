/*
 * Six NFS-e operations each get a completion delegate and an event-args type, which an
 * asynchronous SOAP call uses to hand back its outcome. Each args type keeps the results array
 * given to its constructor and exposes its first element as an XmlNode through Result. The base
 * class checks the outcome before Result reads anything. So a failed or cancelled call surfaces as
 * an exception rather than as a missing node.
 */
namespace BLL.NFe.SOAP.NFSe
{
#pragma warning disable CS1591

    // The completion events of the asynchronous calls of the NFS-e SOAP clients in this folder:
    // each carries the XML the web service answered.

    public delegate void CancelarNfseCompletedEventHandler(object sender, CancelarNfseCompletedEventArgs e);

    public class CancelarNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        /// <summary>
        /// Holds the object array the SOAP invoke produced; Result reads only element 0.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Internal, so only code in this assembly builds it; the exception and cancelled flag go
        /// to the base class so that Result can check them later.
        /// </summary>
        internal CancelarNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public System.Xml.XmlNode Result
        {
            get
            {
                // Throws a TargetInvocationException wrapping Error when the call failed, or an
                // InvalidOperationException when it was cancelled, so results is only read after a
                // successful call.
                this.RaiseExceptionIfNecessary();
                // The cast is direct: a first element that is not an XmlNode throws
                // InvalidCastException, while a null element comes back as null.
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    public delegate void ConsultarLoteRpsCompletedEventHandler(object sender, ConsultarLoteRpsCompletedEventArgs e);

    public class ConsultarLoteRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        /// <summary>
        /// Built the same way as CancelarNfseCompletedEventArgs: the base keeps the outcome, this
        /// keeps the raw results.
        /// </summary>
        internal ConsultarLoteRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public System.Xml.XmlNode Result
        {
            get
            {
                // Same order as in the other args types: check the outcome first, then read
                // element 0.
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    public delegate void ConsultarNfseCompletedEventHandler(object sender, ConsultarNfseCompletedEventArgs e);

    public class ConsultarNfseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsultarNfseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public System.Xml.XmlNode Result
        {
            get
            {
                // Same check before reading, so a failed query raises here rather than returning a
                // node.
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    public delegate void ConsultarNFSePorRPSCompletedEventHandler(object sender, ConsultarNFSePorRPSCompletedEventArgs e);

    public class ConsultarNFSePorRPSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsultarNFSePorRPSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public System.Xml.XmlNode Result
        {
            get
            {
                // Same check before reading; a cancelled query throws InvalidOperationException
                // here.
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    public delegate void ConsultaSituacaoLoteRPSCompletedEventHandler(object sender, ConsultaSituacaoLoteRPSCompletedEventArgs e);

    public class ConsultaSituacaoLoteRPSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal ConsultaSituacaoLoteRPSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public System.Xml.XmlNode Result
        {
            get
            {
                // Same check before reading the batch situation answer.
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }

    public delegate void RecepcionarLoteRpsCompletedEventHandler(object sender, RecepcionarLoteRpsCompletedEventArgs e);

    public class RecepcionarLoteRpsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal RecepcionarLoteRpsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public System.Xml.XmlNode Result
        {
            get
            {
                // Same check before reading the answer to the batch send.
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.XmlNode)(this.results[0]));
            }
        }
    }
}
#pragma warning restore CS1591

/*
 * Bundles the progress sinks and flags for a TEF operation, and isValid checks that all three
 * progress sinks are present.
 */
using System;
using Entity.Interfaces;
using Util.Exceptions;

namespace Entity.Parameter
{
    public class TefProgressoParameter : IParameterValidation
    {
        public IProgress<string> ProgressoMensagem { get; set; }
        public IProgress<string> ProgressoPixQrCode { get; set; }
        public IProgress<bool> ProgressoShowInput { get; set; }
        public bool UsesSplashScreen { get; set; }
        public bool IsNotUsingMenu { get; set; }

        /// <summary>
        /// ProgressoShowInput starts null, so a caller must assign it before isValid, or that call
        /// throws ExceptionFP. Each Progress&lt;string&gt; made here captures the
        /// SynchronizationContext of the constructing thread. UsesSplashScreen keeps its default of
        /// false.
        /// </summary>
        public TefProgressoParameter()
        {
            ProgressoMensagem   = new Progress<string>();
            ProgressoPixQrCode  = new Progress<string>();
            ProgressoShowInput  = null;
            IsNotUsingMenu      = true;
        }

        public void isValid() {
            if (ProgressoMensagem == null)
                throw new ExceptionFP("Parâmetro inválido - ProgressoMensagem");

            if (ProgressoPixQrCode == null)
                throw new ExceptionFP("Parâmetro inválido - ProgressoPixQrCode");

            if (ProgressoShowInput == null)
                throw new ExceptionFP("Parâmetro inválido - ProgressoShowInput");
        }
    }//End class
}//End namespace

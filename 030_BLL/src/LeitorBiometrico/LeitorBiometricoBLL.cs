using Entity;
using Entity.LeitorBiometrico;
using System.Windows.Media.Imaging;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.LeitorBiometrico
{
    /// <summary>
    /// The fingerprint reader (capture, identification, template merge and the sync of the
    /// employees' templates to the reader). Plain stand-in: the reader and its library are a device
    /// that this machine does not have, so every call answers as the library does without one
    /// (ControlID.CODIGO_RETORNO.ERROR_NO_DEVICE).
    /// </summary>
    public static class LeitorBiometricoBLL
    {
        static ExceptionFP semDispositivo() => new ExceptionFP(ControlID.CODIGO_RETORNO.ERROR_NO_DEVICE.toStringDescription());

        /// <summary>Reads one finger of the employee: its template and its picture.</summary>
        public static void captureDigital(Funcionario funcionario, out string template, out BitmapImage imagem) => throw semDispositivo();

        /// <summary>Merges the three reads of a finger into the template that is stored.</summary>
        public static string mergeTemplates(string template1, string template2, string template3) => throw semDispositivo();

        /// <summary>Waits for a finger and gives the code of the employee whose template matches it (0 when none).</summary>
        public static int identifyFuncionario() => throw semDispositivo();

        /// <summary>Stops a capture or identification that is waiting for a finger; with no reader there is none.</summary>
        public static void cancelCaptura()
        {
        }

        /// <summary>Sends the employees' templates to the reader's memory.</summary>
        public static void voidSyncLeitor() => throw semDispositivo();
    }
}

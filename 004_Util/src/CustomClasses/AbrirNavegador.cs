using System.Diagnostics;

namespace Util.CustomClasses
{
    /// <summary>
    /// Opens an address (a page or a file) in the program Windows associates with it.
    /// </summary>
    public static class AbrirNavegador
    {
        public static void padrao(string endereco) => Process.Start(new ProcessStartInfo(endereco) { UseShellExecute = true });
    }
}

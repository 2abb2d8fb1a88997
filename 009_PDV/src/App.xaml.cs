using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace PDV
{
    /// <summary>
    /// PDV's application: it opens Principal (StartupUri) and holds the members the windows call
    /// on App; those that MibeVio's App already has are taken from it.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The single-instance mutex (the name LoginUI's takes): the first PDV owns it from the
        /// start, a second one's WaitOne times out when multiple instances are off.
        /// </summary>
        public static Mutex mutex = new Mutex(true, "PDV_SINGLE_STANCE");

        /// <summary>
        /// The database version this build expects (MibeVio.exe's build part, read beside PDV.exe).
        /// </summary>
        public static int VersionMibeVio => Util.VersionMibeVio.versionDb();

        /// <summary>
        /// "Forçar renderização por software" (the PDV's settings): the whole process draws by
        /// software before the first window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            if (BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getForcarRenderizacaoPadrao())
                RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            base.OnStartup(e);
        }

        public static void DoEvents() => MibeVio.App.DoEvents();

        public static void valCurrentUserActive() => MibeVio.App.valCurrentUserActive();

        public static decimal getDecimalTextBox(string txt) => MibeVio.App.getDecimalTextBox(txt);
    }
}

using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System;
using DevExpress.Xpf.Core;

namespace Gourmet
{
    /// <summary>
    /// Gourmet's application: it opens principal (StartupUri), one at a time unless the settings allow
    /// several, and holds the members the windows call
    /// on App; those that MibeVio's App already has are taken from it.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The database version this build expects (MibeVio.exe's build part, read beside Gourmet.exe).
        /// </summary>
        public static int VersionMibeVio => Util.VersionMibeVio.versionDb();

        /// <summary>
        /// Held for the whole process: when the settings don't allow several instances
        /// ("Permitir abrir múltiplas instâncias"), a second Gourmet waits two seconds for it and exits.
        /// </summary>
        static System.Threading.Mutex mutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            mutex = new System.Threading.Mutex(true, "GOURMET_SINGLE_STANCE");
            if (!BLL.Configs.Gourmet_ConfigBLL.getPermiteMultiplasInstancias() && !mutex.WaitOne(TimeSpan.FromSeconds(2), true))
            {
                MessageBox.Show("Uma instância do Gourmet já está em execução no momento.");
                Environment.Exit(0);
            }
            base.OnStartup(e);
        }

        public static void DoEvents() => MibeVio.App.DoEvents();

        /// <summary>
        /// MibeVio's update check, then the Gourmet's own session, which principal registers as
        /// TabletPDV.
        /// </summary>
        public static void valCurrentUserActive()
        {
            MibeVio.App.checkForAutoUpdate();
            MibeVio.App.valCurrentUserActive(Entity.Keys.TIPO.TabletPDV);
        }

        public static decimal getDecimalTextBox(string txt) => MibeVio.App.getDecimalTextBox(txt);

        /// <summary>
        /// Every descendant of depObj of type T, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj == null) yield break;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                if (child is T t) yield return t;
                foreach (T c in FindVisualChildren<T>(child)) yield return c;
            }
        }

        /// <summary>
        /// Fits the text of the touch screen's buttons to their height, once per screen: answers
        /// true, which the screen keeps in its buttonResized so the next load skips it.
        /// </summary>
        public static bool resizeSimpleButtons(DependencyObject tela, bool buttonResized)
        {
            if (buttonResized) return true;
            foreach (SimpleButton button in FindVisualChildren<SimpleButton>(tela))
                if (button.ActualHeight > 0) button.FontSize = Math.Max(12, button.ActualHeight / 4);
            return true;
        }
    }
}

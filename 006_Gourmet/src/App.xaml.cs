using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Core;

namespace Gourmet
{
    /// <summary>
    /// Gourmet's application: it opens principal (StartupUri) and holds the members the windows call
    /// on App; those that MibeVio's App already has are taken from it.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The database version this build expects (MibeVio.exe's build part, read beside Gourmet.exe).
        /// </summary>
        public static int VersionMibeVio => Util.VersionMibeVio.versionDb();

        public static void DoEvents() => MibeVio.App.DoEvents();

        public static void valCurrentUserActive() => MibeVio.App.valCurrentUserActive();

        public static decimal getDecimalTextBox(string txt) => MibeVio.App.getDecimalTextBox(txt);
    }
}

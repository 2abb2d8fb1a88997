/*
 * Base window that applies the logged-in user's theme to the whole application before its own XAML
 * content loads.
 */
using DevExpress.Xpf.Core;
using static Entity.Login;
using System;
using System.Windows;

namespace MibeVio.GeneralUIs
{
    /// <summary>
    /// Interação lógica para DXWindow_Default.xam
    /// </summary>
    public partial class DXWindow_Default : DXWindow
    {
        public String ApplicationThemeName = Entity.Login.@get.User.getTheme();

        /// <summary>
        /// updateTheme runs before InitializeComponent so that the controls are created under the
        /// user's theme.
        /// </summary>
        public DXWindow_Default()
        {
            updateTheme();
            InitializeComponent();
        }

        void updateTheme()
        {
            ApplicationThemeHelper.ApplicationThemeName = ApplicationThemeName;
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }
    }
}

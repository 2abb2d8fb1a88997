using System;

namespace Util.Win
{
    /// <summary>
    /// Names shared by the windows of the desktop programs.
    /// </summary>
    public static class Master
    {
        /// <summary>
        /// The 16x16 image shown beside the version number in a window's status bar, from the
        /// running program's resources.
        /// </summary>
        public static Uri NomeImagem_versionUi_16x16 { get; } = new Uri("pack://application:,,,/Images/version_16x16.png");
    }
}

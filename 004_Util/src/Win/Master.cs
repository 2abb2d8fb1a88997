namespace Util.Win
{
    /// <summary>
    /// Names the screens bind to: the images, under the programs' Global/Imagem folder as the other
    /// screens name theirs.
    /// </summary>
    public static class Master
    {
        /// <summary>The 16x16 icon of the "version of the screen" mark shown on report screens.</summary>
        public static readonly string NomeImagem_versionUi_16x16 = "pack://application:,,,/Global/Imagem/versionUi_16x16.png";
using System;

    /// Names shared by the windows of the desktop programs.
        /// The 16x16 image shown beside the version number in a window's status bar, from the
        /// running program's resources.
        public static Uri NomeImagem_versionUi_16x16 { get; } = new Uri("pack://application:,,,/Images/version_16x16.png");
    }
}

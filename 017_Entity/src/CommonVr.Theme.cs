using Entity.Enumerators;

namespace Entity
{
    public static partial class CommonVr
    {
        /// <summary>
        /// The style file of a touch screen theme, under the program's Resources/styles.
        /// </summary>
        public static string getThemeFileName(this Theme theme) => theme + ".xaml";
    }
}

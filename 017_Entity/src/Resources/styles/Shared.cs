/*
 * Exposes the current user's theme colors as static WPF Color and SolidColorBrush properties. Each
 * getter reads its setting from Login.get.User on every access, falls back to a fixed hex string
 * when the user or the setting is null, and parses the text with ColorConverter or BrushConverter.
 * Nothing is cached, so brush getters hand out a new object per call and a changed setting shows
 * on the next read.
 */
using System.Windows.Media;

namespace Entity.Resources.styles
{
    public class Shared
    {
        public static Color getAlternateRowBackgroundColor
        {
            get
            {
                // Login.get is dereferenced without a check; only a null User or a null setting
                // selects the fallback, and a non-null setting that is not valid color text makes
                // the converter throw instead.
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getAlternateRowBackgroundColor ?? "#FFEFF0EF"); // Cor para linhas de lista
            }
        }

        public static Color getBorderBrushColorSearch
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getBorderBrushColorSearch ?? "#FFABABAB"); // Cor para contorno de itens
            }
        }

        public static Color getBackgroundColorOnly
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getBackgroundColor ?? "#FFeeedf2"); // Cor para fundo da tela
            }
        }

        /// <summary>
        /// Same setting and fallback as getAlternateRowBackgroundColor, so the Color and brush
        /// forms always agree.
        /// </summary>
        public static SolidColorBrush getAlternateRowBackgroundColorBrush
        {
            get
            {
                // BrushConverter turns color text into a SolidColorBrush, which is what this cast
                // and the ones below rely on.
                return (SolidColorBrush)(new BrushConverter()).ConvertFrom(Login.get.User?.getAlternateRowBackgroundColor ?? "#FFEFF0EF"); // Cor para linhas de lista
            }
        }

        /// <summary>
        /// Brush form of getBackgroundColorOnly, sharing its setting and fallback.
        /// </summary>
        public static SolidColorBrush getBackgroundColor
        {
            get
            {
                return (SolidColorBrush)(new BrushConverter()).ConvertFrom(Login.get.User?.getBackgroundColor ?? "#FFeeedf2"); // Cor para fundo da tela
            }
        }

        public static Color getColorForTitle
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getColorForTitle ?? "#FF000000"); // Cor para titulos presentes no menu
            }
        }

        public static SolidColorBrush getBackgroundColorHeader
        {
            get
            {
                return (SolidColorBrush)new BrushConverter().ConvertFrom(Login.get.User?.getBackgroundHeaderColor ?? "#FF007acd"); // Cor para o header da tela principal
            }
        }

        public static Color getBackgroundColorThemedColorOnly
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getBackgroundColorThemed ?? "#FFEEEDF2"); // Cor para fundo dos elementos
            }
        }

        /// <summary>
        /// Brush form of getBackgroundColorThemedColorOnly, with the same setting and fallback.
        /// </summary>
        public static SolidColorBrush getBackgroundColorThemed
        {
            get
            {
                return (SolidColorBrush)(new BrushConverter()).ConvertFrom(Login.get.User?.getBackgroundColorThemed ?? "#FFEEEDF2"); // Cor para fundo dos elementos
            }
        }
        public static SolidColorBrush getBackgroundColorLinha
        {
            get
            {
                return (SolidColorBrush)(new BrushConverter()).ConvertFrom(Login.get.User?.getBackgroundColorLinha ?? "#00FFFFFF"); // Cor para fundo da linha em formulario
            }
        }

        public static SolidColorBrush getBorderBrushColorLinha
        {
            get
            {
                return (SolidColorBrush)(new BrushConverter()).ConvertFrom(Login.get.User?.getBorderBrushColorLinha ?? "#FFD9D9D9"); // Cor para contorno de itens
            }
        }

        public static Color getBackgroundSplashScreen
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getBackgroundSplashScreenColor ?? "#FFeeedf2"); // Cor para fundo da tela
            }
        }

        /// <summary>
        /// Shares its fallback with getForegroundSplashScreenBorder, so both return the same color
        /// while neither setting is present.
        /// </summary>
        public static Color getBackgroundSplashScreenBorder
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getBackgroundSplashScreenBorderColor ?? "#FF2D2D30");
            }
        }

        public static Color getForegroundSplashScreenBorder
        {
            get
            {
                return (Color)ColorConverter.ConvertFromString(Login.get.User?.getForegroundSplashScreenBorderColor ?? "#FF2D2D30");
            }
        }
    }
}

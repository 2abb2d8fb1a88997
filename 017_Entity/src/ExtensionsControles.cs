using System.Windows;
using DevExpress.Xpf.Editors;

namespace Entity
{
    /// <summary>
    /// The control helpers the sale screens call besides those in Extensions.
    /// </summary>
    public static class ExtensionsControles
    {
        /// <summary>Puts the text in the editor as typed, so its mask formats it.</summary>
        public static void setText(this TextEdit txt, string text) => txt.Text = text;

        /// <summary>Shows the element, or collapses it so it takes no room.</summary>
        public static void SetVisible(this UIElement element, bool visible) => element.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
    }
}

/*
 * Shows one bitmap in its own window, closes it on Escape, and scales the image with a zoom
 * slider.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class FotoFullScreenUI : ThemedWindow
    {
        #region Constructors

        public FotoFullScreenUI(BitmapImage previewImage)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            imgFoto.Source = previewImage;
        }
        void ThemedWindow_KeyUp(object sender, KeyEventArgs e) { if (e.Key.Equals(Key.Escape)) this.Close(); }
        private void zoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double zoom = zoomSlider.Value;
            // As a LayoutTransform, the scale changes the image's measured size, so the layout
            // grows with it. With a slider value of 2, both the width and the height double.
            imgFoto.LayoutTransform = new ScaleTransform(zoom, zoom);
        }
        #endregion Constructors
    }

}

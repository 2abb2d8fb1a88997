// Stand-in for DevExpress (WPF editors, grid, bars, MVVM behaviors, reports, bar codes): the types
// and members that the Entity library names, without rendering. Written beside the full
// DevExpress stand-in; the two are reconciled when merged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}

namespace DevExpress.Xpf.Core
{
    public class ContentControlBase : ContentControl
    {
    }

    /// <summary>
    /// Turns an SVG image into a WPF image; the stand-in draws nothing and gives an empty image.
    /// </summary>
    public static class WpfSvgRenderer
    {
        public static System.Windows.Media.ImageSource CreateImageSource(Uri uri) => new System.Windows.Media.DrawingImage();
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class DXImageHelper
    {
        /// <summary>
        /// The pack URI of an image of the DevExpress image library.
        /// </summary>
        public static Uri GetImageUri(string path) => new Uri("pack://application:,,,/DevExpress.Images;component/" + path, UriKind.Absolute);
    }
}

namespace DevExpress.Drawing
{
    public class DXImage
    {
        internal System.Drawing.Image Image { get; }

        public DXImage(System.Drawing.Image image)
        {
            Image = image;
        }
    }
}

namespace DevExpress.Drawing.Extensions
{
    public static class DXImageExtensions
    {
        public static System.Drawing.Image ConvertToGdiPlusImage(this DevExpress.Drawing.DXImage image) => image.Image;
    }
}

namespace DevExpress.BarCodes
{
    public enum Symbology
    {
        QRCode
    }

    public enum QRCodeCompactionMode
    {
        Byte
    }

    public enum QRCodeErrorLevel
    {
        M
    }

    public class QRCodeOptions
    {
        public QRCodeCompactionMode CompactionMode { get; set; }
        public QRCodeErrorLevel ErrorLevel { get; set; }
        public bool ShowCodeText { get; set; }
    }

    public class BarCodeOptions
    {
        public QRCodeOptions QRCode { get; } = new QRCodeOptions();
    }

    /// <summary>
    /// A bar code and its settings. The stand-in renders no symbol: BarCodeImage is a blank image
    /// in the back color.
    /// </summary>
    public class BarCode
    {
        public Symbology Symbology { get; set; }
        public string CodeText { get; set; }
        public byte[] CodeBinaryData { get; set; }
        public System.Drawing.Color BackColor { get; set; }
        public System.Drawing.Color ForeColor { get; set; }
        public float RotationAngle { get; set; }
        public float DpiX { get; set; }
        public float DpiY { get; set; }
        public double Module { get; set; }
        public BarCodeOptions Options { get; } = new BarCodeOptions();

        public DevExpress.Drawing.DXImage BarCodeImage
        {
            get
            {
                var bitmap = new System.Drawing.Bitmap(100, 100);
                using (var g = System.Drawing.Graphics.FromImage(bitmap))
                    g.Clear(BackColor);
                return new DevExpress.Drawing.DXImage(bitmap);
            }
        }
    }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    /// <summary>
    /// A behavior attached to an element: OnAttached runs when it is attached, OnDetaching when it
    /// is taken off.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        public void Attach(T associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }
    }
}

namespace DevExpress.Xpf.Editors
{
    public class BaseEdit : Control
    {
    }

    public class TextEdit : BaseEdit
    {
    }

    public class ComboBoxEdit : BaseEdit
    {
    }

    public class DateEdit : BaseEdit
    {
    }

    public class SpinEdit : BaseEdit
    {
    }

    public class PasswordBoxEdit : BaseEdit
    {
    }

    public class ListBoxEditItem : ContentControl
    {
    }

    public class ComboBoxEditItem : ContentControl
    {
    }

    public enum MaskType
    {
        None,
        DateTime,
        Numeric
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
    }

    public class ComboBoxEditSettings : BaseEditSettings
    {
    }
}

namespace DevExpress.Xpf.Grid
{
    public class DataViewBase : Control
    {
    }

    public class TableView : DataViewBase
    {
    }

    public class GridColumn : DependencyObject
    {
    }

    public class GridSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void GridSelectionChangedEventHandler(object sender, GridSelectionChangedEventArgs e);

    public class ItemsSourceChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void ItemsSourceChangedEventHandler(object sender, ItemsSourceChangedEventArgs e);

    public class GridControl : Control
    {
    }
}

namespace DevExpress.Xpf.Data
{
    public class FetchRowsEventArgs : EventArgs
    {
    }
}

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
    }

    public class BarStaticItem : BarItem
    {
    }

    public class BarEditItem : BarItem
    {
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : System.ComponentModel.Component
    {
    }
}

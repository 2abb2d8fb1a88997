// Stand-in for DevExpress (DevExpress.Xpf.Core): the window classes, without DevExpress theming.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }

    public class ThemedWindow : Window
    {
    }
}

using System.Windows;

namespace MibeVio.Interfaces
{
    /// <summary>
    /// A control that is shown in a window of its own (App.criaWindow): the window takes its
    /// place, style, icon, resize mode, title and size from the control.
    /// </summary>
    public interface IBuildable
    {
        WindowStartupLocation WindowStartupLocation { get; }
        WindowStyle WindowStyle { get; }
        bool ShowIcon { get; }
        ResizeMode ResizeMode { get; }
        string Title { get; }
        double WindowWidth { get; }
        double WindowHeight { get; }
    }
}

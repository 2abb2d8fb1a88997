// Stand-in for DevExpress (DevExpress.Xpf.Printing, with the bar actions of DevExpress.Xpf.Bars that its
// command provider takes): the document preview control. It holds the document source; nothing is
// previewed.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;

namespace DevExpress.Xpf.Printing
{
    public enum CommandBarStyle { None, Bars, Ribbon }

    public class DocumentCommandProvider
    {
        public ObservableCollection<IControllerAction> RibbonActions { get; } = new ObservableCollection<IControllerAction>();
        public ObservableCollection<IControllerAction> Actions { get; } = new ObservableCollection<IControllerAction>();
    }

    public class DocumentPreviewControl : Control
    {
        public static readonly DependencyProperty DocumentSourceProperty = Dp.R<DocumentPreviewControl, object>(nameof(DocumentSource));
        public object DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }
        public static readonly DependencyProperty CommandBarStyleProperty = Dp.R<DocumentPreviewControl, CommandBarStyle>(nameof(CommandBarStyle));
        public CommandBarStyle CommandBarStyle { get => (CommandBarStyle)GetValue(CommandBarStyleProperty); set => SetValue(CommandBarStyleProperty, value); }
        /// <summary>
        /// The actions added here are kept but never applied to any bar, unlike the library, which
        /// removes or updates the named command bar elements.
        /// </summary>
        public DocumentCommandProvider CommandProvider { get; } = new DocumentCommandProvider();
    }
}

namespace DevExpress.Xpf.Bars
{
    public interface IControllerAction { }

    public class RemoveAction : DependencyObject, IControllerAction
    {
        public string ElementName { get; set; }
    }

    public class UpdateAction : DependencyObject, IControllerAction
    {
        public string ElementName { get; set; }
        public string PropertyName { get; set; }
        public object Value { get; set; }
    }
}

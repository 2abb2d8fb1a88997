/*
 * Wraps a DevExpress grid and table view so a host can supply the view's event handlers as
 * dependency properties and query the view's editing state. Each handler property holds a
 * delegate; on the first Loaded, the lambda set up in the constructor subscribes whatever
 * delegates the properties hold at that moment to the matching tableView events. Rows are supplied
 * through updateSource, and commitEdit and hasValidationError expose the view's editing state.
 */
using DevExpress.Xpf.Grid;
using Entity;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using WpfKb.Controls;

namespace MibeVio.Components
{
    public partial class TicketTabComponent : UserControl
    {
        /// <summary>
        /// The seven handler properties share one pattern: the registered name matches the field
        /// name, the CLR wrapper adds Command, and the default is a null delegate.
        /// </summary>
        public static readonly DependencyProperty TableViewPreviewKeyDown = DependencyProperty.Register("TableViewPreviewKeyDown", typeof(KeyEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(KeyEventHandler)));

        public static readonly DependencyProperty FocusedRowHandleChanged = DependencyProperty.Register("FocusedRowHandleChanged", typeof(FocusedRowHandleChangedEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(FocusedRowHandleChangedEventHandler)));

        public static readonly DependencyProperty InitNewRow = DependencyProperty.Register("InitNewRow", typeof(InitNewRowEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(InitNewRowEventHandler)));

        public static readonly DependencyProperty RowUpdated = DependencyProperty.Register("RowUpdated", typeof(RowEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(RowEventHandler)));

        public static readonly DependencyProperty ShowingEditor = DependencyProperty.Register("ShowingEditor", typeof(ShowingEditorEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(ShowingEditorEventHandler)));

        public static readonly DependencyProperty ValidateRow = DependencyProperty.Register("ValidateRow", typeof(GridRowValidationEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(GridRowValidationEventHandler)));

        public static readonly DependencyProperty ValidateCell = DependencyProperty.Register("ValidateCell", typeof(GridCellValidationEventHandler), typeof(TicketTabComponent), new PropertyMetadata(default(GridCellValidationEventHandler)));

        /// <summary>
        /// Typed as object, so any value is accepted; the default evaluates to null.
        /// </summary>
        public static readonly DependencyProperty itemsFieldProperty = DependencyProperty.Register("itemsField", typeof(object), typeof(TicketTabComponent), new PropertyMetadata(default(ObservableCollection<LayoutImpressaoField>)));

        /// <summary>
        /// Guards the subscription below, because Loaded can fire again when the control leaves and
        /// re-enters the visual tree, which would otherwise attach every handler a second time.
        /// </summary>
        private bool handlersAttached;

        public TicketTabComponent()
        {
            InitializeComponent();

            Loaded += (o, e) =>
            {
                if (handlersAttached) return;
                handlersAttached = true;
                // Each property is read only once here, so a handler assigned after the first load
                // is never attached, and replacing one later leaves the earlier delegate
                // subscribed.
                tableView.PreviewKeyDown += TableViewPreviewKeyDownCommand;
                tableView.FocusedRowHandleChanged += FocusedRowHandleChangedCommand;
                tableView.InitNewRow += InitNewRowCommand;
                tableView.RowUpdated += RowUpdatedCommand;
                tableView.ShowingEditor += ShowingEditorCommand;
                tableView.ValidateRow += ValidateRowCommand;
                tableView.ValidateCell += ValidateCellCommand;
            };
        }

        public KeyEventHandler TableViewPreviewKeyDownCommand
        {
            get => (KeyEventHandler)GetValue(TableViewPreviewKeyDown);
            set => SetValue(TableViewPreviewKeyDown, value);
        }

        public FocusedRowHandleChangedEventHandler FocusedRowHandleChangedCommand
        {
            get => (FocusedRowHandleChangedEventHandler)GetValue(FocusedRowHandleChanged);
            set => SetValue(FocusedRowHandleChanged, value);
        }

        public InitNewRowEventHandler InitNewRowCommand
        {
            get => (InitNewRowEventHandler)GetValue(InitNewRow);
            set => SetValue(InitNewRow, value);
        }

        public RowEventHandler RowUpdatedCommand
        {
            get => (RowEventHandler)GetValue(RowUpdated);
            set => SetValue(RowUpdated, value);
        }

        public ShowingEditorEventHandler ShowingEditorCommand
        {
            get => (ShowingEditorEventHandler)GetValue(ShowingEditor);
            set => SetValue(ShowingEditor, value);
        }

        public GridRowValidationEventHandler ValidateRowCommand
        {
            get => (GridRowValidationEventHandler)GetValue(ValidateRow);
            set => SetValue(ValidateRow, value);
        }

        public GridCellValidationEventHandler ValidateCellCommand
        {
            get => (GridCellValidationEventHandler)GetValue(ValidateCell);
            set => SetValue(ValidateCell, value);
        }

        public object itemsField
        {
            get => GetValue(itemsFieldProperty);
            set => SetValue(itemsFieldProperty, value);
        }

        /// <summary>
        /// Replaces the grid's rows with the given collection and forces the grid to refresh its
        /// displayed data.
        /// </summary>
        internal void updateSource(ObservableCollection<LayoutImpressaoField> items)
        {
            gridControl.ItemsSource = items;
            gridControl.RefreshData();
        }

        /// <summary>
        /// Commits any editor still open in the table view so its value is written to the row.
        /// </summary>
        internal void commitEdit() => tableView.CommitEditing();
        /// <summary>
        /// Returns the table view's current HasValidationError flag.
        /// </summary>
        internal bool hasValidationError() => tableView.HasValidationError;
    }
}

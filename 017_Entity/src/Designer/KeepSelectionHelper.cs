/*
 * Grid behavior that remembers the selected rows by their KeyFieldName value and reselects them
 * when the grid's ItemsSource changes. Selection changes queue CaptureSelection on the dispatcher,
 * which rebuilds the list of key values; an ItemsSource change runs RestoreSelection, which looks
 * each value up and selects the row it finds. The stopCapturingSelection flag is raised during
 * restore so the selections it makes are not captured back.
 */
using System;
using System.Collections.Generic;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;

namespace Entity.Designer
{
    public class KeepSelectionHelper : Behavior<GridControl>
    {
        List<object> selectedKeyFieldValues = new List<object>();
        bool stopCapturingSelection = false;
        public string KeyFieldName { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += new GridSelectionChangedEventHandler(OnSelectionChanged);
            AssociatedObject.ItemsSourceChanged += new ItemsSourceChangedEventHandler(OnItemsSourceChanged);
        }

        void OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            stopCapturingSelection = true;
            RestoreSelection();
            stopCapturingSelection = false;
        }

        void RestoreSelection()
        {
            stopCapturingSelection = true;
            var view = AssociatedObject;
            var visibleRowCount = view.VisibleRowCount;
            foreach (var item in selectedKeyFieldValues)
            {
                // Int32.MinValue is treated as no matching row; keys whose rows are absent from
                // the new source are skipped but stay in the list for later restores.
                var rowHandle = view.FindRowByValue(KeyFieldName, item);
                
                if (rowHandle != Int32.MinValue)
                {
                    view.SelectItem(rowHandle);
                }
            }
            stopCapturingSelection = false;            
        }

        void CaptureSelection()
        {
            if (!stopCapturingSelection)
            {
                var view = AssociatedObject;
                // Clears before rebuilding, so the list mirrors the latest selection; Contains
                // uses object equality, so a key found in two selected rows is stored once.
                selectedKeyFieldValues.Clear();
                var selectedRowHandles = view.GetSelectedRowHandles();
                foreach (var item in selectedRowHandles)
                {
                    var value = view.GetCellValue(item, KeyFieldName);
                    if (!selectedKeyFieldValues.Contains(value))
                    {
                        selectedKeyFieldValues.Add(value);
                    }
                }
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= new GridSelectionChangedEventHandler(OnSelectionChanged);
            AssociatedObject.ItemsSourceChanged -= new ItemsSourceChangedEventHandler(OnItemsSourceChanged);
            base.OnDetaching();
        }

        void OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (stopCapturingSelection)
                return;
            // The flag is checked now, at event time, and the capture itself is queued with
            // BeginInvoke to run later on the dispatcher instead of inside the event.
            Dispatcher.BeginInvoke(new Action(() => CaptureSelection()));
        }
    }
}

// Stand-in for DevExpress (DevExpress.Xpf.Charts, DevExpress.Xpf.Gauges, DevExpress.Xpf.Scheduling):
// chart, gauge and scheduler controls with the elements the code builds. They hold values; nothing is
// drawn, hit-tested or scheduled.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Mvvm;
using DevExpress.Utils;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty(nameof(Diagram))]
    public class ChartControl : Control
    {
        public static readonly DependencyProperty DataSourceProperty = Dp.R<ChartControl, object>(nameof(DataSource));
        public object DataSource { get => GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public static readonly DependencyProperty DiagramProperty = Dp.R<ChartControl, Diagram>(nameof(Diagram));
        public Diagram Diagram { get => (Diagram)GetValue(DiagramProperty); set => SetValue(DiagramProperty, value); }
        public ObservableCollection<Legend> Legends { get; } = new ObservableCollection<Legend>();
        /// <summary>
        /// Always returns an empty hit info whatever the point, so Series and SeriesPoint stay null
        /// and InSeries is false; the library's CalcHitInfo reports the chart element found at that
        /// point.
        /// </summary>
        public ChartHitInfo CalcHitInfo(Point point) => new ChartHitInfo();
    }

    public class ChartHitInfo
    {
        public SeriesPoint SeriesPoint { get; set; }
        public Series Series { get; set; }
        public bool InSeries => Series != null;
    }

    public class ChartElement : FrameworkElement { }
    public class Legend : ChartElement { }
    public class Pane : ChartElement { }

    public class SeriesPoint : ChartElement
    {
        public object Argument { get; set; }
        public double Value { get; set; }
    }

    public class SeriesCollection : ObservableCollection<Series> { }

    [ContentProperty(nameof(Series))]
    public abstract class Diagram : ChartElement
    {
        public SeriesCollection Series { get; } = new SeriesCollection();
    }

    public class SimpleDiagram2D : Diagram { }

    public class XYDiagram2D : Diagram
    {
        public AxisX2D AxisX { get; set; }
        public AxisY2D AxisY { get; set; }
        public Pane DefaultPane { get; set; }
    }

    public class AxisLabel : ChartElement
    {
        public string TextPattern { get; set; }
    }

    public class Range : ChartElement
    {
        public object MinValue { get; private set; }
        public object MaxValue { get; private set; }
        public void SetMinMaxValues(object minValue, object maxValue) { MinValue = minValue; MaxValue = maxValue; }
    }

    public abstract class Axis2D : ChartElement
    {
        public AxisLabel Label { get; set; }
        public Range WholeRange { get; set; } = new Range();
    }

    public class AxisX2D : Axis2D { }
    public class AxisY2D : Axis2D { }

    public class SeriesLabel : ChartElement
    {
        public string TextPattern { get; set; }
    }

    public abstract class Series : ChartElement
    {
        public static readonly DependencyProperty ArgumentDataMemberProperty = Dp.R<Series, string>(nameof(ArgumentDataMember));
        public string ArgumentDataMember { get => (string)GetValue(ArgumentDataMemberProperty); set => SetValue(ArgumentDataMemberProperty, value); }
        public static readonly DependencyProperty ValueDataMemberProperty = Dp.R<Series, string>(nameof(ValueDataMember));
        public string ValueDataMember { get => (string)GetValue(ValueDataMemberProperty); set => SetValue(ValueDataMemberProperty, value); }
        public static readonly DependencyProperty LabelsVisibilityProperty = Dp.R<Series, bool>(nameof(LabelsVisibility));
        public bool LabelsVisibility { get => (bool)GetValue(LabelsVisibilityProperty); set => SetValue(LabelsVisibilityProperty, value); }
        public SeriesLabel Label { get; set; }
        /// <summary>
        /// Holds only points added directly; no points are built from the chart's DataSource
        /// through ArgumentDataMember and ValueDataMember, as the library's series does.
        /// </summary>
        public ObservableCollection<SeriesPoint> Points { get; } = new ObservableCollection<SeriesPoint>();
    }

    public class BarSideBySideSeries2D : Series
    {
        public double BarWidth { get; set; } = 0.6;
    }

    public class PieTotalLabel : ChartElement { }

    public class PieSeries : Series
    {
        public static readonly DependencyProperty ExplodedDistanceProperty = Dp.A<PieSeries, double>("ExplodedDistance");
        public static double GetExplodedDistance(SeriesPoint point) => (double)point.GetValue(ExplodedDistanceProperty);
        public static void SetExplodedDistance(SeriesPoint point, double value) => point.SetValue(ExplodedDistanceProperty, value);
        public double Rotation { get; set; }
        public PieTotalLabel TotalLabel { get; set; }
    }

    public class PieSeries2D : PieSeries { }
}

namespace DevExpress.Xpf.Gauges
{
    public enum ArcScaleLayoutMode { Auto, FitToBounds, Ellipse, Circle }
    public enum IndicatorSnapMode { None, Magnetic, Value }
    public enum RangeValueType { Absolute, Percent }

    public struct RangeValue
    {
        public RangeValue(double value, RangeValueType type) { Value = value; RangeValueType = type; }
        public double Value { get; }
        public RangeValueType RangeValueType { get; }
    }

    public class GaugeModelBase { }
    public class CircularCleanWhiteModel : GaugeModelBase { }
    public class SpindleCapOptions { }

    public class MinorTickmarkOptions
    {
        public double FactorLength { get; set; } = 1;
        public double FactorThickness { get; set; } = 1;
        public bool ShowTicksForMajor { get; set; }
    }

    public class MajorTickmarkOptions
    {
        public double FactorLength { get; set; } = 1;
        public double FactorThickness { get; set; } = 1;
        public bool ShowFirst { get; set; } = true;
        public bool ShowLast { get; set; } = true;
    }

    public class ArcScaleLayer : DependencyObject { }

    public class ArcScaleRange : DependencyObject
    {
        public RangeValue StartValue { get; set; }
        public RangeValue EndValue { get; set; }
    }

    public abstract class ValueIndicatorBase : DependencyObject
    {
        public static readonly DependencyProperty ValueProperty = Dp.R<ValueIndicatorBase, double>(nameof(Value));
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public bool Visible { get; set; } = true;
        public IndicatorSnapMode SnapMode { get; set; }
    }

    public class ArcScaleNeedle : ValueIndicatorBase { }
    public class ArcScaleMarker : ValueIndicatorBase { }
    public class ArcScaleRangeBar : ValueIndicatorBase { }

    public class ArcScale : Control
    {
        public ArcScaleLayoutMode LayoutMode { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public SpindleCapOptions SpindleCapOptions { get; set; }
        public DefaultBoolean ShowLabels { get; set; }
        public DefaultBoolean ShowLine { get; set; }
        public DefaultBoolean ShowSpindleCap { get; set; }
        public DefaultBoolean ShowMinorTickmarks { get; set; }
        public DefaultBoolean ShowMajorTickmarks { get; set; }
        public int MinorIntervalCount { get; set; }
        public int MajorIntervalCount { get; set; }
        public MinorTickmarkOptions MinorTickmarkOptions { get; set; }
        public MajorTickmarkOptions MajorTickmarkOptions { get; set; }
        public bool AllowLightweightTickmarks { get; set; }
        public ObservableCollection<ArcScaleLayer> Layers { get; } = new ObservableCollection<ArcScaleLayer>();
        public ObservableCollection<ArcScaleRange> Ranges { get; } = new ObservableCollection<ArcScaleRange>();
        public ObservableCollection<ArcScaleNeedle> Needles { get; } = new ObservableCollection<ArcScaleNeedle>();
        public ObservableCollection<ArcScaleMarker> Markers { get; } = new ObservableCollection<ArcScaleMarker>();
        public ObservableCollection<ArcScaleRangeBar> RangeBars { get; } = new ObservableCollection<ArcScaleRangeBar>();
    }

    public class CircularGaugeControl : Control
    {
        public GaugeModelBase Model { get; set; }
        public bool EnableAnimation { get; set; }
        public ObservableCollection<ArcScale> Scales { get; } = new ObservableCollection<ArcScale>();
    }
}

namespace DevExpress.Xpf.Scheduling
{
    public class VisibleIntervalsChangedEventArgs : EventArgs
    {
        public VisibleIntervalsChangedEventArgs(IList<DateTimeRange> visibleIntervals, IEnumerable<DateTime> visibleDates) { VisibleIntervals = visibleIntervals; VisibleDates = visibleDates; }
        public IList<DateTimeRange> VisibleIntervals { get; }
        public IEnumerable<DateTime> VisibleDates { get; }
    }

    public class PopupMenuShowingEventArgs : RoutedEventArgs
    {
        public PopupMenuShowingEventArgs(object menu) { Menu = menu; }
        public object Menu { get; }
    }

    public abstract class ViewBase : DependencyObject { }
    public class MonthView : ViewBase { }
    public class DayView : ViewBase { }

    [ContentProperty(nameof(Views))]
    public class SchedulerControl : Control
    {
        public static readonly DependencyProperty SchedulerProperty = Dp.A<SchedulerControl, SchedulerControl>("Scheduler");
        public static SchedulerControl GetScheduler(DependencyObject d) => (SchedulerControl)d.GetValue(SchedulerProperty);
        public static void SetScheduler(DependencyObject d, SchedulerControl value) => d.SetValue(SchedulerProperty, value);
        public ObservableCollection<ViewBase> Views { get; } = new ObservableCollection<ViewBase>();
        public static readonly DependencyProperty ActiveViewProperty = Dp.R<SchedulerControl, ViewBase>(nameof(ActiveView));
        public ViewBase ActiveView { get => (ViewBase)GetValue(ActiveViewProperty); set => SetValue(ActiveViewProperty, value); }
        public IList<DateTimeRange> VisibleIntervals { get; set; } = new List<DateTimeRange>();
        /// <summary>
        /// None of these three events is raised in this stub, not even when ActiveView or
        /// VisibleIntervals is set; the library's scheduler raises them as its active view and
        /// visible dates change.
        /// </summary>
        public event EventHandler<VisibleIntervalsChangedEventArgs> VisibleIntervalsChanged;
        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler<DevExpress.Xpf.Core.ValueChangedEventArgs<ViewBase>> ActiveViewChanged;
        /// <summary>
        /// Empty body: nothing is reloaded, unlike the library, where this method refreshes the
        /// scheduler's data from its sources.
        /// </summary>
        public void RefreshData() { }
    }

    public class DateNavigationPanel : Control
    {
        public static readonly DependencyProperty SchedulerProperty = Dp.R<DateNavigationPanel, SchedulerControl>(nameof(Scheduler));
        public SchedulerControl Scheduler { get => (SchedulerControl)GetValue(SchedulerProperty); set => SetValue(SchedulerProperty, value); }
    }
}

namespace DevExpress.Xpf.Scheduling.VisualData
{
    public class CellViewModel
    {
        public object Resource { get; set; }
        public DateTimeRange Interval { get; set; }
    }
}

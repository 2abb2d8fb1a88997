// Stand-in for DevExpress (DevExpress.XtraReports.UI): the report controls (labels, panels, tables,
// pictures, bar codes, lines, page info, cross-band boxes), styles and formatting rules. They hold
// what the report code sets; nothing is laid out or drawn.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.BarCode;

namespace DevExpress.XtraReports.UI
{
    public enum SummaryRunning { None, Group, Page, Report }
    public enum SummaryFunc { Sum, Avg, Count, Max, Min, RecordNumber }
    public enum VerticalAnchorStyles { None, Top, Bottom, Both }
    public enum HorizontalAnchorStyles { None, Left, Right, Both }
    public enum XRColumnSortOrder { None, Ascending, Descending }
    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }
    public enum LineDirection { Horizontal, Vertical, Slant, BackSlant }

    public class StylePriority
    {
        public bool UseFont { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
        public bool UseBorderDashStyle { get; set; } = true;
    }

    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression) { EventName = eventName; PropertyName = propertyName; Expression = expression; }
        public string EventName { get; }
        public string PropertyName { get; }
        public string Expression { get; }
    }

    public class ExpressionBindingCollection : List<ExpressionBinding> { }

    public class XRControlCollection : List<XRControl>
    {
        readonly XRControl owner;
        public XRControlCollection(XRControl owner) { this.owner = owner; }
        public new void Add(XRControl control) { base.Add(control); control.Parent = owner; }
        public new void AddRange(IEnumerable<XRControl> controls) { foreach (var control in controls) Add(control); }
    }

    public class XRControl : Component
    {
        public XRControl() { Controls = new XRControlCollection(this); }
        public string Name { get; set; }
        public virtual string Text { get; set; }
        public string TextFormatString { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get; }
        public PointFloat LocationFloat { get; set; }
        public SizeF SizeF { get; set; }
        public float HeightF { get => SizeF.Height; set => SizeF = new SizeF(SizeF.Width, value); }
        public float WidthF { get => SizeF.Width; set => SizeF = new SizeF(value, SizeF.Height); }
        public float LeftF { get => LocationFloat.X; set => LocationFloat = new PointFloat(value, LocationFloat.Y); }
        public float TopF { get => LocationFloat.Y; set => LocationFloat = new PointFloat(LocationFloat.X, value); }
        public float Dpi { get; set; } = 100f;
        public DXFont Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }
        public BorderSide Borders { get; set; }
        public BorderDashStyle BorderDashStyle { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool WordWrap { get; set; } = true;
        public bool KeepTogether { get; set; }
        public string StyleName { get; set; }
        public StylePriority StylePriority { get; } = new StylePriority();
        public ExpressionBindingCollection ExpressionBindings { get; } = new ExpressionBindingCollection();
        public List<FormattingRule> FormattingRules { get; } = new List<FormattingRule>();
        public VerticalAnchorStyles AnchorVertical { get; set; }
        public HorizontalAnchorStyles AnchorHorizontal { get; set; }
        /// <summary>
        /// Neither event is raised in this stub, since no document is built; in DevExpress they
        /// fire for each control as the report's document is created.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler BeforePrint;
        public event EventHandler AfterPrint;
    }

    public class XRSummary
    {
        public SummaryRunning Running { get; set; }
        public SummaryFunc Func { get; set; }
        public string FormatString { get; set; }
        public bool IgnoreNullValues { get; set; }
    }

    public class XRLabel : XRControl
    {
        public bool Multiline { get; set; }
        public bool AutoWidth { get; set; }
        public XRSummary Summary { get; set; } = new XRSummary();
    }

    public class XRPanel : XRControl { }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; } = 1d;
        public int RowSpan { get; set; } = 1;
    }

    /// <summary>
    /// This is a plain list, so a cell added to a row's Cells gets no Parent and does not appear in
    /// the row's Controls. In DevExpress, a row's cells are its child controls.
    /// </summary>
    public class XRTableCellCollection : List<XRTableCell> { }

    public class XRTableRow : XRControl
    {
        public double Weight { get; set; } = 1d;
        public XRTableCellCollection Cells { get; } = new XRTableCellCollection();
    }

    /// <summary>
    /// Rows added to a table's Rows likewise get no Parent and stay out of the table's Controls.
    /// </summary>
    public class XRTableRowCollection : List<XRTableRow> { }

    public class XRTable : XRControl, ISupportInitialize
    {
        public XRTableRowCollection Rows { get; } = new XRTableRowCollection();
        /// <summary>
        /// Both do nothing in this stub; in DevExpress they bracket a batch of changes so the table
        /// updates its layout once, at EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XRPictureBox : XRControl
    {
        public DevExpress.XtraPrinting.Drawing.ImageSource ImageSource { get; set; }
        public ImageSizeMode Sizing { get; set; }
        public string ImageUrl { get; set; }
        public Image Image { get; set; }
    }

    public class XRBarCode : XRControl
    {
        public BarCodeGeneratorBase Symbology { get; set; }
        public bool ShowText { get; set; } = true;
        public float Module { get; set; }
        public bool AutoModule { get; set; }
    }

    public class XRLine : XRControl
    {
        public float LineWidth { get; set; } = 1;
        public LineDirection LineDirection { get; set; }
    }

    public class XRPageInfo : XRControl
    {
        public PageInfo PageInfo { get; set; }
    }

    public class XRCrossBandControl : XRControl
    {
        public Band StartBand { get; set; }
        public Band EndBand { get; set; }
        public PointFloat StartPointFloat { get; set; }
        public PointFloat EndPointFloat { get; set; }
    }

    public class XRCrossBandBox : XRCrossBandControl { }

    public class XRControlStyle
    {
        public string Name { get; set; }
        public DXFont Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }
        public BorderSide Borders { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class XRControlStyleSheet : List<XRControlStyle> { }

    public class Formatting
    {
        public DefaultBoolean Visible { get; set; } = DefaultBoolean.Default;
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public DXFont Font { get; set; }
    }

    public class FormattingRule
    {
        public string Name { get; set; }
        public string Condition { get; set; }
        public string DataMember { get; set; }
        public object DataSource { get; set; }
        public Formatting Formatting { get; } = new Formatting();
    }

    public class XRWatermark : DevExpress.XtraPrinting.Drawing.Watermark { }
}

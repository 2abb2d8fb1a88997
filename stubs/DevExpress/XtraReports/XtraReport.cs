// Stand-in for DevExpress (DevExpress.XtraReports.UI, .Parameters, DevExpress.DataAccess): the report,
// its bands, parameters, print and design tools. A report holds its bands, data source and parameters; creating,
// printing, previewing and exporting the document is a renderer's work, and does nothing here. Saving the
// layout writes its root element (the report's type and name), which is what a blank report's layout holds.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class HierarchyPrintOptions
    {
        public float Indent { get; set; }
    }

    public class Band : XRControl
    {
        public PaddingInfo SnapLinePadding { get; set; }
        public HierarchyPrintOptions HierarchyPrintOptions { get; } = new HierarchyPrintOptions();
        public bool RepeatEveryPage { get; set; }
        public string EvenStyleName { get; set; }
        public string OddStyleName { get; set; }
    }

    public class BandCollection : List<Band> { }

    public class DetailBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }
    public class GroupFooterBand : Band { }

    public class GroupField
    {
        public GroupField() { }
        public GroupField(string fieldName, XRColumnSortOrder sortOrder = XRColumnSortOrder.Ascending) { FieldName = fieldName; SortOrder = sortOrder; }
        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class GroupHeaderBand : Band
    {
        public List<GroupField> GroupFields { get; } = new List<GroupField>();
    }

    public class XtraReportBase : Band
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string FilterString { get; set; }
        public BandCollection Bands { get; } = new BandCollection();
        public int CurrentRowIndex { get; set; }

        /// <summary>
        /// The value of a property (or parameterless method) of the data source's current row.
        /// </summary>
        public object GetCurrentColumnValue(string columnName)
        {
            // The row is chosen by CurrentRowIndex, which moves only when code sets it, and a
            // source that is not a list is read as the row itself. DataMember and FilterString are
            // not applied, unlike DevExpress, which reads the current row of the bound data
            // member.
            object row = DataSource is System.Collections.IList list ? (CurrentRowIndex >= 0 && CurrentRowIndex < list.Count ? list[CurrentRowIndex] : null) : DataSource;
            if (row == null) return null;
            var property = row.GetType().GetProperty(columnName);
            if (property != null) return property.GetValue(row);
            var method = row.GetType().GetMethod(columnName, Type.EmptyTypes);
            return method?.Invoke(row, null);
        }
    }

    public class XtraReport : XtraReportBase, ISupportInitialize
    {
        public ParameterCollection Parameters { get; } = new ParameterCollection();
        public bool RequestParameters { get; set; } = true;
        public DXMargins Margins { get; set; } = new DXMargins();
        public DXPaperKind PaperKind { get; set; } = DXPaperKind.Letter;
        public int PageWidth { get; set; }
        public int PageHeight { get; set; }
        public bool Landscape { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public string Version { get; set; }
        public string DisplayName { get; set; }
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();
        public XRWatermark Watermark { get; } = new XRWatermark();
        public List<DevExpress.XtraPrinting.Drawing.Watermark> Watermarks { get; } = new List<DevExpress.XtraPrinting.Drawing.Watermark>();
        public List<IComponent> ComponentStorage { get; } = new List<IComponent>();
        public List<ParameterPanelLayoutItem> ParameterPanelLayoutItems { get; } = new List<ParameterPanelLayoutItem>();
        public PrintingSystemBase PrintingSystem { get; } = new PrintingSystem();
        public PageList Pages => PrintingSystem.Pages;
        public bool ShowPrintMarginsWarning { get; set; } = true;
        /// <summary>
        /// loadState is ignored and LoadLayout does nothing, so this gives a blank report.
        /// DevExpress builds the report from the saved layout file.
        /// </summary>
        public static XtraReport FromFile(string path, bool loadState = true) { var report = new XtraReport(); report.LoadLayout(path); return report; }
        public void BeginInit() { }
        public void EndInit() { }
        public void CreateDocument() { }
        public void CreateDocument(bool buildPagesInBackground) { }
        public void Print(string printerName = "") { }
        public void ShowPreviewDialog() { }
        public void ShowPreview() { }
        public void ExportToPdf(string path) { }
        public void ExportToPdf(Stream stream) { }
        public void ExportToPdf(Stream stream, PdfExportOptions options) { }
        public void SaveLayout(string path) { using (var stream = File.Create(path)) SaveLayout(stream); }
        public void SaveLayout(Stream stream) => SaveLayoutToXml(stream);
        /// <summary>
        /// Bands, controls, styles and parameters are not written, unlike DevExpress, which
        /// serializes the whole report.
        /// </summary>
        public void SaveLayoutToXml(Stream stream) => new System.Xml.Linq.XElement("XtraReportsLayoutSerializer", new System.Xml.Linq.XAttribute("ControlType", GetType().FullName), new System.Xml.Linq.XAttribute("Name", Name ?? "")).Save(stream);
        /// <summary>
        /// All three leave the report as it is, while DevExpress replaces the report's layout with
        /// the loaded one.
        /// </summary>
        public void LoadLayout(string path) { }
        public void LoadLayout(Stream stream) { }
        public void LoadLayoutFromXml(Stream stream) { }
        public List<XRCrossBandControl> CrossBandControls { get; } = new List<XRCrossBandControl>();
        public float SnapGridSize { get; set; }
    }

    public class ReportDesignTool : IDisposable
    {
        public ReportDesignTool(XtraReport report) { Report = report; }
        public XtraReport Report { get; }
        /// <summary>
        /// The dialogs return at once and show nothing; in DevExpress they are modal designer
        /// windows.
        /// </summary>
        public void ShowDesignerDialog() { }
        public void ShowRibbonDesignerDialog() { }
        public void ShowRibbonDesignerDialog(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel) { }
        public void Dispose() { }
    }

    public class ReportPrintTool : IDisposable
    {
        public ReportPrintTool(XtraReport report) { Report = report; }
        public XtraReport Report { get; }
        public void Print(string printerName = "") { }
        public void ShowPreview() { }
        public void ShowPreviewDialog() { }
        public void Dispose() { }
    }
}

namespace DevExpress.XtraReports.Parameters
{
    public enum Orientation { Horizontal, Vertical }

    public class Parameter : Component
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; } = typeof(string);
        public object Value { get; set; }
        public bool Visible { get; set; } = true;
        public bool MultiValue { get; set; }
        public bool AllowNull { get; set; }
    }

    public class ParameterCollection : List<Parameter>
    {
        public Parameter this[string name] => Find(p => p.Name == name);
    }

    public abstract class ParameterPanelLayoutItem { }

    public class ParameterLayoutItem : ParameterPanelLayoutItem
    {
        public ParameterLayoutItem(Parameter parameter, Orientation labelOrientation) { Parameter = parameter; LabelOrientation = labelOrientation; }
        public Parameter Parameter { get; }
        public Orientation LabelOrientation { get; }
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource : Component, ISupportInitialize
    {
        public ObjectDataSource() { }
        public ObjectDataSource(IContainer container) { container?.Add(this); }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
        public string Name { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

/*
 * Builds a printable A4 report that totals received sales per day, broken down by payment column.
 * The constructor first builds the layout, then loads rows of RelVendasPorRecebimentoDiario from
 * the business layer into the report, and then fills the hidden parameters that the page header
 * echoes. The rows are grouped by Data, and each group line prints sums of that day's rows. The
 * report footer repeats the same sums over the whole report.
 */
#region

using System;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Util.Extensions;

#endregion;

namespace MibeVio.Comercial.RelatorioUIs
{
    public class VendaProdutoRelatorioUISourcePorRecebimento : DevExpress.XtraReports.UI.XtraReport
    {
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource1;
        private XRLabel lblTitulo;
        private XRLine xrLine3;
        private XRControlStyle Title;
        private XRControlStyle FieldCaption;
        private XRControlStyle PageInfo;
        private XRControlStyle DataField;
        private XRPageInfo xrPageInfo1;
        /// <summary>
        /// Hidden text parameters, set only by the constructor and shown through the ?Filial,
        /// ?DataIN and ?DataFN header bindings.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter Filial;
        private DevExpress.XtraReports.Parameters.Parameter DataIN;
        private DevExpress.XtraReports.Parameters.Parameter DataFN;
        private ReportFooterBand ReportFooter;
        private XRTableCell xrTableCell21;
        private XRTableCell xrTableCell16;
        private XRTableCell xrTableCell31;
        private XRTableCell xrTableCell20;
        private XRTableCell xrTableCell35;
        private XRTableCell xrTableCell11;
        private XRTableCell xrTableCell19;
        private XRTableCell xrTableCell18;
        private XRTableCell xrTableCell17;
        private XRTableRow xrTableRow3;
        private XRTable xrTable3;
        private PageHeaderBand PageHeader;
        private XRLabel xrLabel18;
        private XRLabel xrLabel16;
        private XRLabel xrLabel21;
        private XRLabel xrLabel20;
        private XRLabel xrLabel19;
        private XRLabel xrLabel17;
        private GroupHeaderBand GroupHeader1;
        private XRControlStyle xrControlStyle1;
        private PageFooterBand PageFooter;
        private XRLabel xrLabel1;
        private XRPageInfo xrPageInfo2;
        private XRTable xrTable1;
        private XRTableRow xrTableRow1;
        private XRTableCell xrTableCell1;
        private XRTableCell xrTableCell2;
        private XRTableCell xrTableCell3;
        private XRTableCell xrTableCell7;
        private XRTableCell xrTableCell34;
        private XRTableCell xrTableCell9;
        private XRTableCell xrTableCell30;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell8;
        private XRTable xrTable2;
        private XRTableRow xrTableRow2;
        private XRTableCell xrTableCell4;
        private XRTableCell xrTableCell5;
        private XRTableCell xrTableCell6;
        private XRTableCell xrTableCell12;
        private XRTableCell xrTableCell33;
        private XRTableCell xrTableCell10;
        private XRTableCell xrTableCell29;
        private XRTableCell xrTableCell15;
        private XRTableCell xrTableCell13;
        private XRTableCell xrTableCell24;
        private XRTableCell xrTableCell22;
        private XRTableCell xrTableCell23;
        private XRLabel xrLabel2;
        private XRLabel xrLabel3;
        private DevExpress.XtraReports.Parameters.Parameter Vendedor;
        private DevExpress.XtraReports.Parameters.Parameter TipoData;
        private XRLabel xrLabel4;
        private XRLabel xrLabel5;
        /// <summary>
        /// Created in InitializeComponent and passed to objectDataSource1, so disposing it in
        /// Dispose also releases the data source.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public VendaProdutoRelatorioUISourcePorRecebimento(RelVendaPorRecebimentoParameter parameter)
        {
            // Must run first, because it adds the named parameters that the Parameters lookups
            // below index by name.
            InitializeComponent();
            // The rows must be of the same type as objectDataSource1, because the bindings read
            // their members by name, such as [Data], [Pix] and [Total_Dia].
            Entity.Extensions.fillRelatorioFromList<RelVendasPorRecebimentoDiario>((DevExpress.XtraReports.UI.XtraReport) this,
                BLL.Reports.RelVendasPorRecebimentoBLL.list(parameter));
            Parameters["Filial"].Value = parameter.ReportBase.Filial.getCodigoNome;
            // The dates arrive as current-culture short-date strings, not DateTime values.
            Parameters["DataIN"].Value = parameter.ReportBase.DateRange.StartDate.ToShortDateString();
            Parameters["DataFN"].Value = parameter.ReportBase.DateRange.EndDate.ToShortDateString();
            Parameters["Vendedor"].Value = parameter.Vendedor.getStrCodigoWithNome();
            Parameters["TipoData"].Value = parameter.TipoData.toStringDescription();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Detail has zero height, so individual rows never print. GroupHeader1 groups on Data in
        /// ascending order, and its cells use Group running summaries, so each date prints one line
        /// of sums. For example, two rows on the same day with Pix 10 and 5 print 15.00. The
        /// ReportFooter cells use the same sumSum expressions with Report running summaries, giving
        /// grand totals formatted as #,##0.00.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            XRSummary xrSummary1 = new XRSummary();
            XRSummary xrSummary2 = new XRSummary();
            XRSummary xrSummary3 = new XRSummary();
            XRSummary xrSummary4 = new XRSummary();
            XRSummary xrSummary5 = new XRSummary();
            XRSummary xrSummary6 = new XRSummary();
            XRSummary xrSummary7 = new XRSummary();
            XRSummary xrSummary8 = new XRSummary();
            XRSummary xrSummary9 = new XRSummary();
            XRSummary xrSummary10 = new XRSummary();
            XRSummary xrSummary11 = new XRSummary();
            XRSummary xrSummary12 = new XRSummary();
            XRSummary xrSummary13 = new XRSummary();
            XRSummary xrSummary14 = new XRSummary();
            XRSummary xrSummary15 = new XRSummary();
            XRSummary xrSummary16 = new XRSummary();
            XRSummary xrSummary17 = new XRSummary();
            XRSummary xrSummary18 = new XRSummary();
            XRWatermark xrWatermark1 = new XRWatermark();
            Detail = new DetailBand();
            TopMargin = new TopMarginBand();
            BottomMargin = new BottomMarginBand();
            lblTitulo = new XRLabel();
            xrLine3 = new XRLine();
            DataFN = new DevExpress.XtraReports.Parameters.Parameter();
            DataIN = new DevExpress.XtraReports.Parameters.Parameter();
            Filial = new DevExpress.XtraReports.Parameters.Parameter();
            xrPageInfo1 = new XRPageInfo();
            Title = new XRControlStyle();
            FieldCaption = new XRControlStyle();
            PageInfo = new XRControlStyle();
            DataField = new XRControlStyle();
            ReportFooter = new ReportFooterBand();
            xrTable3 = new XRTable();
            xrTableRow3 = new XRTableRow();
            xrTableCell17 = new XRTableCell();
            xrTableCell18 = new XRTableCell();
            xrTableCell19 = new XRTableCell();
            xrTableCell11 = new XRTableCell();
            xrTableCell35 = new XRTableCell();
            xrTableCell20 = new XRTableCell();
            xrTableCell24 = new XRTableCell();
            xrTableCell31 = new XRTableCell();
            xrTableCell16 = new XRTableCell();
            xrTableCell21 = new XRTableCell();
            objectDataSource1 = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(components);
            PageHeader = new PageHeaderBand();
            xrLabel4 = new XRLabel();
            xrLabel5 = new XRLabel();
            xrLabel2 = new XRLabel();
            xrLabel3 = new XRLabel();
            xrTable1 = new XRTable();
            xrTableRow1 = new XRTableRow();
            xrTableCell1 = new XRTableCell();
            xrTableCell2 = new XRTableCell();
            xrTableCell3 = new XRTableCell();
            xrTableCell7 = new XRTableCell();
            xrTableCell34 = new XRTableCell();
            xrTableCell9 = new XRTableCell();
            xrTableCell22 = new XRTableCell();
            xrTableCell30 = new XRTableCell();
            xrTableCell14 = new XRTableCell();
            xrTableCell8 = new XRTableCell();
            xrLabel18 = new XRLabel();
            xrLabel16 = new XRLabel();
            xrLabel21 = new XRLabel();
            xrLabel20 = new XRLabel();
            xrLabel19 = new XRLabel();
            xrLabel17 = new XRLabel();
            GroupHeader1 = new GroupHeaderBand();
            xrTable2 = new XRTable();
            xrTableRow2 = new XRTableRow();
            xrTableCell4 = new XRTableCell();
            xrTableCell5 = new XRTableCell();
            xrTableCell6 = new XRTableCell();
            xrTableCell12 = new XRTableCell();
            xrTableCell33 = new XRTableCell();
            xrTableCell10 = new XRTableCell();
            xrTableCell23 = new XRTableCell();
            xrTableCell29 = new XRTableCell();
            xrTableCell15 = new XRTableCell();
            xrTableCell13 = new XRTableCell();
            xrControlStyle1 = new XRControlStyle();
            PageFooter = new PageFooterBand();
            xrLabel1 = new XRLabel();
            xrPageInfo2 = new XRPageInfo();
            Vendedor = new DevExpress.XtraReports.Parameters.Parameter();
            TipoData = new DevExpress.XtraReports.Parameters.Parameter();
            ((System.ComponentModel.ISupportInitialize) xrTable3).BeginInit();
            ((System.ComponentModel.ISupportInitialize) objectDataSource1).BeginInit();
            ((System.ComponentModel.ISupportInitialize) xrTable1).BeginInit();
            ((System.ComponentModel.ISupportInitialize) xrTable2).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this).BeginInit();
            // 
            // Detail
            // 
            Detail.EvenStyleName = "xrControlStyle1";
            Detail.HeightF = 0F;
            Detail.Name = "Detail";
            Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            Detail.StyleName = "DataField";
            Detail.TextAlignment = TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            TopMargin.HeightF = 24F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            TopMargin.TextAlignment = TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            BottomMargin.HeightF = 30F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            BottomMargin.TextAlignment = TextAlignment.TopLeft;
            // 
            // lblTitulo
            // 
            lblTitulo.Font = new DXFont("Segoe UI Light", 20.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            lblTitulo.ForeColor = Color.SteelBlue;
            lblTitulo.LocationFloat = new PointFloat(0.0001271566F, 0F);
            lblTitulo.Name = "lblTitulo";
            lblTitulo.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            lblTitulo.SizeF = new SizeF(588.91F, 40F);
            lblTitulo.StyleName = "Title";
            lblTitulo.StylePriority.UseFont = false;
            lblTitulo.StylePriority.UseForeColor = false;
            lblTitulo.StylePriority.UsePadding = false;
            lblTitulo.Text = "Relatório vendas por recebimento";
            // 
            // xrLine3
            // 
            xrLine3.BorderWidth = 1F;
            xrLine3.ForeColor = Color.CornflowerBlue;
            xrLine3.LineWidth = 2F;
            xrLine3.LocationFloat = new PointFloat(0F, 39.99999F);
            xrLine3.Name = "xrLine3";
            xrLine3.SizeF = new SizeF(750F, 2.083333F);
            xrLine3.StylePriority.UseBorderWidth = false;
            xrLine3.StylePriority.UseForeColor = false;
            // 
            // DataFN
            // 
            DataFN.Description = "DataFN";
            DataFN.Name = "DataFN";
            DataFN.Visible = false;
            // 
            // DataIN
            // 
            DataIN.Description = "DataIN";
            DataIN.Name = "DataIN";
            DataIN.Visible = false;
            // 
            // Filial
            // 
            Filial.Description = "Filial";
            Filial.Name = "Filial";
            Filial.Visible = false;
            // 
            // xrPageInfo1
            // 
            xrPageInfo1.Font = new DXFont("Segoe UI Light", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrPageInfo1.ForeColor = Color.Gray;
            xrPageInfo1.LocationFloat = new PointFloat(588.9101F, 20.00001F);
            xrPageInfo1.Name = "xrPageInfo1";
            xrPageInfo1.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrPageInfo1.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            xrPageInfo1.SizeF = new SizeF(161.0862F, 19.99999F);
            xrPageInfo1.StyleName = "PageInfo";
            xrPageInfo1.StylePriority.UseFont = false;
            xrPageInfo1.StylePriority.UseForeColor = false;
            xrPageInfo1.StylePriority.UsePadding = false;
            xrPageInfo1.StylePriority.UseTextAlignment = false;
            xrPageInfo1.TextAlignment = TextAlignment.MiddleRight;
            xrPageInfo1.TextFormatString = "{0:d' de 'MMMM' de 'yyyy HH:mm:ss}";
            // 
            // Title
            // 
            Title.BackColor = Color.Transparent;
            Title.BorderColor = Color.Black;
            Title.Borders = BorderSide.None;
            Title.BorderWidth = 1F;
            Title.Font = new DXFont("Tahoma", 24F, DXFontStyle.Bold);
            Title.ForeColor = Color.Teal;
            Title.Name = "Title";
            // 
            // FieldCaption
            // 
            FieldCaption.BackColor = Color.Transparent;
            FieldCaption.BorderColor = Color.Black;
            FieldCaption.Borders = BorderSide.None;
            FieldCaption.BorderWidth = 1F;
            FieldCaption.Font = new DXFont("Arial", 10F, DXFontStyle.Bold);
            FieldCaption.ForeColor = Color.Black;
            FieldCaption.Name = "FieldCaption";
            // 
            // PageInfo
            // 
            PageInfo.BackColor = Color.Transparent;
            PageInfo.BorderColor = Color.Black;
            PageInfo.Borders = BorderSide.None;
            PageInfo.BorderWidth = 1F;
            PageInfo.Font = new DXFont("Arial", 9F);
            PageInfo.ForeColor = Color.Black;
            PageInfo.Name = "PageInfo";
            // 
            // DataField
            // 
            DataField.BackColor = Color.Transparent;
            DataField.BorderColor = Color.Black;
            DataField.Borders = BorderSide.None;
            DataField.BorderWidth = 1F;
            DataField.Font = new DXFont("Arial", 10F);
            DataField.ForeColor = Color.Black;
            DataField.Name = "DataField";
            DataField.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // ReportFooter
            // 
            ReportFooter.Controls.AddRange(new XRControl[] { xrTable3 });
            ReportFooter.HeightF = 26.20716F;
            ReportFooter.Name = "ReportFooter";
            // 
            // xrTable3
            // 
            xrTable3.BackColor = Color.Gainsboro;
            xrTable3.Font = new DXFont("Courier New", 10F);
            xrTable3.LocationFloat = new PointFloat(0F, 3.374989F);
            xrTable3.Name = "xrTable3";
            xrTable3.Rows.AddRange(new XRTableRow[] { xrTableRow3 });
            xrTable3.SizeF = new SizeF(750F, 19.99999F);
            xrTable3.StylePriority.UseBackColor = false;
            xrTable3.StylePriority.UseFont = false;
            xrTable3.StylePriority.UseTextAlignment = false;
            xrTable3.TextAlignment = TextAlignment.TopRight;
            // 
            // xrTableRow3
            // 
            xrTableRow3.Cells.AddRange(new XRTableCell[] { xrTableCell17, xrTableCell18, xrTableCell19, xrTableCell11, xrTableCell35, xrTableCell20, xrTableCell24, xrTableCell31, xrTableCell16, xrTableCell21 });
            xrTableRow3.Name = "xrTableRow3";
            xrTableRow3.Weight = 1D;
            // 
            // xrTableCell17
            // 
            xrTableCell17.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell17.Name = "xrTableCell17";
            xrTableCell17.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell17.StylePriority.UseFont = false;
            xrTableCell17.StylePriority.UsePadding = false;
            xrTableCell17.StylePriority.UseTextAlignment = false;
            xrTableCell17.Text = "T. geral:";
            xrTableCell17.TextAlignment = TextAlignment.TopRight;
            xrTableCell17.Weight = 0.7968797874027538D;
            // 
            // xrTableCell18
            // 
            xrTableCell18.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([getDinheiro])") });
            xrTableCell18.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell18.Name = "xrTableCell18";
            xrTableCell18.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell18.StylePriority.UseFont = false;
            xrTableCell18.StylePriority.UsePadding = false;
            xrTableCell18.StylePriority.UseTextAlignment = false;
            xrSummary1.Running = SummaryRunning.Report;
            xrTableCell18.Summary = xrSummary1;
            xrTableCell18.TextAlignment = TextAlignment.TopRight;
            xrTableCell18.TextFormatString = "{0:#,##0.00}";
            xrTableCell18.Weight = 0.8468163325312694D;
            // 
            // xrTableCell19
            // 
            xrTableCell19.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Cheque])") });
            xrTableCell19.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell19.Name = "xrTableCell19";
            xrTableCell19.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell19.StylePriority.UseFont = false;
            xrTableCell19.StylePriority.UsePadding = false;
            xrTableCell19.StylePriority.UseTextAlignment = false;
            xrSummary2.Running = SummaryRunning.Report;
            xrTableCell19.Summary = xrSummary2;
            xrTableCell19.TextAlignment = TextAlignment.TopRight;
            xrTableCell19.TextFormatString = "{0:#,##0.00}";
            xrTableCell19.Weight = 0.8401286944557549D;
            // 
            // xrTableCell11
            // 
            xrTableCell11.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Cartao])") });
            xrTableCell11.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell11.Name = "xrTableCell11";
            xrTableCell11.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell11.StylePriority.UseFont = false;
            xrTableCell11.StylePriority.UsePadding = false;
            xrTableCell11.StylePriority.UseTextAlignment = false;
            xrSummary3.Running = SummaryRunning.Report;
            xrTableCell11.Summary = xrSummary3;
            xrTableCell11.TextAlignment = TextAlignment.TopRight;
            xrTableCell11.TextFormatString = "{0:#,##0.00}";
            xrTableCell11.Weight = 1.0753665536810042D;
            // 
            // xrTableCell35
            // 
            xrTableCell35.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([CartaoDebito])") });
            xrTableCell35.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell35.Multiline = true;
            xrTableCell35.Name = "xrTableCell35";
            xrTableCell35.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell35.StylePriority.UseFont = false;
            xrTableCell35.StylePriority.UsePadding = false;
            xrTableCell35.StylePriority.UseTextAlignment = false;
            xrSummary4.Running = SummaryRunning.Report;
            xrTableCell35.Summary = xrSummary4;
            xrTableCell35.TextAlignment = TextAlignment.TopRight;
            xrTableCell35.TextFormatString = "{0:#,##0.00}";
            xrTableCell35.Weight = 0.9998814100689315D;
            // 
            // xrTableCell20
            // 
            xrTableCell20.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Parcelado])") });
            xrTableCell20.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell20.Name = "xrTableCell20";
            xrTableCell20.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell20.StylePriority.UseFont = false;
            xrTableCell20.StylePriority.UsePadding = false;
            xrTableCell20.StylePriority.UseTextAlignment = false;
            xrSummary5.Running = SummaryRunning.Report;
            xrTableCell20.Summary = xrSummary5;
            xrTableCell20.TextAlignment = TextAlignment.TopRight;
            xrTableCell20.TextFormatString = "{0:#,##0.00}";
            xrTableCell20.Weight = 0.980775782766379D;
            // 
            // xrTableCell24
            // 
            xrTableCell24.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Pix])") });
            xrTableCell24.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell24.Name = "xrTableCell24";
            xrTableCell24.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell24.StylePriority.UseFont = false;
            xrTableCell24.StylePriority.UsePadding = false;
            xrTableCell24.StylePriority.UseTextAlignment = false;
            xrSummary6.Running = SummaryRunning.Report;
            xrTableCell24.Summary = xrSummary6;
            xrTableCell24.TextAlignment = TextAlignment.TopRight;
            xrTableCell24.TextFormatString = "{0:#,##0.00}";
            xrTableCell24.Weight = 0.8876121788897403D;
            // 
            // xrTableCell31
            // 
            xrTableCell31.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([SubTotal])") });
            xrTableCell31.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell31.Name = "xrTableCell31";
            xrTableCell31.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell31.StylePriority.UseFont = false;
            xrTableCell31.StylePriority.UsePadding = false;
            xrTableCell31.StylePriority.UseTextAlignment = false;
            xrSummary7.Running = SummaryRunning.Report;
            xrTableCell31.Summary = xrSummary7;
            xrTableCell31.Text = "xrTableCell31";
            xrTableCell31.TextAlignment = TextAlignment.TopRight;
            xrTableCell31.TextFormatString = "{0:#,##0.00}";
            xrTableCell31.Weight = 1.0121740535830517D;
            // 
            // xrTableCell16
            // 
            xrTableCell16.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([getOutros])") });
            xrTableCell16.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell16.Name = "xrTableCell16";
            xrTableCell16.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell16.StylePriority.UseFont = false;
            xrTableCell16.StylePriority.UsePadding = false;
            xrTableCell16.StylePriority.UseTextAlignment = false;
            xrSummary8.Running = SummaryRunning.Report;
            xrTableCell16.Summary = xrSummary8;
            xrTableCell16.TextAlignment = TextAlignment.TopRight;
            xrTableCell16.TextFormatString = "{0:#,##0.00}";
            xrTableCell16.Weight = 0.767587135610943D;
            // 
            // xrTableCell21
            // 
            xrTableCell21.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Total_Dia])") });
            xrTableCell21.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell21.Name = "xrTableCell21";
            xrTableCell21.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell21.StylePriority.UseFont = false;
            xrTableCell21.StylePriority.UsePadding = false;
            xrTableCell21.StylePriority.UseTextAlignment = false;
            xrSummary9.Running = SummaryRunning.Report;
            xrTableCell21.Summary = xrSummary9;
            xrTableCell21.TextAlignment = TextAlignment.TopRight;
            xrTableCell21.TextFormatString = "{0:#,##0.00}";
            xrTableCell21.Weight = 0.9875442606100857D;
            // 
            // objectDataSource1
            // 
            objectDataSource1.DataSource = typeof(RelVendasPorRecebimentoDiario);
            objectDataSource1.Name = "objectDataSource1";
            // 
            // PageHeader
            // 
            PageHeader.Controls.AddRange(new XRControl[] { xrLabel4, xrLabel5, xrLabel2, xrLabel3, xrTable1, xrPageInfo1, xrLabel18, xrLabel16, xrLabel21, xrLabel20, xrLabel19, xrLabel17, xrLine3, lblTitulo });
            PageHeader.HeightF = 104.3821F;
            PageHeader.Name = "PageHeader";
            // 
            // xrLabel4
            // 
            xrLabel4.BackColor = Color.Gainsboro;
            xrLabel4.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel4.LocationFloat = new PointFloat(365.8751F, 64.38208F);
            xrLabel4.Name = "xrLabel4";
            xrLabel4.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel4.SizeF = new SizeF(61.2084F, 19.99999F);
            xrLabel4.StylePriority.UseBackColor = false;
            xrLabel4.StylePriority.UseFont = false;
            xrLabel4.StylePriority.UsePadding = false;
            xrLabel4.StylePriority.UseTextAlignment = false;
            xrLabel4.Text = "Tipo data:";
            xrLabel4.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel5
            // 
            xrLabel5.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "?TipoData") });
            xrLabel5.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel5.LocationFloat = new PointFloat(427.0836F, 64.38208F);
            xrLabel5.Name = "xrLabel5";
            xrLabel5.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel5.SizeF = new SizeF(209.6457F, 19.99998F);
            xrLabel5.StylePriority.UseFont = false;
            xrLabel5.StylePriority.UsePadding = false;
            xrLabel5.StylePriority.UseTextAlignment = false;
            xrLabel5.TextAlignment = TextAlignment.TopLeft;
            xrLabel5.TextFormatString = "{0:dd/MM/yyyy}";
            // 
            // xrLabel2
            // 
            xrLabel2.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "?Vendedor") });
            xrLabel2.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel2.LocationFloat = new PointFloat(61.45833F, 64.38208F);
            xrLabel2.Name = "xrLabel2";
            xrLabel2.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel2.SizeF = new SizeF(289.5833F, 20.00005F);
            xrLabel2.StylePriority.UseFont = false;
            xrLabel2.StylePriority.UsePadding = false;
            xrLabel2.StylePriority.UseTextAlignment = false;
            xrLabel2.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel3
            // 
            xrLabel3.BackColor = Color.Gainsboro;
            xrLabel3.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel3.LocationFloat = new PointFloat(0.0001271566F, 64.38214F);
            xrLabel3.Name = "xrLabel3";
            xrLabel3.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel3.SizeF = new SizeF(61.45816F, 20F);
            xrLabel3.StylePriority.UseBackColor = false;
            xrLabel3.StylePriority.UseFont = false;
            xrLabel3.StylePriority.UsePadding = false;
            xrLabel3.StylePriority.UseTextAlignment = false;
            xrLabel3.Text = "Vendedor:";
            xrLabel3.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrTable1
            // 
            xrTable1.BackColor = Color.Gainsboro;
            xrTable1.Borders = BorderSide.Bottom;
            xrTable1.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTable1.KeepTogether = true;
            xrTable1.LocationFloat = new PointFloat(0F, 84.38214F);
            xrTable1.Name = "xrTable1";
            xrTable1.Rows.AddRange(new XRTableRow[] { xrTableRow1 });
            xrTable1.SizeF = new SizeF(750F, 19.99999F);
            xrTable1.StylePriority.UseBackColor = false;
            xrTable1.StylePriority.UseBorders = false;
            xrTable1.StylePriority.UseFont = false;
            xrTable1.StylePriority.UseTextAlignment = false;
            xrTable1.TextAlignment = TextAlignment.TopRight;
            // 
            // xrTableRow1
            // 
            xrTableRow1.Cells.AddRange(new XRTableCell[] { xrTableCell1, xrTableCell2, xrTableCell3, xrTableCell7, xrTableCell34, xrTableCell9, xrTableCell22, xrTableCell30, xrTableCell14, xrTableCell8 });
            xrTableRow1.Name = "xrTableRow1";
            xrTableRow1.Weight = 1D;
            // 
            // xrTableCell1
            // 
            xrTableCell1.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell1.Name = "xrTableCell1";
            xrTableCell1.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell1.StylePriority.UseFont = false;
            xrTableCell1.StylePriority.UsePadding = false;
            xrTableCell1.StylePriority.UseTextAlignment = false;
            xrTableCell1.Text = "Data";
            xrTableCell1.TextAlignment = TextAlignment.TopLeft;
            xrTableCell1.Weight = 0.8336157287712753D;
            // 
            // xrTableCell2
            // 
            xrTableCell2.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell2.Name = "xrTableCell2";
            xrTableCell2.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell2.StylePriority.UseFont = false;
            xrTableCell2.StylePriority.UsePadding = false;
            xrTableCell2.StylePriority.UseTextAlignment = false;
            xrTableCell2.Text = "Dinheiro";
            xrTableCell2.TextAlignment = TextAlignment.TopRight;
            xrTableCell2.Weight = 0.8858543811056196D;
            // 
            // xrTableCell3
            // 
            xrTableCell3.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell3.Name = "xrTableCell3";
            xrTableCell3.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell3.StylePriority.UseFont = false;
            xrTableCell3.StylePriority.UsePadding = false;
            xrTableCell3.StylePriority.UseTextAlignment = false;
            xrTableCell3.Text = "Cheque";
            xrTableCell3.TextAlignment = TextAlignment.TopRight;
            xrTableCell3.Weight = 0.8788588042152217D;
            // 
            // xrTableCell7
            // 
            xrTableCell7.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell7.Name = "xrTableCell7";
            xrTableCell7.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell7.StylePriority.UseFont = false;
            xrTableCell7.StylePriority.UsePadding = false;
            xrTableCell7.StylePriority.UseTextAlignment = false;
            xrTableCell7.Text = "Cartão Cred.";
            xrTableCell7.TextAlignment = TextAlignment.TopRight;
            xrTableCell7.Weight = 1.1249401129826797D;
            // 
            // xrTableCell34
            // 
            xrTableCell34.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell34.Multiline = true;
            xrTableCell34.Name = "xrTableCell34";
            xrTableCell34.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell34.StylePriority.UseFont = false;
            xrTableCell34.StylePriority.UsePadding = false;
            xrTableCell34.StylePriority.UseTextAlignment = false;
            xrTableCell34.Text = "Cartão Deb.";
            xrTableCell34.TextAlignment = TextAlignment.TopRight;
            xrTableCell34.Weight = 1.0459758334264437D;
            // 
            // xrTableCell9
            // 
            xrTableCell9.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell9.Name = "xrTableCell9";
            xrTableCell9.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell9.StylePriority.UseFont = false;
            xrTableCell9.StylePriority.UsePadding = false;
            xrTableCell9.StylePriority.UseTextAlignment = false;
            xrTableCell9.Text = "Parcelado";
            xrTableCell9.TextAlignment = TextAlignment.TopRight;
            xrTableCell9.Weight = 1.025988596381346D;
            // 
            // xrTableCell22
            // 
            xrTableCell22.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell22.Multiline = true;
            xrTableCell22.Name = "xrTableCell22";
            xrTableCell22.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell22.StylePriority.UseFont = false;
            xrTableCell22.StylePriority.UsePadding = false;
            xrTableCell22.StylePriority.UseTextAlignment = false;
            xrTableCell22.Text = "Pix";
            xrTableCell22.TextAlignment = TextAlignment.TopRight;
            xrTableCell22.Weight = 0.9285317024269798D;
            // 
            // xrTableCell30
            // 
            xrTableCell30.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell30.Multiline = true;
            xrTableCell30.Name = "xrTableCell30";
            xrTableCell30.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell30.StylePriority.UseFont = false;
            xrTableCell30.StylePriority.UsePadding = false;
            xrTableCell30.StylePriority.UseTextAlignment = false;
            xrTableCell30.Text = "Sub Total";
            xrTableCell30.TextAlignment = TextAlignment.TopRight;
            xrTableCell30.Weight = 1.0588357277778377D;
            // 
            // xrTableCell14
            // 
            xrTableCell14.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell14.Name = "xrTableCell14";
            xrTableCell14.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell14.StylePriority.UseFont = false;
            xrTableCell14.StylePriority.UsePadding = false;
            xrTableCell14.StylePriority.UseTextAlignment = false;
            xrTableCell14.Text = "Outros";
            xrTableCell14.TextAlignment = TextAlignment.TopRight;
            xrTableCell14.Weight = 0.802972618677003D;
            // 
            // xrTableCell8
            // 
            xrTableCell8.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell8.Name = "xrTableCell8";
            xrTableCell8.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrTableCell8.StylePriority.UseFont = false;
            xrTableCell8.StylePriority.UsePadding = false;
            xrTableCell8.StylePriority.UseTextAlignment = false;
            xrTableCell8.Text = "Total";
            xrTableCell8.TextAlignment = TextAlignment.TopRight;
            xrTableCell8.Weight = 1.0330697357488583D;
            // 
            // xrLabel18
            // 
            xrLabel18.BackColor = Color.Gainsboro;
            xrLabel18.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel18.LocationFloat = new PointFloat(365.8751F, 44.38218F);
            xrLabel18.Name = "xrLabel18";
            xrLabel18.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel18.SizeF = new SizeF(30.47922F, 19.99998F);
            xrLabel18.StylePriority.UseBackColor = false;
            xrLabel18.StylePriority.UseFont = false;
            xrLabel18.StylePriority.UsePadding = false;
            xrLabel18.StylePriority.UseTextAlignment = false;
            xrLabel18.Text = "De:";
            xrLabel18.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel16
            // 
            xrLabel16.BackColor = Color.Gainsboro;
            xrLabel16.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel16.LocationFloat = new PointFloat(0F, 44.38216F);
            xrLabel16.Name = "xrLabel16";
            xrLabel16.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel16.SizeF = new SizeF(40.62F, 20F);
            xrLabel16.StylePriority.UseBackColor = false;
            xrLabel16.StylePriority.UseFont = false;
            xrLabel16.StylePriority.UsePadding = false;
            xrLabel16.StylePriority.UseTextAlignment = false;
            xrLabel16.Text = "Filial:";
            xrLabel16.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel21
            // 
            xrLabel21.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "?DataFN") });
            xrLabel21.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel21.LocationFloat = new PointFloat(528.3959F, 44.38218F);
            xrLabel21.Name = "xrLabel21";
            xrLabel21.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel21.SizeF = new SizeF(108.3334F, 19.99998F);
            xrLabel21.StylePriority.UseFont = false;
            xrLabel21.StylePriority.UsePadding = false;
            xrLabel21.StylePriority.UseTextAlignment = false;
            xrLabel21.TextAlignment = TextAlignment.TopLeft;
            xrLabel21.TextFormatString = "{0:dd/MM/yyyy}";
            // 
            // xrLabel20
            // 
            xrLabel20.BackColor = Color.Gainsboro;
            xrLabel20.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Bold, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel20.LocationFloat = new PointFloat(496.3542F, 44.38218F);
            xrLabel20.Name = "xrLabel20";
            xrLabel20.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel20.SizeF = new SizeF(32.04169F, 20F);
            xrLabel20.StylePriority.UseBackColor = false;
            xrLabel20.StylePriority.UseFont = false;
            xrLabel20.StylePriority.UsePadding = false;
            xrLabel20.StylePriority.UseTextAlignment = false;
            xrLabel20.Text = "até:";
            xrLabel20.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrLabel19
            // 
            xrLabel19.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "?DataIN") });
            xrLabel19.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel19.LocationFloat = new PointFloat(396.3543F, 44.38218F);
            xrLabel19.Name = "xrLabel19";
            xrLabel19.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel19.SizeF = new SizeF(100F, 19.99998F);
            xrLabel19.StylePriority.UseFont = false;
            xrLabel19.StylePriority.UsePadding = false;
            xrLabel19.StylePriority.UseTextAlignment = false;
            xrLabel19.TextAlignment = TextAlignment.TopLeft;
            xrLabel19.TextFormatString = "{0:dd/MM/yyyy}";
            // 
            // xrLabel17
            // 
            xrLabel17.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "?Filial") });
            xrLabel17.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel17.LocationFloat = new PointFloat(40.62498F, 44.3821F);
            xrLabel17.Name = "xrLabel17";
            xrLabel17.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel17.SizeF = new SizeF(310.4167F, 20.00005F);
            xrLabel17.StylePriority.UseFont = false;
            xrLabel17.StylePriority.UsePadding = false;
            xrLabel17.StylePriority.UseTextAlignment = false;
            xrLabel17.TextAlignment = TextAlignment.TopLeft;
            // 
            // GroupHeader1
            // 
            GroupHeader1.Controls.AddRange(new XRControl[] { xrTable2 });
            GroupHeader1.GroupFields.AddRange(new GroupField[] { new GroupField("Data", XRColumnSortOrder.Ascending) });
            GroupHeader1.HeightF = 15F;
            GroupHeader1.Name = "GroupHeader1";
            GroupHeader1.RepeatEveryPage = true;
            // 
            // xrTable2
            // 
            xrTable2.Font = new DXFont("Courier New", 9F);
            xrTable2.LocationFloat = new PointFloat(0F, 0F);
            xrTable2.Name = "xrTable2";
            xrTable2.Rows.AddRange(new XRTableRow[] { xrTableRow2 });
            xrTable2.SizeF = new SizeF(750F, 15F);
            xrTable2.StylePriority.UseFont = false;
            xrTable2.StylePriority.UseTextAlignment = false;
            xrTable2.TextAlignment = TextAlignment.TopRight;
            // 
            // xrTableRow2
            // 
            xrTableRow2.Cells.AddRange(new XRTableCell[] { xrTableCell4, xrTableCell5, xrTableCell6, xrTableCell12, xrTableCell33, xrTableCell10, xrTableCell23, xrTableCell29, xrTableCell15, xrTableCell13 });
            xrTableRow2.Name = "xrTableRow2";
            xrTableRow2.Weight = 1D;
            // 
            // xrTableCell4
            // 
            xrTableCell4.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "[Data]") });
            xrTableCell4.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell4.Name = "xrTableCell4";
            xrTableCell4.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell4.StylePriority.UseFont = false;
            xrTableCell4.StylePriority.UsePadding = false;
            xrTableCell4.StylePriority.UseTextAlignment = false;
            xrTableCell4.TextAlignment = TextAlignment.TopLeft;
            xrTableCell4.TextFormatString = "{0:dd/MM/yyyy}";
            xrTableCell4.Weight = 0.8830622260410979D;
            // 
            // xrTableCell5
            // 
            xrTableCell5.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([getDinheiro])") });
            xrTableCell5.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell5.Name = "xrTableCell5";
            xrTableCell5.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell5.StylePriority.UseFont = false;
            xrTableCell5.StylePriority.UsePadding = false;
            xrTableCell5.StylePriority.UseTextAlignment = false;
            xrSummary10.Running = SummaryRunning.Group;
            xrTableCell5.Summary = xrSummary10;
            xrTableCell5.TextAlignment = TextAlignment.TopRight;
            xrTableCell5.TextFormatString = "{0:#,##0.00}";
            xrTableCell5.Weight = 0.9383992222058212D;
            // 
            // xrTableCell6
            // 
            xrTableCell6.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Cheque])") });
            xrTableCell6.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell6.Name = "xrTableCell6";
            xrTableCell6.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell6.StylePriority.UseFont = false;
            xrTableCell6.StylePriority.UsePadding = false;
            xrTableCell6.StylePriority.UseTextAlignment = false;
            xrSummary11.Running = SummaryRunning.Group;
            xrTableCell6.Summary = xrSummary11;
            xrTableCell6.TextAlignment = TextAlignment.TopRight;
            xrTableCell6.TextFormatString = "{0:#,##0.00}";
            xrTableCell6.Weight = 0.9309897220514882D;
            // 
            // xrTableCell12
            // 
            xrTableCell12.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Cartao])") });
            xrTableCell12.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell12.Name = "xrTableCell12";
            xrTableCell12.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell12.StylePriority.UseFont = false;
            xrTableCell12.StylePriority.UsePadding = false;
            xrTableCell12.StylePriority.UseTextAlignment = false;
            xrSummary12.Running = SummaryRunning.Group;
            xrTableCell12.Summary = xrSummary12;
            xrTableCell12.TextAlignment = TextAlignment.TopRight;
            xrTableCell12.TextFormatString = "{0:#,##0.00}";
            xrTableCell12.Weight = 1.1916659935632377D;
            // 
            // xrTableCell33
            // 
            xrTableCell33.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([CartaoDebito])") });
            xrTableCell33.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell33.Multiline = true;
            xrTableCell33.Name = "xrTableCell33";
            xrTableCell33.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell33.StylePriority.UseFont = false;
            xrTableCell33.StylePriority.UsePadding = false;
            xrTableCell33.StylePriority.UseTextAlignment = false;
            xrSummary13.Running = SummaryRunning.Group;
            xrTableCell33.Summary = xrSummary13;
            xrTableCell33.TextAlignment = TextAlignment.TopRight;
            xrTableCell33.TextFormatString = "{0:#,##0.00}";
            xrTableCell33.Weight = 1.1080191759959575D;
            // 
            // xrTableCell10
            // 
            xrTableCell10.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Parcelado])") });
            xrTableCell10.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell10.Name = "xrTableCell10";
            xrTableCell10.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell10.StylePriority.UseFont = false;
            xrTableCell10.StylePriority.UsePadding = false;
            xrTableCell10.StylePriority.UseTextAlignment = false;
            xrSummary14.Running = SummaryRunning.Group;
            xrTableCell10.Summary = xrSummary14;
            xrTableCell10.TextAlignment = TextAlignment.TopRight;
            xrTableCell10.TextFormatString = "{0:#,##0.00}";
            xrTableCell10.Weight = 1.0868444312182843D;
            // 
            // xrTableCell23
            // 
            xrTableCell23.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Pix])") });
            xrTableCell23.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell23.Name = "xrTableCell23";
            xrTableCell23.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell23.StylePriority.UseFont = false;
            xrTableCell23.StylePriority.UsePadding = false;
            xrTableCell23.StylePriority.UseTextAlignment = false;
            xrSummary15.Running = SummaryRunning.Group;
            xrTableCell23.Summary = xrSummary15;
            xrTableCell23.TextAlignment = TextAlignment.TopRight;
            xrTableCell23.TextFormatString = "{0:#,##0.00}";
            xrTableCell23.Weight = 0.9580658242676658D;
            // 
            // xrTableCell29
            // 
            xrTableCell29.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([SubTotal])") });
            xrTableCell29.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell29.Name = "xrTableCell29";
            xrTableCell29.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell29.StylePriority.UseFont = false;
            xrTableCell29.StylePriority.UsePadding = false;
            xrTableCell29.StylePriority.UseTextAlignment = false;
            xrSummary16.Running = SummaryRunning.Group;
            xrTableCell29.Summary = xrSummary16;
            xrTableCell29.Text = "xrTableCell29";
            xrTableCell29.TextAlignment = TextAlignment.TopRight;
            xrTableCell29.TextFormatString = "{0:#,##0.00}";
            xrTableCell29.Weight = 1.1471830615737653D;
            // 
            // xrTableCell15
            // 
            xrTableCell15.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([getOutros])") });
            xrTableCell15.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell15.Name = "xrTableCell15";
            xrTableCell15.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell15.StylePriority.UseFont = false;
            xrTableCell15.StylePriority.UsePadding = false;
            xrTableCell15.StylePriority.UseTextAlignment = false;
            xrSummary17.Running = SummaryRunning.Group;
            xrTableCell15.Summary = xrSummary17;
            xrTableCell15.TextAlignment = TextAlignment.TopRight;
            xrTableCell15.TextFormatString = "{0:#,##0.00}";
            xrTableCell15.Weight = 0.8506007372299D;
            // 
            // xrTableCell13
            // 
            xrTableCell13.ExpressionBindings.AddRange(new ExpressionBinding[] { new ExpressionBinding("BeforePrint", "Text", "sumSum([Total_Dia])") });
            xrTableCell13.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrTableCell13.Name = "xrTableCell13";
            xrTableCell13.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            xrTableCell13.StylePriority.UseFont = false;
            xrTableCell13.StylePriority.UsePadding = false;
            xrTableCell13.StylePriority.UseTextAlignment = false;
            xrSummary18.Running = SummaryRunning.Group;
            xrTableCell13.Summary = xrSummary18;
            xrTableCell13.TextAlignment = TextAlignment.TopRight;
            xrTableCell13.TextFormatString = "{0:#,##0.00}";
            xrTableCell13.Weight = 1.0943477766979193D;
            // 
            // xrControlStyle1
            // 
            xrControlStyle1.BackColor = Color.FromArgb(247, 248, 250);
            xrControlStyle1.Name = "xrControlStyle1";
            xrControlStyle1.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
            // 
            // PageFooter
            // 
            PageFooter.Controls.AddRange(new XRControl[] { xrLabel1, xrPageInfo2 });
            PageFooter.HeightF = 19.99999F;
            PageFooter.Name = "PageFooter";
            // 
            // xrLabel1
            // 
            xrLabel1.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrLabel1.ForeColor = Color.Gray;
            xrLabel1.LocationFloat = new PointFloat(0F, 0F);
            xrLabel1.Name = "xrLabel1";
            xrLabel1.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrLabel1.SizeF = new SizeF(140.625F, 19.99999F);
            xrLabel1.StylePriority.UseFont = false;
            xrLabel1.StylePriority.UseForeColor = false;
            xrLabel1.StylePriority.UsePadding = false;
            xrLabel1.StylePriority.UseTextAlignment = false;
            xrLabel1.Text = "https://vendor.example";
            xrLabel1.TextAlignment = TextAlignment.MiddleLeft;
            // 
            // xrPageInfo2
            // 
            xrPageInfo2.Font = new DXFont("Segoe UI", 8.25F, DXFontStyle.Regular, DXGraphicsUnit.Point, new DXFontAdditionalProperty[] { new DXFontAdditionalProperty("GdiCharSet", (byte) 0) });
            xrPageInfo2.ForeColor = Color.Gray;
            xrPageInfo2.LocationFloat = new PointFloat(626.5833F, 0F);
            xrPageInfo2.Name = "xrPageInfo2";
            xrPageInfo2.Padding = new PaddingInfo(2, 2, 2, 2, 100F);
            xrPageInfo2.SizeF = new SizeF(123.4167F, 19.99999F);
            xrPageInfo2.StylePriority.UseFont = false;
            xrPageInfo2.StylePriority.UseForeColor = false;
            xrPageInfo2.StylePriority.UsePadding = false;
            xrPageInfo2.StylePriority.UseTextAlignment = false;
            xrPageInfo2.TextAlignment = TextAlignment.MiddleRight;
            xrPageInfo2.TextFormatString = "Página {0} de {1}";
            // 
            // Vendedor
            // 
            Vendedor.Description = "Vendedor";
            Vendedor.Name = "Vendedor";
            Vendedor.Visible = false;
            // 
            // TipoData
            // 
            TipoData.Description = "TipoData";
            TipoData.Name = "TipoData";
            TipoData.Visible = false;
            // 
            // VendaProdutoRelatorioUISourcePorRecebimento
            // 
            Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin, ReportFooter, PageHeader, GroupHeader1, PageFooter });
            ComponentStorage.AddRange(new System.ComponentModel.IComponent[] { objectDataSource1 });
            DataSource = objectDataSource1;
            Margins = new DXMargins(38F, 39F, 24F, 30F);
            PageHeight = 1169;
            PageWidth = 827;
            PaperKind = DevExpress.Drawing.Printing.DXPaperKind.A4;
            ParameterPanelLayoutItems.AddRange(new DevExpress.XtraReports.Parameters.ParameterPanelLayoutItem[]
            {
                new DevExpress.XtraReports.Parameters.ParameterLayoutItem(Filial, DevExpress.XtraReports.Parameters.Orientation.Horizontal),
                new DevExpress.XtraReports.Parameters.ParameterLayoutItem(TipoData, DevExpress.XtraReports.Parameters.Orientation.Horizontal),
                new DevExpress.XtraReports.Parameters.ParameterLayoutItem(Vendedor, DevExpress.XtraReports.Parameters.Orientation.Horizontal),
                new DevExpress.XtraReports.Parameters.ParameterLayoutItem(DataIN, DevExpress.XtraReports.Parameters.Orientation.Horizontal),
                new DevExpress.XtraReports.Parameters.ParameterLayoutItem(DataFN, DevExpress.XtraReports.Parameters.Orientation.Horizontal)
            });
            Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] { Filial, TipoData, Vendedor, DataIN, DataFN });
            StyleSheet.AddRange(new XRControlStyle[] { Title, FieldCaption, PageInfo, DataField, xrControlStyle1 });
            Version = "23.2";
            xrWatermark1.Id = "Watermark1";
            Watermarks.Add(xrWatermark1);
            ((System.ComponentModel.ISupportInitialize) xrTable3).EndInit();
            ((System.ComponentModel.ISupportInitialize) objectDataSource1).EndInit();
            ((System.ComponentModel.ISupportInitialize) xrTable1).EndInit();
            ((System.ComponentModel.ISupportInitialize) xrTable2).EndInit();
            ((System.ComponentModel.ISupportInitialize) this).EndInit();
        }
    }
}

using System.Drawing;
using DevExpress.Drawing;
using DevExpress.Drawing.Printing;
using DevExpress.XtraReports.UI;

namespace BLL
{
    /// <summary>
    /// The sheet of a label report: label size, margins and pitch (the distance from a label to
    /// the next, label plus gap) and the paper size, all in tenths of the measurement unit's
    /// millimetre (300 = 30 mm), as the label settings store them.
    /// </summary>
    public class CustomLabelReportModel
    {
        public float LabelHeight { get; set; }
        public float LabelWidth { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float VerticalPitch { get; set; }
        public float HorizontalPitch { get; set; }
        public GraphicsUnit MeasurementUnit { get; set; } = GraphicsUnit.Millimeter;
        public float PaperHeight { get; set; }
        public float PaperWidth { get; set; }

        /// <summary>
        /// Labels across and down the printable part of the sheet (at least one each way).
        /// </summary>
        public int Colunas => HorizontalPitch <= 0 ? 1 : System.Math.Max(1, (int)((PaperWidth - LeftMargin - RightMargin - LabelWidth) / HorizontalPitch) + 1);
        public int Linhas => VerticalPitch <= 0 ? 1 : System.Math.Max(1, (int)((PaperHeight - TopMargin - BottomMargin - LabelHeight) / VerticalPitch) + 1);
    }

    /// <summary>
    /// A blank label report for a sheet: custom paper of the sheet's size and margins, in tenths
    /// of a millimetre, with one detail band the height of a label (the user designs its content).
    /// </summary>
    public class CustomLabelReportBuilder
    {
        public XtraReport GenerateLabelReport(CustomLabelReportModel model)
        {
            var report = new XtraReport
            {
                ReportUnit = ReportUnit.TenthsOfAMillimeter,
                PaperKind = DXPaperKind.Custom,
                PageWidth = (int)model.PaperWidth,
                PageHeight = (int)model.PaperHeight,
                Margins = new DXMargins(model.LeftMargin, model.RightMargin, model.TopMargin, model.BottomMargin),
            };
            report.Bands.Add(new TopMarginBand { HeightF = model.TopMargin });
            report.Bands.Add(new DetailBand { HeightF = model.VerticalPitch > 0 ? model.VerticalPitch : model.LabelHeight });
            report.Bands.Add(new BottomMarginBand { HeightF = model.BottomMargin });
            return report;
        }
    }
}

/*
 * Shows a print preview of one Romaneio: it refuses a romaneio whose Ide is empty, binds it as a
 * one-item list to a RomaneioUIPrintSource report, builds the pages, and hands them to
 * DocumentPreview.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Printing.Native;
using Entity;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Util.Extensions;
using Util.Exceptions;

namespace MibeVio.Comercial.TransporteUIs.RomaneioUIs
{
    /// <summary>
    /// Interaction logic for RomaneioUIPrintResult.xaml
    /// </summary>
    public partial class RomaneioUIPrintResult : ThemedWindow
    {
        public RomaneioUIPrintResult(Romaneio romaneio)
        {
            InitializeComponent();

            if (romaneio.Ide.isEmpty()) throw new ExceptionFP("Não foram encontrados registros para o relatório");

            var report = new RomaneioUIPrintSource();
            report.DataSource = new List<Romaneio>() { romaneio };
            // Builds the pages only after DataSource is set, so the preview shows this romaneio's
            // data.
            report.CreateDocument();

            this.DocumentPreview.DocumentSource = report;
        }
    }
}

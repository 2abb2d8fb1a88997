using BLL;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Configuracoes.CustomReportUIs
{
    /// <summary>
    /// The register window of one custom report: its name and its SQL command, whose @parameters
    /// become the filters asked for when the report runs; saving refreshes the list that opened it.
    /// </summary>
    public partial class CustomReportUI : DXWindow
    {
        CustomReportView formPai;
        CustomReport selObj;

        public CustomReportUI(CustomReportView pai) : this(null, pai)
        {
        }

        public CustomReportUI(CustomReport obj, CustomReportView pai)
        {
            InitializeComponent();
            formPai = pai;
            selObj = obj ?? new CustomReport();
            txtNome.Text = selObj.Nome;
            txtComandoSql.Text = selObj.ComandoSql;
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                selObj.Nome = txtNome.Text;
                selObj.ComandoSql = txtComandoSql.Text;
                // A new report takes a blank layout; its @parameters get their values when it runs.
                if (selObj.Report.Length.isZero()) selObj.Report = new DevExpress.XtraReports.UI.XtraReport().toByteArray();
                CustomReportBLL.saveTransaction(selObj);
                formPai?.updateGrid();
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

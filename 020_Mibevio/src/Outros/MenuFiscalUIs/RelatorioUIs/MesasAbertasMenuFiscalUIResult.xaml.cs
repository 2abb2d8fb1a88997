using BLL.Reports.MesaFiscalBLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Parameters.Reports;
using System;

namespace MibeVio.Outros.MenuFiscalUIs.RelatorioUIs
{
    /// <summary>
    /// The fiscal menu's report of the tables still open, for the branch of the parameter.
    /// </summary>
    public partial class MesasAbertasMenuFiscalUIResult : DXWindow
    {
        public MesasAbertasMenuFiscalUIResult(ParameterReportBase parameter)
        {
            InitializeComponent();
            try
            {
                gridControl.ItemsSource = MesasAbertasRelatorioBLL.listMesasAbertas(parameter);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

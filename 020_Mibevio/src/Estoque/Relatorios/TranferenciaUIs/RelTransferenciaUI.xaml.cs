using System;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Util.Collections;

namespace MibeVio.Estoque.Relatorios.TranferenciaUIs
{
    /// <summary>
    /// The report of the transfers of a period: one line per transfer TransferenciaBLL.list
    /// returns (as the transfers screen lists them).
    /// </summary>
    public partial class RelTransferenciaUI : ThemedWindow
    {
        public RelTransferenciaUI()
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            txtDataIN.EditValue = txtDataFN.EditValue = DateTime.Now.Date;
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Text = string.Empty;
                var periodo = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                periodo.isValidRange();
                XtraReport report = new EstoqueListaRelatorioSource("Transferências", BLL.TransferenciaBLL.list(periodo, 0),
                    ("Sequencia", "Sequência"), ("Data", "Data"), ("FilialOrigem", "Origem"), ("FilialDestino", "Destino"), ("Descricao", "Descrição"), ("Funcionario", "Funcionário"), ("Efetivado", "Efetivado"));
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}

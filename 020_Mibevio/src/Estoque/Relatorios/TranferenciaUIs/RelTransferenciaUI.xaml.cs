/*
 * Lets the user choose a transfer report type and a period, then builds the matching parameter for
 * the logged-in branch. MakeFactory turns that parameter into a report, which is rendered into the
 * window's preview. The type combo lists the menu's transfer report items and starts on the code
 * the caller passes. Errors from building the period, the parameter or the queries end up as text
 * in the status bar.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Parameters.Reports;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using Entity.Reports.Enums;
using Util.Collections;
using Util.Exceptions;

namespace MibeVio.Estoque.Relatorios.TranferenciaUIs
{
    /// <summary>
    /// The transfer reports of a period (the Relatórios tree's transfer group): the posted
    /// transfers summed by branch, the products they sent, and the transfers one per line
    /// (TransferenciaBLL.list, as the transfers screen lists them).
    /// </summary>
    public partial class RelTransferenciaUI : ThemedWindow
    {
        /// <summary>
        /// With no type given, the window starts on the detailed transfers report.
        /// </summary>
        public RelTransferenciaUI() : this(MenuReportItem.EstoqueTransferenciasDetalhadas.Codigo) { }

        public RelTransferenciaUI(int selectedTipoRelatorio)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            var tipos = BLL.CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.ESTOQUE_TRANSFERENCIA);
            cbTipo.ItemsSource = tipos;
            // If no item has the given code, FirstOrDefault leaves the combo with nothing
            // selected.
            cbTipo.SelectedItem = tipos.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
            // Both dates start on today, so a first run covers only the current day.
            txtDataIN.EditValue = txtDataFN.EditValue = DateTime.Now.Date;
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Cleared first, so an old message does not survive a successful run.
                bStatus.Text = string.Empty;
                var periodo = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue());
                // Its result is not used, so only an exception from it stops the report here.
                periodo.isValidRange();
                int tipo = cbTipo.getIntValue();
                // Codes other than the per-branch summary and the product statement fall back to
                // the detailed report; every parameter gets a copy of the logged-in branch and the
                // same period.
                RelTransferenciasParameter parameter = tipo == MenuReportItem.EstoqueTransferenciaPorFilial.Codigo ? new RelTransferenciaFilialResumidoParameter(Login.get.copyFilial, periodo)
                    : tipo == MenuReportItem.EstoqueExtratoProdutos.Codigo ? new RelTransferenciaExtratoProdutoParameter(Login.get.copyFilial, periodo)
                    : (RelTransferenciasParameter)new RelTransferenciaDetalhadaParameter(Login.get.copyFilial, periodo);
                XtraReport report = MakeFactory(parameter);
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Tests run in order and the first matching type wins; each branch pairs one BLL with its
        /// columns.
        /// </summary>
        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            if (parameter is RelTransferenciaFilialResumidoParameter p0)
                return new EstoqueListaRelatorioSource("Resumo de transferências efetivadas por filial", BLL.Reports.RelTransferenciaPorFilialResumidoBLL.list(p0),
                    ("Filial_Origem", "Origem"), ("Filial_Destino", "Destino"), ("QtdeTransferencias", "Transferências"), ("Valor_Total", "Valor total"));
            if (parameter is RelTransferenciaExtratoProdutoParameter p1)
                return new EstoqueListaRelatorioSource("Extrato de produtos", BLL.Reports.RelTransferenciaExtratoProdutosBLL.list(p1),
                    ("Produto__Codigo", "Código"), ("Produto__Nome", "Produto"), ("Qtde", "Qtde"), ("Valor_Total", "Valor total"));
            // Only the period is passed from the parameter, with 0 as the second argument; the
            // branch stored on the parameter is not passed to this listing.
            if (parameter is RelTransferenciaDetalhadaParameter p2)
                return new EstoqueListaRelatorioSource("Transferências", BLL.TransferenciaBLL.list(p2.ReportBase.DateRange, 0),
                    ("Sequencia", "Sequência"), ("Data", "Data"), ("FilialOrigem", "Origem"), ("FilialDestino", "Destino"), ("Descricao", "Descrição"), ("Funcionario", "Funcionário"), ("Efetivado", "Efetivado"));
            // Reached only by an unmatched parameter type; the caller shows the message in the
            // status bar.
            throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}

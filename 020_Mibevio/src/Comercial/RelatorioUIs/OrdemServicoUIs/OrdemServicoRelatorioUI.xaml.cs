/*
 * Lets the user filter service orders and preview one of three service order reports inside the
 * same window. The constructor fills the report, date-kind, OS type, situation and technician
 * lists and sets the default period. The click handler gathers the filters into a parameter with
 * the logged-in branch, runs the chosen report's BLL query and shows the generated document. Any
 * exception in that path is shown in lblStatus instead of ending the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BLL;
using BLL.Reports;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Entity.Reports.Enums;
using MibeVio.Estoque.Relatorios;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.RelatorioUIs.OrdemServicoUIs
{
    /// <summary>
    /// The service order reports of the logged-in branch in a period (by the date chosen), of the
    /// customer, technician, type and situation chosen: OS types by customer, the detailed orders
    /// or the services by technician.
    /// </summary>
    public partial class OrdemServicoRelatorioUI : ThemedWindow
    {
        public OrdemServicoRelatorioUI()
        {
            InitializeComponent();
            // Report kinds come from the COMERCIAL_OS menu entries, and index 0 preselects the
            // first one, so a report is always chosen at start.
            cbTipo.ItemsSource = CommonBLL.convertMenuReportItensToItemCombobox(MenuModuloSub.COMERCIAL_OS);
            cbTipo.SelectedIndex = 0;
            cbTipoData.fillFrom_TIPO_DATA_OS();
            cbTipoData.SelectedIndex = 0;
            cbTipoOs.ItemsSource = OS_TipoBLL.list();
            cbSituacao.ItemsSource = OS_SituacaoBLL.listOnlyAtivos();
            // Only employees flagged Tecnico are offered as technicians.
            cbTecnico.ItemsSource = FuncionarioBLL.listAll().Where(i => i.Tecnico).ToList();
            // The period defaults to the current month up to today; on the 17th of a month it runs
            // from the 1st to the 17th.
            txtDataIN.DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            txtDataFN.DateTime = DateTime.Today;
        }

        public OrdemServicoRelatorioUI(int selectedTipoRelatorio) : this()
        {
            // Selects the entry whose Value equals the number as text, for example 5 matches "5".
            // If none matches, FirstOrDefault yields null and no report is selected.
            cbTipo.SelectedItem = ((List<Util.CustomClasses.ItemCombobox>)cbTipo.ItemsSource).FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));
        }

        private void btnVisualizar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                lblStatus.Text = string.Empty;
                var periodo = new DateRangeVr(txtDataIN.DateTime, txtDataFN.DateTime);
                // The result is not read here, so this call can stop the report only by throwing.
                periodo.isValid();
                // An empty customer field or an unselected combo gives a new empty object, so the
                // parameters never receive null for these filters.
                var cliente = txtCliente.DisplayText.isNotEmpty() ? Cli_ForBLL.get(txtCliente.getLongValue()) : new Cli_For();
                var tecnico = cbTecnico.SelectedItem as Funcionario ?? new Funcionario();
                var tipoOs = cbTipoOs.SelectedItem as OS_Tipo ?? new OS_Tipo();
                var situacao = cbSituacao.SelectedItem as OS_Situacao ?? new OS_Situacao();
                var tipoData = (Movimento_OS.TIPO_DATA_OS)cbTipoData.getIntValue();
                int tipo = cbTipo.getIntValue();

                XtraReport report;
                // The three reports pair each field with a Portuguese header. Any other value,
                // including a null selection, falls to the final else and throws.
                if (tipo.Equals(MenuReportItem.OsTipoPorCliente.Codigo))
                    report = new EstoqueListaRelatorioSource("Tipos de OS por cliente",
                        RelOsPorClienteBLL.list(new RelOsPorClienteParameter(Login.get.Filial, periodo, cliente, tecnico, tipoOs, situacao, tipoData)),
                        ("Cliente__Codigo", "Código"), ("Cliente__Nome", "Cliente"), ("OS_Tipo__Nome", "Tipo de OS"), ("Quantidade", "Quantidade"), ("Total", "Total"));
                else if (tipo.Equals(MenuReportItem.OsDetalhada.Codigo))
                    report = new EstoqueListaRelatorioSource("Ordem de serviço detalhada",
                        RelOsDetalhadaBLL.list(new RelOsDetalhadaParameter(Login.get.Filial, periodo, cliente, tecnico, tipoOs, situacao, tipoData)),
                        ("Codigo_OS", "OS"), ("Cadastro_Data", "Cadastro"), ("Data_Conclusao", "Conclusão"), ("Cliente__Nome", "Cliente"), ("OS_Tipo__Nome", "Tipo"),
                        ("OS_Situacao__Nome", "Situação"), ("Descricao_Equip", "Equipamento"), ("Problema_Relatado", "Problema relatado"), ("Problema_Encontrado", "Problema encontrado"), ("Total_Final", "Total"));
                else if (tipo.Equals(MenuReportItem.OsServicoTecnico.Codigo))
                    report = new EstoqueListaRelatorioSource("Serviços por técnico",
                        RelOsServicoTecnicoBLL.list(new RelOsServicoTecnicoParameter(Login.get.Filial, periodo, cliente, tecnico, tipoOs, situacao, tipoData)),
                        ("Tecnico__Nome", "Técnico"), ("Codigo_OS", "OS"), ("Cliente__Nome", "Cliente"), ("Produto__Nome", "Serviço"), ("Qtde", "Quantidade"), ("Valor_Final", "Valor"));
                else throw new ExceptionFP("Selecione o relatório.");
                // The document is generated before the preview receives it.
                report.CreateDocument();
                DocumentPreview.DocumentSource = report;
            }
            catch (Exception ex)
            {
                // Any failure, from validation, lookup or query, ends here as text, and the
                // preview keeps its previous document.
                lblStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}

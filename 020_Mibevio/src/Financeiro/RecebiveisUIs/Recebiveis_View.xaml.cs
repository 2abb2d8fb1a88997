/*
 * Lists receivable accounts in a grid and lets the user search, edit, delete and maintain them, or
 * jump to related screens hosted by the parent window. Searches go through a shared
 * RecebiveisSuperBuscaParameter that starts with due dates from the last year and the logged-in
 * user's branch. The advanced-search dialog edits that same object, and callBuscar fills it from
 * the date and combo editors before updateLinq queries and rebinds the grid. Edit, origin,
 * maintenance and delete first check the selected rows. The footer totals count and sum only the
 * selected rows, and errors are written to the host window's result area.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using Util.Exceptions;
using BLL;
using BLL.Configs;
using static Entity.Keys;
using Entity.Enumerators;
using DevExpress.Xpf.Grid;
using MibeVio.Financeiro.Relatorios.RecebiveisUIs;
using Entity.Configs;
using MibeVio.Financeiro.MoedaUIs;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Interaction logic for Recebiveis_View.xaml
    /// </summary>
    public partial class Recebiveis_View : UserControl
    {
        /// <summary>
        /// Shared search filter: the advanced-search dialog receives this instance, callBuscar
        /// overwrites its dates, types and situations, and updateLinq reads all of its fields for
        /// the query.
        /// </summary>
        Entity.Parameter.RecebiveisSuperBuscaParameter recebiveisSuperBuscaParameter;
        /// <summary>
        /// Host window: supplies the status area (bResult / setResult), the documentFrame used for
        /// navigation and the owner for some dialogs.
        /// </summary>
        Principal winPai;
        /// <summary>
        /// Grid and search configuration for this screen, loaded once in initializeWindow and
        /// applied by configureGrid.
        /// </summary>
        MovimentoConfig configFields;

        public Recebiveis_View(Principal p)
        {
            winPai = p;
            initializeWindow();
        }

        /// <summary>
        /// Order matters: the user check runs before any control exists, and the editors must be
        /// created by InitializeComponent before their defaults are set below.
        /// </summary>
        void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);

            this.InitializeComponent();

            // Both date editors start at today, but the parameter below covers one year back. The
            // one-year range only applies if updateLinq runs before the first callBuscar, which
            // replaces it with the editors' values.
            txtSearch_DataIN.EditValue =
            txtSearch_DataFN.EditValue = DateTime.Now.Date;          

            recebiveisSuperBuscaParameter = new Entity.Parameter.RecebiveisSuperBuscaParameter();
            recebiveisSuperBuscaParameter.DataVencimento.StartDate = DateTime.Now.Date.AddYears(-1);
            recebiveisSuperBuscaParameter.DataVencimento.EndDate = DateTime.Now.Date;
            recebiveisSuperBuscaParameter.Filial = Login.get.copyFilial;

            // Preselects the third entry of the type combo so a search can run without the user
            // picking a type first.
            cbTipo.SelectedIndex = 2;
            // Every account-type item starts selected, so the tipoConta filter passed in
            // updateLinq is not narrowed until the user unchecks items.
            cbTipoConta.SelectAllItems();
            this.gridControl.ShowLoadingPanel = false;

            // Pegando configuração para exbir os campos na grid e na busca
            configFields = MovimentoConfigBLL.get(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.RecebiveisView);

            // Verificando as colunas que serão inicializadas com base na configuração
            configureGrid();
        }

        /// <summary>
        /// Opens the entry window for a new, empty account, modeless, so the grid is not refreshed
        /// when it closes.
        /// </summary>
        void callLancamento()
        {
            try
            {
                Recebiveis_LancUI recebiveis_LancUI = new Recebiveis_LancUI(new Entity.Financeiro_Conta(), false);
                recebiveis_LancUI.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// validSelectedRow guarantees exactly one selected row. Its Ide is then used to reload the
        /// account from the BLL, so the window works on stored data rather than the grid row
        /// object.
        /// </summary>
        void callEdit()
        {
            try
            {
                validSelectedRow();

                Recebiveis_LancUI recebiveis_LancUI = new Recebiveis_LancUI(Financeiro_ContaBLL.get(gridControl.getValueFromRow<Guid>(tableView1, "Ide")), false);
                recebiveis_LancUI.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// The status area is cleared first. Every check below throws ExceptionFP or fails before
        /// updateLinq, so on any failure the grid keeps its previous results and only the message
        /// is shown.
        /// </summary>
        void callBuscar()
        {
            winPai.bResult.Content = string.Empty;
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarRecebiveis, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                CommonBLL.verifBlockedByModoBridge();

                // Dates are parsed from the editors' DisplayText, so the range follows what the
                // user sees typed, not the raw EditValue.
                recebiveisSuperBuscaParameter.DataVencimento.StartDate = App.getDateTimeEdit(this.txtSearch_DataIN.DisplayText);
                recebiveisSuperBuscaParameter.DataVencimento.EndDate = App.getDateTimeEdit(this.txtSearch_DataFN.DisplayText);

                recebiveisSuperBuscaParameter.ListTipo = cbTipo.getStringValues();
                if (!recebiveisSuperBuscaParameter.ListTipo.Any())
                    throw new ExceptionFP("O tipo é obrigatório");

                recebiveisSuperBuscaParameter.ListSituacao = cbSituacao.getStringValues();
                if (!recebiveisSuperBuscaParameter.ListSituacao.Any())
                    throw new ExceptionFP("A situação é obrigatório");

                // The net-value column appears only when Recebimento is among the selected types.
                // For example, selecting only Pagamento hides colValorLiquido for that search.
                if (recebiveisSuperBuscaParameter.ListTipo.Contains(Financeiro_Conta.TIPO.Recebimento.toStringDescription()))
                {
                    colValorLiquido.Visible = true;
                }
                else
                {
                    colValorLiquido.Visible = false;
                }

                updateLinq();
            }
            catch (Exception exception)
            {
                winPai.setResult(exception.getExceptionMessage());
            }
        }

        /// <summary>
        /// Opens the maintenance dialog modally with the selected Financeiro_Conta items, which
        /// getListSelectedItensAndValidateRows checks, and passes this view itself to the dialog.
        /// </summary>
        void callManutencao()
        {
            try
			{
                CommonBLL.verifBlockedByModoBridge();

                Recebiveis_ManutencaoUI recebiveis_ManutencaoUI = new Recebiveis_ManutencaoUI(this, gridControl.getListSelectedItensAndValidateRows<Financeiro_Conta>(), TIPO.Recebimento);
                recebiveis_ManutencaoUI.ShowDialog();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// Delete flow: at least one row and the Apagar permission are required. The user confirms,
        /// then all selected accounts are deleted in one call, each deletion is logged and each
        /// account's linked fee account is removed. The grid is then reloaded. Cancel leaves
        /// everything untouched.
        /// </summary>
        void callDelete()
        {
            try
            {
                validSelectedRowExclusao();
                PermissionValidatorBLL.valPermissao(Tela.Recebiveis_Lanc, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);

                List<Financeiro_Conta> selectedList = gridControl.getListSelectedItens<Financeiro_Conta>();
                string RecebivelData = string.Empty;

                // The confirmation text shows date, client and value only for a single selection.
                // With two or more rows the message body is an empty string.
                if (selectedList.Count.Equals(1))
                    RecebivelData = string.Format("Data: {0} - Fornecedor: {1} - Valor: {2}", selectedList[0].Vencimento.ToShortDateString(), selectedList[0].Cliente__Nome, selectedList[0].Valor);

                var result = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), RecebivelData, "Deseja apagar os registros selecionados?", MessageBoxButton.OKCancel);

                if (result.Equals(MessageBoxResult.OK))
                {
                    // Parent accounts are deleted in one batch before the loop, so the loop below
                    // queries linked child accounts after their parent is already gone.
                    Financeiro_ContaBLL.delList(selectedList.Select(i => i.Ide).ToList());

                    foreach (var fc in selectedList)
                    {
                        LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Recebiveis_Lanc.logApagou(string.Format("Ide: {0} - Data: {1} - Cli/For: {2} - Valor: {3}", fc.Ide, fc.Vencimento.ToShortDateString(), fc.Cliente__Nome, fc.Valor)), Tela.Recebiveis_Lanc, false);

                        // Only the first child that isFinanceiroContaTaxa reports as the fee for
                        // fc is taken. The null fallback is an empty Financeiro_Conta whose empty
                        // Ide means no fee was found.
                        Financeiro_Conta financeiro_ContaTaxa = Financeiro_Caixa_LinkBLL.listContasFilho(fc.Ide).FirstOrDefault(i => i.isFinanceiroContaTaxa(fc)) ?? new Financeiro_Conta();
                        if (!financeiro_ContaTaxa.Ide.isEmpty())
                        {
                            Financeiro_ContaBLL.del(financeiro_ContaTaxa.Ide);
                            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Recebiveis_Lanc.logApagou(string.Format("Ide: {0} - Data: {1} - Cli/For: {2} - Valor: {3}", financeiro_ContaTaxa.Ide, financeiro_ContaTaxa.Vencimento, financeiro_ContaTaxa.Cliente__Nome, financeiro_ContaTaxa.Valor)), Tela.Recebiveis_Lanc, false);
                        }
                    }

                    // Reloads with the current search parameter so the deleted rows disappear from
                    // the grid.
                    updateLinq();
                    winPai.bResult.Content = "Recebível removido com sucesso";
                }
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// Single-row guard used by callEdit and biOrigem: bridge-mode blocking is checked first,
        /// then zero or several selected rows throw. The status area is cleared only when the
        /// selection is valid.
        /// </summary>
        void validSelectedRow()
        {
            CommonBLL.verifBlockedByModoBridge();

            if (tableView1.Grid.GetSelectedRowHandles().Length.isZero())
                throw new ExceptionFP("Selecione um registro.");

            if (tableView1.Grid.GetSelectedRowHandles().Length > 1)
                throw new ExceptionFP("Selecione apenas um registro.");

            winPai.setResult(string.Empty);
        }

        /// <summary>
        /// Multi-row guard used by callDelete: accepts any selection of one or more rows.
        /// </summary>
        void validSelectedRowExclusao()
        {
            CommonBLL.verifBlockedByModoBridge();

            if (tableView1.Grid.GetSelectedRowHandles().Length.isZero())
                throw new ExceptionFP("Selecione ao menos um registro.");

            winPai.setResult(string.Empty);
        }

        /// <summary>
        /// Running totals for the custom summary. They are fields so the ForEach lambdas in
        /// GridControl_CustomSummary can add to them, and they are zeroed at each summary Start.
        /// </summary>
        decimal sum = 0;
        decimal sumLiquido = 0;
        /// <summary>
        /// Forces the footer totals to be recalculated whenever the selection changes, since
        /// GridControl_CustomSummary counts and sums selected rows only.
        /// </summary>
        private void TableView1_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            gridControl.UpdateTotalSummary();
        }
        /// <summary>
        /// Custom total summary: nothing is added per row. At Finalize the Vencimento summary shows
        /// the number of selected rows, and Valor and ValorLiquido show the sum of those cells over
        /// the selected rows. For example, selecting two rows with Valor 100 and 50 shows 150,
        /// whatever the unselected rows hold.
        /// </summary>
        private void GridControl_CustomSummary(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            if (e.IsTotalSummary)
            {
                if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Start)
                {
                    // Resetting here keeps repeated recalculations, one per selection change, from
                    // piling up onto earlier totals.
                    sum = sumLiquido = 0;
                }
                else
                    if (e.SummaryProcess == DevExpress.Data.CustomSummaryProcess.Finalize)
                {
                    if (((GridSummaryItem)e.Item).FieldName.Equals("Vencimento"))
                    {
                        e.TotalValue = tableView1.Grid.GetSelectedRowHandles().Length;
                    }
                    else
                        if (((GridSummaryItem)e.Item).FieldName.Equals("Valor"))
                    {
                        // Each selected row handle's cell is read and cast to decimal, then added
                        // into sum, which becomes the footer value.
                        tableView1.Grid.GetSelectedRowHandles().ToList().ForEach(x => sum += (decimal)tableView1.Grid.GetCellValue(x, ((GridSummaryItem)e.Item).FieldName));
                        e.TotalValue = sum;
                    }
                    else
                        if (((GridSummaryItem)e.Item).FieldName.Equals("ValorLiquido"))
                    {
                        tableView1.Grid.GetSelectedRowHandles().ToList().ForEach(x => sumLiquido += (decimal)tableView1.Grid.GetCellValue(x, ((GridSummaryItem)e.Item).FieldName));
                        e.TotalValue = sumLiquido;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the query and replaces the grid's ItemsSource. Most filters come from
        /// recebiveisSuperBuscaParameter, but date type and account types are read live from
        /// cbTipoData and cbTipoConta, and codigoBanco is fixed at 0. Errors go to the status area
        /// and leave the old ItemsSource bound.
        /// </summary>
        public void updateLinq()
        {
            try
            {

                // Busca + recente no banco de dados
                gridControl.ItemsSource =
                Financeiro_ContaBLL.listRecebiveisByTipo(
                    tipoData: cbTipoData.getIntValue(false),
                    dataRange: new Util.Collections.DateRangeVr(this.recebiveisSuperBuscaParameter.DataVencimento.StartDate, this.recebiveisSuperBuscaParameter.DataVencimento.EndDate),
                    tipo: recebiveisSuperBuscaParameter.ListTipo,
                    cliente: recebiveisSuperBuscaParameter.Cliente.Ide,
                    filial: recebiveisSuperBuscaParameter.Filial.Codigo,
                    situacao: recebiveisSuperBuscaParameter.ListSituacao,
                    plano: recebiveisSuperBuscaParameter.PlanoConta.Codigo,
                    numBoleto: recebiveisSuperBuscaParameter.NumeroBoleto.ToString(),
                    admCartao: recebiveisSuperBuscaParameter.Administradora.Ide,
                    caixa: recebiveisSuperBuscaParameter.Caixa.Codigo,
                    sequencia: recebiveisSuperBuscaParameter.Sequencia,
                    codigoBanco: 0,
                    listIntSituacaoSpc: recebiveisSuperBuscaParameter.listIntSitucaoSpc,
                    descricaoConta: recebiveisSuperBuscaParameter.Descricao,
                    tipoConta: cbTipoConta.getStringValues(),
                    funcionarioIde: recebiveisSuperBuscaParameter.VendedorIde
                );
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }


        private void btnBuscar_Click(object sender, RoutedEventArgs e) => callBuscar();

        private void biLancamento_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callLancamento();

        private void biManutenção_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callManutencao();

        private void biEditar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callEdit();

        /// <summary>
        /// The dialog edits the shared parameter object, and the search runs only when ShowDialog
        /// returns true. The using block disposes the dialog afterwards.
        /// </summary>
        private void biBuscaAvancada_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                using (Recebiveis_SuperBuscaUI recebiveis_SuperBuscaUI = new Recebiveis_SuperBuscaUI(recebiveisSuperBuscaParameter))
                    if ((bool)recebiveis_SuperBuscaUI.ShowDialog())
                        callBuscar();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// Needs the Acessar permission for the current user. In bridge mode the window opens
        /// modally with the host as owner, otherwise it is modeless.
        /// </summary>
        private void biManutencaoRapido_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Carne_Rapido, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Login.get.User);

                Recebiveis_CarneRapidoUI recebiveis_CarneRapidoUI = new Recebiveis_CarneRapidoUI(TIPO.Recebimento);

                if (Login.get.ModoBridge)
                {
                    recebiveis_CarneRapidoUI.Owner = this.winPai;
                    recebiveis_CarneRapidoUI.ShowDialog();
                }
                else
                    recebiveis_CarneRapidoUI.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same single-row rule as editing. The account is reloaded by Ide and its linked-records
        /// dialog is shown modally, then disposed.
        /// </summary>
        private void biOrigem_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                validSelectedRow();
                using (Financeiro_ContaUI_Link financeiro_ContaUI_Link = new Financeiro_ContaUI_Link(Financeiro_ContaBLL.get(gridControl.getValueFromRow<Guid>(tableView1, "Ide")), TIPO.Recebimento))
                {
                    var result = financeiro_ContaUI_Link.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                winPai.setResult(exception.getExceptionMessage());
            }
        }

        /// <summary>
        /// Navigation items like this one replace the host frame's content with another view. This
        /// one has no try/catch, unlike most other items.
        /// </summary>
        private void biAdminCartao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new AdministradoraCartaoUIs.AdministradoraCartao_View(winPai));
        }

        private void biBancos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new BancoUIs.Banco_View(winPai, true));
        }

        private void biRelatoriosPago_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                Relatorios.RecebiveisPagosUIs.RecebivelPagoRelatorioUI recebivelPagoRelatorioUI = new Relatorios.RecebiveisPagosUIs.RecebivelPagoRelatorioUI();
                recebivelPagoRelatorioUI.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callDelete();

        private void biPlanoContas1_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // The origin argument tells the chart-of-accounts view it was opened from the
                // receivables screen; the level-2 and level-3 items below pass the same value.
                winPai.documentFrame.Navigate(new PlanoConta1View(winPai, Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators.PlanoContaTelaOrigem.Recebiveis));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biMoeda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new MoedaView(winPai, true));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biConfigurar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => callOpenConfiguracao();

        /// <summary>
        /// Opens the search/grid configuration dialog modally, owned by the host. configFields and
        /// configureGrid run only in initializeWindow, so this method does not reapply them after
        /// the dialog closes.
        /// </summary>
        public void callOpenConfiguracao()
        {
            try
            {
                RecebiveisUISearchConfig movimentoUISearchConfig = new RecebiveisUISearchConfig();
                movimentoUISearchConfig.Owner = winPai;
                movimentoUISearchConfig.ShowDialog();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }        

        private void biMoedaCotacao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Opens the currency quotation view with the receivable origin.
                winPai.documentFrame.Navigate(new MoedaCotacaoView(winPai, MoedaCotacao.ORIGEM.Recebivel));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biPlanoContas2_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new PlanoConta2View(winPai, Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators.PlanoContaTelaOrigem.Recebiveis));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biBandeiraCartao_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new BandeiraCartaoUIs.BandeiraCartaoView(winPai));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biPlanoContas3_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new PlanoConta3View(winPai, Entity.Enumerators.ConfiguracaoEnumerators.PlanoContaEnumerators.PlanoContaTelaOrigem.Recebiveis));
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void bbiAnalFinanc_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                Relatorios.AnaliseFinanceiraUIs.RelAnaliseFinanceiraUI relatorioAnaliseFinanceiraUI = new Relatorios.AnaliseFinanceiraUIs.RelAnaliseFinanceiraUI();
                relatorioAnaliseFinanceiraUI.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biRelatorios_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                RecebivelAbertoRelatorioUI recebiveisRelatorioUI = new RecebivelAbertoRelatorioUI();
                recebiveisRelatorioUI.Show();
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        private void biFormaPgto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            winPai.documentFrame.Navigate(new FomaPagamentoUIs.FormaPagamentoView(winPai));
        }

        /// <summary>
        /// The account-type combo is collapsed unless Pagamento is among the selected types. For
        /// example, selecting Recebimento only hides it, and adding Pagamento shows it again.
        /// </summary>
        void fillTipo()
        {
            cbTipoConta.Visibility = Visibility.Collapsed;
            List<string> strTipo = cbTipo.getStringValues();

            if (strTipo.Contains(Financeiro_Conta.TIPO.Pagamento.toStringDescription()))
                cbTipoConta.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Re-evaluates cbTipoConta visibility every time the type selection changes.
        /// </summary>
        private void cbTipo_EditValueChanged(object sender, EditValueChangedEventArgs e) => fillTipo();

        /// <summary>
        /// Link Gráfico financeiro, visão geral de
        /// entradas e saídas de registros financeiros
        /// </summary>
        private void biGraficosFinanceiro_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                GraficoFinanceiroUI graficoFinanceiroUI = new GraficoFinanceiroUI();
                graficoFinanceiroUI.Show();

            }
            catch (Exception exception)
            {
                // Reports the error through setExceptionMessage on the status control rather than
                // by assigning getExceptionMessage to Content as the other handlers do.
                winPai.bResult.setExceptionMessage(exception);
            }
        }

        #region Métodos de grid

        // Método que faz a configuração da grid de acordo com as configurações do usuário
        private void configureGrid()
        {
            try
            {
                // Applies the loaded configFields to gridControl. A failure only writes a message,
                // and the grid keeps its XAML-defined columns.
                BLL.GridConfig.GridRecebiveisConfigBLL.configureGrid(configFields, gridControl);
            }
            catch (Exception exception)
            {
                winPai.bResult.Content = exception.getExceptionMessage();
            }
        }

        #endregion
    }
}

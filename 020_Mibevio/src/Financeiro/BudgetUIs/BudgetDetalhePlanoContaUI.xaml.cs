/*
 * Shows, in a lazily loaded grid, the accounts behind one first-level account plan for one month
 * and branch. The constructor stores plan, month and branch in fields, sets the title, and hands
 * the grid an InfiniteSource whose FetchRows handler asks BudgetBLL for one page at a time using
 * those fields. Double-clicking a row opens the payable-entry window for that account as a modal
 * child.
 */
#region using

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;
using Entity;
using Entity.Enumerators;
using Util.Extensions;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Financeiro.BudgetUIs;

#endregion

namespace MibeVio.Financeiro.BudgetUIs {
    public partial class BudgetDetalhePlanoContaUI : ThemedWindow {
        /// <summary>
        /// Per window, so a second window opened later doesn't change what the first one fetches.
        /// </summary>
        PlanoConta1 planoConta = new PlanoConta1();
        DateTime mesBase = Util.Tool.getDefaultDateTime();
        int filialCodigo = 0;

        public BudgetDetalhePlanoContaUI(PlanoConta1 planoconta, DateTime mesbase, int codigo) {
            InitializeComponent();
            planoConta = planoconta;
            mesBase = mesbase;
            filialCodigo = codigo;
            lblTitle.Text = "Detalhes: " + planoConta.Nome + " - " + mesbase.ToString("MM/yyyy");
            fillGrid();
            // Selects the first grid row through the dispatcher at Send priority, the highest,
            // while the window is still being built.
            Dispatcher.Invoke(() => { gridContas.selectFirstItem(); }, System.Windows.Threading.DispatcherPriority.Send);
        }

        void fillGrid() {
            try {
                InfiniteSource source = new InfiniteSource { ElementType = typeof(Financeiro_Conta) };
                // Releases the source when the window unloads.
                this.Unloaded += (o, e) => source.Dispose();
                source.FetchRows += (o, e) => {
                    FetchRowsResult result = FetchRows(e);
                    e.Result = result.Rows;
                    e.HasMoreRows = result.HasMoreRows;
                };
                gridContas.ItemsSource = source;
            }
            catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Reads the fields set in the constructor.
        /// </summary>
        FetchRowsResult FetchRows(FetchRowsEventArgs e) {
            //Monta listagem
            List<Financeiro_Conta> list = BLL.BudgetBLL.listContaByPlanoAndMes(planoConta, mesBase, e.getOrderBy(""), e.Skip, Login.get.User.Linhas, filialCodigo);
            //preenche objeto de retorno
            object[] objects = list.ToArray();
            // The page size comes from the user's Linhas setting, and a full page means more may
            // follow: with 50, a 50-row page asks for another fetch while 30 rows ends it.
            return new FetchRowsResult(objects, list.Count.Equals(Login.get.User.Linhas), null);
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) { Close(); }
        void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
            if(e.Key.Equals(Key.Escape)) Close();
        }

        void gridContas_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            try {
                // The row's Ide is read and validated, the account is reloaded through BLL, and
                // the entry window opens owned by this one.
                Financeiro.ContaPagarUIs.ContaPagar_LancUI win = new Financeiro.ContaPagarUIs.ContaPagar_LancUI(BLL.Financeiro_ContaBLL.get(gridContas.getIdeFromSelectedItemAndValidateRow("Ide"), true), false) { Owner = this };
                win.ShowDialog();
            }
            catch(Exception ex) {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

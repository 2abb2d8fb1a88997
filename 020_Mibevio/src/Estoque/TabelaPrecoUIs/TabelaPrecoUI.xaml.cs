/*
 * Edits one price table in a window. On open it runs the current-user and bridge-mode checks, the
 * screen-permission check and the access log, then fills the option combos and the list of sale
 * tables offered as a base, and clears the form. Opening with an existing table copies its fields
 * into the controls and locks the mode. Saving copies the controls back into the shared
 * tabelaPreco field, and which fields it sets depends on whether the mode is sale or calculated.
 * Changing a stored calculated table, or using the recalculation button, asks for confirmation
 * before re-running price calculation under a splash screen.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static BLL.PermissionValidatorBLL;
using static Entity.CommonVr;
using Util.Extensions;

namespace MibeVio.Estoque.TabelaPrecoUIs
{
    /// <summary>
    /// Interaction logic for TabelaPrecoUI.xaml
    /// </summary>
    public partial class TabelaPrecoUI : ThemedWindow, IDisposable
    {
        public void Dispose()
        {
        }
        /// <summary>
        /// The record being edited, shared by every method: clearForm replaces it with a new
        /// instance, the second constructor sets it, and saveForm writes the controls into it
        /// before storing it.
        /// </summary>
        public TabelaPreco tabelaPreco = new TabelaPreco();

        /// <summary>
        /// Source for the base-table combo: the sale-mode tables plus an empty TabelaPreco inserted
        /// at index 0, so clearForm's index 0 selects that empty entry rather than a real table.
        /// </summary>
        public List<TabelaPreco> tabelasPrecoVenda = new List<TabelaPreco>();
        public TabelaPrecoUI()
        {
            initializeWindow();
        }

        public TabelaPrecoUI(TabelaPreco o)
        {
            // The record must be assigned after initializeWindow, because its clearForm call
            // replaces tabelaPreco with a new instance; fillForm then reads the assigned record.
            initializeWindow();
            tabelaPreco = o;
            fillForm();
        }

        #region DECLARACAO DE METODOS E FUNÇÔES
        private void initializeWindow()
        {
            // The user and bridge-mode checks run before the XAML controls are built; the
            // permission check and access log follow, and only then are the combos filled.
            App.valCurrentUserActive(Entity.Login.get.TipoSerial);
            BLL.CommonBLL.verifBlockedByModoBridge();

            InitializeComponent();
            valPermissao(Tela.Tabela_Preco, TipoPermissionEnumerator.Acessar);
            BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Tabela_Preco.logAcessou(), Tela.Tabela_Preco, false);

            cbeModoTabela.fillByEnum<ModoTabelaPrecoEnumerator>(true);
            cbeArredondar.fillByEnum<ValorArredondamentoEnumerator>();
            cbeTipoCalculoTabela.fillByEnum<TipoVariacaoPrecoEnumerator>(true);

            liTipoCalculo.Visibility = cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Calculada.toInt()).ToVisibility();
            tabelasPrecoVenda = BLL.TabelaPrecoBLL.listByModoTabela(ModoTabelaPrecoEnumerator.Venda, true, false);
            tabelasPrecoVenda.Insert(0, new TabelaPreco());

            cbeTabelaBase.ItemsSource = tabelasPrecoVenda;
            cbeTabelaBase.RefreshData();

            clearForm();

            // RegisterClassHandler applies to every TextEdit in the process and adds another
            // handler on each call, so the static flag stops a second window from adding a
            // duplicate. SelectAll is queued with BeginInvoke so it runs after the focus event has
            // been handled.
            if (!selectAllRegistrado)
            {
                selectAllRegistrado = true;
                EventManager.RegisterClassHandler(typeof(TextEdit),
                    UIElement.GotFocusEvent,
                    new RoutedEventHandler((s, e) =>
                        ((TextEdit)s).Dispatcher.BeginInvoke(
                          new SimpleDelegate(((TextEdit)s).SelectAll))));
            }
        }

        private void clearForm()
        {
            txtNome.EditValue = string.Empty;
            chkCusto.IsChecked = chkCustoMedio.IsChecked = false;
            txtMargem.EditValue = 0.0m;
            tabelaPreco = new TabelaPreco();

            cbeModoTabela.SelectedIndex = cbeTipoCalculoTabela.SelectedIndex = cbeTabelaBase.SelectedIndex = cbeArredondar.SelectedIndex = 0;
            cbeModoTabela.IsEnabled = true;
            // The base-table and rounding rows show only when the first mode entry is Calculada;
            // biRecalcularPrecos stays hidden until a stored calculated table is loaded.
            liTabelaBase.Visibility = liArredondar.Visibility = cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Calculada.toInt()).ToVisibility();
            biRecalcularPrecos.IsVisible = false;
            bStatus.resetContent();

            cbeModoTabela.Focus();
        }

        private void saveForm(bool close)
        {
            try
            {
                // This starts blank and is loaded from storage (by Ide once stored, else by name)
                // only for calculated tables, so the change check at the save step has the stored
                // definition to compare against.
                var tabelaOriginal = new TabelaPreco();
                if (cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Calculada.toInt()))
                    tabelaOriginal = tabelaPreco.Ide.isNotEmpty() ? BLL.TabelaPrecoBLL.get(tabelaPreco.Ide) : BLL.TabelaPrecoBLL.get(txtNome.getStringValue());
                tabelaPreco.Nome = txtNome.getStringValue();
                tabelaPreco.Inativo = chkInativo.IsChecked.Value;
                tabelaPreco.MargemPadrao = txtMargem.getDecimalValue();
                tabelaPreco.ModoTabela = cbeModoTabela.getIntValue();

                // Sale tables keep the cost flags, get no base table and always use Margem;
                // calculated tables drop both cost flags and take the base, type and rounding from
                // the combos.
                if (cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Venda.toInt()))
                {
                    tabelaPreco.Custo = chkCusto.IsChecked.Value;
                    tabelaPreco.CustoMedio = chkCustoMedio.IsChecked.Value;
                    tabelaPreco.TabelaBase__Ide = Guid.Empty;
                    tabelaPreco.TipoCalculo = TipoVariacaoPrecoEnumerator.Margem.toInt();
                }
                else if (cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Calculada.toInt()))
                {
                    tabelaPreco.Custo = tabelaPreco.CustoMedio = false;
                    tabelaPreco.TabelaBase__Ide = cbeTabelaBase.toObj<TabelaPreco>().Ide;
                    tabelaPreco.TipoCalculo = cbeTipoCalculoTabela.getIntValue();
                    tabelaPreco.Arredondamento = cbeArredondar.getIntValue();
                }

                // The costly recalculation is offered only for calculated tables whose definition
                // differs from tabelaOriginal. Answering No returns before anything is stored, so
                // the form stays as edited.
                if (tabelaPreco.isTabelaCalculada() && tabelaPreco.verifyTabelaCalculadaAlterada(tabelaOriginal))
                {
                    if (MessageBox.Show("Identificamos alterações na tabela calculada isso precisará de rodar uma Remarcação total nos itens\nDependendo do tamanho do banco pode ser demorado e travar as estações\nTem certeza que deseja prosseguir com a alteração?", "Confirmar execução", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                    {
                        BLL.TabelaPrecoBLL.saveTransaction(tabelaPreco);
                        // Runs only if saveTransaction returned without throwing; an exception
                        // skips it and goes to the catch, which shows the error in the status bar.
                        calculatePrecosTabelaCalcualda();
                    }
                    else
                        return;
                }
                else
                    BLL.TabelaPrecoBLL.saveTransaction(tabelaPreco);

                // After a successful save the mode can no longer change, matching the lock
                // fillForm puts on loaded records.
                cbeModoTabela.IsEnabled = false;
                bStatus.Content = "Gravado com sucesso!";
                if (close)
                    this.Close();
            }
            catch (Exception ex)
            {
                hideSplashScreen();
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                // The splash screen is opened only by calculatePrecosTabelaCalcualda, which leaves
                // it open; hiding it here covers every exit, including the early return.
                hideSplashScreen();
            }
        }

        private void fillForm()
        {
            // A record without an Ide leaves the cleared form unchanged.
            if (tabelaPreco.Ide.isNotEmpty())
            {
                txtNome.EditValue = tabelaPreco.Nome;
                chkCusto.IsChecked = tabelaPreco.Custo;
                chkCustoMedio.IsChecked = tabelaPreco.CustoMedio;
                chkInativo.IsChecked = tabelaPreco.Inativo;
                txtMargem.EditValue = tabelaPreco.MargemPadrao;
                cbeTipoCalculoTabela.selectIndexFromIntValue(tabelaPreco.TipoCalculo);
                cbeModoTabela.selectIndexFromIntValue(tabelaPreco.ModoTabela);
                cbeModoTabela.IsEnabled = false;
                cbeArredondar.selectIndexFromIntValue(tabelaPreco.Arredondamento);
                // Find returns null when the stored base is not among the sale tables, which
                // leaves nothing selected.
                cbeTabelaBase.SelectedItem = tabelasPrecoVenda.Find(i => i.Ide.Equals(tabelaPreco.TabelaBase__Ide));
                // Removes the edited table from the base list after the selection is made, so it
                // cannot be chosen as its own base.
                tabelasPrecoVenda.RemoveAll(i => i.Ide.Equals(tabelaPreco.Ide));
                biRecalcularPrecos.IsVisible = tabelaPreco.isTabelaCalculada();

                // The visibility and enable rules run last, so they read the values just loaded.
                fillMargemFieldByCusto();
                fillModoTabela();
            }
        }

        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, F3 saves and keeps the window open, and F5 clears, matching the
            // bar buttons.
            if (e.Key == Key.F2)
                saveForm(true);
            else if (e.Key == Key.F3)
                saveForm(false);
            else if (e.Key == Key.F5)
                clearForm();
        }

        private void fillMargemFieldByCusto()
        {
            // A table priced at cost has no margin, so checking Custo sets the margin to zero and
            // locks the field; unchecking only unlocks it and keeps the zero.
            if (chkCusto.IsChecked.Value)
                txtMargem.EditValue = 0;

            txtMargem.IsEnabled = !chkCusto.IsChecked.Value;
        }

        private void chkCustoMedio_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Together with chkCusto_EditValueChanged this keeps the flags consistent: Custo Médio
            // is never left on while Custo is off.
            if (chkCustoMedio.IsChecked.Value)
                chkCusto.IsChecked = true;
        }

        private void chkCusto_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            fillMargemFieldByCusto();
            if (!chkCusto.IsChecked.Value)
                chkCustoMedio.IsChecked = false;
        }

        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => clearForm();

        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(false);

        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => saveForm(true);

        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/cadastro-de-tabela-de-precos/91b508d4-1a43-4e99-8861-4cef6c46ed84");

        private void fillModoTabela()
        {
            // Hidden keeps the base-table row's space in the layout, while Collapsed removes the
            // other rows; any mode other than Venda or Calculada leaves visibility as it was.
            if (cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Venda.toInt()))
            {
                chkCusto.Visibility = chkCustoMedio.Visibility = Visibility.Visible;
                liTabelaBase.Visibility = Visibility.Hidden;
                liTipoCalculo.Visibility = liArredondar.Visibility = Visibility.Collapsed;
            }
            else if (cbeModoTabela.getIntValue().Equals(ModoTabelaPrecoEnumerator.Calculada.toInt()))
            {
                chkCusto.Visibility = chkCustoMedio.Visibility = Visibility.Collapsed;
                liTabelaBase.Visibility = liArredondar.Visibility = liTipoCalculo.Visibility = Visibility.Visible;
            }
        }

        private void cbeModoTabela_EditValueChanged(object sender, EditValueChangedEventArgs e) => fillModoTabela();

        private void cbeTipoCalculoTabela_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // Visibility is reset first so that switching away from ValorFixo brings the margin
            // back; only ValorFixo hides it.
            liMargem.Visibility = Visibility.Visible;
            if (cbeTipoCalculoTabela.getIntValue().Equals(TipoVariacaoPrecoEnumerator.ValorFixo.toInt()))
                liMargem.Visibility = Visibility.Collapsed;
        }

        private void calculatePrecosTabelaCalcualda()
        {
            // The splash is left open here, and each caller hides it in its finally block. The
            // status text is set only if the recalculation returns without throwing.
            DXSplashScreen.Show<SplashScreen_View>();
            BLL.TabelaPrecoBLL.recalculeTabelasCalculadas(tabelaPreco);
            bStatus.Content = "Operação finalizada com sucesso!";
        }

        private void biRecalcularPrecos_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                // Manual recalculation of the loaded table, whose button fillForm shows only for
                // calculated tables. Answering No does nothing, and the finally block still hides
                // the splash.
                if (MessageBox.Show("Tem certeza que deseja rodar a remarcação?\nDependendo do tamanho do banco pode ser demorado e travar as estações.", "Confirmar execução", MessageBoxButton.YesNo).Equals(MessageBoxResult.Yes))
                {
                    calculatePrecosTabelaCalcualda();
                }
            }
            catch (Exception ex)
            {
                hideSplashScreen();
                bStatus.setExceptionMessage(ex);
            }
            finally
            {
                hideSplashScreen();
            }
        }

        private delegate void SimpleDelegate();
        /// <summary>
        /// Static, so the TextEdit class handler is registered once for the whole process rather
        /// than once per window.
        /// </summary>
        private static bool selectAllRegistrado;

        #endregion DECLARACAO DE METODOS E FUNÇÔES
    }
}

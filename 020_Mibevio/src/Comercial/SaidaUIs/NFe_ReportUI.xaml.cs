/*
 * A filter window for a family of issued-note reports: it gathers branch, date range, movement
 * type, model, status, date type, ordering and receipt types, then opens a result window for the
 * chosen report. Construction runs initializeWindow, which checks and logs access, loads the
 * report list into cbVisualizacao, sets defaults and adopts the logged-in user's branch. Whenever
 * the report or model changes, fillRel locks, unlocks or hides controls for that report and shows
 * either the add-favorite or the remove-favorite button. On print, btnImprimir_Click validates the
 * form, then dispatches on the report code to a builder that copies the controls into a
 * report-specific parameter object. selFilial is the shared branch state: the text box, the search
 * dialog and the login default all write it, and validation and the builders read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;

using Entity;
using Entity.Enumerators;
using Util;
using Util.Extensions;
using Util.Collections;
using Util.Exceptions;
using Util.CustomClasses;

using BLL;

using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Reports;
using Entity.Parameters.Reports.Comercial;
using Entity.Parameter.RelatorioParameter.ComercialParameter.DfeParameter;
using Entity.Parameter.RelatorioParameter.ComercialParameter;

namespace MibeVio.Comercial.SaidaUIs
{
    /// <summary>
    /// Interaction logic for NFe_ReportUI.xaml
    /// </summary>
    public partial class NFe_ReportUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Current branch; a Codigo of zero means no branch is chosen, which validForm rejects
        /// before any report is built.
        /// </summary>
        Filial selFilial;

        /// <summary>
        /// Written by removeFavorito with the favorite it looks up; salvaFavorito declares its own
        /// local of the same name, so saving does not update this field.
        /// </summary>
        FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();

        List<ItemCombobox> comboBoxModeloNotasEmitidas = new List<ItemCombobox>() {
            new ItemCombobox() { Text = "NF-e", Value = "55" },
            new ItemCombobox() { Text = "NFC-e", Value = "65" },
            new ItemCombobox() { Text = "CF-e", Value = "59" },
        };
        List<ItemCombobox> comboBoxModelo = new List<ItemCombobox>() {
            new ItemCombobox() { Text = "NF-e", Value = "55" },
            new ItemCombobox() { Text = "NFC-e", Value = "65" },
            new ItemCombobox() { Text = "CF-e", Value = "59" },
        };
        /// <summary>
        /// Starts empty and is replaced in initializeWindow by the report items of the NF_Emitida
        /// menu; the int constructor searches it by its string Value.
        /// </summary>
        List<ItemCombobox> loTipo = new List<ItemCombobox> { };

        public NFe_ReportUI()
        {
            this.initializeWindow();
        }

        /// <summary>
        /// initializeWindow must run first because it fills loTipo; the code is matched as text,
        /// e.g. 12 matches Value "12", and with no match the selection becomes null. fillRel then
        /// runs again so the controls suit the preselected report.
        /// </summary>
        public NFe_ReportUI(int selectedTipoRelatorio)
        {
            this.initializeWindow();

            ((LookUpEditBase)cbVisualizacao).SelectedItem = loTipo.FirstOrDefault(i => i.Value.Equals(selectedTipoRelatorio.ToString()));

            this.fillRel();
        }

        public void initializeWindow()
        {
            // Builds the XAML controls; every control access below depends on this running first.
            InitializeComponent();

            // The permission check comes before the access log entry, so access is logged only
            // after the check returns.
            PermissionValidatorBLL.valPermissao(Tela.Relatorio_NFe, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Relatorio_NFe.logAcessou(), Tela.Relatorio_NFe);

            // Gives selFilial a non-null value until the login's branch copy replaces it further
            // down.
            this.selFilial = new Filial();

            // Status defaults to the second entry (index 1).
            cbStatus.SelectedIndex = 1;
            // loTipo must be the ItemsSource before fillRel reads the selected report; with
            // nothing selected yet, no branch in fillRel matches and only its layout reset
            // applies.
            this.loTipo = CommonBLL.convertMenuReportItensToItemCombobox(Entity.Reports.Enums.MenuModuloSub.NF_Emitida);
            cbVisualizacao.ItemsSource = this.loTipo;

            this.fillRel();

            cbShortcutData.fillShortcutData();
            cbTipo_Data.fillFrom_TIPO_DATA_RELATORIO();
            // Date type defaults to the registration-in-system date.
            cbTipo_Data.selectIndexFromIntValue(Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema.toInt());

            // Uses a copy of the logged-in branch; fillFilial then shows its code and name.
            this.selFilial = Login.get.copyFilial;
            fillFilial();

            cbTipo.Focus();
        }

        private void CbShortcutData_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // Writes the shortcut's period into both the start and end date editors.
            cbShortcutData.setDataEdits(txtDataIN, txtDataFN);
        }

        /// <summary>
        /// Each failed check throws ExceptionFP with a message that btnImprimir_Click shows in the
        /// status bar. The checks run in order: branch, start date, end date, and finally whether
        /// the user may access the branch.
        /// </summary>
        void validForm()
        {
            if (selFilial.Codigo.isZero())
                throw new ExceptionFP("Filial é obrigatório.");

            if (txtDataIN.getDateTimeValue().isDefaultDate())
                throw new ExceptionFP("Data inicial é obrigatória.");

            if (txtDataFN.getDateTimeValue().isDefaultDate())
                throw new ExceptionFP("Data final é obrigatória.");

            Login.get.User.checkFilial(PermissaoAcessoFilial.Acessa, selFilial);
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // DoEvents lets the waiting text paint before validation and report building block
                // the UI thread.
                bStatus.Content = "Aguarde, gerando relatório...";
                App.DoEvents();

                validForm();

                // Compares the selected report code with each known report's Codigo. A code
                // matching none of them opens no window.
                if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidasPorCfop.Codigo))
                    this.callImprimirPorCfop();
                else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidas.Codigo))
                    this.callImprimirDiscriminado();
                else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalVendasPorTipoRecebimento.Codigo))
                    this.callImprimirPorTipoRecebimento();
                else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalProdutoDiario.Codigo))
                    this.callImprimirProdutoDiario();
                else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidasPorCst.Codigo))
                    this.callImprimirAgrupadasPorCst();
                else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidaComTipoDePagamento.Codigo))
                    this.callImprimirComTipoDePagamento();
            }
            catch (Exception ex)
            {
                // Validation failures and builder errors (for example a bad cast or conversion)
                // all end here as a status-bar message.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void callImprimirComTipoDePagamento()
        {
            // Convert.ToChar needs a one-character string, so a cbTipo value like "S" becomes 'S'
            // before the enum cast; any other length throws and is reported by the caller's catch.
            NfeEmitidaComTipoDePagamentoRelatorioParameter parameter = new NfeEmitidaComTipoDePagamentoRelatorioParameter()
            {
                Filial = this.selFilial,
                SkipValidacao = false,
                DataRange = new DateRangeVr(txtDataIN.getDateTimeValue(), txtDataFN.getDateTimeValue()),
                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),
                OrderBy = cbOrdem.getStringValue(),
            };

            // Selecting every receipt type yields an empty list instead of all the values; e.g. 5
            // of 5 selected gives an empty list, while 3 of 5 gives those 3 values.
            parameter.TipoRecebimentoFiltro = cbTipoRecebimento.SelectedItems.Count.Equals(cbTipoRecebimento.Items.Count) ? new List<string>() : cbTipoRecebimento.getStringValues();

            // If the EXCLUIR description is in the filter, the DINHEIRO and VALE_COMBUSTIVEL
            // descriptions are appended, so that one choice adds three entries. An empty,
            // all-selected list never reaches this branch.
            if (parameter.TipoRecebimentoFiltro.Contains(Entity.Movimento_Financeiro.TIPO.EXCLUIR.toStringDescription()))
            {
                parameter.TipoRecebimentoFiltro.Add(Entity.Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription());
                parameter.TipoRecebimentoFiltro.Add(Entity.Movimento_Financeiro.TIPO.VALE_COMBUSTIVEL.toStringDescription());
            }

            // Show is non-modal, so this filter window stays open for further runs.
            var form = new NFe_ReportUI_Result(parameter);
            form.Show();

            // Clears the waiting message set in btnImprimir_Click.
            this.bStatus.resetContent();
        }

        private void callImprimirAgrupadasPorCst()
        {
            // Unlike the other builders, sets no OrderBy, matching fillRel hiding the ordering row
            // for this report.
            NfePorCstRelatorioParameter relatorioParameter = new NfePorCstRelatorioParameter()
            {
                Filial = this.selFilial,

                DataRange = new DateRangeVr
                {
                    Inicio = txtDataIN.getDateTimeValue(),
                    Final = txtDataFN.getDateTimeValue(),
                },

                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),
            };

            var form = new NFe_ReportUI_Result(relatorioParameter);
            form.Show();

            this.bStatus.Content = string.Empty;
        }

        private void callImprimirProdutoDiario()
        {
            // TipoMovimento and TipoData come from combos that fillRel has locked to "S" and the
            // registration date for this report.
            RelNfeProdutoDiarioParameter relatorioParameter = new RelNfeProdutoDiarioParameter()
            {
                Filial = this.selFilial,

                DataRange = new DateRangeVr
                {
                    Inicio = txtDataIN.getDateTimeValue(),
                    Final = txtDataFN.getDateTimeValue(),
                },

                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),
            };

            var form = new NFe_ReportUI_Result(relatorioParameter);
            form.Show();

            this.bStatus.Content = string.Empty;
        }

        private void callImprimirPorTipoRecebimento()
        {
            // cbTipo is locked to "S" by fillRel for this report, so TipoMovimento is fixed, while
            // TipoData follows the user's choice.
            RelNfePorTipoRecebimentoParameter relatorioParameter = new RelNfePorTipoRecebimentoParameter()
            {
                Filial = this.selFilial,

                DataRange = new DateRangeVr
                {
                    Inicio = txtDataIN.getDateTimeValue(),
                    Final = txtDataFN.getDateTimeValue(),
                },

                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),
            };

            var form = new NFe_ReportUI_Result(relatorioParameter);
            form.Show();

            this.bStatus.Content = string.Empty;
        }

        private void callImprimirDiscriminado()
        {
            // Passes the selected ordering value through OrderBy; the CFOP, CST, daily-product and
            // receipt-type builders do not.
            RelNfeEmitidaParameter relatorioParameter = new RelNfeEmitidaParameter()
            {
                Filial = this.selFilial,

                DataRange = new DateRangeVr
                {
                    Inicio = txtDataIN.getDateTimeValue(),
                    Final = txtDataFN.getDateTimeValue(),
                },

                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),
                OrderBy = cbOrdem.getStringValue(),
            };

            var form = new NFe_ReportUI_Result(relatorioParameter);
            form.Show();

            this.bStatus.resetContent();
        }

        private void callImprimirPorCfop()
        {
            // Here the status is cleared before the parameter is built, not after the window is
            // shown.
            this.bStatus.Content = string.Empty;

            RelNfePorCfopParameter relatorioParameter = new RelNfePorCfopParameter()
            {
                Filial = this.selFilial,

                DataRange = new DateRangeVr
                {
                    Inicio = txtDataIN.getDateTimeValue(),
                    Final = txtDataFN.getDateTimeValue(),
                },

                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),
            };

            var form = new NFe_ReportUI_Result(relatorioParameter);
            form.Show();
        }

        private void callImprimirNfse()
        {
            // OrderBy takes cbOrdem's displayed text, whereas callImprimirDiscriminado and
            // callImprimirComTipoDePagamento use getStringValue.
            RelNfseParameter relatorioParameter = new RelNfseParameter()
            {
                Filial = this.selFilial,

                DataRange = new DateRangeVr
                {
                    Inicio = txtDataIN.getDateTimeValue(),
                    Final = txtDataFN.getDateTimeValue(),
                },

                TipoMovimento = (Movimento.TIPO_MOVIMENTO)Convert.ToChar(cbTipo.getStringValue()),
                Modelo = cbModelo.getIntValue(),
                Status = cbStatus.getIntValue(),
                TipoData = (Movimento_NFe.TIPO_DATA_RELATORIO)cbTipo_Data.getIntValue(),

                OrderBy = cbOrdem.DisplayText,
            };

            var form = new NFe_ReportUI_Result(relatorioParameter);
            form.Show();

            this.bStatus.Content = string.Empty;
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void cbVisualizacao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.fillRel();
        }

        void fillRel()
        {
            // Resets the layout first (ordering shown, receipt types hidden) so a report's changes
            // don't carry over to the next one chosen.
            this.llyOrdem.Visibility = Visibility.Visible;
            this.llyTipoRecebimento.Visibility = Visibility.Collapsed;

            if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidasPorCfop.Codigo))
            {
                cbTipo_Data.IsEnabled = cbTipo.IsEnabled = true;

                // Each branch looks up the user's favorite for that report code so that
                // fillFavorito can pick which favorite button to show; with no match, the buttons
                // keep their previous state.
                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComercialNotaFiscalEmitidasPorCfop.Codigo));
            }
            else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidas.Codigo))
            {
                cbTipo_Data.IsEnabled = cbTipo.IsEnabled = true;

                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComercialNotaFiscalEmitidas.Codigo));
            }
            else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalVendasPorTipoRecebimento.Codigo))
            {
                // Movement type is forced to "S" and locked; the date type is reset to the
                // registration date but stays editable.
                cbTipo_Data.IsEnabled = true;
                cbTipo.IsEnabled = false;

                cbTipo.selectIndexFromStringValue("S");
                cbTipo_Data.selectIndexFromIntValue(Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema.toInt());

                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComercialNotaFiscalVendasPorTipoRecebimento.Codigo));
            }
            else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalProdutoDiario.Codigo))
            {
                // Both combos are locked after being forced to "S" and the registration date.
                cbTipo_Data.IsEnabled = cbTipo.IsEnabled = false;
                cbTipo.selectIndexFromStringValue("S");
                cbTipo_Data.selectIndexFromIntValue(Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema.toInt());

                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComercialNotaFiscalProdutoDiario.Codigo));
            }
            else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidasPorCst.Codigo))
            {
                this.llyOrdem.Visibility = Visibility.Collapsed;

                cbTipo_Data.IsEnabled = cbTipo.IsEnabled = true;

                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComercialNotaFiscalEmitidasPorCst.Codigo));
            }
            else if (cbVisualizacao.getIntValue().Equals(MenuReportItem.ComercialNotaFiscalEmitidaComTipoDePagamento.Codigo))
            {
                cbTipo_Data.IsEnabled = true;
                cbTipo.IsEnabled = false;
                // Selects by SAIDA's description rather than a literal, then reveals the
                // receipt-type filter only this report uses.
                cbTipo.selectIndexFromStringValue(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription());
                this.llyTipoRecebimento.Visibility = Visibility.Visible;

                this.fillFavorito(FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, MenuReportItem.ComercialNotaFiscalEmitidaComTipoDePagamento.Codigo));
            }
        }

        void callFilialSearch(string start_filtro)
        {
            // The using block disposes the dialog after it closes; selFilial takes whatever
            // filialSelected holds at that point.
            using (Configuracoes.FilialUI_Search filialSearch = new Configuracoes.FilialUI_Search(start_filtro))
            {
                filialSearch.ShowDialog();
                selFilial = filialSearch.filialSelected;

                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Down arrow opens the search dialog pre-filtered with the text typed so far.
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.DisplayText);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Non-empty text is read as a branch code and looked up; empty text resets to a blank
            // Filial whose zero Codigo makes validForm fail.
            if (this.txtFilial.DisplayText.isNotEmpty())
                selFilial = FilialBLL.get(txtFilial.getIntValue(), false);
            else
                selFilial = new Filial();

            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.DisplayText);
        }

        void fillFilial()
        {
            // A zero code shows an empty box rather than "0".
            this.txtFilial.EditValue = (selFilial.Codigo.isNotZero() ? selFilial.Codigo.ToString() : string.Empty);
            this.lblFilial__Nome.Label = selFilial.Nome;
        }

        void fillFavorito(FuncionarioRelatorioFavorito relatorioFavorito)
        {
            // The two buttons use opposite conditions on Ide: an empty Ide shows add, a non-empty
            // Ide shows remove.
            this.btnAdcionarFavorito.Visibility = relatorioFavorito.Ide.isEmpty().toVisibility(false);
            this.btnRemoverFavorito.Visibility = relatorioFavorito.Ide.isNotEmpty().toVisibility(false);
        }

        private void btnAdcionarFavorito_Click(object sender, RoutedEventArgs e)
        {
            this.salvaFavorito();
        }

        private void btnRemoverFavorito_Click(object sender, RoutedEventArgs e)
        {
            this.removeFavorito();
        }

        void salvaFavorito()
        {
            try
            {
                // fillFavorito reads this object's Ide after the save, so the buttons switch only
                // if the save filled in the Ide.
                FuncionarioRelatorioFavorito relFavorito = new FuncionarioRelatorioFavorito();
                relFavorito.Funcionario__Ide = Login.get.copyUser.Ide;
                relFavorito.RelatorioId = cbVisualizacao.getIntValue();

                FuncionarioRelatorioFavoritoBLL.save(relFavorito);
                this.fillFavorito(relFavorito);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

        }

        void removeFavorito()
        {
            try
            {
                // Looks up the stored favorite again for the current user and report to get its
                // Ide for deletion; the new favorite passed afterwards decides the buttons.
                relFavorito = FuncionarioRelatorioFavoritoBLL.get(Login.get.copyUser.Ide, cbVisualizacao.getIntValue());
                FuncionarioRelatorioFavoritoBLL.del(relFavorito.Ide);
                this.fillFavorito(new FuncionarioRelatorioFavorito());
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void cbModelo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // A model change also re-runs fillRel, which re-applies the locks and queries the
            // favorite again.
            this.fillRel();
        }
    }
}

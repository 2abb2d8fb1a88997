/*
 * Edits the caller's ImportTxtClasseImpostoConfig in a themed dialog. The form is loaded from the
 * config's branch (Filial), operation and selected states, and the user changes them through code
 * fields, search dialogs and state checkboxes. On confirm, the checked states are written back,
 * the config is validated and saved, and the dialog closes with a true result. configTela is the
 * shared state: handlers replace its Filial or Operacao, and the fill methods redraw the fields
 * from it, while lookup and save errors are shown in bStatus instead of propagating.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes;
using MibeVio.Configuracoes.OperacaoUIs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using static Util.Extensions.IntExtension;
using static Entity.Extensions;
using Util.Extensions;
using System.Windows.Controls;

namespace ImportarArquivoTexto.UIConfig
{
    /// <summary>
    /// Interaction logic for ImportClasseImpostoUIConfig.xaml
    /// </summary>
    public partial class ImportClasseImpostoUIConfig : ThemedWindow
    {
        /// <summary>
        /// The constructor replaces this default with the caller's config, which every handler then
        /// reads and updates.
        /// </summary>
        public ImportTxtClasseImpostoConfig configTela = new ImportTxtClasseImpostoConfig();
        /// <summary>
        /// Rebuilt from scratch by listUFs on each confirm, then handed to the config as its
        /// selected-state list.
        /// </summary>
        private List<String> ufsSelected = new List<string>();

        /// <summary>
        /// InitializeComponent has to run before fillForm, because fillForm writes into the XAML
        /// controls.
        /// </summary>
        public ImportClasseImpostoUIConfig(ImportTxtClasseImpostoConfig config)
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.configTela = config;
            fillForm();
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callOperacaoSearch();
        }

        /// <summary>
        /// cbTipo is set last from the loaded operation's Entrada_Saida. If that raises
        /// cbTipo_EditValueChanged with the same value, the handler finds no difference and keeps
        /// the operation.
        /// </summary>
        private void fillForm()
        {
            fillFilial();
            fillOperacao();
            fillUfsSelected();
            cbTipo.selectIndexFromStringValue(configTela.Operacao.Entrada_Saida);
            txtFilial.Focus();
        }

        /// <summary>
        /// The search is pre-filtered by the typed code and the current type. The operation is
        /// replaced only when the dialog returns true, but fillOperacao runs either way, so the
        /// field is reset to whatever the config holds.
        /// </summary>
        private void callOperacaoSearch()
        {
            try
            {
                using (OperacaoSearchUI opSearch = new OperacaoSearchUI(txtOperacao.getStringValue(), cbTipo.getStringValue()))
                {
                    if (opSearch.ShowDialog().Value)
                        configTela.Operacao = opSearch.selectedObject;
                }

                fillOperacao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Redraws the code field and name label from the config, so after any lookup the screen
        /// shows what will actually be saved.
        /// </summary>
        private void fillOperacao()
        {
            txtOperacao.EditValue = (configTela.Operacao__Codigo).emptyIfZero();
            lbOperacaoNome.Label = configTela.Operacao.Nome;
        }

        /// <summary>
        /// The Down arrow opens the operation search instead of moving the caret.
        /// </summary>
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callOperacaoSearch();
        }

        /// <summary>
        /// Looks the operation up by typed code and by the combo's char cast to the entry/exit
        /// enum. If the lookup throws, the assignment never happens, so the previous operation
        /// stays and only the message appears.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                configTela.Operacao = OperacaoBLL.get(txtOperacao.getIntValue(), (OperacaoTipoEntradaSaidaEnumerator)cbTipo.getCharValue(), "");
                fillOperacao();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Only ever checks boxes and never unchecks them, so states absent from the list keep
        /// their XAML default.
        /// </summary>
        private void fillUfsSelected()
        {
            foreach (var item in configTela.getEstadosSelecionados)
                fillCheckBox(item);
        }

        /// <summary>
        /// Any code not listed here, such as lowercase or unknown text, is ignored without an
        /// error.
        /// </summary>
        private void fillCheckBox(string uf)
        {
            switch (uf)
            {
                case "AC":
                    chkAC.IsChecked = true;
                    break;
                case "AL":
                    chkAL.IsChecked = true;
                    break;
                case "AM":
                    chkAM.IsChecked = true;
                    break;
                case "AP":
                    chkAP.IsChecked = true;
                    break;
                case "BA":
                    chkBA.IsChecked = true;
                    break;
                case "CE":
                    chkCE.IsChecked = true;
                    break;
                case "DF":
                    chkDF.IsChecked = true;
                    break;
                case "ES":
                    chkES.IsChecked = true;
                    break;
                case "GO":
                    chkGO.IsChecked = true;
                    break;
                case "MA":
                    chkMA.IsChecked = true;
                    break;
                case "MG":
                    chkMG.IsChecked = true;
                    break;
                case "MS":
                    chkMS.IsChecked = true;
                    break;
                case "MT":
                    chkMT.IsChecked = true;
                    break;
                case "PA":
                    chkPA.IsChecked = true;
                    break;
                case "PB":
                    chkPB.IsChecked = true;
                    break;
                case "PE":
                    chkPE.IsChecked = true;
                    break;
                case "PI":
                    chkPI.IsChecked = true;
                    break;
                case "PR":
                    chkPR.IsChecked = true;
                    break;
                case "RJ":
                    chkRJ.IsChecked = true;
                    break;
                case "RN":
                    chkRN.IsChecked = true;
                    break;
                case "RO":
                    chkRO.IsChecked = true;
                    break;
                case "RR":
                    chkRR.IsChecked = true;
                    break;
                case "RS":
                    chkRS.IsChecked = true;
                    break;
                case "SC":
                    chkSC.IsChecked = true;
                    break;
                case "SE":
                    chkSE.IsChecked = true;
                    break;
                case "SP":
                    chkSP.IsChecked = true;
                    break;
                case "TO":
                    chkTO.IsChecked = true;
                    break;
                case "EX":
                    chkEX.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// The saved code is the checkbox's Content text, so a state round-trips only if its
        /// Content matches the case label in fillCheckBox, for example chkSP showing "SP".
        /// </summary>
        private void fillUf(CheckEdit checkEdit)
        {
            if (checkEdit.IsChecked.Value)
            {
                ufsSelected.Add(checkEdit.Content.ToString());
            }
        }

        /// <summary>
        /// Starting from a new list means states unchecked since the last confirm drop out. The
        /// saved order follows these calls, not the order the config was loaded in.
        /// </summary>
        private void listUFs()
        {
            ufsSelected = new List<string>();
            fillUf(chkAC);
            fillUf(chkAL);
            fillUf(chkAM);
            fillUf(chkAP);
            fillUf(chkBA);
            fillUf(chkCE);
            fillUf(chkDF);
            fillUf(chkES);
            fillUf(chkGO);
            fillUf(chkMA);
            fillUf(chkMG);
            fillUf(chkMS);
            fillUf(chkMT);
            fillUf(chkPA);
            fillUf(chkPB);
            fillUf(chkPE);
            fillUf(chkPI);
            fillUf(chkPR);
            fillUf(chkRJ);
            fillUf(chkRN);
            fillUf(chkRO);
            fillUf(chkRR);
            fillUf(chkRS);
            fillUf(chkSC);
            fillUf(chkSE);
            fillUf(chkSP);
            fillUf(chkTO);
            fillUf(chkEX);
            configTela.getEstadosSelecionados = ufsSelected;
        }

        /// <summary>
        /// Clearing the select-all box clears all 28 state boxes, including ones the user checked
        /// individually.
        /// </summary>
        private void chkTodos_Unchecked(object sender, RoutedEventArgs e)
        {
            chkAC.IsChecked =
            chkAL.IsChecked =
            chkAM.IsChecked =
            chkAP.IsChecked =
            chkBA.IsChecked =
            chkCE.IsChecked =
            chkDF.IsChecked =
            chkES.IsChecked =
            chkGO.IsChecked =
            chkMA.IsChecked =
            chkMG.IsChecked =
            chkMS.IsChecked =
            chkMT.IsChecked =
            chkPA.IsChecked =
            chkPB.IsChecked =
            chkPE.IsChecked =
            chkPI.IsChecked =
            chkPR.IsChecked =
            chkRJ.IsChecked =
            chkRN.IsChecked =
            chkRO.IsChecked =
            chkRR.IsChecked =
            chkRS.IsChecked =
            chkSC.IsChecked =
            chkSE.IsChecked =
            chkSP.IsChecked =
            chkTO.IsChecked =
            chkEX.IsChecked = false;
        }

        /// <summary>
        /// Checking the select-all box sets all 28 state boxes, which listUFs will then save as the
        /// full list.
        /// </summary>
        private void chkTodos_Checked(object sender, RoutedEventArgs e)
        {
            chkAC.IsChecked =
            chkAL.IsChecked =
            chkAM.IsChecked =
            chkAP.IsChecked =
            chkBA.IsChecked =
            chkCE.IsChecked =
            chkDF.IsChecked =
            chkES.IsChecked =
            chkGO.IsChecked =
            chkMA.IsChecked =
            chkMG.IsChecked =
            chkMS.IsChecked =
            chkMT.IsChecked =
            chkPA.IsChecked =
            chkPB.IsChecked =
            chkPE.IsChecked =
            chkPI.IsChecked =
            chkPR.IsChecked =
            chkRJ.IsChecked =
            chkRN.IsChecked =
            chkRO.IsChecked =
            chkRR.IsChecked =
            chkRS.IsChecked =
            chkSC.IsChecked =
            chkSE.IsChecked =
            chkSP.IsChecked =
            chkTO.IsChecked =
            chkEX.IsChecked = true;
        }

        /// <summary>
        /// The old status message is cleared first, so a stale error is not left next to the new
        /// result.
        /// </summary>
        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchFilial(txtFilial.getStringEditValue());
        }

        /// <summary>
        /// Replaces the branch with the lookup for the typed code (second argument false) and
        /// redraws the field from the result.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            configTela.Filial = FilialBLL.get(txtFilial.getIntValue(), false);
            fillFilial();
        }

        /// <summary>
        /// As with the operation field, the Down arrow opens the branch search filtered by the
        /// typed text.
        /// </summary>
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(Key.Down))
                callSearchFilial(txtFilial.getStringEditValue());
        }

        /// <summary>
        /// filialSelected is assigned however the dialog was closed, unlike the operation search,
        /// which checks the dialog result first.
        /// </summary>
        private void callSearchFilial(string filtro)
        {
            using (FilialUI_Search fSearchFilial = new FilialUI_Search(filtro))
            {
                fSearchFilial.ShowDialog();
                configTela.Filial = fSearchFilial.filialSelected;
                fillFilial();
            }
        }

        private void fillFilial()
        {
            txtFilial.EditValue = (configTela.Filial__Codigo).emptyIfZero();
            lblFilial__Nome.Label = configTela.Filial.Nome;
        }

        /// <summary>
        /// Order matters here. listUFs runs before isValid so validation sees the current
        /// checkboxes, and save runs only if isValid returns. DialogResult is set only after a
        /// successful save, so any exception leaves the window open with the message shown.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                listUFs();
                configTela.isValid();
                ImportTxtClasseImpostoConfigBLL.save(configTela);
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// When the chosen type differs from the current operation's, that operation is discarded
        /// and the fields are cleared. The new empty operation then takes the combo's value, so the
        /// next comparison matches and later lookups use the new type. For example, picking the
        /// other type while an operation is loaded empties the code and name and stores the new
        /// type.
        /// </summary>
        private void cbTipo_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (!configTela.Operacao.Entrada_Saida.Equals(cbTipo.getStringValue()))
            {
                configTela.Operacao = new Operacao();
                fillOperacao();
                configTela.Operacao.Entrada_Saida = cbTipo.getStringValue();
            }
        }
    }
}

/*
 * Edits the turnstile list of the logged-in branch, held in one CatracaConfig loaded at
 * construction and changed only in memory until save. The grid shows the non-deleted entries; the
 * lower form either adds a new entry or, after a row double-click sets catracaSelecionada,
 * rewrites that entry in place. Deleting only marks an entry's status, so it stays in the list but
 * leaves the grid. Saving sends the whole config with the shared port and connection type to
 * CatracaConfigBLL, and the status bar says a reconnect is needed to apply it.
 */
using BLL;
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Catraca;
using Entity.Configs;
using Entity.Enumerators.CatracaEnumerators;
using Entity.Enumerators.CatracaEnumerators.TopData;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.Extensions;
using Util.Exceptions;

namespace Catraca
{
    public partial class GerenciadorCatracaUIConfig : ThemedWindow
    {
        /// <summary>
        /// Loaded once for Login.get.Filial.Codigo; every add, edit and delete changes this object
        /// directly.
        /// </summary>
        private CatracaConfig catracaConfig;
        /// <summary>
        /// Entry being edited from the grid, or null when the form describes a new entry;
        /// addCatraca clears it after writing.
        /// </summary>
        private CatracaTopData catracaSelecionada;

        public GerenciadorCatracaUIConfig()
        {
            InitializeComponent();
            catracaConfig = CatracaConfigBLL.get(Login.get.Filial.Codigo);

            // Combos are filled before the calls below because those select items by value.
            cbTipoEquipamento.Items.AddRange(EnumExtends<TipoAcionamentoEnumerator>.getRangeItemComboBoxByEnum(true, false));
            cbTipoConexao.Items.AddRange(EnumExtends<TipoConexaoCatracaEnumerator>.getRangeItemComboBoxByEnum(true, false));
            cbTipoLeitor.Items.AddRange(EnumExtends<TipoLeitorEnumerator>.getRangeItemComboBoxByEnum(true, false));
            cbMarcaCatraca.Items.AddRange(EnumExtends<MarcaCatracaEnumerator>.getRangeItemComboBoxByEnum(true, false));
            refreshGrid();
            clearConfigEspecifica();
            // Runs after clearConfigEspecifica so the connection and port come from the stored
            // config rather than the defaults.
            fillConfig();
            configureFieldsEnabled();
            txtPorta.Focus();
        }

        private void fillConfig()
        {
            // With no turnstiles yet, the default port and the connection item whose value is 2
            // are proposed.
            if (catracaConfig.catracasConfiguradas.isEmpty())
            {
                txtPorta.EditValue = "3570";
                cbTipoConexao.selectIndexFromIntValue(2);
            }
            else
            {
                // Only the first entry is read, so the connection type and port are treated as one
                // setting shared by the whole list.
                CatracaTopData i = catracaConfig.catracasConfiguradas.FirstOrDefault();
                cbTipoConexao.selectIndexFromIntValue(i.TipoConexao);
                // Port is set after the connection type, so a reset by the connection-type handler
                // does not overwrite the stored port.
                txtPorta.EditValue = i.Porta;
            }
        }

        private void save()
        {
            try
            {
                // The USB handler blanks the port field; refilling it with the default lets the
                // positive-port check below pass.
                if (cbTipoConexao.getIntValue().Equals(TipoConexaoCatracaEnumerator.USB.toInt()))
                    txtPorta.EditValue = "3570";

                if (txtPorta.getIntValue().isLessThanEqualToZero())
                    throw new ExceptionFP("Porta inválida");

                CatracaConfigBLL.save(catracaConfig, txtPorta.getIntValue(), cbTipoConexao.getIntValue());
                bStatus.Content = "Salvo com sucesso! Reconecte para aplicar as novas configurações";
            }
            catch (System.Exception ex)
            {
                // Validation and save errors are shown in the status bar instead of propagating.
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void addCatraca()
        {
            try
            {
                // Throws before anything changes, so a rejected entry leaves the list and the form
                // as they were.
                isValidAdd();
                if (catracaSelecionada == null)
                {
                    CatracaTopData i = new CatracaTopData();
                    fillCatraca(i);
                    catracaConfig.catracasConfiguradas.Add(i);
                }
                else
                {
                    fillCatraca(catracaSelecionada);
                    // Clearing the selection ends edit mode, so the next add creates a new entry.
                    catracaSelecionada = null;
                }
                refreshGrid();
                clearConfigEspecifica();
                configureFieldsEnabled();
                txtNumeroCatraca.Focus();
            }
            catch (System.Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void refreshGrid()
        {
            // Deleted entries stay in catracasConfiguradas and are only filtered out of the grid;
            // the grid shows the same objects, so edits made through the form appear after this
            // refresh.
            gridControl.ItemsSource = catracaConfig.catracasConfiguradas.Where(i => i.Status.isNotApagado());
            gridControl.RefreshData();
        }

        private void fillCatraca(CatracaTopData catraca)
        {
            catraca.Marca = cbMarcaCatraca.getIntValue();
            catraca.Numero = txtNumeroCatraca.getIntValue();
            // An empty reader selection (-1) is stored as NOT_CONFIGURED rather than -1.
            catraca.TipoLeitor = cbTipoLeitor.getIntValue().Equals(-1)
                ? TipoLeitorEnumerator.NOT_CONFIGURED.toInt()
                : cbTipoLeitor.getIntValue();
            catraca.Acionamento = cbTipoEquipamento.getIntValue();
            catraca.PadraoCartao = cbPadraoCartao.getIntValue();
            catraca.QtdDigitos = txtQtdeDigitosCartao.getIntValue();
            // Any non-zero side value marks the turnstile as inverted; 0 is the normal side.
            catraca.IsInvertida = cbLadoInstalado.getIntValue().isNotZero();
            catraca.Teclado = chkUtilizaTeclado.IsChecked.Value;
            catraca.DoisLeitores = chkDoisLeitores.IsChecked.Value;
        }

        private void isValidAdd()
        {
            if (txtNumeroCatraca.getIntValue().isLessThanEqualToZero())
                throw new ExceptionFP("Numeração inválida");

            if (txtQtdeDigitosCartao.getIntValue().isLessThanEqualToZero())
                throw new ExceptionFP("Quantidade de digitos do cartão inválida");

            // A number already used by another non-deleted entry is refused unless the entry being
            // edited already has that number: editing entry 3 and keeping 3 passes, but changing
            // it to 5 while 5 exists fails.
            if (catracaConfig.catracasConfiguradas.Any(i => i.Numero.Equals(txtNumeroCatraca.getIntValue()) && i.Status.isNotApagado()) && catracaSelecionada?.Numero.Equals(txtNumeroCatraca.getIntValue()) != true)
                throw new ExceptionFP("Não é possível configurar duas ou mais catracas com a mesma numeração");
        }

        /// <summary>
        /// Resets the per-turnstile form to the defaults for a new entry: number 1, card pattern
        /// index 1, 14 digits, no reader type, both checkboxes off.
        /// </summary>
        private void clearConfigEspecifica()
        {
            bStatus.resetContent();
            txtNumeroCatraca.EditValue = 1;
            cbPadraoCartao.SelectedIndex = 1;
            cbTipoEquipamento.SelectedIndex = cbLadoInstalado.SelectedIndex = 0;
            cbTipoLeitor.SelectedIndex = -1;
            txtQtdeDigitosCartao.EditValue = 14;
            chkUtilizaTeclado.IsChecked = false;
            chkDoisLeitores.IsChecked = false;
        }

        private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            try
            {
                // Setting the selection switches addCatraca into edit mode for this entry.
                catracaSelecionada = gridControl.getSelectedItem<CatracaTopData>();
                // Set first because the equipment change handler resets the two readers and the
                // reader type, which are filled below.
                cbTipoEquipamento.selectIndexFromIntValue(catracaSelecionada.Acionamento);
                txtNumeroCatraca.EditValue = catracaSelecionada.Numero;
                txtQtdeDigitosCartao.EditValue = catracaSelecionada.QtdDigitos;
                chkUtilizaTeclado.IsChecked = catracaSelecionada.Teclado;
                chkDoisLeitores.IsChecked = catracaSelecionada.DoisLeitores;
                cbTipoLeitor.selectIndexFromIntValue(catracaSelecionada.TipoLeitor);
                cbLadoInstalado.selectIndexFromIntValue(catracaSelecionada.getLadoInstalado);
                cbPadraoCartao.selectIndexFromStringValue(catracaSelecionada.PadraoCartao.toString());
                // The assignments above can re-enable these controls (checking two readers enables
                // the reader type), so the locked equipment type disables them again.
                if (cbTipoEquipamento.getIntValue().Equals(TipoAcionamentoEnumerator.FP_TI_INVIOLAVEL.toInt()))
                {
                    chkDoisLeitores.IsEnabled = false;
                    cbTipoLeitor.IsEnabled = false;
                }
            }
            catch (System.Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void cbPadraoCartao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // The TopData card pattern fixes the digit count at 14 and locks it; other patterns
            // unlock the field but keep its current value.
            if (cbPadraoCartao.getIntValue().Equals(PadraoCartaoTopDataEnumerator.TopData.toInt()))
            {
                txtQtdeDigitosCartao.EditValue = 14;
                txtQtdeDigitosCartao.IsEnabled = false;
            }
            else
            {
                txtQtdeDigitosCartao.IsEnabled = true;
            }

        }

        private void cbTipoConexao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            // USB needs no port, so the field is blanked and locked; other connection types unlock
            // it and reset it to the default, discarding any port typed before.
            if (cbTipoConexao.getIntValue().Equals(TipoConexaoCatracaEnumerator.USB.toInt()))
            {
                txtPorta.EditValue = string.Empty;
                txtPorta.IsEnabled = false;
            }
            else
            {
                txtPorta.IsEnabled = true;
                txtPorta.EditValue = "3570";
            }
        }

        /// <summary>
        /// The FP_TI_INVIOLAVEL equipment always uses two readers with a single reader type, so
        /// both are forced and locked; any other equipment unlocks and clears them.
        /// </summary>
        private void configureFieldsEnabled()
        {
            if (cbTipoEquipamento.getIntValue().Equals(TipoAcionamentoEnumerator.FP_TI_INVIOLAVEL.toInt()))
            {
                chkDoisLeitores.IsChecked = true;
                chkDoisLeitores.IsEnabled = false;
                // Disabled after checking two readers, since the two-readers handler enables the
                // reader type when checked.
                cbTipoLeitor.IsEnabled = false;
                cbTipoLeitor.selectIndexFromIntValue(TipoLeitorEnumerator.LEITOR_UNICO.toInt());
            }
            else
            {
                chkDoisLeitores.IsEnabled = true;
                chkDoisLeitores.IsChecked = false;
                cbTipoLeitor.SelectedIndex = -1;
            }
        }

        private void cbTipoEquipamento_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            configureFieldsEnabled();
        }

        private void deleteCatraca()
        {
            try
            {
                // Fails when no row is selected, so the status bar shows the message and nothing
                // is marked.
                gridControl.validSelectedRow();
                CatracaTopData i = gridControl.getSelectedItem<CatracaTopData>();

                // The entry open in the form cannot be deleted, otherwise a later add would write
                // into a hidden, deleted entry.
                if (catracaSelecionada?.Numero.Equals(i.Numero) == true)
                    throw new ExceptionFP("Não é possível apagar catraca em modo edição");

                // Soft delete: the status change hides the entry from the grid and from the
                // duplicate-number check.
                i.Status = Util.Enumerators.Registro.Status.DELETADO.toInt();
                refreshGrid();
            }
            catch (System.Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }

        }

        #region event

        /// <summary>
        /// Keyboard shortcuts for the whole window: Delete removes the selected row, Enter adds or
        /// updates, F2 saves.
        /// </summary>
        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Delete))
                deleteCatraca();
            else if (e.Key.Equals(Key.Enter))
                addCatraca();
            else if (e.Key.Equals(Key.F2))
                save();
        }

        private void btnAddCatraca_Click(object sender, RoutedEventArgs e) => addCatraca();

        private void btnSalvar_Click(object sender, RoutedEventArgs e) => save();

        private void chkDoisLeitores_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            // The reader type only applies with two readers: checking selects the first type and
            // unlocks the combo, unchecking clears it and locks it.
            if (chkDoisLeitores.IsChecked.Value)
            {
                cbTipoLeitor.IsEnabled = true;
                cbTipoLeitor.SelectedIndex = 0;
            }
            else
            {
                cbTipoLeitor.SelectedIndex = -1;
                cbTipoLeitor.IsEnabled = false;
            }
        }
        #endregion
    }
}

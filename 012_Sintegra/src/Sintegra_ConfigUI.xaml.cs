/*
 * Edits the Sintegra settings. The config is loaded from Sintegra_ConfigBLL when the window is
 * created, and its values fill the controls. Salvar writes the edited values back into that same
 * object, saves it and closes with DialogResult true. When the save is rejected with ExceptionFP,
 * its message is shown and the window stays open; other exceptions are not caught here.
 */
using BLL.Configs;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Linq;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;

namespace Sintegra {
    /// <summary>
    /// The settings SintegraBLL reads (default operation, nature of the operations and its UF,
    /// entry ICMS). DialogResult is true once they are saved.
    /// </summary>
    public partial class Sintegra_ConfigUI : ThemedWindow {
        private Sintegra_Config config = Sintegra_ConfigBLL.get();

        public Sintegra_ConfigUI() {
            InitializeComponent();

            // The combo is filled with the enum's items, duplicates removed, before
            // selectIndexFromIntValue runs, so that the stored value can be matched to an item.
            cbNaturezaOperacao.Items.AddRange(EnumExtends<Entity.Sintegra.Sintegra.TIPO_NATUREZA_OPERACAO>.toList(true, false).Distinct().Select(i => ((Enum)i).getItemFromEnum()).ToArray());

            txtOperacaoPadrao.EditValue = config.OperacaoPadrao;
            cbNaturezaOperacao.selectIndexFromIntValue(config.NaturezaOperacao);
            txtUf.Text = config.Uf;
            chkNaoDestacarIcmsEntrada.IsChecked = config.NaoDestacarIcmsEntrada;
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e) {
            try {
                config.OperacaoPadrao = txtOperacaoPadrao.getIntValue();
                config.NaturezaOperacao = cbNaturezaOperacao.getIntValue();
                config.Uf = txtUf.Text.ToUpper();
                config.NaoDestacarIcmsEntrada = chkNaoDestacarIcmsEntrada.IsChecked.GetValueOrDefault();
                Sintegra_ConfigBLL.save(config);
                DialogResult = true;
            } catch (ExceptionFP ex) {
                MessageBox.Show(ex.Message);
            }
        }
    }
}

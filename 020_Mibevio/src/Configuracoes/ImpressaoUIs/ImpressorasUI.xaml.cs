/*
 * Lets the user set which installed printer serves each kind of print on this machine, plus ticket
 * width, lines per page, cash drawer port and the serial settings of a scale. The constructor
 * checks access and loads the current values from Impressoras. Each printer combo is filled the
 * same way, with a blank entry first, then the installed printers, then the saved one selected.
 * The save button passes every value to Impressoras.savePrints as a string and closes only if the
 * save succeeds.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util.CustomClasses;
using Util.Extensions;

namespace MibeVio.Configuracoes.ImpressaoUIs
{
    /// <summary>
    /// This machine's printers (Prints.txt, read back by Impressoras' getters): the current values
    /// are shown and saved through Impressoras.savePrints.
    /// </summary>
    public partial class ImpressorasUI : DXWindow
    {
        public ImpressorasUI()
        {
            ThemeManager.SetThemeName(this, Login.get.User?.getTheme() ?? ThemeFuncionario.Padrao.toStringDescription());
            InitializeComponent();
            // A refused Acessar permission throws from the constructor, before any field is
            // filled, so the window never opens.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Configurar_Impressora, TipoPermissionEnumerator.Acessar);
            // Seven combos, each loaded from its own saved printer setting.
            fillImpressora(cbTicket, Impressoras.printTicket);
            fillImpressora(cbNfce, Impressoras.printNFCe);
            fillImpressora(cbCfe, Impressoras.printCfe);
            fillImpressora(cbEtiqueta, Impressoras.printLabel);
            fillImpressora(cbFechamentoCaixa, Impressoras.printFechamentoCaixa);
            fillImpressora(cbCarne, Impressoras.printCarne);
            fillImpressora(cbGaveta, Impressoras.gavetaPrint);
            txtLarguraTicket.EditValue = Impressoras.widthTicket;
            txtLinhasPorPagina.EditValue = Impressoras.linhasPorPagina;
            txtGavetaPorta.Text = Impressoras.gavetaPorta;
            // The blank entry (-1) is "no scale", as balancaMarca reads it.
            cbBalancaMarca.Items.Add(new ItemCombobox { Text = string.Empty, Value = "-1" });
            // The brands are added after the blank entry, so the blank stays at index 0.
            cbBalancaMarca.fillFrom_BALANCA_MARCA();
            // A saved value of -1 selects the blank entry added above.
            cbBalancaMarca.selectIndexFromIntValue(Impressoras.balancaMarca);
            txtBalancaPorta.EditValue = Impressoras.balancaPorta;
            txtBalancaBaundRate.EditValue = Impressoras.balancaBaundRate;
            txtBalancaDataBits.EditValue = Impressoras.balancaDataBits;
            txtBalancaParidade.EditValue = Impressoras.balancaParidade;
            PreviewKeyUp += (o, e) => { if (e.Key.Equals(Key.Escape)) Close(); };
        }

        /// <summary>
        /// The installed printers after a blank entry ("no printer"), the saved one selected.
        /// </summary>
        static void fillImpressora(ComboBoxEdit cb, string impressora)
        {
            // The empty Value lets an empty saved setting select this blank entry, and saving it
            // writes an empty string back.
            cb.Items.Add(new ItemCombobox { Text = string.Empty, Value = string.Empty });
            // The installed printers are added as they come from
            // Impressoras.listImpressorasInstaladas, after the blank entry.
            cb.Items.AddRange(Impressoras.listImpressorasInstaladas.ToArray());
            cb.selectIndexFromStringValue(impressora);
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The arguments are positional and do not follow the screen order (the carnê
                // printer is last, the width is fourth), so any new setting must be placed where
                // savePrints expects it; numeric fields are read with getIntValue and converted
                // back to text.
                Impressoras.savePrints(cbTicket.getStringValue(), cbNfce.getStringValue(), cbEtiqueta.getStringValue(), txtLarguraTicket.getIntValue().ToString(),
                    cbBalancaMarca.getIntValue().ToString(), txtBalancaPorta.getIntValue().ToString(), txtBalancaBaundRate.getIntValue().ToString(),
                    txtBalancaDataBits.getIntValue().ToString(), txtBalancaParidade.getIntValue().ToString(), cbGaveta.getStringValue(), txtGavetaPorta.Text,
                    txtLinhasPorPagina.getIntValue().ToString(), cbCfe.getStringValue(), cbFechamentoCaixa.getStringValue(), cbCarne.getStringValue());
                // Reached only when savePrints returns normally; a failure leaves the window open
                // with the message in bStatus.
                Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e) => Close();
    }
}

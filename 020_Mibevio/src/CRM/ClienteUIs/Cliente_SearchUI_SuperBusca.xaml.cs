/*
 * Shows a modal filter dialog whose combos and text box set the inactive, blocked, SPC-situation
 * and Mercos-id filters. The constructor checks a permission, applies the user's theme, stores the
 * caller's filter values in the public fields and then loads them into the controls. Confirming
 * copies the controls back into those same public fields before closing with a true DialogResult.
 * Clearing resets only the controls, so the fields change only on confirm.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Editors;
using Entity;
using DevExpress.Xpf.WindowsUI;
using DevExpress.Xpf.LayoutControl;
using BLL;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using Util.Extensions;

namespace MibeVio.CRM.ClienteUIs
{
    /// <summary>
    /// Interaction logic for Cliente_SearchUI_SuperBusca.xaml
    /// </summary>
    public partial class Cliente_SearchUI_SuperBusca : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Public filter values are seeded by the constructor and overwritten by
        /// btnConfirmar_Click; filtroIdMercos starts at 0 and is set only on confirm.
        /// </summary>
        public int filtroInativos = 0;
        public int filtroBloqueados = 0;
        public int filtroIdMercos = 0;
        public List<int> listIntSituacaoSpc;

        /// <summary>
        /// Chooses whether clearForm resets the inactive filter to ATIVOS or to AMBOS.
        /// </summary>
        bool padraoAtivos = false;

        public Cliente_SearchUI_SuperBusca(int inativos, int bloqueados, List<int> listSituacaoSpc, bool defaultAtivos = false)
        {
            // Runs before the window's controls are built.
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteAbrirSuperBuscaClienteFornecedor);

            ThemeManager.SetThemeName(this, Entity.Login.get.User.getTheme());

            InitializeComponent();

            filtroInativos = inativos;
            filtroBloqueados = bloqueados;
            listIntSituacaoSpc = listSituacaoSpc;
            padraoAtivos = defaultAtivos;

            // Must come after the field assignments because fillCombos reads them.
            fillCombos();
        }
        public void Dispose()
        {

        }
        private void fillCombos()
        {
            // The combos are preselected from the stored int values.
            cbFiltroInativo.selectIndexFromIntValue(filtroInativos);
            cbFiltroBloqueados.selectIndexFromIntValue(filtroBloqueados);
            fillComboBoxSituacaoSpc();
        }
        private void clearForm()
        {
            if (padraoAtivos)
                cbFiltroInativo.selectIndexFromIntValue((int)Cli_For.FILTRO_INATIVO.ATIVOS);
            else
                cbFiltroInativo.selectIndexFromIntValue((int)Cli_For.FILTRO_INATIVO.AMBOS);


            cbFiltroBloqueados.selectIndexFromIntValue((int)Cli_For.FILTRO_BLOQUEADO.AMBOS);
            cbSituacaoSpc.SelectedItems.Clear();
            txtFiltroIdMercos.EditValue = string.Empty;
        }
        /// <summary>
        /// In WPF, setting DialogResult closes a window shown with ShowDialog, so no Close call
        /// follows here.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            filtroInativos = cbFiltroInativo.getIntValue();
            filtroBloqueados = cbFiltroBloqueados.getIntValue();
            filtroIdMercos = txtFiltroIdMercos.getIntValue();
            listIntSituacaoSpc = cbSituacaoSpc.getIntValues();
            DialogResult = true;
        }

        private void btnLimpar_Click(object sender, RoutedEventArgs e)
        {
            clearForm();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void fillComboBoxSituacaoSpc()
        {
            cbSituacaoSpc.fillFrom_SituacaoSpc();
            // The list must not be null, because ConvertAll is called on it. The ints are turned
            // into strings because the selection matches string values.
            cbSituacaoSpc.selectIndexFromStringValues(listIntSituacaoSpc.ConvertAll(i => i.ToString()));
        }
    }
}

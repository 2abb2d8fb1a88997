/*
 * Edits three on/off options of the sales search screen, stored as a BuscaVendaConfig JSON through
 * ConfiguracaoBLL. fillForm loads the saved object into the checkboxes when the window opens.
 * saveForm writes the checkbox states back to that object, saves it and closes the window. The
 * options take effect only when the search screen is reopened.
 */
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs.BuscaVenda;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class BuscaVendaUIConfig : ThemedWindow
    {
        TipoBuscaVendasEnumerator tipoBusca;


        /// <summary>
        /// The object is created up front so that saveForm still has one to write to if loading in
        /// fillForm fails.
        /// </summary>
        BuscaVendaConfig buscaVendaConfig = new BuscaVendaConfig();

        public BuscaVendaUIConfig(TipoBuscaVendasEnumerator tipoBusca)
        {
            InitializeComponent();
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.tipoBusca = tipoBusca;
            fillForm();
        }
        void fillForm()
        {
            try
            {
                chkManterFiltros.Focus();
                // This reads with the same -1 argument that saveForm passes to saveJson.
                buscaVendaConfig = ConfiguracaoBLL.getJson<BuscaVendaConfig>(-1);
                chkManterFiltros.IsChecked = buscaVendaConfig.ManterFiltros;
                chkCarregarTotalizadores.IsChecked = buscaVendaConfig.CarregarTotalizadores;
                chkColunaFormaDePagamento.IsChecked = buscaVendaConfig.AdicionarColunaFormaPagamento;
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); ; }
        }
        void saveForm()
        {
            try
            {
                // Casting bool? to bool throws when a box is in the null state. The catch then
                // shows the error, and nothing is saved.
                buscaVendaConfig.ManterFiltros = (bool)chkManterFiltros.IsChecked;
                buscaVendaConfig.CarregarTotalizadores = (bool)chkCarregarTotalizadores.IsChecked;
                buscaVendaConfig.AdicionarColunaFormaPagamento = (bool)chkColunaFormaDePagamento.IsChecked;

                ConfiguracaoBLL.saveJson(buscaVendaConfig, -1);
                MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");
                Close();
            }
            catch (Exception ex) { bStatus.setExceptionMessage(ex); ; }
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e) => saveForm();

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 works as a shortcut for the save button, and Escape closes without saving.
            if (e.Key.Equals(Key.F2))
                saveForm();
            else if (e.Key.Equals(Key.Escape))
                this.Close();
        }
    }
}

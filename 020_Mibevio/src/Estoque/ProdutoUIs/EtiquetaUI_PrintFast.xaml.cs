/*
 * A WPF window that prints product labels or schedules them for later printing. Its three
 * constructors fill the product list in different ways: from one product, from a list (optionally
 * with encarte prices), or from label records expanded by their quantities. Each then runs the
 * shared setup that loads price tables, label models, the saved configuration and the printers.
 * Printing sends the quantity, blank labels, six price tables, model, order, printer and encarte
 * flag to EtiquetaBLL, while scheduling sends only the products and quantity. Failures appear in
 * the bStatus label instead of propagating, and the model, price-table and order choices are saved
 * when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Entity;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using Util.CustomClasses;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using Entity.Configs;
using BLL.Configs;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;

namespace MibeVio.Estoque.ProdutoUIs
{
    public partial class EtiquetaUI_PrintFast : DevExpress.Xpf.Core.ThemedWindow
    {
        #region[Propriedades]
        Entity.Produto obj = new Entity.Produto();
        /// <summary>
        /// Products to print; a product can appear several times when it comes from label records
        /// with a quantity above one.
        /// </summary>
        List<Entity.Produto> loProdutos = new List<Entity.Produto>();
        /// <summary>
        /// Filled only by the Etiqueta-list constructor; whether it has items is passed to
        /// printEtiquetaProdutos.
        /// </summary>
        private List<Entity.Etiqueta> loEtiquetas = new List<Entity.Etiqueta>();
        private List<ItemCombobox> listPrints = new List<ItemCombobox>();

        /// <summary>
        /// Single item source shared by all six price combos, so they always offer the same
        /// entries.
        /// </summary>
        List<Entity.TabelaPreco> selTabelaPreco = new List<Entity.TabelaPreco>();
        List<Entity.EtiquetaReport> selEtiquetas = new List<EtiquetaReport>();
        private DevExpress.XtraReports.UI.XtraReport selreport = new DevExpress.XtraReports.UI.XtraReport();
        #endregion

        #region[Construtores]

        /// <summary>
        /// Clears Relacionados on the caller's own Produto instance before queuing it as the only
        /// product.
        /// </summary>
        public EtiquetaUI_PrintFast(Entity.Produto obj)
        {
            initializeWindow();
            obj.Relacionados = new List<Entity.Produto>();
            this.loProdutos.Add(obj);
        }

        /// <summary>
        /// The caller's list becomes loProdutos directly, and isEncarte presets the encarte-price
        /// checkbox.
        /// </summary>
        public EtiquetaUI_PrintFast(List<Entity.Produto> lo, Boolean isEncarte = false)
        {
            initializeWindow();
            chkIncluirPrecoEncarte.IsChecked = isEncarte;
            loProdutos = lo;
        }

        /// <summary>
        /// Hides the schedule button and the quantity layout, since each record already carries its
        /// own count.
        /// </summary>
        public EtiquetaUI_PrintFast(List<Entity.Etiqueta> lo)
        {
            initializeWindow();
            this.loEtiquetas = lo;
            btnAgendar.Visibility = Visibility.Collapsed;
            lytQtde.Visibility = Visibility.Collapsed;
            foreach (Entity.Etiqueta e in loEtiquetas)
            {
                // Adds the record's Produto once per unit of Qtde: Qtde 3 adds it three times, and
                // Qtde 0 adds nothing.
                for (int i = 0; i < e.Qtde; i++)
                    loProdutos.Add(e.Produto);
            }
        }

        /// <summary>
        /// fillCombos must run before fillConfig, because fillConfig looks up saved Ide values in
        /// selTabelaPreco and selEtiquetas. fillImpressoras must come before setImpressorasByModel
        /// so that the restored model's printer can replace the default label printer. The printer
        /// group is enabled only with Gravar permission on Configurar_Impressora.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(Keys.TIPO_SERIAL.PRIMARY_KEY);
            InitializeComponent();
            this.fillCombos();
            this.cbOrdem.fillByEnum<Entity.Enumerators.OrdemImpressaoEtiqueta>();
            this.fillConfig();
            this.fillImpressoras();
            this.setImpressorasByModel();
            if (PermissionValidatorBLL.valPermissaoBool(Tela.Configurar_Impressora, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar))
                grpPrint.IsEnabled = true;

            txtQtde_Etiqueta.EditValue = 1;
            if (loEtiquetas.Count.Equals(0))
                layOpcoesImpressao.Visibility = Visibility.Collapsed;
            else
                layCabecalho.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region[Métodos]
        /// <summary>
        /// Throws ExceptionFP for empty text or a value below 1, so 1 is accepted. int.Parse throws
        /// on non-numeric text, and callImprimir's catch also handles that.
        /// </summary>
        private void validForm()
        {
            if (string.IsNullOrEmpty(txtQtde_Etiqueta.DisplayText))
                throw new ExceptionFP("Informe a Qtde de etiquetas");
            if (int.Parse(txtQtde_Etiqueta.DisplayText) < 1)
                throw new ExceptionFP("Quantidade deve ser superio a 1");
        }

        /// <summary>
        /// Clears the status first so that an old error doesn't stay after a successful print.
        /// </summary>
        private void callImprimir()
        {
            bStatus.Content = string.Empty;
            try
            {
                validForm();

                // The six price combos map in order to the six price parameters. loEtiquetas.Any()
                // tells the BLL whether the products came from label records.
                EtiquetaBLL.printEtiquetaProdutos(loProdutos, txtQtde_Etiqueta.getIntValue(), txtEtiquetas_Branco.getIntValue(), cbPreco1.toObj<TabelaPreco>(), cbPreco2.toObj<TabelaPreco>(), cbPreco3.toObj<TabelaPreco>(), cbPreco4.toObj<TabelaPreco>(), cbPreco5.toObj<TabelaPreco>(), cbPreco6.toObj<TabelaPreco>(), loEtiquetas.Any(), cbModelo.toObj<EtiquetaReport>(), null, cbOrdem.getIntValue(false), cbPrint.getStringValue(), chkIncluirPrecoEncarte.IsChecked.Value);
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void fillCombos()
        {
            // The blank TabelaPreco first lets a price combo be set to no table.
            selTabelaPreco.Add(new Entity.TabelaPreco());
            // The tables returned by listAll are appended after the blank entry, sorted by Nome.
            selTabelaPreco.AddRange(TabelaPrecoBLL.listAll(false, false, true, true).OrderBy(i => i.Nome));

            cbPreco1.ItemsSource = this.selTabelaPreco;
            cbPreco1.RefreshData();
            cbPreco2.ItemsSource = this.selTabelaPreco;
            cbPreco2.RefreshData();
            cbPreco3.ItemsSource = this.selTabelaPreco;
            cbPreco3.RefreshData();
            cbPreco4.ItemsSource = this.selTabelaPreco;
            cbPreco4.RefreshData();
            cbPreco5.ItemsSource = this.selTabelaPreco;
            cbPreco5.RefreshData();
            cbPreco6.ItemsSource = this.selTabelaPreco;
            cbPreco6.RefreshData();

            // Only Principal-type label reports are offered as models.
            selEtiquetas = EtiquetaReportBLL.listByTipo(Entity.EtiquetaReport.TIPO.Principal);
            cbModelo.ItemsSource = selEtiquetas;
        }

        /// <summary>
        /// Lists installed printers and preselects Impressoras.printLabel; setImpressorasByModel
        /// may then replace it.
        /// </summary>
        public void fillImpressoras()
        {
            this.cbPrint.ItemsSource = Impressoras.listImpressorasInstaladas;
            cbPrint.EditValue = Impressoras.printLabel;
        }
        #endregion

        #region[Eventos]

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            callImprimir();
        }

        private void btnImprimir_Click(object sender, RoutedEventArgs e)
        {
            callOpcoesImpressao();
        }

        private void btnAgendar_Click(object sender, RoutedEventArgs e)
        {
            callAgendarImpressao();
        }

        /// <summary>
        /// Reveals the options panel, which F2 requires before it will print.
        /// </summary>
        private void callOpcoesImpressao()
        {
            this.layOpcoesImpressao.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Doesn't call validForm, so the quantity isn't checked here. The success message is shown
        /// only if agendarImpressoes returns without throwing.
        /// </summary>
        private void callAgendarImpressao()
        {
            bStatus.Content = string.Empty;
            try
            {
                EtiquetaBLL.agendarImpressoes(loProdutos, txtQtde_Etiqueta.getIntValue(), null);
                bStatus.Content = "As impressões de etiqueta foram agendadas com sucesso!";
            }
            catch (Exception Ex)
            {
                bStatus.Content = Ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// F3 shows the print options, F4 schedules, and F2 prints only while the options panel is
        /// visible.
        /// </summary>
        private void DXRibbonWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F3))
                this.callOpcoesImpressao();
            else if (e.Key.Equals(Key.F4))
                this.callAgendarImpressao();
            else if (e.Key.Equals(Key.F2))
            {
                if (this.layOpcoesImpressao.Visibility.Equals(Visibility.Visible))
                    this.callImprimir();
            }
        }
        #endregion

        private void DXRibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            txtQtde_Etiqueta.Focus();
        }

        /// <summary>
        /// Persists the current selections on close; any save error goes to the status label.
        /// </summary>
        private void DXRibbonWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                saveConfig();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Saves the Ide of each selected model and price table, plus the selected order, as the
        /// configuration that fillConfig restores next time.
        /// </summary>
        private void saveConfig()
        {
            try
            {
                Etiqueta_Report_Config c = new Etiqueta_Report_Config()
                {
                    DefaultReport = cbModelo.toObj<EtiquetaReport>().Ide,
                    TabelaPreco1 = cbPreco1.toObj<TabelaPreco>().Ide,
                    TabelaPreco2 = cbPreco2.toObj<TabelaPreco>().Ide,
                    TabelaPreco3 = cbPreco3.toObj<TabelaPreco>().Ide,
                    TabelaPreco4 = cbPreco4.toObj<TabelaPreco>().Ide,
                    TabelaPreco5 = cbPreco5.toObj<TabelaPreco>().Ide,
                    TabelaPreco6 = cbPreco6.toObj<TabelaPreco>().Ide,
                    LastSelectedOrdemImpressao = cbOrdem.getIntValue(false)
                };
                Etiqueta_Report_ConfigBLL.save(c);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// FirstOrDefault yields null when a saved Ide isn't in the current lists, so that combo is
        /// left with no selection.
        /// </summary>
        private void fillConfig()
        {
            try
            {
                Etiqueta_Report_Config config = Etiqueta_Report_ConfigBLL.get();
                cbModelo.SelectedItem = selEtiquetas.FirstOrDefault(i => i.Ide.Equals(config.DefaultReport));
                cbPreco1.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(config.TabelaPreco1));
                cbPreco2.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(config.TabelaPreco2));
                cbPreco3.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(config.TabelaPreco3));
                cbPreco4.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(config.TabelaPreco4));
                cbPreco5.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(config.TabelaPreco5));
                cbPreco6.SelectedItem = selTabelaPreco.FirstOrDefault(i => i.Ide.Equals(config.TabelaPreco6));
                // Restores the print order saved by saveConfig's LastSelectedOrdemImpressao.
                cbOrdem.selectIndexFromIntValue(config.LastSelectedOrdemImpressao);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void cbModelo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            setImpressorasByModel();
        }

        /// <summary>
        /// Runs on every model change and once during setup. With no model selected, the
        /// null-conditional gives null. When the model has no printer of its own,
        /// Impressoras.printLabel is used.
        /// </summary>
        public void setImpressorasByModel()
        {
            string imp = cbModelo.toObj<EtiquetaReport>()?.Impressora;
            cbPrint.EditValue = imp.isEmpty() ? Impressoras.printLabel : imp;
        }
    }
}

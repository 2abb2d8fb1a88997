/*
 * Loads the product search settings of the logged-in branch for one window type and shows them in
 * a multi-select of search fields and three checkboxes. On save it writes the controls back into
 * the same loaded object and saves it. Branch code 1 is used when no branch is logged in, both on
 * load and on save. An ExceptionFP keeps the window open with its message in the status bar, and
 * any other error shows a message box.
 */
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using System;
using System.Linq;
using System.Windows;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// The branch's product search settings (BuscaProdutosConfig): the fields the typed text is
    /// looked up in and the automatic search and stock filters.
    /// </summary>
    public partial class ProdutoSearchUIConfig : ThemedWindow
    {
        /// <summary>
        /// Loaded once in the constructor and reused on save, so fields this window does not show
        /// keep their loaded values.
        /// </summary>
        private BuscaProdutosConfig config;

        public ProdutoSearchUIConfig(Produto_Search_Config.WINDOWS_PROD_SEARCH windowsType)
        {
            InitializeComponent();
            config = BuscaProdutoConfigBLL.get(Login.get.Filial?.Codigo ?? 1, windowsType);
            // Each FieldsForSearch value becomes an item whose text is its description and whose
            // value is its integer as a string; Distinct drops enum names that share a value, so
            // each number appears once.
            cbFields.Items.AddRange(Enum.GetValues(typeof(FieldsForSearch)).Cast<System.Enum>().Distinct().OfType<FieldsForSearch>()
                .Select(i => new Util.CustomClasses.ItemCombobox { Text = i.toStringDescription(), Value = i.toInt().ToString() }).ToArray());
            // The saved integers are turned into strings so they match the item values built just
            // above.
            cbFields.selectIndexFromStringValues(config.FieldsForSearch.ConvertAll(i => i.ToString()));
            chkNaoBuscarAutomaticamente.IsChecked = config.NaoBuscarAutomaticamente;
            chkEstoqueMinimoAbaixo.IsChecked = config.EstoqueMinimoAbaixo;
            chkEstoqueIdealAbaixo.IsChecked = config.EstoqueIdealAbaixo;
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The branch is set again at save time, so the settings go to the branch logged in
                // now.
                config.Filial__Codigo = Login.get.Filial?.Codigo ?? 1;
                // With nothing selected an empty list is saved, not null.
                config.FieldsForSearch = cbFields.EditValue == null ? new System.Collections.Generic.List<int>() : cbFields.getIntValues();
                // Checkboxes are three-state here: only a checked box saves true, while unchecked
                // and indeterminate both save false.
                config.NaoBuscarAutomaticamente = chkNaoBuscarAutomaticamente.IsChecked == true;
                config.EstoqueMinimoAbaixo = chkEstoqueMinimoAbaixo.IsChecked == true;
                config.EstoqueIdealAbaixo = chkEstoqueIdealAbaixo.IsChecked == true;
                BuscaProdutoConfigBLL.save(config);
                // Reached only when the save did not throw.
                Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}

/*
 * Shows TabelaPreco records of one tipoTabela in a combo box, with a blank entry first so the user
 * can pick no table. On Loaded, outside design mode, the list is loaded from TabelaPrecoBLL and
 * the requested table is then selected. The tabelaPreco field holds the requested table, while the
 * TabelaPreco property reads back whatever the combo has selected. atualizarTipoTabela reloads the
 * list for a new type and tries to keep the current selection.
 */
using DevExpress.Xpf.Editors;
using MibeVio.Configuracoes.Components;
using Entity;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;
using Util.Extensions;
using BLL;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interação lógica para TabelaPrecoComponent.xaml
    /// </summary>
    public partial class TabelaPrecoComponent : UserControl
    {
        /// <summary>
        /// Requested table. fillTabelaPreco selects the list entry whose Ide matches it.
        /// </summary>
        TabelaPreco tabelaPreco = new TabelaPreco();
        /// <summary>
        /// Items shown in the combo. It stays empty until fillListTipoTabela runs.
        /// </summary>
        List<TabelaPreco> tabelasPreco = new List<TabelaPreco>();
        Window owner;

        public TabelaPrecoComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Propriedades para alterar o tamanho do ComboBox Edit
        /// </summary>
        public static readonly DependencyProperty comboBoxEditWidthProperty =
           DependencyProperty.Register("comboBoxEditWidth",
               typeof(double),
               typeof(TabelaPrecoComponent),
               new FrameworkPropertyMetadata(0.00));
        public double comboBoxEditWidth
        {
            get { return (double)GetValue(comboBoxEditWidthProperty); }
            set { SetValue(comboBoxEditWidthProperty, value); }
        }

        public static readonly DependencyProperty comboBoxEditHorizontalAlignmentProperty =
            DependencyProperty.Register("comboBoxEditHorizontalAlignment",
                typeof(HorizontalAlignment),
                typeof(TabelaPrecoComponent),
                new FrameworkPropertyMetadata(HorizontalAlignment.Stretch));
        public HorizontalAlignment comboBoxEditHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(comboBoxEditHorizontalAlignmentProperty); }
            set { SetValue(comboBoxEditHorizontalAlignmentProperty, value); }
        }

        public TabelaPreco.TipoTabela tipoTabela { get; set; }
        
        /// <summary>
        /// The getter reflects the user's choice in the combo. The setter records a request,
        /// replacing null with an empty TabelaPreco, and selects it if the list holds it.
        /// </summary>
        public TabelaPreco TabelaPreco
        {
            get { return (TabelaPreco)cbxTabela.SelectedItem; }
            set { tabelaPreco = ((value == null) ? new TabelaPreco() : value); fillTabelaPreco(); }
        }

        private void validRequiredProperties(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    if (tipoTabela.Equals(TabelaPreco.TipoTabela.NULL))
                        tipoTabela = TabelaPreco.TipoTabela.NULL;
                }
            }
            catch (System.Exception ex)
            {
                e.Handled = true;
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Builds the items, then reapplies the requested selection, because replacing ItemsSource
        /// drops the old one.
        /// </summary>
        private void fillListTipoTabela()
        {
            // A new, empty TabelaPreco first acts as the "none" choice.
            tabelasPreco = new List<TabelaPreco> { new TabelaPreco() };
            tabelasPreco.AddRange(TabelaPrecoBLL.listAll(tipoTabela));
            cbxTabela.ItemsSource = tabelasPreco;
            cbxTabela.RefreshData();
            fillTabelaPreco();
        }

        /// <summary>
        /// Metodo chamado por fora do componente para selecionar a TabelaPreco atual na lista
        /// </summary>
        public void fillTabelaPreco()
        {
            // Matches on Ide. When no entry matches, it falls back to a fresh empty TabelaPreco.
            cbxTabela.SelectedItem = tabelasPreco.Where(i => i.Ide.Equals(tabelaPreco.Ide)).FirstOrDefault() ?? new TabelaPreco();
        }

        public void atualizarTipoTabela(TabelaPreco.TipoTabela tipo){
            // The selection is read before the list is rebuilt. A table whose Ide also exists
            // under the new type stays selected.
            TabelaPreco tabela = TabelaPreco;

            tipoTabela = tipo;

            if (tabela != null)
                tabelaPreco = tabela;

            fillListTipoTabela();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            owner = Window.GetWindow(this);

            validRequiredProperties(sender, e);

            // Design mode skips the BLL query.
            if (!DesignerProperties.GetIsInDesignMode(this))
                fillListTipoTabela();
        }
    }
}

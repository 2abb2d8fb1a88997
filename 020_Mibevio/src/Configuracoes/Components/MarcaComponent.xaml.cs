/*
 * Provides a reusable field for choosing a Marca record, made of a code editor and a name label.
 * The record comes from the Marca property, from a MarcaBLL lookup of the typed code when the
 * editor loses focus, or from a MarcaUISearch dialog opened by the down arrow or the search
 * button. Each path updates the stored record and rewrites the editor and label through fillMarca.
 * Lookup errors go to the window captured on load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using Util;
using Util.Extensions;
using Entity;
using BLL;
using MibeVio.Estoque.MarcaUIs;
using DevExpress.Xpf.LayoutControl;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interação lógica para MarcaComponent.xaml
    /// </summary>
    public partial class MarcaComponent : UserControl
    {
        private Entity.Marca marca;
        public Entity.Marca Marca
        {
            get { return marca; }
            set { marca = value; fillMarca(); }
        }

        /// <summary>
        /// Opens the search modally with the editor's text as the initial filter. After it closes,
        /// marcaSelected becomes the current Marca and the display is refreshed.
        /// </summary>
        private void callMarcaSearch(string start_filtro)
        {
            using (MarcaUISearch c = new MarcaUISearch(start_filtro))
            {
                c.ShowDialog();
                this.marca = c.marcaSelected;
                fillMarca();
            }
        }

        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register
            ("buttonEditWidth", typeof(double), typeof(MarcaComponent), new FrameworkPropertyMetadata(90d));

        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }


        /// <summary>
        /// Add button visibility exposed as a dependency property for XAML, collapsed by default.
        /// </summary>
        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register
            ("addButtonVisibility", typeof(Visibility), typeof(MarcaComponent), new PropertyMetadata(Visibility.Collapsed));

        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        private Window owner;
        public MarcaComponent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            owner = Window.GetWindow(this);
        }

        private void txtMarca_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the sibling components, this handler assigns through the Marca property,
                // whose setter already calls fillMarca before the explicit call that follows.
                Marca = MarcaBLL.get(txtMarca.getIntValue());
                fillMarca();
            }
            catch (Exception err)
            {
                // Failures are reported to the host window under the name setStatus instead of
                // escaping the focus handler.
                owner.callWithParameter("setStatus", err.getExceptionMessage());
            }
        }

        private void fillMarca()
        {
            txtMarca.EditValue = Marca.Codigo.emptyIfZero();
            lblMarca__Nome.Label = Marca.Nome;
        }

        private void txtMarca_KeyUp(object sender, KeyEventArgs e)
        {
            // Only the down arrow opens the search, using the editor's text as the filter.
            if (e.Key.Equals(Key.Down))
                callMarcaSearch(txtMarca.getStringValue());
        }

        private void searchMarca_Click(object sender, RoutedEventArgs e)
        {
            callMarcaSearch(txtMarca.getStringValue());
        }
    }
}

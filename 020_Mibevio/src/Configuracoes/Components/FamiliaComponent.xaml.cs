/*
 * Provides a reusable field for choosing a Familia record, made of a code editor and a name label.
 * A record is set through the Familia property, loaded by FamiliaBLL from the typed code when the
 * editor loses focus, or chosen in a FamiliaSearchUI dialog opened by the down arrow or the search
 * button. Every path ends in fillFamilia, which copies the record's code and name into the editor
 * and label. Errors from the lookup on focus loss are reported to the window captured when the
 * control loads.
 */
using MibeVio.Estoque.FamiliaUIs;
using BLL;
using Entity;
using DevExpress.Xpf.Editors;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using Util;
using Util.Extensions;
using System;
using DevExpress.Xpf.LayoutControl;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interação lógica para FamiliaComponent.xaml
    /// </summary>
    public partial class FamiliaComponent : UserControl
    {
        private Entity.Familia familia;
        public Entity.Familia Familia
        {
            get { return familia; }
            set { familia = value; fillFamilia(); }
        }

        /// <summary>
        /// Shows the search dialog modally, seeded with whatever is in the editor. After it closes,
        /// selectedObject becomes the current Familia and the display is refreshed.
        /// </summary>
        private void callFamiliaSearch(string start_filtro)
        {
            using (FamiliaSearchUI c = new FamiliaSearchUI(start_filtro))
            {
                c.ShowDialog();
                this.familia = c.selectedObject;
                fillFamilia();
            }
        }

        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register
            ("buttonEditWidth", typeof(double), typeof(FamiliaComponent), new FrameworkPropertyMetadata(90d));

        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }


        /// <summary>
        /// Dependency property for the add button's visibility, bindable from XAML and collapsed
        /// unless a value is set.
        /// </summary>
        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register
            ("addButtonVisibility", typeof(Visibility), typeof(FamiliaComponent), new PropertyMetadata(Visibility.Collapsed));

        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        private Window owner;
        public FamiliaComponent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Window.GetWindow walks up to the hosting window. The owner is kept for the status
            // messages sent when a lookup fails.
            owner = Window.GetWindow(this);
        }

        private void txtFamilia_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Replaces the current Familia with the record FamiliaBLL returns for the typed
                // code.
                familia = FamiliaBLL.get(txtFamilia.getIntValue());
                fillFamilia();
            }
            catch (Exception err)
            {
                owner.callWithParameter("setStatus", err.getExceptionMessage());
            }
        }

        private void fillFamilia()
        {
            // Reads through the Familia property, which returns the same familia field that the
            // search and lookup paths write directly.
            txtFamilia.EditValue = Familia.Codigo.emptyIfZero();
            lblFamilia__Nome.Label = Familia.Nome;
        }

        private void txtFamilia_KeyUp(object sender, KeyEventArgs e)
        {
            // The down arrow opens the search with the editor's text, giving a keyboard path to
            // the same dialog as the button.
            if (e.Key.Equals(Key.Down))
                callFamiliaSearch(txtFamilia.getStringValue());
        }

        private void searchFamilia_Click(object sender, RoutedEventArgs e)
        {
            callFamiliaSearch(txtFamilia.getStringValue());
        }
    }
}

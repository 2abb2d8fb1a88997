/*
 * Lets a form choose a sector (Setor) by typed code, a search dialog or a new-sector dialog, and
 * shows its code and name in two child controls. Every path writes the setor field and then calls
 * fillSetor to redraw; no change events are raised. Errors from lookup and dialogs are sent as
 * text to the hosting window captured on load.
 */
using BLL;
using Entity;
using MibeVio.Outros.GourmetUIs.SetorUIs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Components
{
    public partial class SetorComponent : UserControl
    {
        //Dependency properties
        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register("buttonEditWidth", typeof(double), typeof(SetorComponent), new FrameworkPropertyMetadata((double)90));
        /// <summary>
        /// Edit width defaults to 90, and the add button stays collapsed unless a host sets this to
        /// Visible.
        /// </summary>
        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register("addButtonVisibility", typeof(Visibility), typeof(SetorComponent), new PropertyMetadata(Visibility.Collapsed));
        //objetos
        private Setor setor = null;
        /// <summary>
        /// Captured in UserControl_Loaded; every catch block reports through it.
        /// </summary>
        private Window owner = null;
        //construtor
        public SetorComponent()
        {
            InitializeComponent();
        }
        //sets
        public Setor Setor
        {
            get { return setor; }
            set
            {
                setor = value;
                // fillSetor reads Codigo and Nome from the field, so the value assigned here must
                // not be null.
                fillSetor();
            }
        }
        //gets e sets
        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }
        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        //método para buscar setor
        private void callSetorSearch(string start_filtro)
        {
            try
            {
                using (var sSearch = new SetorSearch(start_filtro))
                {
                    sSearch.ShowDialog();
                    // The dialog's selection replaces the current setor unconditionally, then the
                    // display is refilled.
                    setor = sSearch.selObj;
                    fillSetor();
                }
            }
            catch (Exception ex) { owner.callWithParameter("setStatus", ex.getExceptionMessage()); }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            owner = Window.GetWindow(this);
        }

        private void txtCodigoSetor_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) callSetorSearch(txtCodigoSetor.getStringValue());
        }

        private void fillSetor()
        {
            txtCodigoSetor.EditValue = setor.Codigo.emptyIfZero();
            lblNomeSetor.Label = setor.Nome;
        }

        private void txtCodigoSetor_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Looks up by the integer value of the code box on each focus loss; if the lookup
                // throws, the previous setor stays.
                setor = SetorBLL.get(txtCodigoSetor.getIntValue());
                fillSetor();
            }
            catch (Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        private void newSetor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var sUi = new SetorUI(null))
                {
                    sUi.ShowDialog();
                    // Adopts the dialog's object only when its Ide is non-empty; otherwise the
                    // previous setor is kept and redrawn.
                    setor = sUi.obj.Ide.isNotEmpty() ? sUi.obj : setor;
                    fillSetor();
                }
            }
            catch (Exception ex) { owner.callWithParameter("setStatus", ex.getExceptionMessage()); }
        }

        private void searchSetor_Click(object sender, RoutedEventArgs e)
        {
            // Both the button and the Down key take the filter from getStringValue.
            callSetorSearch(txtCodigoSetor.getStringValue());
        }
    }
}

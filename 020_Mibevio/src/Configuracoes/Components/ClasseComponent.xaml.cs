/*
 * Provides a reusable field for choosing a Classe record, made of a code editor and a name label.
 * A record comes in by one of three paths: it is assigned through the Classe property, it is
 * loaded by ClasseBLL from the typed code when the editor loses focus, or it is picked in a
 * ClasseSearchUI dialog opened by the down arrow or the search button. Each path stores the record
 * in the classe field and then calls fillClasse, which writes the record's code and name back to
 * the editor and label.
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
using MibeVio.Estoque.ClasseUIs;
using DevExpress.Xpf.LayoutControl;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interação lógica para ClasseComponent.xaml
    /// </summary>
    public partial class ClasseComponent : UserControl
    {
        private Entity.Classe classe;
        public Entity.Classe Classe
        {
            get { return classe; }
            // Assigning here refreshes the editor and label at once, so callers don't need to call
            // fillClasse.
            set { classe = value; fillClasse(); }
        }

        /// <summary>
        /// Opens the search dialog filtered by the editor's current text and blocks until it
        /// closes. The dialog's selectedObject then replaces the current record, and the dialog is
        /// disposed on leaving the using block.
        /// </summary>
        private void callClasseSearch(string start_filtro)
        {
            using (ClasseSearchUI c = new ClasseSearchUI(start_filtro, false))
            {
                c.ShowDialog();
                this.classe = c.selectedObject;
                fillClasse();
            }
        }

        /// <summary>
        /// Width for the button editor, registered as a dependency property so XAML can set or bind
        /// it; defaults to 90.
        /// </summary>
        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register
            ("buttonEditWidth", typeof(double), typeof(ClasseComponent), new FrameworkPropertyMetadata(90d));

        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }


        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register
            ("addButtonVisibility", typeof(Visibility), typeof(ClasseComponent), new PropertyMetadata(Visibility.Collapsed));

        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        private Window owner;
        public ClasseComponent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Done on load rather than in the constructor, because the control has no parent
            // window until it is placed in one.
            owner = Window.GetWindow(this);
        }

        private void txtClasse_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The typed code goes to ClasseBLL, and its result replaces the current record
                // before the display is rewritten.
                classe = ClasseBLL.get(txtClasse.getIntValue());
                fillClasse();
            }
            catch (Exception err)
            {
                // Failures are passed to the host window under the name setStatus rather than
                // thrown out of the focus handler.
                owner.callWithParameter("setStatus", err.getExceptionMessage());
            }
        }

        private void fillClasse()
        {
            txtClasse.EditValue = classe.Codigo.emptyIfZero();
            lblClasse__Nome.Label = classe.Nome;
        }

        private void txtClasse_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callClasseSearch(txtClasse.getStringValue());
        }

        private void searchClasse_Click(object sender, RoutedEventArgs e)
        {
            callClasseSearch(txtClasse.getStringValue());
        }
    }
}

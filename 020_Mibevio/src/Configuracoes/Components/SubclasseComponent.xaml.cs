/*
 * Lets the user choose a Subclasse by code, by pressing Down, or through a search dialog. Each
 * path stores the result in the subclasse field and then calls fillSubclasse to show the code and
 * name. On Loaded the control captures its host window, and lookup failures are sent to that
 * window's "setStatus".
 */
using BLL;
using MibeVio.Estoque.SubclasseUIs;
using Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.Components
{

    public partial class SubclasseComponent : UserControl
    {
        /// <summary>
        /// Starts as null, and fillSubclasse reads it through the Subclasse property.
        /// </summary>
        private Subclasse subclasse = null;
        private Window owner;

        public SubclasseComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Default width is 90.
        /// </summary>
        public static readonly DependencyProperty buttonEditWidthProperty =
            DependencyProperty.Register("buttonEditWidth",
                typeof(double),
                typeof(SubclasseComponent),
                new FrameworkPropertyMetadata(90.00));
        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }

        public static readonly DependencyProperty addButtonVisibilityProperty =
            DependencyProperty.Register("addButtonVisibility",
                typeof(Visibility),
                typeof(SubclasseComponent),
                new PropertyMetadata(Visibility.Collapsed));
        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// The setter redraws right away. The getter returns the field that the search and lookup
        /// paths write directly.
        /// </summary>
        public Subclasse Subclasse
        {
            get { return subclasse; }
            set { subclasse = value; fillSubclasse(); }
        }

        /// <summary>
        /// The typed text pre-filters the dialog, and its selectedObject is taken however the
        /// dialog closes.
        /// </summary>
        private void callSubclasseSearch(string start_filtro)
        {
            using (var form = new SubclasseSearchUI(start_filtro))
            {
                form.ShowDialog();
                subclasse = form.selectedObject;
                fillSubclasse();
            }
        }

        #region Element events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the owner is captured here; this control has no required-property check.
            owner = Window.GetWindow(this);
        }

        private void txtSubclasse_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The text is read as an int and passed to SubclasseBLL.get; any exception goes to
                // the status bar.
                subclasse = SubclasseBLL.get(txtSubclasse.getIntValue());
                fillSubclasse();
            }
            catch (System.Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        private void searchSubclasse_Click(object sender, RoutedEventArgs e)
        {
            callSubclasseSearch(txtSubclasse.getStringValue());
        }
        #endregion

        #region Component methods
        /// <summary>
        /// Zero codes are shown as empty text through emptyIfZero.
        /// </summary>
        private void fillSubclasse()
        {
            txtSubclasse.EditValue = this.Subclasse.Codigo.emptyIfZero();
            lblSubclasse__Nome.Label = this.Subclasse.Nome;
        }

        private void txtSubclasse_KeyUp(object sender, KeyEventArgs e)
        {
            // The Down arrow opens the search, using the current text as the filter.
            if (e.Key.Equals(Key.Down))
                callSubclasseSearch(txtSubclasse.getStringValue());
        }
        #endregion

    }
}

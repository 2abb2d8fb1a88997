/*
 * Provides a reusable field for choosing a Filial record, made of a code editor and a name label.
 * The record can be assigned through the Filial property, loaded with FilialBLL.get when the
 * editor loses focus, chosen in a FilialUI_Search dialog from the down arrow or the search button,
 * or loaded by code through getAndFillContent. Each of these paths calls fillFilial to show the
 * record's code and name. clearContent blanks the editor and label without touching the stored
 * record.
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
using DevExpress.Xpf.LayoutControl;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interação lógica para FilialComponent.xaml
    /// </summary>
    public partial class FilialComponent : UserControl
    {
        private Entity.Filial filial;
        public Entity.Filial Filial
        {
            get { return filial; }
            set { filial = value; fillFilial(); }
        }

        /// <summary>
        /// Shows the search dialog modally with the editor's text as its starting filter. The
        /// dialog's filialSelected then replaces the stored Filial, and the display is rewritten.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            using (FilialUI_Search c = new FilialUI_Search(start_filtro))
            {
                c.ShowDialog();
                this.filial = c.filialSelected;
                fillFilial();
            }
        }

        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register
            ("buttonEditWidth", typeof(double), typeof(FilialComponent), new FrameworkPropertyMetadata(90d));

        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }


        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register
            ("addButtonVisibility", typeof(Visibility), typeof(FilialComponent), new PropertyMetadata(Visibility.Collapsed));

        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        private Window owner;
        public FilialComponent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Kept so that lookup failures can be sent to the host window as a status message.
            owner = Window.GetWindow(this);
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        { 
            try
            {
                // Looks up the typed code with the second argument false and replaces the stored
                // Filial with the result. Any exception is routed to setStatus on the owner.
                filial = FilialBLL.get(txtFilial.getIntValue(), false);
                fillFilial();
            }
            catch (Exception err)
            {
                owner.callWithParameter("setStatus", err.getExceptionMessage());
            }
        }

        private void fillFilial()
        {
            txtFilial.EditValue = filial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = filial.Nome;
        }

        private void txtFilial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callFilialSearch(txtFilial.getStringValue());
        }
        
        /// <summary>
        /// Lets a screen load a branch by its code. The lookup uses FilialBLL.getForComponent, and
        /// assigning through the Filial property refreshes the display. A zero code skips the
        /// lookup and leaves the current record and display unchanged.
        /// </summary>
        public void getAndFillContent(int filialCodigo)
        {
            if (filialCodigo.isNotZero())
                this.Filial = FilialBLL.getForComponent(filialCodigo);
        }

        public void clearContent()
        {
            // The chained assignment puts string.Empty in the label first and then the same value
            // in the editor. The filial field still holds its previous record.
            this.txtFilial.EditValue = lblFilial__Nome.Label = string.Empty;
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            callFilialSearch(txtFilial.getStringValue());
        }
    }
}

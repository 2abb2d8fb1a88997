/*
 * Lets the user pick a Caixa by code and shows its name beside the code box. A Caixa can arrive
 * through the Caixa property, a lookup when the code box loses focus, or the search dialog opened
 * by the button or the Down key. Every path stores the caixa field and then calls fillCaixa to
 * refresh the code box and name label. Two dependency properties let the hosting XAML set the
 * button width (default 90) and the add-button visibility (default collapsed). Lookup errors go to
 * the hosting window, which is captured when the control loads.
 */
using BLL;
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;

namespace MibeVio.Configuracoes.Components
{
    public partial class CaixaComponent : UserControl
    {
        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register("buttonEditWidth", typeof(double), typeof(CaixaComponent), new FrameworkPropertyMetadata(90.0));
        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register("addButtonVisibility", typeof(Visibility), typeof(CaixaComponent), new PropertyMetadata(Visibility.Collapsed));
        private Entity.Caixa caixa;
        private Window owner;

        public CaixaComponent()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Setting this property refreshes the display at once. The private paths write the field
        /// and call fillCaixa themselves.
        /// </summary>
        public Entity.Caixa Caixa
        {
            get
            {
                return this.caixa;
            }
            set
            {
                this.caixa = value;
                this.fillCaixa();
            }
        }

        public double buttonEditWidth
        {
            get
            {
                return (double)GetValue(buttonEditWidthProperty);
            }
            set
            {
                SetValue(buttonEditWidthProperty, value);
            }
        }

        public Visibility addButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(addButtonVisibilityProperty);
            }
            set
            {
                SetValue(addButtonVisibilityProperty, value);
            }
        }

        private void callCaixaSearch(string start_filtro)
        {
            // The search dialog opens with the typed text as its starting filter. Whatever it
            // returns in selectedObject replaces the current caixa once the dialog closes.
            using (MibeVio.Financeiro.CaixaUIs.CaixaUI_Search caixa = new MibeVio.Financeiro.CaixaUIs.CaixaUI_Search(start_filtro))
            {
                caixa.ShowDialog();
                this.caixa = caixa.selectedObject;
                fillCaixa();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The hosting window is captured here because only it can display a status message.
            // txtCaixa_LostFocus uses it to report errors.
            owner = Window.GetWindow(this);
        }

        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Looks the Caixa up by the typed number each time focus leaves the box, so typing
                // a code is enough to select it.
                this.caixa = CaixaBLL.get(this.txtCaixa.getIntValue());
                fillCaixa();
            }
            catch (Exception ex)
            {
                // The message is routed to the hosting window's setStatus, because the control has
                // no status area of its own.
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callCaixaSearch(this.txtCaixa.getStringValue());
        }

        private void fillCaixa()
        {
            // fillCaixa reads through the Caixa property, which returns the same field the other
            // paths assign.
            txtCaixa.EditValue = Caixa.Codigo.emptyIfZero();
            lblCaixa__Nome.Label = Caixa.Nome;
        }

        private void txtCaixa_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callCaixaSearch(this.txtCaixa.getStringValue());
        }
    }
}

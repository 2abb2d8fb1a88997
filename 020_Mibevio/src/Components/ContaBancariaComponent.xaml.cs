/*
 * A WPF user control for choosing a bank account (ContaBancaria). The user can open the search
 * dialog with the button or the Down arrow in the text box, or type a code and leave the field so
 * the account is loaded through the BLL. Every assignment goes through the ContaBancaria property,
 * whose setter calls fill to copy the code and name into the text box and label. Errors go to the
 * window hosting the control through a "setStatus" call; that window is captured in Loaded.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Extensions;
using BLLContaBancaria = BLL.ContaBancariaBLL;
using UIContaBancariaSearch = MibeVio.Financeiro.ContaBancariaUIs.ContaBancariaUISearch;

namespace MibeVio.Components
{
    public partial class ContaBancariaComponent : UserControl
    {
        /// <summary>
        /// Width of the edit field, defaulting to 90, registered as a dependency property so XAML
        /// can set or bind it.
        /// </summary>
        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register("buttonEditWidth", typeof(Double), typeof(ContaBancariaComponent), new FrameworkPropertyMetadata((Double)90));
        public Double buttonEditWidth
        {
            get { return (Double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }

        /// <summary>
        /// The add button is collapsed unless a consumer sets this property.
        /// </summary>
        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register("addButtonVisibility", typeof(Visibility), typeof(ContaBancariaComponent), new PropertyMetadata(Visibility.Collapsed));
        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        private Window owner;
        private ContaBancaria contaBancaria;
        /// <summary>
        /// The setter calls fill, which reads Codigo and Nome, so the assigned value must not be
        /// null.
        /// </summary>
        public ContaBancaria ContaBancaria
        {
            get => contaBancaria;
            set
            {
                this.contaBancaria = value;

                fill(contaBancaria);
            }
        }

        public ContaBancariaComponent()
        {
            InitializeComponent();

            // Starting from an empty entity gives fill a value to display before any account is
            // chosen.
            ContaBancaria = new ContaBancaria();
        }

        #region Eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
            => this.owner = Window.GetWindow(this);
        #endregion

        private void searchContaBancaria_Click(object sender, RoutedEventArgs e) => callSearch();

        private void txtContaBancaria_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callSearch();
        }

        private void callSearch()
        {
            try
            {
                // ShowDialog blocks until the dialog closes, and its selectedObject is then
                // assigned without checking how it was closed.
                var ui = new UIContaBancariaSearch(String.Empty);
                ui.ShowDialog();
                this.ContaBancaria = ui.selectedObject;
            }
            catch (Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }
        private void txtContaBancaria_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The typed code is looked up again on every focus loss, even if it has not
                // changed.
                this.ContaBancaria = BLLContaBancaria.get(txtContaBancaria.getIntValue(), true);
            }
            catch (Exception ex)
            {
                owner.callWithParameter("setStatus", ex.getExceptionMessage());
            }
        }

        private void fill(ContaBancaria contaBancaria)
        {
            // A code of 0 is shown as an empty box rather than "0".
            this.txtContaBancaria.EditValue = contaBancaria.Codigo.emptyIfZero();
            this.lblContaBancaria__Nome.Label = contaBancaria.Nome;
        }
    }
}

/*
 * Dialog that asks for a number and returns it to the caller in the public Linha field. OK parses
 * the text box, Cancel closes with DialogResult false, and the multiple-selection button returns
 * -1. Escape hides the window instead of closing it, and the title-bar close button is removed on
 * load, so the buttons are the expected ways out.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using MibeVio.Comercial;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Entity;

namespace MibeVio.Comercial
{
    /// <summary>
    /// Interaction logic for Popup_Remove.xaml
    /// </summary>
    public partial class Popup_Remove : DXWindow, IDisposable
    {
        public void Dispose()
        {
        }

        /// <summary>
        /// Read by the caller after the dialog ends: 0 for empty input, the parsed number after OK,
        /// or -1 from the multiple-selection button.
        /// </summary>
        public int Linha = 0;
        public Popup_Remove(bool multiplaSelecao = false)
        {
            InitializeComponent();
            btnSelecaoMultipla.SetVisible(multiplaSelecao);
            Linha = 0;
            // Hide leaves DialogResult and Linha as they were.
            PreviewKeyDown += HandleEsc;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                Hide();
        }

        private void click_OK() {
            if (string.IsNullOrEmpty(txtLinha.Text))
            {
                // Empty input still closes the window, but without setting DialogResult.
                Linha = 0;
            }
            else
            {
                // Linha is only set when the text is a valid integer below int.MaxValue; otherwise Linha
                // keeps its previous value and DialogResult stays unset.
                int valor;
                if (int.TryParse(txtLinha.Text, out valor) && valor < int.MaxValue)
                {
                    Linha = valor;
                    DialogResult = true;
                }
            }
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            click_OK();
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The close button is found by its template part name, and nothing happens if the
            // theme lacks it.
            var close = LayoutHelper.FindElement(sender as FrameworkElement, frameworkElement => frameworkElement?.Name == "PART_CloseButton") as DXButton;
            if (close != null) { close.Visibility = Visibility.Collapsed; }

            txtLinha.Focus();
        }

        private void btnSelecaoMultipla_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to true also closes a window opened with ShowDialog, so no
            // Close call is needed.
            Linha = -1;
            DialogResult = true;
        }
    }
}

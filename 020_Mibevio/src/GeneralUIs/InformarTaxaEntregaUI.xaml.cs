/*
 * Modal dialog that asks for a delivery fee and offers an on-screen numeric keypad. The
 * constructor shows the default value, builds the keypad and focuses the field. Enter or the
 * confirm button validates the value, stores it in valorTaxaEntrega and sets DialogResult to true,
 * while Escape or the cancel button closes without confirming. Once the window is loaded, the
 * title bar's close button and title are hidden.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using System;
using Entity;
using Util.Extensions;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using WpfKb.Controls;
using WindowsInput;
using WpfKb.LogicalKeys;
using BLL;
using System.Collections.ObjectModel;

namespace MibeVio.GeneralUIs
{
    public partial class InformarTaxaEntregaUI : ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as the default value; the caller should use it when DialogResult is true.
        /// </summary>
        public decimal valorTaxaEntrega;

        public InformarTaxaEntregaUI( decimal defaultValue )
        {
            InitializeComponent();
            ThemeManager.SetThemeName( this, Login.get.User.getTheme() );
            txtDinheiro.EditValue = this.valorTaxaEntrega = defaultValue;
            criaTeclado();
            txtDinheiro.focusAndSelectAll();
        }

        /// <summary>
        /// Empty: nothing is released. It exists so the window satisfies IDisposable.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// On any error the dialog stays open with the message in the status bar. Setting
        /// DialogResult to true closes a window shown with ShowDialog.
        /// </summary>
        private void confirmForm()
        {
            try
            {
                // The editor's validation error is checked first, so the decimal is only read from
                // an input that passed the editor's validation.
                if ( txtDinheiro.HasValidationError )
                    throw new ExceptionFP( "Valor do frete inválido." );
                this.valorTaxaEntrega = txtDinheiro.getDecimalValue();
                // Valida se o valor da taxa informada é negativo
                Movimento_MesaBLL.validValorNegativoInformarDelivery( this.valorTaxaEntrega );
                this.DialogResult = true;
            }
            catch ( Exception ex )
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void callClose()
        {
            Close();
        }

        private void ThemedWindow_KeyUp( object sender, KeyEventArgs e )
        {
            if ( e.Key.Equals( Key.Return ) )
                confirmForm();
            else if ( e.Key.Equals( Key.Escape ) )
                callClose();
        }

        private void btnCancelar_Click( object sender, RoutedEventArgs e )
        {
            callClose();
        }

        private void btnConfirmar_Click( object sender, RoutedEventArgs e )
        {
            confirmForm();
        }

        private void criaTeclado()
        {
            // Twelve keys in a four-row, three-column grid laid out like a numeric keypad: 7-8-9
            // on the top row, then 4-5-6 and 1-2-3, with Del, 0 and comma on the last row.
            ObservableCollection<OnScreenKey> loOnScreenKey = new ObservableCollection<OnScreenKey>
            {
                new OnScreenKey
                {
                    GridRow = 0, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.NUMPAD7, "7")
                },
                new OnScreenKey
                {
                    GridRow = 0, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.NUMPAD8, "8")
                },
                new OnScreenKey
                {
                    GridRow = 0, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.NUMPAD9, "9")
                },

                new OnScreenKey
                {
                    GridRow = 1, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.NUMPAD4, "4")
                },
                new OnScreenKey
                {
                    GridRow = 1, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.NUMPAD5, "5")
                },
                new OnScreenKey
                {
                    GridRow = 1, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.NUMPAD6, "6")
                },

                new OnScreenKey
                {
                    GridRow = 2, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.NUMPAD1, "1")
                },
                new OnScreenKey
                {
                    GridRow = 2, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.NUMPAD2, "2")
                },
                new OnScreenKey
                {
                    GridRow = 2, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.NUMPAD3, "3")
                },

                new OnScreenKey
                {
                    GridRow = 3, GridColumn = 0, Key = new VirtualKey(VirtualKeyCode.BACK, "Del")
                },
                new OnScreenKey
                {
                    GridRow = 3, GridColumn = 1, Key = new VirtualKey(VirtualKeyCode.NUMPAD0, "0")
                },
                new OnScreenKey
                {
                    GridRow = 3, GridColumn = 2, Key = new VirtualKey(VirtualKeyCode.OEM_COMMA, ",")
                }
            };
            // Replaces whatever keys the Keyboard control declared.
            this.Keyboard.Keys = loOnScreenKey;
        }

        /// <summary>
        /// The lookup is posted to the Dispatcher so it runs after the window's template has been
        /// applied. Each named part is changed only if it is found. The try covers only the
        /// scheduling of the work, not the work itself, which runs later.
        /// </summary>
        private void removeCloseButton()
        {
            try
            {
                Dispatcher.BeginInvoke( (Action)(() =>
                {
                    System.Windows.Controls.Button closeButton = (System.Windows.Controls.Button)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName( this, DevExpress.Xpf.Core.DXWindow.ButtonParts.PART_CloseButton.ToString() );
                    if ( closeButton != null )
                    {
                        closeButton.IsHitTestVisible = false;
                        closeButton.Opacity = 0;
                        closeButton.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    System.Windows.Controls.Grid titleGrid = (System.Windows.Controls.Grid)DevExpress.Xpf.Core.Native.LayoutHelper.FindElementByName( this, "PART_Title" );
                    if ( titleGrid != null )
                        titleGrid.Visibility = System.Windows.Visibility.Collapsed;
                } ) );
            }
            catch ( Exception ex )
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Runs on Loaded so that the template parts can be found.
        /// </summary>
        private void ThemedWindow_Loaded( object sender, RoutedEventArgs e )
        {
            removeCloseButton();
        }
    }
}

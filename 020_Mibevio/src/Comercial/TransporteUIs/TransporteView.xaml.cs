/*
 * The MDF-e and romaneio views are built inside navegar and shown in the main window's document
 * frame, while scheduled deliveries open as a separate window. Errors from building or opening any
 * of them are written to the main window's result bar instead of being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MibeVio.Comercial.MdfeUIs;
using MibeVio.Comercial.RomaneioUIs;
using MibeVio.Comercial.TransporteUIs.EntregaProgramadaUIs;
using Entity;
using Util.Extensions;
using MdfeEnumerator = Entity.Enumerators.ComercialEnumerators.MdfeEnumerator;

namespace MibeVio.Comercial.TransporteUIs
{
    /// <summary>
    /// The transport page of the main window: it leads to the MDF-e, the delivery lists
    /// (romaneio) and the scheduled deliveries, each of which comes back here.
    /// </summary>
    public partial class TransporteView : UserControl
    {
        private readonly Principal winPai;

        public TransporteView(Principal p)
        {
            // It runs before InitializeComponent, so if it throws, no controls are built.
            App.valCurrentUserActive();
            InitializeComponent();
            winPai = p;
        }

        /// <summary>
        /// The view comes as a factory so its constructor runs inside the try: a failure while
        /// building it is caught the same way as one from Navigate.
        /// </summary>
        private void navegar(Func<object> view)
        {
            try
            {
                winPai.documentFrame.Navigate(view());
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }

        private void btnMdfe_Click(object sender, RoutedEventArgs e) => navegar(() => new MdfeView(winPai, MdfeEnumerator.MdfeTelaOrigem.Transporte));

        private void btnRomaneio_Click(object sender, RoutedEventArgs e) => navegar(() => new RomaneioView(winPai));

        private void btnEntregaProgramada_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Show does not block, so this page stays usable while the window is open; Owner
                // keeps it above the main window.
                new EntregaProgramadaUIAdministrar { Owner = winPai }.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }
}

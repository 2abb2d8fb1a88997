/*
 * Switches the main window's history area to one integration type. It hides every history panel,
 * shows the one history scroll viewer for the chosen type and, when that type's business-layer
 * error history has entries, also reveals the shared error group box with that type's error viewer
 * and label. Each branch reads a static errorHistory collection on a BLL class, so what the panel
 * shows depends on what those classes have recorded.
 */
using ApiNuvemShop;
using BLL;
using BLL.CcmPedido;
using BLL.CresceVendas;
using BLL.Ifood;
using BLL.Mercos;
using BLL.Scanntech;
using BLL.CalvaTro;
using BLL.TelriBex;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MibeVio;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Util;
using Util.Extensions;

namespace Bridge
{
    public partial class PrincipalUI : DevExpress.Xpf.Ribbon.DXRibbonWindow
    {
        /// <summary>
        /// Hiding first is what keeps only one type's panels on screen; each branch below only ever
        /// sets controls to Visible, so without hideAllScrollViewers the panels of earlier
        /// selections would stay shown. A tipo that matches no branch leaves the area as
        /// hideAllScrollViewers left it.
        /// </summary>
        private void setupScrollViewer(PrincipalUI.TIPO tipo)
        {
            //Esconde todas os scrollviewer e depois especifica qual mostrar.
            hideAllScrollViewers();

            // The branches are tested in order and at most one runs, since tipo holds a single
            // value.
            if (tipo.Equals(TIPO.BRIDGE))
            {
                svHistoryBridge.Visibility = Visibility.Visible;

                // When the history is empty no error control is touched, so their visibility stays
                // whatever hideAllScrollViewers left.
                if (BridgeBLL.errorHistory.Any())
                {
                    // The chained assignment runs right to left, so the label, the error viewer
                    // and the shared group box all get the same value; the condition is the
                    // literal true, so that value is Visible.
                    groupBoxErros.Visibility = svErrorBridge.Visibility = lblErrosBridge.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.MULTI_NF))
            {
                svHistoryMultiNf.Visibility = Visibility.Visible;

                // Same pattern as the Bridge branch, with this type's own history viewer, error
                // viewer and label.
                if (MultiNfBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorMultiNf.Visibility = lblErrosMultiNf.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.MERCOS))
            {
                svHistoryMercos.Visibility = Visibility.Visible;

                if (MercosBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorMercos.Visibility = lblErrosMercos.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.IFOOD))
            {
                svHistoryIfood.Visibility = Visibility.Visible;

                if (IfoodBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorIfood.Visibility = lblErrosIfood.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.SCANNTECH))
            {
                svHistoryScanntech.Visibility = Visibility.Visible;

                if (ScanntechBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorScanntech.Visibility = lblErrosScanntech.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.CCM_PEDIDO))
            {
                svHistoryCcmPedido.Visibility = Visibility.Visible;

                if (CcmPedidoBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorCcmPedido.Visibility = lblErrosCcmPedido.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.TelriBex))
            {
                svHistoryTelriBex.Visibility = Visibility.Visible;

                if (TelriBexBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorTelriBex.Visibility = lblErrosTelriBex.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.NUVEMSHOP))
            {
                svHistoryNuvemShop.Visibility = Visibility.Visible;

                // This branch, and the GalnoVia and Imendes branches below, decide on showing
                // errors from ManifestoDestinatarioBLL.errorHistory rather than from a class named
                // after their own type, so all three react to the same collection.
                if (ManifestoDestinatarioBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorNuvemShop.Visibility = lblErrosNuvemShop.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.GalnoVia))
            {
                svHistoryGalnoVia.Visibility = Visibility.Visible;

                if (ManifestoDestinatarioBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorGalnoVia.Visibility = lblErrosGalnoVia.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.Imendes))
            {
                svHistoryImendes.Visibility = Visibility.Visible;

                if (ManifestoDestinatarioBLL.errorHistory.Any())
                {
                    groupBoxErros.Visibility = svErrorImendes.Visibility = lblErrosImendes.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.BotXml))
            {
                svHistoryBotXml.Visibility = Visibility.Visible;

                // From here on the check uses the isNotEmpty extension from Util.Extensions
                // instead of LINQ Any; the effect on visibility is the same pattern as the earlier
                // branches.
                if (BotXmlBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Visibility = svErrorBotXml.Visibility = lblErrosBotXml.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.CalvaTro))
            {
                svHistoryCalvaTro.Visibility = Visibility.Visible;

                if (CalvaTroBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Visibility = svErrorCalvaTro.Visibility = lblErrosCalvaTro.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
            else if (tipo.Equals(TIPO.CresceVendas))
            {
                svHistoryCresceVendas.Visibility = Visibility.Visible;

                // The last branch; after it no further type is tested, so any TIPO value without a
                // branch here gets no history or error panel shown.
                if (CresceVendasBLL.errorHistory.isNotEmpty())
                {
                    groupBoxErros.Visibility = svErrorCresceVendas.Visibility = lblErrosCresceVendas.Visibility = (true ? Visibility.Visible : Visibility.Collapsed);
                }
            }
        }
    }
}

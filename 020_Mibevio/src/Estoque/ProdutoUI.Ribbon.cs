/*
 * Handlers for the ribbon and tabs act on the product held in obj. Each one catches any exception
 * and shows its message in bStatus, so no error leaves a handler. The fiscal cleanup keeps a
 * single BackgroundWorker in workerImendes and reuses it. Its background step records any failure
 * in erroWorkerImendes, which the completion step reads before reloading the product by code and
 * refilling the form. The last-purchase copy writes the focused row's tax values onto the other
 * non-deleted rows, saves them together and rebinds the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using MibeVio.Estoque.ProdutoUIs;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// Handlers of the product register that its template wiring (OnApplyTemplate) names: help,
    /// the ideal/minimum stock calculation, the fiscal cleanup (IMendes), the GTIN lookup and the
    /// last-purchase data tab.
    /// </summary>
    public partial class ProdutoUI
    {
        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => CommonBLL.openLinkBrowser("https://help.example/publico/");

        /// <summary>The batch calculation's window for this product; the stock grid is read again after it.</summary>
        private void biCalcularEstoqueMinimoIdeal_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The validation runs first, so if it throws, the dialog never opens.
                // fillEstoqueMinimo runs only after the modal dialog closes, so the grid shows
                // what that window stored.
                isValidForGrafico();
                new ProdutoUICalcularEstoqueLote(obj) { Owner = this }.ShowDialog();
                fillEstoqueMinimo();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Sends the product to the IMendes fiscal cleanup in the background (as the XML import
        /// does for its products) and shows it again, as stored, when done.
        /// </summary>
        private void btnHigienizadorFiscal_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A product with an empty Ide is rejected before any configuration is read or any
                // worker is created.
                if (obj.Ide.isEmpty()) throw new ExceptionFP("Grave ou encontre um produto para a higienização fiscal.");
                // The worker and its handlers are built only on the first click. Later clicks skip
                // the bridge configuration reload and the isValidRunImendes check.
                if (workerImendes == null)
                {
                    Login.get.Bridge = BLL.Configs.Bridge_ConfigBLL.get(false);
                    BLL.Imendes.ImendesBLL.isValidRunImendes();
                    workerImendes = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                    workerImendes.DoWork += (s, a) =>
                    {
                        // The error text is cleared at the start of every run, so a failure from
                        // an earlier run cannot appear in this run's status.
                        erroWorkerImendes = string.Empty;
                        try
                        {
                            // The worker is passed in with the purchase and sale operations from
                            // the bridge configuration. The product goes in as a one-item list.
                            new BLL.Imendes.ImendesBLL().runSyncImendes(workerImendes, Login.get.Bridge.OperacaoCompraImendes, Login.get.Bridge.OperacaoVendaImendes,
                                Util.VersionMibeVio.version(), new List<Produto> { obj });
                        }
                        catch (Exception ex)
                        {
                            // The exception is caught inside DoWork. The completion handler
                            // therefore judges the outcome by this string alone, not by the
                            // event's Error.
                            erroWorkerImendes = ex.getExceptionMessage();
                        }
                    };
                    workerImendes.RunWorkerCompleted += (s, a) =>
                    {
                        // obj.Codigo is read before clearForm runs, and the stored product
                        // replaces obj only after the form is cleared.
                        var produto = ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(obj.Codigo);
                        clearForm();
                        obj = produto;
                        fillForm();
                        bStatus.Content = erroWorkerImendes.isNotEmpty() ? "Higienização fiscal não realizada: " + erroWorkerImendes : "Higienização fiscal concluída";
                    };
                }
                // A click during a run does nothing here. BackgroundWorker throws if
                // RunWorkerAsync is called while it is busy.
                if (workerImendes.IsBusy) return;
                bStatus.Content = "Aguarde, higienização fiscal em andamento...";
                workerImendes.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>Looks the typed barcode up (GTIN query) and fills the name, NCM and CEST the query returns.</summary>
        private void updateGtin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCodigo_EAN.Text.isEmpty()) throw new ExceptionFP("Informe o código EAN.");
                var gtin = BLL.NFe.XML.NfConsultarGtinBLL.sendAjustarEan(txtCodigo_EAN.Text);
                // Any status other than the product-found code becomes an error that shows the
                // code and the reason, and no field is filled.
                if (!gtin.CodigoStatus.Equals((int)Entity.Enumerators.DfeEnumerators.RetornoRejeicaoConsultarGtin.PRODUTO_ENCONTRADO__9490))
                    throw new ExceptionFP(gtin.CodigoStatus + " - " + gtin.Motivo);
                txtNome.Text = gtin.NomeProduto.formatMaxLenght(120);
                txtNCM.Text = gtin.Ncm;
                if (gtin.CestCodigo.isNotEmpty())
                {
                    // The CEST is found or saved for this code and NCM and then kept in selCEST.
                    // If the query returns no CEST, the current one stays.
                    selCEST = CestBLL.getOrSaveCestNotExist(gtin.CestCodigo, gtin.Ncm);
                    txtCEST.Text = selCEST.Codigo;
                }
                bStatus.Content = "Dados do GTIN preenchidos.";
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>The last-purchase group of the ribbon shows only on that tab.</summary>
        private void tabImpostoDetalhe_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e) =>
            rpgDadoUltimaCompra.IsVisible = e.NewSelectedItem is DXTabItem tab && LogicalTreeHelper.FindLogicalNode(tab, gcDadoUltimaCompra.Name) != null;

        /// <summary>The focused last-purchase row's values go to the product's other branch rows, saved as entered by hand.</summary>
        private void btnAlterarTodoDadoUltimaCompra_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The pattern match rejects a null current item as well as an item of any other
                // type.
                if (!(gcDadoUltimaCompra.CurrentItem is ProdutoUltimaCompra origem)) throw new ExceptionFP("Selecione um registro.");
                PermissionValidatorBLL.valPermissao(Tela.Produto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);
                // Only non-deleted rows other than the origin are changed and saved. The origin
                // row itself is not written.
                var outros = dadosUltimaCompra.Where(i => i.Status.isNotApagado() && !i.Ide.Equals(origem.Ide)).ToList();
                foreach (var item in outros)
                {
                    item.Data = origem.Data;
                    item.BaseStRetido = origem.BaseStRetido;
                    item.ValorIcmsSubstituto = origem.ValorIcmsSubstituto;
                    item.ValorIcmsStRetido = origem.ValorIcmsStRetido;
                    item.PercentualIcmsSt = origem.PercentualIcmsSt;
                    item.BaseFcpStRetido = origem.BaseFcpStRetido;
                    item.PercentualFcpStRetido = origem.PercentualFcpStRetido;
                    item.ValorFcpStRetido = origem.ValorFcpStRetido;
                    // Guid.Empty detaches each copied row from a movement record.
                    item.Movimento__Ide = Guid.Empty;
                }
                ProdutoUltimaCompraBLL.saveTransaction(outros);
                // The grid is rebound to a new list of the non-deleted rows so it shows the copied
                // values.
                gcDadoUltimaCompra.ItemsSource = dadosUltimaCompra.Where(i => i.Status.isNotApagado()).ToList();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}

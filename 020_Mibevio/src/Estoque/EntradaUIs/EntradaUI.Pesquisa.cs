/*
 * Fills the stock-entry window from the movement held in selObject and handles the lookups for
 * supplier, operation and product. Each lookup path works the same way: a Down-arrow key, a search
 * button or leaving the field sets selObject's Cli_For or Operacao, or selProduto, and then calls
 * the matching fill method to redraw the controls. The fill methods for client and operation also
 * set blnAlterado. Window-level shortcuts send F2–F6 and Alt+D to save, financial, print, clear,
 * label and discount actions. Grade products can open a grade picker; when several grades are
 * picked, each becomes its own item through MovimentoBLL while a splash screen shows progress.
 * Most handlers show ExceptionFP messages in the status bar and other exceptions in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using MibeVio.CRM;
using MibeVio.Estoque.ProdutoUIs;
using MibeVio.Estoque.VarianteUIs;
using Util.Extensions;
using Util.Exceptions;
using Util.CustomClasses;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using BLL;
using Entity.Enumerators;

using MibeVio.Configuracoes.OperacaoUIs;

namespace MibeVio.Estoque.EntradaUIs
{
    public partial class EntradaUI : ThemedWindow
    {
        private void fillIconEfetivado()
        {
            lockFormIfEfetivado();
            // A movement that was later reversed uses Desefetivado_Data in both tooltips,
            // including the financial one, and uses different icons from the effected case. This
            // method only makes icons visible and never collapses them.
            if (selObject.Desefetivado)
            {
                if (selObject.isAllEstoqueDesefetivado())
                {
                    imgEfetivado_Estoque.Visibility = Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Business Objects\\BO_Price_Item.svg"));
                    imgEfetivado_Estoque.ToolTip = "Desefetivado Estoque em " + selObject.Desefetivado_Data.toStringDateTimeOrEmpty();
                }
                if (selObject.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Outlook Inspired\\BuyNow.svg"));
                    imgEfetivado_Financ.ToolTip = "Desefetivado Financeiro em " + selObject.Desefetivado_Data.toStringDateTimeOrEmpty();
                }
            }
            else
            {
                if (selObject.isAllEstoqueEfetivado())
                {
                    imgEfetivado_Estoque.Visibility = Visibility.Visible;
                    imgEfetivado_Estoque.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Business Objects\\BO_Security_Permission_Type.svg"));
                    // The stock tooltip shows the latest Efetivado_Estoque_Data among
                    // ProdutosOnlyEntradaSaida, taken with Max.
                    imgEfetivado_Estoque.ToolTip = "Efetivado Estoque em " + selObject.ProdutosOnlyEntradaSaida.Max(i => i.Efetivado_Estoque_Data).toStringDateTimeOrEmpty();
                }
                if (selObject.EfetivadoFinanceiro)
                {
                    imgEfetivado_Financ.Visibility = Visibility.Visible;
                    imgEfetivado_Financ.Source = WpfSvgRenderer.CreateImageSource(DXImageHelper.GetImageUri("SvgImages\\Icon Builder\\Travel_CurrencyExchange.svg"));
                    imgEfetivado_Financ.ToolTip = "Efetivado Financeiro em " + selObject.EfetivadoFinanceiroData.toStringDateTimeOrEmpty();
                }
            }
        }

        private void fillDocFiscais()
        {
            // An empty NFe_Identificador means no electronic invoice is linked, so both the layout
            // group and the ribbon page for its data are hidden.
            if (selObject.NFe_Identificador.Equals(Guid.Empty))
            {
                lycNFe.Visibility = Visibility.Collapsed;
                rpgDadosNFe.IsVisible = false;
            }
            else
            {
                lycNFe.Visibility = Visibility.Visible;
                // The "###,###,###" format adds group separators from the current culture, for
                // example 1234567 becomes "1,234,567" under an invariant culture, and a zero note
                // number gives an empty string.
                txtNumNFe.Text = selObject.NFe.Numero_Nota.ToString("###,###,###");

                // This empty brush, with no gradient stops, is what gets applied when NFe_Situacao
                // matches none of the codes below.
                System.Windows.Media.LinearGradientBrush backgroundColor = new System.Windows.Media.LinearGradientBrush();
                // The situation is compared as one-character strings. The last branch instead
                // compares it with the description text of the Denegada enum value.
                if (selObject.NFe.NFe_Situacao.Equals('A'.ToString()))
                {
                    // Each gradient runs from the centre (0.5, 0.5) to the bottom edge (0.5, 1),
                    // so the upper half is padded with the first colour.
                    backgroundColor = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(44, 79, 37), System.Windows.Media.Color.FromRgb(69, 112, 63), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (selObject.NFe.NFe_Situacao.Equals('P'.ToString()))
                {
                    backgroundColor = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(255, 175, 75), System.Windows.Media.Color.FromRgb(255, 146, 10), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (selObject.NFe.NFe_Situacao.Equals('C'.ToString())) //Cancelado
                {
                    backgroundColor = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(242, 0, 0), System.Windows.Media.Color.FromRgb(201, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (selObject.NFe.NFe_Situacao.Equals('I'.ToString()))
                {
                    //Inutilizado
                    backgroundColor = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(69, 72, 77), System.Windows.Media.Color.FromRgb(0, 0, 0), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));
                }
                else if (selObject.NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.Denegada.toStringDescription()))
                {
                    //denegada negada
                    backgroundColor = new System.Windows.Media.LinearGradientBrush(System.Windows.Media.Color.FromRgb(0, 0, 200), System.Windows.Media.Color.FromRgb(0, 0, 255), new System.Windows.Point(0.5, 0.5), new System.Windows.Point(0.5, 1));

                }

                // One brush instance is shared by all four elements, so the borders and the
                // backgrounds always show the same colour.
                borderNFe.BorderBrush = backgroundColor;
                borderNumNFe.BorderBrush = backgroundColor;
                txtNFe.Background = backgroundColor;
                txtNumNFe.Background = backgroundColor;

                rpgDadosNFe.IsVisible = true;

                // The ribbon item gets the raw note number, unlike txtNumNFe above, which is
                // formatted.
                biNumeroNFe.Content = selObject.NFe.Numero_Nota;
                biStatusNFe.Content = selObject.NFe.getNFe_Situacao;
            }
        }

        private void biFinanceiro_ItemClick(object sender, ItemClickEventArgs e)
        {
            callFinanceiro();
        }

        private void biNovo_ItemClick(object sender, ItemClickEventArgs e)
        {
            clearForm();
            txtOperacao.Focus();
        }

        /// <summary>
        /// Only F3 and Alt+D set e.Handled. The other keys keep routing after their action runs.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                saveForm(false);
            }
            else if (e.Key == Key.F3)
            {
                callFinanceiro();
                e.Handled = true;
            }
            else if (e.Key == Key.F4)
            {
                printTicketTermica();
            }
            else if (e.Key == Key.F5)
            {
                clearForm();
                txtOperacao.Focus();
            }
            else if (e.SystemKey == Key.D && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                e.Handled = true;
                callDesconto();
            }
            else if (e.Key == Key.F6)
                callPrintEtiquetas();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // An empty sequence label starts focus on the operation field. Otherwise focus goes to
            // the client field.
            if (string.IsNullOrEmpty(lblSequencia.Label.ToString()))
                txtOperacao.Focus();
            else
                txtCliente.Focus();
        }

        private void DXRibbonWindow_ContentRendered(object sender, EventArgs e)
        {
            // The XML import waits until the window content has rendered. It runs when either the
            // access key or the XML text is set, and both values are passed on.
            if (chaveXmlImport.isNotEmpty() || XmlImport.isNotEmpty())
                importXML( chaveXmlImport, XmlImport);
        }
        private void fillCliente()
        {
            // The code box stays blank when the client has an empty Ide, which is the case for the
            // blank Cli_For set on an empty entry.
            txtCliente.EditValue = selObject.Cli_For.Ide.isNotEmpty() ? selObject.Cli_For.Codigo.ToString() : string.Empty;
            lblCliente__Nome.Label = selObject.Cli_For.Nome;
            blnAlterado = true;
            // A client with a mandatory price table forces that table into cbxTabela and locks the
            // combo. Find returns null if the table is not in selTabelaPreco. Nothing in this
            // method unlocks the combo again.
            if (!selObject.Cli_For.Tabela_Obrigatoria.Ide.Equals(Guid.Empty))
            {
                cbxTabela.SelectedItem = selTabelaPreco.Find(i => i.Ide.Equals(selObject.Cli_For.Tabela_Obrigatoria.Ide));
                cbxTabela.IsEnabled = false;
            }

            verificaVendedorObrigatorio();
        }

        private void verificaVendedorObrigatorio()
        {
            // A Codigo of 0 means the client has no mandatory seller. The seller is only applied
            // while the movement is neither effected nor stock-effected.
            if (!selObject.Cli_For.Vendedor_Obrigatorio.Codigo.Equals(0) && !selObject.Efetivado && !selObject.EfetivadoEstoque)
            {
                MovimentoBLL.alteraVendedorObrigatorio(selObject, true, configTela.HabilitarVendedor2);
                fillFuncionario();
            }
            // Both seller fields stay editable when the client has no mandatory seller, or when
            // the logged-in user has the Altera_Vendedor_Obrigatorio_Cliente permission.
            fieldVendedor.IsEnabled = fieldVendedor2.IsEnabled = selObject.Cli_For.Vendedor_Obrigatorio.Ide.isEmpty() || BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Altera_Vendedor_Obrigatorio_Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, Entity.Login.get.User);
        }


        private void fillNota()
        {
            cbTipoNF.selectIndexFromIntValue(selObject.Nota_Entrada_Modelo);
            txtSerie.EditValue = selObject.Nota_Entrada_Serie;
            txtNota.EditValue = selObject.Nota_Entrada;
            // Default dates are shown as empty text instead of the default DateTime value.
            if (selObject.Nota_Entrada_Emissao.isNotDefaultDate())
                txtData_Original.EditValue = selObject.Nota_Entrada_Emissao;
            else
                txtData_Original.Text = string.Empty;

            if (selObject.NotaEntradaRecebimento.isNotDefaultDate())
                txtNotaEntradaRecebimento.EditValue = selObject.NotaEntradaRecebimento;
            else
                txtNotaEntradaRecebimento.Text = string.Empty;
        }



        private void callSearchCliente(string start_filtro)
        {
            // The dialog result is not checked. selObject.Cli_For is taken from
            // tela.selectedObject in every case and then redrawn.
            using (Cliente_SearchUI tela = new Cliente_SearchUI(start_filtro, Entity.Cli_For.TIPO.FORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS, null,true))
            {
                bool? result = tela.ShowDialog();
                selObject.Cli_For = tela.selectedObject;
                fillCliente();
            }
        }
        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow opens the supplier search, using the current text as the starting filter.
            if (e.Key == Key.Down)
                callSearchCliente(txtCliente.getStringValue());
        }

        private void newCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window is created with true and works the same way as the search: its
                // selectedObject becomes the client, whatever the dialog result.
                using (ClienteUI tela = new ClienteUI(true))
                {
                    bool? result = tela.ShowDialog();
                    selObject.Cli_For = tela.selectedObject;
                    fillCliente();
                }

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            callSearchCliente(txtCliente.getStringValue());
        }

        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty field resets the client to a blank Cli_For. A different code reloads the
            // client through Cli_ForBLL. The same code keeps the loaded object and skips the
            // lookup. fillCliente runs in all three cases.
            if (txtCliente.getStringValue().isEmpty())
                selObject.Cli_For = new Cli_For();
            else if (txtCliente.getLongValue() != selObject.Cli_For.Codigo)
                selObject.Cli_For = Cli_ForBLL.get(txtCliente.getLongValue());
            fillCliente();
        }



        public void fillOperacao()
        {
            txtOperacao.Text = selObject.Operacao.Codigo.ToString();
            lblOperacao__Nome.Label = selObject.Operacao.Nome;
            blnAlterado = true;
            // The Financeiro button and its status message are only updated for a non-zero code.
            // An operation with code 0 leaves them as they were.
            if (!string.IsNullOrEmpty(txtOperacao.Text) && !txtOperacao.Text.Equals("0"))
            {
                if (selObject.Operacao.Financeiro)
                {
                    bStatus.Content = "";
                    biFinanceiro.IsEnabled = true;
                }
                else
                {
                    bStatus.Content = "O botão 'Financeiro' foi desabilitado, pois esta operação não permite movimentação financeira.";
                    biFinanceiro.IsEnabled = false;
                }
            }
            // Code 0 blanks the text box. Otherwise existing items are redrawn under the new
            // operation.
            if (selObject.Operacao.Codigo == 0)
                txtOperacao.Text = "";
            else if (selObject.Produtos.Any())
            {
                fillListProdutos();
            }


            // The commission client groups appear only for DEVOLUCAO_COMPRA operations, each also
            // gated by its own configTela flag.
            lgpClientesComissao1.Visibility = configTela.HabilitarClienteComissionado1 && selObject.Operacao.Tipo.Equals(Operacao.TIPO.DEVOLUCAO_COMPRA.toStringDescription()) ? Visibility.Visible : Visibility.Collapsed;
            lgpClientesComissao2.Visibility = configTela.HabilitarClienteComissionado2 && selObject.Operacao.Tipo.Equals(Operacao.TIPO.DEVOLUCAO_COMPRA.toStringDescription()) ? Visibility.Visible : Visibility.Collapsed;

            // For customer returns the IPI column headers are renamed to their return wording.
            if (selObject.isDevolucaoCliente())
            {
                colBaseIPI.Header = "Base IPI Devol";
                colValorIPI.Header = "IPI Devol";
            }
            else
            {
                colBaseIPI.Header = "Base IPI";
                colValorIPI.Header = "Valor IPI";
            }

        }
        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                // The search is limited by the 'E' argument, and its selected object is assigned
                // without checking the dialog result.
                using (OperacaoSearchUI tela = new OperacaoSearchUI(start_filtro, 'E'.ToString(), "", false, null, false))
                {
                    bool? result = tela.ShowDialog();
                    selObject.Operacao = tela.selectedObject;
                    fillOperacao();
                }


            }
            catch (Exception e)
            {
                // Unlike the other lookups, every exception here, of any type, goes to the status
                // bar.
                bStatus.Content = e.getExceptionMessage();
            }
        }
        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            callSearchOperacao(txtOperacao.Text);
        }
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
                callSearchOperacao(txtOperacao.Text);
        }

        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtOperacao.Text))
                {
                    int codigo;
                    // Numeric text is first checked with FuncionarioBLL.validOperacao against the
                    // logged-in user, and only then loaded as an ENTRADA operation. Non-numeric or
                    // empty text resets to a blank Operacao.
                    if (int.TryParse(txtOperacao.Text, out codigo))
                    {
                        FuncionarioBLL.validOperacao(Login.get.User, txtOperacao.getIntValue());
                        selObject.Operacao = OperacaoBLL.get(txtOperacao.getIntValue(), OperacaoTipoEntradaSaidaEnumerator.ENTRADA, "");
                    }
                    else
                        selObject.Operacao = new Operacao();
                }
                else
                    selObject.Operacao = new Operacao();
                fillOperacao();
            }
            catch (ExceptionFP ex)
            {
                // When validation or loading fails, the operation is reset and redrawn before the
                // message is shown, so the field never keeps a code that was not accepted.
                selObject.Operacao = new Operacao();
                fillOperacao();
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                selObject.Operacao = new Operacao();
                fillOperacao();
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void callSearchProduto(string start_filtro)
        {
            // The product search is scoped to the Ide of the price table selected in cbxTabela.
            using (ProdutoSearchUI produtoUISearch = new ProdutoSearchUI(start_filtro, superBuscaProdutoParameter, Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.ENTRADA, false, cbxTabela.toObj<TabelaPreco>().Ide))
            {
                produtoUISearch.ShowDialog();
                selProduto = produtoUISearch.selectedObject;
                // The code box gets the branch's standard code of the chosen product, and the
                // dialog result is not checked.
                txtCodigo.Text = selProduto.getCodigo_PadraoFilial.ToString();
                fillItem();
            }
        }

        private void newProduto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ProdutoUI tela = new ProdutoUI())
                {
                    // ShowDialog returns a nullable bool. The product is only taken when the
                    // dialog returns true.
                    bool result = (bool)tela.ShowDialog();
                    if (result)
                    {
                        selProduto = tela.obj;
                        txtCodigo.Text = selProduto.Codigo;
                        fillItem();
                    }
                }

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void txtCodigo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(System.Windows.Input.Key.Down))
                    callSearchProduto(txtCodigo.getStringValue());
                else if (e.Key.Equals(System.Windows.Input.Key.Up))
                {
                    // Up arrow looks up the typed code directly. A grade product opens the grade
                    // picker, a variant fills the item, and a found product of neither kind does
                    // nothing.
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.getStringValue());
                    if (selProduto.Ide.isNotEmpty())
                    {
                        if (selProduto.isGrade())
                            callGradeProduto();
                        else if (selProduto.isVariante())
                            fillItem();
                    }
                    else
                        throw new ExceptionFP("Não foi possível encontrar um produto com esse código digitado");
                }
            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void callGradeProduto()
        {
            using (ProdutosUI_SearchGrade tela = new ProdutosUI_SearchGrade(selProduto, true, 0,true))
            {
                // Closing the picker without confirming throws ExceptionFP, which is caught by
                // txtCodigo_PreviewKeyDown.
                if (tela.ShowDialog().Value)
                {
                    // In grade display mode, exactly one chosen grade goes through the single-item
                    // path. Any other count, including zero, goes through the multi-item path, and
                    // an empty list adds nothing.
                    if (tela.configTela.ModoExibicaoGrade)
                    {
                        if (tela.produtoSearchGradeParameter.ListProdutoGradeToEntrada.Count.Equals(1))
                        {
                            selProduto = tela.selProduto;
                            addProdutoGrade();
                        }
                        else
                            addMultiplosProdutoGrade(tela.produtoSearchGradeParameter.ListProdutoGradeToEntrada);
                    }
                    else
                    {
                        // In the other mode only the chosen product is loaded, and the user then
                        // finishes the item by hand.
                        selProduto = tela.selProduto;
                        fillItem();
                    }
                }
                else
                    throw new ExceptionFP("Produto de grade pressione seta para cima para escolher a grade");
            }
        }

        private void addProdutoGrade()
        {
            // fillItem(false) has to run first so the unit price box holds the product's price
            // before the totals are worked out.
            fillItem(false);
            decimal qtde = selProduto.SelectedGrade.qtdeEntrada;
            txtQtdeTotal.EditValue = txtQtde.EditValue = qtde;
            // Both totals are quantity times unit price, for example 3 × 12.50 = 37.50.
            txtValor_Final.EditValue = txtValor_Total.EditValue = qtde * txtValor_Unit.getDecimalValue();
            txtQtde.Focus();
            txtQtde.SelectAll();
        }
        private void addMultiplosProdutoGrade(List<ProdutoGrade> listProdutoGradeToEntrada)
        {
            try
            {
                TabelaPreco selectedItemTabela = (TabelaPreco)cbxTabela.SelectedItem;
                // The price is read once from the starting product and the selected table and used
                // for every grade. IPI is fixed at zero and the multiplier at 1.
                decimal preco = selProduto.getPrecoTabela(selectedItemTabela); decimal ipi = 0.00m, multiplicador = 1;
                
                int x = 0;
                App.initializeSplashScreen("Finalizando processo de lançamento...");
                foreach (ProdutoGrade produtoGrade in listProdutoGradeToEntrada)
                {
                    x++;
                    // Each grade works on its own deep clone, so setting SelectedGrade on one item
                    // does not change the items already added.
                    selProduto = selProduto.deepCloneByExpressionTree();
                    selProduto.SelectedGrade = produtoGrade;

                    // For products with a factor, the quantity is converted in place on
                    // produtoGrade before saving, so the purchase is recorded in the factor's
                    // unit.
                    if (selProduto.Fator.isGreaterThanZero())
                        produtoGrade.qtdeEntrada = selProduto.getQtdeConvertidaViaFator(selProduto.getQtdeFator(produtoGrade.qtdeEntrada)); //Para salvar a compra com a devida unidade de fator

                    // The splash text counts the items, for example "item 2 de 5".
                    if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                        DevExpress.Xpf.Core.DXSplashScreen.SetState("Finalizando processo de lançamento... item " + x + " de " + listProdutoGradeToEntrada.Count);
                    MovimentoBLL.addItemForEntrada(selObject, selProduto, selObject.Vendedor, configTela, produtoGrade.qtdeEntrada, preco, ipi, strComplemento, (TabelaPreco)cbxTabela.SelectedItem, multiplicador, false, false, ideMovimentoProdutoParaAtualizar, selObject.Vendedor2);
                    // The pending edit Ide is cleared after each add.
                    clearIdeMovimentoProdutoParaEdicao();
                }
                
                // The item list is redrawn once after the loop, not after each item.
                fillListProdutos();
                CommonVr.hideSplashScreen();
                clearProduto();
            }
            catch (Exception ex)
            {
                // The splash screen is closed before the exception is rethrown, so a failed batch
                // does not leave it open.
                CommonVr.hideSplashScreen();
                throw ex;
            }
        }

        private bool callVariacaoProduto(Produto produto)
        {
            using (VariacoesUISearch tela = new VariacoesUISearch(selProduto, ((TabelaPreco)cbxTabela.SelectedItem).Ide))
            {
                // The dialog result is stored in isWindowClosing and also returned. A cancel
                // clears the code box, and a confirm loads the chosen variant's code.
                isWindowClosing = tela.ShowDialog().Value;
                if (!isWindowClosing)
                    txtCodigo.EditValue = string.Empty;
                else
                {
                    selProduto = tela.selProduto;
                    txtCodigo.EditValue = selProduto.Codigo;
                }
                return isWindowClosing;
            }
        }

        private void txtCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The _handler flag skips exactly one LostFocus and then resets itself.
                if (_handler)
                {
                    _handler = false;
                    return;
                }

                // Blank or whitespace-only text resets selProduto to a new Produto, so fillItem
                // clears the item fields. Otherwise the product is looked up by the code as typed.
                if (txtCodigo.getStringValue().Trim().isNotEmpty())
                {
                    selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.Text);
                    fillItem();
                }
                else
                {
                    selProduto = new Produto();
                    fillItem();
                }

            }
            catch (ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void searchCodigo_Click(object sender, RoutedEventArgs e)
        {
            
            // The search button opens the product search with the current code text as its filter.
            callSearchProduto(txtCodigo.Text);
        }
    }
}

/*
 * Event handlers for the goods-entry window, handling item editing, tax entry, commission clients,
 * salespeople, order checking and receipt dates. Most handlers wrap their work in try/catch and
 * show the exception message in bStatus instead of letting it leave the handler. They share window
 * state: selObject (the current Movimento), selProduto, strComplemento,
 * ideMovimentoProdutoParaAtualizar and the blnAlterado flag, which the fill methods set to true. A
 * common pattern is to open a modal window, copy its result back into selObject, and then refresh
 * the screen with fillForm or fillListProdutos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BLL;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MibeVio.CRM;
using MibeVio.Comercial;
using MibeVio.Comercial.AcertoEmprestimoUIs;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.EntradaUIs.ClubCotacaoUIs;
using MibeVio.Estoque.EntradaUIs.PedidoUIs;
using MibeVio.Estoque.Relatorios.PedidosUIs;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using MovimentoBLL = BLL.MovimentoBLL;

namespace MibeVio.Estoque.EntradaUIs
{
public partial class EntradaUI : DevExpress.Xpf.Core.ThemedWindow
{
    private void biAbrirProduto_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
    {
        try
        {
            validSelectedRow();
            // Only the first selected row handle is used. GetSelectedRowHandles returns an Array,
            // so the handle goes through GetValue(0), ToString and int.Parse before GetRow gives
            // back the bound item, which is then cast to Movimento_Produto.
            object row = tableView1.Grid.GetRow(int.Parse(((TableView)tableView1).Grid.GetSelectedRowHandles().GetValue(0).ToString()));
            var movimentoProduto = row as Movimento_Produto;

            // The product is reloaded by its Codigo rather than reusing the Produto object held by
            // the row. The new window opens modeless, so this window stays usable.
            ProdutoUI janela = new ProdutoUI(BLL.ProdutoBLL.getFullProdutoAndMarcarPrecosComoNaoAlterados(movimentoProduto.Produto.Codigo));
            janela.Show();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void biAbrirCliente_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            // An empty Ide on the movement's Cli_For means no supplier is set. In that case
            // nothing opens and only the status message is shown.
            if (selObject.Cli_For.Ide.Equals(Guid.Empty))
                throw new ExceptionFP("Selecione um fornecedor");

            ClienteUI cliUi = new ClienteUI(Cli_ForBLL.get(selObject.Cli_For.Ide), true, true, false);
            cliUi.ShowDialog();

            // After the modal client window closes, the record is read again by Ide so that edits
            // made there show up in the movement and in the name label.
            selObject.Cli_For = Cli_ForBLL.get(selObject.Cli_For.Ide);
            lblCliente__Nome.Label = selObject.Cli_For.Nome;

            // The log entry records the user's Apelido, the client Ide and the movement Ide. It
            // uses Tela.Saida even though this is the entry window.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, string.Format("Funcionário {0} acessou a tela de edição dos dados do cliente: {1} no movimento: {2}", Login.get.copyUser.Apelido, selObject.Cli_For.Ide, selObject.Ide),
                Tela.Saida, selObject.Ide);
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void btnComplemento_Click(object sender, RoutedEventArgs e)
    {
        using (var complemento = new SaidaUI_Complemento(strComplemento, selProduto.Obs))
        {
            complemento.ShowDialog();
            // The complement dialog is disposed by the using block only after its text has been
            // copied into strComplemento. strComplemento is the value later passed to
            // addItemForEntrada.
            strComplemento = complemento.strComplemento;
        }
    }

    private void btnAlteraImposto_Click(object sender, RoutedEventArgs e) => callAlteraImpostos();

    private void callDataAcertoEmprestimo()
    {
        AcertoEmprestimoUI_DataAcerto dataAcerto = new AcertoEmprestimoUI_DataAcerto(selObject);
        dataAcerto.ShowDialog();

        // This check reads selObject before it is replaced by the dialog's selObject. It throws
        // only when the date is still the default and the operation is a loan. The exception
        // reaches the caller, which is biDataAcertoEmprestimo_ItemClick.
        if (selObject.DataAcerto.isDefaultDate() && selObject.Operacao.isEmprestimo())
            throw new ExceptionFP("É necessário informar a data de acerto para operações do tipo empréstimo");

        selObject = dataAcerto.selObject;
        fillListProdutos();
    }

    private void biDataAcertoEmprestimo_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            callDataAcertoEmprestimo();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void grbSequencia_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        callSearchSeq();
    }

    public void callSearchSeq()
    {
        bStatus.Content = string.Empty;

        try
        {
            // The search is tied to this window through Owner. The product-recalculation setting
            // is read from the output configuration each time the search opens.
            Venda_RapidaUI_Sequencia sequencia = new Venda_RapidaUI_Sequencia(Venda_RapidaUI_Sequencia.TIPO_BUSCA_SEQUENCIA.MIBEVIO, null, BLL.Configs.Saida_ConfigBLL.get().Recalcular_Produtos_Movimento)
            {
                Owner = this
            };

            bool? resultado = sequencia.ShowDialog();

            // ShowDialog returns a nullable bool. Only an explicit true loads the chosen movement;
            // false or null leaves the form unchanged.
            if (resultado.HasValue && resultado.Value)
            {
                // The validation runs before selObject is assigned, so a movement that cannot be
                // loaded as an entry throws and the current movement stays on screen.
                MovimentoBLL.isValidCarregarMovimentoTipoEntrada(sequencia.movimento);
                selObject = sequencia.movimento;
                fillForm(selObject);
            }
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
        finally
        {
            // The finally block closes any DXSplashScreen still showing, whether the search
            // succeeded, was cancelled or threw.
            if (DXSplashScreen.IsActive)
                DXSplashScreen.Close();
        }
    }

    private void biImportProdutosOutroMovimento_ItemClick(object sender, ItemClickEventArgs e) => importProdutos();

    private void importProdutos()
    {
        try
        {
            // The import is validated before the window opens. listMovimentosImportados goes into
            // the import window and is read back from it afterwards, so the list of
            // already-imported movements carries over between imports.
            MovimentoBLL.validImportProdutos(selObject);
            EntradaUIImportProdutos importProd = new EntradaUIImportProdutos(selObject, listMovimentosImportados);
            importProd.ShowDialog();

            listMovimentosImportados = importProd.listMovimentosImportados;

            fillListProdutos();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void callAlteraImpostos()
    {
        //Guarda o movimento para caso de erro restaura-lo
        Movimento movimentoSalvoCopia = DeepCopyByExpressionTrees.deepCloneByExpressionTree<Movimento>(selObject, null);

        try
        {
            bStatus.Content = string.Empty;
            // The same check runs for the current movement and product before anything is added.
            checkFaturamentoPendente(selObject, selProduto);

            Movimento mov = selObject;
            Produto produto = selProduto;
            var vendedor = selObject.Vendedor;

            var configs = configTela;
            decimal qtde = txtQtdeTotal.getDecimalValue();
            decimal valor = txtValor_Unit.getDecimalValue();
            decimal descPerc = txtDesc_Valor.getDecimalValue();
            var comp = strComplemento;
            TabelaPreco tabela = (TabelaPreco) cbxTabela.SelectedItem;
            decimal caixasCom = txtCaixasCom.getDecimalValue();
            // The quantity is taken from txtQtdeTotal, and the box count is always marked as used.
            // The unit value is always treated as not including tax.
            bool usarCaixasCom = true;
            bool valorComImposto = false;
            var vendedor2 = selObject.Vendedor2;

            // When ideMovimentoProdutoParaAtualizar holds an existing item's Ide, set by
            // fillItemEdicao, that item is passed for update. Otherwise it holds Guid.Empty.
            var movProd = MovimentoBLL.addItemForEntrada(mov, produto, vendedor, configs,
                qtde, valor, descPerc, comp, tabela, caixasCom, usarCaixasCom, valorComImposto, ideMovimentoProdutoParaAtualizar, vendedor2);

            // The Ide is reset right after the add so that the edited item's Ide is no longer
            // passed on the next call to addItemForEntrada.
            clearIdeMovimentoProdutoParaEdicao();

            // The password prompt appears only for products marked ExigeSenha, and only when the
            // permission check on LiberarProdutoComSenha returns true.
            if (selProduto.ExigeSenha && PermissionValidatorBLL.valPermissaoNegativaObrigatoriedadeBool(Tela.LiberarProdutoComSenha, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
                callExigeSenhaUser(Tela.LiberarProdutoComSenha);

            SaidaUILancarImposto saidaUILancarImposto = new SaidaUILancarImposto(movProd, selObject);

            // ShowDialog().Value throws if the result is null. That is caught below, and the
            // backup is restored in that case too.
            if (saidaUILancarImposto.ShowDialog().Value)
            {
                // On confirmation, totals are recalculated before the grid is refilled. The
                // product fields are then cleared and focus returns to the code box for the next
                // item.
                selObject.calcTotais();
                fillListProdutos();

                clearProduto();
                txtCodigo.Focus();

                blnAlterado = true;
            }
            else
                selObject = movimentoSalvoCopia; //Restaura o movimentoSalvo         
        }
        catch (Exception ex)
        {
            selObject = movimentoSalvoCopia; //Restaura o movimentoSalvo
            bStatus.Content = ex.getExceptionMessage();
        }
    }
    
    private void fillClienteComissao1()
    {
        try
        {
            // A Codigo of zero means no commission client is set, so the text box is left empty
            // instead of showing 0. The name label is filled either way.
            txtClienteComissao1.EditValue = selObject.ClienteComissionado1.Codigo.isNotZero() ? selObject.ClienteComissionado1.Codigo.ToString() : string.Empty;
            lblClienteComissao1__Nome.Label = selObject.ClienteComissionado1.Nome;
            blnAlterado = true;
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void searchClienteComissao1_Click(object sender, RoutedEventArgs e) => callSearchClienteComissao1(txtClienteComissao1.DisplayText);

    private void callSearchClienteComissao1(string start_filtro)
    {
        try
        {
            using (Cliente_SearchUI search = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTESEFORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {
                search.Owner = this;
                search.ShowDialog();
                // The search result is assigned without checking for a selection, so whatever
                // selectedObject holds after the dialog closes replaces the current commission
                // client.
                selObject.ClienteComissionado1 = search.selectedObject;
                fillClienteComissao1();
            }
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void txtClienteComissao1_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Pressing the Down arrow opens the search, starting from the text already typed.
        if (e.Key.Equals(Key.Down))
            callSearchClienteComissao1(txtClienteComissao1.DisplayText);
    }

    private void txtClienteComissao1_LostFocus(object sender, RoutedEventArgs e) => clienteComissao1LostFocus();

    private void clienteComissao1LostFocus()
    {
        try
        {
            // The typed code is read as a long and the client is loaded by it. The movement's
            // commission data is then updated through MovimentoBLL before the fields are refilled
            // from the loaded client.
            selObject.ClienteComissionado1 = Cli_ForBLL.get(txtClienteComissao1.getLongValue());
            MovimentoBLL.updateClienteComissao(selObject);
            fillClienteComissao1();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void fillClienteComissao2()
    {
        try
        {
            // This is the same display rule as the first commission client: a zero Codigo shows
            // empty text.
            txtClienteComissao2.EditValue = selObject.ClienteComissionado2.Codigo.isNotZero() ? selObject.ClienteComissionado2.Codigo.ToString() : string.Empty;
            lblClienteComissao2__Nome.Label = selObject.ClienteComissionado2.Nome;
            blnAlterado = true;
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void searchClienteComissao2_Click(object sender, RoutedEventArgs e) => callSearchClienteComissao2(txtClienteComissao2.DisplayText);

    private void callSearchClienteComissao2(string start_filtro)
    {
        try
        {
            using (Cliente_SearchUI search = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTESEFORNECEDOR, Entity.Configs.Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.OUTROS))
            {
                search.Owner = this;
                search.ShowDialog();
                selObject.ClienteComissionado2 = search.selectedObject;
                fillClienteComissao2();
            }
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void txtClienteComissao2_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key.Equals(Key.Down))
            callSearchClienteComissao2(txtClienteComissao2.DisplayText);
    }

    private void txtClienteComissao2_LostFocus(object sender, RoutedEventArgs e) => clienteComissao2LostFocus();

    private void clienteComissao2LostFocus()
    {
        try
        {
            // This mirrors clienteComissao1LostFocus for the second commission client, including
            // the MovimentoBLL.updateClienteComissao call.
            selObject.ClienteComissionado2 = Cli_ForBLL.get(txtClienteComissao2.getLongValue());
            MovimentoBLL.updateClienteComissao(selObject);
            fillClienteComissao2();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void callPrintEtiquetas()
    {
        try
        {
            // The label window receives a one-element list holding only the current movement.
            SaidaUIEtiquetaEntrega janela = new SaidaUIEtiquetaEntrega(new List<Movimento> { selObject }, this, false);
            janela.ShowDialog();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void btnEtiqueta_Click(object sender, ItemClickEventArgs e) => callPrintEtiquetas();

    private void biConferencia_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            // Conference needs a saved sequence, which the code tests as a non-empty sequence
            // label. Unsaved changes also block it unless the movement is already Efetivado.
            if (lblSequencia.Label.ToString().isEmpty())
                throw new ExceptionFP("Grave a sequência antes");

            if (blnAlterado && !selObject.Efetivado)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

            EntradaUIConferencia entradaUiConferencia = new EntradaUIConferencia(selObject);
            entradaUiConferencia.ShowDialog();
        }
        catch (ExceptionFP ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void biSituacao_ItemClick(object sender, ItemClickEventArgs e) => callGerenciarSituacao();

    private void callGerenciarSituacao()
    {
        try
        {
            SaidaUIGerenciarSituacao saidaUi = new SaidaUIGerenciarSituacao(selObject)
            {
                Owner = this
            };

            saidaUi.ShowDialog();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // The handler only sets isWindowClosing and does not cancel the close.
        isWindowClosing = true;
    }

    private void abrirConferenciaPedido()
    {
        try
        {
            // The same two preconditions as biConferencia_ItemClick apply here: a saved sequence,
            // and either no pending changes or an Efetivado movement.
            if (lblSequencia.Label.ToString().isEmpty())
                throw new ExceptionFP("Grave a sequência antes");

            if (blnAlterado && !selObject.Efetivado)
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

            PedidoConferenciaUI pedidoConferenciaUi = new PedidoConferenciaUI(this, selObject);

            pedidoConferenciaUi.ShowDialog();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void biConferenciaPedido_ItemClick(object sender, ItemClickEventArgs e) => abrirConferenciaPedido();

    private void exibirConferenciaPedido()
    {
        try
        {
            // Only purchase-order movements may show the conference columns. Both columns are made
            // visible together in one chained assignment.
            if (selObject.Operacao.isNotPedidoCompra())
                throw new ExceptionFP("O movimento selecionado não é um pedido de compra");

            colQtdeConferenciaPedido.Visible = colDiferencaQtdeConferenciaPedido.Visible = true;
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }


    private void biExibirConferenciaPedido_ItemClick(object sender, ItemClickEventArgs e) => exibirConferenciaPedido();

    private void carregarRelatorioPedidoConferido()
    {
        try
        {
            RelConferenciaPedidoQtdeConferidoParameter param = new RelConferenciaPedidoQtdeConferidoParameter(selObject);
            RelConferenciaPedidoUIResult conferenciaComConferidoUi = new RelConferenciaPedidoUIResult(param);
            conferenciaComConferidoUi.Show();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }
    
    private void biRelatorioPedidoConferido_ItemClick(object sender, ItemClickEventArgs e) => carregarRelatorioPedidoConferido();

    private void tableView1_KeyUp(object sender, KeyEventArgs e)
    {
        // Return commits the grid row being edited and Escape cancels it. The check runs on KeyUp.
        if (e.Key.Equals(Key.Return))
            tableView1.UpdateRow();
        else if (e.Key.Equals(Key.Escape))
            tableView1.CancelRowEdit();
    }

    private void tableView1_RowDoubleClick(object sender, RowDoubleClickEventArgs e) => editarProduto();

    private void biEditarProduto_ItemClick(object sender, ItemClickEventArgs e) => editarProduto();

    public void editarProduto()
    {
        try
        {
            // valPermissao is expected to throw when editing items is not allowed. The catch below
            // then reports it with the complete exception message rather than the short one.
            PermissionValidatorBLL.valPermissao(Tela.PermiteEditarItensMovimento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            
            var ide = Extensions.getIdeFromSelectedItemAndValidateRow(gridControl, "Ide");
            
            // The item is found by the Ide of the selected grid row among
            // ProdutosOnlyEntradaSaida. If it is not there, First throws and the error goes to
            // bStatus.
            Movimento_Produto movimentoProduto = selObject.ProdutosOnlyEntradaSaida.Where(e => e.Ide.Equals(ide)).First();
            
            Movimento_ProdutoBLL.validAlteradoXmlOrEfetivado(movimentoProduto);
            
            selProduto = movimentoProduto.Produto;
            
            // fillItem(false) runs first and fillItemEdicao second, so the edited item's stored
            // values overwrite what fillItem put in the fields.
            fillItem(false);
            fillItemEdicao(movimentoProduto);

            Extensions.selectAllAndFocus(txtQtde);
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getCompleteExceptionMessage();
        }
    }

    private void clearIdeMovimentoProdutoParaEdicao()
    {
        ideMovimentoProdutoParaAtualizar = new Guid();
    }

    private void fillItemEdicao(Movimento_Produto movimentoProduto)
    {
        // Storing the item's Ide here makes the next addItemForEntrada call update this item
        // instead of adding a new one.
        ideMovimentoProdutoParaAtualizar = movimentoProduto.Ide;
        strComplemento = movimentoProduto.Complemento;
        
        // For products bought by price, the value box shows the item's total instead of its unit
        // price.
        txtValor_Unit.EditValue = movimentoProduto.Produto.Compra_Por_Preco ? movimentoProduto.Valor_Total : movimentoProduto.Valor_Unit;
        // The quantity box shows boxes rather than units. For example, Qtde 24 with 6 per box
        // shows 4 here, 6 in txtCaixasCom and 24 in txtQtdeTotal.
        txtQtde.EditValue = movimentoProduto.Qtde / movimentoProduto.getQtde_Caixas_Com;
        txtQtde.Mask = movimentoProduto.Produto.getMaskQtde;
        txtCaixasCom.EditValue = movimentoProduto.getQtde_Caixas_Com;
        txtQtdeTotal.EditValue = movimentoProduto.Qtde;
        txtDesc_Valor.EditValue = movimentoProduto.Desc_Valor;
        txtValor_Total.EditValue = movimentoProduto.Valor_Total;
        txtValor_Final.EditValue = movimentoProduto.Valor_Final;

        // The discount percentage is derived from the values just loaded, so it runs after all
        // fields are set.
        calculaDescontoPercentual();
    }
    
    private void biAjuda_ItemClick(object sender, ItemClickEventArgs e) => AbrirNavegador.padrao("https://docs.example/publico/post/entrada-de-produtos/0f3bb565-5bcd-4a7a-9d17-1d5a60e5aa1c");

    private void biProdutosEncomendados_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            // An empty Ide means the movement has never been found or saved, so the encomenda list
            // is not opened.
            if (selObject.Ide.isEmpty())
                throw new ExceptionFP("Encontre ou grave uma sequência antes");
            
            PermissionValidatorBLL.valPermissao(Tela.VisualizarProdutosEncomendadosNaEntrada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            EntradaUIProdutosEncomenda p = new EntradaUIProdutosEncomenda(selObject.ProdutosOnlyEntradaSaida);
            p.ShowDialog();
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }

    private void biClonarMovimento_ItemClick(object sender, ItemClickEventArgs e) => callClonarMovimento();

    private void callClonarMovimento()
    {
        try
        {
            ClonarMovimentoUI clonarMovimento = new ClonarMovimentoUI(selObject, true);

            if (clonarMovimento.ShowDialog().Value)
            {
                // If the clone is an output movement, it opens in a new SaidaUI window and this
                // form stays as it is. Otherwise the form is cleared and the clone replaces
                // selObject here.
                if (clonarMovimento.movimentoNovo.isSaida())
                {
                    SaidaUI janelaNovaSaida = new SaidaUI(clonarMovimento.movimentoNovo, false);
                    janelaNovaSaida.Show();
                }
                else
                {
                    clearForm();
                    selObject = clonarMovimento.movimentoNovo;
                    fillForm(selObject);
                }
            }
        }
        catch (Exception ex)
        {
            bStatus.Content = ex.getExceptionMessage();
        }
    }
    
    private void biClubCotacao_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            ClubCotacaoUI cotacaoUi = new ClubCotacaoUI(selObject, this.configTela);
            cotacaoUi.ShowDialog();
            // The form is refilled after the quotation window closes, since that window received
            // selObject and this window shows whatever selObject holds.
            fillForm(selObject);
        }
        catch (Exception ex)
        {
            bStatus.setExceptionMessage(ex);
        }
    }

    private void fillFuncionario()
    {
        fieldVendedor.Funcionario = selObject.Vendedor;
        blnAlterado = true;
        // Refilling the first salesperson also refills the second, so both fields match selObject.
        fillVendedor2();
    }

    private void fieldVendedor2_FuncionarioChanged()
    {
        try
        {
            bStatus.resetContent();
            FuncionarioBLL.verificaVendedorInativo(this.fieldVendedor2.Funcionario);
            // The field's value is copied into selObject before the inactive check. If the
            // salesperson is inactive, the movement gets an empty view model and the exception
            // message is shown after the field has been refilled.
            selObject.Vendedor2 = fieldVendedor2.toFuncionarioForComissao();

            if (selObject.Vendedor2.Inativo)
            {
                selObject.Vendedor2 = new FuncionarioForComissaoViewModel();
                fillVendedor2();

                throw new ExceptionFP("Vendedor2 informado está inativo");
            }

            fillVendedor2();
            fillListProdutos();
        }
        catch (Exception ex)
        {
            // On any failure the second salesperson is cleared in both the field and the movement.
            this.fieldVendedor2.clearContent();
            selObject.Vendedor2 = new FuncionarioForComissaoViewModel();
            bStatus.setExceptionMessage(ex);
        }
    }

    private void fillVendedor2()
    {
        this.fieldVendedor2.fromFuncionarioForComissao(this.selObject.Vendedor2);
        blnAlterado = true;
    }

    private void fieldVendedor_FuncionarioChanged()
    {
        try
        {
            bStatus.resetContent();

            // The change is refused only when the user lacks the permission and the client has a
            // required salesperson, which the code tests as a non-zero Codigo.
            if (!PermissionValidatorBLL.valPermissaoBool(Tela.Altera_Vendedor_Obrigatorio_Cliente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                    Login.get.User) && !selObject.Cli_For.Vendedor_Obrigatorio.Codigo.Equals(0))
                throw new ExceptionFP("Não é possível alterar vendedor para clientes com vendedor obrigatório. Verifique sua permissão");

            // When the chosen salesperson has a preferred second salesperson and the screen
            // enables Vendedor2, that person is loaded into the second field before the checks
            // run.
            if (fieldVendedor.Funcionario.Vendedor2Preferencial__Ide.isNotEmpty() && configTela.HabilitarVendedor2)
                fieldVendedor2.Funcionario = FuncionarioBLL.get(fieldVendedor.Funcionario.Vendedor2Preferencial__Ide);

            verificaVendedor();
        }
        catch (Exception ex)
        {
            fieldVendedor.clearContent();
            selObject.Vendedor = new Funcionario();
            bStatus.setExceptionMessage(ex);
        }
    }

    private void verificaVendedor()
    {
        try
        {
            // The field value is assigned to selObject first, then checked against the client. If
            // the check throws, the catch below resets the salesperson.
            selObject.Vendedor = fieldVendedor.Funcionario;
            Cli_ForBLL.validAlterarFuncionario(selObject.Cli_For, selObject.Vendedor, true);

            if (selObject.Vendedor.Inativo)
            {
                selObject.Vendedor = new Funcionario();
                fillFuncionario();

                throw new ExceptionFP("Vendedor informado está inativo");
            }

            // The second salesperson is re-read from its field and checked here too. An inactive
            // Vendedor2 makes the catch clear the first salesperson as well.
            selObject.Vendedor2 = fieldVendedor2.toFuncionarioForComissao();

            if (selObject.Vendedor2.Inativo)
            {
                selObject.Vendedor2 = new FuncionarioForComissaoViewModel();
                fillVendedor2();

                throw new ExceptionFP("Vendedor2 informado está inativo");
            }

            // Products are refilled only after both salespeople pass their checks.
            fillFuncionario();
            fillListProdutos();
        }
        catch (Exception ex)
        {
            fieldVendedor.clearContent();
            selObject.Vendedor = new Funcionario();
            bStatus.setExceptionMessage(ex);
        }
    }

    private void btnRecarregaMovimento(object sender, RoutedEventArgs e)
    {
        try
        {
            // A movement with an empty Ide has never been saved, so the reload is skipped.
            // Otherwise the movement is read again from MovimentoBLL and the whole form is
            // refilled.
            if (selObject.Ide.isNotEmpty())
            {
                selObject = MovimentoBLL.get(selObject.Ide, 0);
                fillForm(selObject);
            }
        }
        catch (Exception ex)
        {
            bStatus.setExceptionMessage(ex);
        }
    }

    private void biVerificarPendenciaEntrega_ItemClick(object sender, ItemClickEventArgs e)
    {
        try
        {
            PermissionValidatorBLL.valPermissao(Tela.PermiteVisualizarPendenciaNaEntrada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            EntradaUIProdutoPendenteEntregaProgramada produtosPendentesEntregaProgramada = new EntradaUIProdutoPendenteEntregaProgramada(selObject);

            // The pending-items window is built first so that its itensPendentes can be checked.
            // It is shown only when that list is not empty; otherwise only a status message
            // appears.
            if (produtosPendentesEntregaProgramada.itensPendentes.isEmpty())
                bStatus.Content = "Não encontramos pendências para estes itens";
            else
                produtosPendentesEntregaProgramada.Show();
        }
        catch (Exception ex)
        {
            bStatus.setExceptionMessage(ex);
        }
    }

    private void btnHabilitarEdicaoDataRecebimentoClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // Editing the receipt date needs its own permission. The date box stays disabled until
            // this button is used.
            PermissionValidatorBLL.valPermissao(Tela.PermiteAlterarDataRecebimentoNaTelaDeEntrada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            selecionarBotaoDataRecebimento();
            txtNotaEntradaRecebimento.IsEnabled = true;
            txtNotaEntradaRecebimento.Focus();
        }
        catch (Exception ex)
        {
            bStatus.setExceptionMessage(ex);
        }
    }

    private void btnConfirmarNovaDataRecebimentoClick(object sender, RoutedEventArgs e)
    {
        try
        {
            // The new date is saved straight away by movement Ide. After that the box is locked
            // again and the change is logged under Tela.Entrada.
            isValidEfetivacaoSemRecebimento();
            MovimentoBLL.updateDataRecebimento(selObject.Ide, txtNotaEntradaRecebimento.getDateTimeValue());
            selecionarBotaoDataRecebimento();
            txtNotaEntradaRecebimento.IsEnabled = false;
            bStatus.Content = "A data de recebimento foi alterada.";
          
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,  Tela.Entrada.logGravou(selObject.getSeqOrIde), Tela.Entrada, false);
        }
        catch (Exception ex)
        {
            bStatus.setExceptionMessage(ex);
        }
    }

    private void txtQtde_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        // The check applies only when the new focus is inside the sender, so focus moving
        // elsewhere does not open the conversion dialog.
        if (LayoutHelper.IsChildElement((DependencyObject) sender, e.NewFocus as DependencyObject))
        {
            // focadoQuantidade stops the dialog from opening again on later focus changes. It is
            // set only once a product with an Ide is selected, so with no product the call repeats
            // on each focus.
            if (focadoQuantidade)
                return;

            if (selProduto.Ide.isNotEmpty())
                focadoQuantidade = true;
            
            callFatorConversaoOrVendaPorDimensaoUI();
        }
    }
}
}

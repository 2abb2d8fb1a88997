/*
 * Shows a read-only window tracing where a Financeiro_Conta or Financeiro_Caixa came from and what
 * it links to: the originating Movimento, a cash entry (Caixa), a bank movement, and related
 * parent and child accounts. Each constructor calls InitializeBase first, which builds the
 * controls and hides every tab, and then ProcessarConta, which resolves the records and reveals
 * only the tabs it fills. The Movimento that ProcessarConta loads is kept in a field for
 * btnAbrirMovimento_Click. tipoKey is handed on to the nested windows opened by double-clicking
 * the account grids.
 */
using BLL;
using DevExpress.Xpf.Core;
using MibeVio;
using MibeVio.Comercial;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.Estoque.EntradaUIs;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Financeiro
{
    public partial class Financeiro_ContaUI_Link: ThemedWindow, IDisposable
    {
        /// <summary>
        /// Starts as an empty instance and is replaced only when a conta has Tela_Origem Movimento;
        /// btnAbrirMovimento_Click reads whatever is here.
        /// </summary>
        private Movimento movimento = new Movimento();
        /// <summary>
        /// Set in InitializeBase; it blocks opening the Movimento for the server types and is
        /// passed to every nested window.
        /// </summary>
        private Keys.TIPO tipoKey = Keys.TIPO.Desktop;
        /// <summary>
        /// When a Caixa has no Ide, preencherAbaFinanceiroCaixa takes the first Ide in this list
        /// for its grids.
        /// </summary>
        private List<Financeiro_Conta> contas = new List<Financeiro_Conta>();

        public Financeiro_ContaUI_Link(Financeiro_Conta conta, Keys.TIPO tipo = Keys.TIPO.Desktop)
        {
            // The single conta is wrapped in a list so both constructors share the same
            // ProcessarConta path.
            contas = conta.singleItemAsList();
            InitializeBase(tipo);
            ProcessarConta(contas);
        }

        /// <summary>
        ///     Quando integrado com Vendas
        /// </summary>
        /// <param name="caixa"></param>
        public Financeiro_ContaUI_Link(Financeiro_Caixa caixa)
        {
            InitializeBase(Keys.TIPO.Desktop);
            contas = new List<Financeiro_Conta>();
            // A Caixa with no origin Movimento leaves the list empty, so ProcessarConta falls back
            // to the parent accounts of caixa.Ide.
            if (caixa.Movimento__Ide.isNotEmpty())
            {
                contas = Financeiro_ContaBLL.listByMovimentoOrigem(caixa.Movimento__Ide);
            }
            // The caixa is passed along so that its Movimento__Ide takes precedence over the
            // conta's origin when the Movimento is loaded.
            ProcessarConta(contas, caixa);
        }

        public void Dispose()
        {
        }

        /// <summary>
        ///     Configura a tela para receber o financeiro do Movimento e preenche os links com Caixa e Contas Bancárias
        /// </summary>
        /// <param name="tipo"></param>
        private void InitializeBase(Keys.TIPO tipo = Keys.TIPO.Desktop)
        {
            // The theme is applied before InitializeComponent so the controls are created with it.
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            // The permission check runs before any financial data is read.
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarHistoricoMovimento,
                Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            //Valida Usuário Ativo na Thread atual
            if (!Login.get.ModoBridge)
                App.valCurrentUserActive(tipo, Keys.TIPO_SERIAL.V);
            tipoKey = tipo;

            PreviewKeyDown += HandleEsc;
            // Initial state shows only the "undefined" grid; each fill step shows its own tab and
            // hides this grid, so it stays visible only when nothing matched.
            gridNaoDefinido.Visibility = Visibility.Visible;
            tabMovimento.Visibility = Visibility.Collapsed;
            tabCaixa.Visibility = Visibility.Collapsed;
            tabMovBancaria.Visibility = Visibility.Collapsed;
            tabCaixasDestino.Visibility = Visibility.Collapsed;
            tabControlPrincipal.Visibility = Visibility.Collapsed;
        }

        private void ProcessarConta(List<Financeiro_Conta> contas, Financeiro_Caixa caixa = null)
        {
            // Only the parameter is reassigned here; the contas field keeps the list the
            // constructor gave it.
            if (contas.isEmpty())
                contas = Financeiro_Caixa_LinkBLL.listContasPai(caixa.Ide);

            foreach (var i in contas)
            {
                //Quando a Conta for de Entrada ( Caixa )
                if (i.isNotCredito())
                {
                    // A non-credit conta with a destination replaces caixa, and the new value
                    // carries into later iterations and into the Movimento id choice below.
                    if (i.Ide_Destino.isNotEmpty())
                        caixa = Financeiro_CaixaBLL.get(i.Ide_Destino);
                    // caixa is null when the window was opened from a single conta without a
                    // destination, so the null check yields false and the tab is skipped.
                    if (caixa?.Ide.isNotEmpty() ?? false)
                        preencherAbaFinanceiroCaixa(caixa);
                }

                // Tela_Origem is stored as text and compared with the enum member's name.
                if (i != null && i.Tela_Origem.Equals(Financeiro_Conta.TELA_LINK.Movimento.ToString()))
                {
                    //Preenche TabControl Principal
                    tabControlPrincipal.Visibility = Visibility.Visible;
                    tabMovimento.Visibility = Visibility.Visible;
                    gridNaoDefinido.Visibility = Visibility.Collapsed;

                    //Recupero o Movimento
                    var ide = caixa != null && caixa.Movimento__Ide != Guid.Empty ? caixa.Movimento__Ide : i.Ide_Origem;
                    // With several Movimento-origin contas, each one overwrites the tab, and the
                    // last one is what btnAbrirMovimento_Click opens.
                    movimento = MovimentoBLL.get(ide);

                    lblTitulo.Content = $"{movimento.Operacao.getTipo__Nome} - {movimento.getSeqOrIde}";
                    txtOperacao.EditValue = $"{movimento.Operacao.Codigo} - {movimento.Operacao.Nome}";
                    txtCliente.EditValue = $"{movimento.Cli_For.Codigo} - {movimento.Cli_For.Nome}";
                    txtVendedor.EditValue = $"{movimento.Vendedor.Codigo} - {movimento.Vendedor.Nome}";
                    txtData.EditValue = movimento.Data.ToShortDateString();
                    txtSequencia.EditValue = movimento.Sequencia.ToString();
                    txtNumeroMesa.EditValue = movimento.Movimento_Mesa.getNumMesa;
                    txtIde.EditValue = movimento.Ide.ToString();
                    // The "n" format groups thousands and shows the culture's decimals, e.g.
                    // 1234.5 becomes "1,234.50" under en-US.
                    txtTotal.EditValue = movimento.Total_Final.ToString("n");
                    txtDesconto.EditValue = movimento.getTotalDescontoAndPromocao.ToString("n");
                    txtProdutos.EditValue = movimento.Total_Produtos.ToString("n");
                    gridProdutos.ItemsSource = movimento.ProdutosOnlyEntradaSaidaAjusteComplementar;
                    gridFinanceiro.ItemsSource = movimento.FinanceiroOnlyAtivos;
                    txtMovObs.EditValue = movimento.Observacao;

                    gridProdutos.RefreshData();
                    gridFinanceiro.RefreshData();
                }
                //Preenche TabControl Financeiro_Caixa
                else if (i != null && i.Tela_Origem.Equals(Financeiro_Conta.TELA_LINK.Caixa.ToString()))
                    preencherAbaFinanceiroCaixa(Financeiro_CaixaBLL.get(i.Ide_Origem));

                // The bank-movement lookup is attempted for every conta, whatever its origin.
                if (i != null)
                    preencherAbaContaBancaria(i);
            }
        }

        /// <summary>
        /// Esc closes the window, as the Fechar button does. Esc is handled both here
        /// on PreviewKeyDown and in DXWindow_KeyUp.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();
        }

        private void btnFechar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DXWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                Close();
        }

        private void TableView4_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            try
            {
                // Opens a modal window for the first selected destination row, keeping tipoKey;
                // with no selection, indexing [0] throws and the message lands in the status bar.
                using (var ui = new Financeiro_ContaUI_Link(
                    (Financeiro_Conta)gridContasDestino.GetRow(gridContasDestino.GetSelectedRowHandles()[0]), tipoKey))
                {
                    var result = ui.ShowDialog();
                }
            }
            catch (Exception err)
            {
                bStatus.Content = err.getExceptionMessage();
            }
        }

        /// <summary>
        ///     Abre janela do movimento conforme parâmetros
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAbrirMovimento_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Movimento screens are refused in Bridge mode and for the server types; each
                // refusal surfaces only as status text through the catch below.
                if (Login.get.ModoBridge)
                    throw new ExceptionFP("Operação bloqueada no modo Bridge.");

                if (tipoKey.Equals(Keys.TIPO.ServerAppNET) || tipoKey.Equals(Keys.TIPO.ServerNET))
                    throw new ExceptionFP("Essa opção não está disponível a partir deste módulo.");

                //Saida
                if (movimento.isSaida())
                {
                    var ui = new SaidaUI(movimento);
                    ui.Show();
                }
                //Entrada
                else if (movimento.isEntrada())
                {
                    var ui = new EntradaUI(movimento);
                    ui.Show();
                }
                //Nfe Exportacao ou Ajuste
                else if (movimento.isNFeAjusteOuComplementarEntradaSaida())
                {
                    // The direction enum is chosen by the character code of
                    // Operacao.Entrada_Saida.
                    var ui = new NotaAjusteComplementarUI(movimento,
                        (OperacaoTipoEntradaSaidaEnumerator)Convert.ToChar(movimento.Operacao.Entrada_Saida));
                    ui.ShowDialog();
                }
                else
                    throw new ExceptionFP("Movimento não possui detalhamento");
            }
            catch (Exception err)
            {
                bStatus.Content = err.getExceptionMessage();
            }
        }

        private void TableView3_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            try
            {
                // Same as the destination grid: opens a modal window for the first selected parent
                // account, or reports the indexing error in the status bar.
                using (var ui = new Financeiro_ContaUI_Link(
                    (Financeiro_Conta)gridContas.GetRow(gridContas.GetSelectedRowHandles()[0]), tipoKey))
                {
                    var result = ui.ShowDialog();
                }
            }
            catch (Exception err)
            {
                bStatus.Content = err.getExceptionMessage();
            }
        }

        private void preencherAbaFinanceiroCaixa(Financeiro_Caixa financeiro_Caixa)
        {
            /*Preenchendo Financeiro_Caixa*/
            tabControlPrincipal.Visibility = Visibility.Visible;
            tabCaixa.Visibility = Visibility.Visible;
            gridNaoDefinido.Visibility = Visibility.Collapsed;
            
            // The header fields are filled even when no Ide is found below, so the tab can show
            // values with empty grids.
            txtContaData.EditValue = financeiro_Caixa.Data.toStringOrEmpty();
            txtContaDescricao.EditValue = financeiro_Caixa.Descricao;
            txtContaDin.EditValue = financeiro_Caixa.Dinheiro;
            txtContaCh.EditValue = financeiro_Caixa.Cheque;
            txtContaCart.EditValue = financeiro_Caixa.Cartao;
            txtContaParc.EditValue = financeiro_Caixa.Parcelado_Total;
            txtContaPix.EditValue = financeiro_Caixa.Pix;
            txtContaOutros.EditValue = financeiro_Caixa.Outros;
            txtContaSaldoFinal.EditValue = financeiro_Caixa.Saldo_Final;
            txtTotalLinha.EditValue = financeiro_Caixa.getTotalLinha;
            llySaldoFinal.Visibility = financeiro_Caixa.Saldo_Final.isZero().toVisibility();
           

            //Quando o Caixa não possuir Ide, utiliza o Ide da primeira conta
            var ide = financeiro_Caixa.Ide.isNotEmpty() ? financeiro_Caixa.Ide : contas.Select(i => i.Ide).FirstOrDefault();
            // Without a Caixa Ide or any conta Ide, there is nothing to query the link tables
            // with.
            if(ide.isEmpty()) return;    
            
            // Parent accounts of the id go in one grid; child accounts and child bank movements
            // share the other.
            gridContas.ItemsSource = Financeiro_Caixa_LinkBLL.listContasPai(ide);
            gridContas.RefreshData();
            var result = Financeiro_Caixa_LinkBLL.listContasFilho(ide);
            // AddRange extends the list returned by listContasFilho in place before it is bound.
            result.AddRange(Financeiro_Caixa_LinkBLL.listMovBancariaFilho(ide));
            gridContasDestino.ItemsSource = result;
            gridContasDestino.RefreshData();
        }

        /// <summary>
        /// Each link where this conta is the child gets its parent id looked up both as a Caixa and
        /// as a bank movement; every lookup with a non-empty Ide fills its tab.
        /// </summary>
        private void preencherAbaContaBancaria(Financeiro_Conta conta)
        {
            /*Movimento Bancario*/
            if (conta.Link.isEmpty())
                conta.Link = Financeiro_Caixa_LinkBLL.listLinkFilho(conta.Ide);
            // Only links whose child is this conta are followed; others loaded on the same object
            // are ignored.
            var result = conta.Link.Where(i => i.Ide_Filho.Equals(conta.Ide)).ToList();

            foreach (var link in result)
            {
                var caixas_link = Financeiro_CaixaBLL.get(link.Ide_Pai);
                //Quando existir relacionamento com Financeiro_Caixa
                if (caixas_link.Ide.isNotEmpty())
                    preencherAbaFinanceiroCaixa(caixas_link);

                var item = ContaBancariaMovBLL.get(link.Ide_Pai);
                // With several matching links, each overwrites the bank-movement fields, so the
                // last match is what is shown.
                if (link.Ide_Pai.isNotEmpty() && item.Ide.isNotEmpty())
                {
                    /*Preenchendo MovimentoBancário*/
                    tabControlPrincipal.Visibility = Visibility.Visible;
                    tabMovBancaria.Visibility = Visibility.Visible;
                    gridNaoDefinido.Visibility = Visibility.Collapsed;

                    txtMovConta__Codigo.EditValue = item.ContaBancaria.Codigo.ToString();
                    lblMovConta__Nome.Label = item.ContaBancaria.Nome;
                    txtMovContaData.EditValue = item.Data;
                    txtMovValor.EditValue = item.Valor;
                    txtMovContaDescricao.EditValue = item.Descricao;
                    txtMovReferencia.EditValue = item.Referencia;
                    txtMovTransactionID.EditValue = item.TransactionID;
                    // Lists the accounts attached to this bank movement through its own link
                    // records.
                    gridContasRelacionadas.ItemsSource = item.ContaBancariaMovLink.Select(i => i.FinanceiroConta).ToList();
                    gridContasRelacionadas.RefreshData();
                }
            }
        }
    }
}

/*
 * Runs a WPF window for recording stock entry movements, keeping the movement being edited in
 * selObject, which every fill, lock and save step reads. At startup it checks access permission,
 * logs the access, loads the screen configuration, permitted price tables and default operation,
 * then resets the form to a new ENTRADA movement. Saving commits pending grid edits, checks
 * permission and the receipt-date rule, copies the note fields from the controls into selObject
 * and persists it together with listMovimentosImportados. The financial step requires a saved,
 * unchanged movement, opens the payment dialog modally and adopts the movement it returns.
 * Validation failures appear in the status bar.
 */
using System;
using System.Linq; using System.Collections.Generic; using System.Collections.ObjectModel; using System.Collections;
using System.Data; using System.Text; using System.Windows; using System.Threading.Tasks;
using System.Windows.Controls; using System.Windows.Media; using System.Windows.Shapes;
using Util.Extensions;
using Util.Exceptions;
using Util.CustomClasses;
using BLL;
using Entity;
using DevExpress.Xpf.Grid;
using Util;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Editors;
using Entity.Enumerators;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;
using System.Windows.Documents;
using System.Net.Http;
using Entity.Models.View;
using Point = System.Windows.Point;
using Entity.Models.View.FuncionarioViewModels;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using WpfKb.Controls;
using System.Windows.Interop;
using MessageBox = System.Windows.MessageBox;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Printing;
using Entity.Models.View.MovimentoViewModels;


namespace MibeVio.Estoque.EntradaUIs {
    /// <summary>
    /// Lógica interna para EntradaUI.xaml
    /// </summary>
    public partial class EntradaUI : DevExpress.Xpf.Core.ThemedWindow {
        #region variaveis
        /// <summary>
        /// Replaced by clearForm on reset and by the payment dialog's movement in callFinanceiro,
        /// so other code must not hold on to an older instance.
        /// </summary>
        public Movimento selObject = new Movimento();
        /// <summary>
        /// While true on a movement that is not yet efetivado, isValidCallFinanceiro blocks the
        /// financial step until the movement is saved again.
        /// </summary>
        public bool blnAlterado = false;
        private bool flagFatorConversao = false;
        private bool flagVendaPorDimensao = false;
        public Entity.Configs.Entrada_Config configTela = new Entity.Configs.Entrada_Config();
        /// <summary>
        /// Holds only the tables the user may use; clearForm picks the default cost table from this
        /// list.
        /// </summary>
        private List<TabelaPreco> selTabelaPreco = new List<TabelaPreco>();
        /// <summary>
        /// Loaded once per window and assigned as the operation of every new movement created by
        /// clearForm.
        /// </summary>
        private Operacao OperacaoPadrao = new Operacao();
        private bool _handler = false;
        public string strComplemento = string.Empty;
        /// <summary>
        /// Set only by the XML constructor, after initializeWindow has blanked it.
        /// </summary>
        private string chaveXmlImport = string.Empty;
        private string XmlImport = string.Empty;
        private Produto selProduto;
        private Entity.Parameter.SuperBuscaProdutoParameter superBuscaProdutoParameter = new(null, false, false, false); 
        private bool isWindowClosing = false;
        private bool focadoQuantidade = false;
        private decimal dimensaoLargura = 0;
        private decimal dimensaoAltura = 0;
        private decimal dimensaoProfundidade = 0;
        
        /// <summary>
        /// Stays empty unless the second-seller feature is enabled and the logged user has a
        /// preferred second seller; clearForm assigns it to each new movement through
        /// deepCloneByExpressionTree.
        /// </summary>
        private FuncionarioForComissaoViewModel vendedor2UserLogado = new(); 
        private decimal acrescimoProduto = 0;
        private Funcionario userLiberou = new();
        /// <summary>
        /// Passed to saveEntradaTransaction with the movement and emptied by clearForm.
        /// </summary>
        public List<Guid> listMovimentosImportados = new();
        /// <summary>
        /// Static, so the flag is shared by every EntradaUI window in the process.
        /// </summary>
        private static bool textEditFocusHandlerRegistered;
        #endregion

        #region construtor
        public EntradaUI() {
            selObject = new Movimento();
            initializeWindow();
        }

        /// <summary>
        /// initializeWindow already builds a fresh movement through clearForm, so o is assigned
        /// afterwards to replace it before the form is filled.
        /// </summary>
        public EntradaUI(Movimento o, bool alterado = false) {
            initializeWindow();
            selObject = o;
            fillForm(selObject);
            blnAlterado = alterado;
        }

        /// <summary>
        /// The key and XML are stored after initializeWindow because that method resets both to
        /// empty.
        /// </summary>
        public EntradaUI(string chaveXml, string xmlNota) {
            initializeWindow();
            fillForm(selObject);
            chaveXmlImport = chaveXml;
            XmlImport = xmlNota;
        }
        
        private void initializeWindow() {
            // Must run first, since every later step reads or writes XAML controls.
            InitializeComponent();
            
            PermissionValidatorBLL.valPermissao(Tela.Entrada);

            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Entrada.logAcessou(), Tela.Entrada);
            configTela = BLL.Configs.Entrada_ConfigBLL.get();
            bloqueiaCampoCaixasComByPermissao();
            if(configTela.AbrirMaximizado)
                this.WindowState = WindowState.Maximized;
            selTabelaPreco = TabelaPrecoBLL.listOnlyTabelaPermitida(PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteVerPrecoDeCustoProduto), Login.get.User);
            cbxTabela.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();
            
            liVendedor2.Visibility = configTela.HabilitarVendedor2.toVisibility(false);
            // The lookup is skipped when the preferred second-seller id is empty.
            if(configTela.HabilitarVendedor2 && Login.get.User.Vendedor2Preferencial__Ide.isNotEmpty())
                vendedor2UserLogado = FuncionarioBLL.getVendedorForComissao(Login.get.User.Vendedor2Preferencial__Ide);

            OperacaoPadrao = OperacaoBLL.get(configTela.OperacaoPadrao);
            chaveXmlImport = string.Empty;
            XmlImport = string.Empty;
            // Runs after configTela, selTabelaPreco, OperacaoPadrao and vendedor2UserLogado are
            // loaded, because it uses all of them to build the default movement.
            clearForm();

            // A class handler applies to every TextEdit in the application, so it is registered
            // only once.
            if (!textEditFocusHandlerRegistered)
            {
            textEditFocusHandlerRegistered = true;
            EventManager.RegisterClassHandler(typeof(TextEdit),
               UIElement.GotFocusEvent, new RoutedEventHandler((sender, e) => {
               }));
            }

            biAbrirUltimoMovimentoImportado.IsVisible = false;

            // Exactly one of the two contingency items is visible, depending on the current login
            // setting.
            biAtivarContingenciaNFe.IsVisible = !Login.get.AtivarContingenciaNFe;
            biDesativarContingenciaNFe.IsVisible = Login.get.AtivarContingenciaNFe;
        }
        private void bloqueiaCampoCaixasComByPermissao() =>
            txtCaixasCom.IsEnabled = PermissionValidatorBLL.valPermissaoNegativaBoolean(Tela.NaoPermiteAlterarCaixasCom);
        #endregion
        #region preencher form
        /// <summary>
        /// The fill helpers take no argument and read selObject, so o is expected to be selObject,
        /// as in both constructors.
        /// </summary>
        private void fillForm(Movimento o) {
            lblSequencia.Label = o.Sequencia.ToString();
            lblData.Label = o.Data.toStringOrEmpty();
            preenchimentoInformacoesDoMovimento(o);
            fillOperacao();
            fillCliente();
            fillClienteComissao1();
            fillClienteComissao2();
            fillFuncionario();
            fillListProdutos();
            fillIconEfetivado();
            fillDocFiscais();
            fillNota();
            fillDadosPedido();
            biAbrirUltimoMovimentoImportado.IsVisible = selObject.UltimoMovimentoImportado__Ide.isNotEmpty();
        }
        #endregion
        #region limpar form
        /// <summary>
        /// Pending grid row changes are cancelled before the movement is replaced, so they are not
        /// carried into the new one.
        /// </summary>
        private void clearForm() {
            tableView1.CancelRowChanges();

            lblSequencia.Label = string.Empty;
            lblData.Label = DateTime.Now.ToShortDateString();
            selObject = new Movimento();
            preenchimentoInformacoesDoMovimento(selObject);
            selObject.Data = DateTime.Now;
            // A configured default employee takes precedence; otherwise the logged user is used.
            selObject.Vendedor = configTela.FuncionarioPadrao.isNotEmpty() ? FuncionarioBLL.get(configTela.FuncionarioPadrao) : Login.get.copyUser;
            selObject.Vendedor2 = vendedor2UserLogado.deepCloneByExpressionTree();
            selObject.Tipo = Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription();
            selObject.Filial = Login.get.copyFilial;
            selObject.Operacao = OperacaoPadrao;
            fieldVendedor.IsEnabled = fieldVendedor2.IsEnabled = true;
            selObject.Cli_For = configTela.FornecedorPadrao.isNotEmpty() ? Cli_ForBLL.get(configTela.FornecedorPadrao, true) : new Cli_For();
            // The default cost table is selected only if it is among the permitted tables;
            // otherwise the current selection is left as it is.
            if (selTabelaPreco.Any(i => i.Ide.Equals(configTela.Tabela_Padrao_Custo)))
                cbxTabela.SelectedItem = selTabelaPreco.First(i => i.Ide.Equals(configTela.Tabela_Padrao_Custo));
            fillOperacao();
            fillCliente();
            fillFuncionario();
            selProduto = new Produto();
            clearProduto();
            fillListProdutos();
            fillDocFiscais();
            fillNota();
            btnConfirmarNovaDataRecebimento.Visibility = Visibility.Collapsed;
            btnComplemento.Visibility = Visibility.Collapsed;
            btnAlteraImposto.Visibility = Visibility.Collapsed;
            imgEfetivado_Estoque.Visibility = Visibility.Collapsed;
            imgEfetivado_Financ.Visibility = Visibility.Collapsed;
            // A new movement is not efetivado, so this re-enables the fields a previous efetivado
            // movement may have locked.
            lockFormIfEfetivado();
            clearIdeMovimentoProdutoParaEdicao();
            fillDadosPedido();
            // Both the BLL's static list and this window's list are emptied so imports from the
            // previous movement are not saved with the new one.
            MovimentoBLL.movimentosImportados.Clear();
            listMovimentosImportados.Clear();
        }
        #endregion
        #region verificacao
        /// <summary>
        /// Loan sales and partial loan returns need a settlement date; when DataAcerto still holds
        /// the default date, the user is asked for one.
        /// </summary>
        private void verificaDataAcertoEmprestimo() {
            List<string> operacoes = new List<string>() 
            { 
                Entity.Operacao.TIPO.VendaEmprestimo.toStringDescription(), 
                Entity.Operacao.TIPO.DevolucaoParcialEmprestimo.toStringDescription() 
            };

            if (operacoes.Contains(selObject.Operacao.Tipo) && selObject.DataAcerto.isDefaultDate())
                callDataAcertoEmprestimo();
        }
        #endregion
        #region gravar

        private void saveForm(bool close) {
            try {
                // If the save button cannot take focus, saving stops with an error shown in the
                // status bar.
                if(!biGravar.Focus())
                    throw new ExceptionFP("Registro inválido");

                bStatus.Content = "Aguarde salvando...";
                // Commits the grid row being edited and lets pending UI work run, so the latest
                // product edits are part of the saved movement.
                tableView1.UpdateRow();
                App.DoEvents();

                PermissionValidatorBLL.valPermissao(Tela.Entrada, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                verificaDataAcertoEmprestimo();

                // Non-financial operations check the receipt-date rule here; financial ones check
                // it in isValidCallFinanceiro before payment.
                if(!selObject.Operacao.Financeiro)
                    isValidEfetivacaoSemRecebimento();
                
                if(!selObject.Efetivado) {

                    selObject.TabelaPreco = (TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco();
                    selObject.Tipo_Operacao = selObject.Operacao.Tipo;
                    // Parses the displayed total with the current culture; non-numeric text throws
                    // and the message ends up in the status bar.
                    selObject.Total_Final = decimal.Parse(lblTotal_Final.Label.ToString());
                    selObject.Nota_Entrada_Modelo = cbTipoNF.getIntValue(false);
                    selObject.Nota_Entrada_Serie = txtSerie.getIntValue();
                    selObject.Nota_Entrada = txtNota.getIntValue();
                    selObject.Nota_Entrada_Emissao = txtData_Original.getDateTimeValue();
                    selObject.NotaEntradaRecebimento = txtNotaEntradaRecebimento.getDateTimeValue();                    
                    MovimentoBLL.saveEntradaTransaction(selObject, listMovimentosImportados);

                    // Refreshes the movement fields from the saved object, which now carries its
                    // sequence.
                    preenchimentoInformacoesDoMovimento(selObject);

                    blnAlterado = false;
                    bStatus.Content = "Gravado com sucesso!";
                    lblSequencia.Label = selObject.Sequencia.ToString();
                    fillIconEfetivado();
                } else
                    throw new ExceptionFP("Operação já efetivada não é permitido alterar");

                // Reached only when no exception was thrown, so a failed save keeps the window
                // open.
                if (close)
                    Close();
            } catch (Exception e) {

                // Every exception type is reported only through the status bar.
                bStatus.Content = e.getExceptionMessage();
            }
        }

        private void lockFormIfEfetivado() {

            // Header and note fields are editable exactly when the movement is not efetivado.
            txtCliente.IsEnabled =
                fieldVendedor.IsEnabled =
                fieldVendedor2.IsEnabled =
                cbTipoNF.IsEnabled =
                txtSerie.IsEnabled =
                txtNota.IsEnabled =
                txtData_Original.IsEnabled =
                cbxTabela.IsEnabled =
                txtNotaEntradaRecebimento.IsEnabled =
                !selObject.Efetivado;

            // The option to edit the receipt date is offered only once the movement is efetivado.
            btnHabilitarEdicaoDataRecebimento.Visibility = selObject.Efetivado.toVisibility(false);
        } 
        #endregion

        #region chamadas

        private void biGravar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
            saveForm(false);
        }

        private void callFinanceiro() {
            try {

                if(!biFinanceiro.Focus())
                    throw new ExceptionFP("Registro inválido");

                isValidCallFinanceiro();

                // Runs after the local checks and before the payment dialog opens.
                ConferenciaBLL.validEfetivarUIConferencia(selObject);

                EntradaUI_Pagamento frm = new EntradaUI_Pagamento(selObject, Movimento_Financeiro.FINALIDADE.Pagamento, configTela.IgnorarDescontoCusto, configTela.AdicionarDifalAntecipacaoIcmsCusto) {
                    Owner = this
                };
                frm.ShowDialog();

                // The dialog's movement replaces the local one so the efetivado state and payments
                // it set are shown.
                selObject = frm.selObject;
                fillIconEfetivado();
                // The ordered-products window appears only after efetivation, with the config flag
                // and the viewing permission both present.
                if(selObject.isEfetivado() && configTela.VerificarProdutosEncomendados && 
                    PermissionValidatorBLL.valPermissaoBool(Tela.VisualizarProdutosEncomendadosNaEntrada)) {

                    EntradaUIProdutosEncomenda frmProdEncomenda = new(selObject.ProdutosOnlyEntradaSaida, true);
                    frmProdEncomenda.ShowDialog();
                }

                if (selObject.isEfetivado() && configTela.VerificarProdutosPendentesEntrega &&
                    PermissionValidatorBLL.valPermissaoBool(Tela.PermiteVisualizarPendenciaNaEntrada))
                    callPendenciaEntrega();
            } catch (ExceptionFP ex) {
                // Business-rule errors go to the status bar; any other error is shown in a message
                // box.
                bStatus.Content = ex.getExceptionMessage();
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        private void callPendenciaEntrega() {
            // The pending-delivery window is shown, without blocking, only when it found pending
            // items.
            EntradaUIProdutoPendenteEntregaProgramada frmProds = new EntradaUIProdutoPendenteEntregaProgramada(selObject);
            if(frmProds.itensPendentes.isNotEmpty())
                frmProds.Show();
        }
        #endregion

        #region validações

        private void isValidCallFinanceiro() {
            // An empty sequence label means the movement has never been saved.
            if (lblSequencia.Label.toString().isEmpty())
                throw new ExceptionFP("Grave a sequência antes");

            if(blnAlterado && !selObject.Efetivado)
             throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");

            if(!selObject.Operacao.Financeiro)
                throw new ExceptionFP("Operação não permite movimentação financeira");

            // A total of 0 or below, for example 0.00, is rejected before any payment is recorded.
            if (selObject.Total_Final.isLessThanEqualToZero())
                throw new ExceptionFP("Valor final não pode ser menor ou igual a 0.");

            isValidEfetivacaoSemRecebimento();
        }

        private void isValidEfetivacaoSemRecebimento() {
            // Applies only when the configuration demands it; a default date in the receipt field
            // counts as not informed.
            if(configTela.BloquearEfetivacaoSemDataRecebimento &&
                txtNotaEntradaRecebimento.getDateTimeValue().isDefaultDate())
                throw new ExceptionFP("É necessário informar a data de recebimento para que a entrada seja efetivada!");
        }
        #endregion

        /// <summary>
        /// Called without an argument, it clears the status bar.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

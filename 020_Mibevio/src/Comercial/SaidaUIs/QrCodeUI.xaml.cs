using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.ShipayViewModels;
using Entity.Tef.SoftwareExpress;
using Util;
using Util.Exceptions;
using Util.Extensions;
using BLL;
using BLL.Shipay;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class QrCodeUI : ThemedWindow, System.ComponentModel.INotifyPropertyChanged
    {
        public ObservableCollection<WalletViewModel> wallets { get; set; }
        private void changeWindowBasedOnFullScreenMode(bool isFullScreen) {
            if (isFullScreen) {
                this.Height = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position).WorkingArea.Height * 0.85;
                this.Width = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position).WorkingArea.Width * 0.85;
            }
        }
        private string      conteudoQrCode  = string.Empty;
        private bool        isTef           = true;
        private Movimento movimento = null;
        private Movimento_Financeiro financeiro = null;
        private OrderViewModel response = null;
        private OrderStatusViewModel orderStatus = null;
        private Task<Boolean> getOrderTask = null;
        CancellationToken CancellationToken = default;
        CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        private bool bypassPixConfirmation = false;

        public QrCodeUI(string content, bool isFullScreen)
        {
            initializeWindow();

            this.conteudoQrCode = content;
            this.imgQrCode.EditValue = (Login.get.Filial.isTefDestaxaDll()) ? Util.Extensions.ByteArrayExtension.hexToByteArray(content) : Entity.Extensions.geraQRCode(content).toByteArray();
            this.changeWindowBasedOnFullScreenMode(isFullScreen);
        }

        public QrCodeUI(Movimento movimento, Movimento_Financeiro financeiro)
        {
            try
            {
                initializeWindow();

                this.movimento = movimento;
                this.financeiro = financeiro;
                this.isTef = false;
                this.changeWindowBasedOnFullScreenMode(true);
                this.imgQrCode.Stretch = Stretch.Uniform;
                    
                if (financeiro.Movimento_TEF.isPixShipayPendente()) {
                    var orderStatus = ShipayBLL.getOrderStatus(financeiro.Movimento_TEF.Codigo_Controle);
                    if (orderStatus.isCompleted()){
                        financeiro.Movimento_TEF.Arq_Confirmacao_Venda = orderStatus.toJson();
                        MovimentoTEFBLL.save(financeiro.Movimento_TEF);
                        this.Loaded += (s, a) => { DialogResult = true; Close(); };
                        return;
                    }
                    else if (orderStatus.isPendingWithinTimeout()) {
                        this.switchToQrCode();
                        return;
                    }
                }
                this.flcCarteirasPix.Visibility = Visibility.Visible;
                this.grpQrCode.Visibility = Visibility.Collapsed;

                CancellationToken = CancellationTokenSource.Token;

                wallets = new ObservableCollection<WalletViewModel>(ShipayBLL.listWallets());
                if (wallets.Count.Equals(1))
                    switchToQrCode(wallets.First());
                else if (financeiro.AdministradoraCartao.ShipayPixDict.isNotEmpty())
                    switchToQrCode(wallets.First(i => i.wallet_setting_id.Equals(financeiro.AdministradoraCartao.ShipayPixDict)));
                else
                    flcCarteirasPix.ItemsSource = wallets;
            }
            catch(Exception e)
            {
                if (e is AggregateException && (e.InnerException as HttpRequestException)?.getExceptionMessage().Contains("shipay") == true)
                    this.showErrorPanel("Não foi possível conectar ao servidor da Shipay. Deseja prosseguir sem a leitura do QR code?", false);
                else
                    this.showErrorPanel(e.getExceptionMessage(), false);
                this.grpContingenciaPix.Visibility=Visibility.Visible;
            }
        }

        private Boolean getOrder()
        {
            try{
                getOrderNoException();
                while(orderStatus?.isCompleted() != true && orderStatus?.isCancelled() != true && !CancellationTokenSource.IsCancellationRequested){
                    Thread.Sleep(3000);
                    getOrderNoException();
                }
                if(orderStatus?.isCompleted() == true) {
                    financeiro.Movimento_TEF.Arq_Confirmacao_Venda = orderStatus.toJson();
                    MovimentoTEFBLL.save(financeiro.Movimento_TEF);                    
                    this.Dispatcher.BeginInvoke((Action)(() => {
                            if (CancellationTokenSource.IsCancellationRequested) return;
                            DialogResult = true;
                            Close();
                    }));
                }
            }catch(Exception ex){
                this.Dispatcher.BeginInvoke((Action)(() => this.showErrorPanel(ex.getExceptionMessage())));
                return false;
            }

            return true;
        }
        private void getOrderNoException(){
            try{
                this.orderStatus = ShipayBLL.getOrderStatus(response.order_id);
            }catch(Exception){
                this.Dispatcher.BeginInvoke((Action) (() => {
                    if (this.grpContingenciaPix.IsVisible) return;
                    this.grpContingenciaPix.Visibility = Visibility.Visible;
                }
                ));
            }
        }

        public void initializeWindow()
        {
            ThemeManager.SetThemeName(this, Entity.Login.get.User?.getTheme() ?? string.Empty);
            InitializeComponent();

            if (AppDomain.CurrentDomain.FriendlyName.Contains("WebPrinter"))
            {
                this.lblImpressao.Visibility = Visibility.Collapsed;
                this.WindowStyle = WindowStyle.None;
            }
        }

        private void switchToQrCode(WalletViewModel selectedWallet)
        {
            flcCarteirasPix.Visibility = Visibility.Collapsed;
            grpQrCode.Visibility = Visibility.Visible;

            string Codigo_Controle = string.Empty;
            this.response = ShipayBLL.efetuaPagamento(movimento, financeiro.Valor, selectedWallet, out Codigo_Controle);

            this.financeiro.Movimento_TEF = MovimentoTEFBLL.createMovimentoTefForPixShipay(this.financeiro, Codigo_Controle, this.response);
            #if (!Personalizado || PersonalizadoBases || ReadyStock)
            Movimento_FinanceiroBLL.saveAndAdd(financeiro, movimento, true);
            #endif

            this.imgQrCode.EditValue = response.getQrCode();

            this.getOrderTask = Task.Factory.StartNew(() => getOrder(), CancellationToken);
        }

        private void switchToQrCode()
        {
            this.response = financeiro.Movimento_TEF.Arq_Resposta_Venda.jsonToObject<OrderViewModel>();
            this.imgQrCode.EditValue = response.getQrCode();

            this.getOrderTask = Task.Factory.StartNew(() => getOrder(), CancellationToken);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var selectedWallet = (sender as Button).DataContext as WalletViewModel;

            this.switchToQrCode(selectedWallet);
        }

        private void ThemedWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F4) &&
                    !this.lgrError.IsVisible)
                {
                    using (var ms = new MemoryStream(this.imgQrCode.EditValue as Byte[]))
                        BLL.TicketBLL.printTefQrCode(System.Drawing.Image.FromStream(ms));
                }
            }
            catch (Exception ex)
            {
                this.showErrorPanel(ex.getExceptionMessage());
            }
        }

        private void showErrorPanel(string error, bool showOkButton = true)
        {
            this.lgrError.Visibility = Visibility.Visible;
            this.txtError.Text = error;
            this.btnDismissError.Visibility = showOkButton.toVisibility(false);
        }

        private void btnDismissError_Click(object sender, RoutedEventArgs e)
        {
            this.lgrError.Visibility = Visibility.Collapsed;
            this.txtError.Text = string.Empty;
        }

        private void ThemedWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (isTef && TefInput.IsClosedByUser) Login.get.Executando_TEF = false;
                else if (financeiro != null && financeiro.Movimento_TEF.Codigo_Controle.isNotEmpty() && getOrderTask!=null && !getOrderTask.IsCompleted) {
                    // Cancelar a tarefa
                    CancellationTokenSource.Cancel();
                    // Verificar se existe a confirmação do PIX
                    if (orderStatus?.isCompleted() != true && !bypassPixConfirmation)
                        if(ShipayBLL.getOrderStatus(response.order_id)?.isCompleted() != true){
                            ShipayBLL.cancelPendingOrder(response);
                            MovimentoTEFBLL.delByMovimentoFinanceiro(financeiro.Ide);
                            Movimento_FinanceiroBLL.revertFinanceiroAdicionado(movimento, ObjectExtension.singleItemAsList(financeiro), false);
                        }
                }
            }
            catch (Exception)
            {
                Movimento_FinanceiroBLL.revertFinanceiroAdicionado(movimento, ObjectExtension.singleItemAsList(financeiro), false);
            }
        }



        #region PropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        #endregion

        private void btnConfirmarPix_Click(object sender, RoutedEventArgs e)
        {
            if(PermissionValidatorBLL.valPermissaoBool(Tela.PermiteConfirmarRecebimentoPixIntegracao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir) || 
                this.callLiberarPassword(Tela.PermiteConfirmarRecebimentoPixIntegracao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir))
            {
                this.bypassPixConfirmation = true;
                this.DialogResult = true;
                this.Close();
            }
        }

        private void btnCancelarPix_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool callLiberarPassword(Tela telaPermissao, PermissionValidatorEnumerators.TipoPermissionEnumerator type = PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            var blnValidado = false;

            if (Login.get.PDV?.UsarSenhaBarras ?? false)
            {
                var inputPassword = new Venda_RapidaUI_ExigeSenha(telaPermissao, validaPermissaoNegativa);
                inputPassword.ShowDialog();
                blnValidado = inputPassword.blnValidado;
            }
            else
            {
                var inputUserPassword = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
                inputUserPassword.ShowDialog();
                blnValidado = inputUserPassword.blnValidado;
            }

            return blnValidado;
        }
    }
}

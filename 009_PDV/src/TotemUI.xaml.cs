/*
 * Runs a self-service price-check screen. The user types or scans a code into txtCodigoEan, and
 * the product is looked up and validated. Its name, table price and photo are then shown. The
 * constructor loads the default price table, branch and partner from the PDV config, sizes the
 * layout and starts a one-second clock timer. After each successful lookup, a second timer clears
 * the screen once the configured idle seconds pass, and both timers are stopped when the window
 * closes.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Configs;
using Entity.Parameter;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Util.Extensions;

namespace PDV
{
    public partial class TotemUI : ThemedWindow
    {
        byte[] logoFilial;
        DispatcherTimer timerHora = new DispatcherTimer();
        DispatcherTimer timerResetBusca = new DispatcherTimer();
        Entity.Filial selectedFilial = new Filial();
        /// <summary>
        /// Compared below with the integer values of WindowState. A stored Minimized opens the
        /// window as Normal, and any other value keeps the state set in XAML.
        /// </summary>
        int modoAberturaPdv = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getModo_AberturaPDV();
        int tempoOciosidade = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.getTempoOciosidadeTotem();
        Venda_RapidaUI vendaUI;
        public Principal principal;
        Entity.Partner selectedPartner = new Partner();
        public Entity.Produto selectedProduto { get; private set; }
        Produto_Search_Config.WINDOWS_PROD_SEARCH windowsType = Produto_Search_Config.WINDOWS_PROD_SEARCH.VENDA_RAPIDA;
        Uri logoVr = DevExpress.Utils.AssemblyHelper.GetResourceUri(typeof(MibeVio.ImageConverter).Assembly, @"/Resources/img/pdv/logo_vr.png");
        Entity.TabelaPreco selectedTabela = new TabelaPreco();
        Venda_Rapida_PDV_Config config = BLL.Configs.Venda_Rapida_PDV_ConfigBLL.leXmlPDV_Config();
        SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

        public TotemUI(Principal principalWindow, Produto_Search_Config.WINDOWS_PROD_SEARCH tela = Produto_Search_Config.WINDOWS_PROD_SEARCH.VENDA_RAPIDA, Venda_RapidaUI winPai = null)
        {
            InitializeComponent();
            principal = principalWindow;
            vendaUI = winPai;
            this.windowsType = tela;
            selectedProduto = new Produto();
            selectedTabela = BLL.TabelaPrecoBLL.get(config.TabelaPadrao);
            if (modoAberturaPdv.Equals(Util.Extensions.EnumExtension.toInt(System.Windows.WindowState.Maximized)))
                WindowState = System.Windows.WindowState.Maximized;
            else if (modoAberturaPdv.Equals(Util.Extensions.EnumExtension.toInt(System.Windows.WindowState.Minimized)))
                WindowState = System.Windows.WindowState.Normal;

            if (WindowState.Equals(System.Windows.WindowState.Maximized))
            {
                // Splits the primary screen width 65/35 between the main and side panels. On a
                // 1920-pixel screen that gives 1248 and 672, leaving 662 for the price group. The
                // image height grows by 64%, so 200 becomes 328.
                MainPanel.MinWidth = System.Windows.SystemParameters.PrimaryScreenWidth * 0.65;
                SidePanel.MinWidth = System.Windows.SystemParameters.PrimaryScreenWidth * 0.35;
                SidePanelCol.MinWidth = System.Windows.SystemParameters.PrimaryScreenWidth * 0.35;
                ImgProduto.Width = SidePanelCol.MinWidth;
                ImgProduto.Height = ImgProduto.Height + (ImgProduto.Height * 0.64);

                grpProdutoPreco.MaxWidth = SidePanelCol.MinWidth - 10;

                txtCodigoEan.FontSize = 32;
                txtProdutoNome.FontSize = 72;
            }

            selectedFilial = BLL.FilialBLL.getWithLogo(config.FilialPadrao);
            logoFilial = selectedFilial.Logo;
            fillFilial();

            selectedPartner = BLL.PartnerBLL.get();
            fillPartner(lblPartnerTelefone, lblPartnerNome);

            fillDataHora();
            startTimerHora();

            // With no code entered, only the default image is shown and the field gets focus;
            // otherwise a lookup runs at once.
            if(txtCodigoEan.getStringValue().isEmpty())
            {
                setaFotoProduto();
                focusAndSelectCodigo();
            }
            else
                buscarProduto();
        }

        #region Timer

        private void startTimerHora()
        {
            timerHora.Tick += new EventHandler(timerHoraTick);
            timerHora.Interval = new TimeSpan(0, 0, 1);
            timerHora.Start();
        }

        void timerHoraTick(object sender, EventArgs e)
        {
            fillDataHora();
        }

        private void startTimerResetBusca()
        {
            // The handler is removed before it is added, so repeated lookups never attach it
            // twice. The -= works because a new delegate for the same method and target compares
            // equal.
            timerResetBusca.Stop();
            timerResetBusca.Tick -= new EventHandler(timerResetBuscaTick);
            timerResetBusca.Tick += new EventHandler(timerResetBuscaTick);
            // Math.Max keeps the interval non-negative, since DispatcherTimer rejects a negative
            // TimeSpan. With zero or less the timer is never started, so the screen never resets
            // by itself.
            timerResetBusca.Interval = new TimeSpan(0, 0, Math.Max(0, tempoOciosidade));

            if (tempoOciosidade.isGreaterThanZero())
                timerResetBusca.Start();
        }

        private void timerResetBuscaTick(object sender, EventArgs e)
        {
            // Stopping the timer here makes the reset fire only once per lookup.
            clearForm();
            (sender as DispatcherTimer).Stop();
        }

        #endregion

        #region Métodos

        private void clearForm()
        {
            txtCodigoEan.EditValue = string.Empty;
            txtProdutoNome.Text = string.Empty;
            grpProdutoPreco.Visibility = Visibility.Hidden;
            clearFotoProduto();
            focusAndSelectCodigo();
        }

        private void buscarProduto()
        {
            try
            {
                selectedProduto = BLL.ProdutoBLL.getAllCodigoForMovimento(txtCodigoEan.getStringValue());
                // An exception from either the lookup or the validation lands in the catch. The
                // catch clears the screen and shows the message in red in place of the product
                // name.
                BLL.ProdutoBLL.isValidProdutoTotem(txtCodigoEan.getStringValue(), selectedProduto);

                fillProduto();
                startTimerResetBusca();
            }
            catch (Exception ex)
            {
                // clearForm runs before the message is written because it empties txtProdutoNome.
                clearForm();
                txtProdutoNome.Foreground = new SolidColorBrush(Colors.Red);
                txtProdutoNome.Text = ex.getExceptionMessage();
            }
        }

        private void callProcuraProduto()
        {
            try
            {
                // A code starting with two asterisks loses its first character before it goes to
                // the search window, so "**123" is passed as "*123". Other codes pass unchanged.
                var txtCodigo = txtCodigoEan.getStringValue().StartsWith("**") ? txtCodigoEan.getStringValue().Substring(1) : txtCodigoEan.getStringValue();
                var janela = new Procura_ProdutosUI(txtCodigo, windowsType, superBuscaProdutoParameter) { Owner = this };
                // On a confirmed choice, the product's default-branch code is copied back into the
                // field, the product is shown and the idle timer restarts.
                var result = janela.ShowDialog().Value;
                if (result)
                {
                    selectedProduto = janela.selectedObject;
                    txtCodigoEan.EditValue = selectedProduto.getCodigo_PadraoFilial.ToString();
                    fillProduto();
                    startTimerResetBusca();
                }
                else
                    focusAndSelectCodigo();
            }
            catch (Exception ex)
            {
                focusAndSelectCodigo();
                // Errors go to the parent sale screen's message box when one was given, otherwise
                // to the product-name text in red.
                if (vendaUI != null)
                    vendaUI.mensagemPdv(ex.getExceptionMessage(), "", MessageBoxImage.Error, true);
                else
                {
                    txtProdutoNome.Foreground = new SolidColorBrush(Colors.Red);
                    txtProdutoNome.Text = ex.getExceptionMessage();
                }
            }
        }

        #endregion

        #region Eventos Objetos

        private void txtCodigoEan_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Return))
                buscarProduto();
            if (e.Key.Equals(Key.Down))
                callProcuraProduto();
            if (e.Key.Equals(Key.F5))
            {
                // F5 also stops the idle timer, so the already-cleared screen is not reset again
                // later.
                clearForm();
                timerResetBusca.Stop();
            }
        }

        private void txtCodigoEan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                Close();
                e.Handled = true;
            }
        }

        private void txtCodigoEan_GotMouseCapture(object sender, MouseEventArgs e)
        {
            focusAndSelectCodigo();
        }

        private void focusAndSelectCodigo()
        {
            txtCodigoEan.Focus();
            // SelectAll is queued on the dispatcher instead of running directly, so it happens
            // after the focus change and the current input event are processed. GotMouseCapture
            // also calls this method, so a click selects the whole code.
            txtCodigoEan.Dispatcher.BeginInvoke(new Action(() => txtCodigoEan.SelectAll()));
        }

        #endregion

        private void ThemedWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // An enabled DispatcherTimer keeps ticking after the window closes, so both timers are
            // stopped here.
            timerHora.Stop();
            timerResetBusca.Stop();
        }

        private void fillDataHora()
        {
            lblHora.Content = DateTime.Now.ToLongTimeString();
            lblData.Content = DateTime.Now.ToShortDateString();
        }

        private void fillProduto()
        {
            // Resets the red colour that an earlier failed lookup may have left.
            txtProdutoNome.Foreground = new SolidColorBrush(Colors.Black);
            txtProdutoNome.Text = selectedProduto.getNome;
            grpProdutoPreco.Visibility = System.Windows.Visibility.Visible;
            // The price comes from the default price table loaded in the constructor and is
            // formatted with the product's own value mask.
            txtProdutoPreco.Content = selectedProduto.getPrecoTabela(selectedTabela, true).ToString(selectedProduto.getMaskValor);
            focusAndSelectCodigo();
            setaFotoProduto();
        }

        private void fillPartner(Label telefone, Label nome)
        {
            telefone.Visibility = Visibility.Visible;

            // Without a partner id, the phone label shows a placeholder number and the name label
            // is hidden.
            if (selectedPartner.Ide.isNotEmpty())
            {
                telefone.Content = selectedPartner.Fone1;

                nome.Visibility = Visibility.Visible;
                nome.Content = $"Partner: {selectedPartner.Nome}";
            }
            else
            {
                telefone.Content = "00 0000-0000";
                nome.Visibility = Visibility.Hidden;
            }
        }

        private void fillFilial()
        {
            lblFilialFantasia.Content = selectedFilial.Fantasia;
            lblFilialTelefone.Content = selectedFilial.Telefone;
            lblFilialEnderecoRuaBairro.Content = $"{selectedFilial.Endereco}, {selectedFilial.Num}, {selectedFilial.Bairro}";
            lblFilialEnderecoCidadeUfCep.Content = $"{selectedFilial.Cidade}, {selectedFilial.UF}, {selectedFilial.CEP}";
        }

        private void setaFotoProduto()
        {
            // Uses the first main photo of the product, or an empty array when there is none.
            byte[] fotoProd = BLL.FotoBLL.listFotoPrincipal(selectedProduto.Foto__RelacionadoIde).FirstOrDefault()?.getFotoArray() ?? new byte[0];

            // Fallback order is: the product photo; then the partner logo, if it exists and either
            // PriorizarLogoPartner is set or the branch has no logo; then the branch logo; then
            // the built-in logo_vr.png resource.
            if (fotoProd.isNotEmpty())
                imgImagem.EditValue = fotoProd;
            else if (principal.partner.Logo.Length.isGreaterThanZero() && (Login.get.PDV.PriorizarLogoPartner || logoFilial.Length.isZero()))
                imgImagem.EditValue = principal.partner.Logo;
            else if (logoFilial.Length.isGreaterThanZero())
                imgImagem.EditValue = logoFilial;
            else
                imgImagem.Source = new BitmapImage(logoVr);
        }

        private void clearFotoProduto()
        {
            // Uses the same fallback as setaFotoProduto but without the product photo, and is used
            // when the screen is cleared.
            if (principal.partner.Logo.Length.isGreaterThanZero() && (Login.get.PDV.PriorizarLogoPartner || logoFilial.Length.isZero()))
                imgImagem.EditValue = principal.partner.Logo;
            else if (logoFilial.Length.isGreaterThanZero())
                imgImagem.EditValue = logoFilial;
            else
                imgImagem.Source = new BitmapImage(logoVr);
        }
    }
}

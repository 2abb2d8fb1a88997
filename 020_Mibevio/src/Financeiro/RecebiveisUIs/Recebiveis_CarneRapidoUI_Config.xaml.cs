/*
 * Edits and saves the default settings of the quick carnê receivables screen. The constructor
 * applies the user's theme, runs the permission check, logs the access and then calls fillForm.
 * fillForm loads the stored configuration and mirrors each referenced entity into the window. Each
 * lookup (cash register, card and Pix administrators, revenue account plan, branch, product,
 * boleto wallet) keeps its current entity in a sel field, which a fill method copies into a code
 * box and a name label. A search dialog (Down arrow or button) or a code typed and left by focus
 * replaces that field. Confirming runs isValid, builds a new configuration from the sel fields and
 * controls, saves it, logs it and closes the window; errors are shown in bStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.ContaBancariaUIs;
using Util.Exceptions;
using Util.Extensions;
using AdministradoraCartaoEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.AdministradoraCartaoEnumerators;

namespace MibeVio.Financeiro.RecebiveisUIs
{
    /// <summary>
    /// Interaction logic for Recebiveis_CarneRapidoUI_Config.xaml
    /// </summary>
    public partial class Recebiveis_CarneRapidoUI_Config : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Stays null until fillForm assigns it from the stored wallet Ide. btnConfirmar reads its
        /// Ide, so it relies on the constructor having run fillForm first.
        /// </summary>
        ContaBancariaCarteira selContaCorrenteCarteira;
        /// <summary>
        /// The other sel fields start as empty entities rather than null. That lets btnConfirmar
        /// read their Codigo or Ide without null checks when no default was stored or chosen.
        /// </summary>
        Caixa selCaixa = new Caixa();
        Cli_For selCli_For = new Cli_For();
        AdministradoraCartao selAdminPix = new AdministradoraCartao();
        AdministradoraCartao selAdmin_Cartao = new AdministradoraCartao();
        PlanoConta1 selPlano_Conta = new PlanoConta1();
        /// <summary>
        /// Starts with one blank EtiquetaReport, and fillForm appends the CARNE_RAPIDO layouts
        /// after it. The combo therefore offers an empty choice ahead of the real layouts.
        /// </summary>
        List<EtiquetaReport> listEtiquetas = new List<EtiquetaReport>() { new EtiquetaReport() };
        Filial selFilial = new Filial();
        Produto selProduto = new Produto();

        public Recebiveis_CarneRapidoUI_Config()
        {
            // The theme is set on the window before InitializeComponent builds its controls.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            // The permission is checked before the access is logged, and both happen before any
            // stored data is loaded.
            PermissionValidatorBLL.valPermissao(Tela.Carne_Rapido_Config, TipoPermissionEnumerator.Permitir);
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Carne_Rapido_Config.logAcessou(), Tela.Carne_Rapido_Config);
            
            // Must follow InitializeComponent, because fillForm writes straight into the named
            // controls.
            fillForm();
        }

        private void fillForm()
        {
            // Each default is looked up only when its stored key is set: numeric codes must be
            // greater than zero and Guid keys (PixPadrao, the product Ide) must be non-empty.
            // Otherwise the sel field keeps its empty entity and the box stays blank.
            Recebiveis_CarneRapido_Config obj = Recebiveis_CarneRapido_ConfigBLL.get();

            if (obj.CaixaPadrao.isGreaterThanZero())
            {
                selCaixa = CaixaBLL.get(obj.CaixaPadrao);
                fillCaixa();
            }

            if (obj.CartaoPadrao.isGreaterThanZero())
            {
                // Loading uses NaoFiltrar, while the search dialogs and focus lookups of the card
                // and Pix fields filter by Pix type. A stored default is therefore shown even if
                // its Pix type no longer matches the field.
                selAdmin_Cartao = AdministradoraCartaoBLL.get(obj.CartaoPadrao, AdministradoraCartaoEnumerators.FiltrarTipoPix.NaoFiltrar);
                fillAdminCartao();
            }

            if (obj.PixPadrao.isNotEmpty())
            {
                // The Pix default is stored and fetched by Ide, though the box displays its
                // numeric Codigo.
                selAdminPix = AdministradoraCartaoBLL.get(obj.PixPadrao, AdministradoraCartaoEnumerators.FiltrarTipoPix.NaoFiltrar);
                fillAdminPix();
            }

            if (obj.PlanoPadrao.isGreaterThanZero())
            {
                // Only a plan of type RECEITA is requested for the stored code.
                selPlano_Conta = PlanoConta1BLL.getTipo(obj.PlanoPadrao, PlanoConta3.TIPO.RECEITA);
                fillPlano();
            }

            if (obj.FilialPadrao.isGreaterThanZero())
            {
                selFilial = FilialBLL.get(obj.FilialPadrao, false);
                fillFilial();
            }

            // The stored operation is placed in the component only when its code is above zero;
            // otherwise the component keeps whatever it started with.
            if (obj.OperacaoRecebimentoEletronico__Codigo.isGreaterThanZero())
                operacaoComponent.Operacao = obj.OperacaoRecebimentoEletronico;

            // Limits the operation component's searches to electronic-receipt operations.
            operacaoComponent.tipoOperacaoForSeach = Entity.Operacao.TIPO.RECEBIMENTO_ELETRONICO;

            if (obj.ProdutoReferenteRecebimentoEletronico__Ide.isNotEmpty())
            {
                selProduto = obj.ProdutoReferenteRecebimentoEletronico;
                fillProduto();
            }

            chkNao_Permitir_Reparcelar.IsChecked = obj.Nao_Permite_Reparcelar;
            txtDias_Reparcelar.EditValue = obj.Reparcelar_Dias;
            txtVias_Impressao.EditValue = obj.Numero_Vias_Impressao;
            chkUtilizarTef.IsChecked = obj.UtilizarTef;
            chkVerificarEmprestimoEConsignado.IsChecked = obj.VerificaEmprestimoEmAberto;

            listEtiquetas.AddRange(EtiquetaReportBLL.listByTipo(EtiquetaReport.TIPO.CARNE_RAPIDO));
            cbTicketCarne.ItemsSource = listEtiquetas;

            // The stored layout is matched by Ide against the loaded list. When nothing matches, a
            // fresh EtiquetaReport is selected, which is not one of the list items.
            cbTicketCarne.SelectedItem = listEtiquetas.FirstOrDefault(i => i.Ide.Equals(obj.LayoutCarne.Ide)) ?? new EtiquetaReport();
            cbTicketCarne.RefreshData();

            // The option is chosen from the stored int, so the items are filled first.
            cbTipoVencimentoRenegociado.fillByEnum<TipoVencimentoRenegociadoEnumerator>();
            cbTipoVencimentoRenegociado.selectIndexFromIntValue(obj.TipoVencimentoRenegociado);

            // Follows the same fill-then-select order as the renegotiated due-date combo, but the
            // value is kept as a string built from the enum's char.
            cbReparcelar.fillByCharEnum<TipoContaEnumerator>();
            cbReparcelar.selectIndexFromStringValue(obj.TipoContaReparcelamento);

            // Unlike the other defaults, the wallet is fetched unconditionally by the stored Ide
            // and then displayed.
            selContaCorrenteCarteira = ContaBancariaCarteiraBLL.get(obj.ContaBancariaCarteira__Ide);
            fillContaCorrenteBoleto();

            chkNaoImprimirNfceAutomatico.IsChecked = obj.NaoImprimirNfceRecebimentoAutomatico;
        }

        /// <summary>
        /// Saves the form. bStatus is cleared first so that a message from an earlier attempt does
        /// not linger.
        /// </summary>
        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            try
            {
                // Runs before anything is built, so an operation/product pair that is only half
                // set aborts the save. Its message lands in bStatus and the window stays open.
                isValid();

                // A new object is filled instead of the one fillForm read, so any property not
                // assigned below is saved with whatever a new Recebiveis_CarneRapido_Config holds.
                Recebiveis_CarneRapido_Config c = new Recebiveis_CarneRapido_Config();
                c.CaixaPadrao = selCaixa.Codigo;
                c.CartaoPadrao = selAdmin_Cartao.Codigo;
                c.PixPadrao = selAdminPix.Ide;
                // IsChecked is a nullable bool; .Value expects each checkbox to hold true or
                // false.
                c.Nao_Permite_Reparcelar = chkNao_Permitir_Reparcelar.IsChecked.Value;
                c.Reparcelar_Dias = txtDias_Reparcelar.getIntValue();
                c.PlanoPadrao = selPlano_Conta.Codigo;
                c.Numero_Vias_Impressao = txtVias_Impressao.getIntValue();
                c.UtilizarTef = chkUtilizarTef.IsChecked.Value;
                c.LayoutCarne = cbTicketCarne.toObj<EtiquetaReport>();
                c.FilialPadrao = selFilial.Codigo;
                c.TipoVencimentoRenegociado = cbTipoVencimentoRenegociado.getIntValue(); ;

                // A null operation is saved as an empty Operacao.
                c.OperacaoRecebimentoEletronico = operacaoComponent.Operacao ?? new Operacao();
                // A product without an Ide is replaced by an empty Produto, so only a selected
                // product is stored.
                c.ProdutoReferenteRecebimentoEletronico = selProduto.Ide.isNotEmpty() ? selProduto : new Produto();

                c.TipoContaReparcelamento = cbReparcelar.getStringValue();
                c.ContaBancariaCarteira__Ide = selContaCorrenteCarteira.Ide;
                c.VerificaEmprestimoEmAberto = chkVerificarEmprestimoEConsignado.IsChecked.Value;
                c.NaoImprimirNfceRecebimentoAutomatico = chkNaoImprimirNfceAutomatico.IsChecked.Value;
                
                Recebiveis_CarneRapido_ConfigBLL.save(c);

                LogBLL.save(TipoPermissionEnumerator.Gravar, "Gravou configurações da tela de Recebíveis - Carnê Rápido", Tela.Carne_Rapido_Config);

                // The notice tells the user to close and reopen the screen for the settings to
                // take effect.
                System.Windows.MessageBox.Show("Para que as configurações sejam aplicadas feche e abra a tela novamente");

                this.Close();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        #region Caixa
        /// <summary>
        /// Shows the cash register's code and name. Code 0 means no register, so the box is
        /// blanked: Codigo 3 shows "3", Codigo 0 shows "".
        /// </summary>
        private void fillCaixa()
        {
            txtCaixa.Text = selCaixa.Codigo.ToString();
            lblCaixa__Nome.Label = selCaixa.Nome;
            if (selCaixa.Codigo == 0)
                txtCaixa.Text = string.Empty;
        }

        /// <summary>
        /// Opens the search modally, pre-filtered with the typed text. Whatever the dialog exposes
        /// as selectedObject after closing replaces the current register.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            using (CaixaUI_Search c = new CaixaUI_Search(start_filtro))
            {
                c.ShowDialog();

                selCaixa = c.selectedObject;
                fillCaixa();
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
            {
                callSearchCaixa(txtCaixa.Text);
            }
        }

        /// <summary>
        /// Resolves the typed code when the box loses focus. Empty or non-numeric text resets to an
        /// empty Caixa: "12a" clears the box, "12" fetches register 12.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (!string.IsNullOrEmpty(txtCaixa.Text))
            {
                int result;
                if (int.TryParse(txtCaixa.Text, out result))
                    selCaixa = CaixaBLL.get(Int32.Parse(txtCaixa.Text));
                else
                    selCaixa = new Caixa();
            }
            else
                selCaixa = new Caixa();

            fillCaixa();
        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            callSearchCaixa(txtCaixa.Text);
        }
        #endregion

        #region AdminPix
        /// <summary>
        /// Same display rule as the cash register: the code is shown unless it is zero, and the
        /// name goes to the label.
        /// </summary>
        private void fillAdminPix()
        {
            txtAdminPix.EditValue = selAdminPix.Codigo.ToString();
            lblAdminPix__Nome.Label = selAdminPix.Nome;

            if (Util.Extensions.IntExtension.isZero(selAdminPix.Codigo))
                txtAdminPix.EditValue = string.Empty;
        }

        /// <summary>
        /// This dialog lists only Pix-type administrators, which keeps this field separate from the
        /// card administrator field.
        /// </summary>
        private void callSearchAdminPix(string start_filtro)
        {
            using (Financeiro.RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search c =
                new Financeiro.RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.SomenteTipoPix ))
            {
                c.ShowDialog();

                selAdminPix = c.selectedObject;
                fillAdminPix();
            }
        }

        private void txtAdminPix_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key == System.Windows.Input.Key.Down)
            {
                callSearchAdminPix(txtAdminPix.getStringValue());
            }
        }

        private void txtAdminPix_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // Looks up the typed code directly with the Pix-only filter, with no separate check
            // for empty or non-numeric text.
            selAdminPix = AdministradoraCartaoBLL.get(txtAdminPix.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.SomenteTipoPix);
            fillAdminPix();
        }

        private void searchAdminPix_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchAdminPix(txtAdminPix.getStringValue());
        }
        #endregion
        #region Admin_Cartao
        /// <summary>
        /// emptyIfZero gives the same blank-for-zero display that the cash and plan fields get
        /// through an explicit check.
        /// </summary>
        private void fillAdminCartao()
        {
            txtAdmin_Cartao.Text = selAdmin_Cartao.Codigo.emptyIfZero();
            lblAdmin_Cartao__Nome.Label = selAdmin_Cartao.Nome;
        }

        /// <summary>
        /// The search excludes Pix-type administrators, the opposite filter of the Pix field.
        /// </summary>
        private void callSearchAdmin_Cartao(string start_filtro)
        {
            using (Financeiro.RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search c =
                new Financeiro.RecebiveisUIs.AdministradoraCartaoUIs.AdministradoraCartaoUI_Search(start_filtro, AdministradoraCartaoEnumerators.FiltrarTipoPix.FiltrarSomenteSemTipoPix))
            {
                c.ShowDialog();

                selAdmin_Cartao = c.selectedObject;
                fillAdminCartao();
            }
        }

        private void txtAdmin_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
            {
                callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
            }
        }

        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // The focus lookup uses the same no-Pix filter as the search dialog.
            selAdmin_Cartao = AdministradoraCartaoBLL.get(txtAdmin_Cartao.getIntValue(), AdministradoraCartaoEnumerators.FiltrarTipoPix.FiltrarSomenteSemTipoPix);
            fillAdminCartao();
        }

        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchAdmin_Cartao(txtAdmin_Cartao.Text);
        }
        #endregion
        #region Plano

        /// <summary>
        /// Blanks the box when the plan code is 0, otherwise shows the code, and always shows the
        /// name.
        /// </summary>
        private void fillPlano()
        {
            txtPlano.Text = selPlano_Conta.Codigo.ToString();
            lblPlano__Nome.Label = selPlano_Conta.Nome;

            if (selPlano_Conta.Codigo == 0)
                txtPlano.Text = string.Empty;
        }

        private void callSearchPlano(string start_filtro)
        {
            // The search is restricted to RECEITA plans and passes Entity.Keys.TIPO.R0.
            using (PlanoConta1UISearch p = new PlanoConta1UISearch(start_filtro, PlanoConta3.TIPO.RECEITA, Entity.Keys.TIPO.R0))
            {
                p.ShowDialog();

                selPlano_Conta = p.selObject;
                fillPlano();
            }
        }

        private void txtPlano_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Down)
            {
                callSearchPlano(txtPlano.Text);
            }
        }

        /// <summary>
        /// Mirrors the cash register rule: empty or non-numeric text gives an empty PlanoConta1; a
        /// number is resolved only as a RECEITA plan.
        /// </summary>
        private void txtPlano_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(txtPlano.Text))
            {
                int result;
                if (int.TryParse(txtPlano.Text, out result))
                    selPlano_Conta = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.RECEITA);
                else
                    selPlano_Conta = new PlanoConta1();
            }
            else
                selPlano_Conta = new PlanoConta1();

            fillPlano();
        }

        private void searchPlano_Click(object sender, RoutedEventArgs e)
        {
            callSearchPlano(txtPlano.Text);
        }
        #endregion
        #region Produto
        private void txtCodigoProduto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (Key.Down == e.Key)
                callSearchProduto(txtCodigoProduto.Text);
        }

        /// <summary>
        /// Products are resolved by their string code. Any lookup error is written to bStatus
        /// instead of propagating.
        /// </summary>
        private void txtCodigoProduto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selProduto = BLL.ProdutoBLL.get(txtCodigoProduto.getStringValue());
                fillProduto();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.Message;
            }
        }

        /// <summary>
        /// The product search is wrapped in try/catch so that an error from the dialog shows in
        /// bStatus.
        /// </summary>
        private void callSearchProduto(string start_filtro)
        {
            bStatus.Content = string.Empty;
            try
            {
                MibeVio.Estoque.ProdutoSearchUI u = new Estoque.ProdutoSearchUI(start_filtro,
                new Entity.Parameter.SuperBuscaProdutoParameter(false, false, false, false), Entity.Configs.Produto_Search_Config.WINDOWS_PROD_SEARCH.PADRAO, false);
                u.ShowDialog();

                selProduto = u.selectedObject;
                fillProduto();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void searchProduto_Click(object sender, RoutedEventArgs e) => callSearchProduto(txtCodigoProduto.Text);

        /// <summary>
        /// Copies selProduto's code and name into the box and label.
        /// </summary>
        private void fillProduto()
        {
            txtCodigoProduto.Text = selProduto.Codigo.Equals(0) ? "" : selProduto.Codigo;
            lblProduto__Nome.Label = selProduto.Codigo.Equals(0) ? "" : selProduto.Nome;
        }
        #endregion
        #region Filial
        private void fillFilial()
        {
            // A zero branch code shows as an empty box.
            txtFilial.EditValue = selFilial.Codigo.emptyIfZero();
            lblFilial__Nome.Label = selFilial.Nome;
        }

        private void callSearchFilial(string filtro)
        {
            using (MibeVio.Configuracoes.FilialUI_Search c = new Configuracoes.FilialUI_Search(filtro))
            {
                c.ShowDialog();

                selFilial = c.filialSelected;
                fillFilial();
            }
        }

        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bStatus.Content = string.Empty;
            if (e.Key.Equals(System.Windows.Input.Key.Down))
                callSearchFilial(txtFilial.getStringEditValue());
        }

        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            // The typed branch code is looked up directly with the same false flag used when
            // loading the default.
            selFilial = FilialBLL.get(txtFilial.getIntValue(), false);
            fillFilial();
        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            bStatus.Content = string.Empty;
            callSearchFilial(txtFilial.getStringEditValue());
        }
        #endregion

        /// <summary>
        /// When re-installment is forbidden, the days box is disabled. The stored day count is
        /// still read and saved unchanged.
        /// </summary>
        private void chkNao_Permitir_Reparcelar_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chk = new DevExpress.Xpf.Editors.CheckEdit();
            chk = (DevExpress.Xpf.Editors.CheckEdit)sender;
            if (chk.IsChecked.Value)
                txtDias_Reparcelar.IsEnabled = false;
            else
                txtDias_Reparcelar.IsEnabled = true;
        }

        /// <summary>
        /// The electronic-receipt operation and its product must be set together or both left
        /// empty. A null operation counts as code 0 and a null product as Guid.Empty. For example,
        /// operation 5 with no product throws, product set with operation 0 throws, and both set or
        /// both empty pass.
        /// </summary>
        private void isValid()
        {
            if (((operacaoComponent.Operacao?.Codigo ?? 0).isNotZero() && (selProduto?.Ide ?? Guid.Empty).isEmpty()) ||
                ((operacaoComponent.Operacao?.Codigo ?? 0).isZero() && (selProduto?.Ide ?? Guid.Empty).isNotEmpty()))
                throw new ExceptionFP("Configuração incompleta para emissão de NFC-e integrada. Por favor, revise a operação e produto");
        }

        /// <summary>
        /// Shows the wallet row only when the re-installment type is BOLETO. Any other type
        /// replaces the selected wallet with an empty one, so btnConfirmar saves that empty
        /// wallet's Ide.
        /// </summary>
        private void cbReparcelar_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            try
            {
                Entity.Extensions.resetContent(bStatus);
                liCompContaBancaria.Visibility = cbReparcelar.getCharValue().Equals(TipoContaEnumerator.BOLETO.toChar()).toVisibility();
                if (!cbReparcelar.getCharValue().Equals(TipoContaEnumerator.BOLETO.toChar()))
                    selContaCorrenteCarteira = new ContaBancariaCarteira();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtContaCorrenteBoleto_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Entity.Extensions.resetContent(bStatus);
                if (e.Key.Equals(System.Windows.Input.Key.Down))
                    callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Opens the wallet search modally, and its selectedObject becomes the current wallet.
        /// </summary>
        private void callSearchContaCorrenteBoleto(string filtro)
        {
            Entity.Extensions.resetContent(bStatus);

            using (ContaBancariaCarteiraUI_Search c = new ContaBancariaCarteiraUI_Search(filtro))
            {
                c.ShowDialog();

                selContaCorrenteCarteira = c.selectedObject;
                fillContaCorrenteBoleto();
            }
        }

        /// <summary>
        /// The label shows carteira and convênio only when the wallet has a Carteira; otherwise it
        /// is blanked. For example, Carteira "17" with Convênio "123" shows "Carteira: 17 -
        /// Convênio: 123".
        /// </summary>
        private void fillContaCorrenteBoleto()
        {
            Entity.Extensions.resetContent(bStatus);

            txtContaCorrenteBoleto.EditValue = selContaCorrenteCarteira.Codigo.emptyIfZero();

            if (selContaCorrenteCarteira.Carteira.isNotEmpty())
                lblContaCorrenteBoleto__Nome.Label =
                    string.Format("Carteira: {0} - Convênio: {1}", selContaCorrenteCarteira.Carteira, selContaCorrenteCarteira.Convenio);
            else
                lblContaCorrenteBoleto__Nome.Label = string.Empty;
        }

        private void searchContaCorrenteBoleto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Entity.Extensions.resetContent(bStatus);
                callSearchContaCorrenteBoleto(txtContaCorrenteBoleto.getStringValue());
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void txtContaCorrenteBoleto_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                Entity.Extensions.resetContent(bStatus);
                // The typed wallet code is resolved through the BLL, and errors are shown in
                // bStatus.
                selContaCorrenteCarteira = ContaBancariaCarteiraBLL.get(txtContaCorrenteBoleto.getIntValue());
                fillContaCorrenteBoleto();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        /// <summary>
        /// Lets other code set the status text; calling it with no argument clears it.
        /// </summary>
        public void setStatus(string status = "") => bStatus.Content = status;
    }
}

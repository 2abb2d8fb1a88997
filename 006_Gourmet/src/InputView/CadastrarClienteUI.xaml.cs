/*
 * Runs a customer registration form that fills, validates and saves a customer record, then hands
 * it to the screen that opened the form. The constructor picks a validation mode from the purpose,
 * loads or looks up the customer, and fills the fields before setting focus. Address lookups,
 * delivery-area editing and the save itself feed the same editors, which confirmForm copies back
 * into selCliFor before saving. Saving and area edits check permission first; when it is missing,
 * a password dialog or a release panel is shown whose events call the same method again, and
 * validPermissao then accepts the stored release. After saving, the purpose decides whether the
 * customer goes to a comanda, a quick sale, a delivery or a credit entry.
 */
using DevExpress.Xpf.Core;
using Entity;
using MibeVio.Comercial.SaidaUIs;
using MibeVio.CRM.PessoaUIs.EnderoPessoaUIs;
using MibeVio.GeneralUIs;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Util.Extensions;

namespace Gourmet.InputView
{
    public partial class CadastrarClienteUI : UserControl
    {
        #region :: Objects

        private Principal principal;
        /// <summary>
        /// The customer being edited. It is either the one passed in, a new instance, or the record
        /// found by CPF/CNPJ, and confirmForm writes the editors into it before saving.
        /// </summary>
        private Entity.Cli_For selCliFor;
        /// <summary>
        /// Delivery areas last loaded by fillAreaEntrega. The bairro combo shows only their Bairro
        /// names, so lookups by name go back to this list for city, UF and fee.
        /// </summary>
        System.Collections.Generic.List<Entity.AreaEntrega> listAreaEntrega = new System.Collections.Generic.List<Entity.AreaEntrega>();
        /// <summary>
        /// Kept between loads and passed back to App.resizeSimpleButtons each time the control
        /// loads.
        /// </summary>
        bool buttonResized = false;
        Entity.Configs.CliForConfig config;
        /// <summary>
        /// Validation mode handed to saveTransaction. The constructor sets it once from the purpose
        /// and the obrigaCpfOuCnpj flag.
        /// </summary>
        Entity.Cli_For.VALIDACAO_CADASTRO_CLIENTE tipoValidacao = Entity.Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO;
        FINALIDADE finalidade = FINALIDADE.SOMENTE_CADASTRO;
        /// <summary>
        /// Last permission release panel opened, for either the customer screen or the
        /// delivery-area screen. validPermissao reads it when a handler calls back in after a
        /// release.
        /// </summary>
        private LiberarPermissaoUI liberaPermissao;
        /// <summary>
        /// Control to show again when the user goes back.
        /// </summary>
        private UserControl userControlPai;
        /// <summary>
        /// When true, the saved customer goes to principal.apelidoComandaOrigem and the
        /// purpose-based routing is skipped.
        /// </summary>
        private bool isApelidoComandaOrigem;
        #endregion

        #region :: Constructors
        /// <summary>
        /// Order matters here. config is read first because the phone mask, the person-type default
        /// and the credit limit all depend on it. The person type is selected before fillFields,
        /// because fillTipoPessoa clears txtCNPJ and fillFields fills it afterwards. The name or
        /// phone prefill runs after fillFields, so it overrides any value loaded from an existing
        /// customer.
        /// </summary>
        public CadastrarClienteUI(Principal principal, UserControl userControlPai, FINALIDADE finalidade, string cpfOrCnpj = "", USAR_COMO usarComo = USAR_COMO.NOME, string nomeOuFone = "", bool obrigaCpfOuCnpj = false, Entity.Cli_For cliente = null, bool editOnlyEndereco = false, bool isApelidoComandaOrigem = false)
        {
            InitializeComponent();
            this.config = BLL.Configs.CliForConfigBLL.get();
            this.principal = principal;
            this.userControlPai = userControlPai;
            this.finalidade = finalidade;
            this.isApelidoComandaOrigem = isApelidoComandaOrigem;
            // Delivery always uses DELIVERY validation. Otherwise obrigaCpfOuCnpj = true gives
            // VENDA_RAPIDA, and false gives PADRAO.
            if (finalidade.Equals(FINALIDADE.DEFINIR_DELIVERY))
                this.tipoValidacao = Entity.Cli_For.VALIDACAO_CADASTRO_CLIENTE.DELIVERY;
            else
                this.tipoValidacao = obrigaCpfOuCnpj == true ? Entity.Cli_For.VALIDACAO_CADASTRO_CLIENTE.VENDA_RAPIDA : Entity.Cli_For.VALIDACAO_CADASTRO_CLIENTE.PADRAO;

            // Hidden by default. fillFields shows it only for delivery when the customer already
            // has a main address.
            this.btnEnderecoEntrega.Visibility = Visibility.Collapsed;

            this.changeTheme(Entity.Enumerators.Theme.PDV_DARKSIDE_SPACE_GRAY);
            this.selCliFor = cliente == null ? new Entity.Cli_For() : cliente;

            // With this setting on, the phone editor gets a regex mask that is also used as its
            // display format, so the typed text must match the pattern.
            if (config.UtilizaMascaraDddParaFone1)
            {
                this.txtFone.MaskType = DevExpress.Xpf.Editors.MaskType.RegEx;
                this.txtFone.Mask = @"[1-9]{2} ([2-8]|9[1-9])[0-9]{3}\-[0-9]{4}";
                this.txtFone.MaskUseAsDisplayFormat = true;
            }
            principal.configInputView(this);
            this.cbFisica.selectIndexFromStringValue(config.PadraoFisicaJuridica);
            this.fillTipoPessoa();
            // A CPF/CNPJ only triggers a lookup when no stored customer was passed in. The record
            // found then replaces selCliFor.
            if (cpfOrCnpj.isNotEmpty() && this.selCliFor.Ide.isEmpty())
                this.selCliFor = BLL.Cli_ForBLL.getByCpfOrCnpj(cpfOrCnpj);
            // A CPF/CNPJ passed in wins over the stored customer's formatted one when filling the
            // document field.
            fillFields(cpfOrCnpj.isNotEmpty() ? cpfOrCnpj : this.selCliFor.getFormatCNPJ);
            // The credit limit is recalculated from config for whichever customer ended up
            // selected.
            this.selCliFor.Limite_Credito = this.config.getLimiteCredito(this.selCliFor);
            if (nomeOuFone.isNotEmpty())
                this.setUsarComo(usarComo, nomeOuFone);
            this.fillAreaEntrega();
            if (editOnlyEndereco == true)
                this.enableOnlyEndereco();
            this.KeyboardAlpha.criaTecladoAlpha();
            this.focusOnTextField();
        }
        #endregion

        #region :: Actions
        /// <summary>
        /// Used for edits that touch only the address: the identity fields are disabled, and the
        /// address and area fields stay editable.
        /// </summary>
        void enableOnlyEndereco()
        {
            this.cbFisica.IsEnabled =
            this.txtNascimento.IsEnabled =
            this.txtInscricao.IsEnabled =
            this.txtCNPJ.IsEnabled =
            this.txtFone.IsEnabled =
            this.txtNome.IsEnabled = false;
        }
        /// <summary>
        /// Invoked at Background priority so the focus request runs after the dispatcher's
        /// higher-priority work, such as layout, has finished.
        /// </summary>
        void focusOnTextField()
        {
            this.Dispatcher.Invoke(DispatcherPriority.Background, new Action(delegate { this.txtCNPJ.Focus(); }));
        }
        /// <summary>
        /// Rebuilds the merged dictionaries with the default point-of-sale styles first and the
        /// chosen theme second. Since later merged dictionaries take precedence, theme keys
        /// override the defaults. Clearing first keeps repeated calls from stacking dictionaries.
        /// </summary>
        void changeTheme(Entity.Enumerators.Theme theme)
        {
            String fullPathNamePDV = "pack://application:,,,/Gourmet;component/Resources/styles/PDV_Default.xaml";
            ResourceDictionary dictionaryPDV = new ResourceDictionary();
            dictionaryPDV.Source = new Uri(fullPathNamePDV, UriKind.RelativeOrAbsolute);

            String fullPathName = "pack://application:,,,/Gourmet;component/Resources/styles/" + Entity.CommonVr.getThemeFileName(theme);
            ResourceDictionary dictionary = new ResourceDictionary();
            dictionary.Source = new Uri(fullPathName, UriKind.RelativeOrAbsolute);

            this.Resources.MergedDictionaries.Clear();
            this.Resources.MergedDictionaries.Add(dictionaryPDV);
            this.Resources.MergedDictionaries.Add(dictionary);
            principal.changeTheme(theme);
        }
        /// <summary>
        /// Only NOME and TELEFONE put the text into a field. Any other value leaves both editors
        /// untouched.
        /// </summary>
        void setUsarComo(USAR_COMO usarComo, String texto)
        {
            if (usarComo.Equals(USAR_COMO.NOME))
                this.txtNome.EditValue = texto;

            else if (usarComo.Equals(USAR_COMO.TELEFONE))
                this.txtFone.EditValue = texto;
        }
        /// <summary>
        /// The CEP is checked by its digits alone, so a mask with no digits typed counts as empty
        /// and returns focus to the field. Whatever the lookup throws is shown by principal, and
        /// the splash screen is hidden in every case by the finally block.
        /// </summary>
        void searchEnderecoByCep()
        {
            try
            {
                if (txtCep.DisplayText.removeCaracteresExcetoOnlyNumero().isEmpty())
                    this.txtCep.focusAndSelectAll();
                else
                {
                    MibeVio.App.initializeSplashScreen("Buscando endereço. Aguarde...");
                    fillEnderecoByApi(BLL.BuscaCep.EnderecoBLL.getEnderecoByCep(this.txtCep.DisplayText));
                }
            }
            catch (Exception ex) { principal.setResult(ex.getExceptionMessage()); }
            finally { Entity.CommonVr.hideSplashScreen(); }
        }
        /// <summary>
        /// For a person (F), the digits are copied to the clipboard and a public lookup page opens
        /// in the browser, with nothing filled in automatically. For any other type, the service
        /// response is copied into the form. The splash screen is closed both on success and in the
        /// catch, so an error never leaves it open.
        /// </summary>
        void searchInformacaoClienteCnpjReceita()
        {
            try
            {
                if (txtCNPJ.DisplayText.isEmpty())
                {
                    // BeginInvoke at ContextIdle defers the focus until the current input handling
                    // is done.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate { this.txtCNPJ.Focus(); }));
                }
                else
                {
                    if (this.cbFisica.getStringValue().Equals(Entity.Cli_For.FISICA_JURIDICA.F.toStringDescription()))
                    {
                        BLL.CommonBLL.enviarClipboard(txtCNPJ.DisplayText.removeCaracteresEspeciais());
                        System.Diagnostics.Process.Start("https://servicos.receita.fazenda.gov.br/Servicos/CPF/ConsultaSituacao/ConsultaPublica.asp");
                    }
                    else
                    {
                        DevExpress.Xpf.Core.DXSplashScreen.Show(typeof(MibeVio.SplashScreen_View), WindowStartupLocation.CenterScreen);
                        fillFormDadosReceita(BLL.ReceitaWs.ReceitaWsBLL.getDadosCliente(txtCNPJ.DisplayText));
                        if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                            DevExpress.Xpf.Core.DXSplashScreen.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive)
                    DevExpress.Xpf.Core.DXSplashScreen.Close();

                principal.setResult(ex.getCompleteExceptionMessage());
            }
        }
        /// <summary>
        /// The validation call runs first, so anything it throws reaches the catch before the
        /// clipboard or the browser is touched. The UF text is then parsed as a SintegraUrl member
        /// name, whose description is the address to open. A UF that matches no member makes
        /// Enum.Parse throw, and principal reports it.
        /// </summary>
        void searchInformacaoClienteIeSefaz()
        {
            try
            {
                if (txtCNPJ.DisplayText.isEmpty())
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate { this.txtCNPJ.Focus(); }));
                }
                else
                {
                    BLL.ReceitaWs.ReceitaWsBLL.isValidInformacaoIeSintegra(this.txtCNPJ.DisplayText, this.txtUF.DisplayText);
                    BLL.CommonBLL.enviarClipboard(txtCNPJ.DisplayText.removeCaracteresEspeciais());

                    System.Diagnostics.Process.Start(((Entity.Enumerators.SintegraUrl)Enum.Parse(typeof(Entity.Enumerators.SintegraUrl), this.txtUF.DisplayText)).toStringDescription());
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getCompleteExceptionMessage());
            }
        }
        /// <summary>
        /// Checks bairro, then city, then UF, and stops at the first empty one. That field gets
        /// focus, and the thrown message is shown by the caller's catch.
        /// </summary>
        void validFieldsAreaEntrega()
        {
            if (cbBairro.DisplayText.isEmpty())
            {
                this.cbBairro.Focus();
                throw new Exception("Selecione o bairro");
            }

            if (txtCidade.DisplayText.isEmpty())
            {
                this.txtCidade.Focus();
                throw new Exception("Selecione a cidade");
            }

            if (this.txtUF.DisplayText.isEmpty())
            {
                this.txtUF.Focus();
                throw new Exception("Selecione a UF");
            }
        }
        /// <summary>
        /// Looks for an existing area with the same bairro, city and UF, so the fee dialog opens
        /// with its current value, or with a new area's default when none matches. For example, if
        /// "Centro" in that city and UF already costs 5, the dialog starts at 5. Only on OK is the
        /// area created if missing. The list is then reloaded so the combo includes it, and the
        /// fields are set from the returned area.
        /// </summary>
        public void callAddAreaEntrega()
        {
            try
            {
                validFieldsAreaEntrega();

                String bairro = this.cbBairro.DisplayText;
                String cidade = this.txtCidade.DisplayText;
                String uf = this.txtUF.DisplayText;

                Entity.AreaEntrega selAreaEntrega = this.listAreaEntrega.Where(i => i.Bairro.Equals(bairro) && i.Cidade.Equals(cidade) && i.UF.Equals(uf)).FirstOrDefault() ?? new Entity.AreaEntrega();

                using (InformarTaxaEntregaUI resp = new InformarTaxaEntregaUI(selAreaEntrega.Valor))
                {
                    resp.ShowDialog();
                    if (resp?.DialogResult.GetValueOrDefault() == true)
                    {
                        decimal taxaEntrega = resp?.valorTaxaEntrega ?? 0;
                        Entity.AreaEntrega AreaEntrega = BLL.AreaEntregaBLL.createNewAreaEntregaIfNotExists(uf, cidade, bairro, taxaEntrega);
                        fillAreaEntrega();
                        fillEnderecoByAreaEntrega(AreaEntrega);
                    }
                }
            }
            catch (Exception ex) { principal.setResult(ex); }
        }
        /// <summary>
        /// Opens the delivery-address picker only when forced and returns whether the user
        /// confirmed. On confirm, the chosen address goes to the quick sale's current object.
        /// Without forcing, it returns false and nothing is shown.
        /// </summary>
        bool showEnderecoEntrega(bool forceShowEnderecoEntrega)
        {
            if (forceShowEnderecoEntrega == true)
            {
                EnderecoPessoaUISearch enderecoUI = new EnderecoPessoaUISearch(this.selCliFor, Entity.EnderecoPessoa.TIPO_ENDERECO.ENDERECO_ENTREGA);
                enderecoUI.Owner = principal;
                EnderecoPessoaUISearch resp = enderecoUI;
                bool retorno = resp.ShowDialog().Value;

                if (retorno == true)
                    principal.vendaRapidaView.selObject.EnderecoEntrega = resp.SelEndereco;

                return retorno;
            }
            else
                return false;
        }
        /// <summary>
        /// Saves first and then routes the customer. For a comanda origin, the customer only goes
        /// back to the comanda. Otherwise, every purpose except GERAR_CREDITO puts the customer on
        /// the quick sale. Delivery may then ask for an address and a fee, credit asks for a value,
        /// and any other purpose just shows the quick sale.
        /// </summary>
        public void confirmForm(bool forceShowEnderecoEntrega = false)
        {
            #region :: Gera codigo automatico
            // A customer with no Ide yet gets a generated code before the fields are copied.
            if (this.selCliFor.Ide.isEmpty())
                this.selCliFor.Codigo = BLL.Cli_ForBLL.genCodigo(this.selCliFor);
            #endregion

            #region :: Propriedade
            this.selCliFor.Nome = this.txtNome.DisplayText;
            this.selCliFor.Tipo = Entity.Cli_For.TIPO.C.toStringDescription();
            this.selCliFor.EnderecoPrincipal.Logradouro = this.txtEndereco.DisplayText;
            this.selCliFor.EnderecoPrincipal.Numero = this.txtNum.DisplayText;
            this.selCliFor.EnderecoPrincipal.Complemento = this.txtComplemento.DisplayText;
            this.selCliFor.EnderecoPrincipal.Bairro = this.cbBairro.DisplayText;
            this.selCliFor.EnderecoPrincipal.PontoReferencia = this.txtPontoReferencia.DisplayText;
            this.selCliFor.EnderecoPrincipal.Cidade = this.txtCidade.DisplayText;
            this.selCliFor.EnderecoPrincipal.Uf = this.txtUF.DisplayText;
            this.selCliFor.EnderecoPrincipal.Cep = this.txtCep.DisplayText;
            this.selCliFor.FisicaJuridica = this.cbFisica.getStringValue();
            this.selCliFor.CNPJ = this.txtCNPJ.DisplayText;
            this.selCliFor.Inscricao = this.txtInscricao.DisplayText;
            this.selCliFor.Tipo_IE = this.cbTipo_IE.getStringValue();
            this.selCliFor.Fone1 = this.txtFone.DisplayText;
            this.selCliFor.Nascimento = this.txtNascimento.getDateTimeValue();
            #endregion

            // Whatever this throws stops the routing below and is shown by
            // confirmFormTransaction's catch.
            BLL.Cli_ForBLL.saveTransaction(this.selCliFor, tipoValidacao, true, false);
            if(this.isApelidoComandaOrigem) //Chamado apartir da tela de comanda para cadastrar cliente e setar no combobox
                principal.apelidoComandaOrigem.informaClienteForComanda(selCliFor);
            else
            {
                if (this.finalidade.Equals(FINALIDADE.GERAR_CREDITO) == false)
                    principal.vendaRapidaView.informaCliente(this.selCliFor, true, false);

                if (this.finalidade.Equals(FINALIDADE.DEFINIR_DELIVERY))
                {
                    // When forced and the address dialog is cancelled, the method returns here.
                    // The customer is already saved and set on the sale, but the delivery setup
                    // below is skipped.
                    bool retornoEnderecoEntrea = showEnderecoEntrega(forceShowEnderecoEntrega);

                    if (forceShowEnderecoEntrega == true && retornoEnderecoEntrea == false)
                        return;

                    // If the branch does not charge the delivery fee as VALOR, the sale becomes a
                    // delivery with 0 passed and the quick sale is shown. Otherwise a value prompt
                    // is opened for the delivery amount.
                    if (Entity.Login.get.Gourmet.Tipo_Cobranca_Taxa_Entrega.isNotEquals(Entity.Configs.Gourmet_Config.COBRANCA_TAXA_ENTREGA.VALOR.toInt()))
                    {
                        principal.vendaRapidaView.setMovimentoAsDelivery(0);
                        principal.showVendaRapidaUI();
                    }
                    else
                        new InformaValorUI(principal, "Informar valor", "Informe o valor do delivery", InformaValorUI.TIPO.VALOR_DELIVERY, null);
                }
                else if (this.finalidade.Equals(FINALIDADE.GERAR_CREDITO))
                    new InformaValorUI(principal, "Informa valor", string.Format("Gerar crédito para: {0}", this.selCliFor.Nome), InformaValorUI.TIPO.GERAR_CREDITO, this.selCliFor);
                else
                    principal.showVendaRapidaUI();
            }
        }
        /// <summary>
        /// Entry point for saving. A blocked customer is rejected first when the branch forbids it.
        /// Permission passes if a matching release is stored or the logged user has Gravar on the
        /// customer screen. Otherwise, either a password dialog is shown, which saves only if it
        /// validates, or a release panel is opened whose click and key events call this method
        /// again with the same forcing flag.
        /// </summary>
        public void confirmFormTransaction(bool forceShowEnderecoEntrega = false)
        {
            try
            {
                principal.clearResult();
                if (Entity.Login.get.Gourmet.NaoPermiteAbrirMesaClienteBloqueado && this.selCliFor.Bloqueado == true)
                    throw new Util.Exceptions.ExceptionFP("Cliente bloqueado."); 

                if (validPermissao(Entity.Tela.Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar) || BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar))
                    this.confirmForm(forceShowEnderecoEntrega);
                else
                {
                    if (Entity.Login.get.Gourmet.UsarSenhaBarras)
                    {
                        Venda_RapidaUI_ExigeSenha searchView = new Venda_RapidaUI_ExigeSenha(Entity.Tela.Cliente, false, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                        searchView.ShowDialog();
                        if (searchView.blnValidado)
                            this.confirmForm(forceShowEnderecoEntrega);
                    }
                    else
                    {
                        liberaPermissao = new LiberarPermissaoUI(principal, this, "Cadastrar cliente", Entity.Tela.Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, false, LiberarPermissaoUI.RETORNAR_PARA.INPUT_VIEW_PAI);
                        // The re-entry passes through validPermissao, which accepts this panel
                        // once it reports Permitido for the customer screen and Gravar.
                        liberaPermissao.ButtonClick += (s, a) => this.confirmFormTransaction(forceShowEnderecoEntrega);
                        liberaPermissao.KeyPress += (s, a) => this.confirmFormTransaction(forceShowEnderecoEntrega);
                    }
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }

        /// <summary>
        /// For a stored customer, every editor is loaded from it, and the areas are reloaded before
        /// the bairro is set so the combo can hold that value. For a new customer, only city and UF
        /// are taken from the logged branch. The document field is then set from the argument with
        /// special characters removed, after fillTipoPessoa has already cleared it.
        /// </summary>
        void fillFields(String cpfOrCnpj)
        {
            try
            {
                if (this.selCliFor.Ide.isNotEmpty())
                {
                    this.txtNome.EditValue = this.selCliFor.Nome;
                    this.txtFone.EditValue = this.selCliFor.getFormatFone1;
                    this.txtNascimento.EditValue = this.selCliFor.Nascimento.toDateTimeOrNull();
                    this.txtEndereco.EditValue = this.selCliFor.EnderecoPrincipal.Logradouro;
                    this.txtNum.EditValue = this.selCliFor.EnderecoPrincipal.Numero;
                    this.txtComplemento.EditValue = this.selCliFor.EnderecoPrincipal.Complemento;
                    this.txtPontoReferencia.EditValue = this.selCliFor.EnderecoPrincipal.PontoReferencia;
                    this.txtCidade.EditValue = this.selCliFor.EnderecoPrincipal.Cidade;
                    this.txtUF.EditValue = this.selCliFor.EnderecoPrincipal.Uf;
                    this.txtCep.EditValue = this.selCliFor.EnderecoPrincipal.Cep;

                    this.cbFisica.selectIndexFromStringValue(this.selCliFor.FisicaJuridica);
                    this.fillTipoPessoa();
                    if (this.selCliFor.Tipo_IE.isNotEmpty())
                        this.cbTipo_IE.selectIndexFromStringValue(this.selCliFor.Tipo_IE);
                    this.txtCNPJ.EditValue = this.selCliFor.CNPJ;
                    this.txtInscricao.EditValue = this.selCliFor.Inscricao;
                    this.fillAreaEntrega();
                    this.cbBairro.EditValue = this.selCliFor.EnderecoPrincipal.Bairro;
                }
                else
                {
                    this.txtCidade.EditValue = Entity.Login.get.Filial.Cidade;
                    this.txtUF.EditValue = Entity.Login.get.Filial.UF;
                }

                this.txtCNPJ.EditValue = cpfOrCnpj.removeCaracteresEspeciais();

                // The address button appears only for delivery and when the customer already has a
                // main address filled.
                if (finalidade.Equals(FINALIDADE.DEFINIR_DELIVERY) && selCliFor.hasEnderecoPrincipalPreenchido())
                    this.btnEnderecoEntrega.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                principal.setResult(ex.getCompleteExceptionMessage());
            }
        }
        /// <summary>
        /// The combo's items are bairro names only. A bairro repeated in several cities therefore
        /// appears more than once, and a selection resolves to the first matching area.
        /// </summary>
        void fillAreaEntrega()
        {
            this.listAreaEntrega = BLL.AreaEntregaBLL.list(0, 0);
            this.cbBairro.ItemsSource = this.listAreaEntrega.Select(i => i.Bairro).ToList();
            this.cbBairro.RefreshData();
        }
        /// <summary>
        /// "F" switches to CPF with an RG field and hides the IE type controls. Any other value
        /// switches to CNPJ/IE and shows them. Both branches clear the document field, so changing
        /// the type discards a typed number. Both also select a fixed cbTipo_IE index.
        /// </summary>
        void fillTipoPessoa()
        {
            if (this.cbFisica.getStringValue().Equals("F"))
            {
                this.lblCNPJ.Label = "CPF";
                this.lblRG.Label = "RG";
                this.txtInscricao.IsEnabled = true;
                this.txtCNPJ.Clear();
                this.txtCNPJ.Mask = "###.###.###-##";
                this.cbTipo_IE.SelectedIndex = 2;
                this.lblTipo_IE.Visibility = this.cbTipo_IE.Visibility = this.btnSearchInfoSefaz.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.lblCNPJ.Label = "CNPJ";
                this.lblRG.Label = "IE";
                this.txtCNPJ.Clear();
                this.txtCNPJ.Mask = ">AA.AAA.AAA/AAAA-00";
                this.cbTipo_IE.SelectedIndex = 0;
                this.lblTipo_IE.Visibility = this.cbTipo_IE.Visibility = this.btnSearchInfoSefaz.Visibility = Visibility.Visible;
            }
        }
        void fillEnderecoByAreaEntrega(Entity.AreaEntrega areaEntrega)
        {
            this.txtUF.EditValue = areaEntrega.UF;
            this.txtCidade.EditValue = areaEntrega.Cidade;
            this.cbBairro.EditValue = areaEntrega.Bairro;
        }
        /// <summary>
        /// Focus moves to the number field only when the response carries a CEP, so an empty result
        /// leaves focus where it was.
        /// </summary>
        void fillEnderecoByApi(Entity.BuscaCep.Endereco endereco)
        {
            this.txtEndereco.EditValue = endereco.logradouro;
            this.txtComplemento.EditValue = endereco.complemento;
            this.cbBairro.EditValue = endereco.bairro;
            this.txtCidade.EditValue = endereco.localidade;
            this.txtUF.EditValue = endereco.uf;

            if (endereco.cep.isNotEmpty())
                this.txtNum.Focus();
        }
        /// <summary>
        /// Each field is overwritten only when the response has a non-empty value, so blanks from
        /// the service keep what the user already typed.
        /// </summary>
        void fillFormDadosReceita(Entity.Cli_For obj)
        {
            if (obj.Nome.isNotEmpty())
                this.txtNome.EditValue = obj.Nome;

            if (obj.EnderecoPrincipal.Logradouro.isNotEmpty())
                this.txtEndereco.EditValue = obj.Endereco;

            if (obj.EnderecoPrincipal.Numero.isNotEmpty())
                this.txtNum.EditValue = obj.Numero;

            if (obj.EnderecoPrincipal.Complemento.isNotEmpty())
                this.txtComplemento.EditValue = obj.Complemento;

            if (obj.EnderecoPrincipal.Bairro.isNotEmpty())
                this.cbBairro.EditValue = obj.Bairro;

            if (obj.EnderecoPrincipal.Cidade.isNotEmpty())
                this.txtCidade.EditValue = obj.Cidade;

            if (obj.EnderecoPrincipal.Uf.isNotEmpty())
                this.txtUF.EditValue = obj.UF;

            if (obj.Fone1.isNotEmpty())
                this.txtFone.EditValue = obj.Fone1;

            if (obj.EnderecoPrincipal.Cep.isNotEmpty())
                this.txtCep.EditValue = obj.CEP;

            if (obj.Inscricao.isNotEmpty())
                this.txtInscricao.EditValue = obj.Inscricao;
        }
        #endregion

        #region :: Events
        private void cbFisica_SelectedIndexChanged(object sender, RoutedEventArgs e) { this.fillTipoPessoa(); }
        /// <summary>
        /// Changing the IE type always clears the inscription. For "J", the label shows only for
        /// "C" and hides for "I" or "N", and any other value leaves it as is. For every other
        /// person type the label stays visible.
        /// </summary>
        private void cbTipo_IE_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtInscricao.Text = string.Empty;
            if (this.cbFisica.getStringValue().Equals("J"))
            {
                if (this.cbTipo_IE.getStringValue().Equals("C"))
                    this.lblRG.Visibility = Visibility.Visible;
                else if (this.cbTipo_IE.getStringValue().Equals("I"))
                    this.lblRG.Visibility = Visibility.Collapsed;
                else if (this.cbTipo_IE.getStringValue().Equals("N"))
                    this.lblRG.Visibility = Visibility.Collapsed;
            }
            else
                this.lblRG.Visibility = Visibility.Visible;
        }
        #endregion

        #region :: Botão
        private void btnSearchInfoReceita_Click(object sender, RoutedEventArgs e)
        {
            this.searchInformacaoClienteCnpjReceita();
        }
        private void btnSearchInfoSefaz_Click(object sender, RoutedEventArgs e)
        {
            this.searchInformacaoClienteIeSefaz();
        }
        private void searchCep_Click(object sender, RoutedEventArgs e)
        {
            this.searchEnderecoByCep();
        }
        /// <summary>
        /// Matches the selected name against the loaded areas. City and UF are filled only when the
        /// area found has an Ide, so a name with no area leaves them unchanged.
        /// </summary>
        private void cbBairro_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            #region :: Busca o index validado pelo entity compare
            Entity.AreaEntrega selAreaEntrega = new Entity.AreaEntrega();
            selAreaEntrega = this.listAreaEntrega.Where(i => i.Bairro.Equals(this.cbBairro.SelectedItem)).FirstOrDefault() ?? new Entity.AreaEntrega();
            if (selAreaEntrega.Ide.isNotEmpty())
            {
                this.txtCidade.EditValue = selAreaEntrega.Cidade;
                this.txtUF.EditValue = selAreaEntrega.UF;
            }
            #endregion
        }
        /// <summary>
        /// The numeric keypad plus key opens the area insert. Marking it handled keeps the key from
        /// being processed further by the combo.
        /// </summary>
        private void cbBairro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Add))
            {
                e.Handled = true;
                this.btnInsertAreaEntrega_Click(sender, e);
            }
        }
        /// <summary>
        /// Follows the same permission pattern as confirmFormTransaction, but checks the
        /// delivery-area screen. The release panel's events call this handler again, and
        /// validPermissao then accepts the stored release for AreaEntrega.
        /// </summary>
        private void btnInsertAreaEntrega_Click(object sender, EventArgs e)
        {
            try
            {
                validFieldsAreaEntrega();

                if (validPermissao(Entity.Tela.AreaEntrega, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar) || BLL.PermissionValidatorBLL.valPermissaoBool(Entity.Tela.AreaEntrega, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar))
                    callAddAreaEntrega();
                else
                {
                    if (Entity.Login.get.Gourmet.UsarSenhaBarras)
                    {
                        Venda_RapidaUI_ExigeSenha searchView = new Venda_RapidaUI_ExigeSenha(Entity.Tela.AreaEntrega, false, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                        searchView.ShowDialog();
                        if (searchView.blnValidado)
                            callAddAreaEntrega();
                    }
                    else
                    {
                        liberaPermissao = new LiberarPermissaoUI(principal, this, "Editar área de entrega", Entity.Tela.AreaEntrega, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, false, LiberarPermissaoUI.RETORNAR_PARA.INPUT_VIEW_PAI);
                        liberaPermissao.ButtonClick += btnInsertAreaEntrega_Click;
                        liberaPermissao.KeyPress += btnInsertAreaEntrega_Click;
                    }
                }
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }
        /// <summary>
        /// True only when a release panel exists, reports Permitido, and matches both the screen
        /// and the type. Because the customer and area flows share one field, the screen check
        /// keeps a release for one flow from authorising the other.
        /// </summary>
        bool validPermissao(Entity.Tela tela, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator tipo)
        {
            bool retorno = false;

            if (this.liberaPermissao != null && this.liberaPermissao.Permitido && this.liberaPermissao.Tela.Equals(tela) && this.liberaPermissao.Tipo.Equals(tipo))
                retorno = true;

            return retorno;
        }
        private void btnVoltar_Click(object sender, RoutedEventArgs e) { principal.configInputView(this.userControlPai); }
        private void btnCadastrarCliente_Click(object sender, EventArgs e) { this.confirmFormTransaction(false); }
        #endregion

        #region :: Screen events
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.buttonResized = App.resizeSimpleButtons(this, this.buttonResized);
        }
        /// <summary>
        /// F13 or Return saves from anywhere in the control. The result area is cleared on every
        /// key release.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            principal.clearResult();
            try
            {
                if (e.Key.Equals(Key.F13) || e.Key.Equals(Key.Return))
                    this.confirmFormTransaction();
            }
            catch (Exception ex)
            {
                principal.setResult(ex);
            }
        }
        /// <summary>
        /// Forces the address picker, so cancelling it stops the delivery setup after the save.
        /// </summary>
        private void btnEnderecoEntrega_Click(object sender, RoutedEventArgs e) => confirmFormTransaction(true);
        #endregion

        /// <summary>
        /// Purpose chosen by the caller. It sets the validation mode and the routing after the
        /// save, and ADICIONAR_CLIENTE_FORA falls to the default route that shows the quick sale.
        /// </summary>
        public enum FINALIDADE
        {
            SOMENTE_CADASTRO,
            DEFINIR_DELIVERY,
            GERAR_CREDITO,
            ADICIONAR_CLIENTE_FORA
        }

        /// <summary>
        /// Tells the constructor which field gets the nomeOuFone text. Only NOME and TELEFONE have
        /// an effect in setUsarComo.
        /// </summary>
        public enum USAR_COMO
        {
            NOME,
            TELEFONE,
            ADICIONAR_TELEFONE,
            NENHUM
        }
    }
}

/*
 * Loads the Gourmet configuration record into a DevExpress dialog, lets the user edit it, and
 * writes it back. The constructor checks and logs access and fills the price-table combo. fillForm
 * then fills the other combos, reads the record into selObject and pushes each setting into its
 * control, fetching the default branch, cash register, operation, customer, bank and card
 * administrator by their stored keys. Each of those lookups has a text box, a Down-key or button
 * search dialog, a LostFocus resolver and a fill method, all sharing one sel* field. Saving runs
 * validForm, copies every control back into selObject, applies some cross-field rules and passes
 * the object to Gourmet_ConfigBLL.save. Checkbox and combo handlers enable, disable or clear
 * dependent editors to keep related settings consistent.
 */
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using MibeVio.Configuracoes;
using MibeVio.CRM;
using MibeVio.Financeiro.CaixaUIs;
using MibeVio.Financeiro.RecebiveisUIs.AdministradoraCartaoUIs;
using MibeVio.Financeiro.RecebiveisUIs.BancoUIs;
using MibeVio.Outros.GourmetUIs.Area_ImpressaoUIs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Util.Extensions;
using CommonEnumerators = Entity.Enumerators.CommonEnumerators;
using ConfiguracaoEnumerators = Entity.Enumerators.ConfiguracaoEnumerators;
using EstoqueEnumerators = Entity.Enumerators.EstoqueEnumerators;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using GourmetEnumerators = Entity.Enumerators.GourmetEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using CatracaEnumerators = Entity.Enumerators.CatracaEnumerators;
using TefEnumerators = Entity.Enumerators.TefEnumerators;

namespace Gourmet
{
    /// <summary>
    /// Interaction logic for Gourmet_ConfigUI.xaml
    /// </summary>
    public partial class Gourmet_ConfigUI : DevExpress.Xpf.Core.DXWindow, IDisposable
    {

        #region "Declarações"

        /// <summary>
        /// Start mode. fillForm reads it from the record and fillTipo maps it onto the two radio
        /// buttons; confirmForm sets it from those radios before saving.
        /// </summary>
        private Gourmet_Config.TIPO_INICIA_GOURMET tipo;

        /// <summary>
        /// The configuration being edited. fillForm replaces this initial instance with
        /// Gourmet_ConfigBLL.get. confirmForm writes every control into it before saving. The
        /// print-area list edited in the grid lives inside this object, so grid changes are saved
        /// with it.
        /// </summary>
        public Entity.Configs.Gourmet_Config            selObject           = new Entity.Configs.Gourmet_Config();
        /// <summary>
        /// Chosen default branch, set by the lookup, the search dialog or fillForm. Only its Codigo
        /// is saved. An empty Filial with Codigo 0 means nothing is chosen, and validForm rejects
        /// that.
        /// </summary>
        private Entity.Filial                           selFilial           = new Entity.Filial();
        private Entity.Operacao                         selOperacao         = new Entity.Operacao();
        /// <summary>
        /// Default customer. It is saved by its Ide Guid, validForm checks its Codigo, and fillForm
        /// reloads it by the stored Guid.
        /// </summary>
        private Entity.Cli_For                          selCli_For          = new Entity.Cli_For();
        private Entity.Caixa                            selCaixa            = new Entity.Caixa();
        private Entity.Banco                            selBanco            = new Entity.Banco();
        private Entity.AdministradoraCartao             selAdmin_Cartao     = new Entity.AdministradoraCartao();
        /// <summary>
        /// Print area picked in the lookup above the grid. It only stages a value that
        /// callAddAreaImpressao turns into a grid row and is not saved itself.
        /// </summary>
        private Entity.Area_Impressao                   selAreaImpressao    = new Entity.Area_Impressao();
        /// <summary>
        /// Price tables loaded once in the constructor. The same list is the combo's source and the
        /// list fillForm searches to select the saved default table.
        /// </summary>
        private List<Entity.TabelaPreco>                         selTabelaPreco      = new List<Entity.TabelaPreco>();

        /// <summary>
        /// Touch flag read by callTecladoVirtual. Only fillForm sets it, from the saved record, so
        /// ticking chkTouch in this session does not change the virtual keyboard until the window
        /// is opened again after saving.
        /// </summary>
        bool modoTouch = false;

        #endregion

        #region "Contrutores"

        public Gourmet_ConfigUI()
        {
            InitializeComponent();

            // The access check and the access log run before any data is read.
            BLL.PermissionValidatorBLL.valPermissao(Tela.Config_Gourmet, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);

            BLL.LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, Tela.Config_Gourmet.logAcessou(), Tela.Config_Gourmet);
            
            // The tables must be in the combo before fillForm runs, because fillForm selects the
            // saved default table by searching this list.
            selTabelaPreco = BLL.TabelaPrecoBLL.listAll(false,false,true,true);
            cbxTabela.ItemsSource = selTabelaPreco;
            cbxTabela.RefreshData();

            // The fixed delivery-fee editor starts hidden. cbxTaxaEntrega_SelectedIndexChanged
            // shows it only when the fee type value is 2.
            ltiValorTxEntrega.Visibility = Visibility.Collapsed;
            fillForm();
        }

        #endregion

        #region "Destruidor"
        /// <summary>
        /// The method is empty; there is nothing to release.
        /// </summary>
        public void Dispose() { }
        #endregion

        #region "Métodos Auxiliares"

        /// <summary>
        /// Fills every enum and list combo. fillForm must call this before selecting saved values,
        /// because selectIndexFromStringValue and selectIndexFromIntValue can only pick items that
        /// already exist. The printer combo is filled here, and fillForm fills it again right
        /// after.
        /// </summary>
        private void fillCombos()
        {
            cbTipoCobrancaCouvert.fillByEnum<Gourmet_Config.TIPO_COBRANCA_COUVERT>(false, false, false);
            cbxAposFinalizar.fillByEnum<Gourmet_Config.APOS_EFETIVAR>(false, false, false);
            cbxModoAbertura.fillByEnum<Gourmet_Config.MODO_ABERTURA>(false, false, false);
            // Table types come from their own extension rather than fillByEnum. validForm reads
            // this combo as an int and compares it with Mesa.TIPO_MESA.ENTREGADOR.
            cbxTipoMesaPadrao.fillFrom_TIPO_MESA();
            cbxImpressaoAutoItem.fillByEnum<TipoImpressaoAutomaticaItem>(false, false, false);
            cbxImpressaoAutoMov.fillByEnum<TipoImpressaoAutomaticaMovimento>(false, false, false);
            cbxTaxaEntrega.fillByEnum<Gourmet_Config.COBRANCA_TAXA_ENTREGA>(false, false, false);
            cbxFormatoTempoPreBloqueio.fillByEnum<Gourmet_Config.FORMATO_TEMPO_PRE_BLOQUEIO_RESERVA>(false, false, false);
            cbModoCarregaItem.fillByEnum<Gourmet_Config.MODO_CARREGAR_ITENS>(false, false, false);
            cbTipoGerarSenha.fillByEnum<Gourmet_Config.TIPO_GERAR_SENHA>(false, false, false);
            cbxTipoPrecoCombinacao.fillByEnum<Gourmet_Config.TIPO_CALCULO_COMBINACOES>(false, false, false);
            cbTipoBaixaEstoqueDelivery.fillByEnum<EstoqueEnumerators.TipoBaixaEstoqueDelivery>(false, false, false);
            cbxModeloCatraca.fillByEnum<CatracaEnumerators.MarcaCatracaIntegradaPdvEnumerator>(false, false, false);

            cbQrCodePinpad.fillByEnum<TefEnumerators.ComportamentoQrCodePinpadEnumerator>(true, false, false);
            cbImpressaoComprovanteTef.fillByEnum<TefEnumerators.ComportamentoImpressaoComprovanteTefEnumerator>(true, false, false);
            cbxModoGourmet.fillByEnum<GourmetEnumerators.ModoGourmetEnumerator>(false, false, false);

            cbxLeitorDigitais.fillByEnum<GourmetEnumerators.ModeloLeitorDigitalEnumerator>(false, false, false);
            // The label return types fill the combo that is saved as BalancaEtiquetaTipoRetorno.
            // This call passes no arguments, unlike the other fillByEnum calls.
            cbTipoEtiqueta.fillByEnum<Saida_Config.ETIQUETA_RETORNO>();
            // Sectors come from SetorBLL.list with an empty filter, shown by Nome and keyed by
            // Ide. Saved selections are therefore Guid values, which fillForm matches to reselect
            // them.
            cbTipoSetor.listToComboBoxEditItem(BLL.SetorBLL.list(string.Empty), "Nome", "Ide");
            fillcbxImpressoras();
        }

        /// <summary>
        /// Checks the radio that matches tipo. Any other stored value leaves both radios unchecked,
        /// and validForm rejects that on save.
        /// </summary>
        private void fillTipo()
        {
            if (tipo == Gourmet_Config.TIPO_INICIA_GOURMET.Caixa)
                rdbCaixa.IsChecked = true;
            else if (tipo == Gourmet_Config.TIPO_INICIA_GOURMET.Lancamento)
                rdbLancamento.IsChecked = true;
        }

        #endregion

        #region "Métodos Persistência/Manipulação"
        
        /// <summary>
        /// Saves the form. validForm throws on the first missing required value. Each control is
        /// then copied into selObject, and a few cross-field rules are checked. Only if everything
        /// passes is the record saved and the dialog closed with DialogResult true. Any exception
        /// is shown in a message box and the window stays open for correction.
        /// </summary>
        private void confirmForm()
        {

            try
            {
                validForm();

                // Lancamento is used whenever the Caixa radio is not checked. validForm has
                // already made sure one of the two radios is checked.
                this.tipo = rdbCaixa.IsChecked == true ? Gourmet_Config.TIPO_INICIA_GOURMET.Caixa : Gourmet_Config.TIPO_INICIA_GOURMET.Lancamento;



                // The start mode is stored as the enum's int value; fillForm casts it back.
                this.selObject.Tipo = (int)this.tipo;
                this.selObject.ModoTouch = chkTouch.IsChecked == true ? true : false;
                this.selObject.SolicitaGarcom = chkSolicGarcom.IsChecked == true ? true : false;
                // Lookups save their numeric Codigo, except the customer, which is saved by Ide.
                // An unselected lookup would give 0, but validForm has already refused that case.
                this.selObject.FilialPadrao = this.selFilial.Codigo;
                this.selObject.BancoPadrao = this.selBanco.Codigo;
                this.selObject.CaixaPadrao = this.selCaixa.Codigo;
                this.selObject.CartaoPadrao = this.selAdmin_Cartao.Codigo;
                this.selObject.ClienteAtraso = chkClienteAtraso.IsChecked == true ? true : false;
                this.selObject.ClientePadrao = this.selCli_For.Ide;
                this.selObject.OperacaoPadrao = this.selOperacao.Codigo;
                this.selObject.PermiteCredito = chkPermiteCredito.IsChecked == true ? true : false;
                this.selObject.ProdAlteraPreco = chkProdAlteraPreco.IsChecked == true ? true : false;
                // configuração de validação de estoque
                this.selObject.ProdSemEstoque = chkProdSemEstoque.IsChecked == true ? true : false;
                this.selObject.VerificarEstoque = (bool)chkVerificarEstoque.IsChecked;
                this.selObject.VerificarEstoqueAntesRecebimento = (bool)chkVerificarEstoqueAntesRecebimento.IsChecked;
                // The null fallback yields the Ide of a new TabelaPreco. In practice validForm has
                // already required a selected table.
                this.selObject.TabelaPadrao = ((TabelaPreco)cbxTabela.SelectedItem ?? new TabelaPreco()).Ide;
                this.selObject.TrocoEmCredito = chkTrocoEmCredito.IsChecked == true ? true : false;
                this.selObject.ImprimeConferenciaAuto = chkImprConferenciaAuto.IsChecked == true ? true : false;
                this.selObject.ImprimeCancelAuto = chkImprCancelAuto.IsChecked == true ? true : false;
                // Combo settings are stored as the int value of the selected item. fillForm uses
                // that same value to reselect the item.
                this.selObject.ImprimeItemAuto = this.cbxImpressaoAutoItem.getIntValue();
                this.selObject.ImprimeMovAuto = this.cbxImpressaoAutoMov.getIntValue();
                this.selObject.AposEfetivar = this.cbxAposFinalizar.getIntValue();
                this.selObject.Tipo_Cobranca_Couvert = this.cbTipoCobrancaCouvert.getIntValue();
                this.selObject.TamanhoButtonProdutos = this.txtTamanhoButtonProdutos.getIntValue();
                this.selObject.Modo_AberturaGourmet = this.cbxModoAbertura.getIntValue();
                this.selObject.NaoImprimirNFCeAuto = chkNaoImprimirNFCe.IsChecked == true ? true : false;
                this.selObject.Nao_Solicitar_Qtde_Pessoas = chkNaoSolicitarQtdePessoas.IsChecked == true ? true : false;
                this.selObject.ObrigaQtde_Pessoas = chkObrigaQtdePessoas.IsChecked == true ? true : false;
                this.selObject.TipoMesa_Padrao = this.cbxTipoMesaPadrao.getIntValue();
                this.selObject.SelecionaItemAuto = chkSelecItemAuto.IsChecked == true ? true : false;
                this.selObject.ModoCarregamentoItem = this.cbModoCarregaItem.getIntValue();
                this.selObject.Timer_Modo_Contingencia = this.txtTimerContingencia.getIntValue();
                
                this.selObject.Habilita_Leitura_Comandas = (bool)chkHabilitarLeituraComandas.IsChecked;
                this.selObject.Nao_Permite_Pedido_Sem_Comanda = (bool)chkPedidoSemComanda.IsChecked;
                this.selObject.Nao_Permite_Pedido_Sem_Vendedor = (bool)chkPedidoSemVendedor.IsChecked;
                this.selObject.Permite_Limpar_Pedido = (bool)chkLimparTelaPedido.IsChecked;
                // The order-clearing interval comes from txtTimerSegundos. validForm limits it to
                // 0 through 9999, and fillForm shows a stored 0 as an empty box.
                this.selObject.Intervalo_Em_Minutos_Para_Limpar = this.txtTimerSegundos.getIntValue();
                this.selObject.Exibe_Preco_Produtos_Nos_Tiles = (bool)chkExibePrecoDosProdutosNosTiles.IsChecked;
                this.selObject.Obriga_Associar_Mesa = (bool)chkPermiteAssociarMesas.IsChecked;

                this.selObject.VerificarLimiteCredito = (bool)chkVerificarLimiteCredito.IsChecked;
                this.selObject.NaoVenderSemLimite = (bool)chkNaoVenderSemLimite.IsChecked;

                this.selObject.Delivery_Ativo = chkAtivarDelivery.IsChecked == true ? true : false;
                this.selObject.Tipo_Cobranca_Taxa_Entrega = cbxTaxaEntrega.getIntValue();
                
                // The fee amount is kept only for fee type 2; every other type stores 0, which
                // discards any amount typed earlier. Example: type 2 with 7.50 typed stores 7.50,
                // while type 1 with 7.50 typed stores 0.
                this.selObject.Valor_Taxa_Entrega = selObject.Tipo_Cobranca_Taxa_Entrega.Equals(2) ? txtValorTxEntrega.getDecimalValue() : 0;

                this.selObject.SolicitaFreteAoReceber = (bool)chkSolicitaFreteAoReceber.IsChecked;
                this.selObject.Solicitar_CPF_APartir_De = txtSolicitaCPFAPartirDe.getDecimalValue();
                this.selObject.Tipo_Calculo_Combinacoes = cbxTipoPrecoCombinacao.getIntValue();
                this.selObject.ValorSangriaCaixa = txtSangriaCaixa.getDecimalValue();

                this.selObject.FormatoTempoPreBloqueio = cbxFormatoTempoPreBloqueio.getIntValue();

                // With format 2 the editor value is taken as minutes and stored as seconds: typing
                // 5 stores 300. Other formats store the number unchanged. fillForm divides by 60
                // for format 2 to show the value again.
                if (selObject.FormatoTempoPreBloqueio.Equals(2))
                    this.selObject.TempoPadraoPreBloqueio = txtTempoPreBloqueioMesa.getIntValue() * 60;
                else
                    this.selObject.TempoPadraoPreBloqueio = txtTempoPreBloqueioMesa.getIntValue();
                    
                
                this.selObject.SolicitaObservacaoAoLimparPedido = (bool)chkSolicitarObservacaoAoLimparPedido.IsChecked;

                this.selObject.TamanhoBotoesSistema = txtTamanhoBotoesSistema.getIntValue();
                this.selObject.TempoOciosidadeMesa = txtTempoOciosidadeMesa.getIntValue();
                this.selObject.InformarEntregador = (bool)chkInformarEntregador.IsChecked;

                this.selObject.ImprConferenciaDespacharDelivery = (bool)chkImprConferenciaDespacharDelivery.IsChecked;
                this.selObject.HabilitaNfceDeliverySemCpf = (bool)chkHabilitaNfceDeliverySemCpf.IsChecked;

                this.selObject.ComportamentoGerenciarDelivery = cbComportamentoGerenciarDelivery.getIntValue();
                this.selObject.TipoGerarSenhaPedido = cbTipoGerarSenha.getIntValue();

                this.selObject.BalancaUtiliza = (bool)chkBalancaUtiliza.IsChecked;
                this.selObject.BalancaDigitos = txtBalancaDigitos.getIntValue();
                this.selObject.BalancaEtiquetaTipoRetorno = cbTipoEtiqueta.getIntValue();

                // A '== true' comparison treats a null checkbox state as false, while .Value and
                // the (bool) casts used here and below require the box to hold a value.
                this.selObject.LancarCouvertEmMesasJaAbertas = chkLancarCouvertEmMesasJaAbertas.IsChecked.Value;
                this.selObject.QtdCopiasImpressaoCozinha = txtQtdCopiasImpressaoCozinha.getIntValue();

                this.selObject.NaoCobrarComissaoEmPedidos = chkNaoCobrarComissaoEmPedidos.IsChecked.Value;
                this.selObject.QtdViasEntradaRetiradaCaixa = txtQtdViasEntradaRetiradaCaixa.getIntValue();

                this.selObject.TipoBaixaEstoqueDelivery = cbTipoBaixaEstoqueDelivery.getIntValue();

                this.selObject.TecladoEmbaralhadoNaTelaDeLogin = (bool)chkTecladoEmbaralhadoNaTelaDeLogin.IsChecked;

                this.selObject.ModoKds = this.chkModoKds.IsChecked.Value;

                this.selObject.AtivarMenuFiscal = this.chkMenuFiscal.IsChecked.Value;

                this.selObject.PermiteZerarCaixa = (bool)chkPermiteZerarCaixa.IsChecked;
                this.selObject.PermiteMultiplasInstancias = (bool)chkPermiteAbrirMultiplasInstancias.IsChecked;

                this.selObject.ModeloCatraca = this.cbxModeloCatraca.getIntValue();
                // The catraca folder, POS serial, pinpad terminal and no-commission hours are
                // saved as plain strings through getStringValue.
                this.selObject.CaminhoArquivoCatraca = this.txtCaminhoPastaCatraca.getStringValue();

                this.selObject.SerialPos = this.txtSerialPos.getStringValue();
                this.selObject.TerminalPinpad = this.txtTerminalPinpad.getStringValue();
                this.selObject.QrCodePinpad = this.cbQrCodePinpad.getIntValue();
                this.selObject.LeituraPinpadAutomatica = chkLeituraPinpadAutomatica.IsChecked == true;

                this.selObject.SolicitarCpfCnpj = chkSolicitarCpfCnpj.IsChecked == true;
                this.selObject.SolicitarTelefone = chkSolicitarTelefone.IsChecked == true;

                this.selObject.SomaCreditoClienteDeTodasFiliais = chkSomaCreditoClienteDeTodasFiliais.IsChecked == true;

                this.selObject.IncluirPedidoEmEsperaSemObservacao = chkHabilitaPedidosEmEsperaSemObservacao.IsChecked == true;

                this.selObject.UsarSenhaBarras = chkUsarSenhaBarras.IsChecked == true;

                this.selObject.SolicitarTelaComplemento = (bool)chkSolicitarTelaComplemento.IsChecked;

                this.selObject.ImprimirDesefetivacao = chkImprimirDesefetivacao.IsChecked == true;

                this.selObject.ImpressaoComprovanteTef = this.cbImpressaoComprovanteTef.getIntValue();

                this.selObject.NaoPermiteAbrirMesaClienteBloqueado = (bool)chkClienteBloqueado.IsChecked;

                this.selObject.ImprimirQrCodeDroid = (bool)chkImpressaoQrCodeDroid.IsChecked;
                // ModoGourmet is stored before the self-service rule below, which compares it with
                // the Autoatendimento value converted by toInt.
                this.selObject.ModoGourmet = this.cbxModoGourmet.getIntValue();

                this.selObject.BloqueiaDeliveryParaConsumidor = chkBloqueiaDeliveryParaConsumidor.IsChecked.Value;
                this.selObject.HoraInNaoCobraComissao = txtHoraInNaoCobrarComissao.getStringValue();
                this.selObject.HoraFinNaoCobraComissao = txtHoraFinNaoCobrarComissao.getStringValue();

                // ReturnAllSelectEnumerator.Sim is passed to getSelectedGuidValues. fillForm
                // clears the combo and reselects items from this same Guid list.
                this.selObject.Setores = cbTipoSetor.getSelectedGuidValues(CommonEnumerators.ReturnAllSelectEnumerator.Sim);

                this.selObject.ModeloLeitorDigital = cbxLeitorDigitais.getIntValue();

                selObject.PerguntarSeDesejaImprimirTicketCozinha = chkPerguntarImpressaoTicktetCozinha.IsChecked.Value;
                selObject.NaoCobrarCouvertEmPedidos = chkNaoCobrarCouvertEmPedidos.IsChecked == true ? true : false;

                // These rules run after selObject is filled but before saving, so a failure leaves
                // the in-memory object changed while nothing is persisted. Self-service mode is
                // refused when the Gourmet_Auto_Atendimento key returns an empty Serie.
                if (selObject.ModoGourmet.Equals(GourmetEnumerators.ModoGourmetEnumerator.Autoatendimento.toInt()) && BLL.KeysBLL.getSerial(Keys.TIPO.Gourmet_Auto_Atendimento).Serie.isEmpty())
                    throw new Util.Exceptions.ExceptionFP("Terminal ativo como autoatendimento e sem serial de autoatendimento");

                // The no-commission period needs both ends or neither. Start '18:00' with an empty
                // end throws; both empty passes and saves two empty strings.
                if ((selObject.HoraInNaoCobraComissao.isNotEmpty()  && selObject.HoraFinNaoCobraComissao.isEmpty())
                    || (selObject.HoraFinNaoCobraComissao.isNotEmpty() && selObject.HoraInNaoCobraComissao.isEmpty()))
                    throw new Util.Exceptions.ExceptionFP($"É necessário o preenchimeto do período");

                // The two times are compared as text. Identical strings such as '18:00' and
                // '18:00' are refused; any pair that differs as text passes.
                if (selObject.HoraInNaoCobraComissao.isNotEmpty() && selObject.HoraFinNaoCobraComissao.isNotEmpty() && selObject.HoraInNaoCobraComissao.Equals(selObject.HoraFinNaoCobraComissao))throw new Util.Exceptions.ExceptionFP($"O horário de início e término não podem ser iguais");

                // Saving happens only after every check above. Setting DialogResult to true closes
                // the window and makes ShowDialog return true to the caller.
                BLL.Configs.Gourmet_ConfigBLL.save(this.selObject);
                MessageBox.Show("Reinicie o sistema, no servidor e estações, para que as alterações tenham efeito.");
                this.DialogResult = true;

            }
            catch (Exception ex)
            {
                // getExceptionMessage formats the error. The dialog stays open with the user's
                // edits intact.
                MessageBox.Show(ex.getExceptionMessage());
            }

        }

        /// <summary>
        /// Checks required values in a fixed order and throws on the first failure, so the user
        /// sees one message at a time. Codigo 0 in a lookup means nothing is chosen, because each
        /// LostFocus and fill method turns empty or non-numeric text into a new, empty entity.
        /// </summary>
        private void validForm()
        {
            if (selOperacao.Codigo == 0)
                throw new Exception("É necessário informar a operação padrão");

            if (selCli_For.Codigo == 0)
                throw new Exception("É necessário informar o cliente padrão");

            if (selFilial.Codigo == 0)
                throw new Exception("É necessário informar a filial padrão");

           // SelectedIndex -1 means no price table is chosen.
           if(cbxTabela.SelectedIndex.Equals(-1))
                throw new Exception("É necessário informar a tabela padrão");

            // A tipo must come from one of the two radios; fillTipo leaves both unchecked for an
            // unknown stored value.
            if (!rdbCaixa.IsChecked.Value && !rdbLancamento.IsChecked.Value)
                throw new Util.Exceptions.ExceptionFP("É necessário informar um tipo");

            // The default cash register, bank and card administrator are all mandatory. Codigo 0
            // here comes from an empty or unresolved lookup.
            if (selCaixa.Codigo.Equals(0))
                throw new Exception("É necessário informar o caixa padrão");

            if (selBanco.Codigo.Equals(0))
                throw new Exception("É necessário informar o banco padrão");

            if (selAdmin_Cartao.Codigo.Equals(0))
                throw new Exception("É necessário informar a administradora de cartão padrão");

            // Fee type 2 needs a non-zero amount, so 0 is refused. Other fee types skip this check
            // because their amount is saved as 0 anyway.
            if (cbxTaxaEntrega.getIntValue().Equals(2) && txtValorTxEntrega.getDecimalValue().Equals(0m))
                throw new Exception("É necessário informar o valor da taxa fixa de entrega");

            // The range is inclusive: 0 and 9999 pass, while -1 and 10000 fail.
            if(txtTimerSegundos.getIntValue() < 0 || txtTimerSegundos.getIntValue() > 9999)
                throw new Exception("Selecione um intervalo para o timer entre 0 e 9999");

            // The idle-table time uses the same 0 to 9999 bounds, with the lower bound checked
            // through isLessThanZero.
            if (txtTempoOciosidadeMesa.getIntValue().isLessThanZero() || txtTempoOciosidadeMesa.getIntValue() > 9999)
                throw new Exception("Selecione um intervalo para o tempo de ociosidade entre 0 e 9999.");

            // Choosing ENTREGADOR as the default table type requires delivery to be ticked.
            if (chkAtivarDelivery.IsChecked.Value == false && cbxTipoMesaPadrao.getIntValue().Equals(Mesa.TIPO_MESA.ENTREGADOR.toInt()))
                throw new Exception("Necessário ativar o delivery para habilitar a seleção de entregador.");

            // Any catraca model other than 0 needs a folder path. Model 0 is allowed with an empty
            // path, and cbxModeloCatraca_EditValueChanged clears the path for model 0 anyway.
            if (cbxModeloCatraca.getIntValue().isNotZero() && txtCaminhoPastaCatraca.getStringValue().isEmpty())
                throw new Util.Exceptions.ExceptionFP("Caminho de leitura de arquivos da catraca inválido!");

            // At least one of CPF/CNPJ or telephone must be requested; leaving both unticked is
            // refused.
            if (!(bool)chkSolicitarCpfCnpj.IsChecked && !(bool)chkSolicitarTelefone.IsChecked)
                throw new Util.Exceptions.ExceptionFP("Marque pelo menos uma das opções: Solicitar CPF/CNPJ ou solicitar telefone");
        }
      
        /// <summary>
        /// Loads the saved configuration into the form. The combos are filled before the record is
        /// read, so reselection works. Each lookup key above zero, or a non-empty Guid for the
        /// customer, is fetched and shown; a zero key leaves its lookup empty. An exception shows a
        /// message and leaves the controls that were not yet reached unchanged.
        /// </summary>
        private void fillForm()
        {
            try
            {
                fillCombos();
                fillcbxImpressoras();
                // Replaces the object created by the field initializer, so everything below,
                // including the print-area grid, reflects the stored record.
                this.selObject = BLL.Configs.Gourmet_ConfigBLL.get();

                chkProdSemEstoque.IsChecked = this.selObject.ProdSemEstoque;
                chkVerificarEstoque.IsChecked = this.selObject.VerificarEstoque;
                chkVerificarEstoqueAntesRecebimento.IsChecked = this.selObject.VerificarEstoqueAntesRecebimento;
                chkProdAlteraPreco.IsChecked = this.selObject.ProdAlteraPreco;
                chkClienteAtraso.IsChecked = this.selObject.ClienteAtraso;
                chkVerificarLimiteCredito.IsChecked = this.selObject.VerificarLimiteCredito;
                // Find returns null when the stored table Ide is not in the list. That leaves no
                // table selected, and validForm then makes the user choose one.
                cbxTabela.SelectedItem = selTabelaPreco.Find(x => x.Ide.Equals(this.selObject.TabelaPadrao));
                chkPermiteCredito.IsChecked = this.selObject.PermiteCredito;
                chkTrocoEmCredito.IsChecked = this.selObject.TrocoEmCredito;
                // Change-as-credit can only be edited when credit is allowed, the same rule
                // chkPermiteCredito_EditValueChanged applies later.
                chkTrocoEmCredito.IsEnabled = this.selObject.PermiteCredito;
                chkImprCancelAuto.IsChecked = this.selObject.ImprimeCancelAuto;
                chkImprConferenciaAuto.IsChecked = this.selObject.ImprimeConferenciaAuto;
                this.cbxImpressaoAutoItem.selectIndexFromStringValue(this.selObject.ImprimeItemAuto.ToString());
                this.cbxImpressaoAutoMov.selectIndexFromStringValue(this.selObject.ImprimeMovAuto.ToString());
                this.tipo = (Gourmet_Config.TIPO_INICIA_GOURMET)this.selObject.Tipo;
                this.fillTipo();
                this.modoTouch = this.selObject.ModoTouch;
                chkTouch.IsChecked = this.modoTouch;
                chkSolicGarcom.IsChecked = this.selObject.SolicitaGarcom;
                chkHabilitarLeituraComandas.IsChecked = this.selObject.Habilita_Leitura_Comandas;
                chkPedidoSemComanda.IsChecked = this.selObject.Nao_Permite_Pedido_Sem_Comanda;
                chkPedidoSemVendedor.IsChecked = this.selObject.Nao_Permite_Pedido_Sem_Vendedor;
                chkLimparTelaPedido.IsChecked = this.selObject.Permite_Limpar_Pedido;
                chkExibePrecoDosProdutosNosTiles.IsChecked = this.selObject.Exibe_Preco_Produtos_Nos_Tiles;

                // A contingency timer or idle time of zero or less is shown as an empty box rather
                // than 0.
                if (this.selObject.Timer_Modo_Contingencia > 0) this.txtTimerContingencia.EditValue = this.selObject.Timer_Modo_Contingencia; else this.txtTimerContingencia.EditValue = string.Empty;
                if (this.selObject.TempoOciosidadeMesa.isGreaterThanZero()) this.txtTempoOciosidadeMesa.EditValue = this.selObject.TempoOciosidadeMesa; else this.txtTempoOciosidadeMesa.EditValue = string.Empty;

                // When comanda reading is off, both dependent boxes are unticked and disabled. The
                // inner assignment sets IsChecked to false on both, and that false is cast and
                // assigned to IsEnabled on both. chkHabilitarLeituraComandas_EditValueChanged
                // applies the same rule.
                if (!this.selObject.Habilita_Leitura_Comandas) this.chkPedidoSemVendedor.IsEnabled = this.chkPedidoSemComanda.IsEnabled = (bool)(chkPedidoSemVendedor.IsChecked = chkPedidoSemComanda.IsChecked = false);
                chkPermiteAssociarMesas.IsChecked = this.selObject.Obriga_Associar_Mesa;

                // The timer block can be edited only when clearing orders is allowed.
                if (!this.selObject.Permite_Limpar_Pedido) this.layTimer.IsEnabled = false; else this.layTimer.IsEnabled = true;

                // A stored interval of zero or less is shown as an empty box.
                if (this.selObject.Intervalo_Em_Minutos_Para_Limpar > 0)
                {
                    this.txtTimerSegundos.EditValue = this.selObject.Intervalo_Em_Minutos_Para_Limpar;
                }
                else
                    this.txtTimerSegundos.EditValue = string.Empty;

                // Each default is fetched only when a key was saved. Otherwise its sel* field
                // keeps the empty instance with Codigo 0, and the lookup box stays blank.
                if (this.selObject.FilialPadrao > 0)
                {
                    selFilial = BLL.FilialBLL.get(this.selObject.FilialPadrao);
                    fillFilial();
                }

                if (this.selObject.CaixaPadrao > 0)
                {
                    selCaixa = BLL.CaixaBLL.get(this.selObject.CaixaPadrao);
                    fillCaixa();
                }

                if (this.selObject.OperacaoPadrao > 0)
                {
                    selOperacao = BLL.OperacaoBLL.get(this.selObject.OperacaoPadrao);
                    fillOperacao();
                }

                if (!this.selObject.ClientePadrao.Equals(Guid.Empty))
                {
                    // The customer is fetched by its Guid with an extra true argument, unlike the
                    // numeric fetch in txtCliente_LostFocus.
                    selCli_For = BLL.Cli_ForBLL.get(this.selObject.ClientePadrao,true);
                    fillCliente();
                }

                if (this.selObject.BancoPadrao > 0)
                {
                    selBanco = BLL.BancoBLL.get(this.selObject.BancoPadrao);
                    fillBanco();
                }

                if (this.selObject.CartaoPadrao > 0)
                {
                    selAdmin_Cartao = BLL.AdministradoraCartaoBLL.get(this.selObject.CartaoPadrao);
                    fillAdminCartao();
                }

                this.cbxAposFinalizar.selectIndexFromStringValue(this.selObject.AposEfetivar.ToString());
                this.cbTipoCobrancaCouvert.selectIndexFromStringValue(this.selObject.Tipo_Cobranca_Couvert.ToString());

                // The product button size is shown exactly as stored, including 0.
                txtTamanhoButtonProdutos.EditValue = this.selObject.TamanhoButtonProdutos;

                this.cbxModoAbertura.selectIndexFromStringValue(this.selObject.Modo_AberturaGourmet.ToString());

                chkNaoImprimirNFCe.IsChecked = this.selObject.NaoImprimirNFCeAuto;
                chkNaoSolicitarQtdePessoas.IsChecked = this.selObject.Nao_Solicitar_Qtde_Pessoas;
                chkObrigaQtdePessoas.IsChecked = this.selObject.ObrigaQtde_Pessoas;

                this.cbxTipoMesaPadrao.selectIndexFromStringValue(this.selObject.TipoMesa_Padrao.ToString());

                chkSelecItemAuto.IsChecked = this.selObject.SelecionaItemAuto;

                this.cbModoCarregaItem.selectIndexFromStringValue(this.selObject.ModoCarregamentoItem.ToString());

                // Binds the grid to selObject.AreasImpressao, so adding and removing rows edits
                // the list that is saved with the record.
                fillListAreasImpressao();

                chkAtivarDelivery.IsChecked = this.selObject.Delivery_Ativo;
                cbxTaxaEntrega.selectIndexFromStringValue(this.selObject.Tipo_Cobranca_Taxa_Entrega.ToString());
                // The fee amount is loaded even when its editor is hidden. confirmForm replaces it
                // with 0 unless the fee type is 2.
                txtValorTxEntrega.EditValue = this.selObject.Valor_Taxa_Entrega;
                chkSolicitaFreteAoReceber.IsChecked = this.selObject.SolicitaFreteAoReceber;

                txtSolicitaCPFAPartirDe.EditValue = this.selObject.Solicitar_CPF_APartir_De;
                this.cbxTipoPrecoCombinacao.selectIndexFromStringValue(this.selObject.Tipo_Calculo_Combinacoes.ToString());

                chkVerificarLimiteCredito.IsChecked = this.selObject.VerificarLimiteCredito;
                chkNaoVenderSemLimite.IsChecked = this.selObject.NaoVenderSemLimite;

                txtSangriaCaixa.EditValue = this.selObject.ValorSangriaCaixa;

                cbxFormatoTempoPreBloqueio.selectIndexFromIntValue(this.selObject.FormatoTempoPreBloqueio);

                // Reverses the save conversion. With format 2 the stored seconds are divided by 60
                // and truncated to int: 300 shows as 5, and 90 shows as 1.
                if (this.selObject.FormatoTempoPreBloqueio.Equals(2))
                    this.txtTempoPreBloqueioMesa.EditValue = (int)(this.selObject.TempoPadraoPreBloqueio / 60);
                else
                    txtTempoPreBloqueioMesa.EditValue = this.selObject.TempoPadraoPreBloqueio;
                    
                chkSolicitarObservacaoAoLimparPedido.IsChecked = this.selObject.SolicitaObservacaoAoLimparPedido;

                txtTamanhoBotoesSistema.EditValue = this.selObject.TamanhoBotoesSistema;

                chkInformarEntregador.IsChecked = this.selObject.InformarEntregador;

                chkImprConferenciaDespacharDelivery.IsChecked = this.selObject.ImprConferenciaDespacharDelivery;

                chkHabilitaNfceDeliverySemCpf.IsChecked = selObject.HabilitaNfceDeliverySemCpf;

                cbComportamentoGerenciarDelivery.selectIndexFromIntValue(this.selObject.ComportamentoGerenciarDelivery);
                cbTipoGerarSenha.selectIndexFromIntValue(this.selObject.TipoGerarSenhaPedido);

                chkBalancaUtiliza.IsChecked = this.selObject.BalancaUtiliza;
                this.txtBalancaDigitos.EditValue = this.selObject.BalancaDigitos;

                this.cbTipoEtiqueta.selectIndexFromIntValue(this.selObject.BalancaEtiquetaTipoRetorno);

                chkLancarCouvertEmMesasJaAbertas.IsChecked = this.selObject.LancarCouvertEmMesasJaAbertas;

                this.txtQtdCopiasImpressaoCozinha.EditValue = this.selObject.QtdCopiasImpressaoCozinha;

                chkNaoCobrarComissaoEmPedidos.IsChecked = this.selObject.NaoCobrarComissaoEmPedidos;
                chkNaoCobrarCouvertEmPedidos.IsChecked = this.selObject.NaoCobrarCouvertEmPedidos;

                this.txtQtdViasEntradaRetiradaCaixa.EditValue = this.selObject.QtdViasEntradaRetiradaCaixa;

                cbTipoBaixaEstoqueDelivery.selectIndexFromIntValue(this.selObject.TipoBaixaEstoqueDelivery);

                chkTecladoEmbaralhadoNaTelaDeLogin.IsChecked = selObject.TecladoEmbaralhadoNaTelaDeLogin;

                chkModoKds.IsChecked = this.selObject.ModoKds;

                this.chkMenuFiscal.IsChecked = this.selObject.AtivarMenuFiscal;

                chkPermiteZerarCaixa.IsChecked = this.selObject.PermiteZerarCaixa;
                chkPermiteAbrirMultiplasInstancias.IsChecked = this.selObject.PermiteMultiplasInstancias;

                cbxModeloCatraca.selectIndexFromIntValue(this.selObject.ModeloCatraca);
                txtCaminhoPastaCatraca.EditValue = this.selObject.CaminhoArquivoCatraca;

                this.txtSerialPos.EditValue = this.selObject.SerialPos;
                this.txtTerminalPinpad.EditValue = this.selObject.TerminalPinpad;
                this.cbQrCodePinpad.selectIndexFromIntValue(this.selObject.QrCodePinpad);
                chkLeituraPinpadAutomatica.IsChecked = this.selObject.LeituraPinpadAutomatica;

                chkSolicitarCpfCnpj.IsChecked = this.selObject.SolicitarCpfCnpj;
                chkSolicitarTelefone.IsChecked = this.selObject.SolicitarTelefone;

                chkSomaCreditoClienteDeTodasFiliais.IsChecked = this.selObject.SomaCreditoClienteDeTodasFiliais;

                chkHabilitaPedidosEmEsperaSemObservacao.IsChecked = this.selObject.IncluirPedidoEmEsperaSemObservacao;

                chkUsarSenhaBarras.IsChecked = this.selObject.UsarSenhaBarras;

                chkSolicitarTelaComplemento.IsChecked = this.selObject.SolicitarTelaComplemento;

                chkImprimirDesefetivacao.IsChecked = this.selObject.ImprimirDesefetivacao;

                this.cbImpressaoComprovanteTef.selectIndexFromIntValue(this.selObject.ImpressaoComprovanteTef);

                chkClienteBloqueado.IsChecked = this.selObject.NaoPermiteAbrirMesaClienteBloqueado;

                chkImpressaoQrCodeDroid.IsChecked = (bool)this.selObject.ImprimirQrCodeDroid;

                cbxModoGourmet.selectIndexFromIntValue(this.selObject.ModoGourmet);

                chkBloqueiaDeliveryParaConsumidor.IsChecked = selObject.BloqueiaDeliveryParaConsumidor;

                txtHoraInNaoCobrarComissao.EditValue = selObject.HoraInNaoCobraComissao;
                txtHoraFinNaoCobrarComissao.EditValue = selObject.HoraFinNaoCobraComissao;

                // All sector items are unselected first, so only the saved Guids end up selected.
                cbTipoSetor.UnselectAllItems();
                cbTipoSetor.selectIndexFromGuidValues(this.selObject.Setores);

                cbxLeitorDigitais.selectIndexFromIntValue(this.selObject.ModeloLeitorDigital);

                chkPerguntarImpressaoTicktetCozinha.IsChecked = selObject.PerguntarSeDesejaImprimirTicketCozinha;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        #endregion

        #region "Eventos Efetivos"
        
        /// <summary>
        /// Closes without calling confirmForm, so nothing is saved.
        /// </summary>
        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// confirmForm already catches and shows its own errors, so this outer catch only shows
        /// what escapes that handling.
        /// </summary>
        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                confirmForm();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the virtual keyboard through CommonVr.startVirtualKeyboard when the saved touch
        /// mode is on. Every lookup text box calls this on mouse down.
        /// </summary>
        void callTecladoVirtual()
        {
            if ((modoTouch))
            {
                CommonVr.startVirtualKeyboard();
            }
        }
        #endregion

        /// <summary>
        /// Keeps change-as-credit dependent on credit being allowed. Unticking credit also unticks
        /// and disables chkTrocoEmCredito, so confirmForm cannot save change-as-credit without
        /// credit; ticking credit only re-enables the box.
        /// </summary>
        private void chkPermiteCredito_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chk = new DevExpress.Xpf.Editors.CheckEdit();
            chk = (DevExpress.Xpf.Editors.CheckEdit)sender;
            if(chk.IsChecked.Value)
            {
                chkTrocoEmCredito.IsEnabled = true;
            }
            else
            {
                chkTrocoEmCredito.IsChecked = false;
                chkTrocoEmCredito.IsEnabled = false;
            }
        }

        #region "Filial"
        /// <summary>
        /// Mouse down on the branch box shows the virtual keyboard in touch mode.
        /// </summary>
        private void txtFilial_PreviewMouseDown(object sender, MouseButtonEventArgs e)     {          callTecladoVirtual();        }

        /// <summary>
        /// Shows the branch code and name. Codigo 0 is shown as an empty box, so the field reads as
        /// unset, which is the state validForm checks.
        /// </summary>
        private void fillFilial()
        {
            this.txtFilial.Text = this.selFilial.Codigo.ToString();
            this.lblFilial__Nome.Label = this.selFilial.Nome;
            if (selFilial.Codigo == 0) this.txtFilial.Text = string.Empty;
        }

        /// <summary>
        /// Opens the branch search modally, using the typed text as the starting filter. When the
        /// dialog closes, whatever filialSelected holds is taken and displayed. Errors go back to
        /// the calling handler, which shows them.
        /// </summary>
        private void callFilialSearch(string start_filtro)
        {
            try
            {
                FilialUI_Search winFilial = new FilialUI_Search(start_filtro);
                winFilial.ShowDialog();
                selFilial = winFilial.filialSelected;

                fillFilial();
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// The Down arrow opens the search dialog seeded with the current text.
        /// </summary>
        private void txtFilial_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                if (e.Key == Key.Down)
                {
                    callFilialSearch(this.txtFilial.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Resolves typed text when the box loses focus. A numeric code is fetched with
        /// FilialBLL.get(code, true); empty or non-numeric text resets to an empty Filial, and
        /// fillFilial then clears the box. Example: '3' loads branch 3, while 'abc' leaves the
        /// field empty.
        /// </summary>
        private void txtFilial_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtFilial.Text))
                {
                    int test;
                    if (Int32.TryParse(this.txtFilial.Text, out test) == true)
                    {
                        selFilial = BLL.FilialBLL.get(this.txtFilial.getIntValue(), true);
                    }
                    else
                        selFilial = new Filial();
                }
                else
                    selFilial = new Filial();

                fillFilial();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void searchFilial_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callFilialSearch(this.txtFilial.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        #endregion

        #region "Operacao"

        private void txtOperacao_PreviewMouseDown(object sender, MouseButtonEventArgs e){callTecladoVirtual();}

        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                {
                    callSearchOperacao(this.txtOperacao.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Numeric text is fetched with the Saida value of the entry/exit filter and an empty
        /// string. Any other text resets to an empty Operacao, which fillOperacao shows as a blank
        /// box.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.txtOperacao.Text))
            {

                int test;
                if (Int32.TryParse(this.txtOperacao.Text, out test) == true)
                {
                    selOperacao = BLL.OperacaoBLL.get(int.Parse(this.txtOperacao.Text), ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida, "");
                }
                else
                    selOperacao = new Operacao();
            }
            else
                selOperacao = new Operacao();

            fillOperacao();
        }

        /// <summary>
        /// Opens the operation search with the typed filter, the string "S" and an empty string.
        /// selectedObject is read and displayed before the using block disposes the window.
        /// </summary>
        private void callSearchOperacao(string start_filtro)
        {
            try
            {
                using (var winOperacao = new MibeVio.Configuracoes.OperacaoUIs.OperacaoSearchUI(start_filtro, 'S'.ToString(), ""))
                {
                    winOperacao.ShowDialog();
                    selOperacao = winOperacao.selectedObject;
                    fillOperacao();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Shows the operation code and name, blanking the code when it is 0.
        /// </summary>
        private void fillOperacao()
        {
            this.txtOperacao.Text = this.selOperacao.Codigo.ToString();
            this.lblOperacao__Nome.Label = this.selOperacao.Nome;
            if (selOperacao.Codigo == 0) this.txtOperacao.Text = string.Empty;
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchOperacao(this.txtOperacao.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region "Cliente"

        /// <summary>
        /// Mouse down on the customer box shows the virtual keyboard in touch mode.
        /// </summary>
        private void txtCliente_PreviewMouseDown(object sender, MouseButtonEventArgs e){callTecladoVirtual();}

        /// <summary>
        /// The customer search is limited to Cli_For.TIPO.CLIENTE in SELECT_TABELA window mode. Its
        /// selectedObject is taken and displayed before the window is disposed.
        /// </summary>
        private void callSearchCliente(string start_filtro)
        {
            try
            {
                using (var winCliente = new Cliente_SearchUI(start_filtro, Cli_For.TIPO.CLIENTE, Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH.SELECT_TABELA, null, true))
                {
                    winCliente.ShowDialog();
                    selCli_For = winCliente.selectedObject;

                    fillCliente();
                }
                
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Shows the customer code and name, blanking the code when it is 0, the same state
        /// validForm refuses.
        /// </summary>
        private void fillCliente()
        {
            this.txtCliente.Text = this.selCli_For.Codigo.ToString();
            this.lblCliente__Nome.Label = this.selCli_For.Nome;
            if (selCli_For.Codigo == 0) this.txtCliente.Text = string.Empty;
        }

        private void txtCliente_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                {
                    callSearchCliente(this.txtCliente.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Customer codes are parsed as long rather than int and fetched with Cli_ForBLL.get on
        /// that long value. Empty or non-numeric text resets to an empty Cli_For.
        /// </summary>
        private void txtCliente_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtCliente.Text))
                {
                    long test;
                    if (Int64.TryParse(this.txtCliente.Text, out test) == true)
                    {
                        selCli_For = BLL.Cli_ForBLL.get(this.txtCliente.getLongValue());
                    }
                    else
                        selCli_For = new Cli_For();
                }
                else
                    selCli_For = new Cli_For();

                fillCliente();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void searchCliente_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchCliente(this.txtCliente.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region "Caixa"

        /// <summary>
        /// Mouse down on the cash register box shows the virtual keyboard in touch mode.
        /// </summary>
        private void txtCaixa_PreviewMouseDown(object sender, MouseButtonEventArgs e) { callTecladoVirtual(); }

        /// <summary>
        /// Shows the cash register code and name, blanking the code when it is 0.
        /// </summary>
        private void fillCaixa()
        {
            this.txtCaixa.Text = this.selCaixa.Codigo.ToString();
            this.lblCaixa__Nome.Label = this.selCaixa.Nome;
            if (selCaixa.Codigo == 0) this.txtCaixa.Text = string.Empty;
        }

        /// <summary>
        /// Opens the cash register search with the typed filter and takes its selectedObject before
        /// the window is disposed.
        /// </summary>
        private void callSearchCaixa(string start_filtro)
        {
            try
            {
                using (var winCaixa = new CaixaUI_Search(start_filtro))
                {
                    winCaixa.ShowDialog();
                    selCaixa = winCaixa.selectedObject;
                    fillCaixa();
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void txtCaixa_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                if (e.Key == Key.Down)
                {
                    callSearchCaixa(this.txtCaixa.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Numeric text is fetched with CaixaBLL.get; empty or non-numeric text resets to an empty
        /// Caixa, which validForm refuses on save.
        /// </summary>
        private void txtCaixa_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtCaixa.Text))
                {
                    int test;
                    if (Int32.TryParse(this.txtCaixa.Text, out test) == true)
                    {
                        selCaixa = BLL.CaixaBLL.get(int.Parse(this.txtCaixa.Text));
                    }
                    else
                        selCaixa = new Caixa();
                }
                else
                    selCaixa = new Caixa();

                fillCaixa();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void searchCaixa_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchCaixa(this.txtCaixa.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region "Banco"

        private void txtBanco_PreviewMouseDown(object sender, MouseButtonEventArgs e) { callTecladoVirtual(); }

        /// <summary>
        /// Shows the bank code and name, blanking the code when it is 0.
        /// </summary>
        private void fillBanco()
        {
            this.txtBanco.Text = this.selBanco.Codigo.ToString();
            this.lblBanco__Nome.Label = this.selBanco.Nome;
            if (selBanco.Codigo == 0) this.txtBanco.Text = string.Empty;
        }

        /// <summary>
        /// Opens the bank search with the typed filter and takes bancoSelecionado before the window
        /// is disposed.
        /// </summary>
        private void callSearchBanco(string start_filtro)
        {
            try
            {
                using (var winBanco = new BancoUISearch(start_filtro))
                {
                    winBanco.ShowDialog();
                    selBanco = winBanco.bancoSelecionado;

                    fillBanco();
                }
                
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void txtBanco_PreviewKeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                if (e.Key == Key.Down)
                {
                    callSearchBanco(this.txtBanco.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Numeric text loads that bank by code; empty or non-numeric text resets to an empty
        /// Banco.
        /// </summary>
        private void txtBanco_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtBanco.Text))
                {
                    int test;
                    if (Int32.TryParse(this.txtBanco.Text, out test) == true)
                    {
                        selBanco = BLL.BancoBLL.get(int.Parse(this.txtBanco.Text));
                    }
                    else
                        selBanco = new Banco();
                }
                else
                    selBanco = new Banco();

                fillBanco();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void searchBanco_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchBanco(this.txtBanco.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion

        #region "Adm Cartao"

        private void txtAdmin_Cartao_PreviewMouseDown(object sender, MouseButtonEventArgs e){ callTecladoVirtual();}

        /// <summary>
        /// Shows the card administrator code and name, blanking the code when it is 0.
        /// </summary>
        private void fillAdminCartao()
        {
            this.txtAdmin_Cartao.Text = this.selAdmin_Cartao.Codigo.ToString();
            this.lblAdmin_Cartao__Nome.Label = this.selAdmin_Cartao.Nome;
            if (selAdmin_Cartao.Codigo == 0) this.txtAdmin_Cartao.Text = string.Empty;
        }

        /// <summary>
        /// The card administrator search passes the SemPix filter, the same filter
        /// txtAdmin_Cartao_LostFocus uses, so both paths choose from the same kind of
        /// administrator.
        /// </summary>
        private void callSearchAdmin_Cartao(string start_filtro)
        {
            try
            {
                using (var winAdmin_Cartao = new AdministradoraCartaoUI_Search(start_filtro, FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.SemPix, true, false))
                {
                    winAdmin_Cartao.ShowDialog();
                    selAdmin_Cartao = winAdmin_Cartao.selectedObject;

                    fillAdminCartao();
                }
                
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        private void txtAdmin_Cartao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                {
                    callSearchAdmin_Cartao(this.txtAdmin_Cartao.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other lookups, the text is not checked for empty or numeric first. The result
        /// of getIntValue goes straight to AdministradoraCartaoBLL.get with the SemPix filter, and
        /// fillAdminCartao shows whatever comes back.
        /// </summary>
        private void txtAdmin_Cartao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                selAdmin_Cartao = BLL.AdministradoraCartaoBLL.get(this.txtAdmin_Cartao.getIntValue(), FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.SemPix);
                fillAdminCartao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        private void searchAdmin_Cartao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchAdmin_Cartao(this.txtAdmin_Cartao.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        #endregion

        #region "Area_Impressao"

        private void btnDelAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callDelAreaImpressao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Removes the grid's selected row from selObject.AreasImpressao and rebinds the grid. With
        /// no selection it throws a message instead. The removal is saved only when the whole form
        /// is confirmed.
        /// </summary>
        private void callDelAreaImpressao()
        {
            try
            {
                if (gridAreas_Impressao.SelectedItem == null)
                    throw new Util.Exceptions.ExceptionFP("Selecione um registro");

                // getSelectedItem returns the selection as an AreaImpressaoSaidaConfig, and Remove
                // drops that instance from the list.
                var selectedItem = gridAreas_Impressao.getSelectedItem<Entity.Configs.AreaImpressaoSaidaConfig>();

                selObject.AreasImpressao.Remove(selectedItem);

                fillListAreasImpressao();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Picks a print area into selAreaImpressao for the staging lookup. It is not added to the
        /// grid until the add button is pressed.
        /// </summary>
        private void callSearchAreasImpressao(string start_filtro)
        {
            try
            {
                using (var winSearchAreaImpressao = new Area_Impressao_SearchUI(start_filtro))
                {
                    winSearchAreaImpressao.ShowDialog();

                    this.selAreaImpressao = winSearchAreaImpressao.selectedObject;

                    this.fillAreaImpressao();
                }

            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Shows the staged area's code and name, blanking the code when it is 0.
        /// </summary>
        private void fillAreaImpressao()
        {
            this.txtAreaImpressao.Text = this.selAreaImpressao.Codigo.ToString();
            this.lblArea__Nome.Label = this.selAreaImpressao.Nome;
            if (this.selAreaImpressao.Codigo == 0) this.txtAreaImpressao.Text = string.Empty;
        }

        private void btnAddAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callAddAreaImpressao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// A row can be added only when an area with a non-empty Ide and a printer are both chosen.
        /// </summary>
        private void validAddAreaImpressao()
        {
            if (this.selAreaImpressao.Ide.Equals(Guid.Empty))
                throw new Util.Exceptions.ExceptionFP("Selecione uma área de impressão");

            if (cbxImpressoras.SelectedIndex == -1)
                throw new Util.Exceptions.ExceptionFP("Selecione uma impressora");
        }

        /// <summary>
        /// Builds a grid row from the staged area and the chosen printer name, appends it to the
        /// configuration's list, rebinds the grid, clears the staging fields and moves to the new
        /// last row so it is visible.
        /// </summary>
        private void callAddAreaImpressao()
        {
            try
            {
                this.validAddAreaImpressao();

                Entity.Configs.AreaImpressaoSaidaConfig item = new Entity.Configs.AreaImpressaoSaidaConfig
                {
                    AreaImpressao__Ide = this.selAreaImpressao.Ide,
                    AreaImpressao__Nome = this.selAreaImpressao.Nome,
                    PrinterName = cbxImpressoras.getStringValue()
                };

                // Duplicates are matched on area Ide and printer name together and skipped
                // silently. Area A on printer P1 followed by A on P2 gives two rows, but a second
                // A on P1 adds nothing and keeps the staging fields filled.
                if (this.selObject.AreasImpressao.Any(i => i.AreaImpressao__Ide.Equals(item.AreaImpressao__Ide) && i.PrinterName.Equals(item.PrinterName))) return;

                this.selObject.AreasImpressao.Add(item);

                this.fillListAreasImpressao();

                this.clearAreaImpressao();
                this.tableView.MoveLastRow();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Resets the staged area to an empty Area_Impressao and clears the printer choice, so the
        /// next add starts fresh.
        /// </summary>
        private void clearAreaImpressao()
        {
            this.selAreaImpressao = new Area_Impressao();
            this.fillAreaImpressao();
            this.cbxImpressoras.SelectedIndex = -1;
        }

        private void searchAreaImpressao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                callSearchAreasImpressao(this.txtAreaImpressao.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txtAreaImpressao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Down)
                {
                    this.callSearchAreasImpressao(this.txtAreaImpressao.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Numeric text loads that print area by code; empty or non-numeric text resets to an empty
        /// Area_Impressao, which validAddAreaImpressao refuses.
        /// </summary>
        private void txtAreaImpressao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.txtAreaImpressao.Text))
                {
                    int test;
                    if (Int32.TryParse(this.txtAreaImpressao.Text, out test) == true)
                    {
                        this.selAreaImpressao = BLL.Area_ImpressaoBLL.get(int.Parse(this.txtAreaImpressao.Text));
                    }
                    else
                        this.selAreaImpressao = new Area_Impressao();
                }
                else
                    this.selAreaImpressao = new Area_Impressao();

                this.fillAreaImpressao();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw;
            }

        }

        private void txtAreaImpressao_PreviewMouseDown(object sender, MouseButtonEventArgs e){this.callTecladoVirtual();}

        /// <summary>
        /// Rebinds the grid to the configuration's list and refreshes it, because adding and
        /// removing change that list in place.
        /// </summary>
        private void fillListAreasImpressao()
        {
            this.gridAreas_Impressao.ItemsSource = this.selObject.AreasImpressao;
            gridAreas_Impressao.RefreshData();
        }

        /// <summary>
        /// Lists the printers installed on this machine through
        /// System.Drawing.Printing.PrinterSettings.InstalledPrinters. Each name is both the text
        /// and the value, so saved rows hold the printer name. Nothing is preselected.
        /// </summary>
        private void fillcbxImpressoras()
        {
            try
            {
                List<Util.CustomClasses.ItemCombobox> list = new List<Util.CustomClasses.ItemCombobox>();

                foreach (string item in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    Util.CustomClasses.ItemCombobox itemCombobox = new Util.CustomClasses.ItemCombobox();
                    itemCombobox.Text = item;
                    itemCombobox.Value = item;

                    list.Add(itemCombobox);
                }

                this.cbxImpressoras.ItemsSource = list;
                this.cbxImpressoras.SelectedIndex = -1;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region scroll
        /// <summary>
        /// Scrolls the print-area grid seven rows per click, in either direction.
        /// </summary>
        private void btnItensDown_Click(object sender, RoutedEventArgs e)
        {
            this.tableView.scrollDown(7);
        }

        private void btnItensUp_Click(object sender, RoutedEventArgs e)
        {
            this.tableView.scrollUp(7);
        }
        #endregion

        #region Delivery
        /// <summary>
        /// The delivery options block is shown only while delivery is ticked. validForm separately
        /// refuses the ENTREGADOR table type when delivery is off.
        /// </summary>
        private void chkAtivarDelivery_Checked(object sender, RoutedEventArgs e)
        {
            this.layDelivery.Visibility = Visibility.Visible;
        }

        private void chkAtivarDelivery_Unchecked(object sender, RoutedEventArgs e)
        {
            this.layDelivery.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The fixed-fee editor is visible only for fee type 2, the same value validForm and
        /// confirmForm treat as a fixed fee.
        /// </summary>
        private void cbxTaxaEntrega_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            ltiValorTxEntrega.Visibility = (this.cbxTaxaEntrega.getIntValue().Equals(2)) ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion

        /// <summary>
        /// Unticking order clearing empties the interval box and disables the timer block. Ticking
        /// it re-enables the block without restoring the old value.
        /// </summary>
        private void chkLimparTelaPedido_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chk = new DevExpress.Xpf.Editors.CheckEdit();
            chk = (DevExpress.Xpf.Editors.CheckEdit)sender;
            if (chk.IsChecked.Value)
            {
                layTimer.IsEnabled = true;
            }
            else
            {
                txtTimerSegundos.EditValue = string.Empty;
                layTimer.IsEnabled = false;
            }
        }

        /// <summary>
        /// Turning comanda reading off unticks and disables the two dependent order rules. Turning
        /// it on only re-enables them, leaving them unticked.
        /// </summary>
        private void chkHabilitarLeituraComandas_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chk = new DevExpress.Xpf.Editors.CheckEdit();
            chk = (DevExpress.Xpf.Editors.CheckEdit)sender;
            if (chk.IsChecked.Value)
            {
                chkPedidoSemComanda.IsEnabled = true;
                chkPedidoSemVendedor.IsEnabled = true;
            }
            else
            {
                chkPedidoSemComanda.IsChecked = false;
                chkPedidoSemVendedor.IsChecked = false;
                chkPedidoSemComanda.IsEnabled = false;
                chkPedidoSemVendedor.IsEnabled = false;
            }
        }

        /// <summary>
        /// Only enables or disables the no-sale-without-limit box and keeps its checked state, so a
        /// disabled but ticked box is still saved as true by confirmForm.
        /// </summary>
        private void ChkVerificarLimiteCredito_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            DevExpress.Xpf.Editors.CheckEdit chk = new DevExpress.Xpf.Editors.CheckEdit();
            chk = (DevExpress.Xpf.Editors.CheckEdit)sender;
            chkNaoVenderSemLimite.IsEnabled = chk.IsChecked.Value;
        }

        /// <summary>
        /// When this window closes, the first open MonitorDeliveryUI window in the application, if
        /// there is one, is closed too.
        /// </summary>
        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var monitor = Application.Current.Windows.OfType<MibeVio.Estoque.TransporteUIs.MonitorDeliveryUIs.MonitorDeliveryUI>().FirstOrDefault();
            monitor?.Close();
        }

        #region "Validação de estoque"            
        /// <summary>
        /// Passes the new checked state to fillProdSemEstoque.
        /// </summary>
        private void ChkProdSemEstoque_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e) => fillProdSemEstoque(((DevExpress.Xpf.Editors.CheckEdit)sender).IsChecked.Value);

        /// <summary>
        /// Selling without stock excludes the stock checks. When value is true, both verification
        /// boxes are unticked and disabled; when it is false they are only re-enabled, not ticked.
        /// </summary>
        private void fillProdSemEstoque(bool value)
        {
            chkVerificarEstoque.IsEnabled = !value;
            chkVerificarEstoqueAntesRecebimento.IsEnabled = !value;
            if (value)
            {
                chkVerificarEstoque.IsChecked = false;
                chkVerificarEstoqueAntesRecebimento.IsChecked = false;
            }
        }
        #endregion

        /// <summary>
        /// The scale digits and label return type can be edited only while the scale is in use.
        /// Their values are kept and saved either way.
        /// </summary>
        private void chkBalancaUtiliza_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            txtBalancaDigitos.IsEnabled = cbTipoEtiqueta.IsEnabled = ((DevExpress.Xpf.Editors.CheckEdit)sender).IsChecked.Value;
        }

        /// <summary>
        /// Opens a fixed help page address through AbrirNavegador.padrao.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e) => Util.CustomClasses.AbrirNavegador.padrao("https://help.example/publico/post/configuracoes-gourmet/685cd51a-53c6-45fe-bc3c-f3a21db4d8b2");

        /// <summary>
        /// Fills the catraca folder box with the path returned by
        /// CommonBLL.callLocalizarCaminhoPasta.
        /// </summary>
        private void btnLocalizarCaminhoCatraca_Click(object sender, RoutedEventArgs e) => txtCaminhoPastaCatraca.EditValue = BLL.CommonBLL.callLocalizarCaminhoPasta();

        /// <summary>
        /// Model 0 disables the folder box and its browse button and clears the path, so no old
        /// path is saved. Any other model enables both, and validForm then requires a path.
        /// </summary>
        private void cbxModeloCatraca_EditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            if (cbxModeloCatraca.getIntValue().isZero())
            {
                txtCaminhoPastaCatraca.IsEnabled = btnLocalizarCaminhoCatraca.IsEnabled = false;
                txtCaminhoPastaCatraca.EditValue = string.Empty;
                return;
            }

            txtCaminhoPastaCatraca.IsEnabled = btnLocalizarCaminhoCatraca.IsEnabled = true;
        }
    }
}

/*
 * Holds the settings of the restaurant (Gourmet) sales screen, plus the enums whose values several
 * of its int properties store. Four Guid or int properties are views onto a nested object: reading
 * or writing SetorPadrao, OperacaoPadrao, ClientePadrao or TabelaPadrao first creates that object
 * if it is null, then goes through its Ide or Codigo, so swapping the object changes the value.
 * The active mode is kept apart from the saved ModoGourmet setting, in a private field that
 * changes only through setModoAtual or setModoAutoatendimento. GetOrdem and the two pinpad checks
 * also read the logged-in session through Login.get, so their result depends on more than this
 * instance.
 */
using Entity.Enumerators.CatracaEnumerators;
using Entity.Enumerators.EstoqueEnumerators;
using Entity.Enumerators.GourmetEnumerators;
using Entity.Enumerators.TefEnumerators;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Util;
using Util.Extensions;

namespace Entity.Configs
{
    public class Gourmet_Config
    {
        /// <summary>
        /// The mode in force right now, separate from the stored ModoGourmet. It starts as Gourmet
        /// and follows ModoGourmet only after setModoAtual is called.
        /// </summary>
        private int ModoAtual = EnumExtension.toInt(ModoGourmetEnumerator.Gourmet);
        /// <summary>
        /// Values start at 1. CARREGAR_SE_ESTIVER_ABERTA shares MANUAL's value 2, so a stored 2 can
        /// read back as either name; compare values, not names.
        /// </summary>
        public enum MODO_CARREGAR_ITENS
        {
            [Description("Automaticamente")]
            AUTO = 1,

            [Description("Manualmente")]
            MANUAL,
            // The names the Gourmet's callers use
            [Description("Manualmente")]
            CARREGAR_SE_ESTIVER_ABERTA = MANUAL
        }
        public int FilialPadrao { get; set; }
        /// <summary>
        /// Getter and setter both create setorPadraoObj on demand, so reading this does not fail
        /// even after the object was set to null. It returns the Ide of whatever Setor is held.
        /// </summary>
        public Guid SetorPadrao
        {
            get
            {
                if (setorPadraoObj == null)
                    setorPadraoObj = new Setor();

                return setorPadraoObj.Ide;
            }

            set
            {
                if (setorPadraoObj == null)
                    setorPadraoObj = new Setor();

                setorPadraoObj.Ide = value;
            }
        }
        /// <summary>
        /// Backing object for SetorPadrao; assigning a different Setor here changes what
        /// SetorPadrao returns.
        /// </summary>
        public Setor setorPadraoObj { get; set; }
        public int Tipo { get; set; }
        public bool ModoTouch { get; set; }
        public bool SolicitaGarcom { get; set; }
        /// <summary>
        /// Same lazy pattern as SetorPadrao, but routed through Operacao.Codigo.
        /// </summary>
        public int OperacaoPadrao
        {
            get
            {
                if (OperacaoPadraoObj == null)
                    OperacaoPadraoObj = new Operacao();

                return OperacaoPadraoObj.Codigo;
            }
            set
            {
                if (OperacaoPadraoObj == null)
                    OperacaoPadraoObj = new Operacao();

                OperacaoPadraoObj.Codigo = value;
            }
        }
        public Operacao OperacaoPadraoObj { get; set; }
        /// <summary>
        /// Same lazy pattern, through Cli_For.Ide.
        /// </summary>
        public Guid ClientePadrao
        {
            get
            {
                if (ClientePadraoObj == null)
                    ClientePadraoObj = new Cli_For();

                return ClientePadraoObj.Ide;
            }
            set
            {

                if (ClientePadraoObj == null)
                    ClientePadraoObj = new Cli_For();

                ClientePadraoObj.Ide = value;
            }
        }
        public Cli_For ClientePadraoObj { get; set; }
        public Guid TabelaPadrao
        {
            get
            {
                if (TabelaPadraoObj == null)
                    TabelaPadraoObj = new TabelaPreco();

                return TabelaPadraoObj.Ide;
            }
            set
            {
                if (TabelaPadraoObj == null)
                    TabelaPadraoObj = new TabelaPreco();

                TabelaPadraoObj.Ide = value;
            }
        }
        public TabelaPreco TabelaPadraoObj { get; set; }
        public bool ProdSemEstoque { get; set; }
        public string OrdemPadrao { get; set; }
        /// <summary>
        /// Reads the logged-in session's Gourmet settings, not this instance. It returns that
        /// OrdemPadrao only while that object's Setores list counts as empty by isEmpty, and
        /// returns an empty string otherwise.
        /// </summary>
        public string GetOrdem
        {
            get
            {
                return ((Login.get.Gourmet.Setores.isEmpty()) ? Login.get.Gourmet.OrdemPadrao : string.Empty);
            }
        }
        public bool ProdAlteraPreco { get; set; }
        public int CaixaPadrao { get; set; }
        public int BancoPadrao { get; set; }
        public int CartaoPadrao { get; set; }
        public bool ClienteAtraso { get; set; }
        public bool PermiteCredito { get; set; }
        public bool TrocoEmCredito { get; set; }
        public bool ImprimeCancelAuto { get; set; }
        public int AposEfetivar { get; set; }
        public int TamanhoButtonProdutos { get; set; }
        public int Modo_AberturaGourmet { get; set; }
        public bool NaoImprimirNFCeAuto { get; set; }
        public bool ObrigaQtde_Pessoas { get; set; }
        public string Produto_Couvert_Ativo { get; set; }
        public Produto Produto_Couvert_AtivoObj { get; set; }
        public int Tipo_Cobranca_Couvert { get; set; }
        public bool Nao_Solicitar_Qtde_Pessoas { get; set; }
        public bool ImprimeConferenciaAuto { get; set; }
        public int TipoMesa_Padrao { get; set; }
        public bool SelecionaItemAuto { get; set; }
        public List<AreaImpressaoSaidaConfig> AreasImpressao { get; set; }
        public int ImprimeItemAuto { get; set; }
        public int ImprimeMovAuto { get; set; }
        /// <summary>
        /// True only when Tipo holds TIPO_INICIA_GOURMET.LANCAMENTO (2); the default Tipo of 0
        /// gives false.
        /// </summary>
        public bool isGourmetLancamento() { return this.Tipo.Equals(TIPO_INICIA_GOURMET.LANCAMENTO.toInt()); }
        public int ModoCarregamentoItem { get; set; }
        public bool Delivery_Ativo { get; set; }
        public int Tipo_Cobranca_Taxa_Entrega { get; set; }
        public decimal Valor_Taxa_Entrega { get; set; }
        public bool Habilita_Leitura_Comandas { get; set; }
        public bool Nao_Permite_Pedido_Sem_Comanda { get; set; }
        public bool Nao_Permite_Pedido_Sem_Vendedor { get; set; }
        public bool Permite_Limpar_Pedido { get; set; }
        public int Intervalo_Em_Minutos_Para_Limpar { get; set; }
        public decimal Solicitar_CPF_APartir_De { get; set; }
        public bool Exibe_Preco_Produtos_Nos_Tiles { get; set; }
        public bool Obriga_Associar_Mesa { get; set; }
        public int Tipo_Calculo_Combinacoes { get; set; }
        public int Timer_Modo_Contingencia { get; set; }
        public int FormatoTempoPreBloqueio { get; set; }
        public int TempoPadraoPreBloqueio { get; set; }
        public bool SolicitaFreteAoReceber { get; set; }
        /// <summary>
        /// All five conditions must hold: automatic reading on, CPF/CNPJ requested, telephone not
        /// requested, TEF active on the logged-in branch, and that branch's TEF set for pinpad
        /// reading. This method needs SolicitarTelefone false and the telephone variant below needs
        /// it true, so at most one of the two returns true.
        /// </summary>
        public bool isLeituraAutomaticaPinpad()
        {
            return LeituraPinpadAutomatica &&
                   SolicitarCpfCnpj &&
                   !SolicitarTelefone &&
                   Login.get.Filial.Ativar_TEF &&
                   Login.get.Filial.isTefComLeituraPinpad();
        }
        /// <summary>
        /// Mirror of isLeituraAutomaticaPinpad with the telephone and CPF/CNPJ flags swapped, and
        /// it requires the branch's TEF to pass isTefSkyTefDll instead of the pinpad check. With
        /// both SolicitarTelefone and SolicitarCpfCnpj on, neither method returns true.
        /// </summary>
        public bool isLeituraAutomaticaPinpadTelefone()
        {
            return LeituraPinpadAutomatica &&
                   SolicitarTelefone &&
                   !SolicitarCpfCnpj &&
                   Login.get.Filial.Ativar_TEF &&
                   Login.get.Filial.isTefSkyTefDll();
        }
        /// <summary>
        /// QrCodePinpad stores a ComportamentoQrCodePinpadEnumerator value. These two checks test
        /// it against Pinpad and Tela, and the constructor default makes isShowQrCodeTela true.
        /// </summary>
        public bool isShowQrCodePinpad() { return this.QrCodePinpad.Equals(ComportamentoQrCodePinpadEnumerator.Pinpad.toInt()); }
        public bool isShowQrCodeTela() { return this.QrCodePinpad.Equals(ComportamentoQrCodePinpadEnumerator.Tela.toInt()); }
        public bool VerificarLimiteCredito { get; set; }
        public bool NaoVenderSemLimite { get; set; }
        public bool SolicitaObservacaoAoLimparPedido { get; set; }
        public int TamanhoBotoesSistema { get; set; }
        public int TempoOciosidadeMesa { get; set; }
        public bool InformarEntregador { get; set; }
        public bool ImprConferenciaDespacharDelivery { get; set; }
        public bool HabilitaNfceDeliverySemCpf { get; set; }
        public int ComportamentoGerenciarDelivery { get; set; }
        public int TipoGerarSenhaPedido { get; set; }
        /// <summary>
        /// LastSenhaPedido and DateLastSenhaPedido are only stored here; nothing in this class
        /// advances the number or compares the date.
        /// </summary>
        public int LastSenhaPedido { get; set; }
        public DateTime DateLastSenhaPedido { get; set; }
        public bool VerificarEstoque { get; set; }
        public bool VerificarEstoqueAntesRecebimento { get; set; }
        public bool BalancaUtiliza { get; set; }
        public int BalancaEtiquetaTipoRetorno { get; set; }
        public int BalancaDigitos { get; set; }
        public bool LancarCouvertEmMesasJaAbertas { get; set; }
        public int QtdCopiasImpressaoCozinha { get; set; }
        public bool NaoCobrarComissaoEmPedidos { get; set; }
        public int QtdViasEntradaRetiradaCaixa { get; set; }
        public int TipoBaixaEstoqueDelivery { get; set; }
        public bool TecladoEmbaralhadoNaTelaDeLogin { get; set; }
        public bool ModoKds { get; set; }
        public bool PermiteZerarCaixa { get; set; }
        public decimal ValorSangriaCaixa { get; set; }
        public bool PermiteMultiplasInstancias { get; set; }
        public int ModeloCatraca { get; set; }
        public string CaminhoArquivoCatraca { get; set; }
        public string SerialPos { get; set; }
        public string TerminalPinpad { get; set; }
        public int QrCodePinpad { get; set; }
        public bool LeituraPinpadAutomatica { get; set; }
        public bool SolicitarTelefone { get; set; }
        public bool SolicitarCpfCnpj { get; set; }
        public bool SomaCreditoClienteDeTodasFiliais { get; set; }
        public bool IncluirPedidoEmEsperaSemObservacao { get; set; }
        public bool UsarSenhaBarras { get; set; }
        public bool SolicitarTelaComplemento { get; set; }
        public bool ImprimirDesefetivacao { get; set; }
        public int ImpressaoComprovanteTef { get; set; }
        public bool NaoPermiteAbrirMesaClienteBloqueado { get; set; }
        public bool ImprimirQrCodeDroid { get; set; }
        /// <summary>
        /// The saved mode. It affects isModoGourmet and isModoAutoatendimento only after
        /// setModoAtual copies it into ModoAtual.
        /// </summary>
        public int ModoGourmet { get; set; }
        public bool BloqueiaDeliveryParaConsumidor { get; set; }
        public bool AtivarMenuFiscal { get; set; }
        public string HoraInNaoCobraComissao { get; set; }
        public string HoraFinNaoCobraComissao { get; set; }
        public bool NaoCobrarCouvertEmPedidos { get; set; }
        /// <summary>
        /// Sector ids. GetOrdem tests the session's copy of this list to decide whether OrdemPadrao
        /// applies.
        /// </summary>
        public List<Guid> Setores { get; set; }
        public int ModeloLeitorDigital { get; set; }
        /// <summary>
        /// Pergunta ao usuário se deseja imprimir uma cópia na área de impressão de cozinha
        /// </summary>
        public bool PerguntarSeDesejaImprimirTicketCozinha { get; set; }

        /// <summary>
        /// Defaults that are not false or zero: FilialPadrao 1, TamanhoButtonProdutos 100,
        /// ImprimeMovAuto 1, one kitchen copy, one cash entry/withdrawal slip,
        /// VerificarLimiteCredito true, SolicitarCpfCnpj true, QR code on screen, TEF receipts set
        /// to Ambos, and combination pricing by MAIOR.
        /// </summary>
        public Gourmet_Config()
        {
            FilialPadrao = 1;
            // Goes through the SetorPadrao setter, which creates the Setor before storing
            // Guid.Empty in its Ide.
            SetorPadrao = Guid.Empty;
            Tipo = 0;
            ModoTouch = false;
            SolicitaGarcom = false;
            // The setter creates an Operacao to hold 0, and the next line replaces it.
            // OperacaoPadrao then returns whatever Codigo a new Operacao starts with.
            // ClientePadrao below works the same way.
            OperacaoPadrao = 0;
            OperacaoPadraoObj = new Operacao();
            ClientePadrao = Guid.Empty;
            ClientePadraoObj = new Cli_For();
            // TabelaPadraoObj is set directly, so TabelaPadrao reads the new TabelaPreco's own
            // Ide.
            TabelaPadraoObj = new TabelaPreco();
            ProdSemEstoque = false;
            OrdemPadrao = string.Empty;
            ProdAlteraPreco = false;
            CaixaPadrao = 0;
            BancoPadrao = 0;
            CartaoPadrao = 0;
            ClienteAtraso = false;
            PermiteCredito = false;
            TrocoEmCredito = false;
            ImprimeCancelAuto = false;
            AposEfetivar = 0;
            TamanhoButtonProdutos = 100;
            Modo_AberturaGourmet = 0;
            NaoImprimirNFCeAuto = false;
            ObrigaQtde_Pessoas = false;
            Tipo_Cobranca_Couvert = 0;
            Nao_Solicitar_Qtde_Pessoas = false;
            TipoMesa_Padrao = 0;
            AreasImpressao = new List<AreaImpressaoSaidaConfig>();
            ImprimeItemAuto = 0;
            SelecionaItemAuto = false;
            ImprimeMovAuto = 1;
            Delivery_Ativo = false;
            Tipo_Cobranca_Taxa_Entrega = 0;
            Habilita_Leitura_Comandas = false;
            Nao_Permite_Pedido_Sem_Comanda = false;
            Nao_Permite_Pedido_Sem_Vendedor = false;
            Permite_Limpar_Pedido = false;
            Intervalo_Em_Minutos_Para_Limpar = 0;
            Produto_Couvert_Ativo = string.Empty;
            Solicitar_CPF_APartir_De = 0m;
            Exibe_Preco_Produtos_Nos_Tiles = false;
            Obriga_Associar_Mesa = false;
            Tipo_Calculo_Combinacoes = TIPO_CALCULO_COMBINACOES.MAIOR.toInt();
            Timer_Modo_Contingencia = 0;
            VerificarLimiteCredito = true;
            NaoVenderSemLimite = false;
            SolicitaObservacaoAoLimparPedido = false;
            TamanhoBotoesSistema = 0;
            TempoOciosidadeMesa = 0;
            InformarEntregador = false;
            ImprConferenciaDespacharDelivery = false;
            HabilitaNfceDeliverySemCpf = false;
            ComportamentoGerenciarDelivery = 0;
            TipoGerarSenhaPedido = 0;
            LastSenhaPedido = 0;
            DateLastSenhaPedido = Tool.getDefaultDateTime();
            VerificarEstoque = false;
            VerificarEstoqueAntesRecebimento = false;
            BalancaUtiliza = false;
            BalancaEtiquetaTipoRetorno = BalancaDigitos = 0;
            LancarCouvertEmMesasJaAbertas = false;
            QtdCopiasImpressaoCozinha = 1;
            NaoCobrarComissaoEmPedidos = false;
            QtdViasEntradaRetiradaCaixa = 1;
            TipoBaixaEstoqueDelivery = Enumerators.EstoqueEnumerators.TipoBaixaEstoqueDelivery.AoDarBaixa.toInt();
            SolicitaFreteAoReceber = false;
            TecladoEmbaralhadoNaTelaDeLogin = false;
            ModoKds = false;
            PermiteZerarCaixa = false;
            ValorSangriaCaixa = 0.00m;
            PermiteMultiplasInstancias = false;
            ModeloCatraca = MarcaCatracaIntegradaPdvEnumerator.None.toInt();
            CaminhoArquivoCatraca = string.Empty;
            SerialPos = string.Empty;
            TerminalPinpad = string.Empty;
            QrCodePinpad = ComportamentoQrCodePinpadEnumerator.Tela.toInt();
            // SolicitarCpfCnpj is true and SolicitarTelefone false by default, so turning on
            // LeituraPinpadAutomatica alone meets the setting-side conditions of
            // isLeituraAutomaticaPinpad.
            LeituraPinpadAutomatica = SolicitarTelefone = SomaCreditoClienteDeTodasFiliais = false;
            SolicitarCpfCnpj = true;
            IncluirPedidoEmEsperaSemObservacao = UsarSenhaBarras = SolicitarTelaComplemento = ImprimirDesefetivacao = NaoPermiteAbrirMesaClienteBloqueado = ImprimirQrCodeDroid = BloqueiaDeliveryParaConsumidor = false;
            NaoPermiteAbrirMesaClienteBloqueado = AtivarMenuFiscal = false;
            ImpressaoComprovanteTef = ComportamentoImpressaoComprovanteTefEnumerator.Ambos.toInt();
            // Sets the saved mode only; ModoAtual already starts as Gourmet from its field
            // initializer.
            ModoGourmet = ModoGourmetEnumerator.Gourmet.toInt();
            HoraInNaoCobraComissao = HoraFinNaoCobraComissao = string.Empty;
            NaoCobrarCouvertEmPedidos = PerguntarSeDesejaImprimirTicketCozinha = false;
            Setores = new List<Guid>();
            ModeloLeitorDigital = ModeloLeitorDigitalEnumerator.Nenhum.toInt();
        }

        /// <summary>
        /// Copies the saved ModoGourmet into the active mode. Until this runs, the mode checks
        /// ignore ModoGourmet.
        /// </summary>
        public void setModoAtual() { this.ModoAtual = this.ModoGourmet; }
        /// <summary>
        /// Compares the active mode. If ModoAtual is neither Gourmet nor Autoatendimento, both
        /// checks return false.
        /// </summary>
        public bool isModoGourmet() { return this.ModoAtual.Equals(ModoGourmetEnumerator.Gourmet.toInt()); }
        public bool isModoAutoatendimento() { return this.ModoAtual.Equals(ModoGourmetEnumerator.Autoatendimento.toInt()); }
        /// <summary>
        /// Overrides the active mode without touching ModoGourmet: true picks Autoatendimento,
        /// false goes back to Gourmet, and a later setModoAtual restores the saved mode.
        /// </summary>
        public void setModoAutoatendimento(bool enable) { this.ModoAtual = enable ? ModoGourmetEnumerator.Autoatendimento.toInt() : ModoGourmetEnumerator.Gourmet.toInt(); }
        /// <summary>
        /// Returns false when either bound is empty. Both bounds are parsed with TimeSpan.Parse on
        /// every call, so a value it cannot read throws instead of returning false.
        /// </summary>
        public bool isNaoCobrarComissaoInIntervalo()
        {
            if (this.HoraInNaoCobraComissao.isEmpty() || this.HoraFinNaoCobraComissao.isEmpty())
                return false;
            else
            {
                TimeSpan agora = DateTime.Now.TimeOfDay;
                TimeSpan timeInit = TimeSpan.Parse(this.HoraInNaoCobraComissao);
                // Adding 59 seconds makes an end typed to the minute cover that whole minute. An
                // end of "18:30" becomes 18:30:59, so 18:30:40 still counts as inside.
                TimeSpan timeFinal = TimeSpan.Parse(this.HoraFinNaoCobraComissao).Add(new TimeSpan(0, 0, 59));

                // A start not after the end means a window within one day. For 14:00 to 18:00,
                // 15:00 is inside and 19:00 is not; equal bounds give a one-minute window.
                if (timeInit <= timeFinal)
                {
                    return agora >= timeInit && agora <= timeFinal;
                }
                else
                {
                    // A start after the end means the window crosses midnight. For 22:00 to 02:00
                    // (02:00:59), 23:15 and 01:00 are inside, and 12:00 is not.
                    return agora >= timeInit || agora <= timeFinal;
                }
            }
        }
        /// <summary>
        /// Stored in Tipo_Calculo_Combinacoes; the constructor picks MAIOR (1).
        /// </summary>
        public enum TIPO_CALCULO_COMBINACOES
        {
            [Description("Maior valor")]
            MAIOR = 1,

            [Description("Média dos valores")]
            MEDIA
        }
        /// <summary>
        /// PESSOA is 1 and MESA is 2. PorPessoa, PorMesa and PORMESA are aliases, so each value has
        /// several names and Enum.ToString or GetName may return any of them.
        /// </summary>
        public enum TIPO_COBRANCA_COUVERT
        {
            // The names callers also use for these values.
            [Description("Por mesa")]
            PorMesa = MESA,
            [Description("Por pessoa")]
            PorPessoa = PESSOA,
            [Description("Por pessoa")]
            PESSOA = 1,

            [Description("Por mesa")]
            MESA,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("Por mesa")] PORMESA = PorMesa
        }
        /// <summary>
        /// Four real values, DESATIVADO 1 to SOLICITAR_VALOR 4. Every later member is an alias of
        /// one of them; for example, AREA_POR_BAIRRO and MESMO_ESTADO_OUTRA_CIDADE both equal
        /// VARIAVEL (3) and cannot be told apart once stored.
        /// </summary>
        public enum COBRANCA_TAXA_ENTREGA
        {
            [Description("Não cobrar")]
            DESATIVADO = 1,

            [Description("Fixa")]
            FIXA,

            [Description("Variável")]
            VARIAVEL,

            [Description("Solicitar valor")]
            SOLICITAR_VALOR,
            [System.ComponentModel.Description("Variável")] AREA_POR_BAIRRO = VARIAVEL,
            [System.ComponentModel.Description("Solicitar valor")] NA_FORMA_PAGAMENTO = SOLICITAR_VALOR,
            [System.ComponentModel.Description("Variável")] MESMO_ESTADO_OUTRA_CIDADE = VARIAVEL,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("Solicitar valor")] VALOR = SOLICITAR_VALOR,
            [System.ComponentModel.Description("Solicitar valor")] DigitarValor = SOLICITAR_VALOR,
            // The names the PDV's configuration uses: no fee, or the fixed fee typed per order.
            [System.ComponentModel.Description("Não cobrar")] NENHUM = DESATIVADO,
            [System.ComponentModel.Description("Fixa")] POR_PEDIDO = FIXA,
            // The names the PDV's callers use
            [System.ComponentModel.Description("Solicitar valor")] DESEJAR_INFORMAR_VALOR_DA_TAXA_DE_ENTREGA_NA_VENDA = SOLICITAR_VALOR
        }
        /// <summary>
        /// Only two values, CAIXA 1 and LANCAMENTO 2. PDV and Caixa equal CAIXA, and
        /// isGourmetLancamento tests Tipo against LANCAMENTO.
        /// </summary>
        public enum TIPO_INICIA_GOURMET {
            // The names callers also use for these values.
            PDV = CAIXA,
 CAIXA = 1, LANCAMENTO,
 // The names the Gourmet's callers use
 Caixa = CAIXA,
 Lancamento = LANCAMENTO
}
        /// <summary>
        /// Five real values, Manter 1 to TelaNovoPedido 5. The members after them are aliases; for
        /// example, SelecaoMesa and VOLTAR_TELA_MESA both equal TelaMesas (3).
        /// </summary>
        public enum APOS_EFETIVAR
        {
            [Description("Manter estado da tela")]
            Manter = 1,

            [Description("Limpar tela automaticamente")]
            Limpar,

            [Description("Retornar para tela de mesas")]
            TelaMesas,

            [Description("Retornar para tela de comandas")]
            TelaComandas,

            [Description("Retornar para tela de novo pedido")]
            TelaNovoPedido,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("Limpar tela automaticamente")] PermaneceMesa = Limpar,
            [System.ComponentModel.Description("Retornar para tela de novo pedido")] RESERVA_ORIGINAL = TelaNovoPedido,
            [System.ComponentModel.Description("Retornar para tela de comandas")] APOS_EFETIVAR_CHAMA_TELA_MESAS_COMANDAS = TelaComandas,
            [System.ComponentModel.Description("Limpar tela automaticamente")] LIMPAR_TELA = Limpar,
            [System.ComponentModel.Description("Manter estado da tela")] MANTER_TELA = Manter,
            [System.ComponentModel.Description("Manter estado da tela")] PermaneceMovimento = Manter,
            [System.ComponentModel.Description("Retornar para tela de mesas")] SelecaoMesa = TelaMesas,
            [System.ComponentModel.Description("Retornar para tela de comandas")] VOLTAR_TELA_COMANDA = TelaComandas,
            [System.ComponentModel.Description("Retornar para tela de mesas")] VOLTAR_TELA_MESA = TelaMesas
        }
        /// <summary>
        /// Here Autoatendimento (4) and HabilitadoOcultarAbaInferior (5) are new values, not
        /// aliases. Expandido, JaExibirEmTelaCheia and SomenteTelaCheia all equal MAXIMIZADO (1),
        /// and LISTA_MESAS equals JANELA (2).
        /// </summary>
        public enum MODO_ABERTURA
        {
            [Description("Maximizado")]
            MAXIMIZADO = 1,

            [Description("Em janela")]
            JANELA = 2,

            [Description("Incorporado")]
            INCORPORADO = 3,
            [System.ComponentModel.Description("Maximizado")] Expandido = MAXIMIZADO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Em janela")] LISTA_MESAS = JANELA,
            // The names the Gourmet's callers use
            Autoatendimento = 4,
            HabilitadoOcultarAbaInferior = 5,
            [System.ComponentModel.Description("Maximizado")] JaExibirEmTelaCheia = MAXIMIZADO,
            [System.ComponentModel.Description("Maximizado")] SomenteTelaCheia = MAXIMIZADO
        }
        /// <summary>
        /// Starts at 0, unlike most enums in this class, so a zeroed int maps to PADRAO.
        /// </summary>
        public enum TIPO_GERAR_SENHA
        {
            [Description("Padrão")]
            PADRAO = 0,

            [Description("Aleatoria")]
            ALEATORIA = 1,

            [Description("Sequencial (reinicio diário)")]
            SEQUENCIAL = 2,
        }
        public enum COMPORTAMENTO_GERENCIAR_DELIVERY
        {
            [Description("Full")]
            FULL = 1,

            [Description("Barra lateral")]
            BARRA_LATERAL = 2,

            [Description("Monitor de delivery")]
            MONITOR_DELIVERY = 3,
            // The name the order screen's "Monitor Delivery" button uses for the same setting.
            VIA_MONITOR = MONITOR_DELIVERY
        }
        public enum FORMATO_TEMPO_PRE_BLOQUEIO_RESERVA
        {
            [Description("Minuto")]
            MINUTO = 1,

            [Description("Hora")]
            HORA = 2,
        }
        /// <summary>
        /// Static, unlike the instance TELA field of the other config classes, so it is read as
        /// Gourmet_Config.TELA and is not a per-instance value.
        /// </summary>
        public static String TELA = "GOURMET_CONFIG";
    }
}

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using Util.Extensions;
using Entity.Configs.BuscaVenda;

namespace Entity.Configs
{
    /// <summary>
    /// Settings for the quick-sale PDV screen. Fields not declared here (ProdSemEstoque,
    /// OperacaoPadrao, TrocoMomento and others set in the constructor) are inherited from
    /// Saida_Config.
    /// </summary>
    public class Venda_Rapida_PDV_Config : Saida_Config
    {
        /// <summary>
        /// Instance field, not a constant, so each instance carries its own value and it can be
        /// reassigned.
        /// </summary>
        public string TELA = "VENDA_RAPIDA_PDV_CONFIG";

        /// <summary>
        /// Runtime mode of this session, kept apart from the saved ModoPdv so self-service can be
        /// switched on and off without changing the stored setting. It starts as Pdv and only
        /// follows ModoPdv after setModoAtual is called.
        /// </summary>
        private int ModoAtual = (int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Pdv;

        /// <summary>
        /// Exige senha ou straigth mode ao fechar a venda
        /// </summary>
        public bool ExigeSenhaFechar { get; set; }

        /// <summary>
        /// Exige senha ou straigth mode ao remover um item da venda
        /// </summary>
        public bool ExigeSenhaRemoverItem { get; set; }

        /// <summary>
        /// Exige senha ou straigth mode ao remover um item da venda, exceto se for o ultimo
        /// </summary>
        public bool ExigeSenhaRemoverItemExcetoUltimo { get; set; }

        /// <summary>
        /// Exige senha ou straigth mode ao fechar à tela
        /// </summary>
        public bool ExigeSenhaFecharTela { get; set; }

        /// <summary>
        /// Usar senha bipada no teclado quando exigir senha
        /// </summary>
        public bool UsarSenhaBarras { get; set; }

        /// <summary>
        /// Tabela padrao do PDV
        /// </summary>
        public Guid TabelaPadrao { get; set; }

        /// <summary>
        /// Define se o modo de abertura do PDV será pequeno, medio ou maximizado
        /// </summary>
        public int Modo_AberturaPDV { get; set; }
        
        /// <summary>
        /// Define o tempo em segundos para a abertura do pdv como modo contingencia
        /// </summary>
        public int Time_Modo_Contingencia { get; set; }

        /// <summary>
        /// Solicita ao finalizar uma venda se deseja limpar todos os QR da tela
        /// </summary>
        public bool SolicVendLimparTela { get; set; }

        /// <summary>
        /// Não solicita confirmação ao fechar a tela do PDV
        /// </summary>
        public bool Nao_Solicita_Confirmacao_Fechar { get; set; }

        /// <summary>
        /// Ativa o campo para uso de qtde independente do botão foco
        /// </summary>
        public bool Qtde_Modo_Manual { get; set; }

        /// <summary>
        /// Utiliza o abastecimento no caso do posto
        /// </summary>
        public bool Utiliza_Controle_Abastecimento { get; set; }

        /// <summary>
        /// Solicita leitura do codigo de barras ao invés de bipar diretamente
        /// </summary>
        public bool Solicita_Leitura_Comanda { get; set; }

        /// <summary>
        /// Solicita leitura do codigo de barras ao bipar a comanda
        /// </summary>
        public bool Solicita_Leitura_Comanda_Ao_Bipar { get; set; }

        /// <summary>
        /// Solicita leitura do codigo de barras da sequencia do abastecimento
        /// </summary>
        public bool Solicita_Leitura_Sequencia { get; set; }

        /// <summary>
        /// Permite abrir o PDV em multiplas instancias
        /// </summary>
        public bool Multiplas_Intancias { get; set; }
        /// <summary>
        /// Apartir de que valor no total da venda deseja solicitar o CPF do cliente
        /// </summary>
        public decimal Solicitar_CPF_APartir_De { get; set; }

        /// <summary>
        /// Indica se deseja abrir o PDV ja na tela do TOTEM
        /// </summary>
        public bool HabilitarTotemInicial { get; set; }

        /// <summary>
        /// Filial padrao para as vendas do PDV
        /// </summary>
        public int FilialPadrao { get; set; }
        /// <summary>
        /// Indica se deseja abrir o PDV ja com os detalhes dos produtos
        /// </summary>
        public bool HabilitarDetalhesProdutosInicial { get; set; }

        /// <summary>
        /// Solicita senha do vendedor 
        /// </summary>
        public bool Solicitar_Senha_Vendedor { get; set; }

        /// <summary>
        /// Deseja que o campo de leitura de comanda substitua o vendedor quando numero da comanda for maior que 4 digitos
        /// </summary>
        public bool Leitura_Comanda_Vendedor_Na_Busca { get; set; }

        /// <summary>
        /// Ativa a tela de dados do condutor e veículo para algumas cidades 
        /// </summary>
        public bool Solicita_Dados_Condutor_E_Veiculo { get; set; }

        /// <summary>
        /// Exibe operação em uma comobobox 
        /// </summary>
        public bool Exibir_Operacao { get; set; }
        /// <summary>
        /// Deseja definir os precos e os campos manualmente 
        /// </summary>
        public bool GravarManual { get; set; }

        /// <summary>
        /// Exibe preço do produto no Grid de produtos
        /// </summary>
        public bool ProdExibirPreco { get; set; }

        /// <summary>
        /// Indica se o PDV deverá forçar a renderização dos componentes por software
        /// </summary>
        public bool Forcar_Renderizacao_Por_Software { get; set; }

        /// <summary>
        /// Indica se deseja exibir a tabela de preço ao fechar a venda 
        /// </summary>
        public bool Exibir_Tabela_Preco { get; set; }

        /// <summary>
        /// Indica se deseja imprimir a desefetivacao no PDV
        /// </summary>
        public bool ImprimirDesefetivacao { get; set; }

        /// <summary>
        /// Stored as an id but backed by setorPadraoObj. Both getter and setter create an empty
        /// Setor when it is null, so reading never throws and writing an id never loses it.
        /// </summary>
        public Guid SetorPadrao
        {
            get
            {
                // Without this a config loaded with no sector object would throw on read. The new
                // Setor's default Ide is returned.
                if (setorPadraoObj == null)
                    setorPadraoObj = new Setor();

                return setorPadraoObj.Ide;
            }

            set
            {
                // Creating the object here means an id set before the object exists is kept on it.
                if (setorPadraoObj == null)
                    setorPadraoObj = new Setor();

                setorPadraoObj.Ide = value;
            }
        }

        /// <summary>
        /// Setor padrão
        /// </summary>
        public Setor setorPadraoObj { get; set; }

        /// <summary>
        /// Valor maximo do caixa que deve ser solicitado sangria antes de efetivar a venda
        /// </summary>
        public decimal ValorParaSangriaCaixa { get; set; }

        /// <summary>
        ///  Indica se deseja exibir a tela de informar observacao ao gravar a busca de venda
        /// </summary>
        public bool SolicitarObservacao { get; set; }

        /// <summary>
        ///  Exibe na busca apenas os vendedores que estejam ativados para a filial aberta
        /// </summary>
        public bool FiltrarVendedoresDaFilial { get; set; }
        #region Configurações de Impressora

        /// <summary>
        /// Areas de impressao da venda
        /// </summary>
        public List<AreaImpressaoSaidaConfig> AreasImpressao { get; set; }

        /// <summary>
        /// Int rather than bool, so it holds a mode value, not just on/off. It defaults to 0.
        /// </summary>
        public int ImprimeItemAuto { get; set; }

        public bool ImprimeCancelAuto { get; set; }

        public bool ImprimeConferenciaAuto { get; set; }

        public bool NaoImprimirNFCeAuto { get; set; }

        #endregion Configurações de Impressora

        /// <summary>
        /// Indica se deseja exibir a Sequencia do Abastecimento para ser informada
        /// </summary>
        public bool ExibirSequencia { get; set; }

        /// <summary>
        /// Indica se emite a NFCe ao solicitar o CPF
        /// </summary>
        public int EmiteNfceAoSolicitarCpf { get; set; }

        /// <summary>
        /// Habilita a exibição de tela e configurações por item dos adicionais dos produtos
        /// </summary>
        public bool HabilitarAdicionais { get; set; }

        /// <summary>
        /// Ao solicitar o adicional, já seleciona o item e bipa para inclusão no pedido
        /// </summary>
        public bool SelecionaItemAuto { get; set; }

        /// <summary>
        /// Habilita a funcionalidade de dividir NF de grupo de produtos na EFD
        /// </summary>
        public bool TrabalharComMultiNf { get; set; }

        /// <summary>
        /// Kept in seconds like IntervaloConsultaMultiNf. A default of 0 leaves the value to
        /// whoever reads it.
        /// </summary>
        public int TimeoutRetornoMultiNf { get; set; }

        /// <summary>
        /// Solicitar consulta de status quando usuário solicitar emissão de NF
        /// até que ela seja processada OU o tempo de timeout atingido
        /// em segundos
        /// </summary>
        public int IntervaloConsultaMultiNf { get; set; }

        /// <summary>
        /// The F-key getters below dereference their button with no null check; the constructor
        /// gives each button an instance.
        /// </summary>
        public ButtonItem FuncaoF4 { get; set; }
        /// <summary>
        /// Read-only projection of the button's code or payment-form id, with no setter.
        /// </summary>
        public string FuncaoF4__CodigoOrIde { get => FuncaoF4.getCodigoOrFormaPagamentoIde; }
        /// <summary>
        /// F6 to F12 all start as the same ButtonItem instance (see constructor), so changing a
        /// member of one changes all of them until each is replaced.
        /// </summary>
        public ButtonItem FuncaoF6 { get; set; }
        public string FuncaoF6__CodigoOrIde { get => FuncaoF6.getCodigoOrFormaPagamentoIde; }
        public ButtonItem FuncaoF7 { get; set; }
        public string FuncaoF7__CodigoOrIde { get => FuncaoF7.getCodigoOrFormaPagamentoIde; }
        public ButtonItem FuncaoF8 { get; set; }
        public string FuncaoF8__CodigoOrIde { get => FuncaoF8.getCodigoOrFormaPagamentoIde; }
        public ButtonItem FuncaoF9 { get; set; }
        public string FuncaoF9__CodigoOrIde { get => FuncaoF9.getCodigoOrFormaPagamentoIde; }
        public ButtonItem FuncaoF10 { get; set; }
        public string FuncaoF10__CodigoOrIde { get => FuncaoF10.getCodigoOrFormaPagamentoIde; }
        public ButtonItem FuncaoF11 { get; set; }
        public string FuncaoF11__CodigoOrIde { get => FuncaoF11.getCodigoOrFormaPagamentoIde; }
        public ButtonItem FuncaoF12 { get; set; }
        public string FuncaoF12__CodigoOrIde { get => FuncaoF12.getCodigoOrFormaPagamentoIde; }
        
        public bool ExibirObsCliente { get; set; }
        public bool PriorizarLogoPartner { get; set; }

        /// <summary>
        /// Habilita a opção de zerar o valor de fechamento de caixa
        /// </summary>
        public bool PermiteZerarCaixa { get; set; }

        /// <summary>
        /// Informa o modelo do leitor digital para uso no GOURMET
        /// </summary>
        public int ModeloLeitorDigital { get; set; }

        /// <summary>
        /// Operação para ser usada na tela EXCLUIR RESERVA do PDV
        /// </summary>
        public Operacao OperacaoRetornoReservaPDV { get; set; }

        /// <summary>
        /// Retorna o codigo da Operação para ser usada na tela EXCLUIR RESERVA do PDV
        /// </summary>
        public int OperacaoRetornoReservaPDV__Codigo { get => OperacaoRetornoReservaPDV.Codigo; set => OperacaoRetornoReservaPDV.Codigo = value; }

        /// <summary>
        /// The __Codigo accessors below read and write through the Operacao object, so
        /// OperacaoBaixaReservaPDV must not be null. The constructor gives it a new Operacao.
        /// </summary>
        public Operacao OperacaoBaixaReservaPDV { get; set; }
        /// <summary>
        /// Setting this writes Codigo on the shared Operacao object rather than replacing the
        /// object.
        /// </summary>
        public int OperacaoBaixaReservaPDV__Codigo { get => OperacaoBaixaReservaPDV.Codigo; set => OperacaoBaixaReservaPDV.Codigo = value; }

        /// <summary>
        /// Exibe mesas de delivery para serem selecionadas na tela de delivery no PDV
        /// </summary>

        public bool AtivarDelivery { get; set; }

        /// <summary>
        /// Int mode for how the delivery fee is charged. It works together with ValorTaxaEntrega
        /// and defaults to 0.
        /// </summary>
        public int TipoCobrancaTaxaEntrega { get; set; }

        public decimal ValorTaxaEntrega { get; set; }

        /// <summary>
        /// Habilita gerar NFCe no delivery sem CPF do consumidor
        /// </summary>
        public bool HabilitaNfceDeliverySemCpf { get; set; }

        /// <summary>
        /// Works with LastSenhaPedido and DateLastSenhaPedido, which keep the last order number
        /// issued and when it was issued.
        /// </summary>
        public int TipoGerarSenhaPedido { get; set; }

        public int LastSenhaPedido { get; set; }

        /// <summary>
        /// Starts at Util.Tool.getDefaultDateTime(), not at DateTime.MinValue.
        /// </summary>
        public DateTime DateLastSenhaPedido { get; set; }

        /// <summary>
        /// Tolerance for scale readings. A default of 0 means no margin.
        /// </summary>
        public decimal MargemErroBalanca { get; set; }

        public int QtdCopiasImpressaoCozinha { get; set; }

        /// <summary>
        /// Deseja que exiba o código do produto nas opções de pesquisa de produto nos PDVs
        /// </summary>
        public bool ExibirCodigoProdutoNaLista { get; set; }

        /// <summary>
        /// Deseja não cobrar comissão em pedidos
        /// </summary>
        public bool NaoCobrarComissaoEmPedidos { get; set; }

        /// <summary>
        /// Tempo de ociosidade do totem
        /// </summary>
        public int TempoOciosidadeTotem { get; set; }

        /// <summary>
        /// Deseja configurar a quantidade de vias de impressão em entrada e retirada de caixa
        /// </summary>
        public int QtdViasEntradaRetiradaCaixa { get; set; }

        /// <summary>
        /// Deseja configurar a quantidade de vias de impressão em nfce
        /// </summary>
        public int QtdCopiasImpressaoNFCe { get; set; }

        /// <summary>
        /// Defaults to AoDarBaixa, which lowers stock when the delivery is written off.
        /// </summary>
        public int TipoBaixaEstoqueDelivery { get; set; }

        /// <summary>
        /// Deseja configurar a impressao das comandas no pedido
        /// </summary>
        public int VisualizarComandas { get; set; }

        /// <summary>
        /// When true the unit price is shown with the discount already applied.
        /// </summary>
        public bool MostrarPrecoUnitComDesconto { get; set; }

        /// <summary>
        /// Maneja o processo de produzir pedidos depois de cadastra-los, conectar com um KDS
        /// </summary>
        public bool ModoKds { get; set; }

        /// <summary>
        /// Define se as vendas deverão estar interligadas para que no PDV enquanto vendendo uma venda em um caixa o sistema desconte de um credito em outro caixa diferente
        /// </summary>

        public bool SomaCreditoClienteDeTodasFiliais { get; set; }

        /// <summary>
        /// Troca o código do vendedor e altera os movimprod com o vendedor alterado
        /// </summary>
        public bool TrocarVendedorAlteraMovProd { get; set; }

        /// <summary>
        /// Informa o modelo da catraca para ser usada no PDV.
        /// </summary>
        public int ModeloCatraca { get; set; }

        /// <summary>
        /// Caminho do arquivo que a catraca integrada ler para saber o status atual e liberar a passagem do cliente.
        /// </summary>
        public string CaminhoArquivoCatraca { get; set; }

        /// <summary>
        /// SerialPOS para ativar o pdv
        /// </summary>
        public string SerialPOS { get; set; }

        /// <summary>
        /// Indica qual comportamento ter ao fazer uma impressão da venda do PDV
        /// </summary>
        public int AposImprimir { get; set; }

        /// <summary>
        /// Indica se bloqueia o terminal quando o valor para sangria do caixa for atingido
        /// </summary>
        public bool BloqueiaTerminalAtengiuSangria { get; set; }

        /// <summary>
        /// Indica qual o codigo do terminal Tef no Pinpad
        /// </summary>
        public string TerminalPinpad { get; set; }

        /// <summary>
        /// Indica qual comportamento ter quando retornar uma qrcode do pix
        /// </summary>
        public int QrCodePinpad { get; set; }

        /// <summary>
        /// Pede leitura do telefone pelo Pinpad
        /// </summary>
        public bool SolicitarTelefone { get; set; }

        /// <summary>
        /// Pede leitura do cpf pelo Pinpad automatico, uma vez que nn precise escolher o estabelecimento.
        /// </summary>
        public bool LeituraPinpadAutomatica { get; set; }

        /// <summary>
        /// Informa se quer que o campo de leitura de cpf fique visivel na tela de venda
        /// </summary>
        public bool SolicitarCpfCnpj { get; set; }

        /// <summary>
        /// Informa se quer exibir campo de resumo de campo para entrega programada antes de finalizar o pedido.
        /// </summary>
        public bool MostrarEntregaProgramada { get; set; }

        /// <summary>
        /// Indica se esta utilizando ligado a retaguarda o comportamento do cliente bloqueado no PDV
        /// </summary>
        public bool ClienteBloqueado { get; set; }

        /// <summary>
        /// Indica se ignora a exigencia de senha para mesa e comanda
        /// </summary>
        public bool IgnorarExigeSenhaParaMesaComanda { get; set; }

        /// <summary>
        /// Indica qual a tabela de preço para utilizar de referencia para aplicar no movimentoprod quando a venda for maior q a quantidade ou o valor total informado
        /// </summary>
        public Guid TabelaParaAtacado { get; set; }

        /// <summary>
        /// Indica qual o valor minimo para iniciar o processo de alteração de preço no produto
        /// </summary>
        public decimal ValorMinimo { get; set; }

        /// <summary>
        /// Indica qual a quantidade minima para iniciar o processo de alteração de preço no produto
        /// </summary>
        public int QtdMinimo { get; set; }

        /// <summary>
        /// Indica qual o modo do PDV, podendo ser normal ou Autoatendimento
        /// </summary>
        public int ModoPdv { get; set; }

        /// <summary>
        /// Indica comportamento para delivery, que obriga informar uma nota para finalizar a venda
        /// </summary>
        public bool BloqueiaDeliveryParaConsumidor { get; set; }

        /// <summary>
        /// Indica se deseja exibir o menu fiscal no poftrait.
        /// </summary>
        public bool AtivarMenuFiscal { get; set; }

        /// <summary>
        /// Indica os setores que foram selecionados para enviar a impressão de pedido
        /// </summary>
        public List<Guid> Setores { get; set; }

        /// <summary>
        /// Indica que deseja sempre perguntar na tela de finalização se deseja imprimir o ticket de cozinha
        /// </summary>
        public bool PerguntarSeDesejaImprimirTicketCozinha { get; set; }

        /// <summary>
        /// Deseja imprimir o Boleto anexo a danfe para NF-e
        /// </summary>
        public bool ImprimirBoletoComNfe { get; set; }

        //DEFAULTS
        public Venda_Rapida_PDV_Config()
        {
            // Every setting is given an explicit default here, including inherited ones, so a
            // freshly built or partially deserialized config has known values.
            this.ProdSemEstoque = true;
            this.ProdAlteraPreco = false;
            this.OperacaoPadrao = new Operacao();
            this.ClientePadrao = Guid.Empty;
            this.ExigeSenhaFechar = false;
            this.ExigeSenhaRemoverItem = false;
            this.ExigeSenhaFecharTela = false;
            this.UsarSenhaBarras = false;
            this.TabelaPadrao = Guid.Empty;
            this.AposEfetivar = 0;
            this.Modo_AberturaPDV = 0;
            this.Time_Modo_Contingencia = 0;
            this.SolicVendLimparTela = false;
            this.Nao_Solicita_Confirmacao_Fechar = false;
            this.Qtde_Modo_Manual = false;
            this.Utiliza_Controle_Abastecimento = false;
            this.Solicita_Leitura_Comanda = false;
            this.Solicita_Leitura_Comanda_Ao_Bipar = false;
            this.Solicita_Leitura_Sequencia = false;
            this.Multiplas_Intancias = true;
            this.Solicitar_CPF_APartir_De = 0;
            this.HabilitarTotemInicial = false;
            this.FilialPadrao = 0;
            this.HabilitarDetalhesProdutosInicial = false;
            this.Solicitar_Senha_Vendedor = false;
            this.Leitura_Comanda_Vendedor_Na_Busca = false;
            this.Solicita_Dados_Condutor_E_Veiculo = false;
            this.Recalcular_Produtos_Movimento = false;
            this.Exibir_Operacao = false;
            this.GravarManual = false;
            this.ProdExibirPreco = false;
            this.Forcar_Renderizacao_Por_Software = false;
            this.AlteraTabelaRecalcula = false;
            this.Exibir_Tabela_Preco = false;
            this.Exibir_Estoque = false;
            this.ImprimirDesefetivacao = false;
            this.VerificarLimiteCredito = true;
            this.VerificarPrestacoesEmAberto = false;
            this.NaoVenderSemLimite = false;
            this.ValorParaSangriaCaixa = 0;
            this.SolicitarObservacao = false;
            this.ExibirAlertaSpc = false;
            this.FiltrarVendedoresDaFilial = false;
            this.AreasImpressao = new List<AreaImpressaoSaidaConfig>();
            this.ImprimeItemAuto = 0;
            this.ImprimeCancelAuto = false;
            this.ImprimeConferenciaAuto = false;
            this.NaoImprimirNFCeAuto = false;
            this.TrocoMomento = (int)Saida_Config.TROCO_MOMENTO.SEMPRE;
            this.ExibirSequencia = false;
            this.EmiteNfceAoSolicitarCpf = (int)EMISSAO_AO_INFORMAR_CPF.NONE;
            this.SelecionaItemAuto = false;
            this.HabilitarAdicionais = false;
            // Each function key gets its own ButtonItem, so setting one key never changes another.
            this.FuncaoF4 = new ButtonItem();
            this.FuncaoF6 = new ButtonItem();
            this.FuncaoF7 = new ButtonItem();
            this.FuncaoF8 = new ButtonItem();
            this.FuncaoF9 = new ButtonItem();
            this.FuncaoF10 = new ButtonItem();
            this.FuncaoF11 = new ButtonItem();
            this.FuncaoF12 = new ButtonItem();
            this.ExibirObsCliente = false;
            this.TrabalharComMultiNf = false;
            this.IntervaloConsultaMultiNf = 0;
            this.TimeoutRetornoMultiNf = 0;
            this.ModeloLeitorDigital = (int)Enumerators.GourmetEnumerators.ModeloLeitorDigitalEnumerator.Nenhum;
            // Both reservation operations need an instance because their __Codigo accessors
            // dereference them.
            this.OperacaoBaixaReservaPDV = new Operacao();
            this.OperacaoRetornoReservaPDV = new Operacao();
            this.ExibirCodigoProdutoNaLista = this.HabilitaNfceDeliverySemCpf = this.AtivarDelivery = false;
            this.TipoCobrancaTaxaEntrega = 0;
            this.ValorTaxaEntrega = 0;
            this.TipoGerarSenhaPedido = 0;
            this.LastSenhaPedido = 0;
            this.DateLastSenhaPedido = Util.Tool.getDefaultDateTime();
            this.MargemErroBalanca = 0;
            this.QtdCopiasImpressaoCozinha = 1;
            this.NaoCobrarComissaoEmPedidos = false;
            this.TempoOciosidadeTotem = 0;
            this.QtdViasEntradaRetiradaCaixa = 1;
            this.QtdCopiasImpressaoNFCe = 1;
            this.TipoBaixaEstoqueDelivery = (int)Enumerators.EstoqueEnumerators.TipoBaixaEstoqueDelivery.AoDarBaixa;
            this.VisualizarComandas = (int)Util.Enumerators.TipoListaComanda.Nenhum;
            MostrarPrecoUnitComDesconto = false;
            this.ModoKds = false;
            this.SomaCreditoClienteDeTodasFiliais = false;
            this.TrocarVendedorAlteraMovProd = false;
            this.ModeloCatraca = (int)Entity.Enumerators.CatracaEnumerators.MarcaCatracaIntegradaPdvEnumerator.None;
            this.CaminhoArquivoCatraca = string.Empty;
            this.SerialPOS = string.Empty;
            this.AposImprimir = (int)Enumerators.PdvEnumerators.ComportamentoAposImpressaoEnumerator.ManterEstadoTela;
            this.BloqueiaTerminalAtengiuSangria = false;
            this.TerminalPinpad = string.Empty;
            this.QrCodePinpad = (int)Entity.Enumerators.TefEnumerators.ComportamentoQrCodePinpadEnumerator.Tela;
            this.LeituraPinpadAutomatica = false;
            this.SolicitarTelefone = false;
            // The CPF/CNPJ field is visible by default, which isLeituraPinpadAutomatica needs.
            // isLeituraPinpadAutomaticaTelefone needs it off.
            this.SolicitarCpfCnpj = true;
            this.CalcularFreteAutomatico = false;
            this.TipoFretePadrao = (int)Entity.Enumerators.MovimentoEnumerators.TipoFreteEnumerator.SemFrete;
            this.MostrarEntregaProgramada = false;
            this.HabilitarClienteComissionado1 = false;
            this.PerguntarSeDesejaImprimirTicketCozinha = this.ImprimirBoletoComNfe = this.AtivarMenuFiscal = this.BloqueiaDeliveryParaConsumidor = this.IgnorarExigeSenhaParaMesaComanda = this.ClienteBloqueado = this.HabilitarClienteComissionado2 = false;
            this.TabelaParaAtacado = Guid.Empty;
            // QtdMinimo is set to 0 first and that value is then given to ValorMinimo. With both
            // at 0 the automatic wholesale table never triggers.
            this.ValorMinimo = QtdMinimo = 0;
            this.ModoPdv = (int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Pdv;
            this.TicketSorteio__Ide = Guid.Empty;
            this.Setores = new List<Guid>();
        }

        /// <summary>
        /// Inverse of GravarManual, for callers that need a method-form predicate.
        /// </summary>
        public bool isNotGravarManual()
        {
            return !GravarManual;
        }

        /// <summary>
        /// True only when blocking is on, a limit is set, and the open cash drawer's money balance
        /// has reached it. For example, with limit 500 and balance 500 the terminal is blocked. A
        /// limit of 0 disables the check.
        /// </summary>
        public bool isBloquearSangriaAtingida()
        {
            // The balance is compared with Login.get.PDV's limit, not this instance's. They match
            // only when this instance is the logged-in PDV config.
            return BloqueiaTerminalAtengiuSangria
                && ValorParaSangriaCaixa.isNotZero()
                && Login.get.SaldoDinheiroCaixa >= Login.get.PDV.ValorParaSangriaCaixa;
        }

        /// <summary>
        /// Automatic CPF read on the pinpad. It needs the CPF field shown and a branch whose TEF
        /// reads from the pinpad. Any other prompt (observation, phone, driver and vehicle data)
        /// disables it, so the read is not mixed with other screens.
        /// </summary>
        public bool isLeituraPinpadAutomatica()
        {
            return LeituraPinpadAutomatica
            && SolicitarCpfCnpj
            && Login.get.Filial.isTefComLeituraPinpad()
            && !SolicitarObservacao && !SolicitarTelefone && !Solicita_Dados_Condutor_E_Veiculo;
        }

        /// <summary>
        /// Phone variant. It needs the SkyTef DLL branch and the CPF field off. Because of that it
        /// and isLeituraPinpadAutomatica can never both be true.
        /// </summary>
        public bool isLeituraPinpadAutomaticaTelefone()
        {
            return LeituraPinpadAutomatica && SolicitarTelefone
                && Login.get.Filial.isTefSkyTefDll()
                && !SolicitarObservacao
                && !SolicitarCpfCnpj
                && !Solicita_Dados_Condutor_E_Veiculo;
        }

        /// <summary>
        /// Freight is calculated automatically only in manual-entry mode and never for client or
        /// supplier code 1.
        /// </summary>
        public bool canCalcularFreteAutomatico(long cliFor__Codigo)
        {
            return GravarManual && CalcularFreteAutomatico && cliFor__Codigo.isNotEquals(1);
        }

        /// <summary>
        /// The Pinpad and Tela checks are exclusive. Any other value makes both false.
        /// </summary>
        public bool isShowQrCodePinpad()
        {
            return QrCodePinpad.Equals((int)Entity.Enumerators.TefEnumerators.ComportamentoQrCodePinpadEnumerator.Pinpad);
        }

        public bool isShowQrCodeTela()
        {
            return QrCodePinpad.Equals((int)Entity.Enumerators.TefEnumerators.ComportamentoQrCodePinpadEnumerator.Tela);
        }

        /// <summary>
        /// Decides whether a sale should switch to the wholesale table. Only sales that are not
        /// integrations and not yet finalized qualify. The wholesale table must be set, differ from
        /// both the sale's current table and the default, the minimum value or quantity must be
        /// reached, the customer must have no mandatory table, and the user's group must be allowed
        /// that table.
        /// </summary>
        public bool canAlterarTabelaAutomatico(Movimento movimento)
        {
            return movimento.isNotIntegracao() &&
                movimento.isNotEfetivado() &&
                TabelaParaAtacado.isNotEmpty() &&
                TabelaParaAtacado.isNotEquals(movimento.TabelaPreco__Ide) &&
                TabelaParaAtacado.isNotEquals(TabelaPadrao) &&
                isTabelaAutomaticaConfiguradaAndMovimentoCanCalcular(movimento) &&
                movimento.Cli_For.Tabela_Obrigatoria__Ide.isEmpty() &&
                Login.get.User.Permissao_Grupo.isValidTabelaPrecoUsuario(TabelaParaAtacado);
        }

        /// <summary>
        /// Either threshold is enough, and a threshold of zero is ignored. For example, with
        /// ValorMinimo 100 and QtdMinimo 0, a sale totalling 100 qualifies whatever its quantity.
        /// </summary>
        public bool isTabelaAutomaticaConfiguradaAndMovimentoCanCalcular(Movimento movimento)
        {
            return (ValorMinimo.isGreaterThanZero() && movimento.Total_Produtos >= ValorMinimo) || (QtdMinimo.isGreaterThanZero() && movimento.getQtde_Total.toDecimal() >= QtdMinimo);
        }

        /// <summary>
        /// Reverse check: the sale is already on the wholesale table but no longer reaches the
        /// thresholds, for example after removing items, so it should go back to the default.
        /// Unlike the switch, this check skips the user permission test.
        /// </summary>
        public bool isAlterarTabelaFromAutomaticaToPadrao(Movimento movimento)
        {
            return movimento.isNotIntegracao() &&
                        movimento.isNotEfetivado() &&
                        TabelaParaAtacado.isNotEmpty() &&
                        TabelaParaAtacado.isNotEquals(TabelaPadrao) &&
                        TabelaParaAtacado.Equals(movimento.TabelaPreco__Ide) && !isTabelaAutomaticaConfiguradaAndMovimentoCanCalcular(movimento) &&
                        movimento.Cli_For.Tabela_Obrigatoria__Ide.isEmpty();
        }

        /// <summary>
        /// Copies the saved mode into the runtime mode. Call it after loading settings, or the mode
        /// stays Pdv.
        /// </summary>
        public void setModoAtual()
        {
            this.ModoAtual = ModoPdv;
        }

        /// <summary>
        /// The mode checks below read the runtime ModoAtual, not the saved ModoPdv.
        /// </summary>
        public bool isModoPdv()
        {
            return ModoAtual.Equals((int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Pdv);
        }

        public bool isModoAutoatendimento()
        {
            return ModoAtual.Equals((int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Autoatendimento);
        }

        public bool isNotModoAutoatendimento()
        {
            return !ModoAtual.Equals((int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Autoatendimento);
        }

        /// <summary>
        /// Switches only the runtime mode. ModoPdv and the stored setting are left unchanged.
        /// </summary>
        public void setModoAutoatendimento(bool enable)
        {
            this.ModoAtual = enable ? (int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Autoatendimento : (int)Enumerators.PdvEnumerators.ModoPdvEnumerator.Pdv;
        }

        /// <summary>
        /// Order gives DEFAULT 0, NORMAL 1 and MAXIMIZADO 2. This matches Modo_AberturaPDV's
        /// default of 0, so do not reorder the members.
        /// </summary>
        public enum MODO_ABERTURA
        {
            DEFAULT, NORMAL, MAXIMIZADO,
            Expandido = MAXIMIZADO,
            // The names the Estoque screens use for the same values.
            TELA_EM_BRANCO = DEFAULT,
        }
    }
}

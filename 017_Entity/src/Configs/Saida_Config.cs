/*
 * Holds the sales-screen settings, plus a subclass with extra settings for the quick-sale screen.
 * Most settings are flags or ints that stand for members of the enums declared here. Nested
 * Operacao objects are reached through double-underscore key properties that read and write
 * straight through to them. The constructors set defaults, the subclass's running after the base
 * one. Three small methods combine settings into answers about turning change into credit, showing
 * the credit limit and automatic freight. Some subclass members hide base members of the same
 * name, so the value seen depends on the type the instance is used through.
 */
using Entity.Enumerators.ConfiguracaoEnumerators.SaidaEnumerators;
using static Entity.Enumerators.DfeEnumerators;
using Entity.Enumerators.FinanceiroContaEnumerators;
using Entity.Enumerators.MovimentoEnumerators;
using Entity.Enumerators.TefEnumerators;
using System;
using System.ComponentModel;
using Util.Extensions;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;

namespace Entity.Configs {
    public class Saida_Config {
        /// <summary>
        /// Venda_Rapida_Config declares its own TELA field. A quick-sale instance read through a
        /// Saida_Config reference therefore reports SAIDA_CONFIG.
        /// </summary>
        public string TELA = "SAIDA_CONFIG";

        #region BIND
        #region EXCEPTIONS
        public const string
            EXCEPTION_AREA_IMPRESSAO_NAO_NFORMADA = "Área de impressão não selecionada",
            EXCEPTION_IMPRESSORA_NAO_INFORMADA = "Impressora não selecionada";
        #endregion
        #region CONSTANTS
        /// <summary>
        /// This is an ordinary settable property despite its region. The constructor never sets it,
        /// so it starts false.
        /// </summary>
        public bool NaoExibirTelaAguardandoBalanca { get; set; }

        /// <summary>
        /// These fields hold property names through nameof, so the strings follow a rename of the
        /// property and can replace literals wherever a setting is looked up by name.
        /// </summary>
        public readonly string NameProdSemEstoque = nameof(ProdSemEstoque);
        public readonly string NameProdAlteraPreco = nameof(ProdAlteraPreco);
        public readonly string NameCaixaPadrao = nameof(CaixaPadrao);
        public readonly string NameBalancaUtiliza = nameof(BalancaUtiliza);
        public readonly string NameBalancaDigitos = nameof(BalancaDigitos);
        public readonly string NameClienteAtraso = nameof(ClienteAtraso);
        /// <summary>
        /// Values are char codes converted to int: INCLUIR_NOVO is 'N' (78), ATUALIZAR_QTDE is 'A'
        /// (65) and INCREMENTAR is 'I' (73). Every other member is an alias of one of these, and
        /// each Description holds that letter. Because aliases share a value, turning a value back
        /// into a name may give any of its aliases.
        /// </summary>
        public enum TIPO_LANCA_ITEM {
            // The names callers also use for these values.
            [Description("N")]
            Adiciona = INCLUIR_NOVO,
            [Description("N")]
            Novo_item = INCLUIR_NOVO,
            [Description("N")]
            Lancado = INCLUIR_NOVO,
            [Description("A")]
            COM_VALOR_TABELA = ATUALIZAR_QTDE,
            [Description("N")]
            INCLUIR_NOVO = 'N',
            [Description("A")]
            ATUALIZAR_QTDE = 'A',
            [Description("I")]
            INCREMENTAR = 'I',
            [System.ComponentModel.Description("N")] CODIGO = INCLUIR_NOVO,
            [System.ComponentModel.Description("N")] Novo = INCLUIR_NOVO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("A")] Quantidade = ATUALIZAR_QTDE,
            // Each fuelling from the forecourt is a line of its own.
            [System.ComponentModel.Description("N")] PISTA = INCLUIR_NOVO,
            // The names the PDV's callers use
            [System.ComponentModel.Description("N")] MANUAL = INCLUIR_NOVO,
            [System.ComponentModel.Description("N")] DESCONTO_POR_ITEM = INCLUIR_NOVO
        }
        /// <summary>
        /// Chooses whether a scale label's value is read as a total price (0) or a total weight
        /// (1). BalancaEtiquetaTipoRetorno stores it as that int.
        /// </summary>
        public enum ETIQUETA_RETORNO {
            [Description("RETORNA DA ETIQUETA EM PREÇO TOTAL")]
            PRECO = 0,
            [Description("RETORNA DA ETIQUETA EM PESO TOTAL")]
            PESO = 1
        }
        /// <summary>
        /// NONE is 0 with an empty Description. AUTOMATICO and AUTOMATICO_CFE repeat the values of
        /// NFCe (1) and CFe (2).
        /// </summary>
        public enum EMISSAO_AO_INFORMAR_CPF {
            [Description("")]
            NONE = 0,
            [Description("NFCe")]
            NFCe= 1,
            [Description("CFe")]
            CFe = 2,
            // The names the PDV's callers use
            [System.ComponentModel.Description("NFCe")] AUTOMATICO = NFCe,
            [System.ComponentModel.Description("CFe")] AUTOMATICO_CFE = CFe
        }
        #endregion

        public bool ProdSemEstoque { get; set; }
        public bool ProdAlteraPreco { get; set; }
        public int CaixaPadrao { get; set; }
        public bool BalancaUtiliza { get; set; }
        public int BalancaDigitos { get; set; }
        public int BalancaEtiquetaTipoRetorno { get; set; }
        public bool ClienteAtraso { get; set; }
        public bool VerificarContasVencidas { get; set; }
        public bool MostrarTabelaCusto { get; set; }
        public bool QtdeManual { get; set; }
        public bool PermiteCredito { get; set; }
        public bool TrocoEmCredito { get; set; }
        public int AposEfetivar { get; set; }
        public bool PrintChaveAcesso { get; set; }
        /// <summary>
        /// This is a string, not an enum. Its default "N" is the same letter as the Description of
        /// INCLUIR_NOVO and its aliases.
        /// </summary>
        public string ComportNovoItem { get; set; }
        public bool HabilitaLabelVendedor { get; set; }
        public bool VerificarEstoque { get; set; }
        public bool VerificarEstoqueAntesRecebimento { get; set; }
        public bool AlteraTabelaRecalcula { get; set; }
        public Guid ClientePadrao { get; set; }
        public int FuncionarioPadrao { get; set; }
        public bool AbrirMaximizado { get; set; }
        public bool ManterVendedorDoMovimento { get; set; }
        public bool TrocarVendedorAlteraMovProd { get; set; }
        public string FocoPadrao { get; set; }
        public Guid SituacaoPadrao_Fechamento_OS { get; set; }
        public Guid SituacaoPadrao_Reabertura_OS { get; set; }
        public int OperacaoPadraoNF { get; set; }
        public bool Exibir_Estoque { get; set; }
        public bool ExibirNumeroMesa { get; set; }
        public bool VerificarLimiteCredito { get; set; }
        public bool VerificarPrestacoesEmAberto { get; set; }
        public bool NaoVenderSemLimite { get; set; }
        public int TrocoMomento { get; set; }
        public bool ExibirQtdeItens { get; set; }
        public bool ExibirObsCliente { get; set; }
        public Guid TabelaPadrao { get; set; }
        public int GuiaPadrao { get; set; }

        /// <summary>
        /// Each Operacao object is created by the constructor. Its __Codigo companion has no
        /// storage: it reads and writes that object's Codigo, so it follows a replacement object
        /// and throws NullReferenceException if the object is replaced by null.
        /// </summary>
        public Operacao OperacaoPadrao { get; set; }
        public int OperacaoPadrao__Codigo { get => this.OperacaoPadrao.Codigo; set => this.OperacaoPadrao.Codigo = value; }
        public Operacao OperacaoTroca { get; set; }
        public int OperacaoTroca__Codigo { get => this.OperacaoTroca.Codigo; set => this.OperacaoTroca.Codigo = value; }
        public Operacao OperacaoRetornoReserva { get; set; }
        public int OperacaoRetornoReserva__Codigo { get => this.OperacaoRetornoReserva.Codigo; set => this.OperacaoRetornoReserva.Codigo = value; }
        public Operacao OperacaoBaixaReserva { get; set; }
        public int OperacaoBaixaReserva__Codigo { get => this.OperacaoBaixaReserva.Codigo; set => this.OperacaoBaixaReserva.Codigo = value; }
        public Operacao OperacaoGerarMovTotal { get; set; }
        public int OperacaoGerarMovTotal__Codigo { get => this.OperacaoGerarMovTotal.Codigo; set => this.OperacaoGerarMovTotal.Codigo = value; }
        public Operacao OperacaoGerarMovParcial { get; set; }
        public int OperacaoGerarMovParcial__Codigo { get => this.OperacaoGerarMovParcial.Codigo; set => this.OperacaoGerarMovParcial.Codigo = value; }

        public bool HabilitarClienteComissionado1 { get; set; }
        public bool HabilitarClienteComissionado2 { get; set; }
        public bool Recalcular_Produtos_Movimento { get; set; }
        public int ValidadeVenda { get; set; }
        public bool EnvioEmailAutomaticamenteNFe { get; set; }
        public bool UtilizarTef { get; set; }
        public bool InformacoesPedido { get; set; }
        public bool NaoExibirLimiteCredito { get; set; }
        public bool ExibirValorPromocional { get; set; }
        public int BuscarOrcamentoAbertoAoTrocarCliente { get; set; }
        public bool HabilitarVendedor2 { get; set; }
        public bool CalcularFreteAutomatico { get; set; }
        public int TipoFretePadrao { get; set; }
        public int TipoTelaRecebimento { get; set; }
        public bool ExibirAlertaSpc { get; set; }
        public bool MostrarEntregaProgramada { get; set; }
        public int IndicadorConsumidorFinal { get; set; }
        public int ImpressaoComprovanteTef { get; set; }
        public bool ClienteBloqueado { get; set; }
        public bool SomaCreditoClienteDeTodasFiliais { get; set; }
        /// <summary>
        /// Unlike the other double-underscore properties, this one is plain storage with no nested
        /// object behind it.
        /// </summary>
        public Guid TicketSorteio__Ide { get; set; }
        public bool ObrigatorioInformarClienteDevolucao { get; set; }
        /// <summary>
        /// Stored as the toString text of a TipoContaEnumerator member, None by default, so
        /// comparisons must use that same text.
        /// </summary>
        public string TipoParcelamentoPadrao { get; set; } /* TIPO CONTA*/
        public bool ImprimirBoletoComNfe { get; set; }
        public bool AlterarNfceParaNfeCasoCnpj { get; set; }
        #endregion

        #region CONTRUCTORS
        /// <summary>
        /// Sets a default for every bound setting except TrocoMomento, OperacaoPadraoNF,
        /// Recalcular_Produtos_Movimento and NaoExibirTelaAguardandoBalanca, which keep 0 or false.
        /// Enum-backed settings are stored through toInt or a cast.
        /// </summary>
        public Saida_Config() {
            ProdSemEstoque = true;
            ProdAlteraPreco = false;
            CaixaPadrao = 0;
            BalancaUtiliza = false;
            BalancaDigitos = 0;
            BalancaEtiquetaTipoRetorno = (int)ETIQUETA_RETORNO.PRECO;
            ClienteAtraso = false;
            VerificarContasVencidas = false;
            MostrarTabelaCusto = false;
            QtdeManual = false;
            PermiteCredito = false;
            TrocoEmCredito = false;
            AposEfetivar = 0;
            PrintChaveAcesso = false;
            ComportNovoItem = "N";
            HabilitaLabelVendedor = false;
            VerificarEstoque = false;
            VerificarEstoqueAntesRecebimento = false;
            AlteraTabelaRecalcula = false;
            ClientePadrao = Guid.Empty;
            FuncionarioPadrao = 0;
            this.ManterVendedorDoMovimento = false;
            this.TrocarVendedorAlteraMovProd = false;
            AbrirMaximizado = false;
            FocoPadrao = "O";
            SituacaoPadrao_Fechamento_OS = Guid.Empty;
            SituacaoPadrao_Reabertura_OS = Guid.Empty;
            Exibir_Estoque = false;
            ExibirNumeroMesa = false;
            // Together with ProdSemEstoque, this is one of only two flags set true here. Every
            // other flag starts false.
            VerificarLimiteCredito = true;
            VerificarPrestacoesEmAberto = false;
            NaoExibirLimiteCredito = NaoVenderSemLimite = false;
            ExibirQtdeItens = false;
            ExibirObsCliente = false;
            TabelaPadrao = Guid.Empty;
            GuiaPadrao = AbasSaida.Opcoes.toInt();
            OperacaoPadrao = new Operacao();
            OperacaoTroca = new Operacao();
            OperacaoRetornoReserva = new Operacao();
            OperacaoBaixaReserva = new Operacao();
            HabilitarClienteComissionado2 = HabilitarClienteComissionado1 = false;
            OperacaoGerarMovTotal = new Operacao();
            OperacaoGerarMovParcial = new Operacao();
            ValidadeVenda = 0;
            EnvioEmailAutomaticamenteNFe = false;
            UtilizarTef = false;
            InformacoesPedido = false;
            ExibirValorPromocional = false;
            BuscarOrcamentoAbertoAoTrocarCliente = 0;
            CalcularFreteAutomatico = HabilitarVendedor2 = ExibirAlertaSpc = false;
            TipoFretePadrao = TipoFreteEnumerator.SemFrete.toInt();
            TipoTelaRecebimento = TipoTelaRecebimentoEnumerator.Padrao.toInt();
            SomaCreditoClienteDeTodasFiliais = ClienteBloqueado = MostrarEntregaProgramada = false;
            IndicadorConsumidorFinal = IndicadorConsumidorFinalEnumerator.None.toInt();
            ImpressaoComprovanteTef = ComportamentoImpressaoComprovanteTefEnumerator.Ambos.toInt();
            TicketSorteio__Ide = Guid.Empty;
            ImprimirBoletoComNfe = AlterarNfceParaNfeCasoCnpj = ObrigatorioInformarClienteDevolucao = false;
            TipoParcelamentoPadrao = TipoContaEnumerator.None.toString();
        }
        #endregion

        #region CONDITIONS
        /// <summary>
        /// Needs both PermiteCredito and TrocoEmCredito. It then needs a TrocoMomento of SEMPRE
        /// (0), or SO_COM_TROCA (1) together with a movement whose Troca__Ide isNotEmpty; NUNCA (2)
        /// or any other value gives false. With the defaults both flags are false, so the answer is
        /// false even though TrocoMomento starts at 0, SEMPRE. Because &amp;&amp; and || stop
        /// early, movimento is read only when both flags are on and TrocoMomento is 1.
        /// </summary>
        public bool perguntarGerarCreditoDoTroco(Movimento movimento) => (this.PermiteCredito && this.TrocoEmCredito && (this.TrocoMomento.Equals(TROCO_MOMENTO.SEMPRE.toInt()) || 
                                                                                                                           (this.TrocoMomento.Equals(TROCO_MOMENTO.SO_COM_TROCA.toInt()) && movimento.Troca__Ide.isNotEmpty())));
        /// <summary>
        /// Inverts the stored negative flag. With the default false it returns true.
        /// </summary>
        public bool IsExibirLimiteCredito() => !NaoExibirLimiteCredito;
        /// <summary>
        /// Needs the CalcularFreteAutomatico flag, which starts false, and a customer code for
        /// which isNotEquals(1) holds. The flag is checked first, so the code is not examined while
        /// the flag is off.
        /// </summary>
        public bool canCalcularFreteAutomatico(long cliFor__Codigo) => CalcularFreteAutomatico && cliFor__Codigo.isNotEquals(1);
        #endregion

        #region ENUMERADORES
        public enum TROCO_MOMENTO {
            SEMPRE = 0,
            SO_COM_TROCA = 1,
            // Change is never turned into credit (TrocoEmCredito off).
            NUNCA = 2
        }
        /// <summary>
        /// Values are 0, 1, 2, 3 and 5, with no 4. Every other member is an alias of one of these
        /// and carries the same Description; for example, envia_SAT equals CFE, 5. AposEfetivar
        /// stores the int, so a stored 4 matches no member.
        /// </summary>
        public enum APOS_EFETIVAR {
            // The names callers also use for these values.
            [Description("Manter estado da tela")]
            NADA = MANTER,
            [Description("Manter estado da tela")] MANTER = 0,
            [Description("Envio automático de NFC-e")] NF = 1,
            [Description("Limpar tela automaticamente")] LIMPAR = 2,
            [Description("Impressão automática de Ticket")] TICKET = 3,
            [Description("Envio automático de CF-e")] CFE = 5,
            [System.ComponentModel.Description("Envio automático de CF-e")] Cfe = CFE,
            [System.ComponentModel.Description("Envio automático de NFC-e")] Nfce = NF,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Impressão automática de Ticket")] CUPOM_AUTOMATICO = TICKET,
            [System.ComponentModel.Description("Envio automático de CF-e")] CUPOM_AUTOMATICO_SEFAZ = CFE,
            // The names the PDV's callers use
            [System.ComponentModel.Description("Envio automático de NFC-e")] envia_NFCe = NF,
            [System.ComponentModel.Description("Envio automático de CF-e")] envia_SAT = CFE,
            [System.ComponentModel.Description("Impressão automática de Ticket")] imprime_ticket = TICKET,
            [System.ComponentModel.Description("Limpar tela automaticamente")] nao_faz_nada = LIMPAR
        }
        #endregion
    }

    /// <summary>
    /// OperacaoPadrao, ClientePadrao, TabelaPadrao and TELA are redeclared here and hide the base
    /// members. The int OperacaoPadrao is separate from the base Operacao object, so the inherited
    /// OperacaoPadrao__Codigo still reads and writes the base object. A value set through one type
    /// is not seen through the other.
    /// </summary>
    public class Venda_Rapida_Config : Saida_Config {
        public string TELA = "VENDA_RAPIDA_CONFIG";

        #region BIND
        #region CONSTANTS
        /// <summary>
        /// nameof gives the same text whichever member is meant, so NameOperacaoPadrao and
        /// NameClientePadrao hold "OperacaoPadrao" and "ClientePadrao" even though those names now
        /// refer to the hiding members.
        /// </summary>
        public readonly string NameOperacaoPadrao = nameof(OperacaoPadrao);
        public readonly string NameClientePadrao = nameof(ClientePadrao);
        public readonly string NameBancoPadrao = nameof(BancoPadrao);
        public readonly string NameCartaoPadrao = nameof(CartaoPadrao);
        public readonly string NameExigeSenhaLimpar = nameof(ExigeSenhaLimpar);
        public readonly string NameExigeSenhaRemoverItem = nameof(ExigeSenhaRemoverItem);
        public readonly string NameExigeSenhaFecharTela = nameof(ExigeSenhaFecharTela);
        public readonly string NameUsarSenhaBarras = nameof(UsarSenhaBarras);
        public readonly string NameNaoImprimirNFCauto = nameof(NaoImprimirNFCauto);
        #endregion

        public int OperacaoPadrao { get; set; }
        public Guid ClientePadrao { get; set; }
        public int BancoPadrao { get; set; }
        public int CartaoPadrao { get; set; }
        public bool ExigeSenhaLimpar { get; set; }
        public bool ExigeSenhaRemoverItem { get; set; }
        public bool ExigeSenhaFecharTela { get; set; }
        public bool UsarSenhaBarras { get; set; }
        public bool NaoImprimirNFCauto { get; set; }
        public Guid TabelaPadrao { get; set; }
        public bool Permitir_Desconto_Item { get; set; }
        public bool SolicVendLimparTela { get; set; }
        #endregion

        /// <summary>
        /// base() runs first, so all base defaults, including the base Operacao objects, already
        /// exist. These assignments then set the hiding members and re-set some inherited settings
        /// to the values the base constructor already gave them: ProdSemEstoque true,
        /// ProdAlteraPreco false, AposEfetivar 0 and both comissionado flags false.
        /// </summary>
        public Venda_Rapida_Config() : base() {
            this.ProdSemEstoque = true;
            this.ProdAlteraPreco = false;
            this.OperacaoPadrao = 0;
            this.ClientePadrao = Guid.Empty;
            this.BancoPadrao = 0;
            this.CartaoPadrao = 0;
            this.ExigeSenhaLimpar = false;
            this.ExigeSenhaRemoverItem = false;
            this.ExigeSenhaFecharTela = false;
            this.UsarSenhaBarras = false;
            this.NaoImprimirNFCauto = false;
            this.TabelaPadrao = Guid.Empty;
            this.Permitir_Desconto_Item = false;
            this.AposEfetivar = 0;
            this.SolicVendLimparTela = false;
            this.HabilitarClienteComissionado1 = false;
            this.HabilitarClienteComissionado2 = false;
        }
    }
}

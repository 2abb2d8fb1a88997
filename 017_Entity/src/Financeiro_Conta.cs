using Entity.Enumerators.FinanceiroContaEnumerators;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// After construction every nested object is non-null. Several accessors below depend on that
    /// because they dereference without a null check: AdministradoraCartao__Ide,
    /// FuncionarioQuitacao__Ide, FuncionarioEstorno__Ide, Vendedor2__Ide, Caixa__Ide,
    /// Vendedor__Nome and Cliente__Nome.
    /// </summary>
    [Serializable]
    public class Financeiro_Conta
    {
        /// <summary>
        /// The values are the numeric model codes stored as int in ModeloDfe. The alias names at
        /// the end share those numbers, so EnergiaEletrica and ENERGIA_ELETRICA are both 6, and an
        /// int read back converts to either name.
        /// </summary>
        public enum MODELO_DFE
        {
            [Description("Energia Elétrica")]
            ENERGIA_ELETRICA = 06,
            [Description("Comunicação")]
            COMUNICACAO = 21,
            [Description("Telecomunicações")]
            TELECOMUNICACAO = 22,
            [Description("NF-e")]
            NFE = 55,
            [Description("CT-e")]
            CTE = 57,
            [Description("CF-e")]
            CFE = 59,
            [Description("NFC-e")]
            NFCE = 65,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("Energia Elétrica")]
            EnergiaEletrica = ENERGIA_ELETRICA,
            [Description("Comunicação")]
            Comunicacao = COMUNICACAO,
            [Description("Telecomunicações")]
            Telecomunicacao = TELECOMUNICACAO,
            /// <summary>
            /// NFe_NFCe takes only NFE's value 55. NFCE keeps 65 and has no alias.
            /// </summary>
            [Description("NF-e")]
            NFe_NFCe = NFE,
            [Description("CT-e")]
            CTeCTeOS = CTE,
        }
        /// <summary>
        /// ModalidadeFreteDfe stores these as int, and the constructor defaults it to NENHUMA (0).
        /// SemFrete is the same 0. NENHUMA's Description is a single space, not an empty string.
        /// </summary>
        public enum MODALIDADE_FRETE
        {
            [Description(" ")]
            NENHUMA = 0,
            [Description("CIF")]
            CIF = 1,
            [Description("FOB")]
            FOB = 2,
            [Description("Outros")]
            OUTROS = 3,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description(" ")]
            SemFrete = NENHUMA,
        }
        /// <summary>
        /// The members are initialised from char literals, so each underlying int is a character
        /// code ('P' is 80). The aliases refer to members declared further down, which C# allows.
        /// Pagar_Receber holds the one-letter Description, and that letter is what isPagar,
        /// isReceber and isCredito compare against.
        /// </summary>
        public enum PAGAR_RECEBER
        {
            // The names callers also use for these values.
            [Description("C")]
            C = CREDITO,
            [Description("C")]
            Credito = CREDITO,
            [Description("P")]
            P = PAGAR,
            [Description("P")]
            Pagar = PAGAR,
            [Description("R")]
            R = RECEBER,
            [Description("R")]
            Receber = RECEBER,
            [Description("O")]
            OUTRAS_RECEITAS = 'O',
            [Description("P")]
            PAGAR = 'P',
            [Description("R")]
            RECEBER = 'R',
            [Description("C")]
            CREDITO = 'C',
            [System.ComponentModel.Description("R")] RECEBIVEIS = RECEBER,
            [System.ComponentModel.Description("P")] EMITIR_CONTA = PAGAR,
            [System.ComponentModel.Description("P")] PAGA = PAGAR,
            [System.ComponentModel.Description("R")] RECEBE = RECEBER
        }

        public enum SITUACAO
        {
            [Description("A")]
            ABERTA = 'A',
            [Description("N")]
            RENEGOCIADA = 'N',
            [Description("Q")]
            QUITADA = 'Q',
            [Description("E")]
            Estornado = 'E',
            [Description("T")]
            TODOS = 'T',
            [System.ComponentModel.Description("")] Nenhum = ' '
        }
        /// <summary>
        /// Tipo and Tipo_Recebimento hold one of these Description letters. Dozens of names alias
        /// the few base values declared at the bottom (DINHEIRO 'D', CARTAO 'T', PARCELAMENTO 'P'
        /// and so on). Converting a value back to a name, as Enum.ToString does, may therefore
        /// yield any alias of that value, so compare by value or by Description letter instead.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            [Description("D")]
            Dinheiro = DINHEIRO,
            [Description("C")]
            Cheque = CHEQUE,
            [Description("A")]
            Troco = GERAR_CREDITO,
            // The name the carnê rápido (Recebiveis_CarneRapidoUI) gives its card line.
            [Description("T")]
            Credito = CARTAO,
            [Description("I")]
            Conta_Corrente = CONTA_BANCARIA,
            [Description("I")]
            Conta_Corrente_Pagamento = CONTA_BANCARIA,
            [Description("F")]
            Cheque_Pagamento = PagamentoFornecedorChequeCliente,
            [Description("W")]
            Dinheiro_Pagamento = DINHEIRO_ENTRADA,
            [Description("G")]
            Pagamento = CONTA_PAGAR,
            [Description("M")]
            Credito_Manutencao = PagamentoFornecedorCredito,
            [Description("O")]
            Multiplo = OUTRO,
            [Description("T")]
            ADM_CARTAO = CARTAO,
            [Description("T")]
            RECEBIVEL_CARTAO = CARTAO,
            [Description("T")]
            TipoCartaoDebito = CARTAO,
            [Description("C")]
            C = CHEQUE,
            [Description("C")]
            CH = CHEQUE,
            [Description("D")]
            D = DINHEIRO,
            [Description("D")]
            AVISTA = DINHEIRO,
            [Description("D")]
            RECEBIMENTO_DINHEIRO = DINHEIRO,
            [Description("L")]
            L = CREDITO_CLIENTE,
            [Description("L")]
            CREDITO = CREDITO_CLIENTE,
            [Description("L")]
            RECEBIMENTO_CREDITO = CREDITO_CLIENTE,
            [Description("L")]
            CREDITOTIPOFINANCEIROCONTA = CREDITO_CLIENTE,
            [Description("P")]
            P = PARCELAMENTO,
            [Description("P")]
            PARCELA = PARCELAMENTO,
            [Description("P")]
            BOLETO = PARCELAMENTO,
            [Description("P")]
            CARTEIRA = PARCELAMENTO,
            [Description("P")]
            TITULO = PARCELAMENTO,
            [Description("P")]
            RECEBIVEL = PARCELAMENTO,
            [Description("P")]
            CONTAS_A_RECEBER = PARCELAMENTO,
            [Description("P")]
            RECEBER = PARCELAMENTO,
            [Description("P")]
            RECEBIMENTO = PARCELAMENTO,
            /// <summary>
            /// PARCELA_CAUCAO has its own letter 'Y', and CONTA_A_RECEBER aliases it. None of the
            /// is-predicates below test for 'Y', so getTipo returns an empty string for such rows.
            /// </summary>
            [Description("Y")]
            PARCELA_CAUCAO = 'Y',
            [Description("T")]
            R = CARTAO,
            /// <summary>
            /// TipoPix aliases the letter 'X'. isPix, however, recognises a card row ('T') whose
            /// administrator has Pix set; it does not look for 'X'.
            /// </summary>
            [Description("X")]
            TipoPix = Pix,
            [Description("G")]
            CONTATAREAPAGAR = CONTA_PAGAR,
            [Description("G")]
            PAGAR = CONTA_PAGAR,
            [Description("G")]
            DSP = CONTA_PAGAR,
            [Description("G")]
            TAXA = CONTA_PAGAR,
            [Description("G")]
            NFS = CONTA_PAGAR,
            [Description("K")]
            CTRE = Contrato,
            [Description("O")]
            AJUSTE = OUTRO,
            [Description("D")]
            FINANCEIRO = DINHEIRO,
            [Description("O")]
            INTEGRACAO = OUTRO,
            [Description("")]
            TODOS = CLIENTE_FORNECEDOR,
            /// <summary>A payable settled from a bank movement.</summary>
            [Description("I")]
            PAGAMENTO_BANCO = CONTA_BANCARIA,
            [Description("I")]
            baixa_automatica = CONTA_BANCARIA,
            /// <summary>Installment receivables of a customer (duplicata or carnê).</summary>
            [Description("P")]
            DUPLICATA = PARCELAMENTO,
            [Description("P")]
            CARNE = PARCELAMENTO,
            /// <summary>A filter value: every installment type of the customer.</summary>
            [Description("")]
            CLIENTE_FORNECEDOR = 0,
            /// <summary>
            /// NONE is the space character (32) with a single-space Description. It is distinct
            /// from the 0 of CLIENTE_FORNECEDOR.
            /// </summary>
            [Description(" ")]
            NONE = ' ',
            [Description("D")]
            DINHEIRO = 'D',
            [Description("C")]
            CHEQUE = 'C',
            [Description("T")]
            CARTAO = 'T',
            [Description("P")]
            PARCELAMENTO = 'P',
            [Description("R")]
            TROCO = 'R',
            [Description("O")]
            OUTRO = 'O',
            [Description("G")]
            CONTA_PAGAR = 'G',
            [Description("L")]
            CREDITO_CLIENTE = 'L',
            [Description("I")]
            CONTA_BANCARIA = 'I',
            [Description("I")]
            BANCARIO = CONTA_BANCARIA,
            [Description("A")]
            GERAR_CREDITO = 'A',
            [Description("V")]
            CREDITO_DE_TROCA = 'V',
            [Description("U")]
            CREDITO_DE_DEVOLUCAO = 'U',
            [Description("W")]
            DINHEIRO_ENTRADA = 'W',
            [Description("N")]
            CONTA_BANCARIA_ENTRADA = 'N',
            [Description("H")]
            TROCO_ENTRADA = 'H',
            [Description("E")]
            CREDITO_GERADO_TROCA_MAIOR = 'E',
            [Description("B")]
            DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR = 'B',
            [Description("F")]
            PagamentoFornecedorChequeCliente = 'F',
            [Description("K")]
            Contrato = 'K',
            [Description("X")]
            Pix = 'X',
            [Description("M")]
            PagamentoFornecedorCredito = 'M',
            // The card payment ('T') under the names the SPED code uses for the card sales it totals.
            [Description("T")]
            APAGAR = CARTAO,
            [Description("T")]
            ABATEBAIXA_DIG_INFORMACAO = CARTAO,
            [Description("T")]
            Crédito = CARTAO,
            [Description("T")]
            Débito = CARTAO,
            [System.ComponentModel.Description("G")] CONTAS_NORMAIS = CONTA_PAGAR,
            [Description("X")] PIX = Pix,
            [System.ComponentModel.Description("Y")] CONTA_A_RECEBER = PARCELA_CAUCAO,
            [System.ComponentModel.Description("P")] Recebimento = PARCELAMENTO,
            [System.ComponentModel.Description("P")] Recebivel = PARCELAMENTO,
            [System.ComponentModel.Description("P")] PADRAO = PARCELAMENTO,
            [System.ComponentModel.Description("G")] CORRENTE = CONTA_PAGAR,
            [System.ComponentModel.Description("G")] Normal = CONTA_PAGAR,
            [System.ComponentModel.Description("T")] RECEBIDO_EM_CARTAO = CARTAO,
            [System.ComponentModel.Description("C")] RECEBIDO_EM_CHEQUE = CHEQUE,
            [System.ComponentModel.Description("D")] RECEBIDO_EM_DINHEIRO = DINHEIRO,
            [System.ComponentModel.Description("T")] T = CARTAO,
            [Description("L")]
            CREDITO_RAPIDO = CREDITO_CLIENTE,
            // The names the PDV's callers use
            [System.ComponentModel.Description("P")] PrestacaoCredito = PARCELAMENTO
        }
        /// <summary>
        /// Tipo_Conta holds one of these Description letters. It refines an installment row in
        /// isBoleto, isCarnet and isCarteira, and the movement factory sets it to DINHEIRO ('D').
        /// CARNET's letter is 'T', the same letter TIPO uses for CARTAO, so a letter means
        /// different things in Tipo and in Tipo_Conta.
        /// </summary>
        public enum TIPO_CONTA
        {
            // The names callers also use for these values.
            [Description("B")]
            B = BOLETA,
            [Description("B")]
            Boleto = BOLETA,
            [Description("C")]
            C = CARTEIRA,
            [Description("O")]
            O = OUTRO,
            [Description("T")]
            T = CARNET,
            [Description("C")]
            PARCELAMENTO = CARTEIRA,
            [Description("C")]
            RECEBIVEL = CARTEIRA,
            [Description("C")]
            CLIENTE = CARTEIRA,
            [Description("O")]
            REGULAR = OUTRO,
            [Description("D")]
            CAIXA = DINHEIRO,
            [Description("D")]
            Caixa_Conta = DINHEIRO,
            [Description("O")]
            BANCO = OUTRO,
            [Description("O")]
            CREDITO = OUTRO,
            [Description("O")]
            DESPESA = OUTRO,
            [Description("O")]
            FINANCEIRO = OUTRO,
            [Description("C")]
            CARTEIRA = 'C',
            [Description("T")]
            CARNET = 'T',
            [Description("B")]
            BOLETA = 'B',
            [Description("O")]
            OUTRO = 'O',
            [Description("D")]
            DINHEIRO = 'D',
            [System.ComponentModel.Description("B")] BOLETO = BOLETA,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("D")] AVISTA = DINHEIRO,
            [System.ComponentModel.Description("T")] CARNE = CARNET,
            [System.ComponentModel.Description("C")] FATURAS = CARTEIRA,
            [System.ComponentModel.Description("O")] MANUAL = OUTRO,
            [System.ComponentModel.Description("O")] UNICA = OUTRO,
            [System.ComponentModel.Description("O")] Pagar = OUTRO
        }
        /// <summary>
        /// There are no Description attributes here. MES is 1 and DIA is 2; Diario, DIAS, MENSAL
        /// and Mensal are aliases of those two.
        /// </summary>
        public enum TIPO_INTERVALO
        {
            // The names callers also use for these values.
            Diario = DIA,
            MENSAL = MES,
            Mensal = MES,
            MES = 1,
            DIA = 2,
            DIAS = DIA,
        }
        /// <summary>
        /// The members have the implicit values 0 to 5. The factories write
        /// TELA_LINK.Movimento.ToString() or TELA_LINK.Caixa.ToString() into Tela_Origem, so
        /// renaming a member changes the text stored in that field.
        /// </summary>
        public enum TELA_LINK
        {
            Movimento, Caixa, Conta, Conta_Corrente, Nao_Definido, Conversor
        }
        /// <summary>
        /// DIVIDIR is 1 and REPETIR is 2; PARCELA aliases DIVIDIR.
        /// </summary>
        public enum TIPO_LANCAMENTO
        {
            // The names callers also use for these values.
            PARCELA = DIVIDIR,
            DIVIDIR = 1, REPETIR = 2
        }
        /// <summary>
        /// getStatusVencimento returns these Description letters, not the numeric values 0 to 4.
        /// </summary>
        public enum STATUS_VENCIMENTO
        {
            [Description("V")]
            VENCIDA = 0,
            [Description("P")]
            PAGO = 1,
            [Description("D")]
            VENCE_NO_DIA = 2,
            [Description("A")]
            A_VENCER = 3,
            [Description("E")]
            Estornado = 4,
        }

        ///Enum próprio do usuario
        public enum Plano_Conta__Padrao
        {
            // The names callers also use for these values.
            PedidoVendaCartao = CARTAO,
            PedidoVendaCheque = CHEQUE,
            PedidoVenda = AVISTA,
            Caixa = AVISTA,
            Contas_a_Pagar = COMPRAS,
            Credito_Loja = PARCELADO,
            RecebimentoAntecipado = COMPRAS,
            /// <summary>
            /// COMPRAS is 1 and the other base values run from 10001 to 10009. Every alias name
            /// resolves to COMPRAS, AVISTA, CHEQUE, CARTAO or PARCELADO.
            /// </summary>
            COMPRAS = 1,
            AVISTA = 10001,
            CHEQUE = 10002,
            CARTAO = 10003,
            PARCELADO = 10004,
            CH_DEVOL = 10005,
            TROCO = 10006,
            RECEB_VARIAS_CONTAS = 10007,
            Cashback = 10008,
            PixSaque = 10009,
            // The names the Estoque screens use for the same values.
            PlanoConta1 = COMPRAS,
        }
        public enum TIPO_RETIRADA_CHEQUE
        {
            TOTAL = 0,
            PARCIAL = 1,
        }
        public enum TIPO_RETIRADA_CARTAO
        {
            TOTAL = 0,
            PARCIAL = 1,
        }
        public enum FILTRO_CARTAO
        {
            [Description(" ")]
            TODOS = 0,
            [Description("Crédito")]
            CREDITO = 1,
            [Description("Débito")]
            DEBITO = 2,
            [Description("Por administradora")]
            ADMINISTRADORA = 3,
            [Description("Por administradora")]
            COM_ADMINISTRADORA = ADMINISTRADORA,
        }

        /// <summary>
        /// Primary key. It stays Guid.Empty until a factory calls genGuidIfEmpty or assigns
        /// Guid.NewGuid.
        /// </summary>
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        /// <summary>
        /// Reading or writing this creates an empty Filial when Filial is null, so even a read
        /// mutates the object. The other __Codigo and __Ide wrappers that check for null follow the
        /// same pattern: Caixa, Cliente, Plano_Conta, Centro_Custo, Vendedor, Cheque_Banco,
        /// ContaCorrenteCarteira and Funcionario_AlteracaoObj.
        /// </summary>
        public int Filial__Codigo
        {
            get
            {
                if (Filial == null)
                    Filial = new Filial();
                return Filial.Codigo;
            }
            set
            {
                if (Filial == null)
                    Filial = new Filial();
                Filial.Codigo = value;
            }
        }
        public Filial Filial { get; set; }
        /// <summary>
        /// One letter taken from PAGAR_RECEBER's Descriptions ('P', 'R', 'C' or 'O'). It is empty
        /// after construction, so every isPagar and isReceber check is false until a factory or a
        /// caller sets it.
        /// </summary>
        public string Pagar_Receber { get; set; }
        /// <summary>
        /// One letter from TIPO's Descriptions, compared by almost every is-predicate. The
        /// comparisons use string.Equals, so they are case-sensitive and a lowercase 'd' matches
        /// nothing.
        /// </summary>
        public string Tipo { get; set; }
        public string Tipo_Conta { get; set; }
        /// <summary>
        /// A letter from TIPO that records how the entry is settled. isDinheiroParcelado,
        /// isContaBancariaParcelado, isDinheiroContaPagar and the isQuitado* checks read it.
        /// </summary>
        public string Tipo_Recebimento { get; set; }
        /// <summary>
        /// A letter from SITUACAO's Descriptions. It is empty after construction, which makes
        /// isQuitadoOrRenegociado true until it is set.
        /// </summary>
        public string Situacao { get; set; }
        public int Caixa__Codigo
        {
            get
            {
                if (Caixa == null)
                    Caixa = new Caixa();
                return Caixa.Codigo;
            }
            set
            {
                if (Caixa == null)
                    Caixa = new Caixa();
                Caixa.Codigo = value;
            }
        }
        public Caixa Caixa { get; set; }
        /// <summary>
        /// Holds a long code. The credit bar code has room for only nine client digits; a longer
        /// code is encoded as 0 and decodes to 0.
        /// </summary>
        public long Cliente__Codigo
        {
            get
            {
                if (Cliente == null)
                    Cliente = new Cli_For();
                return Cliente.Codigo;
            }
            set
            {
                if (Cliente == null)
                    Cliente = new Cli_For();
                Cliente.Codigo = value;
            }
        }
        /// <summary>
        /// seta o GUID do cliente na tabela Cli_For.
        /// </summary>
        public Guid Cli_For__Ide
        {
            get
            {
                if (Cliente == null)
                    Cliente = new Cli_For();
                return Cliente.Ide;
            }
            set
            {
                if (Cliente == null)
                    Cliente = new Cli_For();
                Cliente.Ide = value;
            }
        }
        /// <summary>
        /// Objeto que traz dados do cliente que foi atribuido a conta.
        /// </summary>
        public Cli_For Cliente { get; set; }
        /// <summary>
        /// Lazily wraps Plano_Conta.Codigo. isSamePlanoAndData and isFinanceiroContaTaxa compare
        /// this code, and a zero code makes isFinanceiroContaTaxa false.
        /// </summary>
        public int Plano_Conta__Codigo
        {
            get
            {
                if (Plano_Conta == null)
                    Plano_Conta = new PlanoConta1();
                return Plano_Conta.Codigo;
            }
            set
            {
                if (Plano_Conta == null)
                    Plano_Conta = new PlanoConta1();
                Plano_Conta.Codigo = value;
            }
        }
        public Guid PlanoConta1__Ide
        {
            get
            {
                if (Plano_Conta == null)
                    Plano_Conta = new PlanoConta1();
                return Plano_Conta.Ide;
            }
            set
            {
                if (Plano_Conta == null)
                    Plano_Conta = new PlanoConta1();
                Plano_Conta.Ide = value;
            }
        }
        /// <summary>
        /// Objeto que guarda o plano de conta que foi atribuido a conta.
        /// </summary>
        public PlanoConta1 Plano_Conta { get; set; }
        /// <summary>
        /// Lazily creates Centro_Custo on a read or a write, like the other wrappers.
        /// </summary>
        public Guid Centro_Custo__Ide
        {
            get
            {
                if (Centro_Custo == null)
                    Centro_Custo = new CentroCusto();
                return Centro_Custo.Ide;
            }
            set
            {
                if (Centro_Custo == null)
                    Centro_Custo = new CentroCusto();
                Centro_Custo.Ide = value;
            }
        }
        /// <summary>
        /// Objeto que guarda o Centro custo que foi atribuido a conta.
        /// </summary>
        public CentroCusto Centro_Custo { get; set; }
        public int Vendedor__Codigo
        {
            get
            {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                return Vendedor.Codigo;
            }
            set
            {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                Vendedor.Codigo = value;
            }
        }
        /// <summary>
        /// Vendedor__Codigo and Vendedor__Ide both read and write the same lazily created Vendedor,
        /// one by code and one by Ide.
        /// </summary>
        public Guid Vendedor__Ide
        {
            get
            {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                return Vendedor.Ide;
            }
            set
            {
                if (Vendedor == null)
                    Vendedor = new Funcionario();
                Vendedor.Ide = value;
            }
        }
        public Funcionario Vendedor { get; set; }
        /// <summary>
        /// When this is zero, getSeqOrIde falls back to the text of Movimento__Ide.
        /// </summary>
        public int Sequencia { get; set; }
        public int NFCe { get; set; }
        public int NFe { get; set; }
        public string Fatura { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// These dates start at 1 January 1900. The getters treat a date as unset through
        /// isDefaultDate, for example in getDataQuitacao and getVencimento.
        /// </summary>
        public DateTime Emissao { get; set; }
        public DateTime Vencimento { get; set; }
        public DateTime Vencimento_Original { get; set; }
        /// <summary>
        /// The settlement date. While it remains the default, getDataQuitacao uses today's date, so
        /// the discount, fine and interest of an open entry change from day to day.
        /// </summary>
        public DateTime Quitacao { get; set; }
        public DateTime Quitacao_Original { get; set; }
        /// <summary>
        /// The face amount. Every discount, fine, interest and card-fee calculation below starts
        /// from it.
        /// </summary>
        public decimal Valor { get; set; }
        public decimal Desconto { get; set; }
        public decimal Juros { get; set; }
        public decimal Multa { get; set; }
        /// <summary>
        /// The stored final amount, set by calcValorFinal, calcValorFinalComMulta and the
        /// factories. It is separate from getValor_Final_Calculado, which recomputes on every read
        /// and is never written back here.
        /// </summary>
        public decimal Valor_Final { get; set; }
        /// <summary>
        /// The amount actually paid. The getQuitado, getDinheiro, getParcelaConta, getCartao*,
        /// getCheque and getPix totals return it only for QUITADA rows.
        /// </summary>
        public decimal Valor_Quitado { get; set; }
        /// <summary>
        /// No null guard: AdministradoraCartao must be non-null, as the constructor leaves it, or
        /// this accessor throws NullReferenceException.
        /// </summary>
        public Guid AdministradoraCartao__Ide { get { return AdministradoraCartao.Ide; } set { AdministradoraCartao.Ide = value; } }
        public AdministradoraCartao AdministradoraCartao { get; set; }
        public string Cartao_Numero { get; set; }
        public string Boleto_Nosso_Numero { get; set; }
        public string Boleto_DV { get; set; }
        /// <summary>
        /// Lazily creates Cheque_Banco. getDetalheConta reads Cheque_Banco.Nome for cheque rows.
        /// </summary>
        public int Cheque_Banco__Codigo
        {
            get
            {
                if (Cheque_Banco == null)
                    Cheque_Banco = new Banco();
                return Cheque_Banco.Codigo;
            }
            set
            {
                if (Cheque_Banco == null)
                    Cheque_Banco = new Banco();
                Cheque_Banco.Codigo = value;
            }
        }
        public Banco Cheque_Banco { get; set; }
        public string Cheque_Agencia { get; set; }
        public string Cheque_Conta { get; set; }
        public string Cheque_Numero { get; set; }
        public string Cheque_Terceiro { get; set; }
        public DateTime Data_Alteracao { get; set; }
        /// <summary>
        /// The factories copy the installment position from Movimento_Financeiro.Linha.
        /// Parcela_Descricao holds the matching "n/total" text.
        /// </summary>
        public int Parcela_Numero { get; set; }
        public string Parcela_Descricao { get; set; }
        public DateTime Data_Criacao { get; set; }
        public DateTime DataCompetencia { get; set; }
        /// <summary>
        /// The text of a TELA_LINK member naming the screen that created the entry.
        /// </summary>
        public string Tela_Origem { get; set; }
        public string Tela_Destino { get; set; }
        /// <summary>
        /// Ide_Origem points to the source record (a movement or a cash entry).
        /// isFinanceiroContaTaxa matches an entry's Ide_Origem against another entry's Ide_Destino,
        /// and isFromContaBancariaMovAvulso requires both fields to be empty.
        /// </summary>
        public Guid Ide_Origem { get; set; }
        public Guid Ide_Destino { get; set; }
        /// <summary>
        /// Links to cash register entries. Each factory except the cashback one adds a single link
        /// with a fresh Guid.
        /// </summary>
        public System.Collections.Generic.List<Financeiro_Caixa_Link> Link { get; set; }
        public string Machine_Name { get; set; }
        public string Versao { get; set; }
        public int Id { get; set; }
        public string Nosso_Numero { get; set; }
        /// <summary>
        /// Lazy like the other wrappers. The constructor calls it after creating
        /// ContaCorrenteCarteira, so that call just writes Guid.Empty into the new object.
        /// </summary>
        public Guid Conta_Corrente_Carteira__Ide
        {
            get
            {
                if (ContaCorrenteCarteira == null)
                    ContaCorrenteCarteira = new ContaBancariaCarteira();
                return ContaCorrenteCarteira.Ide;
            }
            set
            {
                if (ContaCorrenteCarteira == null)
                    ContaCorrenteCarteira = new ContaBancariaCarteira();
                ContaCorrenteCarteira.Ide = value;
            }
        }
        /// <summary>
        /// Objeto que traz a carteira da conta bancaria
        /// </summary>
        public ContaBancariaCarteira ContaCorrenteCarteira { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public Funcionario Funcionario_AlteracaoObj { get; set; }
        public Guid Funcionario_Alteracao__Ide
        {
            get
            {
                if (Funcionario_AlteracaoObj == null)
                    Funcionario_AlteracaoObj = new Funcionario();
                return Funcionario_AlteracaoObj.Ide;
            }
            set
            {
                if (Funcionario_AlteracaoObj == null)
                    Funcionario_AlteracaoObj = new Funcionario();
                Funcionario_AlteracaoObj.Ide = value;
            }
        }
        public int Funcionario_Alteracao
        {
            get
            {
                if (Funcionario_AlteracaoObj == null)
                    Funcionario_AlteracaoObj = new Funcionario();
                return Funcionario_AlteracaoObj.Codigo;
            }
            set
            {
                if (Funcionario_AlteracaoObj == null)
                    Funcionario_AlteracaoObj = new Funcionario();
                Funcionario_AlteracaoObj.Codigo = value;
            }
        }
        /// <summary>
        /// Record status, held as the int of a Util.Enumerators.Registro.Status member. Depending
        /// on the Bridge mode, setSaveProperties moves it to Bloqueado or Sincronizado, or throws.
        /// </summary>
        public int Status { get; set; }
        public int Quitacao_Filial__Codigo { get; set; }
        /// <summary>
        /// Juros_Cancelados
        /// Desc_Cancelado
        /// </summary>
        public bool Juros_Cancelados { get; set; }
        /// <summary>
        /// Desc_Cancelado makes getDesconto_Calculado return 0. Juros_Cancelados makes both
        /// getJuros_Calculado and getMulta_Calculado return 0. cancelarJurosEDesconto sets both
        /// flags.
        /// </summary>
        public bool Desc_Cancelado { get; set; }
        /// <summary>
        /// Juros_Alterados_Manualmente => usa para cancelar a propriedade de calculo getJuros_Calculado
        /// Desc_Alterado_Manualmente => usa para cancelar a propriedade de calculo getDesconto_Calculado
        /// </summary>
        public bool Juros_Alterados_Manualmente { get; set; }
        /// <summary>
        /// Juros_Alterados_Manualmente makes getJuros_Calculado return the stored Juros and makes
        /// getMulta_Calculado return 0. Desc_Alterado_Manualmente makes getDesconto_Calculado
        /// return the stored Desconto, even for a late payment.
        /// </summary>
        public bool Desc_Alterado_Manualmente { get; set; }
        public int Controle { get; set; }
        /// <summary>
        ///  Calcular pelo taxa da admnistradora de cartao, se for zero, valor final sera valor
        /// </summary>
        public decimal ValorLiquido { get; set; }
        public int NotaEntrada { get; set; }
        public Cfop Cfop { get; set; }
        public bool ConfirmacaoEntregue { get; set; }
        public Guid TokenBridge { get; set; }
        /// <summary>
        /// An int code from MODELO_DFE, such as 55 or 65. It is 0 after construction, which matches
        /// no member.
        /// </summary>
        public int ModeloDfe { get; set; }
        public string SerieDfe { get; set; }
        public string SubserieDfe { get; set; }
        public string ChaveDfe { get; set; }
        public DateTime EmissaoDfe { get; set; }
        public DateTime DataHoraEntradaDfe { get; set; }
        public int CfopDfe { get; set; }
        public decimal BcIcmsDfe { get; set; }
        public decimal ValorIcmsDfe { get; set; }
        public decimal IcmsPercDfe { get; set; }
        public decimal BcIcmsStDfe { get; set; }
        public decimal ValorIcmsStDfe { get; set; }
        public decimal ValorFreteDfe { get; set; }
        public decimal ValorSeguroDfe { get; set; }
        public decimal ValorOutrosDfe { get; set; }
        public decimal ValorDescontoDfe { get; set; }
        public decimal ValorTotalDfe { get; set; }
        public decimal ValorIsencaoDfe { get; set; }
        /// <summary>
        /// An int code from MODALIDADE_FRETE.
        /// </summary>
        public int ModalidadeFreteDfe { get; set; }
        public int CstIcmsDfe { get; set; }
        public int IdMercos { get; set; }
        public Funcionario FuncionarioQuitacao { get; set; }
        public Guid FuncionarioQuitacao__Ide
        {
            get => FuncionarioQuitacao.Ide;
            set => FuncionarioQuitacao.Ide = value;
        }
        public Funcionario FuncionarioEstorno { get; set; }
        public Guid FuncionarioEstorno__Ide
        {
            get => FuncionarioEstorno.Ide;
            set => FuncionarioEstorno.Ide = value;
        }
        public DateTime DataEstorno { get; set; }
        public Guid GeradoDoContrato__Ide { get; set; }
        public bool SaveWeb { get; set; }
        public Guid MovimentoGeradoPorRecebimento__Ide { get; set; }
        /// <summary>
        /// The only member in this class marked DataMember.
        /// </summary>
        [DataMember]
        public Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel Vendedor2 { get; set; }
        /// <summary>
        /// No null guard; it relies on Vendedor2 being set, as the constructor does. The movement
        /// factory overwrites Vendedor2 with movement.Vendedor2.
        /// </summary>
        public Guid Vendedor2__Ide
        {
            get => Vendedor2.Ide;
            set => Vendedor2.Ide = value;
        }
        /// <summary>
        /// Unlike Caixa__Codigo, this has no lazy creation. If Caixa is set to null this throws,
        /// while Caixa__Codigo would recreate Caixa.
        /// </summary>
        public Guid Caixa__Ide
        {
            get => Caixa.Ide;
            set => Caixa.Ide = value;
        }
        public string DadosGnre { get; set; }
        public bool BoletoExportado { get; set; }
        /// <summary>
        /// No null guard; it reads and writes Vendedor.Nome directly.
        /// </summary>
        public string Vendedor__Nome
        {
            get => Vendedor.Nome;
            set => Vendedor.Nome = value;
        }

        /// <summary>
        /// Gives every string an empty value, every nested object a fresh instance and every date a
        /// sentinel, so the predicates and accessors can run without null checks. Ide stays
        /// Guid.Empty until a factory generates one. Gnre is not assigned and stays null.
        /// </summary>
        public Financeiro_Conta()
        {
            Ide = Guid.Empty;
            Movimento__Ide = Guid.Empty;
            Filial = new Filial();
            Pagar_Receber = string.Empty;
            Tipo = string.Empty;
            Tipo_Conta = string.Empty;
            Tipo_Recebimento = string.Empty;
            Situacao = string.Empty;
            Caixa = new Caixa();
            Cliente = new Cli_For();
            Plano_Conta = new PlanoConta1();
            Centro_Custo = new CentroCusto();
            Vendedor = new Funcionario();
            ContaCorrenteCarteira = new ContaBancariaCarteira();
            Sequencia = 0;
            NFCe = 0;
            NFe = 0;
            Fatura = string.Empty;
            Descricao = string.Empty;
            // 1 January 1900 marks these dates as unset; the helpers test for it through
            // isDefaultDate.
            Emissao = new DateTime(1900, 1, 1);
            Vencimento = new DateTime(1900, 1, 1);
            Vencimento_Original = new DateTime(1900, 1, 1);
            Quitacao = new DateTime(1900, 1, 1);
            Quitacao_Original = new DateTime(1900, 1, 1);
            Valor = 0;
            Desconto = 0;
            Juros = 0;
            Multa = 0;
            Valor_Final = 0;
            Valor_Quitado = 0;
            AdministradoraCartao = new AdministradoraCartao();
            Cartao_Numero = string.Empty;
            Boleto_Nosso_Numero = string.Empty;
            Boleto_DV = string.Empty;
            Cheque_Banco = new Banco();
            Cheque_Agencia = string.Empty;
            Cheque_Conta = string.Empty;
            Cheque_Numero = string.Empty;
            Cheque_Terceiro = string.Empty;
            Data_Alteracao = new DateTime(1900, 1, 1);
            Parcela_Numero = 0;
            Parcela_Descricao = string.Empty;
            Data_Criacao = new DateTime(1900, 1, 1);
            // Uses Util.Tool.getDefaultDateTime instead of the literal 1900 date.
            // getDataCompetencia treats this value as unset through isDefaultDate.
            DataCompetencia = Util.Tool.getDefaultDateTime();
            Tela_Origem = string.Empty;
            Tela_Destino = string.Empty;
            Ide_Origem = Guid.Empty;
            Ide_Destino = Guid.Empty;
            Link = new System.Collections.Generic.List<Financeiro_Caixa_Link>();
            Machine_Name = string.Empty;
            Versao = string.Empty;
            Nosso_Numero = string.Empty;
            Conta_Corrente_Carteira__Ide = Guid.Empty;
            Save_Machine_Mac = string.Empty;
            Machine_Mac_Alteracao = string.Empty;
            Machine_Name_Alteracao = string.Empty;
            Funcionario_AlteracaoObj = new Funcionario();
            Status = 0;
            Quitacao_Filial__Codigo = 0;
            Juros_Cancelados = false;
            Desc_Cancelado = false;
            Controle = 0;
            ValorLiquido = 0;
            NotaEntrada = 0;
            ModeloDfe = 0;
            // Chained assignment: all three fields receive the same empty string.
            SerieDfe = SubserieDfe = ChaveDfe = string.Empty;
            EmissaoDfe = Util.Tool.getDefaultDateTime();
            DataHoraEntradaDfe = Util.Tool.getDefaultDateTime();
            Cfop = new Cfop();
            CfopDfe = 0;
            BcIcmsDfe = 0;
            ValorIcmsDfe = 0;
            IcmsPercDfe = 0;
            BcIcmsStDfe = 0;
            ValorIcmsStDfe = 0;
            ValorFreteDfe = 0;
            ValorSeguroDfe = 0;
            ValorOutrosDfe = 0;
            ValorDescontoDfe = 0;
            ValorTotalDfe = 0;
            ConfirmacaoEntregue = false;
            TokenBridge = Guid.Empty;
            ValorIsencaoDfe = 0;
            // Stored as an int through toInt, so ModalidadeFreteDfe starts at 0.
            ModalidadeFreteDfe = MODALIDADE_FRETE.NENHUMA.toInt();
            CstIcmsDfe = 0;
            IdMercos = 0;
            FuncionarioQuitacao = new Funcionario();
            FuncionarioEstorno = new Funcionario();
            DataEstorno = Util.Tool.getDefaultDateTime();
            SaveWeb = false;
            MovimentoGeradoPorRecebimento__Ide = Guid.Empty;
            Vendedor2 = new Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel();
            DadosGnre = string.Empty;
            BoletoExportado = false;
        }
        /// <summary>
        ///  preenche os dados de gravação (datas, usuário, máquina, versão e status do registro)
        /// </summary>
        public void setSaveProperties(bool gravaRegistroBloqueado)
        {
            // Outside the sync bridge, this stamps audit data and enforces the Bridge lock. Inside
            // it, the method only advances a Pendente record to Sincronizado and leaves every
            // audit field as received.
            if (!Login.@get.IsSyncBridge)
            {
                // The creation date is set once: only while it is still the default, so later
                // saves keep the first value.
                if (Data_Criacao.isDefaultDate())
                    Data_Criacao = System.DateTime.Now;
                Data_Alteracao = System.DateTime.Now;
                Funcionario_AlteracaoObj = Login.@get.copyUser;
                Versao = Login.@get.AppVersion;
                // The machine name, MAC and token of the first save are kept, and only the
                // *_Alteracao fields are refreshed on every save. Names are cut to 20 characters
                // by formatMaxLenght.
                if (Machine_Name.isEmpty())
                    Machine_Name = Login.@get.Machine_Name.formatMaxLenght(20);
                if (Save_Machine_Mac.isEmpty())
                    Save_Machine_Mac = Login.@get.Machine_Mac;
                if (TokenBridge.isEmpty())
                    TokenBridge = Login.@get.TokenBridge;
                Machine_Mac_Alteracao = Login.@get.Machine_Mac;
                Machine_Name_Alteracao = Login.@get.Machine_Name.formatMaxLenght(20);
                SaveWeb = false;
                // A zero ValorLiquido becomes Valor. An entry saved with ValorLiquido still at
                // zero therefore leaves with ValorLiquido equal to Valor and a getValorTaxa of 0.
                calcValorLiquidoIfZero();
                // On a Bridge server, every save not marked Excluido becomes Bloqueado. Elsewhere,
                // a record already Bloqueado can be saved only when gravaRegistroBloqueado is
                // true. Otherwise ExceptionFP is thrown, after the audit fields above have already
                // been changed on this object.
                if (Login.@get.BridgeServer && !Status.Equals(Util.Enumerators.Registro.Status.Excluido.toInt()))
                    Status = Util.Enumerators.Registro.Status.Bloqueado.toInt();
                else if (Status.Equals(Util.Enumerators.Registro.Status.Bloqueado.toInt()) && !gravaRegistroBloqueado)
                    throw new ExceptionFP("Operação bloqueada no modo Bridge.");
            }
            else if (Status.Equals(Util.Enumerators.Registro.Status.Pendente.toInt()))
                Status = Util.Enumerators.Registro.Status.Sincronizado.toInt();
        }
        /// <summary>
        ///  getter do STATUS_VENCIMENTO
        /// </summary>
        public string getStatusVencimento
        {
            get
            {
                // Returns a STATUS_VENCIMENTO letter. Quitada and Renegociada both count as paid
                // ('P') before any date is checked, and an estorno gives 'E'. Otherwise
                // Vencimento's date compared with today's gives 'A' when later, 'D' when equal and
                // 'V' when earlier. Example: an open entry due yesterday gives 'V'.
                if (Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()) || Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription()))
                    return Entity.Financeiro_Conta.STATUS_VENCIMENTO.PAGO.toStringDescription();
                else
                {
                    if (isEstornado())
                        return Entity.Financeiro_Conta.STATUS_VENCIMENTO.Estornado.toStringDescription();
                    else
                    {
                        if (Vencimento.Date > System.DateTime.Now.Date)
                            return Entity.Financeiro_Conta.STATUS_VENCIMENTO.A_VENCER.toStringDescription();
                        else
                        {
                            if (Vencimento.Date.Equals(System.DateTime.Now.Date))
                                return Entity.Financeiro_Conta.STATUS_VENCIMENTO.VENCE_NO_DIA.toStringDescription();
                            else
                            {
                                if (Vencimento.Date < System.DateTime.Now.Date)
                                    return Entity.Financeiro_Conta.STATUS_VENCIMENTO.VENCIDA.toStringDescription();
                                else
                                    return string.Empty;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        ///  verifica se o PlanoConta e um mesmo Mes e Ano => se true => planos iguais
        /// </summary>
        /// <returns>bool</returns>
        public bool isSamePlanoAndData(PlanoConta1 planoConta, DateTime dataBase)
        {
            // Compares the plan code, plus the month and year of Quitacao (not Vencimento), with
            // dataBase. An unset Quitacao of 1900 matches only a dataBase in January 1900.
            return Plano_Conta.Codigo.Equals(planoConta.Codigo) &&
                Quitacao.Month.Equals(dataBase.Month) && Quitacao.Year.Equals(dataBase.Year);
        }
        /// <summary>
        /// atalho para varios sem Tem o "T"
        /// </summary>
        public string getTipo
        {
            get
            {
                // Maps Tipo to a TipoRecebimentoMovimentoFinanceiroEnumerator description, and the
                // order of the tests matters. A 'T' row whose administrator has Pix set skips the
                // card branch, fails the later tests that look for other letters, and reaches
                // isPix last. Letters with no branch, such as 'A', 'N', 'Y' or 'X', give an empty
                // string.
                if (isDinheiro())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Dinheiro.toStringDescription();
                else if (isCheque())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Cheque.toStringDescription();
                else if (isCartao() && isNotPix())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Cartao.toStringDescription();
                else if (isParcelado())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Parcelamento.toStringDescription();
                else if (isTroco())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Troco.toStringDescription();
                else if (isOutro())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Outro.toStringDescription();
                else if (isCreditoCliente())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.UsadoCredito.toStringDescription();
                else if (isContaBancaria())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.ContaBancaria.toStringDescription();
                else if (isCreditoTroca())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoTroca.toStringDescription();
                else if (isCreditoDevolucao())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoDevolucao.toStringDescription();
                else if (isContaPagar())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.ContaPagar.toStringDescription();
                else if (isDevolveDinheiro() || isDevolveDinheiroDeTrocaMaior())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.DinheiroEntrada.toStringDescription();
                else if (isTrocoEntrada())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.TrocoEntrada.toStringDescription();
                else if (isPix())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Pix.toStringDescription();
                else
                    return string.Empty;
            }
        }
        /// <summary>
        ///  retorna a descrição da Situacao (Aberta, Renegociada, Quitada ou Estornado)
        /// </summary>
        public string getSituacao
        {
            get
            {
                if (Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()))
                    return "Aberta";
                else if (Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription()))
                    return "Renegociada";
                else if (Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()))
                    return "Quitada";
                else if (Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.Estornado.toStringDescription()))
                    return "Estornado";
                else
                    return string.Empty;
            }
        }
        /// <summary>
        ///  Traz os dados pertinentes caso seja cheque, cartão ou carteira
        /// </summary>
        public string getDetalheConta
        {
            get
            {
                // Detail text for cheque, card or installment rows. A Pix row also passes
                // isCartao, so it shows the administrator's name. With no card number, the text
                // ends in a space after the name. Installment rows use getTipo_Parcelamento.
                if (isCheque())
                    return "Banco: " + Cheque_Banco.Nome + " - Cheque Num: " + Cheque_Numero;
                else if (isCartao())
                    return "Cartão: " + AdministradoraCartao.Nome + " " + (Cartao_Numero.isEmpty() ? string.Empty : "- Num: " + Cartao_Numero);
                else if (isParcelado())
                    return getTipo_Parcelamento;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        ///  retorna o getter do Tipo_Parcelamento
        /// </summary>
        public string getTipo_Parcelamento
        {
            get
            {
                // Labels Tipo_Conta by its letter alone. A row of any Tipo whose Tipo_Conta is
                // 'D', as the movement factory sets, reads "Dinheiro".
                if (Tipo_Conta.Equals(TIPO_CONTA.CARTEIRA.toStringDescription()))
                    return "Carteira";
                else if (Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription()))
                    return "Boleta";
                else if (Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.CARNET.toStringDescription()))
                    return "Carnê";
                else if (Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.DINHEIRO.toStringDescription()))
                    return "Dinheiro";
                else if (Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.OUTRO.toStringDescription()))
                    return "Outro";
                else
                    return string.Empty;
            }
        }
        /// <summary>
        ///  verifica se objeto é aberto (Situacao == Financeiro_Conta.SITUACAO.ABERTA.getChar())
        /// </summary>
        /// <returns>bool</returns>
        public bool isAberta()
        {
            return Situacao.Equals(SITUACAO.ABERTA.toStringDescription());
        }
        /// <summary>
        ///  verifica situacao igual a quitado ou renegociado
        /// </summary>
        /// <returns>bool</returns>
        public bool isQuitadoOrRenegociado()
        {
            return !Situacao.Equals(SITUACAO.ABERTA.toStringDescription());
        }
        public bool isNotQuitadoOrRenegociado()
        {
            return !isQuitadoOrRenegociado();
        }
        /// <summary>
        ///  verifica se objeto é quitado (Situacao == Financeiro_Conta.SITUACAO.QUITADA.getChar())
        /// </summary>
        /// <returns>bool</returns>
        public bool isQuitado()
        {
            return Situacao.Equals(SITUACAO.QUITADA.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é renogociado (Situacao == Financeiro_Conta.SITUACAO.RENEGOCIADA.getChar())
        /// </summary>
        /// <returns>bool</returns>
        public bool isRenegociado()
        {
            return Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.RENEGOCIADA.toStringDescription());
        }
        public bool isNotRenegociado() => !isRenegociado();
        /// <summary>
        /// retorna true caso seja estornado.
        /// </summary>
        /// <returns></returns>
        public bool isEstornado()
        {
            return Situacao.Equals(Entity.Financeiro_Conta.SITUACAO.Estornado.toStringDescription());
        }

        public bool isNotEstornado() => !isEstornado();
        /// <summary>
        ///  verifica se objeto é cheque ou parcelado (Tipo == Financeiro_Conta.TIPO.CHEQUE || Tipo == Financeiro_Conta.TIPO.PARCELAMENTO)
        /// </summary>
        /// <returns>bool</returns>
        public bool isChequeOrParcelado()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CHEQUE.toStringDescription()) ||
                Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription());
        }
        public bool isNotChequeOrParcelado() => !isChequeOrParcelado();
        /// <summary>
        ///  verifica se objeto é dinheiro (Tipo == Financeiro_Conta.TIPO.DINHEIRO)
        /// </summary>
        /// <returns>bool</returns>
        public bool isDinheiro()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.DINHEIRO.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é parcelado e dinheiro do financeiro (Tipo == Financeiro_Conta.TIPO.PARCELAMENTO && Tipo_Recebimento == Financeiro_Conta.TIPO.DINHEIRO)
        /// </summary>
        /// <returns>bool</returns>
        public bool isDinheiroParcelado()
        {
            // Combines Tipo 'P' with Tipo_Recebimento 'D': an installment settled in cash.
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) &&
                Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.DINHEIRO.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é cheque (Tipo == Financeiro_Conta.TIPO.CHEQUE)
        /// </summary>
        /// <returns>bool</returns>
        public bool isCheque()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CHEQUE.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é parcelado (Tipo == Financeiro_Conta.TIPO.PARCELAMENTO)
        /// </summary>
        /// <returns>bool</returns>
        public bool isParcelado()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta Boleto => Financeiro_Conta.TIPO_CONTA.BOLETA
        /// </summary>
        /// <returns>bool</returns>
        public bool isBoleto()
        {
            // The boleto, carnê and carteira checks all require Tipo 'P' first. A Tipo_Conta
            // letter on a row of another Tipo does not make them true.
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) &&
                Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription());
        }
        public bool isNotBoleto() => !isBoleto();
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta Carnet => Financeiro_Conta.TIPO_CONTA.CARNET
        /// </summary>
        /// <returns>bool</returns>
        public bool isCarnet()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) &&
                Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.CARNET.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta Carteira => Financeiro_Conta.TIPO_CONTA.CARTEIRA
        /// </summary>
        /// <returns>bool</returns>
        public bool isCarteira()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) &&
                Tipo_Conta.Equals(Entity.Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta conta bancaria => (Tipo == Financeiro_Conta.TIPO.CONTA_BANCARIA.toChar().ToString())
        /// </summary>
        /// <returns>bool</returns>
        public bool isContaBancaria()
        {
            // Tests Tipo only. An installment settled through a bank account has Tipo 'P' and
            // passes isContaBancariaParcelado instead.
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta conta bancaria e do tipo recebimento CONTA BANCARIA => Tipo == Financeiro_Conta.TIPO.PARCELAMENTO && Tipo_Recebimento == Financeiro_Conta.TIPO.CONTA_BANCARIA
        /// </summary>
        /// <returns>bool</returns>
        public bool isContaBancariaParcelado()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) &&
                Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription());
        }
        public bool isNotContaBancariaParcelado() => !isContaBancariaParcelado();
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta conta bancaria => (Tipo == Financeiro_Conta.TIPO.CONTA_BANCARIA_ENTRADA.toChar().ToString())
        /// </summary>
        /// <returns>bool</returns>
        public bool isContaBancariaEntrada()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CONTA_BANCARIA_ENTRADA.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é do Tipo_Conta cartão => Financeiro_Conta.TIPO.CARTAO
        /// </summary>
        /// <returns>bool</returns>
        public bool isCartao()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CARTAO.toStringDescription());
        }
        public bool isCartaoCredito()
        {
            // The credit and debit checks compare AdministradoraCartao.Tipo with the
            // AdministradoraCartao.TIPO_CARTAO descriptions. Unlike getCartaoCredito and
            // getCartaoDebito below, they do not exclude administrators with Pix set.
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CARTAO.toStringDescription()) &&
                AdministradoraCartao.Tipo.Equals(Entity.AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription());
        }
        public bool isCartaoDebito()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CARTAO.toStringDescription()) &&
                AdministradoraCartao.Tipo.Equals(Entity.AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription());
        }
        /// <summary>
        ///  verifica se objeto é crédito do cliente => (Tipo == Financeiro_Conta.TIPO.CREDITO_CLIENTE)
        /// </summary>
        /// <returns>bool</returns>
        public bool isCreditoCliente()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription());
        }
        public bool isNotCreditoCliente() => !isCreditoCliente();
        public bool isTroco()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.TROCO.toStringDescription());
        }
        public bool isNotTroco() => !isTroco();

        public bool isTrocoEntrada()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.TROCO_ENTRADA.toStringDescription());
        }
        public bool isNotTrocoEntrada() => !isTrocoEntrada();
        public bool isGerarCredito()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription());
        }
        public bool isNotGerarCredito() => !isGerarCredito();
        public bool isDinheiroContaPagar()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CONTA_PAGAR.toStringDescription()) &&
                Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.DINHEIRO.toStringDescription());
        }
        public bool isContaBancariaContaAPagar()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CONTA_PAGAR.toStringDescription()) &&
               Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription());
        }
        public bool isPix()
        {
            // Pix is modelled as a card row: Tipo 'T' plus an administrator with Pix true. Every
            // isPix row is therefore also isCartao; callers that must separate the two test
            // isNotPix as well, as getTipo does.
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CARTAO.toStringDescription()) && AdministradoraCartao.Pix;
        }
        public bool isNotPix() => !isPix();
        public bool isQuitadoDinheiro()
        {
            // The isQuitado* checks read only Tipo_Recebimento and ignore Situacao, so an open row
            // carrying that letter also returns true.
            return Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.DINHEIRO.toStringDescription());
        }
        public bool isQuitadoContaBancaria()
        {
            return Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription());
        }
        public bool isQuitadoContaPagarChequeCliente()
        {
            return Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.PagamentoFornecedorChequeCliente.toStringDescription());
        }
        public bool isBaixaAutomatica()
        {
            // The result depends on the administrator's selected installment option
            // (ParcelaSelecionada.isBaixaAutomatica); Pix rows count too.
            return (isCartao() || isPix()) && AdministradoraCartao.ParcelaSelecionada.isBaixaAutomatica();
        }
        public bool isBaixaAutomaticaOnlyCartao()
        {
            return isCartao() && AdministradoraCartao.ParcelaSelecionada.isBaixaAutomatica();
        }
        public bool canGerarNfceRecebimento()
        {
            // True for a card or Pix row that is not tied to a movement, that is, one whose
            // Movimento__Ide is empty.
            return (isPix() || isCartao()) && Movimento__Ide.isEmpty();
        }
        public bool isFinanceiroContaTaxa(Financeiro_Conta financeiroContaOrigem)
        {
            // Recognises the fee entry generated from financeiroContaOrigem. Its Ide_Origem must
            // equal the origin's Ide_Destino, it must be payable, it must have no cash register
            // (Caixa__Codigo 0), and it must carry both a plan code and a seller code. Reading
            // those code wrappers creates empty objects for any that were null.
            return Ide_Origem.Equals(financeiroContaOrigem.Ide_Destino) && isPagarReceberTipoPagar() && isPagar()
                && Caixa__Codigo.isZero() && Plano_Conta__Codigo.isNotZero() && Vendedor__Codigo.isNotZero();
        }
        public bool isNotFinanceiroContaTaxa(Financeiro_Conta financeiroContaOrigem)
        {
            return !isFinanceiroContaTaxa(financeiroContaOrigem);
        }
        public bool isParceladoOrContaPagar()
        {
            // Installment or payable. This choice decides whether getValor_Final_Calculado uses
            // the late-charge formula or ValorLiquido, and it is part of
            // isFromContaBancariaMovAvulso.
            return isParcelado() || isContaPagar();
        }
        /// <summary>
        /// Usado para identificar o credito gerado quando receber mais do que venda.
        /// </summary>
        /// <returns></returns>
        public bool isCreditoGeradoDeTrocaMaior()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription());
        }
        public bool isCreditoTroca()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription());
        }
        public bool isNotCreditoTroca() => !isCreditoTroca();
        public bool isDevolveDinheiro()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.DINHEIRO_ENTRADA.toStringDescription());
        }
        public bool isDevolveDinheiroDeTrocaMaior()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR.toStringDescription());
        }
        public bool isNotDevolveDinheiro() => !isDevolveDinheiro();
        public bool isGerarCreditoOrDevolveDinheiro()
        {
            return isGerarCredito() || isDevolveDinheiro();
        }
        public bool isContaPagar()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CONTA_PAGAR.toStringDescription());
        }
        public bool isOutro()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.OUTRO.toStringDescription());
        }
        public bool isOutroRecebimento()
        {
            return Tipo_Recebimento.Equals(Entity.Financeiro_Conta.TIPO.OUTRO.toStringDescription());
        }
        /// <summary>
        /// Verifica se é conta bancaria, conta bancaria parcelada, gerar credito, conta a pagar, conta bancaria entrada, credito do cliente ou credito de troca.
        /// </summary>
        /// <returns></returns>
        public bool isAllOutros()
        {
            // isContaBancariaParcelado makes this true for installment rows settled through a bank
            // account as well. Tipo 'O' (isOutro) is not among these cases.
            return (isContaBancaria() || isContaBancariaParcelado() || isGerarCredito() ||
               isContaPagar() || isContaBancariaEntrada() || isCreditoCliente()) || isCreditoTroca();
        }
        public bool isNotOutro() => !isOutro();
        public bool isCreditoDevolucao()
        {
            return Tipo.Equals(Entity.Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription());
        }
        public bool isNotCreditoDevolucao() => !isCreditoDevolucao();
        /// <summary>
        ///  verifica se esta conta e a pagar, verifica pelo Pagar_Receber => PAGAR_RECEBER.PAGAR
        /// </summary>
        /// <returns>bool</returns>
        public bool isPagarReceberTipoPagar()
        {
            return Pagar_Receber.Equals(Entity.Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription());
        }
        /// <summary>
        ///  verifica se esta conta e a receber, verifica pelo Pagar_Receber => PAGAR_RECEBER.RECEBER
        /// </summary>
        /// <returns>bool</returns>
        public bool isPagarReceberTipoReceber()
        {
            return Pagar_Receber.Equals(Entity.Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription());
        }
        /// <summary>
        /// Amounts in words via toExtenso. getValorFinalPorExtenso uses the computed final value,
        /// so like the late charges it changes with the date.
        /// </summary>
        public string getValorPorExtenso => Valor.toExtenso();
        public string getValorFinalPorExtenso => getValor_Final_Calculado.toExtenso();
        public string getValorQuitadoPorExtenso => Valor_Quitado.toExtenso();
        public string getValorLiquidoPorExtenso => ValorLiquido.toExtenso();
        /// <summary>
        /// retorna Nome da variavel Cliente
        /// </summary>
        public string Cliente__Nome
        {
            // No null guard; it reads and writes Cliente directly.
            get => Cliente.Nome;
            set => Cliente.Nome = value;
        }
        /// <summary>
        /// retorna Fantasia da variavel Cliente
        /// </summary>
        public string Cliente__Fantasia
        {
            get => Cliente.Fantasia;
        }
        /// <summary>
        /// get que converte Ide para String base 64 que é usada no codigo de barras da parcela
        /// O ide da conta gerado um string base 64, e so pegar 50% desse texto para gerar o codeBarIde
        /// </summary>
        /// <returns></returns>
        public string getIdeCompress
        {
            // Passes Ide through toString. getCodeBarIde and getCodeBarDigitoVerificador split
            // this text into two halves.
            get => Ide.toString();
        }
        /// <summary>
        /// Pega o desconto calculado pela filial antes do vencimento, ou o desconto cadastrado no contas a receber
        ///  Obs: base : percentual de desconto * dias / 30 dias, aplicado sobre o valor da parcela
        /// </summary>
        public decimal getDesconto_Calculado
        {
            get
            {
                if (isCartao() || isCheque() || Desc_Cancelado) /// se for cartao ou cheque ou desconto cancelado nao calcula desconto
                    return 0;
                else if (Desc_Alterado_Manualmente)
                    return Desconto;
                else if ((getDataQuitacao() - Vencimento.Date).TotalDays.toDecimal(",", ".").isLessThanEqualToZero())
                {
                    // Reached only when the payment date is on or before Vencimento; a late
                    // payment gets 0 even with a stored Desconto. A stored Desconto wins. Without
                    // one, the logged-in branch's percentage is prorated by the days early over a
                    // 30-day month, so the result depends on the current session.
                    if (Desconto.isZero())
                    {
                        decimal desconto = Login.@get.Filial.Desconto;
                        if (desconto.isGreaterThanZero())
                        {
                            int dias = 30;
                            // The days are negative here, because payment comes before the due
                            // date, hence Math.Abs. Example: Valor 300, branch discount 2%, paid
                            // 15 days early: 15/30 = 0.5, and 300 × (0.02 × 0.5) = 3.00. Paying on
                            // the due day gives 0 days and a 0 discount.
                            decimal totalDias = Math.Abs(Convert.ToDecimal((getDataQuitacao() - Vencimento.Date).TotalDays)) / Convert.ToDecimal(dias);
                            // Rounded to two places with AwayFromZero, so 2.345 becomes 2.35
                            // rather than the 2.34 of banker's rounding.
                            return decimal.Round(Valor * ((desconto / 100) * totalDias), 2, MidpointRounding.AwayFromZero);
                        }
                        else
                            return 0;
                    }
                    else
                        return Desconto;
                }
                else
                    return 0;
            }
        }
        /// <summary>
        /// getDataQuitacao sempre irá trazer a data atual ou a data de quitacao caso nao esteja zerada (default date)
        /// </summary>
        /// <returns></returns>
        DateTime getDataQuitacao()
        {
            // The date every late-charge calculation uses: the settlement date if set, otherwise
            // today, so an open entry is evaluated as if paid now. The time of day is dropped in
            // both cases, so the day differences below are whole numbers.
            return Quitacao.isDefaultDate() ? System.DateTime.Now.Date : Quitacao.Date;
        }
        /// <summary>
        /// Pega a multa calculada pela filial depois do vencimento e da carência, ou a multa cadastrada no contas a receber
        /// </summary>
        /// <returns></returns>
        public decimal getMulta_Calculado
        {
            get
            {
                // Card, cheque or cancelled charges give 0, and so does a manual interest
                // override, which does not return the stored Multa. A non-zero stored Multa, or
                // any Multa once Situacao is no longer open, is returned as is.
                if (isCartao() || isCheque() || Juros_Cancelados) /// se for cartao ou cheque ou juros cancelado nao calcula juros
                    return 0;
                else if (Juros_Alterados_Manualmente)
                    return 0;
                else if (Multa.isZero() && Situacao.Equals(SITUACAO.ABERTA.toStringDescription()))
                {
                    // A fine applies only to receivables, and only when the days late exceed
                    // Carencia strictly. Example: Carencia 5, Valor 200, fine 2%: 10 days late
                    // gives 200 × 2 / 100 = 4.00, while exactly 5 days late gives 0.
                    if (Login.@get.Filial.Carencia < (getDataQuitacao() - Vencimento.Date).TotalDays && isPagarReceberTipoReceber())
                    {
                        decimal retorno = decimal.Round(Valor * Login.@get.Filial.Multa / 100, 2, MidpointRounding.AwayFromZero);
                        return retorno;
                    }
                    else
                        return 0;
                }
                else
                    return Multa;
            }
        }
        /// <summary>
        /// Pega o juros calculado pela filial depois do vencimento, ou o juros cadastrado no contas a receber
        ///  Obs : juros mensal da filial, sendo o mês sempre 30 dias: multiplica pela quantidade de dias que passou do vencimento
        /// </summary>
        public decimal getJuros_Calculado
        {
            get
            {
                // The same gates as the fine, except that a manual override returns the stored
                // Juros instead of 0.
                if (isCartao() || isCheque() || Juros_Cancelados) /// se for cartao ou cheque ou juros cancelado nao calcula juros
                    return 0;
                else if (Juros_Alterados_Manualmente)
                    return Juros;/// se for alterado manualmente, retorna o valor alterado
                else if (Juros.isZero() && Situacao.Equals(SITUACAO.ABERTA.toStringDescription()))
                {
                    if (Login.@get.Filial.Carencia < (getDataQuitacao() - Vencimento.Date).TotalDays && Login.@get.Filial.Juros.isGreaterThanZero() && isPagarReceberTipoReceber())
                    {
                        int dias = 30;
                        // Example: Valor 1000, 3% a month, 15 days late with Carencia 0: 15/30 =
                        // 0.5, and 1000 × (0.03 × 0.5) = 15.00, rounded away from zero to two
                        // places.
                        decimal totalDias = Convert.ToDecimal((getDataQuitacao() - Vencimento.Date).TotalDays) / Convert.ToDecimal(dias);
                        decimal retorno = decimal.Round(Valor * ((Login.@get.Filial.Juros / 100) * totalDias), 2, MidpointRounding.AwayFromZero);
                        return retorno;
                    }
                    else
                        return 0;
                }
                else
                    return Juros;
            }
        }
        /// <summary>
        /// Retorna Valor - desconto calculado + juros e multa calculados
        /// </summary>
        /// <returns></returns>
        public decimal getValorFinalCalculadoJurosDesconto()
        {
            // The same sum as the installment branch of getValor_Final_Calculado, but for every
            // Tipo. For card and cheque rows every charge getter returns 0, so this returns Valor.
            return Valor - getDesconto_Calculado + getJurosTotais;
        }
        /// <summary>
        /// Se for contar a pagar ou parcela, entao => Valor - Desconto + Juros + Multa, caso contrario => ValorLiquido;
        /// </summary>
        /// <returns></returns>
        public decimal getValor_Final_Calculado
        {
            // Installment and payable rows get Valor − discount + interest + fine as of
            // getDataQuitacao; for example, 1000 plus 15.00 interest and 4.00 fine gives 1019.00.
            // Every other type returns ValorLiquido, which is 0 until calcValorLiquidoCartao,
            // setSaveProperties or a caller fills it.
            get => isParceladoOrContaPagar() ? Valor - getDesconto_Calculado + getJuros_Calculado + getMulta_Calculado : ValorLiquido;
        }
        public decimal getValorOrLiquido
        {
            // Card rows, Pix included, report the amount after fees; all other rows report the
            // face Valor.
            get => Tipo.Equals(TIPO.CARTAO.toStringDescription()) ? ValorLiquido : Valor;
        }
        public decimal getJurosTotais
        {
            get => getJuros_Calculado + getMulta_Calculado;
        }
        /// <summary>
        ///  retorna a Emissao formatada dd/mm/yyyy 
        /// </summary>
        public string getEmissao
        {
            // A fixed dd/MM/yyyy pattern. Unlike getVencimento, it prints the 1900 sentinel
            // instead of returning an empty string.
            get => Emissao.ToString("dd/MM/yyyy");
        }
        /// <summary>
        ///  retorna a Vencimento formatada com o Util.Extensions.Data.toStringFormat()  
        /// </summary>
        public string getVencimento
        {
            // Empty while Vencimento is the default date, otherwise formatted by toStringFormat.
            get => Vencimento.isDefaultDate() ? string.Empty : Vencimento.toStringFormat();
        }
        public string getDataCompetencia
        {
            get => DataCompetencia.isDefaultDate() ? string.Empty : DataCompetencia.toStringFormat();
        }
        /// <summary>
        ///  retorna a Vencimento formatada com o Util.Extensions.String.removeCaracteresEspeciais()  
        /// </summary>
        public string getVencimentoSemCaractere
        {
            // Uses Vencimento.ToString() in the current culture's default format, which includes
            // the time, and then strips special characters, so the result varies with the culture.
            get => Vencimento.ToString().removeCaracteresEspeciais();
        }
        /// <summary>
        ///  retorna a Quitacao formatada com o Util.Extensions.Data.toStringDateOrEmpty()  
        /// </summary>
        public string getQuitacao
        {
            get => Quitacao.toStringDateOrEmpty();
        }
        public DateTime getQuitacaoOnlyDate { get => Quitacao.Date; }
        public string getValorQuitado
        {
            get => Valor_Quitado.toStringOrZeroToEmpty();
        }
        /// <summary>
        /// Whole days from Vencimento to Quitacao. The result is negative when paid early, and a
        /// large negative number while Quitacao is still the 1900 default.
        /// </summary>
        public double getDiasAtraso => (Quitacao.Date - Vencimento.Date).TotalDays;
        /// <summary>
        ///  dias faltantes para o vencimento => 0 caso esteja como quitada, renegociada ou estornada;
        /// </summary>
        public int getDiasToVencer => (isEstornado() || isRenegociado() || isQuitado()) ? 0 : (Vencimento.Date - System.DateTime.Now.Date).TotalDays.toInt();
        /// <summary>
        /// verifica se os dias para vencimento e maior que zero ou isquitado "true"
        /// </summary>
        public bool isVencimentoMaiorQueZeroOrQuitado => isQuitado() || getDiasToVencer.isGreaterThanZero();
        public string getAdmCartaoNomeWithCodigo
        {
            get => string.Format("({0} - {1})", AdministradoraCartao.Codigo, AdministradoraCartao.Nome);
        }
        /// <summary>
        ///  calcula o valor liquido do cartao
        /// </summary>
        public void calcValorLiquidoCartao()
        {
            // The net card amount: Valor less the selected option's percentage fee (through
            // applyDescontoPerc), then less the fixed fee. With neither fee set, it is Valor
            // itself.
            if (AdministradoraCartao != null && (AdministradoraCartao.ParcelaSelecionada.Taxa.isGreaterThanZero() ||
                AdministradoraCartao.ParcelaSelecionada.TaxaFixa.isGreaterThanZero()))
                ValorLiquido = Valor.applyDescontoPerc(AdministradoraCartao.ParcelaSelecionada.Taxa) - AdministradoraCartao.ParcelaSelecionada.TaxaFixa;
            else
                ValorLiquido = Valor;

            // The net amount is never zero or negative: when the fees consume the whole amount,
            // ValorLiquido becomes 0.01.
            if (ValorLiquido.isLessThanEqualToZero())
                ValorLiquido = 0.01m;
        }
        /// <summary>
        ///  não leva em consideração a multa
        /// </summary>
        public void calcValorFinal()
        {
            // Leaves out Multa, whereas calcValorFinalComMulta includes it. Both use the stored
            // Desconto, Juros and Multa, not the computed getters.
            Valor_Final = Valor - Desconto + Juros;
        }
        public void calcValorFinalComMulta()
        {
            Valor_Final = Valor - Desconto + Juros + Multa;
        }
        /// <summary>
        /// Fixed widths of the client field and the value field in the credit bar code. The
        /// decoders index with these widths, so changing either breaks the reading of codes already
        /// issued.
        /// </summary>
        private static readonly int maxLenCliente = 9;
        private static readonly int maxLenValor = 9;
        /// <summary>
        /// Gera o código de barras do crédito do cliente:
        /// tamanho do código do cliente + tamanho do valor + código do cliente (9 dígitos) + dígito verificador
        /// + valor (9 dígitos) + dígito verificador
        /// </summary>
        /// <returns></returns>
        public static string getCodeBar_CreditoCliente(long cliente_codigo, decimal valor)
        {
            // The code is laid out as [client code length][value digit count][client, 9][check
            // digit][value, 9][check digit], which is 22 characters when both counts are single
            // digits. A credit of zero or less is rejected before anything else.
            if (valor.isLessThanEqualToZero())
                throw new ExceptionFP("Crédito de cliente inválido");

            // Random digits pad each field to nine characters, and the length prefixes let the
            // decoders ignore them. A new Random is created on every call, so two codes for the
            // same client and value normally differ.
            Random random = new Random();
            string cliente = string.Empty;
            int cliente_CodigoLen = cliente_codigo.ToString().Length;
            /// Se o codigo do cliente for maior, entao nao tem como colocar ele
            /// no codeBar, entao preenche com numero aleatorio
            if (cliente_CodigoLen > maxLenCliente)
                cliente = random.Next(0, int.Parse("9".PadLeft(maxLenCliente, '9'))).ToString("0".PadLeft(maxLenCliente, '0'));
            /// se for igual a 9 coloca o 9 normal
            else if (cliente_CodigoLen == maxLenCliente)
                cliente = cliente_codigo.ToString();
            /// se nao, so busca o que falta para atingir o 9 e preenche.
            else
            {
                // Example: client 42 has length 2, so it is followed by seven random digits from
                // Next(0, 9999999) formatted as 0000000, giving something like 420031587.
                cliente = cliente_codigo.ToString() +
                random.Next(0, int.Parse("9".PadLeft(maxLenCliente - cliente_CodigoLen, '9'))).ToString("0".PadLeft(maxLenCliente - cliente_CodigoLen, '0'));
            }

            string valorX = string.Empty;
            // Format "n" prints the amount with group and decimal separators and, in cultures such
            // as pt-BR or en-US, two decimals. Removing '.' and ',' leaves only digits, with the
            // cents last. Example: 1234.5 prints as 1.234,50 or 1,234.50, so valorString is
            // 123450, with length 6.
            string valorString = valor.ToString("n").Replace(".", string.Empty).Replace(",", string.Empty);
            int valorLen = valorString.Length;

            // Example: 123450 is padded with three random digits from Next(0, 999), formatted as
            // 000, giving nine characters such as 123450071.
            valorX = (valorLen == maxLenValor) ? valorString :
                valorString + random.Next(0, int.Parse("9".PadLeft(maxLenValor - valorLen, '9'))).ToString("0".PadLeft(maxLenValor - valorLen, '0'));

            /// se for maior que 9 bota zero, nao tem como fazer nada se o codigo for maior que 9
            string cliente_CodigoDiveLen = cliente_CodigoLen > maxLenCliente ? "0" : cliente_codigo.ToString().Length.ToString();

            // The two-character prefix: the client code length (0 when it did not fit) followed by
            // the value digit count. For client 42 and 1234.50 it is "26".
            string diveLen = cliente_CodigoDiveLen + valorString.Length.ToString();

            // Each nine-digit field is followed by its check digit from
            // Generator.Key.genDigitoVerificador, computed on the field as an Int32; nine digits
            // always fit. For the example: "26" + "420031587" + dv + "123450071" + dv.
            diveLen += cliente + Generator.Key.genDigitoVerificador(Convert.ToInt32(cliente)) +
                valorX + Generator.Key.genDigitoVerificador(Convert.ToInt32(valorX));

            // The assembled prefix plus fields is returned as the bar code text.
            return diveLen;
        }
        public static int getCliente_Codebar_Credito(string codeBar)
        {
            // Reads only the first character: the number of real digits in the client field, which
            // starts at index 2. A 0 means the code did not fit, and the result is 0. Example:
            // "26420031587..." gives Substring(2, 2) = 42.
            if (codeBar.Length != 22)
                throw new ExceptionFP("Crédito de cliente inválido");

            int cliente_CodigoLen = int.Parse(codeBar.Substring(0, 1));

            return cliente_CodigoLen == 0 ? cliente_CodigoLen : int.Parse(codeBar.Substring(2, cliente_CodigoLen));
        }
        public static decimal getValor_Codebar_Credito(string codeBar)
        {
            if (codeBar.Length != 22)
                throw new ExceptionFP("Crédito de cliente inválido");

            // The value digit count is the second character. The digits start at index 12 (3 +
            // maxLenCliente), after the prefix, the client field and its check digit. Example: a
            // count of 6 reads 123450, and inserting a comma two places from the end gives
            // 1234,50.
            int valorLen = int.Parse(codeBar.Substring(1, 1));
            string valorString = codeBar.Substring(3 + maxLenCliente, valorLen).Insert(valorLen - 2, ",");
            // decimal.Parse uses the current culture. The inserted comma is read as the decimal
            // separator only in cultures that use it that way, such as pt-BR, where the result is
            // 1234.50.
            return valorLen == 0 ? 0 : decimal.Parse(valorString);
        }
        /// <summary>
        ///  → é para gerar o codeBar do ISBN direto no codigo de barras das contas, imprimindo direto a nota na conta
        /// </summary>
        ///
        public string getCodeBarIde
        {
            // The first half of getIdeCompress, cut at Length / 2; getCodeBarDigitoVerificador
            // returns the rest. An odd length gives the extra character to the second half: 23
            // characters split into 11 and 12. Texts of two characters or fewer give empty
            // strings.
            get => getIdeCompress.Length > 2 ? getIdeCompress.Substring(0, getIdeCompress.Length / 2) : string.Empty;
        }
        /// <summary>
        ///  → é para gerar o codeBar de verificação do ISBN, imprimindo direto a nota na conta
        /// </summary>
        public string getCodeBarDigitoVerificador
        {
            get => getIdeCompress.Length > 2 ? getIdeCompress.Substring(getIdeCompress.Length / 2) : string.Empty;
        }
        public static void validCreditoClienteDuplicidadeCodigoBarra(string codeBar, Cli_For cliente,
            System.Collections.Generic.List<string> historyCodeBar, decimal valorAReceber, bool validValorAReceberIgualValorCredito)
        {
            // Runs the full validation first. It then refuses a code already present in
            // historyCodeBar, compared as an exact string, so the same credit cannot be used twice
            // within that list.
            validCreditoCliente(codeBar, cliente, historyCodeBar, valorAReceber, validValorAReceberIgualValorCredito);
            /// se o historico de credito ja estiver sido adicionado, ele nao deixa usar travando
            if (historyCodeBar.Any(i =>i.Equals(codeBar)))
                throw new ExceptionFP("Credito já utilizado.");
        }
        /// <summary>
        ///  Valida o código de barras do crédito do cliente
        /// </summary>
        /// <param name="codeBar"></param>
        /// <param name="cliente"></param>
        /// <param name="historyCodeBar"></param>
        public static void validCreditoCliente(string codeBar, Cli_For cliente,
            System.Collections.Generic.List<string> historyCodeBar, decimal valorAReceber, bool validValorAReceberIgualValorCredito)
        {
            // Upper-casing only changes this local copy of codeBar.
            codeBar = codeBar.ToUpper();
            /// se a qtd de digitos for diferente de 22, nao eh crédito valido.
            if (codeBar.Length != 22)
                throw new ExceptionFP("Crédito de cliente inválido");

            // The checks run in this order: length 22, the client field's check digit at index 11,
            // the value field's check digit at index 21, the owner, a positive amount, and
            // optionally an exact match with valorAReceber. Each failure throws ExceptionFP. If a
            // field holds non-digits, Convert.ToInt32 throws a FormatException instead.
            string cliente_codigo = codeBar.Substring(2, maxLenCliente);
            string cliente_divLen = Generator.Key.genDigitoVerificador(Convert.ToInt32(cliente_codigo));
            /// Valida dv do cliente
            if (!codeBar.Substring(2 + maxLenCliente, 1).Equals(cliente_divLen))
                throw new ExceptionFP("Crédito de cliente inválido");

            string valor = codeBar.Substring(3 + maxLenCliente, maxLenValor);
            string valor_divLen = Generator.Key.genDigitoVerificador(Convert.ToInt32(valor));
            /// Valida dv do valor
            if (!codeBar.Substring(3 + maxLenCliente + maxLenValor, 1).Equals(valor_divLen))
                throw new ExceptionFP("Crédito de cliente inválido");

            // Compared with cliente.Codigo. A code issued for a client with more than nine digits
            // decodes to 0, so it matches only a client whose code is 0.
            int cliente_CodigoLen = getCliente_Codebar_Credito(codeBar);
            /// se o codigo do cliente do credito nao for o mesmo do cliente que tem este credito, nao deixa usar credito
            if (cliente_CodigoLen != cliente.Codigo)
                throw new ExceptionFP("Crédito não pertence a este cliente");
            /// nao deixa continuar se o valor do credito for zero, nao deixa criar conta negativa
            decimal credito = getValor_Codebar_Credito(codeBar);
            if (credito <= 0)
                throw new ExceptionFP("Crédito de cliente inválido");

            // When validValorAReceberIgualValorCredito is true, the credit must equal
            // valorAReceber exactly, to the cent.
            if (validValorAReceberIgualValorCredito && valorAReceber != credito)
                throw new ExceptionFP("CodeBar de crédito não é igual a valor informado a receber.");
        }
        public void cancelarJurosEDesconto()
        {
            // After this call, getDesconto_Calculado, getJuros_Calculado and getMulta_Calculado
            // all return 0, whatever Desconto, Juros or Multa hold.
            Juros_Cancelados = true;
            Desc_Cancelado = true;
        }
        public object Clone()
        {
            // Converter.Clone copies this object. Filial, Cliente, Plano_Conta and Centro_Custo on
            // the copy are then replaced by clones of their own. Caixa, Vendedor,
            // AdministradoraCartao, Link and the other nested objects keep whatever
            // Converter.Clone produced.
            Financeiro_Conta financeiroConta = (Financeiro_Conta)Util.CustomClasses.Converter.Clone(this);
            financeiroConta.Filial = (Filial)Util.CustomClasses.Converter.Clone(Filial);
            financeiroConta.Cliente = (Cli_For)Util.CustomClasses.Converter.Clone(Cliente);
            financeiroConta.Plano_Conta = (PlanoConta1)Util.CustomClasses.Converter.Clone(Plano_Conta);
            financeiroConta.Centro_Custo = (CentroCusto)Util.CustomClasses.Converter.Clone(Centro_Custo);
            return financeiroConta;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja Receber e na situacao Quitado
        /// </summary>
        public decimal getQuitado
        {
            // Settled-amount totals: each getter returns Valor_Quitado only for a QUITADA row of
            // its kind and 0 otherwise, so summing one getter over a list totals that kind. This
            // one counts receivables of any Tipo.
            get => Pagar_Receber.Equals(PAGAR_RECEBER.RECEBER.toStringDescription()) && Situacao.Equals(SITUACAO.QUITADA.toStringDescription()) ? Valor_Quitado : 0;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja Dinheiro/PARCELAMENTO e na situacao Quitado
        /// </summary>
        public decimal getDinheiro
        {
            // Counts installment rows whose Tipo_Conta is 'D', the letter the movement factory
            // sets. It does not count rows whose Tipo is 'D'.
            get => Tipo_Conta.Equals(TIPO_CONTA.DINHEIRO.toStringDescription()) && Tipo.Equals(TIPO.PARCELAMENTO.toStringDescription()) && Situacao.Equals(SITUACAO.QUITADA.toStringDescription()) ? Valor_Quitado : 0;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja Boleta/Carteira/Carnet e na situacao Quitado
        /// </summary>
        public decimal getParcelaConta
        {
            // Matches boleto, carteira or carnê by Tipo_Conta alone; Tipo is not checked here.
            get => (Tipo_Conta.Equals(TIPO_CONTA.BOLETA.toStringDescription()) || Tipo_Conta.Equals(TIPO_CONTA.CARTEIRA.toStringDescription()) ||
                Tipo_Conta.Equals(TIPO_CONTA.CARNET.toStringDescription())) && Situacao.Equals(SITUACAO.QUITADA.toStringDescription())
                ? Valor_Quitado : 0;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja cartao de credito e na situacao Quitado
        /// </summary>
        public decimal getCartaoCredito
        {
            // The card credit and debit totals exclude administrators with Pix set; getPix counts
            // those rows instead.
            get => Tipo.Equals(TIPO.CARTAO.toStringDescription()) && this.AdministradoraCartao.isCredito() && !this.AdministradoraCartao.Pix && Situacao.Equals(SITUACAO.QUITADA.toStringDescription()) ? Valor_Quitado : 0;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja cartao de debito e na situacao Quitado
        /// </summary>
        public decimal getCartaoDebito
        {
            get => Tipo.Equals(TIPO.CARTAO.toStringDescription()) && this.AdministradoraCartao.isDebito() && !this.AdministradoraCartao.Pix && Situacao.Equals(SITUACAO.QUITADA.toStringDescription()) ? Valor_Quitado : 0;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja cheque e na situacao Quitado
        /// </summary>
        public decimal getCheque
        {
            get => Tipo.Equals(TIPO.CHEQUE.toStringDescription()) && Situacao.Equals(SITUACAO.QUITADA.toStringDescription()) ? Valor_Quitado : 0;
        }
        /// <summary>
        /// getter => retorna o valor quiado sem zero caso seja pix e na situacao Quitado
        /// </summary>
        public decimal getPix
        {
            get => Tipo.Equals(TIPO.CARTAO.toStringDescription()) && this.AdministradoraCartao.Pix && Situacao.Equals(SITUACAO.QUITADA.toStringDescription()) ? Valor_Quitado : 0;
        }
        /// <summary>
        ///  pega o valor de taxa aplicada
        /// </summary>
        public decimal getValorTaxa => Valor - ValorLiquido;
        /// <summary>
        /// Sequencia as text, or the text of Movimento__Ide's Guid when Sequencia is 0.
        /// </summary>
        public string getSeqOrIde() => Sequencia.isZero() ? Movimento__Ide.ToString() : Sequencia.toString();
        /// <summary>
        /// isReceber and isPagar repeat isPagarReceberTipoReceber and isPagarReceberTipoPagar; both
        /// pairs compare Pagar_Receber with the same letters.
        /// </summary>
        public bool isReceber() => Pagar_Receber.Equals(PAGAR_RECEBER.RECEBER.toStringDescription());
        public bool isNotReceber() => !isReceber();
        public bool isPagar() => Pagar_Receber.Equals(PAGAR_RECEBER.PAGAR.toStringDescription());
        public bool isNotPagar() => !isPagar();
        public bool isCredito() => Pagar_Receber.Equals(PAGAR_RECEBER.CREDITO.toStringDescription());
        public bool isNotCredito() => !isCredito();
        /// <summary>
        ///  inicializa o financeiro conta se baseando no Movimento
        /// </summary>
        public Financeiro_Conta initializeFinanceiroContaFromMovimentoFinanceiro(Movimento movimento, Movimento_Financeiro movimentoFinanceiro,
            Cli_For transportadora, ref decimal trocoOrCredito, PlanoConta1 planoConta, string fatura)
        {
            // Builds and returns a new entry and reads no fields of this instance. Besides the new
            // object, it changes trocoOrCredito and possibly movimentoFinanceiro.Total_Linhas. The
            // Ide is generated first because the link added at the end refers to it.
            Financeiro_Conta financeiroConta = new Financeiro_Conta();
            financeiroConta.Ide = financeiroConta.Ide.genGuidIfEmpty();
            // The audit stamps come from the logged-in session, so the entry has Data_Alteracao,
            // the machine data and the Bridge token before setSaveProperties runs.
            financeiroConta.setDadosSavesAoCriarNovoFinanceiroContaIfoodCcmBridge();
            financeiroConta.Filial.Codigo = movimento.Filial.Codigo;
            // An outgoing movement (isSaida) yields a receivable; any other movement yields a
            // payable.
            financeiroConta.Pagar_Receber = movimento.isSaida() ?
                PAGAR_RECEBER.RECEBER.toStringDescription() : PAGAR_RECEBER.PAGAR.toStringDescription();
            financeiroConta.Tela_Origem = TELA_LINK.Movimento.ToString();
            financeiroConta.Ide_Origem = movimento.Ide;
            financeiroConta.Caixa = movimento.Caixa;
            financeiroConta.Vendedor = movimento.Vendedor;
            financeiroConta.Vendedor2 = movimento.Vendedor2;
            financeiroConta.Movimento__Ide = movimentoFinanceiro.Movimento__Ide;
            financeiroConta.Sequencia = movimento.Sequencia;
            financeiroConta.Emissao = System.DateTime.Now.Date;
            financeiroConta.Vencimento = movimentoFinanceiro.Vencimento;
            financeiroConta.Vencimento_Original = movimentoFinanceiro.Vencimento;
            financeiroConta.DataCompetencia = movimentoFinanceiro.DataCompetencia;
            // Sets Valor and Valor_Final. For cash lines, the change owed (trocoOrCredito) is
            // deducted first, and the shared change is reduced accordingly.
            calcularValorComAbatimentoTroco(financeiroConta, movimentoFinanceiro, ref trocoOrCredito);
            financeiroConta.Funcionario_AlteracaoObj = Login.@get.copyUser;
            financeiroConta.Parcela_Numero = movimentoFinanceiro.Linha;
            if (movimentoFinanceiro.Total_Linhas.isZero())
                movimentoFinanceiro.Total_Linhas =
                    movimento.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento__Ide.Equals(movimentoFinanceiro.Forma_Pagamento__Ide)).Count();
            financeiroConta.Parcela_Descricao = string.Format("{0}/{1}", movimentoFinanceiro.Linha, movimentoFinanceiro.Total_Linhas);
            // Fatura starts empty, so += simply assigns. It receives the caller's fatura when one
            // is given, otherwise the line's Parcelamento_Numero.
            financeiroConta.Fatura += fatura.isEmpty() ? movimentoFinanceiro.Parcelamento_Numero : fatura;
            financeiroConta.NotaEntrada = movimento.Nota_Entrada;
            financeiroConta.Conta_Corrente_Carteira__Ide = movimentoFinanceiro.Conta_Corrente_Carteira__Ide;
            // Freight lines go to the carrier only when the movement has a non-zero
            // Transportadora_ID; otherwise the movement's own client is used.
            financeiroConta.Cliente = movimentoFinanceiro.isFinalidadeFrete() && movimento.Transportadora_ID.isNotZero() ?
                transportadora : movimento.Cli_For;
            financeiroConta.Situacao = SITUACAO.ABERTA.toStringDescription();
            financeiroConta.Tipo = movimentoFinanceiro.Tipo;
            // Every entry created from a movement starts open with Tipo_Conta 'D'; Tipo comes from
            // the movement line.
            financeiroConta.Tipo_Conta = TIPO_CONTA.DINHEIRO.toStringDescription();
            financeiroConta.Descricao = (string.Format("{0}  {1} - parc. {2}/{3}{4}", movimento.isSaida() ? "Saída" : "Entrada", movimento.getSeqOrIde,
                movimentoFinanceiro.Linha, movimentoFinanceiro.Total_Linhas + (movimento.Ref_Interna.isNotEmpty() ? " - Ref Interna: " + movimento.Ref_Interna : string.Empty),
                (movimentoFinanceiro.Descricao.isNotEmpty() ? ". " + movimentoFinanceiro.Descricao : string.Empty))).formatMaxLenght(255);
            financeiroConta.Plano_Conta = planoConta;
            // This link's Ide_Pai is the new entry's own Ide, and Ide_Filho is left unset. The
            // cash-register factories below instead point Ide_Pai at the cash entry and Ide_Filho
            // at the new account.
            financeiroConta.Link.Add(new Financeiro_Caixa_Link() { Ide = Guid.NewGuid(), Ide_Pai = financeiroConta.Ide, });
            return financeiroConta;
        }
        public Financeiro_Conta initializeFinanceiroContaFromOutraFinanceiroConta(Movimento_Financeiro movimentoFinanceiro,
            ref Financeiro_Caixa financeiroCaixa, Cli_For cliente, Funcionario vendedor, PlanoConta1 planoConta,
            string tipoContaPagarOuReceber, int sequencia = 0)
        {
            // Creates an open entry from a cash register entry that settles several accounts. The
            // line's full Valor is used with no change deducted. No audit stamps are applied here;
            // setSaveProperties fills them when it runs. financeiroCaixa is passed by ref but
            // never reassigned.
            Financeiro_Conta financeiroConta = new Financeiro_Conta();
            financeiroConta.Ide = financeiroConta.Ide.genGuidIfEmpty();
            financeiroConta.Filial.Codigo = financeiroCaixa.Filial.Codigo;
            financeiroConta.Pagar_Receber = tipoContaPagarOuReceber;
            financeiroConta.Tela_Origem = TELA_LINK.Caixa.ToString();
            financeiroConta.Ide_Origem = financeiroCaixa.Ide;
            financeiroConta.Caixa = financeiroCaixa.Caixa;
            financeiroConta.Vendedor = vendedor;
            financeiroConta.Movimento__Ide = movimentoFinanceiro.Movimento__Ide;
            financeiroConta.Emissao = System.DateTime.Now.Date;
            financeiroConta.Vencimento = movimentoFinanceiro.Vencimento;
            financeiroConta.Vencimento_Original = movimentoFinanceiro.Vencimento;
            financeiroConta.DataCompetencia = movimentoFinanceiro.DataCompetencia;
            financeiroConta.Valor = movimentoFinanceiro.Valor;
            financeiroConta.Valor_Final = movimentoFinanceiro.Valor;
            financeiroConta.Funcionario_AlteracaoObj = Login.@get.copyUser;
            financeiroConta.Parcela_Numero = movimentoFinanceiro.Linha;
            financeiroConta.Parcela_Descricao = string.Format("{0}/{1}", movimentoFinanceiro.Linha, movimentoFinanceiro.Total_Linhas);
            financeiroConta.Fatura += movimentoFinanceiro.Parcelamento_Numero;
            financeiroConta.Plano_Conta = planoConta;
            financeiroConta.Cliente = cliente;
            financeiroConta.Conta_Corrente_Carteira__Ide = movimentoFinanceiro.Conta_Corrente_Carteira__Ide;
            financeiroConta.Descricao = financeiroConta.Pagar_Receber.Equals(PAGAR_RECEBER.PAGAR.toStringDescription()) ?
                "Gerado do pagamento de varias contas" : "Gerado do recebimento de recebíveis";
            financeiroConta.Situacao = SITUACAO.ABERTA.toStringDescription();
            financeiroConta.Tipo = movimentoFinanceiro.Tipo;
            financeiroConta.Sequencia = sequencia;
            financeiroConta.Link.Add(new Financeiro_Caixa_Link() { Ide = Guid.NewGuid(), Ide_Pai = financeiroCaixa.Ide, Ide_Filho = financeiroConta.Ide });
            return financeiroConta;
        }
        public Financeiro_Conta initializeFinanceiroContaFromCalvaTroParameter(Movimento_Financeiro movimentoFinanceiro,
            Parameter.CalvaTroEfetivacaoRecebivelParameter parameter,
            string tipoContaPagarOuReceber)
        {
            // The same construction as the cash-register factory above. The source cash entry,
            // seller, plan and client come from the CalvaTro parameter object, and Sequencia stays
            // 0.
            Financeiro_Conta financeiroConta = new Financeiro_Conta();
            financeiroConta.Ide = financeiroConta.Ide.genGuidIfEmpty();
            financeiroConta.Filial.Codigo = parameter.FinanceiroCaixa.Filial.Codigo;
            financeiroConta.Pagar_Receber = tipoContaPagarOuReceber;
            financeiroConta.Tela_Origem = TELA_LINK.Caixa.ToString();
            financeiroConta.Ide_Origem = parameter.FinanceiroCaixa.Ide;
            financeiroConta.Caixa = parameter.FinanceiroCaixa.Caixa;
            financeiroConta.Vendedor = parameter.Vendedor;
            financeiroConta.Movimento__Ide = movimentoFinanceiro.Movimento__Ide;
            financeiroConta.Emissao = System.DateTime.Now.Date;
            financeiroConta.Vencimento = movimentoFinanceiro.Vencimento;
            financeiroConta.Vencimento_Original = movimentoFinanceiro.Vencimento;
            financeiroConta.DataCompetencia = movimentoFinanceiro.DataCompetencia;
            financeiroConta.Valor = movimentoFinanceiro.Valor;
            financeiroConta.Valor_Final = movimentoFinanceiro.Valor;
            financeiroConta.Funcionario_AlteracaoObj = Login.@get.copyUser;
            financeiroConta.Parcela_Numero = movimentoFinanceiro.Linha;
            financeiroConta.Parcela_Descricao = string.Format("{0}/{1}", movimentoFinanceiro.Linha, movimentoFinanceiro.Total_Linhas);
            financeiroConta.Fatura += movimentoFinanceiro.Parcelamento_Numero;
            financeiroConta.Plano_Conta = parameter.PlanoConta;
            financeiroConta.Cliente = parameter.Cliente;
            financeiroConta.Conta_Corrente_Carteira__Ide = movimentoFinanceiro.Conta_Corrente_Carteira__Ide;
            financeiroConta.Descricao = financeiroConta.isPagar() ?
                "Integração CalvaTro: gerado do pagamento de varias contas" : "Integração CalvaTro: gerado do recebimento de recebíveis";
            financeiroConta.Situacao = SITUACAO.ABERTA.toStringDescription();
            financeiroConta.Tipo = movimentoFinanceiro.Tipo;
            financeiroConta.Link.Add(new Financeiro_Caixa_Link() { Ide = Guid.NewGuid(), Ide_Pai = parameter.FinanceiroCaixa.Ide, Ide_Filho = financeiroConta.Ide });
            return financeiroConta;
        }
        public Financeiro_Conta initializeFinanceiroContaFromMovimentoForCashBack(Movimento movimento, decimal valor,
            DateTime validade, PlanoConta1 planoConta)
        {
            // Creates a customer credit that is already settled: Pagar_Receber 'C', Tipo 'L'
            // (CREDITO_CLIENTE), Tipo_Conta 'O', Situacao 'Q', and Valor_Quitado equal to valor.
            // No link is added.
            Financeiro_Conta financeiroConta = new Financeiro_Conta();
            financeiroConta.Ide = Guid.NewGuid();
            financeiroConta.Tela_Origem = TELA_LINK.Movimento.ToString();
            financeiroConta.Filial.Codigo = movimento.Filial.Codigo;
            financeiroConta.Ide_Origem = movimento.Ide;
            financeiroConta.Caixa = movimento.Caixa;
            financeiroConta.Vendedor = movimento.Vendedor;
            financeiroConta.Movimento__Ide = movimento.Ide;
            financeiroConta.Sequencia = movimento.Sequencia;
            financeiroConta.Valor = valor;
            financeiroConta.Valor_Final = valor;
            financeiroConta.Funcionario_AlteracaoObj = Login.@get.copyUser;
            financeiroConta.Parcela_Numero = 1;
            financeiroConta.Parcela_Descricao = "Cashback movimento: " + movimento.getSeqOrIde;
            // Parcela_Descricao is cut to 30 characters here, and Descricao to 250 further down.
            financeiroConta.Parcela_Descricao = financeiroConta.Parcela_Descricao.formatMaxLenght(30);
            financeiroConta.Pagar_Receber = PAGAR_RECEBER.CREDITO.toStringDescription();
            financeiroConta.Tipo = TIPO.CREDITO_CLIENTE.toStringDescription();
            financeiroConta.Tipo_Conta = TIPO_CONTA.OUTRO.toStringDescription();
            financeiroConta.Situacao = SITUACAO.QUITADA.toStringDescription();
            financeiroConta.FuncionarioQuitacao = Login.@get.copyUser;
            // Chained assignment: the emission, due, original due, settlement and original
            // settlement dates all become today's date.
            financeiroConta.Quitacao = financeiroConta.Quitacao_Original =
                        financeiroConta.Vencimento_Original = financeiroConta.Vencimento = financeiroConta.Emissao = System.DateTime.Now.Date;
            // DataCompetencia carries the cashback's expiry date (validade), not an accounting
            // date.
            financeiroConta.DataCompetencia = validade;
            financeiroConta.Valor_Quitado = financeiroConta.Valor;
            financeiroConta.Cliente = movimento.Cli_For;
            financeiroConta.Plano_Conta = planoConta;
            // The audit stamps are applied after all the other fields. Data_Criacao is not set
            // here; setSaveProperties fills it on the first save.
            financeiroConta.setDadosSavesAoCriarNovoFinanceiroContaIfoodCcmBridge();
            financeiroConta.Descricao = string.Format("Cashback movimento: {0} valor: {1}", movimento.getSeqOrIde, movimento.Total_Final).formatMaxLenght(250);
            return financeiroConta;
        }
        /// <summary>
        /// Called by setSaveProperties. A zero ValorLiquido takes Valor, and a non-zero one, such
        /// as a card's net amount, is kept.
        /// </summary>
        void calcValorLiquidoIfZero() => ValorLiquido = ValorLiquido.isZero() ? Valor : ValorLiquido;

        public void setDadosSavesAoCriarNovoFinanceiroContaIfoodCcmBridge()
        {
            // Unlike setSaveProperties, this overwrites the machine name, MAC and Bridge token
            // unconditionally. It does not touch Data_Criacao, Status or Funcionario_AlteracaoObj.
            Data_Alteracao = System.DateTime.Now;
            Machine_Name = Login.@get.Machine_Name.formatMaxLenght(20);
            Save_Machine_Mac = Login.@get.Machine_Mac;
            TokenBridge = Login.@get.TokenBridge;
            Machine_Name_Alteracao = Login.@get.Machine_Name.formatMaxLenght(20);
            Machine_Mac_Alteracao = Login.@get.Machine_Mac;
            Versao = Login.@get.AppVersion;
        }
        /// <summary>
        ///  Calcula o valor minimo para conta e o troco obrigatoriamente
        /// </summary>
        /// <param name="financeiroConta"></param>
        /// <param name="movimentoFinanceiro"></param>
        /// <param name="trocoOrCredito"></param>
        static void calcularValorComAbatimentoTroco(Financeiro_Conta financeiroConta, Movimento_Financeiro movimentoFinanceiro, ref decimal trocoOrCredito)
        {
            // Only cash lines absorb change; other lines keep their full value and leave
            // trocoOrCredito unchanged. Because trocoOrCredito is passed by ref, a caller that
            // passes the same variable for every line consumes the change across lines in call
            // order.
            if (movimentoFinanceiro.isDinheiro())
            {
                // When the change covers the whole cash line, the entry keeps a one-cent value,
                // and the change drops by the line minus that cent. Example: change 30.00 and a
                // line of 20.00 give Valor 0.01, leaving 30.00 − 19.99 = 10.01 of change for later
                // lines.
                if (movimentoFinanceiro.Valor <= trocoOrCredito)
                {
                    financeiroConta.Valor = 0.01M;// calcularValorDinheiroIgualOuMenorTroco
                    trocoOrCredito = trocoOrCredito - (movimentoFinanceiro.Valor - 0.01M);
                }
                else
                {
                    // Otherwise the change is used up. Example: change 5.00 and a line of 20.00
                    // give Valor 15.00 and leave 0 change.
                    financeiroConta.Valor = movimentoFinanceiro.Valor - trocoOrCredito;// calcularValorDinheiroMaiorTroco
                    trocoOrCredito = 0;
                }
            }
            else
                financeiroConta.Valor = movimentoFinanceiro.Valor;// calcularValorDemaisContasImunesDesconto

            // Valor_Final mirrors Valor; no discount or interest is applied at creation.
            financeiroConta.Valor_Final = financeiroConta.Valor;
        }
        /// <summary>
        /// Not set by the constructor, so it is null until assigned.
        /// </summary>
        public Entity.Models.View.FinanceiroContaViewModels.GnreViewModel Gnre { get; set; }
        /// <summary>
        ///  Verifica se é Conta bancaria, fora do movimento ou outros, o que nao esta ligado a nenhuma tela e por isso, 
        ///  pode ser deletado a qualquer momoneto.
        /// </summary>
        /// <returns></returns>
        public bool isFromContaBancariaMovAvulso()
            => Ide_Origem.isEmpty() && Ide_Destino.isEmpty() && Movimento__Ide.isEmpty() && isParceladoOrContaPagar() && isQuitado();
    }
}

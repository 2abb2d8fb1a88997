/*
 * Holds one payment line of a movement: its kind as a one-letter Tipo code, amount, due date,
 * installment position, and the bank, card administrator, account, payment form and TEF objects it
 * points to. The is/isNot predicates work by comparing Tipo, and sometimes Tipo_Parcelamento or
 * the card administrator's Tipo, with the Description text of enum members. The get* display
 * properties build labels by running those predicates in a fixed order.
 * createMovimentoFinanceiroByFormaPagamento fills a new record from a payment form and one of its
 * installment rows, and can attach a TEF transaction object shared with another record.
 * setSaveProperties, or the unconditional stamping method near the end, copies machine, version
 * and token data from Login.get into the audit fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Markup;
using Util.Extensions;
using Entity.Enumerators.Tef;
using Util;
using Util.CustomClasses;
using Entity.Enumerators;

namespace Entity
{
    /// <summary>
    /// The constructor creates the nested Banco, AdministradoraCartao, FormaPagamento,
    /// ContaBancariaCarteira and Movimento_TEF objects. The flat __Ide and __Codigo properties keep
    /// no value of their own; they read and write through these objects.
    /// </summary>
    [Serializable]
    public class Movimento_Financeiro : ICloneable
    {
        /// <summary>
        /// Each base member's value is the character code of its letter, for example DINHEIRO =
        /// (int)'D' = 68, and its Description holds that same letter. Every other named member
        /// except the numbered ones near the end is an alias equal to a base value, so CH, Cheque,
        /// C and CHEQUE are all 67. C# lets an alias refer to a member declared further down.
        /// Because aliases share values, turning a TIPO value back into a name may give any of its
        /// aliases, but each alias carries the same Description letter as its base.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            [Description("L")]
            CREDITOES = CREDITO_CLIENTE,
            [Description("C")]
            CH = CHEQUE,
            [Description("C")]
            Cheque = CHEQUE,
            [Description("L")]
            FINAN_CHEQUE = CREDITO_CLIENTE,
            [Description("L")]
            CREDITO_USAR = CREDITO_CLIENTE,
            [Description("L")]
            CarteiraClienteUsadaPedidoVenda = CREDITO_CLIENTE,
            [Description("L")]
            NotaCreditoUsadaNegociacao = CREDITO_CLIENTE,
            [Description("L")]
            NotaCreditoUtilizadaVenda = CREDITO_CLIENTE,
            [Description("V")]
            VendaCredito = CREDITO_DE_TROCA,
            [Description("T")]
            CartaoCredito = CARTAO,
            [Description("T")]
            TEF = CARTAO,
            [Description("T")]
            DEBITO = CARTAO,
            [Description("I")]
            ContaBancaria = CONTA_BANCARIA,
            [Description("I")]
            FINAN_CONTABANCARIA = CONTA_BANCARIA,
            [Description("N")]
            ContaBancariaEntrada = CONTA_BANCARIA_ENTRADA,
            [Description("N")]
            FINAN_CONTABANCARIAENTRADA = CONTA_BANCARIA_ENTRADA,
            [Description("P")]
            CrediarioFechadoAVista = PARCELAMENTO,
            [Description("P")]
            DUPLICATA = PARCELAMENTO,
            [Description("P")]
            PARCELADO = PARCELAMENTO,
            [Description("B")]
            DevolveDinheiroTrocaMaior = DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR,
            [Description("D")]
            Dinheiro = DINHEIRO,
            [Description("L")]
            FINAN_DINHEIRO = CREDITO_CLIENTE,
            [Description("W")]
            ESTORNO_DINHEIRO = DINHEIRO_ENTRADA,
            [Description("W")]
            EntradaDinheiro = DINHEIRO_ENTRADA,
            [Description("W")]
            FINAN_ENTRADADINHEIRO = DINHEIRO_ENTRADA,
            [Description("W")]
            NotaCreditoEntradaDinheiro = DINHEIRO_ENTRADA,
            [Description("G")]
            FINAN_CONTAPAGAR = CONTA_PAGAR,
            [Description("U")]
            FINAN_CREDITODEVOLUCAO = CREDITO_DE_DEVOLUCAO,
            [Description("U")]
            NotaCreditoEntradaDevolucao = CREDITO_DE_DEVOLUCAO,
            [Description("V")]
            FINAN_CREDITOTROCA = CREDITO_DE_TROCA,
            [Description("V")]
            NotaCreditoEntradaTroca = CREDITO_DE_TROCA,
            [Description("O")]
            FINAN_OUTROS = OUTRO,
            [Description("O")]
            OUTROS = OUTRO,
            [Description("O")]
            Outros = OUTRO,
            [Description("O")]
            OutrosEntrada = OUTRO,
            [Description("O")]
            Bonificacao = OUTRO,
            [Description("H")]
            FINAN_TROCOENTRADA = TROCO_ENTRADA,
            [Description("H")]
            TrocoEntrada = TROCO_ENTRADA,
            [Description("X")]
            PIX = Pix,
            [Description("A")]
            TrocaCredito = GERAR_CREDITO,
            [Description("R")]
            Troco = TROCO,
            [Description("R")]
            TrocoDinheiro = TROCO,
            /// <summary>
            /// NONE is the character code of a space, 32; INVALIDO further down is an alias of it.
            /// </summary>
            [Description("")]
            NONE = (int)' ',
            [Description("D")]
            DINHEIRO = (int)'D',
            [Description("C")]
            CHEQUE = (int)'C',
            [Description("T")]
            CARTAO = (int)'T',
            [Description("P")]
            PARCELAMENTO = (int)'P',
            [Description("R")]
            TROCO = (int)'R',
            [Description("O")]
            OUTRO = (int)'O',
            [Description("G")]
            CONTA_PAGAR = (int)'G',
            [Description("L")]
            CREDITO_CLIENTE = (int)'L',
            [Description("I")]
            CONTA_BANCARIA = (int)'I',
            [Description("A")]
            GERAR_CREDITO = (int)'A',
            [Description("V")]
            CREDITO_DE_TROCA = (int)'V',
            [Description("U")]
            CREDITO_DE_DEVOLUCAO = (int)'U',
            [Description("W")]
            DINHEIRO_ENTRADA = (int)'W',
            [Description("N")]
            CONTA_BANCARIA_ENTRADA = (int)'N',
            [Description("H")]
            TROCO_ENTRADA = (int)'H',
            [Description("E")]
            CREDITO_GERADO_TROCA_MAIOR = (int)'E',
            [Description("B")]
            DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR = (int)'B',
            [Description("X")]
            Pix = (int)'X',
            /// <summary>
            /// PagamentoFornecedorCredito has no alias in the block above; CREDITO in the Estoque
            /// block below is the only other name for 'M'.
            /// </summary>
            [Description("M")]
            PagamentoFornecedorCredito = (int)'M',
            // Payment types the NF-e report's payment filter names (NFe_ReportUI).
            [Description("K")]
            VALE_COMBUSTIVEL = (int)'K',
            [Description("Z")]
            EXCLUIR = (int)'Z',
            // The one-letter names the Scanntech client uses, each the type above with that letter.
            [Description("D")]
            D = DINHEIRO,
            [Description("C")]
            C = CHEQUE,
            [Description("T")]
            T = CARTAO,
            [Description("P")]
            P = PARCELAMENTO,
            [Description("R")]
            R = TROCO,
            [Description("L")]
            L = CREDITO_CLIENTE,
            [Description("I")]
            I = CONTA_BANCARIA,
            [Description("A")]
            A = GERAR_CREDITO,
            [Description("V")]
            V = CREDITO_DE_TROCA,
            [Description("W")]
            W = DINHEIRO_ENTRADA,
            [Description("E")]
            E = CREDITO_GERADO_TROCA_MAIOR,
            [Description("B")]
            B = DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR,
            [Description("X")]
            X = Pix,
            [System.ComponentModel.Description("R")] RECEBIMENTO_DELIVERY = TROCO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("M")] CREDITO = PagamentoFornecedorCredito,
            [System.ComponentModel.Description("A")] GERAR_CREDITO_DIFERENCA = GERAR_CREDITO,
            [System.ComponentModel.Description("A")] CREDITO_RAPIDO = GERAR_CREDITO,
            [System.ComponentModel.Description("R")] Normal = TROCO,
            [System.ComponentModel.Description("R")] SAIDA = TROCO,
            [System.ComponentModel.Description("R")] AjusteEComplementar = TROCO,
            [System.ComponentModel.Description("R")] PERDE_DIFERENCA = TROCO,
            [System.ComponentModel.Description("")] INVALIDO = NONE,
            // The names the Gourmet's callers use
            PAGAMENTO = 901,
            RECEBIMENTO = 902,
            RECEBIMENTO_TROCO_CREDITO = 903,
            SAQUE = 904,
            VENDA = 905,
            // The name the PDV's Pix withdrawal uses: the customer takes the change in cash.
            [System.ComponentModel.Description("D")] SANGRIA_PIX_ELETRONICO = DINHEIRO
        }

        /// <summary>
        /// Stored as an int in the Finalidade field. PAGAMENTO = 1 is the constructor default,
        /// FRETE = 2 is what isFinalidadeFrete tests, and Troco = 1000 has no alias. CONTA_A_PAGAR,
        /// PEDIDO, Pagamento and Normal are all 1, and CONTA_A_PAGAR_FRETE is 2.
        /// </summary>
        public enum FINALIDADE
        {
            // The names callers also use for these values.
            [Description("Pagamento")]
            CONTA_A_PAGAR = PAGAMENTO,
            [Description("Frete")]
            CONTA_A_PAGAR_FRETE = FRETE,
            [System.ComponentModel.Description("Troco")]
            Troco = 1000,
            [Description("Pagamento")]
            PAGAMENTO = 1,
            [Description("Frete")]
            FRETE = 2,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Pagamento")] PEDIDO = PAGAMENTO,
            [System.ComponentModel.Description("Pagamento")] Pagamento = PAGAMENTO,
            [System.ComponentModel.Description("Pagamento")] Normal = PAGAMENTO,
        }

        /// <summary>
        /// Guid.Empty after construction. The factory method replaces it with a new Guid through
        /// genGuidIfEmpty before linking TEF data to it.
        /// </summary>
        public Guid Ide { get; set; }
        /// <summary>
        /// Points to the parent movement; the factory copies it from movimento.Ide.
        /// </summary>
        public Guid Movimento__Ide { get; set; }
        public int Filial { get; set; }
        public int Sequencia { get; set; }
        /// <summary>
        /// The one-letter payment kind that every is* predicate tests. Those predicates call
        /// Tipo.Equals, so Tipo must not be null; the constructor starts it as string.Empty.
        /// </summary>
        public string Tipo { get; set; }
        public Banco Banco { get; set; }
        /// <summary>
        /// Reads and writes Banco.Codigo. If Banco is null it first creates an empty Banco, so even
        /// a plain read can replace a null Banco with a new object.
        /// </summary>
        public int Banco__Codigo
        {
            get
            {
                if (this.Banco == null)
                    this.Banco = new Banco();
                return this.Banco.Codigo;
            }
            set
            {
                if (this.Banco == null)
                    this.Banco = new Banco();
                this.Banco.Codigo = value;
            }
        }
        public AdministradoraCartao AdministradoraCartao { get; set; }
        /// <summary>
        /// Unlike the Banco and Conta_Corrente wrappers, this one does not create the object, so
        /// AdministradoraCartao must be non-null before it is read or written.
        /// hasCartaoSemAdministradoraOuTefSemProcessamento reads it.
        /// </summary>
        public Guid AdministradoraCartao__Ide
        {
            get => this.AdministradoraCartao.Ide;
            set => this.AdministradoraCartao.Ide = value;
        }
        /// <summary>
        /// Installment position. The factory sets it from its parcela argument, and
        /// getNum_Duplicata appends it after a slash.
        /// </summary>
        public int Linha { get; set; }
        public DateTime Vencimento { get; set; }
        public decimal Valor { get; set; }
        public string Cheque_Numero { get; set; }
        public string Cheque_Terceiro { get; set; }
        public string Cheque_Agencia { get; set; }
        public string Cheque_Conta { get; set; }
        public string Cartao_Numero { get; set; }
        /// <summary>
        /// Card installment count. The factory sets it to parcela for card forms and 0 otherwise.
        /// getValorParcelaCartao divides Valor by it, and getTipoTransacaoTef tests it for exactly
        /// 1.
        /// </summary>
        public int Cartao_Qtde { get; set; }
        /// <summary>
        /// Compared with Financeiro_Conta.TIPO_CONTA descriptions by isBoleto, isCarnet, isCarteira
        /// and getTipo_Parcelamento. It must not be null when those run.
        /// </summary>
        public string Tipo_Parcelamento { get; set; }
        public FormaPagamento Forma_Pagamento { get; set; }
        /// <summary>
        /// Same lazy-create pattern as Banco__Codigo: a null Forma_Pagamento is replaced by an
        /// empty FormaPagamento before its Ide is read or written.
        /// </summary>
        public Guid Forma_Pagamento__Ide
        {
            get 
            {
                if (Forma_Pagamento == null)
                    Forma_Pagamento = new FormaPagamento();
                return Forma_Pagamento.Ide;
            } 
            set 
            {
                if (Forma_Pagamento == null)
                    Forma_Pagamento = new FormaPagamento();
                Forma_Pagamento.Ide = value; 
            }
        }
        public string Parcelamento_Numero { get; set; }
        public ContaBancaria Conta_Corrente { get; set; }
        /// <summary>
        /// Conta_Corrente is not created by the constructor, so the first read or write of this
        /// property is what creates it. getDetalheRecebimento reads Conta_Corrente.Nome directly
        /// and needs the object to exist.
        /// </summary>
        public Guid Conta_Corrente__Ide
        {
            get
            {
                if (Conta_Corrente == null)
                    Conta_Corrente = new ContaBancaria();
                return Conta_Corrente.Ide;
            }
            set
            {
                if (Conta_Corrente == null)
                    Conta_Corrente = new ContaBancaria();
                Conta_Corrente.Ide = value;
            }
        }
        public ContaBancariaCarteira ContaBancariaCarteira { get; set; }
        /// <summary>
        /// The name says Conta_Corrente, but this goes through ContaBancariaCarteira, creating it
        /// first when it is null.
        /// </summary>
        public Guid Conta_Corrente_Carteira__Ide
        {
            get
            {
                if (this.ContaBancariaCarteira == null)
                    this.ContaBancariaCarteira = new ContaBancariaCarteira();
                return this.ContaBancariaCarteira.Ide;
            }
            set
            {
                if (this.ContaBancariaCarteira == null)
                    this.ContaBancariaCarteira = new ContaBancariaCarteira();
                this.ContaBancariaCarteira.Ide = value;
            }
        }
        public string Save_Machine_Name { get; set; }
        public string Save_Versao { get; set; }
        public string Tipo_Recebimento { get; set; }
        public string Situacao { get; set; }
        public int Id { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public int Liberar_Movimento { get; set; }
        /// <summary>
        /// isTefAtivo checks this with isNotApagado.
        /// </summary>
        public int Status { get; set; }
        public int Total_Linhas { get; set; }
        public int PlanoContaFrete__Codigo { get; set; }
        public Movimento_TEF Movimento_TEF { get; set; }
        /// <summary>
        /// No lazy creation here: Movimento_TEF must be non-null. For that reason the constructor
        /// creates Movimento_TEF before it assigns this property.
        /// </summary>
        public Guid Movimento_TEF__Ide
        {
            get => this.Movimento_TEF.Ide;
            set => this.Movimento_TEF.Ide = value;
        }
        public int PlanoConta__Codigo { get; set; }
        public int Finalidade { get; set; }
        public string Descricao { get; set; }
        public DateTime DataCompetencia { get; set; }
        public Guid TokenBridge { get; set; }
        public Guid CentroCusto__Ide { get; set; }
        public Guid FormaPagamentoParcela__Ide { get; set; }
        /// <summary>
        /// The factory fills the interest and discount fields only when calcularJuros is true;
        /// otherwise they keep the constructor's 0.
        /// </summary>
        public decimal FormaPagamentoJuros { get; set; }
        public decimal FormaPagamentoDesconto { get; set; }
        public bool SaveWeb { get; set; }
        public Guid MovimentoGeradoPorRecebimento__Ide { get; set; }
        public Guid Parcela__Ide { get; set; }

        /// <summary>
        /// Gives every string string.Empty and every Guid Guid.Empty, and creates the nested
        /// objects. A fresh instance can therefore run the predicates, display properties and most
        /// wrappers without null checks.
        /// </summary>
        public Movimento_Financeiro()
        {
            this.Ide = Guid.Empty;
            this.Movimento__Ide = Guid.Empty;
            this.Filial = default(int);
            this.Sequencia = default(int);
            this.Tipo = string.Empty;
            this.Banco = new Banco();
            this.AdministradoraCartao = new AdministradoraCartao();
            this.Linha = default(int);
            this.Vencimento = new DateTime(1900, 1, 1);
            this.Valor = new decimal(0.00);
            this.Cheque_Numero = string.Empty;
            this.Cheque_Terceiro = string.Empty;
            this.Cheque_Agencia = string.Empty;
            this.Cheque_Conta = string.Empty;
            this.Cartao_Numero = string.Empty;
            this.Cartao_Qtde = default(int);
            this.Tipo_Parcelamento = string.Empty;
            this.Forma_Pagamento = new FormaPagamento();
            // Runs after the new FormaPagamento on the line above, so it writes Guid.Empty into
            // that object's Ide.
            this.Forma_Pagamento__Ide = Guid.Empty;
            this.Parcelamento_Numero = string.Empty;
            this.Tipo_Recebimento = string.Empty;
            this.Situacao = string.Empty;
            this.Save_Machine_Name = string.Empty;
            this.Save_Versao = string.Empty;
            this.ContaBancariaCarteira = new ContaBancariaCarteira();
            this.Conta_Corrente_Carteira__Ide = Guid.Empty;
            // Must come before the next line, because the Movimento_TEF__Ide setter writes through
            // Movimento_TEF without creating it.
            this.Movimento_TEF = new Movimento_TEF();
            this.Movimento_TEF__Ide = Guid.Empty;
            this.Save_Machine_Mac = string.Empty;
            this.Machine_Mac_Alteracao = string.Empty;
            this.Machine_Name_Alteracao = string.Empty;
            this.Liberar_Movimento = default(int);
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Status = default(int);
            // Defaults to 1, the PAGAMENTO value, so isFinalidadeFrete is false until Finalidade
            // is changed to 2.
            this.Finalidade = (int)FINALIDADE.PAGAMENTO;
            this.Descricao = string.Empty;
            // The local date at construction, with the time part cut to midnight.
            this.DataCompetencia = DateTime.Now.Date;
            this.TokenBridge = this.FormaPagamentoParcela__Ide = Guid.Empty;
            this.FormaPagamentoDesconto = this.FormaPagamentoJuros = default(decimal);
            this.SaveWeb = false;
            this.MovimentoGeradoPorRecebimento__Ide = Guid.Empty;
            this.Parcela__Ide = Guid.Empty;
        }
        /// <summary>
        /// These predicates compare Tipo with the Description text of Financeiro_Conta.TIPO
        /// members, not this class's TIPO. A Tipo written from another enum matches only when the
        /// letters agree.
        /// </summary>
        public Boolean isChequeOrParcelado() => Tipo.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription()) || Tipo.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription());
        public Boolean isNotChequeOrParcelado() => !isChequeOrParcelado();
        public Boolean isDinheiro() => Tipo.Equals(Financeiro_Conta.TIPO.DINHEIRO.toStringDescription());
        public Boolean isCheque() => Tipo.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription());
        public Boolean isParcelado() => Tipo.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription());
        /// <summary>
        /// The three parcel checks need Tipo to be PARCELAMENTO and Tipo_Parcelamento to be BOLETA,
        /// CARNET or CARTEIRA. Because &amp;&amp; short-circuits, Tipo_Parcelamento is read only
        /// when Tipo matches.
        /// </summary>
        public Boolean isBoleto() => Tipo.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) && Tipo_Parcelamento.Equals(Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription());
        public Boolean isCarnet() => Tipo.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) && Tipo_Parcelamento.Equals(Financeiro_Conta.TIPO_CONTA.CARNET.toStringDescription());
        public Boolean isCarteira() => Tipo.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription()) && Tipo_Parcelamento.Equals(Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription());
        public Boolean isContaBancaria() => Tipo.Equals(Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription());
        public Boolean isContaBancariaEntrada() => Tipo.Equals(Financeiro_Conta.TIPO.CONTA_BANCARIA_ENTRADA.toStringDescription());
        public Boolean isCartao() => Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription());
        public Boolean isCartaoOrPix() => Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription()) || Tipo.Equals(Financeiro_Conta.TIPO.Pix.toStringDescription());
        /// <summary>
        /// The credit and debit split uses the card administrator's Tipo. An administrator Tipo
        /// that is neither the CREDITO nor the DEBITO description makes both of these false even
        /// when isCartao is true.
        /// </summary>
        public Boolean isCartaoCredito() => Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription()) && AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription());
        public Boolean isCartaoDebito() => Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription()) && AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.DEBITO.toStringDescription());
        public Boolean isCreditoCliente() => Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription());
        public Boolean isNotCreditoCliente() => !isCreditoCliente();
        public Boolean isTroco() => Tipo.Equals(Financeiro_Conta.TIPO.TROCO.toStringDescription());
        public Boolean isNotTroco() => !isTroco();
        public Boolean isTrocoEntrada() => Tipo.Equals(Financeiro_Conta.TIPO.TROCO_ENTRADA.toStringDescription());
        public Boolean isNotTrocoEntrada() => !isTrocoEntrada();
        public Boolean isGerarCredito() => Tipo.Equals(Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription());
        public Boolean isNotGerarCredito() => !isGerarCredito();
        public Boolean isCreditoGeradoDeTrocaMaior() => Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription());
        public Boolean isCreditoTroca() => Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription());
        public Boolean isNotCreditoTroca() => !isCreditoTroca();
        /// <summary>
        /// Tests DINHEIRO_ENTRADA only. The DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR code has its own
        /// predicate further down, and getTipo and getDetalheRecebimento accept either.
        /// </summary>
        public Boolean isDevolveDinheiro() => Tipo.Equals(Financeiro_Conta.TIPO.DINHEIRO_ENTRADA.toStringDescription());
        public Boolean isNotDevolveDinheiro() => !isDevolveDinheiro();
        public Boolean isPagamentoFornecedorCredito() => Tipo.Equals(Financeiro_Conta.TIPO.PagamentoFornecedorCredito.toStringDescription());
        public Boolean isNotPagamentoFornecedorCredito() => !isPagamentoFornecedorCredito();
        public Boolean isDevolveDinheiroDeTrocaMaior() => Tipo.Equals(Financeiro_Conta.TIPO.DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR.toStringDescription());
        public Boolean isNotDevolveDinheiroDeTrocaMaior() => !isDevolveDinheiroDeTrocaMaior();
        public Boolean isGerarCreditoOrDevolveDinheiro() => isGerarCredito() || isDevolveDinheiro();
        public Boolean isContaPagar() => Tipo.Equals(Financeiro_Conta.TIPO.CONTA_PAGAR.toStringDescription());
        public Boolean isOutro() => Tipo.Equals(Financeiro_Conta.TIPO.OUTRO.toStringDescription());
        public Boolean isNotOutro() => !isOutro();
        public Boolean isCreditoDevolucao() => Tipo.Equals(Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription());
        public Boolean isNotCreditoDevolucao() => !isCreditoDevolucao();
        public Boolean isPix() => Tipo.Equals(Financeiro_Conta.TIPO.Pix.toStringDescription());
        public Boolean isNotPix() => !isPix();
        /// <summary>
        /// True when a TEF transaction is linked, the record's Status is not apagado, and at least
        /// one of Arq_Confirmacao_Cancelamento and Arq_Resposta_Cancelamento is still empty. Once
        /// both are filled, the TEF no longer counts as active.
        /// </summary>
        public Boolean isTefAtivo() => Movimento_TEF__Ide.isNotEmpty() && Status.isNotApagado() && (this.Movimento_TEF.Arq_Confirmacao_Cancelamento.isEmpty() || this.Movimento_TEF.Arq_Resposta_Cancelamento.isEmpty());
        /// <summary>
        /// These two test Tipo_Recebimento, not Tipo, and use this class's own TIPO, whose DINHEIRO
        /// and DINHEIRO_ENTRADA Descriptions are D and W.
        /// </summary>
        public Boolean isTipoRecebimentoDinheiro() => Tipo_Recebimento.Equals(Movimento_Financeiro.TIPO.DINHEIRO.toStringDescription());
        public Boolean isTipoRecebimentoDevolveDinheiro() => Tipo_Recebimento.Equals(Movimento_Financeiro.TIPO.DINHEIRO_ENTRADA.toStringDescription());
        /// <summary>
        /// Finalidade is an int, so this is true only when it equals 2, the FRETE value.
        /// </summary>
        public Boolean isFinalidadeFrete() => Finalidade.Equals(Movimento_Financeiro.FINALIDADE.FRETE.toInt());
        /// <summary>
        /// Reads AdministradoraCartao.ParcelaSelecionada before isCartao, so that member is read
        /// whatever the Tipo is.
        /// </summary>
        public Boolean isBaixaAutomaticaOnlyCartao() => this.AdministradoraCartao.ParcelaSelecionada.isBaixaAutomatica() && isCartao();

        /// <summary>
        /// Does nothing when Login.get.IsSyncBridge is true. Otherwise the creation stamps
        /// (Save_Machine_Name, Save_Machine_Mac, TokenBridge) are filled only while still empty, so
        /// the first call's values survive later calls. Data_Alteracao, both alteration machine
        /// fields and Save_Versao are overwritten on every call.
        /// </summary>
        public void setSaveProperties()
        {
            if (!Login.get.IsSyncBridge)
            {
                Data_Alteracao = DateTime.Now;
                if (Save_Machine_Name.isEmpty()) Save_Machine_Name = Login.get.Machine_Name;
                if (Save_Machine_Mac.isEmpty()) Save_Machine_Mac = Login.get.Machine_Mac;
                if (TokenBridge.isEmpty()) TokenBridge = Login.get.TokenBridge;
                Machine_Mac_Alteracao = Login.get.Machine_Mac;
                Machine_Name_Alteracao = Login.get.Machine_Name;
                Save_Versao = Login.get.AppVersion;
            }
        }

        /// <summary>
        /// Falls back to the Tipo label when the payment form has no description. Otherwise it uses
        /// getDescricaoForPdv: a card form described as "Cartao" with Cartao_Qtde 3 shows "Cartao -
        /// 3x".
        /// </summary>
        public string getFormaPgto
        {
            get => Forma_Pagamento.Descricao.isEmpty() ? getTipo: getDescricaoForPdv();
        }

        public string getValor
        {
            // Uses the current culture's "n2" format with two decimals and group separators;
            // 1234.5 gives "R$ 1,234.50" in en-US and "R$ 1.234,50" in pt-BR.
            get => "R$ " + Valor.ToString("n2");
        }

        public string getValorParcelaCartao
        {
            // Truncates to cents, so the result never exceeds the exact share. Example: Valor 100
            // and Cartao_Qtde 3 give 100/3 = 33.333…, ×100 = 3333.33…, truncated to 3333, ÷100 =
            // 33.33. A zero amount or count returns the fixed text "0.00" without culture
            // formatting, which also avoids dividing by zero.
            get => Valor.isZero() || Cartao_Qtde.isZero() ? "0.00" : (Math.Truncate(Valor / Cartao_Qtde * 100) / 100).ToString("n2");
        }

        /// <summary>
        /// Maps Tipo to a label from TipoRecebimentoMovimentoFinanceiroEnumerator by testing the
        /// predicates in sequence; the first match wins. Both cash-entry codes share the
        /// DinheiroEntrada label. There is no branch for isPagamentoFornecedorCredito, and an
        /// unmatched Tipo gives string.Empty.
        /// </summary>
        public string getTipo
        {
            get
            {
                if (isDinheiro())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Dinheiro.toStringDescription();
                else if (isCheque())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Cheque.toStringDescription();
                else if (isCartao())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Cartao.toStringDescription();
                else if (isParcelado())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Parcelamento.toStringDescription();
                else if (isTroco())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Troco.toStringDescription();
                else if (isOutro())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.Outro.toStringDescription();
                else if (isContaBancaria())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.ContaBancaria.toStringDescription();
                else if (isContaBancariaEntrada())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.DepositoBancario.toStringDescription();
                else if (isGerarCredito())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.GeradoCredito.toStringDescription();
                else if (isCreditoCliente())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.UsadoCredito.toStringDescription();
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
                else if (isCreditoGeradoDeTrocaMaior())
                    return Entity.Enumerators.FinanceiroContaEnumerators.TipoRecebimentoMovimentoFinanceiroEnumerator.CreditoGeradoTrocaMaior.toStringDescription();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses this class's TIPO.CARTAO. A card line whose administrator has a positive Codigo
        /// gets a credit or debit label, and any administrator Tipo other than credit is labelled
        /// debit. Every other case, including a card with Codigo 0, returns getTipo.
        /// </summary>
        public string getTipoPagamento
        {
            get
            {
                if (Tipo.Equals(TIPO.CARTAO.toStringDescription()))
                {
                    if (AdministradoraCartao.Codigo > 0)
                        return AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()) ? "Cartão de Crédito" : "Cartão de Débito";
                    else
                        return getTipo;
                }
                else
                    return getTipo;
            }
        }

        public string getDataCompetencia => DataCompetencia.toStringOrEmpty();

        /// <summary>
        /// A payment form whose Ide is Guid.Empty counts as absent, so the Tipo label is shown
        /// instead of its Descricao. Values assigned through the private setter are discarded.
        /// </summary>
        public String getForma_Pagamento__Descricao
        {
            get
            {
                if (this.Forma_Pagamento.Ide == Guid.Empty)
                    return getTipo;
                else
                    return Forma_Pagamento.Descricao;
            }
            private set { }
        }
        
        public String getAdministradoraCartao__Nome
        {
            get => this.AdministradoraCartao.Nome;
        }

        public string getDetalheRecebimento
        {
            get
            {
                // Builds a one-line summary per kind. A card with administrator Nome "X", 3
                // installments and number "1234" gives "Cartão: X - Qtde: 3 - Num: 1234", and the
                // number part is left out when Cartao_Numero is null or empty. Kinds without a
                // branch return an empty string.
                if (isCheque())
                    return "Banco: " + Banco.Nome + " - Cheque: " + Cheque_Numero;
                else if (isCartao())
                    return "Cartão: " + AdministradoraCartao.Nome + " - Qtde: " + Cartao_Qtde.ToString() + (string.IsNullOrEmpty(Cartao_Numero) ? string.Empty : " - Num: " + Cartao_Numero);
                else if (isParcelado())
                    return getTipo_Parcelamento;
                else if (isContaBancaria())
                    return "Conta: " + Conta_Corrente.Nome + " - Data: " + Vencimento.ToShortDateString();
                else if (isContaPagar())
                    return "Conta a pagar";
                else if (isDevolveDinheiro() || isDevolveDinheiroDeTrocaMaior())
                    return "Dinheiro entrada";
                else
                    return String.Empty;
            }
        }

        public String getTipo_Parcelamento
        {
            get
            {
                if (Tipo_Parcelamento.Equals(Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription()))
                    return "Carteira";
                else if (Tipo_Parcelamento.Equals(Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription()))
                    return "Boleta";
                else if (Tipo_Parcelamento.Equals(Financeiro_Conta.TIPO_CONTA.CARNET.toStringDescription()))
                    return "Carnê";
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Joins a note number and this line's position: "123" with Linha 2 gives "123/2".
        /// </summary>
        public string getNum_Duplicata(String num_nfe)
        {
            return num_nfe + "/" + this.Linha.ToString();
        }

        /// <summary>
        /// MemberwiseClone is shallow: the copy shares the same Banco, AdministradoraCartao,
        /// Forma_Pagamento, Conta_Corrente and Movimento_TEF objects, so editing one of them
        /// through the clone also changes the original.
        /// </summary>
        public Object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns the numeric transaction code as a string. Voucher is checked first and overrides
        /// the credit/debit split. Credit with exactly one installment is the cash credit code;
        /// otherwise the code depends on whether the payment form is financed by the administrator.
        /// Every non-credit, non-voucher case is debit, either pre-dated or cash.
        /// </summary>
        public string getTipoTransacaoTef
        {
            get
            {
                if (AdministradoraCartao.Voucher)
                    return ArquivoTefSolicitacao.TIPO_TRANSACAO.VOUCHER.toInt().ToString();
                else if (AdministradoraCartao.Tipo.Equals(AdministradoraCartao.TIPO_CARTAO.CREDITO.toStringDescription()))
                {
                    // Only exactly 1 counts as a single payment; a count of 0, as well as 2 or
                    // more, falls into the installment codes.
                    if (Cartao_Qtde == 1)
                        return ArquivoTefSolicitacao.TIPO_TRANSACAO.CREDITO_VISTA.toInt().ToString();
                    else if (Forma_Pagamento.FinanciadoAdministradora)
                        return ArquivoTefSolicitacao.TIPO_TRANSACAO.CREDITO_PARCELADO_ADMINISTRADORA.toInt().ToString();
                    else
                        return ArquivoTefSolicitacao.TIPO_TRANSACAO.CREDITO_PARCELADO_ESTABELECIMENTO.toInt().ToString();
                }
                else if (AdministradoraCartao.DebitoPreDatado)
                    return ArquivoTefSolicitacao.TIPO_TRANSACAO.DEBITO_PRE_DATADO.toInt().ToString();
                else
                    return ArquivoTefSolicitacao.TIPO_TRANSACAO.DEBITO_AVISTA.toInt().ToString();
            }
        }

        public string getTipoTransacaoTefOrPix
        {
            get
            {
                // Pix administrators get an empty code instead of a card transaction type.
                if (AdministradoraCartao.Pix)
                    return string.Empty;
                else
                    return getTipoTransacaoTef;
            }
        }

        /// <summary>
        /// Returns 1 when there is no payment form (Ide empty) or its ViasTef is 0; otherwise it
        /// returns that form's value.
        /// </summary>
        public int getViasTefFormaPagamentoOrUmPorDefault() => Forma_Pagamento.Ide.isEmpty() || Forma_Pagamento.ViasTef.isZero() ? 1: Forma_Pagamento.ViasTef;
        public DateTime DataMovimento { get; set; }

        /// <summary>
        /// Builds one installment line. parcela becomes Linha, and for card forms also the
        /// installment count, while totalMaxParcelas becomes Total_Linhas. The related bank,
        /// account, wallet and administrator objects come from
        /// formaPagamentoParcela.DetalheParcela, and the cheque and card number fields are read
        /// from it too. A TEF form can attach an existing TEF transaction.
        /// </summary>
        public static Movimento_Financeiro createMovimentoFinanceiroByFormaPagamento(
            Movimento movimento, 
            FormaPagamento formaPagamento, 
            FormaPagamentoParcela formaPagamentoParcela,
            Decimal valor,
            DateTime vencimento,
            int parcela,
            int totalMaxParcelas,
            List<Movimento_Financeiro> movimentoFinanceiroAdicionar,
            Movimento_TEF movimentoTef = null,
            bool calcularJuros = true)
        {
            var movimento_financeiro = new Movimento_Financeiro();

            // Ide is Guid.Empty straight from the constructor, so this generates a new Guid. It
            // must happen before the TEF step below, which stores this Ide in the TEF object.
            movimento_financeiro.Ide = movimento_financeiro.Ide.genGuidIfEmpty();
            movimento_financeiro.Movimento__Ide = movimento.Ide;
            // Tipo comes from the payment form's numeric Tipo, cast to TIPO_FORMA_PAGAMENTO and
            // turned into its description, so it must use the same letters the predicates compare
            // against.
            movimento_financeiro.Tipo = ((FormaPagamento.TIPO_FORMA_PAGAMENTO)formaPagamento.Tipo).toStringDescription();
            movimento_financeiro.Tipo_Parcelamento = formaPagamento.TipoParcelamento;

            // Card forms take the total interest and discount for the installment count; other
            // forms compute them per installment from formaPagamentoParcela.Parcela and parcela.
            if (calcularJuros)
            {
                movimento_financeiro.FormaPagamentoJuros = formaPagamento.isCartao() ? formaPagamento.getJurosTotal(parcela) : formaPagamento.calculateJurosParcela(formaPagamentoParcela.Parcela, parcela);
                movimento_financeiro.FormaPagamentoDesconto = formaPagamento.isCartao() ? formaPagamento.getDescontoTotal(parcela) : formaPagamento.calculateDescontoParcela(formaPagamentoParcela.Parcela, parcela);

            }
            movimento_financeiro.Linha = parcela;
            movimento_financeiro.Total_Linhas = totalMaxParcelas;
            movimento_financeiro.Valor = valor;
            movimento_financeiro.Vencimento = vencimento;
            movimento_financeiro.AdministradoraCartao = formaPagamentoParcela.DetalheParcela.AdministradoraCartao.deepCloneByExpressionTree();
            movimento_financeiro.Banco = formaPagamentoParcela.DetalheParcela.Banco.deepCloneByExpressionTree();
            movimento_financeiro.Conta_Corrente = formaPagamentoParcela.DetalheParcela.Conta_Corrente.deepCloneByExpressionTree();
            movimento_financeiro.ContaBancariaCarteira = formaPagamentoParcela.DetalheParcela.ContaBancariaCarteira.deepCloneByExpressionTree();
            movimento_financeiro.Forma_Pagamento = formaPagamento.deepCloneByExpressionTree();
            movimento_financeiro.FormaPagamentoParcela__Ide = formaPagamentoParcela.Ide;
            // For card forms, parcela is read as the number of card installments, which
            // getValorParcelaCartao and getTipoTransacaoTef later use.
            movimento_financeiro.Cartao_Qtde = formaPagamento.isCartao() ? parcela : 0;
            movimento_financeiro.Cartao_Numero = formaPagamentoParcela.DetalheParcela.Cartao_Numero;
            movimento_financeiro.Cheque_Agencia = formaPagamentoParcela.DetalheParcela.Cheque_Agencia;
            movimento_financeiro.Cheque_Conta = formaPagamentoParcela.DetalheParcela.Cheque_Conta;
            movimento_financeiro.Cheque_Numero = formaPagamentoParcela.DetalheParcela.Cheque_Numero;
            movimento_financeiro.Cheque_Terceiro = formaPagamentoParcela.DetalheParcela.Cheque_Terceiro;

            // A non-empty movimentoFinanceiroAdicionar wins over movimentoTef: its first entry's
            // Movimento_TEF is used and movimentoTef is ignored. If neither is available, the
            // empty Movimento_TEF from the constructor stays.
            if (formaPagamento.isTef())
            {
                if (movimentoFinanceiroAdicionar.isNotEmpty())
                {
                    // Assigns the same TEF object, not a copy, and then points its
                    // Movimento_Financeiro__Ide at the new line. Any earlier line holding that
                    // object now sees the new Ide too.
                    movimento_financeiro.Movimento_TEF = movimentoFinanceiroAdicionar.FirstOrDefault().Movimento_TEF;
                    movimento_financeiro.Movimento_TEF.Movimento_Financeiro__Ide = movimento_financeiro.Ide;
                }
                else if (movimentoTef != null)
                {
                    movimento_financeiro.Movimento_TEF = movimentoTef;
                    movimento_financeiro.Movimento_TEF.Movimento_Financeiro__Ide = movimento_financeiro.Ide;
                }
            }
            return movimento_financeiro;
        }

        /// <summary>
        /// True unless Tipo is TROCO, TROCO_ENTRADA or OUTRO; an empty Tipo also gives true.
        /// </summary>
        public Boolean isNotGenConta()
        {
            var types = new List<string>()
            {
                Financeiro_Conta.TIPO.TROCO.toStringDescription(),
                Financeiro_Conta.TIPO.TROCO_ENTRADA.toStringDescription(),
                Financeiro_Conta.TIPO.OUTRO.toStringDescription()
            };
            return !types.Contains(Tipo);
        }

        /// <summary>
        /// True only for the three credit kinds: customer credit, exchange credit and return
        /// credit.
        /// </summary>
        public Boolean isSomeTroca()
        {
            var types = new List<string>()
            {
                Financeiro_Conta.TIPO.CREDITO_CLIENTE.toStringDescription(),
                Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
                Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
            };
            return types.Contains(Tipo);
        }

        /// <summary>
        /// Appends the installment count only for card forms, for example " - 2x"; other forms
        /// return the description unchanged.
        /// </summary>
        public String getDescricaoForPdv() => Forma_Pagamento.isCartao() ? $"{Forma_Pagamento.Descricao} - {Cartao_Qtde}x" : Forma_Pagamento.Descricao;

        /// <summary>
        /// Reports integrated payment whenever a TEF transaction is linked (Movimento_TEF.Ide not
        /// empty), and non-integrated otherwise, as the enumerator's numeric value in text.
        /// </summary>
        public String getNfTipoIntegracaoCartao() => this.Movimento_TEF.Ide.isNotEmpty() ? Entity.Enumerators.DfeEnumerators.TipoIntegracaoCartaoEnumerator.PagamentoIntegrado.toInt().ToString() : Entity.Enumerators.DfeEnumerators.TipoIntegracaoCartaoEnumerator.PagamentNaoIntegrado.toInt().ToString();

        /// <summary>
        /// Uses the TEF authorization code when a TEF transaction is linked, otherwise
        /// Cartao_Numero. Either value is trimmed, so it must not be null.
        /// </summary>
        public String getCodigoAutorizacao() => (this.Movimento_TEF.Ide.isNotEmpty() ? this.Movimento_TEF.Codigo_Autorizacao : Cartao_Numero).Trim();

        /// <summary>
        /// Unlike setSaveProperties, this ignores IsSyncBridge and overwrites every stamp,
        /// including the creation machine fields and TokenBridge, even when they are already
        /// filled.
        /// </summary>
        public void setDadosSavesAoCriarNovoMovimentoFinanceiroCompativelIfoodCcmBridge()
        {
            Data_Alteracao = DateTime.Now;
            Save_Machine_Name = Login.get.Machine_Name;
            Save_Machine_Mac = Login.get.Machine_Mac;
            TokenBridge = Login.get.TokenBridge;
            Machine_Name_Alteracao = Login.get.Machine_Name;
            Machine_Mac_Alteracao = Login.get.Machine_Mac;
            Save_Versao = Login.get.AppVersion;
        }

        /// <summary>
        /// Reads the key from the payment form's own administrator, not from this line's
        /// AdministradoraCartao.
        /// </summary>
        public String getChavePosAssociada() => Forma_Pagamento.AdministradoraCartao.ChaveUnicaEmpresaPos;
        /// <summary>
        /// A numeric threshold: any TEF model whose value is at least that member's value counts,
        /// including models numbered above it.
        /// </summary>
        public Boolean isPosDroid() => this.Movimento_TEF.ModeloTEF >= ModeloTef.StonePosAndroid.toInt();
        /// <summary>
        /// &amp;&amp; binds tighter than ||: this is true for a card or Pix line whose
        /// administrator Ide is empty, or whose branch has TEF configured while the payment form
        /// uses TEF but no TEF transaction is linked.
        /// </summary>
        public Boolean hasCartaoSemAdministradoraOuTefSemProcessamento() => isCartaoOrPix() && (AdministradoraCartao__Ide.isEmpty() || Login.get.Filial.isTefConfigurado() && Forma_Pagamento.UtilizarTef && this.Movimento_TEF.Ide.isEmpty());
        public bool Entregue { get; set; }
    }
}

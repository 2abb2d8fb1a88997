/*
 * Models one cash-register movement: its branch, register and operator, a type code stored as
 * text, and the amount split by payment method. The TIPO_MOVIMENTACAO enum supplies those codes
 * through Description attributes, and the is… predicates compare Tipo_Movimentacao against them.
 * Computed totals combine the payment fields in different ways, and one of them counts a field
 * only when the linked Caixa's conference flag for it is set. Before saving, callers stamp audit
 * fields from Login.get with setSaveProperties, or with the last method, which overwrites them
 * without conditions. The constructor leaves no reference or string null, and the predicates and
 * the Caixa-based members rely on that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Financeiro_Caixa
    {
        #region Enums
        /// <summary>
        /// Only the eleven values numbered 0 to 10 and ENTREGA have numbers of their own. Every
        /// other name is an alias that takes another member's number and repeats that member's
        /// Description, so any name resolves to the same stored code. A new alias must copy the
        /// Description of the member it points to, because when names share a number the runtime
        /// may report any of them for that value.
        /// </summary>
        public enum TIPO_MOVIMENTACAO
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("FEC")]
            FechamentoCaixa = FECHAMENTO_CAIXA,
            [System.ComponentModel.Description("FEC")]
            FECHAMENTO = FECHAMENTO_CAIXA,
            [System.ComponentModel.Description("FEC")]
            FECHADO = FECHAMENTO_CAIXA,
            [System.ComponentModel.Description("ABR")]
            CAIXA_ABERTO = ABERTURA_CAIXA,
            [System.ComponentModel.Description("ABR")]
            A = ABERTURA_CAIXA,
            [System.ComponentModel.Description("REC")]
            Recebimento_Caixa = RECEBIMENTO,
            [System.ComponentModel.Description("REC")]
            CONTA_RECEBER = RECEBIMENTO,
            [System.ComponentModel.Description("PAG")]
            Pgto_Conta = PAGAMENTO,
            [System.ComponentModel.Description("TRE")]
            ENTRADA = TRANSFERENCIA_ENTRADA,
            [System.ComponentModel.Description("TRE")]
            Entrada = TRANSFERENCIA_ENTRADA,
            [System.ComponentModel.Description("TRE")]
            E = TRANSFERENCIA_ENTRADA,
            [System.ComponentModel.Description("TRS")]
            Retirada_CaixaDestino_Fundo = TRANSFERENCIA_SAIDA,
            [System.ComponentModel.Description("VND")]
            VD = VENDA,
            [System.ComponentModel.Description("VND")]
            PV = VENDA,
            [System.ComponentModel.Description("DEV")]
            CANCELAMENTO = DEVOLUCAO,
            [System.ComponentModel.Description("MM")]
            LANCAMENTO = MOVIMENTACAO_MANUAL,
            [System.ComponentModel.Description("VND")]
            Normal = VENDA,
            [System.ComponentModel.Description("MM")]
            CAIXA = MOVIMENTACAO_MANUAL,
            [System.ComponentModel.Description("MM")]
            CAIXA_OUTROS = MOVIMENTACAO_MANUAL,
            [System.ComponentModel.Description("ABR")]
            FUNDO_TROCO = ABERTURA_CAIXA,
            [System.ComponentModel.Description("ABR")]
            Fundo_Troco = ABERTURA_CAIXA,
            [System.ComponentModel.Description("ENTREGA")]
            ENTREGA = 1001,
            [System.ComponentModel.Description("MM")]
            MOVIMENTACAO_MANUAL = 0,
            [System.ComponentModel.Description("VND")]
            VENDA = 1,
            [System.ComponentModel.Description("ABR")]
            ABERTURA_CAIXA = 2,
            [System.ComponentModel.Description("FEC")]
            FECHAMENTO_CAIXA = 3,
            [System.ComponentModel.Description("REC")]
            RECEBIMENTO = 4,
            [System.ComponentModel.Description("TRE")]
            TRANSFERENCIA_ENTRADA = 5,
            [System.ComponentModel.Description("TRS")]
            TRANSFERENCIA_SAIDA = 6,
            [System.ComponentModel.Description("DEV")]
            DEVOLUCAO = 7,
            [System.ComponentModel.Description("COM")]
            COMPRA = 8,
            [System.ComponentModel.Description("PAG")]
            PAGAMENTO = 9,
            [System.ComponentModel.Description("RFC")]
            RECEBIMENTO_FECHAMENTO = 10,
            [System.ComponentModel.Description("TRS")] SANGRIA = TRANSFERENCIA_SAIDA,
            [System.ComponentModel.Description("TRE")] DUMMY = TRANSFERENCIA_ENTRADA,
            [System.ComponentModel.Description("MM")] MOVIMENTAR = MOVIMENTACAO_MANUAL
        }
        #endregion
        #region Atributos
        public Guid    Ide                   { get; set; }
        public Guid    Movimento__Ide        { get; set; }
        public Filial  Filial                { get; set; }
        /// <summary>
        /// Both accessors create an empty Filial when it is null. So even reading the code can
        /// replace a null Filial with a new instance and return that instance's default Codigo.
        /// Caixa__Codigo, Usuario_Caixa__Codigo and Usuario_Caixa__Ide below follow the same
        /// pattern.
        /// </summary>
        public int     Filial__Codigo
        {
            get
            {
                if (this.Filial == null)
                    this.Filial = new Filial();
                return this.Filial.Codigo;
            }
            set
            {
                if (this.Filial == null)
                    this.Filial = new Filial();
                this.Filial.Codigo = value;
            }
        }
        public Caixa   Caixa                 { get; set; }
        public int     Caixa__Codigo
        {
            get
            {
                if (this.Caixa == null)
                    this.Caixa = new Caixa();
                return this.Caixa.Codigo;
            }
            set
            {
                if (this.Caixa == null)
                    this.Caixa = new Caixa();
                this.Caixa.Codigo = value;
            }
        }
        public Funcionario Usuario_Caixa     { get; set; }
        public int    Usuario_Caixa__Codigo
        {
            get 
            {
                if (Usuario_Caixa == null)
                    Usuario_Caixa = new Funcionario();
                return Usuario_Caixa.Codigo; 
            }
            set
            {
                if (Usuario_Caixa == null)
                    Usuario_Caixa = new Funcionario();
                Usuario_Caixa.Codigo = value; 
            }
        }

        public Guid Usuario_Caixa__Ide
        {
            get
            {
                if (Usuario_Caixa == null)
                    Usuario_Caixa = new Funcionario();
                return Usuario_Caixa.Ide;
            }
            set
            {
                if (Usuario_Caixa == null)
                    Usuario_Caixa = new Funcionario();
                Usuario_Caixa.Ide = value;
            }
        }
        
        /// <summary>
        /// Codigo da filial onde aconteceu a movimentação
        /// </summary>
        public int     Movimento_Filial      { get; set; }

        /// <summary>
        /// Sequencia da movimentação na filial ( Quando for Venda / Devolução, então é o codigo da venda )
        /// </summary>
        public int     Movimento_Sequencia   { get; set; }
        
        /// <summary>
        /// Tipo da movimentação (descrição de TIPO_MOVIMENTACAO)
        /// </summary>
        public string  Tipo_Movimentacao     { get; set; }
        public DateTime Data                 { get; set; }
        public string  Descricao             { get; set; }
        public decimal Dinheiro              { get; set; }
        public decimal Cheque                { get; set; }
        /// <summary>
        /// Cartao is counted only by getTotalLinhaConferencia. getTotalLinha and getTotalSoma use
        /// Cartao_Credito and Cartao_Debito instead.
        /// </summary>
        public decimal Cartao                { get; set; }
        public decimal Parcelamento_Boleto   { get; set; }
        public decimal Parcelamento_Carne    { get; set; }
        public decimal Parcelamento_Carteira { get; set; }
        public decimal Outros                { get; set; }

        /// <summary>
        /// Troco is left out of every total computed in this class.
        /// </summary>
        public decimal Troco { get; set; }

        public DateTime Data_Alteracao       { get; set; }
        public List<Guid> Financeiro_Conta__Pais    { get; set; }
        public List<Guid> Financeiro_Conta__Filhos  { get; set; }
        public Guid Caixa_MovIde             { get; set; }
        
        public Financeiro_Caixa_Mov Caixa_Mov { get; set; }
        public string Machine_Name { get; set; }
        public string Versao { get; set; }
        
        public int  Id { get; set; }

        public string Save_Machine_Mac { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public decimal Cartao_Credito { get; set; }
        public decimal Cartao_Debito { get; set; }
        public decimal CartaoVoucher { get; set; }
        
        public decimal ContaBancaria { get; set; }

        public Guid TokenBridge { get; set; }
        
        public decimal Pix { get; set; }
        
        public bool SaveWeb { get; set; }
        #endregion

        #region Propriedades
        /// <summary>
        /// Unlike Caixa__Codigo, this accessor does not create a Caixa when it is null. Caixa must
        /// therefore be set before it is read or written; the constructor sets it.
        /// </summary>
        public Guid Caixa__Ide { get => Caixa.Ide;set => Caixa.Ide = value; }
        #endregion
        #region Construtor
        /// <summary>
        /// Both dates start at the same fixed default rather than DateTime.MinValue. Saldo_Final
        /// and Linha, declared at the end of the class, are reset here too.
        /// </summary>
        public Financeiro_Caixa()
        {
            Ide                    = Guid.Empty;
            Movimento__Ide         = Guid.Empty;
            this.Filial            = new Filial();
            this.Caixa             = new Caixa();
            Usuario_Caixa          = new Funcionario();
            Caixa_Mov              = new Financeiro_Caixa_Mov();
            Movimento_Filial       = 0;
            Movimento_Sequencia    = 0;
            Tipo_Movimentacao      = string.Empty;
            Data                   = new DateTime(1900, 1, 1);
            Descricao              = string.Empty;
            Dinheiro               = 0;
            Cheque                 = 0;
            Cartao                 = 0;
            Parcelamento_Boleto    = 0;
            Parcelamento_Carne     = 0;
            Parcelamento_Carteira  = 0;
            Outros                 = 0;
            Troco                  = 0;
            Data_Alteracao         = new DateTime(1900, 1, 1);
            Financeiro_Conta__Pais   = new List<Guid>();
            Financeiro_Conta__Filhos = new List<Guid>();
            Caixa_MovIde           = Guid.Empty;
            Saldo_Final = 0;
            Linha = 0;
            Machine_Name = string.Empty;
            Versao = string.Empty;
            Save_Machine_Mac = string.Empty;
            Machine_Mac_Alteracao = string.Empty;
            Machine_Name_Alteracao = string.Empty;
            Cartao_Credito = Cartao_Debito= CartaoVoucher = 0;
            TokenBridge = Guid.Empty;
            Pix = 0;
            SaveWeb = false;
        }
        #endregion
        
        #region Metodos
        /// <summary>
        /// Each predicate compares Tipo_Movimentacao with the code toStringDescription returns for
        /// one base member, using case-sensitive ordinal string Equals. Tipo_Movimentacao must not
        /// be null, or the call throws.
        /// </summary>
        public bool isDevolucao()=> Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.DEVOLUCAO.toStringDescription());
        public bool isVenda() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.VENDA.toStringDescription());
        public bool isFechamentoCaixa() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.FECHAMENTO_CAIXA.toStringDescription());
        /// <summary>
        /// This is the negation of isFechamentoCaixa, so an empty or unrecognised code also counts
        /// as not closing. isNotMovimentacaoManual works the same way.
        /// </summary>
        public bool isNotFechamentoCaixa() => !isFechamentoCaixa();
        public bool isMovimentacaoManual() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL.toStringDescription());
        public bool isNotMovimentacaoManual() => !isMovimentacaoManual();
        public bool isAberturaCaixa() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.ABERTURA_CAIXA.toStringDescription());
        public bool isRecebimento() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription());
        public bool isTransferenciaEntrada() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.TRANSFERENCIA_ENTRADA.toStringDescription());
        public bool isTransferenciaSaida() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.TRANSFERENCIA_SAIDA.toStringDescription());
        public bool isCompra() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.COMPRA.toStringDescription());
        public bool isPagamento() => Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.PAGAMENTO.toStringDescription());
        public bool isRecebimentoFechamento()=> Tipo_Movimentacao.Equals(TIPO_MOVIMENTACAO.RECEBIMENTO_FECHAMENTO.toStringDescription());

        /// <summary>
        /// Returns true when the code is either the sale code or the return code. Because it uses
        /// Contains instead of calling Equals on the property, a null Tipo_Movimentacao returns
        /// false rather than throwing.
        /// </summary>
        public bool IsVendaAndDevolucao() => new string[] { TIPO_MOVIMENTACAO.VENDA.toStringDescription(), TIPO_MOVIMENTACAO.DEVOLUCAO.toStringDescription() }.Contains(Tipo_Movimentacao);
        
        /// <summary>
        /// Seta os Campos
        /// Data_Alteracao,Versao,Machine_Name,Save_Machine_Mac,TokenBridge,Machine_Mac_Alteracao,Machine_Name_Alteracao,SaveWeb
        /// </summary>
        public void setSaveProperties()
        {
            // When IsSyncBridge is set, nothing is stamped and the values the record already
            // carries are kept.
            if (!Login.get.IsSyncBridge)
            {
                Data_Alteracao = DateTime.Now;
                Versao = Login.get.AppVersion;
                // Machine_Name, Save_Machine_Mac and TokenBridge are filled only while still
                // empty, so they keep the values from the first save. Data_Alteracao, Versao and
                // the _Alteracao fields are overwritten on every save that passes the IsSyncBridge
                // check.
                if (Machine_Name.isEmpty())
                    Machine_Name = Login.get.Machine_Name.formatMaxLenght(20);
                if (Save_Machine_Mac.isEmpty())
                    Save_Machine_Mac         = Login.get.Machine_Mac;
                if(TokenBridge.isEmpty())
                    TokenBridge = Login.get.TokenBridge;
                Machine_Mac_Alteracao = Login.get.Machine_Mac;
                Machine_Name_Alteracao   = Login.get.Machine_Name.formatMaxLenght(20);
                // SaveWeb goes back to false on each such save.
                SaveWeb=false;
            }
            
        }
        #endregion

        public decimal Saldo_Final { get; set; }
        public int Linha { get; set; }
        /// <summary>
        /// Sums the three installment fields. Of the totals below, only getTotalLinha uses this
        /// value.
        /// </summary>
        public decimal Parcelado_Total { get
            {
                return Parcelamento_Boleto + Parcelamento_Carne + Parcelamento_Carteira;
            } }
        /// <summary>
        /// Adds every payment field except Cartao and Troco. Example: Dinheiro 50, Cartao_Credito
        /// 30, Parcelamento_Boleto 20, Outros 10 and the rest 0 gives 50 + 30 + 20 + 10 = 110.
        /// </summary>
        public decimal getTotalLinha { get
            {
                return Dinheiro + Cheque + Cartao_Credito + Cartao_Debito +Parcelado_Total + Pix + Outros+CartaoVoucher+ContaBancaria;
            } }
        /// <summary>
        /// Same as getTotalLinha without the installment total and Outros. With the values from the
        /// example above, it gives 50 + 30 = 80.
        /// </summary>
        public decimal getTotalSoma { get
            {
                return Dinheiro + Cheque + Cartao_Credito+ Cartao_Debito + Pix+CartaoVoucher+ContaBancaria;
            } }
        /// <summary>
        /// Absolute value of getTotalLinha, so -110 becomes 110. The getter recomputes the sum on
        /// each evaluation, up to twice per read.
        /// </summary>
        public decimal getTotalLinhaAwaysPositivo
        {
            get
            {
                return getTotalLinha < 0 ? getTotalLinha * -1 : getTotalLinha;
            }
        }
        /// <summary>
        /// Adds a field only when the matching Confere flag on Caixa is true, so Caixa must not be
        /// null. Cartao is used here in place of the credit and debit fields, while Cartao_Credito,
        /// Cartao_Debito and CartaoVoucher are never counted. Example: with only Confere_Dinheiro
        /// and ConferePix set, Dinheiro 50 and Pix 20 give 70, whatever the other fields hold.
        /// </summary>
        public decimal getTotalLinhaConferencia
        {
            get
            {
                decimal total = 0;
                total += Caixa.Confere_Dinheiro? Dinheiro : 0;
                total += Caixa.Confere_Cheque? Cheque : 0;
                total += Caixa.Confere_Outros? Outros : 0;
                total += Caixa.Confere_Cartao? Cartao : 0;
                total += Caixa.Confere_Parcelamento_Boleto? Parcelamento_Boleto : 0;
                total += Caixa.Confere_Parcelamento_Carne? Parcelamento_Carne : 0;
                total += Caixa.Confere_Parcelamento_Carteira? Parcelamento_Carteira : 0;
                total += Caixa.ConferePix? Pix: 0;
                total += Caixa.ConfereContaBancaria? ContaBancaria: 0;
                return total;
            }
        }

        /// <summary>
        /// Stamps the same audit fields as setSaveProperties, but ignores IsSyncBridge. It also
        /// overwrites Machine_Name, Save_Machine_Mac and TokenBridge even when they are already
        /// set, and it leaves SaveWeb unchanged.
        /// </summary>
        public void setDadosSavesAoCriarNovoFinanceiroCaixaIfoodZenvafenBridge()
        {
            Data_Alteracao            = DateTime.Now;
            Machine_Name              = Login.get.Machine_Name.formatMaxLenght(20);
            Save_Machine_Mac          = Login.get.Machine_Mac;
            this.TokenBridge          = Login.get.TokenBridge;
            Machine_Name_Alteracao    = Login.get.Machine_Name.formatMaxLenght(20);
            Machine_Mac_Alteracao     = Login.get.Machine_Mac;
            this.Versao               = Login.get.AppVersion;
        }
    }
}

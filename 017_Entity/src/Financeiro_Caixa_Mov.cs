/*
 * Models one cash-register session: when it was opened and closed, by which employees, for which
 * register and branch, and the counted amounts per payment type. The integer codes and ids for
 * branch, register and users are not stored separately. They are read and written through the
 * linked Filial, Caixa and Funcionario objects that the constructor creates. Computed members
 * derive a closed state from whether Fechamento still holds the default date, sum the counted
 * amounts, and build a text line of those amounts for change logs.
 */
using ConstantManager;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    #region Financeiro_Caixa_Mov
    public class Financeiro_Caixa_Mov
    {
        #region Construtor

        /// <summary>
        /// Dates start at Tool.getDefaultDateTime(), which the closed-state checks treat as not
        /// set, and every amount starts at zero. Id and the cancelled-item and people counters are
        /// not assigned here and keep their type defaults.
        /// </summary>
        public Financeiro_Caixa_Mov()
        {
            this.Ide               = Guid.Empty;
            this.FilialObj         = new Filial();
            this.Filial            = 0;
            this.Mov_Caixa         = 0;
            this.Caixa             = 0;
            this.CaixaObj          = new Caixa();
            this.Abertura          = Tool.getDefaultDateTime();
            this.Fechamento        = Tool.getDefaultDateTime();
            this.Abertura_Usuario  = 0;
            this.Abertura_UsuarioObj   = new Funcionario();
            this.Fechamento_Usuario    = 0;
            this.Fechamento_UsuarioObj = new Funcionario();
            this.Confere_Dinheiro  = decimal.Zero;
            this.Confere_Cheque    = decimal.Zero;
            this.Confere_Cartao    = decimal.Zero;
            this.Confere_Cartao_Credito  = decimal.Zero;
            this.Confere_Cartao_Debito   = decimal.Zero;
            this.Confere_Parcelamento_Boleto   = decimal.Zero;
            this.Confere_Parcelamento_Carne    = decimal.Zero;
            this.Confere_Parcelamento_Carteira = decimal.Zero;
            this.Confere_Outros    = decimal.Zero;
            this.Data_Alteracao    = Tool.getDefaultDateTime();
            this.Movimentacao      = new List<Financeiro_Caixa>();
            this.MachineName       = string.Empty;
            // Chained assignment: all six decimals on the right end up zero.
            this.ConfereCartaoVoucher = this.ConfereContaBancaria = this.ConferePix = this.FundoProximaAbertura = this.FundoAberturaEsperada = this.FundoAberturaAtual = decimal.Zero;
            this.SaveMachineMac    = string.Empty;
            this.CaixaWeb          = false;
            this.SaveWeb           = false;
            this.Observacao = this.MachineNameFechamento = string.Empty;
        }
 

        #endregion
        #region Properties

        public Guid Ide { get; set; }
        /// <summary>
        /// The getter reads FilialObj.Codigo without creating the object, so it needs FilialObj to
        /// be non-null; only the setter recreates it. Caixa, Abertura_Usuario and
        /// Fechamento_Usuario follow the same pattern.
        /// </summary>
        public int Filial
        {
            get { return this.FilialObj.Codigo; }
            set
            {
                if (FilialObj == null) FilialObj = new Filial();
                this.FilialObj.Codigo = value;
            }
        }
        public Filial FilialObj { get; set; }
        public int Mov_Caixa { get; set; }
        public int Caixa
        {
            get { return this.CaixaObj.Codigo; }
            set
            {
                if (this.CaixaObj == null) this.CaixaObj = new Caixa();
                this.CaixaObj.Codigo = value;
            }
        }
        public Caixa CaixaObj { get; set; }
        public DateTime Abertura { get; set; }
        public DateTime Fechamento { get; set; }
        public int Abertura_Usuario
        {
            get { return this.Abertura_UsuarioObj.Codigo; }
            set
            {
                if (Abertura_UsuarioObj == null) Abertura_UsuarioObj = new Funcionario();
                this.Abertura_UsuarioObj.Codigo = value;
            }
        }
        /// <summary>
        /// Unlike Abertura_Usuario, both accessors here create the Funcionario when it is missing,
        /// so reading the id never touches a null object.
        /// </summary>
        public Guid Abertura_Usuario__Ide
        {
            get
            {
                if (this.Abertura_UsuarioObj == null) this.Abertura_UsuarioObj = new Funcionario();
                return Abertura_UsuarioObj.Ide;
            }
            set
            {
                if (this.Abertura_UsuarioObj == null) this.Abertura_UsuarioObj = new Funcionario();
                Abertura_UsuarioObj.Ide = value;
            }
        }
        public Funcionario Abertura_UsuarioObj { get; set; }

        public int Fechamento_Usuario
        {
            get { return this.Fechamento_UsuarioObj.Codigo; }
            set
            {
                if (Fechamento_UsuarioObj == null) Fechamento_UsuarioObj = new Funcionario();
                this.Fechamento_UsuarioObj.Codigo = value;
            }
        }
        public Guid Fechamento_Usuario__Ide
        {
            get
            {
                if (this.Fechamento_UsuarioObj == null) this.Fechamento_UsuarioObj = new Funcionario();
                return Fechamento_UsuarioObj.Ide;
            }
            set
            {
                if (this.Fechamento_UsuarioObj == null) this.Fechamento_UsuarioObj = new Funcionario();
                Fechamento_UsuarioObj.Ide = value;
            }
        }
        public Funcionario Fechamento_UsuarioObj { get; set; }
        public decimal Confere_Dinheiro { get; set; }
        public decimal Confere_Cheque { get; set; }
        public decimal Confere_Cartao { get; set; }
        public decimal Confere_Cartao_Credito { get; set; }
        public decimal Confere_Cartao_Debito { get; set; }
        public decimal Confere_Parcelamento_Boleto { get; set; }
        public decimal Confere_Parcelamento_Carne { get; set; }
        public decimal Confere_Parcelamento_Carteira { get; set; }
        public decimal Confere_Outros { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Id { get; set; }
        public string MachineName { get; set; }
        public string SaveMachineMac { get; set; }
        /// <summary>
        /// Json.NET skips this property, so the movement list is neither written to nor read from
        /// JSON and stays as the constructor built it after deserialization.
        /// </summary>
        [JsonIgnore]
        public List<Entity.Financeiro_Caixa> Movimentacao { get; set; }
        public decimal FundoProximaAbertura { get; set; }
        public decimal FundoAberturaAtual { get; set; }
        public decimal FundoAberturaEsperada { get; set; }
        public decimal ConferePix { get; set; }
        public bool     CaixaWeb { get; set; }
        public bool SaveWeb { get; set; }
        /// <summary>
        /// Passes straight through to CaixaObj.Ide with no null check, unlike the employee id
        /// properties above.
        /// </summary>
        public Guid Caixa__Ide  { get => CaixaObj.Ide; set =>   CaixaObj.Ide = value; }
        public decimal ConfereCartaoVoucher { get; set; }
        public decimal ConfereContaBancaria { get; set; }
        public string Observacao { get; set; }
        public string MachineNameFechamento { get; set; }
        /// <summary>
        /// Card total built from the detailed fields only: credit + debit + voucher, for example 30
        /// + 20 + 10 = 60; Confere_Cartao is not included.
        /// </summary>
        public decimal getConfereCartaoTotal() => this.Confere_Cartao_Credito + this.Confere_Cartao_Debito + this.ConfereCartaoVoucher;
        /// <summary>
        /// Lists each counted amount with two decimals, including the credit, debit and voucher
        /// breakdown, but leaves out Confere_Cartao and ConfereContaBancaria.
        /// </summary>
        public string getLogAlteracaoConfere() => $"Din {this.Confere_Dinheiro:n2}, Ch {Confere_Cheque:n2}, Cart cred. {Confere_Cartao_Credito:n2}, Cart deb. {Confere_Cartao_Debito:n2}, Cart voucher. {ConfereCartaoVoucher.toStringFormat(2)} Bol {Confere_Parcelamento_Boleto:n2}, Carnet {Confere_Parcelamento_Carne:n2}, Carteira {Confere_Parcelamento_Carteira:n2}, Outros {Confere_Outros:n2}, Pix {this.ConferePix:n2}.";
        /// <summary>
        /// Returns null while Fechamento still holds the default date, that is, for a session that
        /// has not been closed.
        /// </summary>
        public DateTime? getFechamento => Fechamento.isDefaultDate() ? new DateTime?() : Fechamento;
        /// <summary>
        /// Adds the single card field Confere_Cartao, bank account and Pix to the other counts, but
        /// leaves out credit, debit and voucher, which getConfereCartaoTotal covers. For example,
        /// Dinheiro 100, Cartao 50, Pix 20 and Credito 30 give 170.
        /// </summary>
        public decimal getTotalLinha
        {
            get
            {
                decimal total = decimal.Zero;
                total += this.Confere_Dinheiro;
                total += this.Confere_Cheque;
                total += this.Confere_Outros;
                total += this.Confere_Cartao;
                total += this.Confere_Parcelamento_Boleto;
                total += this.Confere_Parcelamento_Carne;
                total += this.Confere_Parcelamento_Carteira;
                total += this.ConfereContaBancaria;
                total += this.ConferePix;
                return total;
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// A session counts as closed once Fechamento differs from the default date; Abertura plays
        /// no part.
        /// </summary>
        public bool isFechado() => this.Fechamento.isNotDefaultDate();

        #endregion Methods

        /// <summary>
        /// Returns the Guid as text when Mov_Caixa is zero, for a record without a numeric session
        /// code; otherwise returns the number as text.
        /// </summary>
        public string getMov_CaixaOrIde => this.Mov_Caixa.isZero() ? this.Ide.ToString() : this.Mov_Caixa.ToString();

        public int      QtdeItensCancelados { get; set; }
        public decimal  TotalItensCancelados { get; set; }
        public decimal  ValorItensCancelados { get; set; }
        public int      QtdePessoasAtendidas { get; set; }  
    }
    #endregion
}

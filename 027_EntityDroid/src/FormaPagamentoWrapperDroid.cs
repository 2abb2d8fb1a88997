/*
 * Payment method view model: the enum Tipo selects the kind (cash, card, bank account, cheque, Pix
 * and others), Comportamento selects fixed or variable installments, and nested account,
 * installment and card-administrator objects hold the details. The is* methods only read these
 * fields to classify the method. Card credit and debit checks go through AdministradoraCartao's
 * Tipo string, so they depend on both this Tipo and that nested object being set consistently.
 */
using EntityDroid.Enumerators;
using EntityDroid.Util;
using System;

namespace EntityDroid
{
    public class FormaPagamentoWrapperDroid
    {
        public Guid Ide { get; set; }
        public TipoFormaPagamentoEnumerator Tipo { get; set; }
        public string TipoParcelamento { get; set; }
        public string Descricao { get; set; }
        public string getFormatCondicaoPagamentoOnlyParcelas { get; set; }
        public string getCondicaoPagamentoOnlyTotal { get; set; }
        public bool IsDinheiroComDesconto { get; set; }
        public bool SolicitarCliente { get; set; }
        public decimal ValorCondicao { get; set; }
        public bool ComEntradaObrigatoria { get; set; }
        public ContaBancariaDroid ContaBancaria { get; set; }
        public FormaPagamentoParcelaDroid FormaPagamentoParcela { get; set; }
        public AdministradoraCartaoDroid AdministradoraCartao { get; set; }
        public ComportamentoParcelaEnumerator Comportamento { get; set; }
        public bool UtilizarTef { get; set; }
        public bool FinanciadoAdministradora { get; set; }

        /// <summary>
        /// Every nested object is created and every string set empty, so the is* checks can
        /// dereference AdministradoraCartao and TipoParcelamento on a new instance; the defaults
        /// are Tipo None, Carteira installment text and fixed behavior.
        /// </summary>
        public FormaPagamentoWrapperDroid()
        {
            this.Ide = Guid.Empty;
            this.Tipo = TipoFormaPagamentoEnumerator.None;
            this.TipoParcelamento = TipoParcelamentoEnumerator.Carteira.toStringDescription();
            this.Descricao = string.Empty;
            this.getFormatCondicaoPagamentoOnlyParcelas = string.Empty;
            this.getCondicaoPagamentoOnlyTotal = string.Empty;
            this.IsDinheiroComDesconto = false;
            this.SolicitarCliente = false;
            this.ValorCondicao = 0.00m;
            this.ComEntradaObrigatoria = false;
            this.ContaBancaria = new ContaBancariaDroid();
            this.FormaPagamentoParcela = new FormaPagamentoParcelaDroid();
            this.AdministradoraCartao = new AdministradoraCartaoDroid();
            this.Comportamento = ComportamentoParcelaEnumerator.Fixa;
            this.UtilizarTef = false;
            this.FinanciadoAdministradora = false;
        }
        /// <summary>
        /// Each of these checks compares Tipo with a single enum member and does not look at any
        /// nested object.
        /// </summary>
        public bool isDinheiro()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.Dinheiro);
        public bool isParcelado()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.Parcelado);
        public bool isContaBancaria()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.ContaBancaria);
        public bool isCartao()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.Cartao);
        public bool isCheque()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.Cheque);
        public bool isPix()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.Pix);
        public bool isCreditoCliente()
            => this.Tipo.Equals(TipoFormaPagamentoEnumerator.CreditoCliente);
        public bool isParcelaFixa()
            => this.Comportamento.Equals(ComportamentoParcelaEnumerator.Fixa);
        public bool isParcelaVariavel()
            => this.Comportamento.Equals(ComportamentoParcelaEnumerator.Variavel);
        /// <summary>
        /// Needs both a Parcelado Tipo and TipoParcelamento equal to the Boleta description text,
        /// so a boleta text on a non-installment method still returns false.
        /// </summary>
        public bool isParcelamentoBoleta()
            => this.isParcelado() && this.TipoParcelamento.Equals(TipoParcelamentoEnumerator.Boleta.toStringDescription());
        /// <summary>
        /// True for any non-card method and for a card whose administrator is credit; a card whose
        /// administrator Tipo matches neither credit nor debit yields false here and also false
        /// from isCartaoDebito, so this is not simply its negation.
        /// </summary>
        public bool isNotCartaoDebito()
            => !this.isCartao() || (this.isCartao() && this.AdministradoraCartao.isCredito());
        /// <summary>
        /// Both card checks require Tipo Cartao first, so a Pix or cash method that carries a
        /// credit administrator still returns false.
        /// </summary>
        public bool isCartaoCredito()
            => this.isCartao() && this.AdministradoraCartao.isCredito();
        public bool isCartaoDebito()
            => this.isCartao() && this.AdministradoraCartao.isDebito();
    }
}

/*
 * Models a payment method offered at the point of sale and computes its installment plans. Parcela
 * holds one FormaPagamentoParcela option per installment count, each with its own interest or
 * discount rule. getEntrada, getPrimeiraParcela, getDemaisParcelas and getValorTotal all start
 * from ValorRestanteVendaCondicao, apply the chosen option's rule, split the result by truncation,
 * and move the leftover cents onto the down payment or the first installment.
 * fillFormaPagamentoParcela turns those amounts into display text, and the createLista methods run
 * it over the active options to build PDV buttons. Tipo predicates choose branches, while
 * calculaVencimento and resetParcelaDetail fill due dates and per-installment detail.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Util.Enumerators;
using Util.CustomClasses;
using Util;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// The amount methods read ValorRestanteVendaCondicao and ValorCondicao when they are called,
    /// so callers must set both before asking for amounts or display strings.
    /// </summary>
    [Serializable]
    public class FormaPagamento
    {
        /// <summary>
        /// Creates every nested object that a pass-through property reads (AdministradoraCartao,
        /// Banco, ContaBancariaCarteira, ContaBancaria, LayoutTicket), so those properties work on
        /// a new instance. The default plan is one installment (DividirEm 1), a 30-day interval,
        /// fixed behavior and no down payment.
        /// </summary>
        public FormaPagamento()
        {
            this.Ide = Guid.Empty;
            this.Codigo = this.UtilizarEm = this.Descricao = String.Empty;
            this.Tipo = FormaPagamento.TIPO_FORMA_PAGAMENTO.NONE.toInt();
            // TipoParcelamento holds the account type's description string, not its numeric value.
            // isBoleto and getTipoContaForParcelamento compare against these strings.
            this.TipoParcelamento = Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription();
            this.AdministradoraCartao = new AdministradoraCartao();
            this.Banco = new Banco();
            this.DividirEm = 1;
            this.Intervalo = 30;
            // TipoIntervalo also holds a description string. calculaVencimento counts by months
            // only when it equals the MES description and treats every other value as days.
            this.TipoIntervalo = FormaPagamento.TIPO_INTERVALO.DIA.toStringDescription();
            this.DiaBase = 1;
            this.ComEntradaObrigatoria = false;
            this.SolicitarCliente = false;
            this.TotalForma = String.Empty;
            this.SelfSendNfce = this.SelfSendCfe = false;
            this.Inativo = false;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.ContaBancariaCarteira = new ContaBancariaCarteira();
            this.UtilizarTef = false;
            this.ContaBancaria = new ContaBancaria();
            this.TicketAutomatico = false;
            this.LayoutTicket = new LayoutImpressao();
            this.FinanciadoAdministradora = false;
            this.Comportamento = FormaPagamento.COMPORTAMENTO.FIXA.toInt();
            this.UsarComoEntrada = this.SolicitarAutorizacao = false;
            this.ParcelaQtdeMax = 0;
            this.TabelaPreco__Ide = Guid.Empty;
            decimal nenhum = Decimal.Zero;
            this.EntradaPercMinimo = nenhum;
            this.ValorMinimoAceito = nenhum;
            this.Status = Registro.Status.NORMAL.toInt();
            this.Parcela = new List<FormaPagamentoParcela>();
            this.ViasTef = 1;
            // FormaPagamentoForSyncIntVirgula parses this comma-separated text, so a new instance
            // yields a list with a single 0 entry.
            FormaPagamentoFilialCodigo = 0.ToString();
            SaveWeb = false;
            this.MovimentoFinanceiro__Ide = Guid.Empty;
            this.PixTroco = this.UtilizarAutoatendimento= false;
        }
        #region PROPS
        public Guid Ide { get; set; }
        /// <summary>
        /// Used as the amount as-is for cash and customer-credit methods and as each installment's
        /// detail value in resetParcelaDetail. Any excess over ValorRestanteVendaCondicao is added
        /// to the down payment.
        /// </summary>
        public decimal ValorCondicao { get; set; }
        /// <summary>
        /// Base amount for every installment, interest and total calculation in this class.
        /// </summary>
        public decimal ValorRestanteVendaCondicao { get; set; }
        public String Descricao { get; set; }
        public String UtilizarEm { get; set; }
        public Int32 Tipo { get; set; }
        public String TipoParcelamento { get; set; }
        public AdministradoraCartao AdministradoraCartao { get; set; }
        /// <summary>
        /// Passes through to the nested AdministradoraCartao, so it throws if that object has been
        /// set to null. The other __Ide and __Codigo pass-throughs below behave the same way.
        /// </summary>
        public Guid AdministradoraCartao__Ide
        {
            get { return AdministradoraCartao.Ide; }
            set { AdministradoraCartao.Ide = value; }
        }
        public Banco Banco { get; set; }
        public int Banco__Codigo
        {
            get { return Banco.Codigo; }
            set { Banco.Codigo = value; }
        }
        public Int32 DividirEm { get; set; }
        public Int32 Intervalo { get; set; }
        public String TipoIntervalo { get; set; }
        public Int32 DiaBase { get; set; }
        public Boolean ComEntradaObrigatoria { get; set; }
        public Boolean SolicitarCliente { get; set; }
        public Boolean SelfSendNfce { get; set; }
        public Boolean Inativo { get; set; }
        public ContaBancariaCarteira ContaBancariaCarteira { get; set; }
        public Guid ContaBancariaCarteira__Ide
        {
            get { return ContaBancariaCarteira.Ide; }
            set { ContaBancariaCarteira.Ide = value; }
        }
        public Boolean UtilizarTef { get; set; }
        public ContaBancaria ContaBancaria { get; set; }
        public Guid ContaBancaria__Ide
        {
            get { return ContaBancaria.Ide; }
            set { ContaBancaria.Ide = value; }
        }
        public Boolean TicketAutomatico { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Boolean SelfSendCfe { get; set; }
        public Guid LayoutTicket__Ide { get { return LayoutTicket.Ide; } set { LayoutTicket.Ide = value; } }
        public Boolean FinanciadoAdministradora { get; set; }
        public Int32 Comportamento { get; set; }
        public Boolean SolicitarAutorizacao { get; set; }
        public Int32 ParcelaQtdeMax { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public Decimal ValorMinimoAceito { get; set; }
        public Boolean UsarComoEntrada { get; set; }
        public Int32 Status { get; set; }
        public Int32 Id { get; set; }
        public Decimal EntradaPercMinimo { get; set; }
        public Int32 ViasTef { get; set; }
        public String Codigo { get; set; }
        public String FormaPagamentoFilialCodigo { get; set; }
        public Boolean SaveWeb { get; set; }
        public Boolean UtilizarAutoatendimento { get; set; }
        public bool PixTroco { get; set; }
        public Guid MovimentoFinanceiro__Ide { get; set; }
        public LayoutImpressao LayoutTicket { get; set; }
        public List<FormaPagamentoParcela> Parcela { get; set; }
        /// <summary>
        /// Drops options whose Status is EXCLUIDO and builds a new list on each read. The elements
        /// are the same objects as in Parcela, so filling them through this list changes Parcela's
        /// items too.
        /// </summary>
        public List<FormaPagamentoParcela> ParcelaOnlyAtivo
            => Parcela.Where(i => !i.Status.Equals(Registro.Status.EXCLUIDO.toInt())).ToList();
        /// <summary>
        /// Counts the down payment as one more payment. For example, 3 with a required down payment
        /// gives 4.
        /// </summary>
        private Int32 getParcelaQtdeComEntrada(int parcelaQtde)
            => parcelaQtde + (ComEntradaObrigatoria ? 1 : 0);
        /// <summary>
        /// Without a down payment the first installment is shown separately, so the "Nx" label
        /// counts only the rest. For example, 3 with no down payment gives "2" and 3 with one gives
        /// "3". A count of 1 keeps "1".
        /// </summary>
        public String getFormatDemaisParcela(int parcelaQtde)
            => ComEntradaObrigatoria ||
                                        parcelaQtde.Equals(1) ? parcelaQtde.ToString() : (parcelaQtde - 1).ToString();
        /// <summary>
        /// Prints "1+3" for three installments with a down payment and "3" without one.
        /// </summary>
        public String getFormatEntradaParaImpressao(int parcelasQtde)
            => String.Format("{0}{1}", (ComEntradaObrigatoria ? "1+" : String.Empty), parcelasQtde);
        /// <summary>
        /// Variable behavior takes ParcelaQtdeMax, and any other behavior takes DividirEm. A zero
        /// in the field used becomes 1, so this never returns 0 from a zero setting.
        /// </summary>
        public Int32 getParcelaQtdeMax
            => Comportamento.Equals(FormaPagamento.COMPORTAMENTO.VARIAVEL.toInt())
                ? (ParcelaQtdeMax.isZero() ? 1 : ParcelaQtdeMax)
                : (DividirEm.isZero() ? 1 : DividirEm);
        /// <summary>
        /// Maximum number of payments including the down payment. fillFormaPagamentoParcela shows a
        /// total only when this is above 1.
        /// </summary>
        public Int32 getParcelaQtdeMaxComEntrada() => (ComEntradaObrigatoria ? 1 : 0) + getParcelaQtdeMax;
        /// <summary>
        /// Prefix for the separately shown first amount: the down payment or the first installment.
        /// </summary>
        private String getEntradaOrPrimeiraParcela() => (ComEntradaObrigatoria ? "Ent:" : "1ª:");
        public Int32 getComEntradaToInt() => ComEntradaObrigatoria ? 1 : 0;
        public Decimal ValorRecebidoDinheiro { get; set; }


        #endregion
        #region METHODS

        /// <summary>
        /// Fills the display fields of one option from the amount methods, using that option's
        /// installment count. Example with 100.00 remaining, no down payment and 3 installments
        /// with no interest: PrimeiraParcela "1ª: 33.34", DemaisParcela "2x: 33.33", total 100.00,
        /// Shortcut "F3".
        /// </summary>
        public void fillFormaPagamentoParcela(FormaPagamentoParcela formaPagamentoParcela, bool includeDescription = true)
        {
            Decimal valorTotal = this.getValorTotal(formaPagamentoParcela.getParcelaNotZero);
            // Left empty when there is exactly one payment in all (a single installment and no
            // down payment), because then nothing is split off.
            formaPagamentoParcela.PrimeiraParcela = (this.getParcelaQtdeComEntrada(formaPagamentoParcela.getParcelaNotZero).Equals(1))
                ? String.Empty
                : (this.getEntradaOrPrimeiraParcela() + " " + this.getEntradaOuPrimeiraParcela(formaPagamentoParcela.getParcelaNotZero).ToString("n2"));
            // Uses format "n" rather than "n2", so the number of decimals follows the current
            // culture's default.
            formaPagamentoParcela.DemaisParcela = (this.getFormatDemaisParcela(formaPagamentoParcela.getParcelaNotZero) + "x: "
                + this.getDemaisParcelas(formaPagamentoParcela.getParcelaNotZero).ToString("n"));
            // Depends on the method's maximum count, not on this option's count. A method allowing
            // at most one payment shows no total even on its one option.
            formaPagamentoParcela.TotalFormat = this.getParcelaQtdeMaxComEntrada() > 1 ? (includeDescription ? "Total: " : String.Empty) + valorTotal.ToString("n2") : String.Empty;
            formaPagamentoParcela.ValorTotal = valorTotal;
            // The function-key label matches the installment count, so the option for 3
            // installments gets F3.
            formaPagamentoParcela.Shortcut = String.Format("F{0}", formaPagamentoParcela.getParcelaNotZero);
        }
        /// <summary>
        /// Fills every active option and returns a fresh list holding the same, now filled,
        /// objects.
        /// </summary>
        public List<FormaPagamentoParcela> createListaButtonForPdvInGrid()
        {
            foreach (var i in ParcelaOnlyAtivo)
                this.fillFormaPagamentoParcela(i);
            return ParcelaOnlyAtivo;
        }
        #region PARCELADO CONDICAO
        /// <summary>
        /// Builds the plan summary for the maximum count. For example, 100.00 remaining with a
        /// required down payment and 3 installments with no interest gives "1+3 x 25.00 = 100.00".
        /// </summary>
        public String getFormatCondicaoPagamento => getFormatCondicaoPagamentoOnlyParcelas + " = " + getCondicaoPagamentoOnlyTotal;
        /// <summary>
        /// With a single payment in all, it shows the first-installment amount. Otherwise it shows
        /// the per-installment amount that follows the down payment or first installment.
        /// </summary>
        public String getFormatCondicaoPagamentoOnlyParcelas
            => getFormatEntradaParaImpressao(getParcelaQtdeMax)
                + " x " + (getParcelaQtdeComEntrada(getParcelaQtdeMax).Equals(1) ?
                getEntradaOuPrimeiraParcela(getParcelaQtdeMax).ToString("n2") : getDemaisParcelas(getParcelaQtdeMax).ToString("n2"));
        public String getCondicaoPagamentoOnlyTotal => getValorTotal(getParcelaQtdeMax).ToString("n2") ?? "";
        /// <summary>
        /// Returns the amount paid up front: the down payment when one is required, or else the
        /// first installment, which absorbs the rounding leftover.
        /// </summary>
        public Decimal getEntradaOuPrimeiraParcela(Int32 parcelaQtde)
            => ComEntradaObrigatoria ? getEntrada(parcelaQtde) : this.getPrimeiraParcela(parcelaQtde);
        /// <summary>
        /// Returns 0 when no down payment is required. Otherwise it computes the down payment,
        /// applies the matching option's rule to the rest, and adds the truncation leftover of
        /// splitting that rest plus any excess of ValorCondicao over ValorRestanteVendaCondicao.
        /// </summary>
        public Decimal getEntrada(Int32 parcelaQtde)
        {
            if (!ComEntradaObrigatoria)
                return Decimal.Zero;

            decimal valor = ValorRestanteVendaCondicao;

            decimal entrada = new decimal();

            // With no minimum percentage, the down payment counts as one equal share. For example,
            // 100.00 over 2 installments gives 100 / 3 = 33.333, truncated to 33.33.
            if (EntradaPercMinimo.isZero())
            {
                entrada = (valor / (parcelaQtde + getEntradaConvertidoEmInteiro())).getRound(2, TipoArredondamento.TRUNCAR);
            }
            else
            {
                // When a minimum percentage is set, calcValorDesconto derives the down payment
                // from it instead of using equal shares.
                entrada = valor.calcValorDesconto(EntradaPercMinimo);
            }

            decimal porTodasParcelas = valor - entrada;

            // Looks up the active option for this count. If none exists, a blank option is used,
            // and its JurosTipo decides the branch below.
            FormaPagamentoParcela parcelaEscolhida = getFormaPagamentoByParcela(parcelaQtde);

            decimal totalOperacao = new decimal();
            if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.NONE.toInt()))
            {
                totalOperacao = porTodasParcelas;
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.DESCONTO.toInt()))
            {
                // Discount: take JurosPerc off the rest, then subtract JurosValor once per
                // installment of the chosen option.
                totalOperacao = porTodasParcelas.applyDescontoPerc(parcelaEscolhida.JurosPerc, 2, TipoArredondamento.ARREDONDAMENTO_NORMAL)
                                - (parcelaEscolhida.JurosValor * (Decimal)parcelaEscolhida.Parcela);
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.SIMPLES.toInt()))
            {
                // The interest variants apply their extension to the rest over the chosen option's
                // count, then add JurosValor once per installment.
                totalOperacao = porTodasParcelas.applyJurosSimples(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                                parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO.toInt()))
            {
                totalOperacao = porTodasParcelas.applyJurosComposto(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                                parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO_AMORTIZADO.toInt()))
            {
                totalOperacao = porTodasParcelas.applyJurosCompostoAmortizacao(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
            }
            else
            {
                // Any JurosTipo outside the five handled values stops the calculation rather than
                // giving an amount.
                throw new NotSupportedException();
            }

            totalOperacao = totalOperacao.getRound(2, TipoArredondamento.ARREDONDAMENTO_NORMAL);

            // The per-installment amount is truncated, so the installments can fall a few cents
            // short of the total. Continuing the example: 66.67 / 2 = 33.335, truncated to 33.33,
            // and 2 × 33.33 = 66.66.
            decimal parcela = (totalOperacao / parcelaQtde).getRound(2, TipoArredondamento.TRUNCAR);

            decimal _parcelaQtde = (parcela * parcelaQtde);

            Decimal pequenaDiferenca = (totalOperacao - _parcelaQtde);

            // The leftover (0.01 in the example) goes onto the down payment, giving 33.34, so down
            // payment plus installments equals the total again.
            return entrada + pequenaDiferenca + getDifValorCondicaoMenosRestanteVenda();
        }
        /// <summary>
        /// Same rule switch as getEntrada, applied to the whole remaining amount with no down
        /// payment. It returns one truncated installment plus the leftover cents. For example,
        /// 100.00 over 3 gives 33.33 + 0.01 = 33.34.
        /// </summary>
        public Decimal getPrimeiraParcela(Int32 parcelaQtde)
        {
            decimal valor = ValorRestanteVendaCondicao;

            FormaPagamentoParcela parcelaEscolhida = getFormaPagamentoByParcela(parcelaQtde);

            decimal totalOperacao = new decimal();
            if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.NONE.toInt()))
            {
                totalOperacao = valor;
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.DESCONTO.toInt()))
            {
                totalOperacao = valor.applyDescontoPerc(parcelaEscolhida.JurosPerc, 2, TipoArredondamento.ARREDONDAMENTO_NORMAL)
                                - (parcelaEscolhida.JurosValor * (Decimal)parcelaEscolhida.Parcela);
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.SIMPLES.toInt()))
            {
                totalOperacao = valor.applyJurosSimples(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                    parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO.toInt()))
            {
                totalOperacao = valor.applyJurosComposto(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                    parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
            }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO_AMORTIZADO.toInt()))
            {
                totalOperacao = valor.applyJurosCompostoAmortizacao(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
            }
            else
            {
                throw new NotSupportedException();
            }

            totalOperacao = totalOperacao.getRound(2, TipoArredondamento.ARREDONDAMENTO_NORMAL);

            decimal parcela = (totalOperacao / parcelaQtde).getRound(2, TipoArredondamento.TRUNCAR);

            decimal _parcelaQtde = (parcela * parcelaQtde);

            Decimal pequenaDiferenca = (totalOperacao - _parcelaQtde);

            // Unlike getEntrada, this does not add the excess of ValorCondicao over
            // ValorRestanteVendaCondicao.
            return parcela + pequenaDiferenca;
        }
        /// <summary>
        /// Returns the plain truncated installment that follows the down payment or first
        /// installment. The ComEntradaObrigatoria check covers the whole nested if/else, so without
        /// a down payment the entire remaining amount is split.
        /// </summary>
        public decimal getDemaisParcelas(int parcelaQtde)
        {
            decimal valor = ValorRestanteVendaCondicao;

            decimal entrada = new decimal();

            if (ComEntradaObrigatoria)
                if (EntradaPercMinimo.isZero())
                {
                    entrada = (valor / (parcelaQtde + this.getEntradaConvertidoEmInteiro())).getRound(2, TipoArredondamento.TRUNCAR);
                }
                else
                {
                    entrada = valor.calcValorDesconto(EntradaPercMinimo);
                }
                decimal porTodasParcelas = valor - entrada;

                FormaPagamentoParcela parcelaEscolhida = this.getFormaPagamentoByParcela(parcelaQtde);

                decimal totalOperacao = new decimal();
                if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.NONE.toInt()))
                {
                    totalOperacao = porTodasParcelas;
                }
                else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.DESCONTO.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyDescontoPerc(parcelaEscolhida.JurosPerc, 2, TipoArredondamento.ARREDONDAMENTO_NORMAL)
                                    - (parcelaEscolhida.JurosValor * (Decimal)parcelaEscolhida.Parcela);
                }
                else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.SIMPLES.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyJurosSimples(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                        parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
                }
                else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyJurosComposto(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                        parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
                }
                else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO_AMORTIZADO.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyJurosCompostoAmortizacao(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                    parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
                }
                else
                {
                    throw new NotSupportedException();
                }


                totalOperacao = totalOperacao.getRound(2, TipoArredondamento.ARREDONDAMENTO_NORMAL);

                // No leftover is added here. It stays with getEntrada or getPrimeiraParcela, so
                // for 100.00 over 3 with no down payment this gives 33.33.
                return (totalOperacao / parcelaQtde).getRound(2, TipoArredondamento.TRUNCAR);
        }
        /// <summary>
        /// Rebuilds the plan's total from its parts rather than from totalOperacao, so the total
        /// matches the displayed amounts. With a down payment it is count × installment + down
        /// payment, and without one it is (count − 1) × installment + first installment.
        /// </summary>
        public Decimal getValorTotal(Int32 parcelaQtde)
        {
            decimal valor = ValorRestanteVendaCondicao;

            decimal entrada = new decimal();

            if (ComEntradaObrigatoria)
            {
                if (EntradaPercMinimo.isZero())
                {
                    entrada = (valor / (parcelaQtde + this.getEntradaConvertidoEmInteiro())).getRound(2, TipoArredondamento.TRUNCAR);
                }
                else
                {
                    entrada = valor.calcValorDesconto(EntradaPercMinimo);
                }
            }

                decimal porTodasParcelas = valor - entrada;

                FormaPagamentoParcela parcelaEscolhida = this.getFormaPagamentoByParcela(parcelaQtde);

                decimal totalOperacao = new decimal();
            if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.NONE.toInt()))
                {
                    totalOperacao = porTodasParcelas;
                }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.DESCONTO.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyDescontoPerc(parcelaEscolhida.JurosPerc, 2, TipoArredondamento.ARREDONDAMENTO_NORMAL)
                                    - (parcelaEscolhida.JurosValor * (Decimal)parcelaEscolhida.Parcela);
                }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.SIMPLES.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyJurosSimples(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                        parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
                }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyJurosComposto(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                        parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
                }
            else if (parcelaEscolhida.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.COMPOSTO_AMORTIZADO.toInt()))
                {
                    totalOperacao = porTodasParcelas.applyJurosCompostoAmortizacao(parcelaEscolhida.JurosPerc, parcelaEscolhida.Parcela) +
                    parcelaEscolhida.JurosValor * (decimal)parcelaEscolhida.Parcela;
                }
                else
                {
                    throw new NotSupportedException();
                }

                totalOperacao = totalOperacao.getRound(2, TipoArredondamento.ARREDONDAMENTO_NORMAL);

            // A count of 0 is raised to 1 only here, after the down payment share above has
            // already used the original count.
            if (parcelaQtde.isZero())
                parcelaQtde = 1;

            decimal parcela = (totalOperacao / parcelaQtde).getRound(2, TipoArredondamento.TRUNCAR);

            // Example without a down payment, 100.00 over 3: 2 × 33.33 + 33.34 = 100.00. With a
            // down payment, 100.00 over 2: 2 × 33.33 + 33.34 = 100.00.
            decimal _parcelaQtde = 0m;
            if (ComEntradaObrigatoria)
                _parcelaQtde = (parcela * parcelaQtde);
            else
                _parcelaQtde = (parcela * (parcelaQtde - 1));

            return _parcelaQtde + this.getEntradaOuPrimeiraParcela(parcelaQtde);
        }
        #endregion

        /// <summary>
        /// Spreads the plan's extra interest evenly, rounded normally, and gives installment 1 the
        /// remainder. For example, 10.00 over 3 gives 3.33 each and 3.34 for installment 1. The
        /// remainder can be negative: 2.00 over 3 rounds to 0.67, so installment 1 gets 0.66.
        /// </summary>
        public decimal calculateJurosParcela(int parcelaMaxima, int parcelaAtual)
        {
            decimal juros = getJurosTotal(parcelaMaxima);
            if (juros.isGreaterThanZero())
            {
                decimal parcela = (juros / parcelaMaxima).getRound(2, TipoArredondamento.ARREDONDAMENTO_NORMAL);

                decimal ultimaParcela = 0;
                if (parcelaAtual == 1)
                    ultimaParcela = (juros - (parcela * parcelaMaxima));

                return parcela + ultimaParcela;
            }
            return 0;
        }
        public Boolean isComportamentoFixo() => Comportamento.Equals(FormaPagamento.COMPORTAMENTO.FIXA.toInt());
        public Boolean isComportamentoVariavel() => Comportamento.Equals(FormaPagamento.COMPORTAMENTO.VARIAVEL.toInt());

        /// <summary>
        /// Same spreading as calculateJurosParcela, applied to the discount total.
        /// </summary>
        public decimal calculateDescontoParcela(int parcelaMaxima, int parcelaAtual)
        {
            decimal desconto = getDescontoTotal(parcelaMaxima);
            if (desconto.isGreaterThanZero())
            {
                decimal parcela = (desconto / parcelaMaxima).getRound(2, TipoArredondamento.ARREDONDAMENTO_NORMAL);

                decimal ultimaParcela = 0;
                if (parcelaAtual == 1)
                    ultimaParcela = (desconto - (parcela * parcelaMaxima));

                return parcela + ultimaParcela;
            }
            return 0;
        }
        /// <summary>
        /// Interest is the amount by which the plan total exceeds the remaining amount, or 0. At
        /// most one of this and getDescontoTotal is above zero. Each call computes getValorTotal
        /// twice.
        /// </summary>
        public decimal getJurosTotal(int parcelaMaxima)
            => ((this.getValorTotal(parcelaMaxima) - this.ValorRestanteVendaCondicao)).isGreaterThanZero()
            ? (this.getValorTotal(parcelaMaxima) - this.ValorRestanteVendaCondicao) : 0;
        /// <summary>
        /// Discount is the amount by which the plan total falls below the remaining amount, or 0.
        /// </summary>
        public decimal getDescontoTotal(int parcelaMaxima)
            => (this.ValorRestanteVendaCondicao - this.getValorTotal(parcelaMaxima)).isGreaterThanZero()
            ? (this.ValorRestanteVendaCondicao - this.getValorTotal(parcelaMaxima)) : 0;
        /// <summary>
        /// For cash it returns ValorCondicao unchanged. Otherwise it multiplies the truncated
        /// installment by the count, so any leftover cents held by the down payment or first
        /// installment are not included.
        /// </summary>
        public Decimal getValorTotalParcelasSemEntrada(Int32 parcelaQtde) => isDinheiro() ? ValorCondicao : (getDemaisParcelas(parcelaQtde) * parcelaQtde);


        /// <summary>
        /// Cash and customer credit are never split or charged interest here. They return
        /// ValorCondicao, and every other type returns the computed plan total.
        /// </summary>
        public decimal getValorFinalCalculadoConsiderandoDinheiroAndCredito(int parcelaQtde)
        {
            return isDinheiro() || isCreditoCliente()
                            ? ValorCondicao
                            : this.getValorTotal(parcelaQtde);
        }

        /// <summary>
        /// True only for card, check and installment-plan types.
        /// </summary>
        public Boolean isAllowParcelas()
        {
            List<int> blockAllowParcelas = new List<int>()
                {
                    FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt(),
                    FormaPagamento.TIPO_FORMA_PAGAMENTO.CHEQUE.toInt(),
                    FormaPagamento.TIPO_FORMA_PAGAMENTO.PARCELADO.toInt()
                };

            return blockAllowParcelas.Contains(this.Tipo);
        }
        public Boolean isChequeOrParcelado() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.CHEQUE.toInt()) ||
                                                this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.PARCELADO.toInt());
        public Boolean isNotChequeOrParcelado() => !this.isChequeOrParcelado();
        public Boolean isDinheiro() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.DINHEIRO.toInt());
        public Boolean isCheque() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.CHEQUE.toInt());
        public Boolean isParcelado() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.PARCELADO.toInt());
        public Boolean isContaBancaria() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.CONTA_BANCARIA.toInt());
        public Boolean isNotContaBancaria() => this.isContaBancaria().Equals(false);
        public Boolean isCartao() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt());
        public Boolean isCartaoOrPix() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.CARTAO.toInt())
            || this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.Pix.toInt());
        public Boolean isCartaoSemTef() => this.isCartao() && !this.isTef();
        public Boolean isTef() => this.isCartaoOrPix() && this.UtilizarTef;
        public Boolean isNotTef() => isTef().Equals(false);
        public Boolean isCreditoCliente() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.CREDITO_CLIENTE.toInt());
        public Boolean isNotCreditoCliente() => this.isCreditoCliente().Equals(false);
        public Boolean isBoleto() => this.Tipo.Equals(FormaPagamento.TIPO_FORMA_PAGAMENTO.PARCELADO.toInt()) &&
            this.TipoParcelamento.Equals(Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription());
        public Boolean isPix() => Tipo.Equals(TIPO_FORMA_PAGAMENTO.Pix.toInt());
        public Boolean isNotPix() => !isPix();
        public bool isPixTroco() => isPix() && PixTroco;
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads as check or installment plan, or
        /// else a card whose card administrator is debit.
        /// </summary>
        public Boolean isParceladoChequeCartaoDebito() => this.isChequeOrParcelado() || this.isCartao() &&
                                        this.AdministradoraCartao.isDebito();
        public Boolean isNotParceladoChequeCartaoDebito() => !this.isParceladoChequeCartaoDebito();
        /// <summary>
        /// True for cash whenever the option has any rule other than NONE, whether interest or
        /// discount.
        /// </summary>
        public Boolean isDinheiroComJurosOuDesconto(FormaPagamentoParcela parcelaSelecionada)
        {
            return isDinheiro() && !parcelaSelecionada.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.NONE.toInt());
        }

        /// <summary>
        /// The two longer names are aliases that share the values of FIXA and VARIAVEL.
        /// </summary>
        public enum COMPORTAMENTO
        {
            FIXA = 0,
            VARIAVEL = 1,
            EscolherEmQuantasVezes_GerarTodas = FIXA,
            GerarTodas_EscolherQuantidade = VARIAVEL
        }
        /// <summary>
        /// Each alias repeats the Description letter of the member it equals, so a value gives the
        /// same letter whichever name it resolves to.
        /// </summary>
        public enum TIPO_FORMA_PAGAMENTO
        {
            NONE = 0,
            [Description("D")]DINHEIRO = 1,
            [Description("T")]CARTAO = 2,
            [Description("C")]CHEQUE = 3,
            [Description("P")]PARCELADO = 4,
            [Description("L")]CREDITO_CLIENTE = 5,
            [Description("O")]OUTROS = 6,
            [Description("I")]CONTA_BANCARIA = 7,
            [Description("X")]Pix = 8,
            [System.ComponentModel.Description("I")] Transferencia = CONTA_BANCARIA,
            [System.ComponentModel.Description("P")] PagamentoPrazo = PARCELADO,
            [System.ComponentModel.Description("X")] PIX = Pix,
            [System.ComponentModel.Description("I")] CONTA_BANCARIA_QR_CODE = CONTA_BANCARIA,
            [System.ComponentModel.Description("D")] TipoDinheiro = DINHEIRO,
            [System.ComponentModel.Description("T")] TipoCartao = CARTAO,
            [System.ComponentModel.Description("C")] TipoChequ = CHEQUE,
            [System.ComponentModel.Description("P")] TipoParcelado = PARCELADO,
            [System.ComponentModel.Description("L")] TipoCreditoCliente = CREDITO_CLIENTE,
            [System.ComponentModel.Description("I")] TipoContaBancaria = CONTA_BANCARIA,
            [System.ComponentModel.Description("X")] TipoPix = Pix
        }
        /// <summary>
        /// PADRAO and M are aliases of MES with the same letter. calculaVencimento compares
        /// TipoIntervalo against the MES description.
        /// </summary>
        public enum TIPO_INTERVALO
        {
            [Description("D")]DIA = 68,
            [Description("M")]MES = 77,
            [System.ComponentModel.Description("M")] PADRAO = MES,
            [System.ComponentModel.Description("M")] M = MES
        }


        public String Shortcut { get; set; }

        public String TotalForma { get; set; }

        /// <summary>
        /// Only checks and installment plans get a future date. Every other type is due today. A
        /// customer base day above zero overrides DiaBase.
        /// </summary>
        public DateTime calculaVencimento(int parcela, int diaBaseCliente = 0)
        {
            DateTime data = System.DateTime.Now.Date;
            if (this.isChequeOrParcelado())
            {
                int diaBase = diaBaseCliente.isGreaterThanZero() ? diaBaseCliente : DiaBase;
                if (this.TipoIntervalo.Equals(FormaPagamento.TIPO_INTERVALO.MES.toStringDescription()))
                {
                    // If today's day is already at or past the base day, the first due date falls
                    // next month. Otherwise it falls this month. For example, with base day 5 and
                    // installment 1: on the 10th it moves 1 month, and on the 3rd it moves 0
                    // months.
                    data = data.Day >= diaBase
                                    ? data.AddMonths(parcela)
                                    : data.AddMonths(parcela - 1);

                    // Moves to the base day within the month reached. If the base day is past the
                    // month's end, AddDays carries into the next month, and AddMonths has already
                    // clamped a 31st to the target month's last day.
                    data = data.AddDays(diaBase - data.Day);
                }
                else data = data.AddDays(parcela * this.Intervalo);
            }
            return data.Date;
        }

        /// <summary>
        /// Maps the numeric Tipo to the display names that match TIPO_FORMA_PAGAMENTO's values.
        /// Anything else, including NONE, gives "Sem Tipo".
        /// </summary>
        public String getNomeTipo()
        {
            switch (this.Tipo)
            {
                case 2: return "Cartão";
                case 3: return "Cheque";
                case 5: return "Crédito cliente";
                case 1: return "Dinheiro";
                case 4: return "Parcelado";
                case 6: return "Outros";
                case 7: return "Conta bancária";
                case 8: return "Pix";
                default: return "Sem Tipo";
            }
        }

        /// <summary>
        /// The icon file name is the numeric Tipo, so Pix (8) maps to "/Resources/img/pdv/8.png".
        /// </summary>
        public String getUriImagemTipo => $"/Resources/img/pdv/{this.Tipo}.png";

        /// <summary>
        /// Only bank-account payments use the supplied date. Every other type is due today.
        /// </summary>
        public DateTime getVencimento(DateTime dataContaBancaria) => this.isContaBancaria() ? dataContaBancaria : DateTime.Now.Date;

        /// <summary>
        /// Returns the positive excess of ValorCondicao over the remaining amount, or zero. For
        /// example, 120.00 against 100.00 adds 20.00, and getEntrada is its only caller.
        /// </summary>
        private decimal getDifValorCondicaoMenosRestanteVenda() => (this.ValorCondicao - this.ValorRestanteVendaCondicao).isLessThanEqualToZero() ? Decimal.Zero : this.ValorCondicao - this.ValorRestanteVendaCondicao;
        public int getEntradaConvertidoEmInteiro()
            => this.ComEntradaObrigatoria ? 1 : 0;
        /// <summary>
        /// Finds an option by installment count. With duplicate counts the first active one wins,
        /// and with no match a blank option is returned instead of null.
        /// </summary>
        private FormaPagamentoParcela getFormaPagamentoByParcela(int parcela)
            => ParcelaOnlyAtivo.FirstOrDefault(i => i.Parcela.Equals(parcela)) ?? new FormaPagamentoParcela();

        /// <summary>
        /// Used for the summary tile. With no active options it fills and returns a new blank
        /// option that is not added to Parcela.
        /// </summary>
        public FormaPagamentoParcela getFirstParcelaFillFieldsTile()
        {
            var primeiraParcela = ParcelaOnlyAtivo.FirstOrDefault() ?? new FormaPagamentoParcela();
            fillFormaPagamentoParcela(primeiraParcela);
            return primeiraParcela;
        }
        /// <summary>
        /// Button grid for up to eleven function keys. With 15 active options it keeps those with
        /// count below 12, giving F1 to F11, and appends a "+" item on F12 with IsShowMore set.
        /// </summary>
        public List<FormaPagamentoParcela> createListaButtonForPdv()
        {
            var lista = ParcelaOnlyAtivo.Count > 11 ? ParcelaOnlyAtivo.Where(i => i.Parcela < 12).ToList() : ParcelaOnlyAtivo;
            foreach (var i in lista)
                this.fillFormaPagamentoParcela(i);

            // The "+" item goes into the returned list only, never into Parcela, because
            // ParcelaOnlyAtivo always builds a new list.
            if (ParcelaOnlyAtivo.Count > 11)
            {
                //ADD ITEM PARA MOSTRAR MAIS
                lista.Add(
                    new FormaPagamentoParcela
                    {
                        DemaisParcela = "+",
                        Shortcut = "F12",
                        IsShowMore = true
                    });
            }
            return lista;
        }
        /// <summary>
        /// Card payments record the card number and installment count, bank-account payments record
        /// the due date, and other types leave the detail unchanged.
        /// </summary>
        public void fillDetalheFormaPagamentoEntrada(FormaPagamentoParcela parcelaSelecionada,
            string numeroCartao, int qtdeParcelaCartao, DateTime dataContaBancaria)
        {
            if (this.isCartao())
            {
                parcelaSelecionada.DetalheParcela.Cartao_Numero = numeroCartao;
                parcelaSelecionada.DetalheParcela.Cartao_Qtde = qtdeParcelaCartao;
            }
            else if (this.isContaBancaria())
            {
                parcelaSelecionada.DetalheParcela.Vencimento = dataContaBancaria;
            }
        }

        /// <summary>
        /// movimento and its Cli_For are dereferenced, so both must be non-null. Each active
        /// option, in list order, gets the full ValorCondicao and the due date for position 1, 2
        /// and so on.
        /// </summary>
        public void resetParcelaDetail(Movimento movimento)
        {
            int i = 1;
            DateTime vencimento = DateTime.Now.Date;

            foreach (var parcela in ParcelaOnlyAtivo)
            {
                parcela.DetalheParcela.Valor = ValorCondicao;

                vencimento = this.calculaVencimento(i, movimento.Cli_For.Dia_Base);
                i++;
                parcela.DetalheParcela.Vencimento = vencimento;
                parcela.DetalheParcela.Linha = parcela.DetalheParcela.Total_Linhas = 1;
                // Deep clones keep each detail from sharing the administrator, bank, account and
                // wallet objects with this payment method, so later edits on either side stay
                // separate.
                parcela.DetalheParcela.AdministradoraCartao = this.AdministradoraCartao.deepCloneByExpressionTree();
                parcela.DetalheParcela.Banco = this.Banco.deepCloneByExpressionTree();
                parcela.DetalheParcela.Conta_Corrente = this.ContaBancaria.deepCloneByExpressionTree();
                parcela.DetalheParcela.ContaBancariaCarteira = this.ContaBancariaCarteira.deepCloneByExpressionTree();
            }

        }

        public string getDescricaoAndTipoParcelamento()
        {
            return Descricao + " " + this.getTipoContaForParcelamento();
        }

        /// <summary>
        /// Gives the account-type label only for installment plans. Any other type, or an unmatched
        /// TipoParcelamento, returns an empty string.
        /// </summary>
        public string getTipoContaForParcelamento()
        {
            if (this.isParcelado())
            {
                if (this.TipoParcelamento.Equals(Financeiro_Conta.TIPO_CONTA.CARTEIRA.toStringDescription())) return "Carteira";
                else if (this.TipoParcelamento.Equals(Financeiro_Conta.TIPO_CONTA.BOLETA.toStringDescription())) return "Boleta";
                else if (this.TipoParcelamento.Equals(Financeiro_Conta.TIPO_CONTA.CARNET.toStringDescription())) return "Carnê";
            }
            return string.Empty;
        }

        /// <summary>
        /// Exposes FormaPagamentoFilialCodigo as numbers. Reading splits on commas and drops
        /// entries that fail isNotEmpty, so "3,,7" gives 3 and 7. Writing joins the list back into
        /// that text.
        /// </summary>
        public List<Int32> FormaPagamentoForSyncIntVirgula
        {
            get => FormaPagamentoFilialCodigo.Split(',').Where(i => i.isNotEmpty()).Select(i => i.toInt()).ToList();
            set => this.FormaPagamentoFilialCodigo = value.convertToStringWithVirgulas();
        }

       

        /// <summary>
        /// Checks the first active option, or a blank one when there is none.
        /// </summary>
        public bool isDinheiroComDesconto => this.isDinheiroComJurosOuDesconto(ParcelaOnlyAtivo.FirstOrDefault()
                                                                   ?? new FormaPagamentoParcela());

        /// <summary>
        /// A card or Pix payment still lacking a card administrator counts as incomplete for the
        /// receipt tile.
        /// </summary>
        public bool isAdministradoraEmpty() => isCartaoOrPix() && AdministradoraCartao.Ide.isEmpty();


        public Guid MovimentoTef__Ide { get; set; }
        /// <summary>
        /// A TEF payment is unprocessed until a MovimentoTef__Ide has been assigned.
        /// </summary>
        public Boolean isTefNaoProcessado() => isTef() && MovimentoTef__Ide.isEmpty();

        public const String YellowColor = "#f9d61c";
        public const String WhiteColor = "#ffffff";
        /// <summary>
        /// The receipt tile turns yellow while the administrator is missing or the TEF transaction
        /// is unprocessed, and is white otherwise.
        /// </summary>
        public string getBackgroundColorForTileRecebimento => this.isAdministradoraEmpty() || isTefNaoProcessado() ? FormaPagamento.YellowColor : WhiteColor;


        #endregion
    }
}

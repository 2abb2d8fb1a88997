/*
 * Holds a product's price on one price table together with its cost components, which are stored
 * as percentages and turned into amounts on every read. Cost-side amounts are taken on CustoBase
 * after its discount and sale-side amounts on Preco after its discount; both feed the profit,
 * margin and suggested-price figures. Several results depend on the logged-in branch read through
 * Login.get.Filial (its tax regime and Calculo_Custo), so one object can compute differently under
 * another login. Repricing goes through the PrecoNovo/MargemNovo pair, whose Calc setters keep the
 * two in step and raise PropertyChanged for bound views.
 */
using System;
using Util;
using Util.Extensions;
using System.ComponentModel;
using Util.Collections;
using Util.CustomClasses;

namespace Entity
{
    [Serializable]
    public class ProdutoPreco : System.ComponentModel.INotifyPropertyChanged, ICloneable
    {
        public Guid Ide { get; set; }

        public string Produto__Codigo { get; set; }

        public Guid Produto__Ide { get; set; }

        /// <summary>
        /// Passthrough to TabelaPreco.Ide; the setter creates a table first when none is assigned.
        /// </summary>
        public Guid TabelaPreco__Ide
        {
            get { return TabelaPreco.Ide; }
            set
            {
                if (TabelaPreco == null) TabelaPreco = new TabelaPreco();
                TabelaPreco.Ide = value;
            }
        }

        public TabelaPreco TabelaPreco { get; set; }

        public decimal Preco { get; set; }

        public decimal Margem { get; set; }

        public DateTime DataAlteracao { get; set; }

        public decimal CustoBase { get; set; }

        public decimal Icms { get; set; }

        public decimal IcmsSt { get; set; }

        public decimal Ipi { get; set; }

        public decimal Frete { get; set; }

        public decimal Seguro { get; set; }

        public decimal Outros { get; set; }

        public decimal Markup { get; set; }

        public decimal Desconto { get; set; }

        public decimal Comissao { get; set; }

        public decimal CustoOperacional { get; set; }

        public decimal CustoReposicao { get; set; }

        public decimal IcmsCompraValor { get; set; }

        public int Status { get; set; }

        public Produto Produto { get; set; }
        public ProdutoPromocao ProdutoPromocao { get; set; }

        public bool PrecoAlterado { get; set; }
        public int Id { get; set; }

        public int IdMercos { get; set; }

        public Guid AlteradoPor__Ide { get; set; }

        public bool SaveWeb { get; set; }

        public decimal PrecoEncarte { get; set; }
        public DateTime EncarteInicio { get; set; }
        public DateTime EncarteFim { get; set; }

        public decimal PisPorFora { get; set; }

        public decimal CofinsPorFora { get; set; }

        public decimal FcpSt { get; set; }

        /// <summary>
        /// PrecoAlterado starts true, and TabelaPreco and ProdutoPromocao are created so the
        /// table-based checks and passthroughs have an object to read.
        /// </summary>
        public ProdutoPreco()
        {
            Ide = Guid.Empty;
            Produto__Codigo = string.Empty;
            Produto__Ide = Guid.Empty;
            TabelaPreco = new TabelaPreco();
            Preco = decimal.Zero;
            Margem = decimal.Zero;
            DataAlteracao = new DateTime(1900, 1, 1);
            CustoBase = decimal.Zero;
            Icms = decimal.Zero;
            IcmsSt = decimal.Zero;
            Ipi = decimal.Zero;
            Frete = decimal.Zero;
            Seguro = decimal.Zero;
            Outros = decimal.Zero;
            Markup = decimal.Zero;
            Desconto = decimal.Zero;
            Comissao = decimal.Zero;
            CustoOperacional = decimal.Zero;
            CustoReposicao = decimal.Zero;
            IcmsCompraValor = decimal.Zero;
            Status = Util.Enumerators.Registro.Status.Inserido.toInt();
            PrecoAlterado = true;
            IdMercos = 0;
            AlteradoPor__Ide = Guid.Empty;
            ProdutoPromocao = new ProdutoPromocao();
            SaveWeb = false;
            PrecoEncarte = decimal.Zero;
            EncarteInicio = Tool.getDefaultDateTime();
            EncarteFim = Tool.getDefaultDateTime();
            PisPorFora = decimal.Zero;
            CofinsPorFora = decimal.Zero;
            FcpSt = decimal.Zero;
        }

        public enum TIPOVALOR
        {
            VALOR = 1,
            PERCENTUAL = 2,
            Real = VALOR
        }

        /// <summary>
        /// ULTIMO and ULTIMA_COMPRA share 1 with PADRAO and CUSTO_MEDIO shares 2 with MEDIO, so a
        /// stored number cannot tell the aliases apart.
        /// </summary>
        public enum TIPO_CUSTO
        {
            PADRAO = 1,
            MEDIO = 2,
            ULTIMO = PADRAO,
            ULTIMA_COMPRA = PADRAO,
            CUSTO_MEDIO = MEDIO
        }

        /// <summary>
        /// The event's backing delegate is excluded from serialization, so subscribers are not
        /// carried along when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public object Clone()
        {
            ProdutoPreco c = (ProdutoPreco)Converter.Clone(this);
            return c;
        }

        /// <summary>
        /// True for every Status except Apagado, Inserido included.
        /// </summary>
        public bool isNotApagado()
        {
            return !Status.Equals(Util.Enumerators.Registro.Status.Apagado.toInt());
        }

        public bool isCustoMedio()
        {
            return TabelaPreco.CustoMedio;
        }
        /// <summary>
        /// The insert price wins only when it is positive and DateRangeVr reports now inside
        /// EncarteInicio..EncarteFim. Example: with Preco 10 and PrecoEncarte 8 in range, the
        /// result is 8; with PrecoEncarte 0 it is 10 whatever the dates. The profit and margin
        /// figures below read Preco directly, not this.
        /// </summary>
        public decimal getPreco()
        {
            return PrecoEncarte.isGreaterThanZero() && new DateRangeVr(EncarteInicio, EncarteFim).contains(DateTime.Now) ? PrecoEncarte : Preco;
        }

        public bool isTabelaCalculada
        {
            get
            {
                return TabelaPreco.isTabelaCalculada();
            }
        }

        #region Calculos Preco

        public decimal CustoOperacionalIcms
        {
            get { return CustoOperacional + Icms; }
        }

        #endregion

        #region Calculos Valor

        /// <summary>
        /// Outside the Simples regime IcmsCompraValor is subtracted from the replacement cost:
        /// CustoReposicao 100 with IcmsCompraValor 12 gives 88; under Simples it stays 100.
        /// </summary>
        public decimal CustoReposicaoComCredIcms
        {
            get
            {
                decimal CRI = decimal.Zero;
                //Guardando valors que vieram de ICMS.
                if (!Login.get.Filial.isRegimeSimples())
                {
                    CRI = IcmsCompraValor;
                }
                return CustoReposicao - CRI;                
            }
        }

        /// <summary>
        /// PrecoVenda is calcPrecoFinalByMarkup's result minus the cost that is then added back, so
        /// cost equals calcPrecoFinalByMarkup of the credited cost alone. That is the same figure
        /// as CustoFinal when Calculo_Custo is 0, and has FreteValor taken out on both sides
        /// otherwise. The margin applied is MargemNovo once nonzero, else Margem, which is how a
        /// new margin reaches PrecoSugerido and calcCustoBase.
        /// </summary>
        public decimal MargemValor
        {
            get
            {
                decimal PrecoVenda;
                decimal cost;

                if(Login.get.Filial.Calculo_Custo == 0)
                {
                    PrecoVenda = CommonVr.calcPrecoFinalByMarkup(CustoReposicaoComCredIcms, CustoOperacionalIcms + PisPorFora + CofinsPorFora) - CustoReposicao;
                    cost = CustoReposicao + PrecoVenda;
                    return CommonVr.calcSomaPercValor(cost, MargemNovo.isNotZero() ? MargemNovo : Margem);
                }
                else
                {
                    PrecoVenda = CommonVr.calcPrecoFinalByMarkup(CustoReposicaoComCredIcms - FreteValor, CustoOperacionalIcms + PisPorFora + CofinsPorFora) - (CustoReposicao - FreteValor);
                    cost = CustoReposicao - FreteValor + PrecoVenda;
                    return CommonVr.calcSomaPercValor(cost, MargemNovo.isNotZero() ? MargemNovo : Margem);
                }
            }
        }

        /// <summary>
        /// Passes the credited cost and the profit amount to calcPercByValor; LucroVenda does the
        /// same against Preco.
        /// </summary>
        public decimal LucroCusto
        {
            get
            {
                return CommonVr.calcPercByValor(CustoReposicaoComCredIcms, LucroCustoValor);
            }
        }

        /// <summary>
        /// Subtracts every sale-side amount and the replacement cost from Preco, adds
        /// DescontoValorVenda (already negated) and, outside Simples, adds IcmsCompraValor back.
        /// Example: Preco 100, sale ICMS 18, operational 5, CustoReposicao 50, commission 2, no
        /// PIS, COFINS or discount, credit 6 gives 31.
        /// </summary>
        public decimal LucroCustoValor
        {
            get
            {
                decimal CRI = decimal.Zero;
                if (!Login.get.Filial.isRegimeSimples())
                {
                    CRI = IcmsCompraValor;
                }                
                return (Preco - IcmsValorVenda - CustoOperacionalValor - CustoReposicao - ComissaoValorVenda - PisValor - CofinsValor + DescontoValorVenda + CRI);
            }
        }

        public decimal LucroVenda
        {
            get
            {
                return CommonVr.calcPercByValor(Preco, LucroCustoValor);
            }
        }

        /// <summary>
        /// The component amounts are taken on the discounted base CustoBaseOffDesc, while
        /// DescontoValor itself is negated, so adding it lowers the total.
        /// </summary>
        public decimal CustoCalculado
        {
            get { return CustoBase + IcmsStValor + IpiValor + FreteValor + SeguroValor + OutrosValor + DescontoValor + FcpStValor; }
        }

        /// <summary>
        /// Algebraically equals calcPrecoFinalByMarkup(CustoReposicaoComCredIcms,
        /// CustoOperacionalIcms + PisPorFora + CofinsPorFora), with no Calculo_Custo branch.
        /// </summary>
        public decimal CustoFinal
        {
            get
            {
                decimal aux = CommonVr.calcPrecoFinalByMarkup(CustoReposicaoComCredIcms, CustoOperacionalIcms + PisPorFora + CofinsPorFora) - CustoReposicao;
                return CustoReposicao + aux;
            }
        }

        public decimal PrecoSugerido
        {
            get { return CustoFinal + MargemValor; }
        }

        /// <summary>
        /// Zero whenever the stored Margem is zero, even if MargemNovo has been set.
        /// </summary>
        public decimal PrecoSugeridoFinal
        {
            get { return Margem.isNotZero() ? PrecoSugerido : decimal.Zero; }
        }

        public decimal IcmsValor
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), Icms).getRound(); }
        }
        /// <summary>
        /// Sale-side ICMS uses the discounted sale price, and a non-positive rate gives zero
        /// without calling the helper.
        /// </summary>
        public decimal IcmsValorVenda
        {
            get { return  Icms > 0 ? CommonVr.calcSomaPercValor(PrecoPraticadoOffDesc, Icms).getRound() : decimal.Zero; }
        }

        /// <summary>
        /// This and the following cost components share one pattern: the percentage applied to
        /// CustoBaseOffDesc() and rounded by getRound().
        /// </summary>
        public decimal IcmsStValor
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), IcmsSt).getRound(); }
        }

        public decimal IpiValor
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), Ipi).getRound(); }
        }

        public decimal FreteValor
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), Frete).getRound(); }
        }

        public decimal SeguroValor
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), Seguro).getRound(); }
        }

        public decimal OutrosValor
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), Outros).getRound(); }
        }

        /// <summary>
        /// Taken on the raw CustoBase and negated; CustoBaseOffDesc adds it, so the other cost
        /// components do not depend on themselves.
        /// </summary>
        public decimal DescontoValor
        {
            get { return (CommonVr.calcSomaPercValor(CustoBase, Desconto) * -1).getRound(); }
        }
        //<----- Calcula PIS
        public decimal PisValor
        {
            get { return PisPorFora.isGreaterThanZero() ? CommonVr.calcSomaPercValor(PrecoPraticadoOffDesc, PisPorFora).getRound() : decimal.Zero; }
        }
        //<----- Calcula COFINS
        public decimal CofinsValor
        {
            get { return CofinsPorFora.isGreaterThanZero() ? CommonVr.calcSomaPercValor(PrecoPraticadoOffDesc, CofinsPorFora).getRound() : decimal.Zero; }
        }

        /// <summary>
        /// Negated like DescontoValor but not rounded; PrecoPraticadoOffDesc adds it to Preco.
        /// </summary>
        public decimal DescontoValorVenda
        {
            get { return (CommonVr.calcSomaPercValor(Preco, Desconto) * -1); }
        }

        /// <summary>
        /// Base for the sale-side amounts: ICMS, PIS, COFINS, commission and operational cost.
        /// </summary>
        public decimal PrecoPraticadoOffDesc
        {
            get { return Preco + DescontoValorVenda; }
        }

        public decimal ComissaoValorVenda
        {
            get { return CommonVr.calcSomaPercValor(PrecoPraticadoOffDesc, Comissao); }
        }

        //Fundo de Combate a Pobreza
        public decimal FcpStValor 
        {
            get { return CommonVr.calcSomaPercValor(CustoBaseOffDesc(), FcpSt).getRound(); }
        }

        public decimal CustoBaseOffDesc()
        {
            return CustoBase + DescontoValor;
        }
        #endregion

        public decimal MargemAnterior { get; set; }

        #region Margens
        /// <summary>
        /// Overwrites CustoBase. When Calculo_Custo is not 0, MargemValor reads FreteValor, which
        /// is computed from the current CustoBase, so the value written depends on CustoBase as it
        /// stood before this call.
        /// </summary>
        public void calcCustoBase()
        {
            CustoBase = CustoReposicao + MargemValor;
        }

        /// <summary>
        /// calcCustoBase runs first, so FreteValor in the second Margem branch is taken on the new
        /// CustoBase. Preco then comes from the markup on CustoReposicao, and Margem passes the
        /// cost (less FreteValor when Calculo_Custo is not 0) and the gain Preco - CustoReposicao
        /// to calcPercByValor.
        /// </summary>
        public void calcMargemByMarkup()
        {
            calcCustoBase();
            Preco = CommonVr.calcPrecoFinalByMarkup(CustoReposicao, Markup);
            Margem = Login.get.Filial.Calculo_Custo.Equals(0) ? CommonVr.calcPercByValor(CustoReposicao, Preco - CustoReposicao) : CommonVr.calcPercByValor(CustoReposicao - FreteValor, Preco - CustoReposicao);
        }

        /// <summary>
        /// Passes PrecoSugerido and MargemValor to calcPercByValor to get Markup.
        /// </summary>
        public void calcMarkupByMargem()
        {
            Markup = CommonVr.calcPercByValor(PrecoSugerido, MargemValor);
        }
        #endregion

        #region Custo Operacional

        /// <summary>
        /// Zero unless the operational percentage is positive; otherwise taken on the discounted
        /// sale price without rounding.
        /// </summary>
        public decimal CustoOperacionalValor
        {
            get { return CustoOperacional > 0 ? CommonVr.calcSomaPercValor(PrecoPraticadoOffDesc, CustoOperacional) : decimal.Zero; }
        }
        #endregion

        #region Novo Preco

        public decimal PrecoCustoAtual { get; set; }

        public decimal PrecoNovo { get; set; }

        /// <summary>
        /// Setting a price derives MargemNovo from CustoFinal and the gap value - CustoFinal, then
        /// raises changes for both bound names.
        /// </summary>
        public decimal PrecoNovoCalc
        {
            get { return PrecoNovo; }
            set {
                PrecoNovo = value;
                MargemNovo = CommonVr.calcPercByValor(CustoFinal, value - CustoFinal);
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PrecoNovoCalc"));
                    PropertyChanged(this, new PropertyChangedEventArgs("MargemNovoCalc"));
                }
            }
        }

        /// <summary>
        /// Stores the price without recomputing MargemNovo and raises PrecoNovoCalc and DifValor
        /// but not MargemNovoCalc or DifPerc, so the shown margin keeps its earlier value.
        /// </summary>
        public decimal PrecoNovoCalcArredondado
        {
            get { return PrecoNovo; }
            set
            {
                PrecoNovo = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PrecoNovoCalc"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DifValor"));
                }
            }
        }
        public decimal MargemNovo { get; set; }

        /// <summary>
        /// The getter shows zero while there is no new price. The setter stores MargemNovo before
        /// reading PrecoSugerido because MargemValor uses MargemNovo once nonzero. Setting 0 makes
        /// MargemValor fall back to Margem, so PrecoNovo is priced on the old margin.
        /// </summary>
        public decimal MargemNovoCalc
        {
            get { return PrecoNovo.isZero() ? decimal.Zero : MargemNovo; }
            set
            {
                MargemNovo = value;
                PrecoNovo = PrecoSugerido;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PrecoNovoCalc"));
                    PropertyChanged(this, new PropertyChangedEventArgs("MargemNovoCalc"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DifPerc"));
                    PropertyChanged(this, new PropertyChangedEventArgs("DifValor"));
                }

            }
        }

        /// <summary>
        /// The current margin taken as the new one gives the new price: the existing margin on
        /// the new cost (PrecoSugerido), as the entry's repricing does.
        /// </summary>
        public void calculeNovoPrecoAPartirCustoNovo(decimal novoCustoReposicao)
        {
            // CustoReposicao must change before the margin is assigned, because MargemNovoCalc's
            // setter immediately rebuilds PrecoNovo from PrecoSugerido.
            CustoReposicao = novoCustoReposicao;
            MargemNovoCalc = Margem;
        }
        #endregion

        public decimal DifPerc
        {
            get { return CommonVr.calcMargem(PrecoNovo, Preco); }
        }
        /// <summary>
        /// Example: PrecoNovo 12 against Preco 10 gives 2.
        /// </summary>
        public decimal DifValor
        {
            get { return PrecoNovo - Preco; }
        }

        /// <summary>
        /// Compares decimal values, so 10.0 and 10.00 count as equal; this is separate from the
        /// stored PrecoAlterado flag.
        /// </summary>
        public bool isPrecoAlterado()
        {
            return !PrecoNovo.Equals(Preco);
        }

        public decimal MargemAtual
        {
            get
            {
                return (CustoReposicao > 0 && Preco.isNotZero()) ? CustoReposicao.calcPercBetweenValues(Preco) : 0.00M;
            }
        }

        /// <summary>
        /// Same guard as MargemAtual; PrecoSugerido follows MargemNovo once that is set.
        /// </summary>
        public decimal MargemAtualDifValor
        {
            get
            {
                return (CustoReposicao.isGreaterThanZero() && Preco.isNotZero()) ? Preco - (PrecoSugerido) : 0.00M;
            }
        }

        /// <summary>
        /// An empty property name is the INotifyPropertyChanged signal that all properties changed,
        /// so bound views re-read everything.
        /// </summary>
        public void NotifyAllPropertiesChanged()
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}

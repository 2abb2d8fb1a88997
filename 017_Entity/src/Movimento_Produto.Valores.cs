/*
 * Derives money values, percentages and display strings for one movement item from fields and
 * helpers declared elsewhere in Movimento_Produto. The derived values build on each other:
 * getValorDescontoTotal is taken off Valor_Total to form TotalBaseImposto, the tax-base methods
 * and getTotal_Com_Impostos add to that, and getValorFinalComComissao adds commission on top. The
 * string getters that test for the cancelled types (CANCELADO, INDUSTRIA_CANCELADO) show a literal
 * "0,00" for them, and the gourmet getters show an empty string for COMBINADO rows. Setting
 * IcmsPercRecalculaValor, IpiPercRecalculaValor or getQtde_str writes back to stored fields;
 * everything else here is read-only computation.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    public partial class Movimento_Produto : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Adds IssOutrasValor, FormaPagamentoJuros and, only when SomaComissao is set, Comissao.
        /// For example, 2 + 1 with a commission of 3 gives 6, or 3 without SomaComissao.
        /// </summary>
        public decimal getValorOutroIss => IssOutrasValor + FormaPagamentoJuros + (SomaComissao ? Comissao : 0);

        /// <summary>
        /// Uses Valor_Outro and never adds commission. getTotal_Com_Impostos relies on this, so
        /// getValorFinalComComissao can add commission once, separately.
        /// </summary>
        public decimal getValorOutroSemComissao => Valor_Outro + FormaPagamentoJuros;

        /// <summary>
        /// For delivery without a CPF, freight is folded into the "other" value, and
        /// getValorFreteNfe returns 0 in the same case. With freight 5 and other 2, the NFe shows
        /// other 7 and freight 0, so the sum stays unchanged. Callers must use the two getters with
        /// the same flag.
        /// </summary>
        public decimal getValorOutroNfe(bool isDeliverySemCpf) => isDeliverySemCpf ? getValorFreteAndValorOutrosNfe : getValorOutro;

        public decimal getValorOutroIssNfe(bool isDeliverySemCpf) => isDeliverySemCpf ? getValorFreteAndValorOutrosIssNfe : getValorOutroIss;
        /// <summary>
        /// Must be called with the same isDeliverySemCpf as getValorOutroNfe or
        /// getValorOutroIssNfe, or freight is counted twice or dropped.
        /// </summary>
        public decimal getValorFreteNfe(bool isDeliverySemCpf) => isDeliverySemCpf ? 0 : Valor_Frete;

        public decimal getValorFreteAndValorOutrosNfe => Valor_Frete + getValorOutro;

        public decimal getValorFreteAndValorOutrosIssNfe => Valor_Frete + getValorOutroIss;

        /// <summary>
        /// When Qtde_Caixas_Com is above 1, Valor_Unit is divided by getQtde; otherwise it is
        /// returned unchanged.
        /// </summary>
        public decimal getValor_Unit
        {
            get
            {
                if (Qtde_Caixas_Com > 1)
                    return Valor_Unit / getQtde;
                return Valor_Unit;
            }
        }

        /// <summary>
        /// With SomaComissao, the commission is spread per unit over Qtde. For example, Valor_Unit
        /// 10, Comissao 6 and Qtde 3 give 12.
        /// </summary>
        public decimal getValor_UnitToNFCe => SomaComissao ? Valor_Unit + (Comissao / Qtde) : Valor_Unit;

        /// <summary>
        /// Takes the first price row whose TabelaPreco__Ide equals the movement's Tabela_Preco.Ide,
        /// and returns 0 when no row matches.
        /// </summary>
        public decimal getValor_UnitByTabela => Produto__Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(Tabela_Preco.Ide))?.Preco ?? 0;

        public decimal getValorTotalMenosDesconto => Valor_Total - Desc_Valor;

        public decimal getValorTotalMenosDescontoPromocao => Valor_Total - Valor_Promocao;

        public decimal getValorTotalMenosDescontoFormaPagamento => Valor_Total - FormaPagamentoDesconto;

        public decimal getValorTotalMenosDescontoTotal => Valor_Total - getValorDescontoTotal;

        /// <summary>
        /// Also removes getTotalComissao(), leaving the product value net of every discount and of
        /// commission.
        /// </summary>
        public decimal getTotalProdutoMenosDescontoAndComissaoTotal => getValorTotalMenosDescontoTotal - getTotalComissao();

        /// <summary>
        /// Per-unit price with the surcharge added and the total discount removed. For example,
        /// (100 + 10 − 20) / 4 = 22.5.
        /// </summary>
        public decimal getValorTotalMaisAcrescimoUnitario => (Valor_Total + Valor_Outro - getValorDescontoTotal) / Qtde;

        public decimal ValorUnitarioComDesconto => Valor_Unit - getDescontoUnitario;

        public decimal ValorUnitarioComDescontoPromocao => Valor_Unit - getDescontoPromocaoUnitario;

        public decimal ValorUnitarioComDescontoFormaPagamento => Valor_Unit - getDescontoFormaPagamentoUnitario;

        /// <summary>
        /// The discounted unit price goes through getRound with Produto.Preco_Decimal places in
        /// Truncar mode. ValorTotalBaseadoNoValorUnitComDesconto builds on this value.
        /// </summary>
        public decimal ValorUnitarioComDescontoTotal => (Valor_Unit - getDescontoTotalUnitario).getRound(Produto.Preco_Decimal, TipoArredondamento.Truncar);
        /// <summary>
        /// Combined items show zero, formatted with the same number of decimals as a real price.
        /// </summary>
        public string ValorUnitarioComDescontoTotalFormated => isNotCombinado() ? ValorUnitarioComDescontoTotal.toStringFormat(Produto.Preco_Decimal) : 0.0m.toStringFormat(Produto.Preco_Decimal);

        /// <summary>
        /// The unit value is rounded to two places, multiplied by Qtde, then rounded to two places
        /// again. The total therefore follows the shown unit price and can differ by cents from
        /// Valor_Total minus the discounts.
        /// </summary>
        public decimal ValorTotalBaseadoNoValorUnitComDesconto => (ValorUnitarioComDescontoTotal.getRound(2) * Qtde).getRound(2);

        /// <summary>
        /// Pending loan quantity times the final unit value, formatted "n2" in the current culture.
        /// </summary>
        public string getStrValorTotalPendente => (EmprestimoTotalPendente * Valor_Final_Unitario).ToString("n2");

        // Getters String.
        public string getStrValor_Unit => Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()) ? "0,00" : Valor_Unit.ToString(Produto.getMaskValor);
        /// <summary>
        /// The cancelled fallback is a literal "0,00" with a comma separator, while real values
        /// follow Produto.getMaskValor.
        /// </summary>
        public string getStrValorUnitarioComDescontoTotal => Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()) ? "0,00" : ValorUnitarioComDescontoTotal.ToString(Produto.getMaskValor);
        public string getStrValorFinal => Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()) ? "0,00" : Valor_Final.ToString(Produto.getMaskValor);
        /// <summary>
        /// Purchase display: Produto.Compra_Por_Preco selects the purchase mask over the sale mask.
        /// The condition is negated, so the cancelled "0,00" is in the else branch here.
        /// </summary>
        public string getStrValor_UnitCompra => !Tipo.Equals(TIPO.CANCELADO.toStringDescription()) && !Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()) ? Valor_Unit.ToString(Produto.Compra_Por_Preco ? Produto.getMaskValorCompra : Produto.getMaskValor) : "0,00";
        /// <summary>
        /// Marks returned items with "D" whenever a MovimentoDevolvido__Ide is present.
        /// </summary>
        public string getProdutoDevolvido => MovimentoDevolvido__Ide.isEmpty() ? string.Empty : "D";
        /// <summary>
        /// Text "quantity x unit price" for the gourmet view. It is empty for COMBINADO rows, and
        /// cancelled rows keep their quantity but show 0,00 as price.
        /// </summary>
        [DataMember]
        public string getStrValor_UnitToGourmet
        {
            get
            {
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return string.Empty;
                return Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()) ? getQtde_str + " x 0,00" : getQtde_str + " x " + Valor_Unit.ToString(Produto.getMaskValor);
            }
        }
        /// <summary>
        /// Gross Valor_Total in "n2" format; cancelled rows show 0,00.
        /// </summary>
        public string getStrValor_Total
        {
            get
            {
                if (Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()))
                    return "0,00";
                return Valor_Total.ToString("n2");
            }
        }
        /// <summary>
        /// Unlike getStrValor_Total, this shows Total_Liquido, so discounts are removed and
        /// Valor_Outro is included when SomaComissao is set.
        /// </summary>
        [DataMember]
        public string getStrValor_TotalGourmet
        {
            get
            {
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return string.Empty;
                if (Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()))
                    return "0,00";
                return Total_Liquido.ToString("n2");
            }
        }
        /// <summary>
        /// Name, plus " - complement" only when a complement exists, then passed through
        /// formatMaxLenght(50). getNomeAndComplementoFull on the next line builds the same text
        /// without that limit.
        /// </summary>
        public string getNomeAndComplemento => (Produto.getNome + (Complemento.isEmpty() ? string.Empty : " - " + Complemento)).formatMaxLenght(50);
        public string getNomeAndComplementoFull() => Produto.getNome + (Complemento.isEmpty() ? string.Empty : " - " + Complemento);
        /// <summary>
        /// Cuts the capped name to its first 26 characters before any combined-item prefix is
        /// added, so the prefix is not counted in the 26.
        /// </summary>
        [DataMember]
        public string getProdutoNomeToGourmet => getProdutoNomeComplementoCombinado(getNomeAndComplemento.Length > 26 ? getNomeAndComplemento.Substring(0, 26) : getNomeAndComplemento);
        /// <summary>
        /// For COMBINADO rows, prefixes "1/N ", where N is Qtd_Combinacoes_Atual; the numerator is
        /// always the literal 1. With 3 combinations, "Pizza" becomes "1/3 Pizza".
        /// </summary>
        private string getProdutoNomeComplementoCombinado(string nomeAndComplemento) => Tipo.Equals(TIPO.COMBINADO.toStringDescription()) ? string.Format("{0}/{1} {2}", 1, Qtd_Combinacoes_Atual, nomeAndComplemento) : nomeAndComplemento;
        public string getFullNomeComplementoCombinado() => getProdutoNomeComplementoCombinado(getNomeAndComplementoFull());
        /// <summary>
        /// For SAIDA the type prefix is empty, so the result starts with a space. Other types get
        /// getStringTipoAdicional. This uses the raw Produto.Nome cut to 30 characters, not
        /// getNome.
        /// </summary>
        public string getStrNome_ProdutoForHistoricoGourmet
        {
            get
            {
                var strTipo = Tipo.Equals(TIPO.SAIDA.toStringDescription()) ? "" : getStringTipoAdicional;
                var nome = Produto.Nome.Length > 30 ? Produto.Nome.Substring(0, 30) : Produto.Nome;
                return string.Concat(strTipo, " ", nome);
            }
        }
        public string getNome => Produto.getNome;
        public string getNomeWithDimensao => Produto.getNome + getVendaPorDimensao;
        /// <summary>
        /// Only for products sold by dimension. When depth is zero, the "P:" part is empty, so the
        /// text ends in a space after the height.
        /// </summary>
        private string getVendaPorDimensao => Produto.isVendaPorDimensao() ? string.Format(" - L:{0} A:{1} {2}", DimensaoLargura, DimensaoAltura, DimensaoProfundidade.isNotZero() ? string.Format("P:{0}", DimensaoProfundidade) : string.Empty) : string.Empty;
        public string getDimensaoLargura => DimensaoLargura.ToString("n3");
        public string getDimensaoAltura => DimensaoAltura.ToString("n3");
        public string getDimensaoProfundidade => DimensaoProfundidade.ToString("n3");
        /// <summary>
        /// Divides Qtde by the product of the dimensions, and any non-positive dimension counts as
        /// 1. For example, Qtde 6, width 2, height 3, depth 0 gives 6 / (2 × 3 × 1) = 1.
        /// </summary>
        public string getDimensaoQuantidade => (Qtde / ((DimensaoLargura.isGreaterThanZero() ? DimensaoLargura : 1) * (DimensaoAltura.isGreaterThanZero() ? DimensaoAltura : 1) * (DimensaoProfundidade.isGreaterThanZero() ? DimensaoProfundidade : 1))).ToString(Produto.getMaskQtde);
        public string getCodigo_PadraoFilial => Produto.getCodigo_PadraoFilial;
        public string getCodigoPadraoAndNome => getCodigo_PadraoFilial + " - " + getNome;
        /// <summary>
        /// Any type other than COMBINADO or ADICIONAL is reported as "Insumo".
        /// </summary>
        public string getStrTipo_ProdutoForHistoricoGourmet
        {
            get
            {
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return "Combinado";
                return Tipo.Equals(TIPO.ADICIONAL.toStringDescription()) ? "Adicional" : "Insumo";
            }
        }
        /// <summary>
        /// These checks compare Tipo with enum descriptions. The cancelled variants are separate
        /// types, so isCombinado and isKit return false for COMBINADO_CANCELADO and KIT_CANCELADO.
        /// </summary>
        public bool isCombinadoOuKit() => isCombinado() || isKit();
        public bool isCombinado() => Tipo.Equals(TIPO.COMBINADO.toStringDescription());
        public bool isCombinadoCancelado() => Tipo.Equals(TIPO.COMBINADO_CANCELADO.toStringDescription());
        public bool isKit() => Tipo.Equals(TIPO.KIT.toStringDescription());
        public bool isNotKit() => !isKit();
        public bool isKitCancelado() => Tipo.Equals(TIPO.KIT_CANCELADO.toStringDescription());
        /// <summary>
        /// Combined rows are indented 20 units from the left and all others 10, so they stand out
        /// in the gourmet list.
        /// </summary>
        public Thickness getMarginForNome_ProdutoGourmet
        {
            get
            {
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return new Thickness(20.0, 0.0, 0.0, 0.0);
                return new Thickness(10.0, 0.0, 0.0, 0.0);
            }
        }
        /// <summary>
        /// The combinations tile is shown only when at least one non-cancelled combination exists.
        /// </summary>
        public Visibility getVisibilityTiles_CombinacoesGourmet
        {
            get
            {
                if (CombinacoesNaoCanceladas.Any())
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// A base of zero or less shows as an empty cell rather than 0.00; getValor_ICMS and
        /// getValor_IPI below follow the same rule.
        /// </summary>
        public string getBase_ICMS
        {
            get
            {
                if (Base_ICMS > 0)
                    return Base_ICMS.ToString("n");
                return string.Empty;
            }
        }
        public string getValor_ICMS
        {
            get
            {
                if (Valor_ICMS > 0)
                    return Valor_ICMS.ToString("n");
                return string.Empty;
            }
        }
        /// <summary>
        /// The getter returns the stored percentage. The setter stores the new percentage first,
        /// because the recalculation reads it, then recomputes Valor_ICMS from Base_ICMS with two
        /// decimals. The value becomes 0 if either the base or the percentage is not positive.
        /// Base_ICMS itself is left unchanged.
        /// </summary>
        public decimal IcmsPercRecalculaValor
        {
            get
            {
                return ICMS_Perc;
            }
            set
            {
                ICMS_Perc = value;
                Valor_ICMS = Base_ICMS.isGreaterThanZero().AndAlso(ICMS_Perc.isGreaterThanZero()) ? Base_ICMS.calcSomaPercValor(ICMS_Perc, 2) : 0;
            }
        }
        /// <summary>
        /// Stored data for the most recent purchase, not derived here. The getters below compare
        /// the current item against it.
        /// </summary>
        public string UltimaCompraXml { get; set; }
        public decimal UltimoValorUnit { get; set; }
        public decimal UltimoPrecoFinal { get; set; }
        /// <summary>
        /// Values use Produto.Preco_Decimal decimals. A reference value that is not positive shows
        /// as empty, meaning no earlier purchase to compare with.
        /// </summary>
        public string getUltimoValorUnit => UltimoValorUnit.isGreaterThanZero() ? UltimoValorUnit.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getUltimoPrecoFinal => UltimoPrecoFinal.isGreaterThanZero() ? UltimoPrecoFinal.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaUltimoValorUnit => UltimoValorUnit.isGreaterThanZero() ? DiferencaUltimoValorUnit.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        /// <summary>
        /// The percentage strings also use Preco_Decimal places, not a fixed percentage precision.
        /// </summary>
        public string getDiferencaUltimoValorUnitPerc => UltimoValorUnit.isGreaterThanZero() ? DiferencaUltimoValorUnitPerc.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        /// <summary>
        /// Plain difference. For example, Valor_Unit 12 against a previous 10 gives 2.
        /// </summary>
        public decimal DiferencaUltimoValorUnit => Valor_Unit - UltimoValorUnit;
        /// <summary>
        /// calcPercBetweenValues is called on the earlier value with the current value as argument.
        /// The same order is used for every purchase comparison in this file.
        /// </summary>
        public decimal DiferencaUltimoValorUnitPerc => UltimoValorUnit.calcPercBetweenValues(Valor_Unit); 
        public string getDiferencaUltimoPrecoFinal => UltimoPrecoFinal.isGreaterThanZero() ? DiferencaUltimoPrecoFinal.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaUltimoPrecoFinalPerc => UltimoPrecoFinal.isGreaterThanZero() ? DiferencaUltimoPrecoFinalPerc.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        /// <summary>
        /// Final prices are compared against Valor_Final_Unitario, not Valor_Unit.
        /// </summary>
        public decimal DiferencaUltimoPrecoFinal => Valor_Final_Unitario - UltimoPrecoFinal;
        public decimal DiferencaUltimoPrecoFinalPerc => UltimoPrecoFinal.calcPercBetweenValues(Valor_Final_Unitario);
        /// <summary>
        /// The same comparison set as for the last purchase, for the second-to-last purchase.
        /// </summary>
        public string PenultimaCompraXml { get; set; }
        public decimal PenultimoValorUnit { get; set; }
        public decimal PenultimoPrecoFinal { get; set; }
        public string getPenultimoValorUnit => PenultimoValorUnit.isGreaterThanZero() ? PenultimoValorUnit.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getPenultimoPrecoFinal => PenultimoPrecoFinal.isGreaterThanZero() ? PenultimoPrecoFinal.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaPenultimoValorUnit => PenultimoValorUnit.isGreaterThanZero() ? DiferencaPenultimoValorUnit.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaPenultimoValorUnitPerc => PenultimoValorUnit.isGreaterThanZero() ? DiferencaPenultimoValorUnitPerc.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public decimal DiferencaPenultimoValorUnit => Valor_Unit - PenultimoValorUnit;
        public decimal DiferencaPenultimoValorUnitPerc => PenultimoValorUnit.calcPercBetweenValues(Valor_Unit);  
        public string getDiferencaPenultimoPrecoFinal => PenultimoPrecoFinal.isGreaterThanZero() ? DiferencaPenultimoPrecoFinal.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaPenultimoPrecoFinalPerc => PenultimoPrecoFinal.isGreaterThanZero() ? DiferencaPenultimoPrecoFinalPerc.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public decimal DiferencaPenultimoPrecoFinal => Valor_Final_Unitario - PenultimoPrecoFinal;
        public decimal DiferencaPenultimoPrecoFinalPerc => PenultimoPrecoFinal.calcPercBetweenValues(Valor_Final_Unitario);
        /// <summary>
        /// The same comparison set again, for the third-to-last purchase.
        /// </summary>
        public string AntepenultimaCompraXml { get; set; }
        public decimal AntepenultimoValorUnit { get; set; }
        public decimal AntepenultimoPrecoFinal { get; set; }
        public string getAntepenultimoValorUnit => AntepenultimoValorUnit.isGreaterThanZero() ? AntepenultimoValorUnit.ToString(string.Format("n{0}", Produto.Preco_Decimal)) : string.Empty;
        public string getAntepenultimoPrecoFinal => AntepenultimoPrecoFinal.isGreaterThanZero() ? AntepenultimoPrecoFinal.ToString(string.Format("n{0}", Produto.Preco_Decimal)) : string.Empty;
        public string getDiferencaAntepenultimoValorUnit => AntepenultimoValorUnit.isGreaterThanZero() ? DiferencaAntepenultimoValorUnit.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaAntepenultimoValorUnitPerc => AntepenultimoValorUnit.isGreaterThanZero() ? DiferencaAntepenultimoValorUnitPerc.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public decimal DiferencaAntepenultimoValorUnit => Valor_Unit - AntepenultimoValorUnit;
        public decimal DiferencaAntepenultimoValorUnitPerc => AntepenultimoValorUnit.calcPercBetweenValues(Valor_Unit);
        public string getDiferencaAntepenultimoPrecoFinal => AntepenultimoPrecoFinal.isGreaterThanZero() ? DiferencaAntepenultimoPrecoFinal.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public string getDiferencaAntepenultimoPrecoFinalPerc => AntepenultimoPrecoFinal.isGreaterThanZero() ? DiferencaAntepenultimoPrecoFinalPerc.ToString(string.Format("n{0}", Produto.Preco_Decimal)): string.Empty;
        public decimal DiferencaAntepenultimoPrecoFinal => Valor_Final_Unitario - AntepenultimoPrecoFinal;
        public decimal DiferencaAntepenultimoPrecoFinalPerc => AntepenultimoPrecoFinal.calcPercBetweenValues(Valor_Final_Unitario);

        /// <summary>
        /// Tax percentages are shown with four decimals and are empty when zero.
        /// </summary>
        public string getIcmsPercentual => ICMS_Perc.isNotZero() ? ICMS_Perc.ToString("n4") : string.Empty;
        /// <summary>
        /// Goes through getIPI_Perc, so a percentage derived from value and base is shown when
        /// Perc_IPI is not set.
        /// </summary>
        public string getIpiPercentual => getIPI_Perc.isNotZero() ? getIPI_Perc.ToString("n4") : string.Empty;
        /// <summary>
        /// Sum of the retained ST percentage and the retained FCP ST percentage.
        /// </summary>
        public decimal getPst => ICMS_Perc_ST_Ret + pFCPSTRet;
        /// <summary>
        /// The stored percentage wins. Otherwise it is derived from value over base and rounded to
        /// two places away from zero; for example, ICMS 18 on a base of 100 gives 18.00. With no
        /// positive base, the result is 0.
        /// </summary>
        public decimal getICMS_Perc
        {
            get
            {
                if (ICMS_Perc > 0)
                    return ICMS_Perc;
                if (Valor_ICMS > 0 && Base_ICMS > 0)
                    return Math.Round(Valor_ICMS / Base_ICMS * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }
        public string getValor_IPI
        {
            get
            {
                if (Valor_IPI > 0)
                    return Valor_IPI.ToString("n");
                return string.Empty;
            }
        }
        /// <summary>
        /// Works like IcmsPercRecalculaValor: it stores Perc_IPI first, then recomputes Valor_IPI
        /// from Base_IPI, or sets 0 when either is not positive.
        /// </summary>
        public decimal IpiPercRecalculaValor
        {
            get
            {
                return Perc_IPI;
            }
            set
            {
                Perc_IPI = value;
                Valor_IPI = Base_IPI.isGreaterThanZero().AndAlso(Perc_IPI.isGreaterThanZero()) ? Base_IPI.calcSomaPercValor(Perc_IPI, 2) : 0;
            }
        }
        /// <summary>
        /// Same rule as getICMS_Perc, applied to IPI value and base.
        /// </summary>
        public decimal getIPI_Perc
        {
            get
            {
                if (Perc_IPI > 0)
                    return Perc_IPI;
                if (Valor_IPI > 0 && Base_IPI > 0)
                    return Math.Round(Valor_IPI / Base_IPI * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }
        /// <summary>
        /// Freight as a share of Valor_Total. For example, 7 on 200 gives 3.50; with no positive
        /// total or freight, the result is 0.
        /// </summary>
        public decimal getFrete_Perc
        {
            get
            {
                if (Valor_Frete > 0 && Valor_Total > 0)
                    return Math.Round(Valor_Frete / Valor_Total * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }
        public decimal getOutro_Perc
        {
            get
            {
                if (Valor_Outro > 0 && Valor_Total > 0)
                    return Math.Round(Valor_Outro / Valor_Total * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }
        /// <summary>
        /// The percentage comes from calcPercByValor with two places and is zero unless both the
        /// DIFAL value and Valor_Total are positive.
        /// </summary>
        public decimal getDifalPerc => ValorDifal.isGreaterThanZero().AndAlso(Valor_Total.isGreaterThanZero()) ? ValorDifal.calcPercByValor(Valor_Total, 2): 0;
        
        public decimal getValorAntecipacaoIcmsPerc => ValorAntecipacaoIcms.isGreaterThanZero().AndAlso(Valor_Total.isGreaterThanZero()) ? ValorAntecipacaoIcms.calcPercByValor(Valor_Total, 2): 0;

        /// <summary>
        /// getValorFcpSt returns 0 unless IcmsStSomaTotal is set, so this percentage is also 0 in
        /// that case.
        /// </summary>
        public decimal getValorFcpStPerc => getValorFcpSt().isGreaterThanZero().AndAlso(Valor_Total.isGreaterThanZero()) ? getValorFcpSt().calcPercByValor(Valor_Total, 2) : 0;

        /// <summary>
        /// Insurance share of Valor_Total, using the same rounding as freight.
        /// </summary>
        public decimal getSeguro_Perc
        {
            get
            {
                if (Valor_Seguro > 0 && Valor_Total > 0)
                    return Math.Round(Valor_Seguro / Valor_Total * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }

        /// <summary>
        /// Valor_Total minus the total discount, plus Valor_Outro only when SomaComissao is set.
        /// For example, 100 − 10 + 5 = 95, or 90 without SomaComissao.
        /// </summary>
        public decimal Total_Liquido
        {
            get
            {
                decimal value = Valor_Total - getValorDescontoTotal;

                if (SomaComissao) value += Valor_Outro;

                return value;
            }
        }

        /// <summary>
        /// Each flag adds freight, IPI or other expenses on top of TotalBaseImposto.
        /// TotalBaseIcmsSt applies the same rule with its own set of flags.
        /// </summary>
        public decimal TotalBaseIcms(bool bcIcmsSomaFrete, bool bcIcmsSomaIpi, bool bcIcmsSomaDespesaAcessorias) => TotalBaseImposto + (bcIcmsSomaFrete ? Valor_Frete : 0) + (bcIcmsSomaIpi ? Valor_IPI : 0) + (bcIcmsSomaDespesaAcessorias ? getValorOutro : 0);

        public decimal TotalBaseIcmsSt(bool bcIcmsStSomaFrete, bool bcIcmsStSomaIpi, bool bcIcmsStSomaDespesaAcessorias) => TotalBaseImposto + (bcIcmsStSomaFrete ? Valor_Frete : 0) + (bcIcmsStSomaIpi ? Valor_IPI : 0) + (bcIcmsStSomaDespesaAcessorias ? getValorOutro : 0);

        /// <summary>
        /// The IPI base always includes getValorOutro; only freight is optional.
        /// </summary>
        public decimal TotalBaseIpi(bool bcIpiSomaFrete) => TotalBaseImposto + (bcIpiSomaFrete ? Valor_Frete : 0) + getValorOutro;

        /// <summary>
        /// With deduzirIcmsPis, the ICMS value and vFCP are subtracted from the PIS/COFINS base.
        /// </summary>
        public decimal TotalBasePisCofins(bool deduzirIcmsPis) => TotalBaseImposto + getValorOutro - (deduzirIcmsPis ? (Valor_ICMS + vFCP) : 0);

        /// <summary>
        /// The common tax base: Valor_Total minus the total discount plus insurance. For example,
        /// 100 − 10 + 2 = 92. Freight and other expenses are added per tax by the methods above.
        /// </summary>
        public decimal TotalBaseImposto => Valor_Total - getValorDescontoTotal + Valor_Seguro;

        /// <summary>
        /// The full base, which also adds freight and getValorOutro.
        /// </summary>
        public decimal TotalBaseImpostoCompleta => Valor_Total - getValorDescontoTotal + Valor_Seguro + Valor_Frete + getValorOutro;

        /// <summary>
        /// Valor_IPI is added to Base_ICMS unless the flag is set or IPI already seems to be part
        /// of Base_ICMS.
        /// </summary>
        public decimal TotalBaseImpostoDifal(bool naoSomaIpiBcDifal) => Base_ICMS + ((naoSomaIpiBcDifal || IpiSomadoBaseIcms()) ? 0 : Valor_IPI);
        /// <summary>
        /// IPI counts as already included when Base_ICMS exceeds TotalBaseImposto by exactly
        /// Valor_IPI. For example, base 110, common base 100 and IPI 10 give true, so the IPI is
        /// not added twice.
        /// </summary>
        private bool IpiSomadoBaseIcms() => (Base_ICMS - TotalBaseImposto).Equals(Valor_IPI);

        /// <summary>
        /// Each flag decides whether its tax enters the totals. IcmsStSomaTotal controls both ICMS
        /// ST and FCP ST.
        /// </summary>
        public decimal getValorIcmsSt() => IcmsStSomaTotal ? Valor_ICMS_ST : 0;
        public decimal getValorICMSDesonerado() => DiminuirIcmsDesonerado ? vICMSDeson : 0;
        public decimal getValorICMSSTDesonerado() => InformarIcmsStDesonerado ? ValorIcmsStDesonerado : 0;
        /// <summary>
        /// Gives "1" or "0" for the NFe deduction indicator, using the same flag that subtracts the
        /// desonerated ICMS in getTotal_Com_Impostos.
        /// </summary>
        public string getIndDeduzDesonNfe() => DiminuirIcmsDesonerado ? "1" : "0";
        public decimal getValorPisSt() => SomaPisSt ? ValorPisSt : 0;
        public decimal getValorCofinsSt() => SomaCofinsSt ? ValorCofinsSt : 0;
        public decimal getValorFcpSt() => IcmsStSomaTotal ? vFCPST : 0;

        /// <summary>
        /// vIs counts only when DataAlteracao's year reaches the threshold in the condition;
        /// earlier movements add 0 to the totals.
        /// </summary>
        public decimal getValorIs() => DataAlteracao.Year >= 2027 ? vIs : 0;

        /// <summary>
        /// The stored ST percentage is used only when there is no ST value. Otherwise the ST value
        /// is divided by Valor_Total, not by an ST base. For example, ST 15 on a total of 300 gives
        /// 5.00.
        /// </summary>
        public decimal getICMS_ST_Perc
        {
            get
            {
                if (ICMS_Perc_ST > 0 && Valor_ICMS_ST == 0)
                    return ICMS_Perc_ST;
                if (Valor_ICMS_ST > 0 && Valor_Total > 0)
                    return Math.Round(Valor_ICMS_ST / Valor_Total * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }

        /// <summary>
        /// Adds freight, the other value without commission, and each flag-gated tax to the common
        /// base, and subtracts desonerated ICMS when its flag is set. Commission never enters this
        /// total.
        /// </summary>
        public decimal getTotal_Com_Impostos => TotalBaseImposto + Valor_Frete + getValorOutroSemComissao + getValorIcmsSt() + Valor_IPI + getValorFcpSt() - getValorICMSDesonerado() + getValorPisSt() + getValorCofinsSt() + getValorIs();

        /// <summary>The item's final value: its taxed total (surcharge, freight, taxes) with its commission where SomaComissao.</summary>
        public decimal getValorFinalComComissao => getTotal_Com_Impostos + (SomaComissao ? getTotalComissao() : 0);

        /// <summary>
        /// Adds the total discount back to Valor_Final before dividing by Qtde. For example, (90 +
        /// 10) / 4 = 25. The result is 0 when Qtde is not positive, and the private setter ignores
        /// any assignment.
        /// </summary>
        public decimal getValor_Unit_CF
        {
            get
            {
                if (Qtde > 0)
                {
                    decimal val = (Valor_Final + getValorDescontoTotal) / Qtde;
                    return val;
                }
                return 0.000m;
            }
            private set
            { }
        }

        [DataMember]
        public string getValorUnitToStringMask => Valor_Unit.ToString(Produto.getMaskValor);

        /// <summary>
        /// The getter formats Qtde with the product's quantity mask. The setter parses the text
        /// with toDecimal and writes it into Qtde.
        /// </summary>
        public string getQtde_str
        {
            get { return Qtde.ToString(Produto.getMaskQtde); }
            set { Qtde = value.toDecimal(); }
        }
        /// <summary>
        /// Stored values for exchanges; nothing in this file reads them.
        /// </summary>
        public decimal qtdeOriginalTroca { get; set; }
        public decimal valorFinalOriginalTroca { get; set; }

        [DataMember]
        public string getEmprestimoTotalPendente_str
        {
            get
            {
                return EmprestimoTotalPendente.ToString(Produto.getMaskQtde);
            }
        }
        /// <summary>
        /// The conference quantity uses the same quantity mask as Qtde.
        /// </summary>
        public string getStrQtdeConferencia => QtdeConferencia.ToString(Produto.getMaskQtde);
    }
}

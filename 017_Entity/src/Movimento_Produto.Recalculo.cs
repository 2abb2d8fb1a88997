/*
 * Keeps a movement line item's money and tax fields consistent when its quantity changes, when it
 * is merged with a compatible line, or when its totals are rebuilt from kit items or composition
 * inputs. It also classifies the line by its string Tipo and maps its ISS and ICMS codes to the
 * values other code expects. Monophasic ICMS figures come from chained getters: the taxable
 * quantity and ad rem rate are chosen by CST first, and the value getters build on them. All state
 * lives in the entity's own properties, so callers must set Qtde, CSTs and rates before reading
 * derived values.
 */
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Runtime.Serialization;
using Util;
using Util.Enumerators;
using Util.Extensions;
using ClasseImpostoOperacaoEnumerators = Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;

namespace Entity
{
    [Serializable, DataContract(IsReference = true)]
    public partial class Movimento_Produto : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Rescales each listed money and tax field by qtdeNova/qtdeAntiga, rounding each to 2
        /// decimals on its own. Qtde itself is not changed here, so the caller sets it separately.
        /// Fields not listed, such as Total_Custo, Valor_Promocao or vBCFCP, keep their old values.
        /// Example: Valor_Total 30.00 going from quantity 3 to 2 becomes 30.00 / 3 * 2 = 20.00.
        /// </summary>
        public void recalculaValoresByNewQtde(decimal qtdeNova, decimal qtdeAntiga)
        {
            // Equal quantities leave every field untouched. A qtdeAntiga of zero with a different
            // qtdeNova reaches a decimal division by zero, which throws DivideByZeroException.
            if (!qtdeAntiga.Equals(qtdeNova))
            {
                #region group bateria
                // Total, discount and final value scale by the same ratio, but each is rounded
                // separately, so their cent-level relation can shift slightly.
                Valor_Total = recalculeByNewQtde(Valor_Total, qtdeAntiga, qtdeNova);
                Desc_Valor = recalculeByNewQtde(Desc_Valor, qtdeAntiga, qtdeNova);
                Valor_Final = recalculeByNewQtde(Valor_Final, qtdeAntiga, qtdeNova);
                #endregion

                #region group icms
                // Own and substitution ICMS bases and values all scale linearly with quantity, and
                // the same holds for the PIS, COFINS, IPI and FCP groups below.
                Base_ICMS = recalculeByNewQtde(Base_ICMS, qtdeAntiga, qtdeNova);
                Valor_ICMS = recalculeByNewQtde(Valor_ICMS, qtdeAntiga, qtdeNova);
                Base_ICMS_ST = recalculeByNewQtde(Base_ICMS_ST, qtdeAntiga, qtdeNova);
                Valor_ICMS_ST = recalculeByNewQtde(Valor_ICMS_ST, qtdeAntiga, qtdeNova);
                #endregion

                #region group pis
                Valor_PIS = recalculeByNewQtde(Valor_PIS, qtdeAntiga, qtdeNova);
                ValorPisSt = recalculeByNewQtde(ValorPisSt, qtdeAntiga, qtdeNova);
                Base_PIS = recalculeByNewQtde(Base_PIS, qtdeAntiga, qtdeNova);
                BasePisSt = recalculeByNewQtde(BasePisSt, qtdeAntiga, qtdeNova);
                #endregion

                #region group COFINS
                Valor_COFINS = recalculeByNewQtde(Valor_COFINS, qtdeAntiga, qtdeNova);
                ValorCofinsSt = recalculeByNewQtde(ValorCofinsSt, qtdeAntiga, qtdeNova);
                Base_COFINS = recalculeByNewQtde(Base_COFINS, qtdeAntiga, qtdeNova);
                BaseCofinsSt = recalculeByNewQtde(BaseCofinsSt, qtdeAntiga, qtdeNova);
                #endregion

                #region group ipi
                Valor_IPI = recalculeByNewQtde(Valor_IPI, qtdeAntiga, qtdeNova);
                Base_IPI = recalculeByNewQtde(Base_IPI, qtdeAntiga, qtdeNova);
                #endregion

                #region group fcp
                vFCP = recalculeByNewQtde(vFCP, qtdeAntiga, qtdeNova);
                vFCPST = recalculeByNewQtde(vFCPST, qtdeAntiga, qtdeNova);
                vFCPSTRet = recalculeByNewQtde(vFCPSTRet, qtdeAntiga, qtdeNova);
                #endregion

                #region group foraColuna
                // Extra charges, the approximate tax amount and the commission are treated as
                // proportional to quantity too.
                Valor_Outro = recalculeByNewQtde(Valor_Outro, qtdeAntiga, qtdeNova);
                Valor_Seguro = recalculeByNewQtde(Valor_Seguro, qtdeAntiga, qtdeNova);
                Valor_Frete = recalculeByNewQtde(Valor_Frete, qtdeAntiga, qtdeNova);
                Valor_Aprox_Trib = recalculeByNewQtde(Valor_Aprox_Trib, qtdeAntiga, qtdeNova);
                Comissao = recalculeByNewQtde(Comissao, qtdeAntiga, qtdeNova);
                #endregion
            }
        }

        /// <summary>
        /// Divides first to get a per-unit value, then multiplies by the new quantity and rounds to
        /// qtdeDecimal places with the default TipoArredondamento mode. Example: valor 10.00 going
        /// from 3 to 1 gives 3.3333… * 1, which rounds to 3.33.
        /// </summary>
        private decimal recalculeByNewQtde(decimal valor, decimal qtdeAntiga, decimal qtdeNova,int qtdeDecimal = 2) => ((valor / qtdeAntiga) * qtdeNova).getRound(qtdeDecimal, default(TipoArredondamento));

        /// <summary>
        /// Tipo is stored as a string, so these lists hold the enum descriptions, and each call
        /// builds a new list.
        /// </summary>
        public static List<string> getTipoEntradaSaida() => new List<string>() { TIPO.ENTRADA.toStringDescription(), TIPO.SAIDA.toStringDescription() };
        public static List<string> getTipoAjusteOuComplementar() => new List<string>() { TIPO.AjusteComplementarEntrada.toStringDescription(), TIPO.AjusteComplementarSaida.toStringDescription() };
        public static List<string> getTipoEntradaSaidaAjusteComplementar() => new List<string>() { TIPO.ENTRADA.toStringDescription(), TIPO.SAIDA.toStringDescription(), TIPO.AjusteComplementarEntrada.toStringDescription(), TIPO.AjusteComplementarSaida.toStringDescription() };
        public static List<string> getTipoEntradaSaidaAndConferencia() => new List<string>() { TIPO.ENTRADA.toStringDescription(), TIPO.SAIDA.toStringDescription(), TIPO.ConferenciaEntrada.toStringDescription(), TIPO.ConferenciaSaida.toStringDescription() };
        public static List<string> getTipoEntradaSaidaOnlyConferencia() => new List<string>() { TIPO.ConferenciaEntrada.toStringDescription(), TIPO.ConferenciaSaida.toStringDescription() };
        public static List<string> getTipoCanceladoConferenciaEntradaAndSaida() => new List<string>() { TIPO.CanceladoConferenciaEntrada.toStringDescription(), TIPO.CanceladoConferenciaSaida.toStringDescription() };


        /// <summary>
        /// Membership uses ordinal string equality on Tipo, and a null Tipo simply gives false.
        /// </summary>
        public bool isEntradaOuSaida() => getTipoEntradaSaida().Contains(Tipo);
        public bool isEntradaOuSaidaOuAjusteComplementar() => getTipoEntradaSaidaAjusteComplementar().Contains(Tipo);

        public bool isAjusteComplementar() => getTipoAjusteOuComplementar().Contains(Tipo);

        public bool isNotAjusteComplementar() => !isAjusteComplementar();

        public bool isNotEntradaOuSaida() => !isEntradaOuSaida();
        /// <summary>
        /// Unlike the list checks above, these call Equals on Tipo itself, so a null Tipo throws
        /// NullReferenceException instead of returning false.
        /// </summary>
        public bool isSaida() => Tipo.Equals(TIPO.SAIDA.toStringDescription());
        public bool isEntrada() => Tipo.Equals(TIPO.ENTRADA.toStringDescription());
        public bool isIndustriaCancelado() => Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription());
        public bool isNotIndustriaCancelado() => !isIndustriaCancelado();
        public bool isIndustria() => Tipo.Equals(TIPO.INDUSTRIA.toStringDescription());
        public bool isEntradaOuSaidaOuConferencia() => getTipoEntradaSaidaAndConferencia().Contains(Tipo);
        public bool isEntradaOuSaidaOnlyConferencia() => getTipoEntradaSaidaOnlyConferencia().Contains(Tipo);

        /// <summary>
        /// Delegates to Produto, so the related product must be loaded. Being NotMapped, it is not
        /// persisted.
        /// </summary>
        [NotMapped]
        public string getMaskQtdeLimitCasas { get => Produto.getMaskQtdeLimitCasas; }
        [NotMapped]
        public string getStrQtde { get => getQtde.ToString(Produto.getMaskQtde); }

        [NotMapped]
        public string getStrQtdeCaixasCom { get => getQtde_Caixas_Com.ToString(Produto.getMaskQtde); }


        /// <summary>
        /// Produces "quantity - product name - R$ total" from the masked quantity and total
        /// strings.
        /// </summary>
        [NotMapped]
        public string getStrDescricaoServico { get => getStrQtde + " - " + getProdutoNomeWithComplemento + " - R$ " + getStrValor_Total; }

        /// <summary>
        /// A default (unset) launch date falls back to the current local time, so promotions are
        /// evaluated against now.
        /// </summary>
        [NotMapped]
        public DateTime getDataLancamentoForPromo { get => Data_Lancamento.isDefaultDate() ? DateTime.Now : Data_Lancamento; }
        [NotMapped]
        public bool hasMovimentoGerado { get => MovimentoRelacionado__Ide.isNotEmpty(); }
        /// <summary>
        /// Maps the stored ISS CST to the web service code. Isento and NaoTributavel both become
        /// Isento. Imune and TributavelForaMunicipio map one to one. NaoIncidencia is split further
        /// by IssExigibilidade. Any other value, including unknown codes, becomes
        /// TributavelDentroMunicipio.
        /// </summary>
        public int getIssCstWebService()
        {
            if (IssCst.Equals(Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.TipoCstIss.Isento.toInt()) || IssCst.Equals(Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.TipoCstIss.NaoTributavel.toInt()))
                return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.Isento;
            else if (IssCst.Equals(Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.TipoCstIss.Imune.toInt()))
                return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.Imune;
            else if (IssCst.Equals(Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.TipoCstIss.TributavelForaMunicipio.toInt()))
                return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.TributavelForaMunicipio;
            else if (IssCst.Equals(Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.TipoCstIss.NaoIncidencia.toInt()))
            {
                // Only under NaoIncidencia are the two suspension kinds distinguished; any other
                // exigibilidade also falls back to TributavelDentroMunicipio.
                if (IssExigibilidade.Equals(Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.ExigibilidadeIss.SuspensoAcaoAdministrativa.toInt()))
                    return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.SuspensoAcaoAdministrativa;
                else if (IssExigibilidade.Equals(ClasseImpostoOperacaoEnumerators.ExigibilidadeIss.SuspensoAcaoJudicial.toInt()))
                    return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.SuspensoAcaoJudicial;
                else
                    return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.TributavelDentroMunicipio;
            }
            else
                return (int)ClasseImpostoOperacaoEnumerators.TipoCstIssWebservice.TributavelDentroMunicipio;
        }


        /// <summary>
        /// Two lines count as the same item only when product, grade, unit price, seller and both
        /// commissioned clients all match. It dereferences Produto and both ClienteComissionado
        /// navigations on both lines, so these must not be null.
        /// </summary>
        public bool isMesmoItemCompativel(Movimento_Produto movimentoProdutoComparar) => movimentoProdutoComparar.Produto.Ide.Equals(Produto.Ide)
                                                                                    && movimentoProdutoComparar.ProdutoGrade__Ide.Equals(ProdutoGrade__Ide)
                                                                                    && movimentoProdutoComparar.Valor_Unit.Equals(Valor_Unit)
                                                                                    && movimentoProdutoComparar.Vendedor__Ide.Equals(Vendedor__Ide)
                                                                                    && movimentoProdutoComparar.ClienteComissionado1.Ide.Equals(ClienteComissionado1.Ide)
                                                                                    && movimentoProdutoComparar.ClienteComissionado2.Ide.Equals(ClienteComissionado2.Ide);

        /// <summary>
        /// Searches only the destination's ProdutosOnlyEntradaSaida. A match is meant to be merged
        /// with incrementarValoresAoItemJaAdicionado instead of adding a new line.
        /// </summary>
        public bool existsItemNoMovimentoDestino(Movimento movimentoDestino) => movimentoDestino.ProdutosOnlyEntradaSaida.Any(i => isMesmoItemCompativel(i));


        /// <summary>
        /// Merges another line into this one by summing quantity and every listed money and tax
        /// field. Valor_Unit is left as is, which stays consistent because isMesmoItemCompativel
        /// requires equal unit prices. Example: 2 units totalling 20.00 merged with 3 units
        /// totalling 30.00 gives Qtde 5 and Valor_Total 50.00.
        /// </summary>
        public void incrementarValoresAoItemJaAdicionado(Movimento_Produto movimentoProdutoSerIncrementado)
        {
            Qtde += movimentoProdutoSerIncrementado.Qtde;
            Desc_Valor += movimentoProdutoSerIncrementado.Desc_Valor;
            Valor_Promocao += movimentoProdutoSerIncrementado.Valor_Promocao;
            Valor_Frete += movimentoProdutoSerIncrementado.Valor_Frete;
            Valor_Outro += movimentoProdutoSerIncrementado.Valor_Outro;
            Valor_Total += movimentoProdutoSerIncrementado.Valor_Total;
            Total_Custo += movimentoProdutoSerIncrementado.Total_Custo;
            Valor_Aprox_Trib += movimentoProdutoSerIncrementado.Valor_Aprox_Trib;
            Valor_Seguro += movimentoProdutoSerIncrementado.Valor_Seguro;
            Comissao += movimentoProdutoSerIncrementado.Comissao;
            ValorComissaoComissionado1 += movimentoProdutoSerIncrementado.ValorComissaoComissionado1;
            ValorComissaoComissionado2 += movimentoProdutoSerIncrementado.ValorComissaoComissionado2;
            ICMS_BC_MVA += movimentoProdutoSerIncrementado.ICMS_BC_MVA;
            Base_ICMS += movimentoProdutoSerIncrementado.Base_ICMS;
            Valor_ICMS += movimentoProdutoSerIncrementado.Valor_ICMS;
            ICMS_BCST_MVA += movimentoProdutoSerIncrementado.ICMS_BCST_MVA;
            Base_ICMS_ST += movimentoProdutoSerIncrementado.Base_ICMS_ST;
            Base_ICMS_ST_Ret += movimentoProdutoSerIncrementado.Base_ICMS_ST_Ret;
            Base_ICMS_ST_Ret_UF_Dest += movimentoProdutoSerIncrementado.Base_ICMS_ST_Ret_UF_Dest;
            Valor_ICMS_ST += movimentoProdutoSerIncrementado.Valor_ICMS_ST;
            Valor_ICMS_ST_Ret += movimentoProdutoSerIncrementado.Valor_ICMS_ST_Ret;
            Valor_ICMS_ST_Ret_UF_Dest += movimentoProdutoSerIncrementado.Valor_ICMS_ST_Ret_UF_Dest;
            Base_COFINS += movimentoProdutoSerIncrementado.Base_COFINS;
            Valor_COFINS += movimentoProdutoSerIncrementado.Valor_COFINS;
            Base_PIS += movimentoProdutoSerIncrementado.Base_PIS;
            Valor_IPI += movimentoProdutoSerIncrementado.Valor_IPI;
            Valor_PIS += movimentoProdutoSerIncrementado.Valor_PIS;
            Base_IPI += movimentoProdutoSerIncrementado.Base_IPI;
            BaseCofinsSt += movimentoProdutoSerIncrementado.BaseCofinsSt;
            ValorCofinsSt += movimentoProdutoSerIncrementado.ValorCofinsSt;
            BasePisSt += movimentoProdutoSerIncrementado.BasePisSt;
            ValorPisSt += movimentoProdutoSerIncrementado.ValorPisSt;
            Valor_Final += movimentoProdutoSerIncrementado.Valor_Final;
            vBCFCP += movimentoProdutoSerIncrementado.vBCFCP;
            vFCP += movimentoProdutoSerIncrementado.vFCP;
        }


        public void resetValorUnitarioParaUmCentavo()
        {
            // Picks a unit price so that the total exceeds the discount by one cent per unit.
            // Example: discount 9.90 with Qtde 2 gives (9.90 + 0.02) / 2 = 4.96, so the total is
            // 9.92. A zero Qtde throws on the division.
            Valor_Unit = ((getValorDescontoTotal + new decimal(0.01) * Qtde) / Qtde).getRound(2, default(TipoArredondamento));
            // The total is not rounded again, so a fractional Qtde can leave more than two
            // decimals here.
            Valor_Total = Valor_Unit * Qtde;
            Valor_Final = getTotal_Com_Impostos.getRound(2, default(TipoArredondamento));
        }


        /// <summary>
        /// Divergence compares recorded and counted quantity exactly. Example: Qtde 10 with
        /// QtdeConferencia 8 is divergent, and getDivergencia returns -2.
        /// </summary>
        public bool isDivergenteConferenciaEntrada() => !isNotDivergenteConferenciaEntrada();
        public bool isNotDivergenteConferenciaEntrada() => Qtde.Equals(QtdeConferencia);
        public decimal getDivergencia() => QtdeConferencia - Qtde;
        public string getQtdeConferencia { get => QtdeConferencia.ToString(Produto.getMaskQtde); }
        public string getQtdeWithMask { get => Qtde.ToString(Produto.getMaskQtde); }


        /// <summary>
        /// For CSTs in the ClasseImposto monophasic list, the full quantity is taxable. For
        /// retention (CST 15), the biodiesel share is removed and the result is rounded to 4
        /// places. Example: with a biodiesel fraction of 0.12 from toPercent, Qtde 1000 gives
        /// 880.0000. Any other CST gives 0.
        /// </summary>
        public decimal getQuantidadeMonofasicoTributavel
        {
            get
            {
                if (ClasseImposto.listCstMonofasicoParaCalculoQuantidadeAndAdRem().Contains(getCstOrCsosn))
                    return Qtde;
                else if (isIcmsMonofasicoRetencao())
                    return (Qtde - Qtde * Produto.PercentualBiodiesel.toPercent()).getRound(4);
                return 0;
            }
        }

        /// <summary>
        /// Follows the same CST split as the quantity getter: the stored ad rem rate for listed
        /// CSTs, the reduced own rate for retention, and 0 otherwise.
        /// </summary>
        public decimal getAdRemIcmsMonofasico
        {
            get
            {
                if (ClasseImposto.listCstMonofasicoParaCalculoQuantidadeAndAdRem().Contains(getCstOrCsosn))
                    return AdRemIcmsMonofasico;
                else if (isIcmsMonofasicoRetencao())
                    return getAdRemIcmsMonofasicoProprioRetencao();
                return 0;
            }
        }

        /// <summary>
        /// For CST 02 the value is taxable quantity times the stored rate. It is nonzero only when
        /// getQuantidadeMonofasicoTributavel returns a quantity for that CST. For deferral (CST
        /// 53), the deferred share is subtracted from the operation value. Example: operation
        /// 100.00 with a deferral fraction of 0.4 gives 60.00, and getValorIcmsMonofasicoDiferido
        /// returns the other 40.00.
        /// </summary>
        public decimal getValorIcmsMonofasico
        {
            get
            {
                if (isIcmsMonofasicoProprio())
                    return (getQuantidadeMonofasicoTributavel * AdRemIcmsMonofasico).getRound();
                else if (isIcmsMonofasicoRetencao())
                    return (getQuantidadeMonofasicoTributavel * getAdRemIcmsMonofasicoProprioRetencao()).getRound();
                else if (isIcmsMonofasicoDiferimento())
                    return (getValorIcmsMonofasicoOperacao() - (getValorIcmsMonofasicoOperacao() * PercentualDiferimentoMonofasico.toPercent())).getRound();
                return 0;
            }
        }

        public decimal getValorIcmsMonofasicoRetencao() => (getQuantidadeMonofasicoRetencao() * getAdRemIcmsMonofasicoRetencao()).getRound();
        public decimal getValorIcmsMonofasicoRetido() => (Qtde * AdRemIcmsMonofasicoRetido).getRound();
        public decimal getValorIcmsMonofasicoDiferido() => (getValorIcmsMonofasicoOperacao() * PercentualDiferimentoMonofasico.toPercent()).getRound();
        /// <summary>
        /// Reverses the biodiesel removal to get the biodiesel portion. Example: 880 / (1 - 0.12) *
        /// 0.12 = 120.0000. A biodiesel fraction of 1 divides by zero.
        /// </summary>
        public decimal getQuantidadeMonofasicoRetencao() => ((getQuantidadeMonofasicoTributavel / (1 - Produto.PercentualBiodiesel.toPercent())) * Produto.PercentualBiodiesel.toPercent()).getRound(4);
        /// <summary>
        /// Applies the reduction fraction to the ad rem rate. Example: rate 1.2000 with a reduction
        /// of 0.25 gives 0.9000.
        /// </summary>
        public decimal getAdRemIcmsMonofasicoProprioRetencao() => (AdRemIcmsMonofasico - (AdRemIcmsMonofasico * AdRemIcmsMonofasicoReducao.toPercent())).getRound(4);
        public decimal getValorIcmsMonofasicoOperacao() => (Qtde * AdRemIcmsMonofasico).getRound();
        /// <summary>
        /// The retention rate is the ad rem rate scaled by the destination percentage, rounded to 4
        /// places.
        /// </summary>
        public decimal getAdRemIcmsMonofasicoRetencao() => (AdRemIcmsMonofasico * PercentualDestinoAdRemIcmsMonofasicoRetencao.toPercent()).getRound(4);


        /// <summary>
        /// Compares the CST or CSOSN without its origin digit to the fixed codes. These predicates
        /// drive the branch choices in the monophasic getters above.
        /// </summary>
        public bool isIcmsMonofasicoProprio() => getCsosnOrCstSemOrigem().Equals("02");
        public bool isIcmsMonofasicoRetencao() => getCsosnOrCstSemOrigem().Equals("15");
        public bool isIcmsMonofasicoDiferimento() => getCsosnOrCstSemOrigem().Equals("53");

        public static List<string> cstPisCofinsSt() => new List<string>() { "05" };
        /// <summary>
        /// Both the PIS and the COFINS CST must be in the list; one alone is not enough.
        /// </summary>
        public bool isPisCofinsCstSt() => cstPisCofinsSt().Contains(PIS_CST) && cstPisCofinsSt().Contains(COFINS_CST);

        /// <summary>
        /// Rebuilds this kit line's tax totals from its non-cancelled items. When there are none,
        /// the method returns and the previous values are kept. Money fields such as Valor_Total
        /// are not touched.
        /// </summary>
        public void calcTotaisKit()
        {
            if (ItensKitNaoCancelados.Any())
            {
                // The chained assignment zeroes every accumulated field first, so repeated calls
                // do not double-count.
                ValorAproximadoTributosEstadual = ValorAproximadoTributosMunicipal = Valor_Promocao = Base_IPI = Valor_IPI = Base_COFINS = Base_PIS = Valor_Aprox_Trib = Valor_COFINS = Valor_PIS = Valor_ICMS_ST = Base_ICMS_ST = Valor_ICMS = Base_ICMS = 0;

                // Each component is rounded before it is added, so the result is a sum of rounded
                // parts, not a rounded sum.
                foreach (var item in ItensKitNaoCancelados)
                {
                    Valor_Promocao += item.Valor_Promocao;
                    Base_ICMS += item.Base_ICMS.getRound();
                    Valor_ICMS += item.Valor_ICMS.getRound();
                    Base_ICMS_ST += item.Base_ICMS_ST.getRound();
                    Valor_ICMS_ST += item.Valor_ICMS_ST.getRound();
                    Valor_PIS += item.Valor_PIS.getRound();
                    Valor_COFINS += item.Valor_COFINS.getRound();
                    Base_PIS += item.Base_PIS.getRound();
                    Base_COFINS += item.Base_COFINS.getRound();
                    Base_IPI += item.Base_IPI.getRound();
                    Valor_IPI += item.Valor_IPI.getRound();
                    Valor_Aprox_Trib += item.Valor_Aprox_Trib.getRound(2, default(TipoArredondamento));
                    ValorAproximadoTributosEstadual += item.ValorAproximadoTributosEstadual.getRound(2, default(TipoArredondamento));
                    ValorAproximadoTributosMunicipal += item.ValorAproximadoTributosMunicipal.getRound(2, default(TipoArredondamento));
                }
            }
        }


        /// <summary>
        /// Works like calcTotaisKit but for composition inputs. It is guarded by
        /// Composicao.InsumosAtivos, iterates getInsumos(movimento), and also accumulates vFCP and
        /// vFCPST while leaving the ICMS ST fields alone.
        /// </summary>
        public void calcTotaisItensInsumos(Movimento movimento)
        {
            if (Composicao.InsumosAtivos.Any())
            {
                Valor_Promocao = 0;
                Base_ICMS = 0;
                Valor_ICMS = 0;
                Valor_PIS = 0;
                Valor_COFINS = 0;
                Base_PIS = 0;
                Base_COFINS = 0;
                Base_IPI = 0;
                Valor_IPI = 0;
                Valor_Aprox_Trib = Valor_Aprox_Trib = 0;
                ValorAproximadoTributosEstadual = ValorAproximadoTributosMunicipal = 0;
                vFCP = 0;
                vFCPST = 0;

                // As with kits, each input value is rounded before summing, and these sums replace
                // this line's values.
                foreach (var item in getInsumos(movimento))
                {
                    Valor_Promocao += item.Valor_Promocao;
                    Base_ICMS += item.Base_ICMS.getRound();
                    Valor_ICMS += item.Valor_ICMS.getRound();
                    Valor_PIS += item.Valor_PIS.getRound();
                    Valor_COFINS += item.Valor_COFINS.getRound();
                    Base_PIS += item.Base_PIS.getRound();
                    Base_COFINS += item.Base_COFINS.getRound();
                    Base_IPI += item.Base_IPI.getRound();
                    Valor_IPI += item.Valor_IPI.getRound();
                    Valor_Aprox_Trib += item.Valor_Aprox_Trib.getRound();
                    ValorAproximadoTributosEstadual += item.ValorAproximadoTributosEstadual.getRound(2, default(TipoArredondamento));
                    ValorAproximadoTributosMunicipal += item.ValorAproximadoTributosMunicipal.getRound(2, default(TipoArredondamento));
                    vFCP += item.vFCP.getRound(2, default(TipoArredondamento));
                    vFCPST += item.vFCPST.getRound(2, default(TipoArredondamento));
                }
            }
        }

        /// <summary>
        /// Fails only when all three conditions hold: the CFOP is 5922 or 6922, the NFe purpose is
        /// Devolucao, and the presence indicator is internet or teleatendimento. Since &amp;&amp;
        /// binds tighter than ?:, any other case returns true.
        /// </summary>
        public bool isValidRastreabilidade(Movimento movimento)
        {
            int[] itensRastreio = { 5922, 6922 };
            int[] indicadoresPresenca = { Enumerators.DfeEnumerators.IndicadorPresencaEnumerator.NaoPresencialInternet.toInt(), Enumerators.DfeEnumerators.IndicadorPresencaEnumerator.NaoPresencialTeleatendimento.toInt() };

            return itensRastreio.Contains(CFOP) && movimento.Dados_NFe.Finalidade.Equals(Movimento_NFe.FINALIDADE.Devolucao.toInt()) ? !indicadoresPresenca.Contains(movimento.getInd_Presencial) : true;
        }

        /// <summary>
        /// Stamps launch time and audit fields from Login.get, using the same machine name and MAC
        /// for both the save and the alteration fields.
        /// </summary>
        public void setDadosSavesAoCriarNovoMovimentoProdutoCompativelIfoodCcmBridge()
        {
            Data_Lancamento = DateTime.Now;
            Save_Machine_Name = Login.get.Machine_Name;
            Save_Machine_Mac = Login.get.Machine_Mac;
	        TokenBridge = Login.get.TokenBridge;
            Machine_Name_Alteracao = Login.get.Machine_Name;
            Machine_Mac_Alteracao = Login.get.Machine_Mac;
            Save_Versao = Login.get.AppVersion;
        }

        /// <summary>
        /// A default Impressao_Data means the line has not been printed.
        /// </summary>
        public bool isNotImpresso() => Impressao_Data.isDefaultDate();


        /// <summary>
        /// Returns an empty string when Valor_Promocao is not greater than zero, so the PDV can
        /// skip the line.
        /// </summary>
        public string formatValorPromocinoalForPdv() => Valor_Promocao.isGreaterThanZero() ? "Promoção, você economizou: " + Valor_Promocao.toStringFormat(2) : string.Empty;

        /// <summary>
        /// Sums the first and second seller commissions.
        /// </summary>
        public decimal getTotalComissao() => Comissao + ComissaoVendedor2;

        /// <summary>
        /// Computed only, not persisted.
        /// </summary>
        [NotMapped]
        public decimal getValorFcpStComIcmsSt { get => vFCPST + Valor_ICMS_ST; } 

        [NotMapped]
        public decimal getValorTotalIbs { get => vIbsMun + vIbsUf; } 
        /// <summary>
        /// Own plus retained minus deferred. Example: own 10, retained 2 and deferred 3 give 9.
        /// </summary>
        public decimal getTotalIbsMono() => vIbsMono + vIbsMonoReten - vIbsMonoDif;
        public decimal getTotalCbsMono() => vCbsMono + vCbsMonoReten - vCbsMonoDif;
        public decimal getTotalMono() => getTotalIbsMono() + getTotalCbsMono();

        /// <summary>
        /// Not persisted; it stays empty unless a caller fills it for DAV output.
        /// </summary>
        [NotMapped]
        public List<Foto> FotoProdutosForDav { get; set; }

        /// <summary>
        /// Requires the partilha flag, an NFe model and an ICMS CST of "10" or "90". ICMS_CST is
        /// read only after the first two checks pass.
        /// </summary>
        public bool checkExigeGrupoPartilhaICMS(bool partilha, int modelo) => partilha && modelo.Equals(Movimento_NFe.MODELO.NFe.toInt()) && (ICMS_CST.Equals("10") || ICMS_CST.Equals("90"));
    }
}

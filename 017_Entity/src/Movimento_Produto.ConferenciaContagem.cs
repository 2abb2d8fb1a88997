/*
 * Extends the stock-movement line with computed views and calculations that read the line's
 * quantities, prices, product settings and related lines. Conference checks compare the line's
 * Qtde and Valor_Unit against counted or ordered figures and turn the outcome into a
 * CoresConferencia description string. The margin fields and the order figures must be set before
 * those checks or colour getters are read. Commission, profit and final-value methods write
 * results back into the line's own fields. Stock-count entry, stock-effectivation reset,
 * cancellation tests, report strings and the extra product text for the invoice XML complete the
 * class.
 */
#region


using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text.RegularExpressions;
using System.Runtime.Serialization;
using System.Windows;
using Util;
using Util.Extensions;
#endregion
#pragma warning disable CS0659

namespace Entity
{
    public partial class Movimento_Produto : INotifyPropertyChanged, ICloneable
    {
        #region New Variables

        /// <summary>
        /// Checks run in order and the first match wins. Qtde zero gives NaoConfere whatever was
        /// counted. Otherwise equal counts give Confere, more gives Passou, fewer but non-zero
        /// gives Faltou, and a count of zero gives None. Example: Qtde 10 and QtdeConferencia 12
        /// gives Passou, 4 gives Faltou, and 0 gives None.
        /// </summary>
        public string getConferenciaStatusCor
        {
            get
            {
                if (Qtde.isZero())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.NaoConfere.toStringDescription();
                else if (QtdeConferencia.Equals(Qtde))
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Confere.toStringDescription();
                else if (QtdeConferencia > Qtde)
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Passou.toStringDescription();
                else if (QtdeConferencia.isNotZero())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Faltou.toStringDescription();
                else
                        return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.None.toStringDescription();
            }
        }

        /// <summary>
        /// The order of the checks decides ties. Faltou and Passou are tested before NaoConsta, and
        /// anything left over is Confere. That includes both quantities being zero, or a difference
        /// that is within the margin.
        /// </summary>
        public string getConferenciaQtdePedidoStatusCor
        {
            get
            {
                if (isQtdeFaltou())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Faltou.toStringDescription();
                else if (isQtdePassou())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Passou.toStringDescription();
                else if (isQtdeNaoConsta())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.NaoConfere.toStringDescription();
                else
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Confere.toStringDescription();

            }
        }

        /// <summary>
        /// A zero order value gives NaoConfere before any difference is looked at. A price above or
        /// below the order beyond the margin gives MaiorPreco or MenorPreco. Everything else,
        /// including a price within the margin, gives Confere.
        /// </summary>
        public string getConferenciaValorPedidoStatusCor
        {
            get
            {
                if (isValorNaoConfere())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.NaoConfere.toStringDescription();
                else if (isValorMaiorPreco())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.MaiorPreco.toStringDescription();
                else if (isValorMenorPreco())
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.MenorPreco.toStringDescription();
                else
                    return Entity.Enumerators.MovimentoProdutoEnumerators.CoresConferencia.Confere.toStringDescription();

            }
        }

        public string getStrQtdeConferenciaPedido
        {
            // Formatted with the product's quantity mask, so the number of decimals follows
            // Produto.getMaskQtde.
            get => QtdeConferenciaPedido.ToString(Produto.getMaskQtde);
        }

        /// <summary>
        /// Positive when the ordered quantity is above the line's Qtde. Example:
        /// QtdeConferenciaPedido 12 and Qtde 10 give 2, and 8 gives -2.
        /// </summary>
        public decimal DiferencaQtdeConferenciaPedido => QtdeConferenciaPedido - Qtde;
        public string getStrDiferencaQtdeConferenciaPedido => DiferencaQtdeConferenciaPedido.ToString(Produto.getMaskQtde);

        /// <summary>
        /// The order quantity and value, together with their tolerance margins, are plain settable
        /// values that start at zero. The is* checks and the colour getters read them, so they must
        /// be filled first or every comparison is made against zero.
        /// </summary>
        public decimal QtdePedidoConferenciaAtual { get; set; } = decimal.Zero;
        public decimal TotalPedidoConferenciaAtual { get; set; } = decimal.Zero;
        public decimal MargemQtdeDifPedidoAtual { get; set; } = decimal.Zero;
        public decimal MargemFracionadoDifPedidoAtual { get; set; } = decimal.Zero;
        public decimal DiferencaQtdePedidoConferenciaAtual => QtdePedidoConferenciaAtual - Qtde;
        /// <summary>
        /// The percentage difference comes from calcPercBetweenValues with Qtde as the base. The
        /// is* checks compare this percentage, not the absolute difference, with the margins.
        /// </summary>
        public decimal DiferencaQtdePercPedidoConferenciaAtual => Qtde.calcPercBetweenValues(QtdePedidoConferenciaAtual);
        public string getStrDiferencaQtdePedidoConferenciaAtual => DiferencaQtdePedidoConferenciaAtual.ToString(Produto.getMaskQtde);
        public string getStrQtdePedidoConferenciaAtual => QtdePedidoConferenciaAtual.ToString(Produto.getMaskQtde);

        public decimal ValorPedidoConferenciaAtual { get; set; } = decimal.Zero;
        
        public decimal MargemValorDifPedidoAtual { get; set; } = decimal.Zero;

        /// <summary>
        /// Positive when the order's unit value is above the line's Valor_Unit.
        /// </summary>
        public decimal DiferencaValorPedidoConferenciaAtual => ValorPedidoConferenciaAtual - Valor_Unit;
        public string getStrDiferencaValorPedidoConferenciaAtual => DiferencaValorPedidoConferenciaAtual.ToString(Produto.getMaskValor);
        public decimal DiferencaValorPercPedidoConferenciaAtual => Valor_Unit.calcPercBetweenValues(ValorPedidoConferenciaAtual);
        public string getStrValorUnitPedidoConferenciaAtual => ValorPedidoConferenciaAtual.ToString(Produto.getMaskValor);

        /// <summary>
        /// The line has no quantity while the order still lists some for it.
        /// </summary>
        public bool isQtdeNaoConsta() => Qtde.isZero() && QtdePedidoConferenciaAtual.isGreaterThanZero();
        /// <summary>
        /// The sign of the absolute difference gives the direction, and the percentage must be
        /// strictly above the margin. Fractional products use MargemFracionadoDifPedidoAtual, and
        /// all others use MargemQtdeDifPedidoAtual. A percentage equal to the margin is therefore
        /// not Passou.
        /// </summary>
        public bool isQtdePassou() => DiferencaQtdePedidoConferenciaAtual.isGreaterThanZero() && (Produto.Fracionado ? MargemFracionadoDifPedidoAtual < DiferencaQtdePercPedidoConferenciaAtual : MargemQtdeDifPedidoAtual < DiferencaQtdePercPedidoConferenciaAtual);
        /// <summary>
        /// Mirrors isQtdePassou for a shortfall. The negative percentage is made positive before it
        /// is compared with the margin.
        /// </summary>
        public bool isQtdeFaltou() => DiferencaQtdePedidoConferenciaAtual.isLessThanZero() && (Produto.Fracionado ? MargemFracionadoDifPedidoAtual < DiferencaQtdePercPedidoConferenciaAtual.toPositiveValue() : MargemQtdeDifPedidoAtual < DiferencaQtdePercPedidoConferenciaAtual.toPositiveValue());
        /// <summary>
        /// Both quantities must be non-zero, and the absolute percentage must be at or below the
        /// applicable margin.
        /// </summary>
        public bool isQtdeConfere() => QtdePedidoConferenciaAtual.isNotZero() && Qtde.isNotZero() && (Produto.Fracionado ? DiferencaQtdePercPedidoConferenciaAtual.toPositiveValue() <= MargemFracionadoDifPedidoAtual : DiferencaQtdePercPedidoConferenciaAtual.toPositiveValue() <= MargemQtdeDifPedidoAtual);
        public bool isValorNaoConfere() => ValorPedidoConferenciaAtual.isZero();
        /// <summary>
        /// Fractional products are compared with MargemFracionadoDifPedidoAtual here as well, not
        /// with MargemValorDifPedidoAtual. Only non-fractional products use the value margin.
        /// </summary>
        public bool isValorMaiorPreco() => DiferencaValorPedidoConferenciaAtual.isGreaterThanZero() && ValorPedidoConferenciaAtual.isNotZero() && (Produto.Fracionado ? MargemFracionadoDifPedidoAtual < DiferencaValorPercPedidoConferenciaAtual : MargemValorDifPedidoAtual < DiferencaValorPercPedidoConferenciaAtual);
        public bool isValorMenorPreco() => DiferencaValorPedidoConferenciaAtual.isLessThanZero() && ValorPedidoConferenciaAtual.isNotZero() && (Produto.Fracionado ? MargemFracionadoDifPedidoAtual < DiferencaValorPercPedidoConferenciaAtual.toPositiveValue() : MargemValorDifPedidoAtual < DiferencaValorPercPedidoConferenciaAtual.toPositiveValue());
        /// <summary>
        /// A zero order value is never Confere here, which matches the NaoConfere branch of the
        /// value colour getter.
        /// </summary>
        public bool isValorConfere() => ValorPedidoConferenciaAtual.isNotZero() && (Produto.Fracionado ? DiferencaValorPercPedidoConferenciaAtual.toPositiveValue() <= MargemFracionadoDifPedidoAtual : DiferencaValorPercPedidoConferenciaAtual.toPositiveValue() <= MargemValorDifPedidoAtual);
        #endregion

        #region "Relatorio Tool"

        public string getQtdeFormatInteiro
        {
            // Rounds to a whole number with group separators. Example: 2.6 shows as "3".
            get =>
                 Qtde.ToString("n0");
        }

        [DataMember]
        public string getQtdeXValorAdicional
        {
            get
            {
                // Applies only to additions whose Adicional__Tipo is 1, or to kits. It also needs
                // Valor_Total above zero, so a free item shows nothing. Example: Qtde 2,
                // Valor_Unit 3.5 and Valor_Total 7 print as "2 x 3.50 = 7.00", with separators set
                // by the masks and the culture.
                if ((Tipo.Equals(TIPO.ADICIONAL.toStringDescription()) && Adicional__Tipo.Equals(1)) || (Tipo.Equals(TIPO.KIT.toStringDescription())))
                    return (Valor_Total > decimal.Zero) ? Qtde.ToString(Produto.getMaskQtde) + " x " + Valor_Unit.ToString(Produto.getMaskValor) + " = " + Valor_Total.ToString("n2") : string.Empty;
                else
                    return string.Empty;
            }
        }

        [DataMember]
        public string getQtde_strToGourmet
        {

            get
            {
                // A print date whose year is 1900 means the line was never printed, so the "(imp)
                // " marker is left out.
                string _impressao = (!Impressao_Data.Year.Equals(1900)) ? "(imp) " : "";
                // Combined lines show only a label. Cancelled lines show the code and "CANCELADO".
                // Lines moved from another movement add the origin table number, read through
                // Movimento_Origem.Movimento_Mesa.Mesa. Example: Linha 3 and Codigo 123, printed
                // and moved from table 7, gives "#3 - Cod: 123 (imp) - Origem: 7".
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return "Combinado";
                else if (Tipo.Equals(TIPO.CANCELADO.toStringDescription()) || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toStringDescription()))
                    return "Cod: " + Produto.Codigo + " " + _impressao + "- CANCELADO";
                else if (!Movimento_Origem__Ide.Equals(Guid.Empty))
                    return string.Format("#{0} - Cod: {1} {2}- Origem: ", Linha, Produto.Codigo, _impressao) + Movimento_Origem.Movimento_Mesa.Mesa.Numero;
                else
                    return string.Format("#{0} - Cod: {1} {2}", Linha, Produto.Codigo, _impressao);
            }
        }

        #endregion
        #region Extras XMl
        public decimal getIPIDevol
        {
            get { return Valor_IPI; }
            private set { }
        }


        /// <summary>
        /// Returns true only when all three conditions hold. ICMS_CST must be one of the two listed
        /// CST values, Produto.CProdANP must appear in the code list, and the document model must
        /// be the NFe model. A line with an empty or unlisted ANP code never qualifies.
        /// </summary>
        public bool checkExigeGrupoRepasseST(int modelo)
        {
            List<string> _onlyCstIcmss = new List<string>() { "41", "60" };
            List<string> _onlyCProdANC = new List<string>() {   "210203001", "320101001", "320101002",
                                                                "320102002", "320102001", "320102003",
                                                                "320102005", "320201001", "320103001",
                                                                "220102001", "320301001", "320103002",
                                                                "820101032", "820101026", "820101027",
                                                                "820101004", "820101005", "820101022",
                                                                "820101031", "820101030", "820101014",
                                                                "820101006", "820101016", "820101015",
                                                                "820101025", "820101017", "820101018",
                                                                "820101019", "820101020", "820101021",
                                                                "420105001", "420101005", "420101004",
                                                                "420102005", "420102004", "420104001",
                                                                "820101033", "820101034", "420106001",
                                                                "820101011", "820101003", "820101013",
                                                                "820101012", "420106002", "830101001",
                                                                "420301004", "420202001", "420301001",
                                                                "420301002", "410103001", "410101001",
                                                                "410102001", "430101004", "510101001",
                                                                "510101002", "510102001", "510102002",
                                                                "510201001", "510201003", "510301003",
                                                                "510103001", "510301001"
                                                            };

            return _onlyCstIcmss.Contains(ICMS_CST) && _onlyCProdANC.Contains(Produto.CProdANP) && modelo.Equals(Movimento_NFe.MODELO.NFe.toInt());
        }

        public string getInfAdProd
        {
            get
            {
                // Text blocks are appended in a fixed order: FCP, FCP ST, retained FCP ST, ICMS
                // relief, ST relief, PMC, single-phase ICMS, then Complemento. Each block appears
                // only when its value is positive or its CST matches.
                string _infADProd = String.Empty;
                //FCP
                if (vFCP > decimal.Zero)
                    _infADProd = _infADProd + "F.C.P BC. R$ " + vBCFCP.ToString("n") + " Perc. % " + pFCP.ToString("n2") + " Valor R$ " + vFCP.ToString("n") + ";";
                if (vFCPST > decimal.Zero)
                    _infADProd = _infADProd + "F.C.P BC. R$ " + vBCFCPST.ToString("n") + " Perc. % " + pFCPST.ToString("n2") + " Valor R$ " + vFCPST.ToString("n") + ";";
                if (vFCPSTRet > decimal.Zero)
                    _infADProd = _infADProd + "F.C.P BC. R$ " + vBCFCPSTRet.ToString("n") + " Perc. % " + pFCPSTRet.ToString("n2") + " Valor R$ " + vFCPSTRet.ToString("n") + ";";

                //Desoneração
                if (vICMSDeson > decimal.Zero)
                    _infADProd = _infADProd + "Valor do ICMS Desonerado: R$ " + vICMSDeson.ToString("n") + ". Motivo: " + motDesICMS.toStringDescriptionByEnumerator<Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.MotivoDesoneracao>();
                // This block carries no closing separator, so the next appended block follows it
                // directly.
                if (ValorIcmsStDesonerado.isGreaterThanZero())
                    _infADProd = _infADProd + "Valor do ICMS ST Desonerado: R$ " + ValorIcmsStDesonerado.ToString("n");

                if (Produto.MedPrecoMaximoConsumidor > decimal.Zero)
                    _infADProd += " PMC:" + Produto.MedPrecoMaximoConsumidor.ToString(Produto.getMaskValor);

                //ICMS MONOFASICO
                if (ClasseImposto.listAllCstMonofasico().Contains(getCsosnOrCstSemOrigem()))
                {
                    if (ClasseImposto.listCstMonofasico().Contains(getCsosnOrCstSemOrigem()))
                    {
                        _infADProd += " ICMS monofásico próprio: BC " + getQuantidadeMonofasicoTributavel.toStringFormat(4) + " (em " + Produto.UnidadeMedida__Nome + "); Alíquota: R$ " + AdRemIcmsMonofasico.toStringFormat(4) + "; ICMS mono: R$ " + getValorIcmsMonofasico.toStringFormat(2) + ";";
                        if (getAdRemIcmsMonofasicoProprioRetencao().isGreaterThanZero())
                            _infADProd += " ICMS monofásico sujeito a retenção: BC " + getQuantidadeMonofasicoRetencao().toStringFormat(4) + " (em " + Produto.UnidadeMedida__Nome + "); Alíquota: R$ " + getAdRemIcmsMonofasicoProprioRetencao().toStringFormat(4) + "; ICMS mono: R$ " + getValorIcmsMonofasicoRetencao().toStringFormat(2) + ";";
                    }
                    else if (ClasseImposto.listCstMonofasicoDiferimento().Contains(getCsosnOrCstSemOrigem()))
                        _infADProd += " ICMS monofásico sobre combustíveis diferido conforme Convênio ICMS 199/2022;";
                    else if (ClasseImposto.listCstMonofasicoRetidoAnteriormente().Contains(getCsosnOrCstSemOrigem()))
                        _infADProd += " ICMS monofásico sobre combustíveis cobrado anteriormente conforme Convênio ICMS 199/2022;";
                }

                // Complemento is appended last, so free text entered by the user follows the
                // computed tax notes.
                _infADProd += Complemento;

                //*** Remove espaços em branco: \f (form feed), \n (line feed), \r (carriage return), \t (horizontal tab), \v (vertical tab), and \x85 (next line).
                return Regex.Replace(_infADProd, @"\s", " ");
            }
            private set { }
        }

        #endregion
        #region New Functions
        public decimal getQtdeOuQtdeViaFator
        {
            // A QtdeConvertida of zero means no conversion was recorded, so the plain Qtde is used
            // instead.
            get { return QtdeConvertida.Equals(decimal.Zero) ? Qtde : QtdeConvertida; }
        }

        /// <summary>
        /// Retorna QtdeConvertida Entrada via XML
        /// </summary>
        public decimal getQtdeViaFator
        {
            get => QtdeConvertida;
        }

        /// <summary>
        /// Retorna Qtde Tributavel no calculo Qtde * Unidade Fator
        /// </summary>
        public decimal getQtdeTributavel
        {
            get => Produto.getQtdeTributavel(Qtde);
        }

        /// <summary>
        /// Retorna Qtde Tributavel no calculo Qtde * Unidade Fator se Unidade Tributavel for diferente de Zero, senao Qtde
        /// </summary>
        public decimal getQtdeOuQtdeTributavel
        {
            // The factor check keeps products without a tributable unit factor on the plain
            // quantity.
            get => Produto.UnidadeTributavelFator.isGreaterThanZero() ? Produto.getQtdeTributavel(Qtde) : Qtde;
        }

        /// <summary>
        /// Retorna Valor Unitario dividido pelo Fator Unidade Tributavel
        /// </summary>
        public decimal getValorUnitOuValorUnitTributavel
        {
            // Dividing only when the factor is positive avoids a division by zero. Example:
            // Valor_Unit 12 with factor 6 gives 2 per tributable unit, and a factor of 0 leaves
            // 12.
            get => Produto.UnidadeTributavelFator.isGreaterThanZero() ? Valor_Unit / Produto.UnidadeTributavelFator : Valor_Unit;
        }

        /// <summary>
        /// Funcao responsavel pela atualizacao dos campos da contagem de estoque
        /// </summary>
        public void setContagemDigitado(decimal qtde, Movimento.TIPO_ATUALIZACAO_ITEM tipoLancar, Movimento.TIPO_CONTAGEM tipoEfetivar)
        {
            //Quando efetivo pela editlist o contagem digitado se torna igual ao qtde_estoque atual e por esse motivo quando setado esse campo o !was digitado
            if (tipoLancar.Equals(Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR))
                Contagem_Digitado = qtde;
            else if (tipoLancar.Equals(Movimento.TIPO_ATUALIZACAO_ITEM.INCREMENTAR))
                Contagem_Digitado += qtde;

            //Quando efetivo pela editlist ele pula essa parte pois ja esta com o valor passado
            if (tipoEfetivar.Equals(Movimento.TIPO_CONTAGEM.ATUALIZAR))
                Qtde = Contagem_Digitado - Qtde_Estoque_Atual;
            else if (tipoEfetivar.Equals(Movimento.TIPO_CONTAGEM.INCREMENTAR))
                Qtde = Contagem_Digitado;
        }
        #region Auxiliares/Validacoes
        /// <summary>
        /// Retorna os produtos relacionados a este movimento_produto
        /// </summary>
        public List<Movimento_Produto> getRelacionados(Movimento o)
        {
            // Only non-cancelled lines of the movement are searched. Children are matched by their
            // Relacionado__Ide pointing at this line's Ide.
            return o.ProdutosNaoCancelados.Where(i => i.Relacionado__Ide.Equals(Ide)).ToList();
        }

        /// <summary>
        /// Retorna os produtos relacionados a este movimento_produto mesmo quem estiver cancelado
        /// </summary>
        public List<Movimento_Produto> getAllRelacionados(Movimento o) => o.Produtos.Where(i => i.Relacionado__Ide.Equals(Ide)).ToList();

        /// <summary>
        /// Combinacoes são os Tipo Combinado, Combinado_Cancelado e Combinado movido
        /// </summary>
        public List<Movimento_Produto> getCombinacoesRelacionados(Movimento o)
        {
            // Unlike getRelacionados, this search runs over all lines, cancelled ones included,
            // and keeps only the three combined types.
            List<string> listTipoCombinacoes = new List<string>() { TIPO.COMBINADO.toStringDescription(), TIPO.COMBINADO_CANCELADO.toStringDescription(), TIPO.COMBINADO_MOVIDO.toStringDescription() };
            return o.Produtos
                    .Where(i => i.Relacionado__Ide.Equals(Ide) && listTipoCombinacoes.Contains(i.Tipo))
                .ToList();
        }

        /// <summary>
        /// Retorna os produtos insumos de um determinado movimento_produto
        /// </summary>
        public List<Movimento_Produto> getInsumos(Movimento o)
        {
            // Built on getRelacionados, so cancelled industry inputs are excluded.
            return getRelacionados(o).Where(i => i.Tipo.Equals(TIPO.INDUSTRIA.toStringDescription())).ToList();
        }

        /// <summary>
        /// Calcula comissão para venda
        /// </summary>
        public void calcComissao(decimal percComissao, decimal percentualComissaoVendedor2)
        {
            if (Calcula_Comissao)
            {
                //Calcula Comissao do venedor principal
                if (Produto.Tipo_Comissao.Equals(Entity.Produto.TIPO_COMISSAO.NAO_DEFINIDO.toInt()))
                {
                    Comissao = Total_Liquido.calcValorDesconto(percComissao);
                    // The second seller gets zero whenever no second seller is set, whatever
                    // percentage was passed.
                    ComissaoVendedor2 = Vendedor2__Ide.isEmpty() ? decimal.Zero : Total_Liquido.calcValorDesconto(percentualComissaoVendedor2);
                }
                else if (Produto.Tipo_Comissao.Equals(Entity.Produto.TIPO_COMISSAO.FIXA.toInt()))
                {
                    Comissao = calcComissaoTipoFixa(Produto.Comissao_Perc, Produto.Comissao_Valor);
                    ComissaoVendedor2 = Vendedor2__Ide.isEmpty() ? decimal.Zero : calcComissaoTipoFixa(Produto.ComissaoPercVendedor2, Produto.ComissaoValorVendedor2);
                }
                else if (Produto.Tipo_Comissao.Equals(Entity.Produto.TIPO_COMISSAO.VARIAVEL.toInt()))
                {
                    Comissao = calcComissaoTipoVariavel();
                    ComissaoVendedor2 = Vendedor2__Ide.isEmpty() ? decimal.Zero : calcComissaoTipoVariavel(true);
                }

                //Calcula comissao do comissionado se tiver
                calcComissaoComissionado();
            }
        }

        /// <summary>
        /// Calcula comissao do tipo fixa
        /// </summary>
        public decimal calcComissaoTipoFixa(decimal percentual, decimal valor) => Total_Liquido.calcValorDesconto(percentual) + (valor * Qtde).getRound();

        /// <summary>
        /// Calcula comissao do tipo variavel
        /// </summary>
        public decimal calcComissaoTipoVariavel(bool isVendedor2 = false)
        {
            // The margin is the markup over cost in percent. Example: Total_Liquido 150 and
            // Total_Custo 100 give 50. A cost of zero or less gives a margin of 0 and avoids a
            // division by zero.
            decimal _margem = (Total_Custo).isGreaterThanZero() ? ((Total_Liquido - Total_Custo) / Total_Custo) * 100 : decimal.Zero;
            // The first band whose inclusive range contains the margin is used. When no band
            // matches, a new Produto_Comissao with its default values is used.
            Produto_Comissao _proComissao = Produto.Comissoes.FirstOrDefault(i => i.Margem_Inicial <= _margem && i.Margem_Final >= _margem) ?? new Produto_Comissao();
            decimal _perc = isVendedor2 ? _proComissao.ComissaoPercVendedor2 : _proComissao.Comissao_Perc;
            decimal _valor = isVendedor2 ? _proComissao.ComissaoValorVendedor2 : _proComissao.Comissao_Valor;
            return Total_Liquido.calcValorDesconto(_perc) + (_valor * Qtde).getRound();
        }

        /// <summary>
        /// Calcula comissao para clienteComissionado1 e clienteComissionado2
        /// </summary>
        public void calcComissaoComissionado()
        {
            //O valor e calculo da comissao sempre sera para o Venda.Cliente, independente se o clientecomissionado e o pagador ou não
            if (ClienteComissionado1.Comissao.isGreaterThanZero())
                ValorComissaoComissionado1 = (Total_Liquido * (ClienteComissionado1.Comissao / 100)).getRound();

            // Each client's value is written only when that client's rate is positive. Otherwise
            // the previous value is left as it was. Example: Total_Liquido 200 at 5 gives 10.
            if (ClienteComissionado2.Comissao.isGreaterThanZero())
                ValorComissaoComissionado2 = (Total_Liquido * (ClienteComissionado2.Comissao / 100)).getRound();
        }

        /// <summary>
        /// Calcula os valores necessario para analise de lucro
        /// </summary>
        public void calcTotaisParaAnaliseLucro()
        {
            // Order matters. Valor_Total is rebuilt first because Valor_Final and Lucro_valor both
            // read it. Profit leaves out IPI, ST and IS; the final value is the line's whole (getTotal_Com_Impostos with a summed commission).
            Valor_Total = Qtde * Valor_Unit;
            Valor_Final = getValorFinalComComissao;
            // Example: Qtde 2 at 50 gives a Valor_Total of 100. A discount of 10 and a cost of 60
            // then leave a Lucro_valor of 30.
            Lucro_valor = Valor_Total - getValorDescontoTotal - Total_Custo;
        }

        /// <summary>
        /// Retorna os movimento_produto que nao sejam operacionais, principalmente necessaria para desfazer cancelamento
        /// </summary>
        public static List<string> listTiposCancelados()
        {
            // Lists the cancelled variants of the normal, addition, combined, industry and kit
            // types, as description strings matched against Tipo.
            return new List<string>() {     TIPO.CANCELADO.toStringDescription(),
                                            TIPO.ADICIONAL_CANCELADO.toStringDescription(),
                                            TIPO.COMBINADO_CANCELADO.toStringDescription(),
                                            TIPO.INDUSTRIA_CANCELADO.toStringDescription(),
                                            TIPO.KIT_CANCELADO.toStringDescription()
                                        };
        }

        /// <summary>
        /// Retorna os movimento_produto que sejam operacionais
        /// </summary>
        public static List<string> listTipoEntradaSaida()
        {
            return new List<string>() { TIPO.ENTRADA.toStringDescription(), TIPO.SAIDA.toStringDescription() };
        }

        #endregion
        #region Actions
        /// <summary>
        /// Funcao responsavel por ajuste total final - Usar somente na Importarcao por XML
        /// </summary>
        public void ajustePrecos_ImportXML()
        {
            // Sets Valor_Final to the total with taxes and no commission, unlike
            // calcTotaisParaAnaliseLucro.
            Valor_Final = getTotal_Com_Impostos;
        }
        #endregion
        #endregion

        #region Entity Cascade Getter

        public string Tabela_Preco__Nome
        {
            get => Tabela_Preco.Nome;
        }

        /// <summary>
        /// Retorna a sequencia adicionais number/max
        /// </summary>
        [DataMember]
        public string getStringTipoAdicional
        {
            get
            {
                // Combined lines show "1/" followed by the current combination count. Kits show "K
                // -". Every other line shows the first letter of its addition type's description
                // in upper case, followed by "/".
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return string.Format("{0}/{1}", 1, Qtd_Combinacoes_Atual);
                else if (Tipo.Equals(TIPO.KIT.toStringDescription()))
                    return "K -";
                else
                    return ((Entity.Adicional.TIPO_ADICIONAL)Adicional__Tipo).toStringDescription().ToUpper().Substring(0, 1) + "/";
            }
        }

        /// <summary>
        /// Retorna a largura do tipo adicional
        /// </summary>
        public string getWidthTipoAdicional
        {
            get
            {
                // Combined lines get the wider value because their label from
                // getStringTipoAdicional is longer.
                if (Tipo.Equals(TIPO.COMBINADO.toStringDescription()))
                    return "15";
                else
                    return "10";
            }
        }

        public string getTipoAdicional
        {
            get
            {
                // Only the three addition types get a label, and every other type returns an empty
                // string.
                var _lista = new List<string>() { TIPO.ADICIONAL.toStringDescription(), TIPO.ADICIONAL_CANCELADO.toStringDescription(), TIPO.ADICIONAL_MOVIDO.toStringDescription() };
                return _lista.Contains(Tipo) ? ((Entity.Adicional.TIPO_ADICIONAL)Adicional__Tipo).toStringDescription().ToUpper() : string.Empty;
            }
        }
        /// <summary>
        /// Retorna o total de adicionais menos os adicionais que estão cancelados
        /// </summary>
        public decimal getTotal_Adicionais
        {
            get
            {
                string _cancelado = TIPO.CANCELADO.toStringDescription();
                // Sums Valor_Final of additions whose Adicional__Tipo is 1, skipping those whose
                // Tipo is CANCELADO.
                return Adicionais.Where(i => i.Adicional__Tipo.Equals(1) && !i.Tipo.Equals(_cancelado)).Sum(i => i.Valor_Final);
            }
        }

        #region Apresentation

        /// <summary>
        /// Retorna uma lista com alguns totais separados do movimento produto
        /// </summary>
        public List<Totais_Movimento_Produto> getTotais()
        {
            // Values use the product masks for price and quantity, and two decimals for the
            // totals. The order of the list is the display order.
            List<Totais_Movimento_Produto> _totais = new List<Totais_Movimento_Produto>() {
                new Totais_Movimento_Produto(){Descricao="Valor Unitário",Valor= Valor_Unit.ToString(Produto.getMaskValor)},
                new Totais_Movimento_Produto(){Descricao="Quantidade",Valor= Qtde.ToString(Produto.getMaskQtde)},
                new Totais_Movimento_Produto(){Descricao="Valor Total",Valor=Valor_Total.ToString("n2")},
                new Totais_Movimento_Produto(){Descricao="Valor Desconto",Valor=Desc_Valor.ToString("n2")},
                new Totais_Movimento_Produto(){Descricao="Valor Comissão",Valor=Comissao.ToString("n2")},
                new Totais_Movimento_Produto(){Descricao="Total Adicionais",Valor=getTotal_Adicionais.ToString("n2")},
                new Totais_Movimento_Produto(){Descricao="Total Final",Valor=Valor_Final.ToString("n2")},
            };

            return _totais;
        }

        #endregion
        #endregion

        #region Funcoes para tratar o cancelamento, principalmente verificar se deve cancelar ou tirar o cancelamento do estoque

        /// <summary>
        /// Retorna se o movimento_produto que esta sendo passado está com o tipo que foi atualizado pela util de cancelamento, quando tirar cancelamento ou quando optar por não afetar o estoque
        /// </summary>
        public bool isCancelado()
        {
            // This list differs from listTiposCancelados. It adds the entry and exit conference
            // cancel types, and it leaves out the addition, combined and kit cancel types.
            List<string> _listCancelados = new List<string>();
            _listCancelados.AddRange(new List<string>() {
                TIPO.CANCELADO.toStringDescription(),TIPO.CanceladoConferenciaEntrada.toStringDescription(),TIPO.CanceladoConferenciaSaida.toStringDescription(),TIPO.INDUSTRIA_CANCELADO.toStringDescription()
            });

            return _listCancelados.Contains(Tipo);
        }
        public bool isNotCancelado() => !isCancelado();
        #endregion

        #region Contagem

        public string getStrQtde_Estoque_Atual
        {
            get
            {
                return Qtde_Estoque_Atual.ToString(Produto.getMaskQtde);
            }
            private set { }
        }

        /// <summary>The count's difference: the stock change the line records (Qtde, setContagemDigitado).</summary>
        public string getStrDivergencia => Qtde.ToString(Produto.getMaskQtde);

        public string getStrContagem_Digitado
        {
            get
            {
                return Contagem_Digitado.ToString(Produto.getMaskQtde);
            }
            set
            {
                // The typed text is parsed with toDecimal and stored, so the grid edits
                // Contagem_Digitado directly.
                Contagem_Digitado = value.toDecimal();
            }
        }
        public string getStrEfetivado_Estoque_Data
        {
            get
            {
                // A date equal to the fixed placeholder tested here shows as empty. Any other date
                // shows as day/month/year.
                return (Efetivado_Estoque_Data.Equals(new DateTime(1900, 1, 1))) ? string.Empty : Efetivado_Estoque_Data.ToString("dd/MM/yyyy");
            }
        }
        public string getStrDesefetivado_Estoque_Data
        {
            get
            {
                return (Desefetivado_Estoque_Data.Equals(new DateTime(1900, 1, 1))) ? string.Empty : Desefetivado_Estoque_Data.ToString("dd/MM/yyyy");
            }
        }
        #endregion

        #region Efetivacao Estoque

        /// <summary>
        /// Resebta os campos de efetivacao para default
        /// </summary>
        public void resetFieldsEfetivacao()
        {
            //Cadastro
            Save_Machine_Name = string.Empty;
            Save_Machine_Mac = string.Empty;

            //Efetivacao de Estoque
            Efetivado_Estoque = false;
            // The dates are reset to Tool.getDefaultDateTime(). The date getters above show empty
            // only when that value equals the placeholder they test.
            Efetivado_Estoque_Data = Tool.getDefaultDateTime();
            Efetivado_Estoque_Por = Guid.Empty;
            Efetivado_Estoque_Machine_Mac = string.Empty;
            Efetivado_Estoque_Machine_Name = string.Empty;
            Efetivado_Estoque_Versao = string.Empty;

            //Desefetivacao de Estoque
            Desefetivado_Estoque = false;
            Desefetivado_Estoque_Data = Tool.getDefaultDateTime();
            Desefetivado_Estoque_Por = Guid.Empty;
            Desefetivado_Estoque_Machine_Mac = string.Empty;
            Desefetivado_Estoque_Machine_Name = string.Empty;
            Desefetivado_Estoque_Versao = string.Empty;

            Efetivado_Estoque_Bridge = false;
            Desefetivado_Estoque_Bridge = false;
        }
        #endregion
    }
}

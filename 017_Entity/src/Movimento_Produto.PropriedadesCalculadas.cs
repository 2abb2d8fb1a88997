/*
 * Partial class for a product movement line. It adds derived values for cancelling and restoring
 * the line, display names, profit and margin, filtered lists of add-ons, kit items and
 * combinations, tax group tags, and unit prices, quantities and discounts. Most members read
 * stored fields and return a computed value. Two Sintegra-related members also read the branch
 * from the global Login.get.Filial. The quantity members are linked: the QtdeCom and CaixaQtdeCom
 * setters write getQtde_Caixas_Com. That setter rewrites Qtde and Valor_Unit from getQtde and
 * raises PropertyChanged for every dependent value, so bound views refresh in one pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Util.Extensions;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.ComponentModel;
using System.Runtime.Serialization;
using Util;
using Microsoft.CSharp.RuntimeBinder;
using System.Media;
using System.Windows.Threading;

namespace Entity
{
    public partial class Movimento_Produto : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Marks the line cancelled. Tipo takes the description of the type passed in, so the
        /// caller chooses the cancelled variant. The method also stamps the local time, links the
        /// employee, zeroes Contagem_Digitado and stores the reason id and note.
        /// </summary>
        public void setCancelar(Funcionario funcionarioCancelou, TIPO tipoMovimentoProduto, Guid motivoIde = new Guid(), String MotivoObs = "")
        {
            this.Tipo = tipoMovimentoProduto.toStringDescription();
            this.Cancelado_Data = DateTime.Now;
            this.Cancelado_FuncionarioObj = funcionarioCancelou;
            this.Contagem_Digitado = decimal.Zero;
            this.MotivoCancelamento__Ide = motivoIde;
            this.MotivoCancelamento = MotivoObs;
        }
        public void undoCancelar(TIPO tipo)
        {
            // Writes the enum's underlying value as one character, where setCancelar writes the
            // description. The 1900-01-01 date and a new Funcionario act as the "not cancelled"
            // values. The reason fields and Contagem_Digitado keep whatever setCancelar stored.
            this.Tipo = ((char)tipo).ToString();
            this.Cancelado_Data = new DateTime(1900, 1, 1);
            this.Cancelado_FuncionarioObj = new Funcionario();
            this.Cancelado_Comentario = string.Empty;
        }

        #region Propriedades Calculadas
        public String getProdutoXmlNomeWithComplemento
        {
            // Joins with " - ", strips CR/LF pairs, then passes the text to formatMaxLenght with
            // 120.
            get { return (ProdutoXML.Nome + " - " + Complemento).Replace("\r\n", string.Empty).formatMaxLenght(120); }
        }

        public String getProdutoNomeWithComplemento
        {
            // Joins with a single space and turns each CR/LF pair into "|" instead of removing it.
            get { return (Produto.getNome + " " + Complemento).Replace("\r\n", "|"); }
        }


        public String getCSOorCST
        {
            get
            {
                // Prefixes the origin to CSOSN when it is filled, otherwise to the ICMS CST.
                // Example: origin "1" and CST "20" with an empty CSOSN give "120".
                if (CSOSN.isEmpty())
                    return string.Format("{0}{1}", Origem_Mercadoria, ICMS_CST);
                else
                    return string.Format("{0}{1}", Origem_Mercadoria, CSOSN);
            }
        }
        public String getCsosnOrCstSemOrigem()
        {
            if (CSOSN.isEmpty())
                return ICMS_CST;
            else
                return CSOSN;
        }

        public decimal getLucro_val
        {
            get
            {
                // Net profit is Valor_Total minus all discounts minus Total_Custo. Example: 100 −
                // 4 − 60 = 36.
                return Valor_Total - this.getValorDescontoTotal - Total_Custo;
            }
        }
        public decimal getLucroValorUnitario
        {
            get
            {
                // Spreads the profit over Qtde and returns zero for a zero quantity instead of
                // dividing. Example: 36 over 3 units gives 12.
                return Qtde.isNotZero() ? getLucro_val / Qtde : decimal.Zero;
            }
        }
        public decimal getQtdeForAcerto
        {
            get
            {
                // Uses the pending loan total when there is one, otherwise the full quantity.
                return EmprestimoTotalPendente.isZero() ? Qtde : EmprestimoTotalPendente;
            }
        }
        public decimal getMarkupPerc
        {
            get
            {
                // Returns zero unless the net value is positive and the total discount is below
                // it; otherwise it delegates to calcMarkup with Total_Custo.
                if (this.getValorTotalMenosDescontoTotal.isGreaterThanZero())
                {
                    if (this.getValorDescontoTotal < this.getValorTotalMenosDescontoTotal)
                        return getValorTotalMenosDescontoTotal.calcMarkup(Total_Custo);
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }
        public decimal getMargemPerc
        {
            get
            {
                if (this.getValorTotalMenosDescontoTotal.isGreaterThanZero())
                {
                    // Same guard as getMarkupPerc, except the discount is compared with the gross
                    // Valor_Total before calling calcMargem.
                    if (this.getValorDescontoTotal < Valor_Total)
                        return getValorTotalMenosDescontoTotal.calcMargem(Total_Custo, 5);
                    else
                        return 0;
                }
                else
                    return 0;
            }
        }
        public decimal getValorDescontoTotal
        {
            get
            {
                // Adds the manual discount, the promotion, the payment-method discount and the
                // voucher discount, then rounds with getRound. Example: 2 + 1.5 + 0.5 + 0 = 4.
                return (Desc_Valor
                    + Valor_Promocao
                    + FormaPagamentoDesconto
                    + DescontoValeComprasCresceVendas).getRound();
            }
        }
        /// <summary>
        /// Sobrescreve o valor do crédito com valores SN, pois será diferente do valor do crédito na geração do XML
        /// </summary>
        public decimal getValorCreditoIcmsForSintegra
        {
            get
            {
                // A stored credit above zero wins. Without one, Simples branches report zero, and
                // the rest compute Base_ICMS × Simples_Perc_Aprov / 100.
                return Valor_Cred_ICMS > decimal.Zero ? Valor_Cred_ICMS :
                    Login.get.Filial.isRegimeSimples() ? 0 : Base_ICMS * Login.get.Filial.Simples_Perc_Aprov / 100;
            }
        }
        public List<Movimento_Produto> CombinacoesNaoCanceladas
        {
            // Keeps only entries whose Tipo equals the COMBINADO description.
            get { return Combinacoes.Where(i => i.Tipo.Equals(TIPO.COMBINADO.toStringDescription())).ToList(); }
        }

        /// <summary>
        /// Because this is a DataMember, a serializer reading the list runs the getter, including
        /// its refresh of the combination counts.
        /// </summary>
        [DataMember()]
        public List<Movimento_Produto> AdicionaisKitECombinadosNaoCancelados
        {
            get
            {
                // Side effect: before building the list, the getter writes onto every combination
                // the count of combinations typed COMBINADO.
                Combinacoes.ForEach(i => i.Qtd_Combinacoes_Atual = Combinacoes.Where(j => j.Tipo.Equals(TIPO.COMBINADO.toStringDescription())).Count());
                // Merges add-ons, combinations and kit items and keeps the three active types. It
                // sorts descending by the Tipo text and then by launch date, so items of one type
                // stay together in time order.
                return Adicionais.Concat(Combinacoes.Concat(ItensKit))
                    .Where(i => i.Tipo.Equals(TIPO.ADICIONAL.toStringDescription())
                                | i.Tipo.Equals(TIPO.COMBINADO.toStringDescription())
                                | i.Tipo.Equals(TIPO.KIT.toStringDescription()))
                    .OrderByDescending(i => i.Tipo)
                    .ThenBy(i => i.Data_Lancamento).ToList();
            }
        }

        public List<Movimento_Produto> AdicionaisKitCombinadosNaoCanceladosTipoCom
        {
            // Narrows the merged list to add-ons whose kind is COM or COM_SEM.
            get { return AdicionaisKitECombinadosNaoCancelados.Where(i => i.isAdicionalTipoComOuComSem()).ToList(); }
        }

        public List<Movimento_Produto> AdicionaisNaoCancelados
        {
            get { return Adicionais.Where(i => i.Tipo.Equals(TIPO.ADICIONAL.toStringDescription())).ToList(); }
        }

        public List<Movimento_Produto> AdicionaisTipoComNaoCancelados
        {
            // Unlike AdicionaisNaoCancelados, this also requires Adicional__Tipo to equal the
            // literal 1.
            get { return Adicionais.Where(i => i.Tipo.Equals(TIPO.ADICIONAL.toStringDescription()) && i.Adicional__Tipo.Equals(1)).ToList(); }
        }
        public Boolean isAdicional()
        {
            // Matches the active, cancelled and moved add-on descriptions, so a cancelled add-on
            // still counts as an add-on.
            var listDescriptions = new List<String>() { TIPO.ADICIONAL.toStringDescription(), TIPO.ADICIONAL_CANCELADO.toStringDescription(), TIPO.ADICIONAL_MOVIDO.toStringDescription() };
            return listDescriptions.Contains(Tipo);
        }

        public Boolean isNotAdicional()
        {
            return !isAdicional();
        }

        public Boolean isAdicionalTipoCom()
        {
            return Adicional__Tipo.Equals(Adicional.TIPO_ADICIONAL.COM.toInt());
        }
        public Boolean isAdicionalTipoComOuSem()
        {
            return Adicional__Tipo.Equals(Adicional.TIPO_ADICIONAL.COM_SEM.toInt());
        }
        public Boolean isAdicionalTipoSem()
        {
            return Adicional__Tipo.Equals(Adicional.TIPO_ADICIONAL.SEM.toInt());
        }
        public Boolean isAdicionalTipoComOuComSem()
        {
            // True for the COM and COM_SEM kinds; SEM alone is excluded.
            return isAdicionalTipoCom() || isAdicionalTipoComOuSem(); ;
        }
        public Boolean isEnabelForAgrupado(List<Movimento_Produto> ProdutosNaoCancelados)
        {
            // The line can be grouped only if every condition holds. The product is not
            // manufactured, has a zero factor and is not sold by dimension. The line has no
            // complement and no add-ons, no other line in the list points to it through
            // Relacionado__Ide, and it points to none itself. It also has no order link: a null
            // MovimentoProdutoEncomenda counts as none through the ?? true.
            return !Produto.Fabricado
                    && Produto.Fator.isZero()
                    && Complemento.isEmpty()
                    && Adicionais.isEmpty()
                    && !ProdutosNaoCancelados.Any(j => j.Relacionado__Ide.Equals(Ide))
                    && Relacionado__Ide.isEmpty()
                    && !Produto.isVendaPorDimensao()
                    && (MovimentoProdutoEncomenda?.Ide.isEmpty() ?? true);
        }

        public Boolean isNotEnabelForAgrupado(List<Movimento_Produto> ProdutosNaoCancelados)
        {
            return !isEnabelForAgrupado(ProdutosNaoCancelados);
        }

        public Boolean isNotCombinado()
        {
            return !Tipo.Equals(TIPO.COMBINADO.toStringDescription());
        }

        public decimal getCusto_Unit
        {
            get
            {
                // Returns zero unless both cost and Qtde are positive. Example: cost 60 over 3
                // units gives 20.
                if (Total_Custo > decimal.Zero && Qtde > decimal.Zero)
                {
                    return Total_Custo / Qtde;
                }
                return 0;
            }
        }

        public Boolean isInsumoKitOuCombinado()
        {
            // Covers the active, cancelled and moved states of both combinations and kits.
            var listDescriptions = new List<String>()
            {
                TIPO.COMBINADO.toStringDescription(),
                TIPO.COMBINADO_CANCELADO.toStringDescription(),
                TIPO.COMBINADO_MOVIDO.toStringDescription(),
                TIPO.KIT.toStringDescription(),
                TIPO.KIT_CANCELADO.toStringDescription(),
                TIPO.KIT_MOVIDO.toStringDescription()
            };
            return listDescriptions.Contains(Tipo);
        }
        #endregion

        #region Propriedades com objetos
        public string getICMS_CST_Tag_Grupo(int modelo, bool partilha)
        {
            // Picks the ICMS group tag name for the item XML. The CF-e model has its own CSOSN and
            // CST mappings; the partilha argument is only used outside it.
            if (modelo.Equals(Movimento_NFe.MODELO.CFe.toInt()))
            {
                if (CSOSN.isNotEmpty())
                {
                    // Example: CSOSN "500" maps to ICMSSN102 here. Under other models, "500" falls
                    // through to the monophasic check or to "ICMSSN500".
                    if (new List<String> { "102", "300", "400", "500" }.Contains(CSOSN))
                        return "ICMSSN102";
                    else if (CSOSN.Equals("900"))
                        return "ICMSSN900";
                    else if (ClasseImposto.listAllCstMonofasico().Contains(CSOSN))
                        return "ICMS" + CSOSN;
                    else
                        return "ICMSSN" + CSOSN;
                }
                else if (new List<String> { "00", "20", "90" }.Contains(ICMS_CST))
                    return "ICMS00";
                else if (new List<String> { "40", "41", "60" }.Contains(ICMS_CST))
                    return "ICMS40";
                else return "ICMS" + ICMS_CST;
            }
            else
            {
                // Order matters: the fixed lists, then the monophasic list, then the generic
                // prefix. A code in an earlier list never reaches a later check.
                if (CSOSN.isNotEmpty())
                {
                    if (new List<String> { "102", "103", "300", "400" }.Contains(CSOSN))
                        return "ICMSSN102";
                    else if (new List<String> { "202", "203" }.Contains(CSOSN))
                        return "ICMSSN202";
                    else if (ClasseImposto.listAllCstMonofasico().Contains(CSOSN))
                        return "ICMS" + CSOSN;
                    else
                        return "ICMSSN" + CSOSN;
                }
                else if (new List<String> { "40", "41", "50" }.Contains(ICMS_CST))
                    return "ICMS40";
                else if (checkExigeGrupoPartilhaICMS(partilha, modelo))
                    return "ICMSPart";
                else if (checkExigeGrupoRepasseST(modelo))
                    return "ICMSST";
                else return "ICMS" + ICMS_CST;
            }
        }
        public string getGrupo_IPI_Tipo
        {
            get
            {
                // Any CST that neither check accepts yields the literal "ErroTagIPI" rather than
                // an exception.
                if (ClasseImpostoOperacao.isCstIpiTributado(IPI_CST))
                    return "IPITrib";
                else if (ClasseImpostoOperacao.isCstIpiNaoTributado(IPI_CST))
                    return "IPINT";
                else return "ErroTagIPI";
            }
        }

        public string getGrupo_PIS_Tipo
        {
            get
            {
                // The first list containing the CST wins, so a code found in two lists gets the
                // earlier tag. Unknown codes yield "ErroTagPIS".
                if (ClasseImpostoOperacao.cstPISCOFINSOUTROS.Any(i => i.Equals(PIS_CST)))
                    return "PISOutr";
                else if (ClasseImpostoOperacao.cstPISCOFINSNT.Any(i => i.Equals(PIS_CST)))
                    return "PISNT";
                else if (ClasseImpostoOperacao.cstPISCOFINSTrib.Any(i => i.Equals(PIS_CST)))
                    return "PISAliq";
                else if (ClasseImpostoOperacao.cstPISCOFINSQtde.Any(i => i.Equals(PIS_CST)))
                    return "PISQtde";
                else
                    return "ErroTagPIS";
            }
        }

        public string getGrupo_PIS_TipoSat
        {
            get
            {
                // Uses separate SAT lists and adds the SN and ST groups, which the non-SAT mapping
                // lacks.
                if (ClasseImpostoOperacao.cstPISCOFINS_Outros_Sat.Any(i => i.Equals(PIS_CST)))
                    return "PISOutr";
                else if (ClasseImpostoOperacao.cstPISCOFINS_NT_Sat.Any(i => i.Equals(PIS_CST)))
                    return "PISNT";
                else if (ClasseImpostoOperacao.cstPISCOFINS_Aliq_Sat.Any(i => i.Equals(PIS_CST)))
                    return "PISAliq";
                else if (ClasseImpostoOperacao.cstPISCOFINS_Qtde_Sat.Any(i => i.Equals(PIS_CST)))
                    return "PISQtde";
                else if (ClasseImpostoOperacao.cstPISCOFINS_SN_Sat.Any(i => i.Equals(PIS_CST)))
                    return "PISSN";
                else if (ClasseImpostoOperacao.cstPISCOFINS_ST_Sat.Any(i => i.Equals(PIS_CST)))
                    return "PISST";
                else
                    return "ErroTagPIS";
            }
            // The empty private setter discards any assigned value; the getter always recomputes
            // from PIS_CST.
            private set { }
        }
        public string getGrupo_COFINS_Tipo
        {
            get
            {
                // Same order and fallback as the PIS mapping, applied to COFINS_CST.
                if (ClasseImpostoOperacao.cstPISCOFINSOUTROS.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSOutr";
                else if (ClasseImpostoOperacao.cstPISCOFINSNT.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSNT";
                else if (ClasseImpostoOperacao.cstPISCOFINSTrib.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSAliq";
                else if (ClasseImpostoOperacao.cstPISCOFINSQtde.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSQtde";
                else
                    return "ErroTagCOFINS";
            }
            private set { }
        }

        public string getGrupo_COFINS_TipoSat
        {
            get
            {
                // SAT variant for COFINS, with the same order as getGrupo_PIS_TipoSat.
                if (ClasseImpostoOperacao.cstPISCOFINS_Outros_Sat.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSOutr";
                else if (ClasseImpostoOperacao.cstPISCOFINS_NT_Sat.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSNT";
                else if (ClasseImpostoOperacao.cstPISCOFINS_Aliq_Sat.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSAliq";
                else if (ClasseImpostoOperacao.cstPISCOFINS_Qtde_Sat.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSQtde";
                else if (ClasseImpostoOperacao.cstPISCOFINS_SN_Sat.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSSN";
                else if (ClasseImpostoOperacao.cstPISCOFINS_ST_Sat.Any(i => i.Equals(COFINS_CST)))
                    return "COFINSST";
                else
                    return "ErroTagCOFINS";
            }
            private set { }
        }

        public decimal Desc_Perc
        {
            get
            {
                // Percentage of all discounts over the gross total. Example: 4 over 100 gives 4. A
                // total that is not positive gives zero instead of dividing.
                if (Valor_Total > decimal.Zero)
                    return this.getValorDescontoTotal / Valor_Total * 100;
                else
                    return decimal.Zero;
            }
            private set { }
        }

        public String getCstOrCsosn
        {
            get { return CSOSN.isEmpty() ? ICMS_CST : CSOSN; }
        }

        public String getCstOrCsosnForSintegra
        {
            // Simples branches report CSOSN. Otherwise a three-character CST is used as is, and a
            // shorter one gets the origin prefixed. Example: origin "0" and CST "60" give "060".
            get { return Login.get.Filial.isRegimeSimples() ? CSOSN : ICMS_CST.Length.Equals(3) ? ICMS_CST : Origem_Mercadoria + ICMS_CST; }
        }
        public Int32 getCfopCorrigido
        {
            // Entry movements go through getCfopForMovimentoEntrada. Other codes below 5000 get
            // 4000 added. Example: 1102 becomes 5102, while 5102 stays unchanged.
            get { return Tipo.Equals(TIPO.ENTRADA.toStringDescription()) ? Cfop.getCfopForMovimentoEntrada(CFOP) : CFOP < 5000 ? CFOP + 4000 : CFOP; }
        }
        public decimal getValorIsencaoSintegra
        {
            // For a CST in the exempt-with-ST list it returns the ST base; otherwise it returns
            // the ST value.
            get { return ClasseImposto.listCST_Isenta_Com_ST.Contains(getCstOrCsosnForSintegra) ? Base_ICMS_ST : Valor_ICMS_ST; }
        }

        public Boolean isInsumoCombinadoOrKitAndClassificacaoNaoPreenchida()
        {
            // && binds tighter than ||. The result is true for a kit or combination item whose
            // product refers to a class, subclass, group, family or brand (by a positive code or a
            // non-empty brand id) whose name is empty.
            return isInsumoKitOuCombinado()
                   && (Produto.objClasse.Codigo.isGreaterThanZero()
                           && Produto.objClasse.Nome.isEmpty()
                       || Produto.objSubclasse.Codigo.isGreaterThanZero()
                           && Produto.objSubclasse.Nome.isEmpty()
                       || Produto.objGrupo.Codigo.isGreaterThanZero()
                           && Produto.objGrupo.Nome.isEmpty()
                       || Produto.objFamilia.Codigo.isGreaterThanZero()
                           && Produto.objFamilia.Nome.isEmpty()
                       || Produto.objMarca.Ide.isNotEmpty()
                           && Produto.objMarca.Nome.isEmpty());
        }

        #endregion

        #region Propriedades com Propery Changed
        public decimal getQtde_Caixas_Com
        {
            get
            {
                // A stored zero reads as one, so the value can always be used as a box multiplier.
                if (Qtde_Caixas_Com == decimal.Zero)
                    return decimal.One;
                return Qtde_Caixas_Com;
            }
            set
            {
                // A zero input is stored as one, as in the getter.
                if (string.IsNullOrEmpty(value.ToString()) || value == decimal.Zero)
                    Qtde_Caixas_Com = decimal.One;
                else
                    Qtde_Caixas_Com = value;

                // Qtde is rewritten from getQtde. With an XML quantity this becomes XML quantity ×
                // boxes. Example: 2 × 12 gives 24.
                Qtde = getQtde;

                // Qtde was just set from getQtde, so this guards the division below. Example: a
                // total of 48 over 24 gives a Valor_Unit of 2.
                if (Qtde > decimal.Zero)
                    Valor_Unit = Valor_Total / getQtde;
                else
                    Valor_Unit = decimal.Zero;

                #region PropertyChanged.Invoke

                // Raises one event per dependent value so bindings on quantities, unit prices, tax
                // shares and the XML cost refresh. The cost entry is passed as a property path
                // string.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getQtde_Caixas_Com)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getQtde)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getStrQtde)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValor_Unit_Final)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Valor_Final_Unitario)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Valor_Unit)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorFinalSemIPI)));
                    PropertyChanged(this, new PropertyChangedEventArgs("ProdutoXML.Custo1"));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitSt)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitIpi)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitDifal)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitFrete)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitDesc)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitTotalImposto)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Valor_Final_Unitario_Nota)));
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(getValorUnitTotalImpostoPerc)));
                }
                #endregion
            }
        }

        public decimal getQtde
        {
            // With an XML quantity, this multiplies it by the stored Qtde_Caixas_Com field;
            // otherwise it returns Qtde unchanged.
            get { return Qtde_XML.isGreaterThanZero() ? Qtde_XML * Qtde_Caixas_Com : Qtde; }
        }


        public decimal QtdeCom
        {
            get
            {
                return getQtdeCom;
            }
            set
            {
                // Without an XML quantity the assignment is ignored and nothing is stored.
                if (!Qtde_XML.isGreaterThanZero()) return;
                // A zero box count becomes one so the ratio below is not zero.
                if (getCaixaQtdeCom.isZero())
                    getCaixaQtdeCom = 1;
                getQtdeCom = value;
                // Assigning through getQtde_Caixas_Com runs its whole recalculation. Example: XML
                // quantity 10, box count 6 and QtdeCom 5 give (6 × 5) / 10 = 3, so getQtde = 30.
                getQtde_Caixas_Com = (getCaixaQtdeCom * getQtdeCom) / Qtde_XML;
                // Notifies CaixaQtdeCom because it may have changed from zero to one above.
                PropertyChanged?.Invoke(this,
                    new PropertyChangedEventArgs(nameof(CaixaQtdeCom)));
            }
        }

        public decimal CaixaQtdeCom
        {
            get
            {
                return getCaixaQtdeCom;
            }
            set
            {
                if (!Qtde_XML.isGreaterThanZero()) return;
                // Zero is stored as one. The box count is kept even when the early return below
                // skips the recalculation.
                getCaixaQtdeCom = value.isNotZero() ? value : 1;
                if (!getQtdeCom.isGreaterThanZero())
                    return;
                // Same ratio as the QtdeCom setter, so the two setters can run in either order.
                getQtde_Caixas_Com = (getCaixaQtdeCom * getQtdeCom) / Qtde_XML;
                PropertyChanged?.Invoke(this,
                    new PropertyChangedEventArgs(nameof(QtdeCom)));
            }
        }
        public decimal getQtdeCom { get; set; }
        public decimal getCaixaQtdeCom { get; set; }

        public decimal getValorFinalSemIPI
        {
            // Subtracts the amount that calcValorDesconto derives from the IPI percentage on
            // Valor_Unit, at the product's price decimals with MidpointRounding.ToEven.
            get { return Valor_Final_Unitario - getIPI_Perc.calcValorDesconto(Valor_Unit, Produto.Preco_Decimal, MidpointRounding.ToEven); }
        }
        public decimal getValorUnitSt
        {
            // Per-unit ST; when getQtde is not positive the whole ST value is returned, then
            // rounded.
            get { return (getQtde.isGreaterThanZero() ? Valor_ICMS_ST / getQtde : Valor_ICMS_ST).getRound(); }
        }
        public decimal getValorUnitIpi
        {
            // Same per-unit rule as the ST value, applied to Valor_IPI.
            get { return (getQtde.isGreaterThanZero() ? Valor_IPI / getQtde : Valor_IPI).getRound(); }
        }
        public decimal getValorUnitDifal
        {
            get { return Valor_Unit.calcValorDesconto(getDifalPerc); }
        }
        public decimal getValorUnitFrete
        {
            // Applies the freight percentage to Valor_Unit through calcValorDesconto at the
            // product's price decimals.
            get { return Valor_Unit.calcValorDesconto(getFrete_Perc, Produto.Preco_Decimal); }
        }
        public decimal getValorUnitDesc
        {
            get { return Valor_Unit.calcValorDesconto(Desc_Perc, Produto.Preco_Decimal); }
        }
        public decimal getCustoUnitarioFinal
        {
            // Divides the XML cost by getQtde when positive and rounds to the product's price
            // decimals.
            get { return (getQtde.isGreaterThanZero() ? ProdutoXML.Custo1 / getQtde : ProdutoXML.Custo1).getRound(Produto.Preco_Decimal); }
        }

        public decimal getValorUnitTotalImposto
        {
            get
            {
                // Adds the per-unit IPI, DIFAL and ST; getValorUnitTotalImpostoPerc expresses this
                // sum relative to Valor_Final_Unitario.
                return getValorUnitIpi + getValorUnitDifal + getValorUnitSt;
            }
        }
        public decimal getValorUnitTotalImpostoPerc
        {
            get { return getValorUnitTotalImposto.calcPercByValor(Valor_Final_Unitario); }
        }

        public String getPesoLiquidoMultipliedByQtde
        {
            // The "n4" format gives four decimals with the current culture's separators. Example:
            // 3 × 1.25 gives 3.7500.
            get { return (Qtde * Produto.Peso_Liquido).ToString("n4"); }
        }
        public String getPesoBrutoMultipliedByQtde
        {
            get { return (Qtde * Produto.Peso_Bruto).ToString("n4"); }
        }

        public decimal getDescontoUnitario
        {
            // Each per-unit discount falls back to the whole amount when getQtde is not positive.
            // Only the total discount adds all four parts.
            get { return getQtde.isGreaterThanZero() ? Desc_Valor / getQtde : Desc_Valor; }
        }
        public decimal getDescontoPromocaoUnitario
        {
            get { return getQtde.isGreaterThanZero() ? Valor_Promocao / getQtde : Valor_Promocao; }
        }
        public decimal getDescontoFormaPagamentoUnitario
        {
            get { return getQtde.isGreaterThanZero() ? FormaPagamentoDesconto / getQtde : FormaPagamentoDesconto; }
        }
        public decimal getDescontoTotalUnitario
        {
            get { return getQtde.isGreaterThanZero() ? getValorDescontoTotal / getQtde : getValorDescontoTotal; }
        }
        public decimal getPercComissaoByProdutoTipo
        {
            // Service products use the service commission rate, all others the sale rate.
            get { return Produto.isServico() ? Vendedor.ComissaoServico : Vendedor.ComissaoVenda; }
        }
        public decimal getPercentualComissaoByProdutoTipoVendedor2()
        {
            return Produto.isServico() ? Vendedor2.ComissaoServicoVendedor2 : Vendedor2.ComissaoVendaVendedor2;
        }
        public decimal getCustoUnitarioVenda()
        {
            // Unlike getCusto_Unit, this divides by getQtde and only requires it to be non-zero.
            return getQtde.isNotZero() ? Total_Custo / getQtde : 0;
        }
        public decimal getValor_Unit_Final(bool ignorarDescontos, bool adicionarDifalAntecipacaoIcms)
        {
            decimal calcValorUnitario = default(decimal);
            // Stays zero when getQtde is not positive, so only the DIFAL term can add to it.
            if (getQtde.isGreaterThanZero())
                calcValorUnitario = Valor_Final / getQtde;
            // Adds back only the manual discount per unit; promotion and payment discounts stay
            // deducted. Example: a final value of 90 over 3 units with a manual discount of 6
            // gives 30 + 2 = 32.
            if (ignorarDescontos)
                calcValorUnitario += getDescontoUnitario;
            calcValorUnitario += getValorDifalAntecipacaoIcms(adicionarDifalAntecipacaoIcms);
            return calcValorUnitario.getRound(Produto.Preco_Decimal);
        }

        /// <summary>
        /// This divides by getQtde, so it returns zero when the quantity is not positive.
        /// </summary>
        private decimal getValorDifalAntecipacaoIcms(bool adicionarDifalAntecipacaoIcms) => adicionarDifalAntecipacaoIcms && getQtde.isGreaterThanZero()
                ? ((ValorDifal + ValorAntecipacaoIcms) / getQtde).getRound() : decimal.Zero;

        public decimal getValorUnitFinal
        {
            get
            {
                // Plain unit price: discounts stay deducted and DIFAL and advance ICMS are not
                // added.
                return getValor_Unit_Final(false, false);
            }
        }
        public decimal getValorOutro
        {
            // Adds the total commission only when SomaComissao is set, on top of Valor_Outro and
            // the payment-method interest.
            get { return Valor_Outro + FormaPagamentoJuros + (SomaComissao ? getTotalComissao() : 0); }
        }
        #endregion
    }
}

/*
 * Extends the movement line with several rules: whether the destination-state ICMS share applies,
 * a CST-to-cupom letter mapping, a discount cap, and commission reset and setup. It also adds
 * table-splitting properties that notify bindings, and IBS/CBS rate setters that rebuild their
 * paired amounts. It declares the line-kind enum, whose many alias names share a small set of code
 * values and letters. Rate setters store the rate first and then recompute the amount, so callers
 * that want both kept in step must assign through the ...RecalculaValor properties. The
 * serializable wrapper builds every object it refers to in its constructor. Most wrapper
 * properties reach through Movimento or Movimento_Produto.Produto, and many create missing child
 * objects on read.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

#endregion

namespace Entity
{
    public partial class Movimento_Produto : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Decides whether this line must carry the destination-state ICMS share. An XML-edited
        /// line that already holds any positive share field returns true at once. Otherwise the
        /// result starts from the movement's own partilha check and is narrowed by ANDing product,
        /// CFOP, document-type, fuel, state, CST/CSOSN and Simples conditions. Example: a true
        /// movement check, a non-service product, a delivery state unlike the branch's, CFOP 6102
        /// (in no list), CST "00" with a CSOSN outside the list, and a branch outside Simples give
        /// true. CFOP 6929 instead gives false.
        /// </summary>
        public bool checkExigeICMSUFDest(Movimento movimento)
        {
            // True only when none of the nine share bases, rates or amounts is above zero.
            var TodosZerados = vBCUFDest.isNotGreaterThanZero() && vBCFCPUFDest.isNotGreaterThanZero() &&
                               pFCPUFDest.isNotGreaterThanZero() && pICMSUFDest.isNotGreaterThanZero() &&
                               pICMSInter.isNotGreaterThanZero() && pICMSInterPart.isNotGreaterThanZero() &&
                               vFCPUFDest.isNotGreaterThanZero() && vICMSUFDest.isNotGreaterThanZero() &&
                               vICMSUFRemet.isNotGreaterThanZero();
            // For an edited line, any positive share value makes the share required regardless of
            // the rules below. When all of them are zero, the rules decide.
            if (AlteradoXml && !TodosZerados)
            {
                return true;
            }

            // Each following &= uses the non-short-circuit bool operator, so every check runs even
            // after the result is already false. Produto, Dados_NFe, EnderecoEntrega.Uf and
            // Filial.UF must therefore all be non-null, or the call throws.
            var GeraExigeICMSDest = movimento.checkExigePartilhaICMS();
            // Service products never take the share.
            GeraExigeICMSDest &= Produto.isNotServico();
            // A CFOP found in this list makes the result false. Matching is on the line's CFOP as
            // an integer.
            List<int> cfops = new List<int>
            {
                1414, 1415, 1453, 1454, 1455, 1554, 1657, 1664, 1902, 1903, 1904, 1906, 1907, 1909, 1913, 1914, 1916, 1921
                , 1925
                , 2414, 2415, 2453, 2454, 2455, 2554, 2657, 2664, 2902, 2903, 2904, 2906, 2907, 2909, 2913, 2914, 2916, 2921
                , 2925
                , 5453, 5454, 5455, 5664, 5665, 5902, 5903, 5906, 5907, 5909, 5913, 5916, 5925, 6453, 6454, 6455, 6664, 6665
                , 6902
                , 6903, 6906, 6907, 6909, 6913, 6916, 6925
            };
            GeraExigeICMSDest &= cfops.notContains(CFOP);
            // Lines of documents whose Tipo_Documento equals the ENTRADA value are excluded.
            GeraExigeICMSDest &= movimento.Dados_NFe.Tipo_Documento.isNotEquals(
                Movimento_NFe.TIPO_DOCUMENTO.ENTRADA.toInt());

            // ANP product codes that stay eligible when the product is a fuel.
            List<string> exceptCodCombMonoAnp = new List<string>()
            {
                "820101001", "820101010", "810102001", "810102004", "810102002", "810102003", "810101002", "810101001",
                "810101003", "220101003", "220101004", "220101002", "220101001", "220101005", "220101006", "560101001"
            };
            // For fuel products, only codes in the list above keep the result. Any other product
            // passes this check unchanged.
            GeraExigeICMSDest &= this.Produto.Produto_Especifico.Equals(Produto.PRODUTO_ESPECIFICO.COMBUSTIVEL.toInt()) ? exceptCodCombMonoAnp.Contains(this.Produto.CProdANP) : true;
            // The share applies only when the delivery state differs from the branch state.
            // ToUpper on both sides makes "sp" and "SP" compare equal.
            GeraExigeICMSDest &= movimento.EnderecoEntrega.Uf.ToUpper().isNotEquals(movimento.Filial.UF.ToUpper());

            // A second exclusion list. A CFOP in this list, in the first list or in the three
            // below makes the result false.
            List<int> exceptionCfop = new List<int>()
            {
                5414, 5415, 5451, 5452, 5501, 5502, 5504, 5505, 5554, 5657, 5663, 5666, 5901, 5904, 5905, 5908, 5910, 5911, 5912, 5914, 5915, 5917,
                5920, 5923, 5924, 5934, 6414, 6415, 6451, 6452, 6501, 6502, 6504, 6505, 6554, 6657, 6663, 6666, 6901, 6904, 6905, 6908, 6910, 6911,
                6912, 6914, 6915, 6917, 6920, 6923, 6924, 6934,
            };
            GeraExigeICMSDest &= exceptionCfop.notContains(CFOP);

            List<int> exceptionCfopVenda = new List<int>()
            {
                6552, 6922, 6929
            };
            GeraExigeICMSDest &= exceptionCfopVenda.notContains(CFOP);

            // The ICMS CST and the CSOSN are both checked against this list, so a match in either
            // field excludes the line.
            List<string> exceptionCst = new List<string>() { "40", "103", "41", "300", "400" };
            GeraExigeICMSDest &= !exceptionCst.Contains(ICMS_CST) && !exceptionCst.Contains(CSOSN);
            // Branches that opted into Simples never require the share here.
            GeraExigeICMSDest &= !movimento.Filial.OptanteSimples;
            return GeraExigeICMSDest;
        }
        #region Atribuições de aparência

        /// <summary>
        /// Appearance flag. In this code it is set only through setFlagColorForBaixaParcial.
        /// </summary>
        public bool PrintColorBaixaParcial { get; set; }

        /// <summary>
        /// True only when the operation has a partial write-off and this line has already moved
        /// stock (Efetivado_Estoque). Calling with false always clears the flag.
        /// </summary>
        public void setFlagColorForBaixaParcial(bool operacaoHasBaixaParcial) =>
            PrintColorBaixaParcial = operacaoHasBaixaParcial && this.Efetivado_Estoque;

        #endregion

        /// <summary>
        /// Maps the code in ICMS_CST to one letter for the cupom. The cases cover both two-digit
        /// CST codes and three-digit CSOSN-style codes. Example: "60" gives "F", "41" gives "N" and
        /// "30" gives "I". Any code not listed falls through to "T".
        /// </summary>
        public string getSituacaoTributariaCupom()
        {

            switch (this.ICMS_CST)
            {
                // Only "0" is matched here. A value stored as "00" reaches the default below,
                // which is also "T".
                case "0":
                    return "T";
                case "10":
                    return "T";
                case "20":
                    return "T";
                case "70":
                    return "T";
                case "90":
                    return "T";
                case "101":
                    return "T";
                case "102":
                    return "T";
                case "201":
                    return "T";
                case "202":
                    return "T";
                case "900":
                    return "T";
                case "30":
                    return "I";
                case "40":
                    return "I";
                case "50":
                    return "I";
                case "51":
                    return "I";
                case "103":
                    return "I";
                case "203":
                    return "I";
                case "300":
                    return "I";
                case "60":
                    return "F";
                case "500":
                    return "F";
                case "41":
                    return "N";
                case "400":
                    return "N";
            }

            // Default for every unlisted code, including null, since a switch on a null string
            // matches none of these constant cases.
            return "T";
        }

        /// <summary>
        /// Caps a discount at the product's maximum, and a maximum of zero or less means no cap.
        /// Example: current 15 with max 10 gives 10; current 5 with max 10 gives 5; current 15 with
        /// max 0 gives 15. A tie returns the same value either way.
        /// </summary>
        public static decimal getDescontoMaximoProduto(decimal descontoAtual, decimal descontoMaxProduto) =>
            descontoMaxProduto.isGreaterThanZero() && descontoAtual >= descontoMaxProduto
                ? descontoMaxProduto
                : descontoAtual;

        /// <summary>
        /// Each member's number equals the code that opens its Description, so casting a stored
        /// code to this enum selects the matching text. The literal 01 is just 1.
        /// </summary>
        public enum COD_CONT_SOCIAL_APURADA
        {
            [Description("01 - Contribuição não-cumulativa apurada a alíquota básica")]
            COD_01 = 01,

            [Description("02 - Contribuição não-cumulativa apurada a alíquotas diferenciadas")]
            COD_02 = 02,

            [Description("03 - Contribuição não-cumulativa apurada a alíquota por unidade de medida de produto")]
            COD_03 = 03,

            [Description("04 - Contribuição não-cumulativa apurada a alíquota básica – Atividade Imobiliária")]
            COD_04 = 04,

            [Description("31 - Contribuição apurada por substituição tributária")]
            COD_31 = 31,

            [Description("32 - Contribuição apurada por substituição tributária – Vendas à Zona Franca de Manaus")]
            COD_32 = 32,

            [Description("51 - Contribuição cumulativa apurada a alíquota básica")]
            COD_51 = 51,

            [Description("52 - Contribuição cumulativa apurada a alíquotas diferenciadas")]
            COD_52 = 52,

            [Description("53 - Contribuição cumulativa apurada a alíquota por unidade de medida de produto")]
            COD_53 = 53,

            [Description("54 - Contribuição cumulativa apurada a alíquota básica – Atividade Imobiliária")]
            COD_54 = 54,

            [Description("70 - Contribuição apurada da Atividade Imobiliária - RET")]
            COD_70 = 70,

            [Description("71 - Contribuição apurada de SCP – Incidência Não Cumulativa")]
            COD_71 = 71,

            [Description("72 - Contribuição apurada de SCP – Incidência Cumulativa")]
            COD_72 = 72,

            [Description("99 - Contribuição para o PIS/Pasep – Folha de Salários")]
            COD_99 = 99,
        }

        /// <summary>
        /// A public static field that is not readonly, so it is shared by every instance. Changing
        /// it at runtime affects all later readers across the program.
        /// </summary>
        public static int CasasDecimaisValorUnit = 10;

        #region Enumeradores de regras na tabela

        /// <summary>
        /// Kinds of movement line, each carrying the letter code stored for that kind as its
        /// Description. Most names are aliases equal to one of a small set of distinct values, so
        /// they compare equal. Converting such a value back to a name with ToString may return any
        /// of its aliases. Each alias carries the same Description as the member it equals, so the
        /// text found for a value does not depend on which alias is picked.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            [Description("K")]
            Combinado = COMBINADO,
            [Description("K")]
            COMBINAÇÃO = COMBINADO,
            // A service line carries the product-type code for services ("R").
            [Description("R")]
            Serviço = MedicaoEmprestimo,
            [Description("A")]
            ItemAdicional = ADICIONAL,
            [Description("S")]
            Normal = SAIDA,
            [Description("A")]
            A = ADICIONAL,
            [Description("A")]
            Adicional = ADICIONAL,
            [Description("O")]
            COMPLEMENTO_ITEM = ADICIONAL_CANCELADO,
            [Description("C")]
            Cancelado_ = CANCELADO,
            [Description("C")]
            CANCELAMENTO_FRETE = CANCELADO,
            [Description("E")]
            E = ENTRADA,
            [Description("S")]
            S = SAIDA,
            [Description("S")]
            PRODUTO = SAIDA,
            // The daily tax chart leaves out lines of this kind: the items cancelled in the sale.
            [Description("C")]
            Produto = CANCELADO,
            [Description("S")]
            VENDA = SAIDA,
            [Description("S")]
            Venda = SAIDA,
            [Description("S")]
            VENDA_ITEM = SAIDA,
            [Description("R")]
            Emprestimo = MedicaoEmprestimo,
            [Description("M")]
            ItemMovido = MOVIDO,
            [Description("J")]
            ITEMDEKITVENDA = KIT,
            [Description("J")]
            ITEMDEKITVENDAITEM = KIT,
            [Description("J")]
            ITEM_PAI = KIT,
            [Description("T")]
            ESTORNO_ITEM = ENTRADA_ESTORNADO,
            [Description("T")]
            ESTORNO_DEVOLUCAO_ITEM = ENTRADA_ESTORNADO,
            // A line related to a cancelled line's related one (an add-on's add-on) is cancelled
            // as COMPLEMENTO_ITEM cancels its parent, reversed as ESTORNO_ITEM reverses it.
            [Description("O")]
            CANCELAMENTO_FUNERAL_ITEM = ADICIONAL_CANCELADO,
            /// <summary>
            /// Has its own number outside the letter codes, and its Description is its own name.
            /// The other members numbered from 1001 upwards work the same way, apart from
            /// PROD_DADO_EM_EMPRESTIMO.
            /// </summary>
            [System.ComponentModel.Description("ESTORNO_FRETE_ITEM")]
            ESTORNO_FRETE_ITEM = 1001,
            [Description("T")]
            ESTORNO_FUNERAL_ITEM = ENTRADA_ESTORNADO,
            [System.ComponentModel.Description("FRETE_PRODUTO")]
            FRETE_PRODUTO = 1003,
            // Undoing a cancel gives a related line back the live kind of those cancelled kinds.
            [Description("A")]
            FUNERAL_PRODUTO = ADICIONAL,
            [Description("A")]
            OUTRAS_DESPESAS = ADICIONAL,
            // A line's inputs are stored 'I', whatever their stock handling.
            [Description("I")]
            INSUMO_BAIXAR_ESTOQUE = INDUSTRIA,
            [Description("I")]
            INSUMO_CORTESIA = INDUSTRIA,
            [Description("I")]
            INSUMO_SEM_CONTROLE_ESTOQUE = INDUSTRIA,
            /// <summary>
            /// Has its own value 1009 but is described "S" like SAIDA. Code that matches on the
            /// letter treats it as SAIDA, while numeric comparisons keep the two apart.
            /// </summary>
            [System.ComponentModel.Description("S")]
            PROD_DADO_EM_EMPRESTIMO = 1009,
            [System.ComponentModel.Description("PROD_ENTREGUE_POR_EMPRESTIMO")]
            PROD_ENTREGUE_POR_EMPRESTIMO = 1010,
            [System.ComponentModel.Description("ITEM_EMPRESTIMO_ORIGINAL_EDICAO")]
            ITEM_EMPRESTIMO_ORIGINAL_EDICAO = 1011,
            [System.ComponentModel.Description("PedidoNaoPermitido")]
            PedidoNaoPermitido = 1012,
            [Description("C")]
            Valor1_Valor2_Valor3_Desconto_Acrescimo_Servico_Comissao_e_Gorjeta = CANCELADO,
            [Description("C")]
            CANCELAMENTO_ITEM = CANCELADO,
            /// <summary>
            /// The members from here to CanceladoConferenciaSaida are the distinct codes that the
            /// aliases above and below refer to.
            /// </summary>
            [Description("E")]
            ENTRADA = 69,
            [Description("I")]
            INDUSTRIA = 73,
            [Description("S")]
            SAIDA = 83,
            [Description("P")]
            PERDA = 80,
            [Description("C")]
            CANCELADO = 67,
            [Description("A")]
            ADICIONAL = 65,
            [Description("D")]
            INDUSTRIA_CANCELADO = 68,
            [Description("M")]
            MOVIDO = 77,
            [Description("L")]
            INDUSTRIA_MOVIDO = 76,
            [Description("O")]
            ADICIONAL_CANCELADO = 79,
            [Description("N")]
            ADICIONAL_MOVIDO = 78,
            [Description("T")]
            ENTRADA_ESTORNADO = 84,
            [Description("B")]
            SAIDA_BAIXA_MANUAL = 66,
            [Description("K")]
            COMBINADO = 75,
            [Description("Q")]
            COMBINADO_CANCELADO = 81,
            [Description("Y")]
            COMBINADO_MOVIDO = 89,
            [Description("J")]
            KIT = 74,
            [Description("X")]
            KIT_CANCELADO = 88,
            [Description("W")]
            KIT_MOVIDO = 87,
            [Description("G")]
            BUG_EXCEPTION = 71,
            [Description("R")]
            MedicaoEmprestimo = 82,
            [Description("V")]
            ConferenciaEntrada = 86,
            [Description("U")]
            ConferenciaSaida = 85,
            [Description("Z")]
            CanceladoConferenciaEntrada = 90,
            [Description("F")]
            CanceladoConferenciaSaida = 70,
            // The names the older upgrade steps use for the same codes.
            [Description("S")]
            Saida = SAIDA,
            [Description("E")]
            Entrada = ENTRADA,
            [Description("I")]
            Inventario = INDUSTRIA,
            [Description("A")]
            Ajuste = ADICIONAL,
            /// <summary>
            /// These two are the only two-letter descriptions in the enum. Each has its own number,
            /// not an alias.
            /// </summary>
            [Description("AE")]
            AjusteComplementarEntrada = 91,
            [Description("AS")]
            AjusteComplementarSaida = 72,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("I")]
            Formacao_de_Produto = INDUSTRIA,
            [System.ComponentModel.Description("Z")] Inativo_Entrada = CanceladoConferenciaEntrada,
            [System.ComponentModel.Description("F")] Inativo_Saida = CanceladoConferenciaSaida,
            [System.ComponentModel.Description("I")] Elaborado = INDUSTRIA,
            [System.ComponentModel.Description("C")] Exclusao = CANCELADO,
            [System.ComponentModel.Description("S")] Bonificado = SAIDA,
            [System.ComponentModel.Description("C")] Cancelado = CANCELADO,
            [System.ComponentModel.Description("C")] EXCLUIDO = CANCELADO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("E")] ENTRADA_DESEMISSAO_CUPOM = ENTRADA,
            [System.ComponentModel.Description("S")] MovDEstoqueSaida = SAIDA,
            [System.ComponentModel.Description("E")] Pedido = ENTRADA,
            [System.ComponentModel.Description("ProdutoNaoCadastrado")] ProdutoNaoCadastrado = 1014,
            [System.ComponentModel.Description("S")] ORDEM_SERVICO = SAIDA,
            [System.ComponentModel.Description("S")] VENDA_ENTREGA = SAIDA,
            [System.ComponentModel.Description("S")] P_SAIDA = SAIDA,
            [System.ComponentModel.Description("C")] TROCA = CANCELADO,
            [System.ComponentModel.Description("S")] DEVOLUCAO_VENDA_XPF = SAIDA,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("K")] B = COMBINADO,
            [System.ComponentModel.Description("K")] ITEM_CONBINADO = COMBINADO,
            /// <summary>
            /// The only member with no Description attribute, and one of the few with a value of
            /// its own.
            /// </summary>
            ITEM_OFERTADO = 902,
            /// <summary>
            /// Aliases may chain: this one goes through CANCELAMENTO_ITEM to CANCELADO. COMBINACAO
            /// reaches COMBINADO through Combinado, and ITEM_KIT reaches KIT through
            /// ITEMDEKITVENDAITEM.
            /// </summary>
            [System.ComponentModel.Description("C")] CANCELAMENTO = CANCELAMENTO_ITEM,
            [System.ComponentModel.Description("K")] COMBINACAO = Combinado,
            [System.ComponentModel.Description("J")] ITEM_KIT = ITEMDEKITVENDAITEM,
            // The names the PDV's callers use
            [System.ComponentModel.Description("S")] MANUAL = SAIDA
        }

        #endregion

        /// <summary>
        /// Turns off both commission flags and zeroes all four commission amounts.
        /// setComissaoByOperacao sets them again from an operation.
        /// </summary>
        public void resetComissaoGeral()
        {
            this.Calcula_Comissao = this.SomaComissao = false;
            this.Comissao = this.ComissaoVendedor2 = this.ValorComissaoComissionado1 = this.ValorComissaoComissionado2 = 0;
        }

        /// <summary>
        /// The operation's two commission flags are copied before the calculations run, so both
        /// calculations see the new flags. The commissioned-person amounts are computed after the
        /// seller amounts.
        /// </summary>
        public void setComissaoByOperacao(Operacao novaOperacao)
        {
            Calcula_Comissao = novaOperacao.Comissao;
            SomaComissao = novaOperacao.TotalSomaComissao;
            //Agora gera comissão baseado no tipo do Produto
            calcComissao(getPercComissaoByProdutoTipo, getPercentualComissaoByProdutoTipoVendedor2());
            calcComissaoComissionado();
        }

        /// <summary>
        /// Private backing values. Only the lower-case public properties raise change
        /// notifications, so assigning these directly updates the value without telling bindings.
        /// </summary>
        private bool IsDesmembrarMesa { get; set; }
        private decimal QtdeDesmembrado { get; set; }
        public bool isDesmembrarMesa
        {
            get => IsDesmembrarMesa;
            set
            {
                IsDesmembrarMesa = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(isDesmembrarMesa)));
            }
        }
        public decimal qtdeDesmembrado
        {
            get => QtdeDesmembrado;
            set
            {
                QtdeDesmembrado = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(qtdeDesmembrado)));
                // The formatted text depends on the quantity, so listeners of
                // getStrQtdeDesmembrado are notified as well.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(getStrQtdeDesmembrado)));
            }
        }
        /// <summary>
        /// Formatted with the product's quantity mask, so it needs Produto to be set. It reads the
        /// same backing value as qtdeDesmembrado.
        /// </summary>
        public string getStrQtdeDesmembrado => this.QtdeDesmembrado.ToString(this.Produto.getMaskQtde);
        /// <summary>
        /// True whenever Tipo differs from the description text of TIPO.CANCELADO. Other cancelled
        /// kinds, such as KIT_CANCELADO with "X", still count as not cancelled here.
        /// </summary>
        public bool isNotCanceladoTile => this.Tipo.isNotEquals(TIPO.CANCELADO.toStringDescription());

        #region IBSMonofasico - Campos para cálculo do remanescente do produto
        /// <summary>
        /// Each setter in this region stores the rate and then recomputes the paired amount from
        /// Qtde and that rate with calcSomaPercValor, passing 2 as the second argument. Only
        /// assignment through these properties recomputes; writing adRemIbs directly leaves
        /// vIbsMono as it was.
        /// </summary>
        public decimal adRemIbsMonoPadraoRecalculaValor
        {
            get => this.adRemIbs;
            set
            {
                this.adRemIbs = value;
                this.vIbsMono = Qtde.calcSomaPercValor(this.adRemIbs, 2);
            }
        }

        public decimal adRemCbsMonoPadraoRecalculaValor
        {
            get => this.adRemCbs;
            set
            {
                this.adRemCbs = value;
                this.vCbsMono = Qtde.calcSomaPercValor(this.adRemCbs, 2);
            }
        }

        public decimal adRemIbsMonoRetenRecalculaValor
        {
            get => this.adRemIbsReten;
            set
            {
                this.adRemIbsReten = value;
                this.vIbsMonoReten = Qtde.calcSomaPercValor(this.adRemIbsReten, 2);
            }
        }

        public decimal adRemCbsMonoRetenRecalculaValor
        {
            get => this.adRemCbsReten;
            set
            {
                this.adRemCbsReten = value;
                this.vCbsMonoReten = Qtde.calcSomaPercValor(this.adRemCbsReten, 2);
            }
        }

        public decimal adRemIbsMonoRetRecalculaValor
        {
            get => this.adRemIbsRet;
            set
            {
                this.adRemIbsRet = value;
                this.vIbsMonoRet = Qtde.calcSomaPercValor(this.adRemIbsRet, 2);
            }
        }

        public decimal adRemCbsMonoRetRecalculaValor
        {
            get => this.adRemCbsRet;
            set
            {
                this.adRemCbsRet = value;
                this.vCbsMonoRet = Qtde.calcSomaPercValor(this.adRemCbsRet, 2);
            }
        }

        /// <summary>
        /// Here a difference rate, not an ad rem amount, feeds the same Qtde-based formula to
        /// produce vIbsMonoDif.
        /// </summary>
        public decimal pDifMonoIbsRecalculaValor
        {
            get => this.pDifMonoIbs;
            set
            {
                this.pDifMonoIbs = value;
                this.vIbsMonoDif = Qtde.calcSomaPercValor(this.pDifMonoIbs,2);
            }
        }
        public decimal pDifMonoCbsRecalculaValor
        {
            get => this.pDifMonoCbs;
            set
            {
                this.pDifMonoCbs = value;
                this.vCbsMonoDif = Qtde.calcSomaPercValor(this.pDifMonoCbs, 2);
            }
        }
        #endregion

        #region IBS UF
        /// <summary>
        /// Computes the full amount from vBcIbsCbs and pIbsUf. When a deferral rate is set, the
        /// deferred part (base × rate × deferral, each rate through toPercent) is stored in
        /// vDifIbsUf and subtracted. Example, if toPercent divides by 100 and calcSomaPercValor
        /// gives base × rate / 100: base 1000, rate 10 and deferral 40 give 100 in full, 40
        /// deferred, and vIbsUf 60. With a zero deferral the subtraction is skipped and vDifIbsUf
        /// keeps whatever it held.
        /// </summary>
        public void calculaValorIbsUf()
        {
            this.vIbsUf = this.vBcIbsCbs.calcSomaPercValor(this.pIbsUf);
            if (this.pDifIbsUf.isGreaterThanZero())
            {
                this.vDifIbsUf = this.vBcIbsCbs * this.pIbsUf.toPercent() * this.pDifIbsUf.toPercent();
                this.vIbsUf -= this.vDifIbsUf;
            }
        }
        /// <summary>
        /// The rate and deferral setters both rerun calculaValorIbsUf, so either order of
        /// assignment ends with matching amounts.
        /// </summary>
        public decimal pIbsUfRecalculaValor
        {
            get => this.pIbsUf;
            set
            {
                this.pIbsUf = value;
                this.calculaValorIbsUf();
            }
        }
        public decimal pDifIbsUfRecalculaValor
        {
            get => this.pDifIbsUf;
            set
            {
                this.pDifIbsUf = value;
                this.calculaValorIbsUf();
            }
        }
        /// <summary>
        /// Stores the reduction and derives the effective rate pAliqIbsUf = pIbsUf × (1 − reduction
        /// through toPercent). It then recomputes vIbsUf from that rate, with no deferral
        /// subtraction, and leaves vDifIbsUf untouched. Set pIbsUf first, because the effective
        /// rate uses the current pIbsUf. A later rate or deferral assignment rebuilds vIbsUf from
        /// the unreduced rate. Example: rate 10 and reduction 60 give 4 if toPercent divides by
        /// 100.
        /// </summary>
        public decimal pRedAliqIbsUfRecalculaValor
        {
            get => this.pRedAliqIbsUf;
            set
            {
                this.pRedAliqIbsUf = value;
                this.pAliqIbsUf = this.pIbsUf * (decimal.One - this.pRedAliqIbsUf.toPercent());
                this.vIbsUf = this.vBcIbsCbs.calcSomaPercValor(this.pAliqIbsUf);
            }
        }
        #endregion

        #region IBS Mun
        /// <summary>
        /// Same steps as calculaValorIbsUf, applied to the municipal rate, deferral and amounts
        /// over the same shared base vBcIbsCbs.
        /// </summary>
        public void calculaValorIbsMun()
        {
            this.vIbsMun = this.vBcIbsCbs.calcSomaPercValor(this.pIbsMun);
            if (this.pDifIbsMun.isGreaterThanZero())
            {
                this.vDifIbsMun = this.vBcIbsCbs * this.pIbsMun.toPercent() * this.pDifIbsMun.toPercent();
                this.vIbsMun -= this.vDifIbsMun;
            }
        }
        public decimal pIbsMunRecalculaValor
        {
            get => this.pIbsMun;
            set
            {
                this.pIbsMun = value;
                this.calculaValorIbsMun();
            }
        }
        public decimal pDifIbsMunRecalculaValor
        {
            get => this.pDifIbsMun;
            set
            {
                this.pDifIbsMun = value;
                this.calculaValorIbsMun();
            }
        }
        /// <summary>
        /// Same rule as the state reduction setter: this result holds only until pIbsMun or
        /// pDifIbsMun is set again through its recalculating property.
        /// </summary>
        public decimal pRedAliqIbsMunRecalculaValor
        {
            get => this.pRedAliqIbsMun;
            set
            {
                this.pRedAliqIbsMun = value;
                this.pAliqIbsMun = this.pIbsMun * (decimal.One - this.pRedAliqIbsMun.toPercent());
                this.vIbsMun = this.vBcIbsCbs.calcSomaPercValor(this.pAliqIbsMun);
            }
        }
        #endregion

        #region CBS
        /// <summary>
        /// Same steps as the IBS calculations, applied to CBS over the shared base.
        /// </summary>
        public void calculaValorCbs()
        {
            this.vCbs = this.vBcIbsCbs.calcSomaPercValor(this.pCbs);
            if (this.pDifCbs.isGreaterThanZero())
            {
                this.vDifCbs = this.vBcIbsCbs * this.pCbs.toPercent() * this.pDifCbs.toPercent();
                this.vCbs -= this.vDifCbs;
            }
        }
        public decimal pCbsRecalculaValor
        {
            get => this.pCbs;
            set
            {
                this.pCbs = value;
                this.calculaValorCbs();
            }
        }
        public decimal pDifCbsRecalculaValor
        {
            get => this.pDifCbs;
            set
            {
                this.pDifCbs = value;
                this.calculaValorCbs();
            }
        }
        /// <summary>
        /// Same rule as the IBS reduction setters. A later pCbsRecalculaValor or
        /// pDifCbsRecalculaValor assignment replaces vCbs with the unreduced result.
        /// </summary>
        public decimal pRedAliqCbsRecalculaValor
        {
            get => this.pRedAliqCbs;
            set
            {
                this.pRedAliqCbs = value;
                this.pAliqCbs = this.pCbs * (decimal.One - this.pRedAliqCbs.toPercent());
                this.vCbs = this.vBcIbsCbs.calcSomaPercValor(this.pAliqCbs);
            }
        }
        #endregion
    }

    /// <summary>
    /// A flattened view of one movement line with its movement, product and related objects.
    /// Serializable marks it for .NET serialization, which also requires every object it holds to
    /// be serializable.
    /// </summary>
    [Serializable]
    public class Movimento_ProdutoWrapper
    {
        public Guid Ide { get; set; }
        public Movimento_Produto Movimento_Produto { get; set; }
        public Movimento_Produto Movimento_Produto_Relacionado_Pai { get; set; }
        public Movimento Movimento { get; set; }
        public MovimentoEmprestimoAcerto MovimentoEmprestimoAcerto { get; set; }
        public MovimentoEmprestimo MovimentoEmprestimo { get; set; }
        /// <summary>
        /// Reads and writes the code on the line's product, creating an empty Produto first when
        /// none is set. The creation goes through the Produto property, so it lands in
        /// Movimento_Produto.Produto.
        /// </summary>
        public string Produto__Codigo
        {
            get
            {
                if (this.Produto == null)
                    this.Produto = new Produto();
                return this.Produto.Codigo;
            }
            set
            {
                if (this.Produto == null)
                    this.Produto = new Produto();
                this.Produto.Codigo = value;
            }
        }
        /// <summary>
        /// Pure pass-through to Movimento_Produto.Produto. It needs Movimento_Produto to be
        /// non-null, which the constructor provides.
        /// </summary>
        public Produto Produto
        {
            get
            {
                return this.Movimento_Produto.Produto;
            }
            set
            {
                this.Movimento_Produto.Produto = value;
            }
        }
        /// <summary>
        /// The getter assumes Movimento is set and creates an empty Cli_For on read. The setter
        /// creates Movimento when it is missing.
        /// </summary>
        public Cli_For Fornecedor
        {
            get
            {
                if (this.Movimento.Cli_For == null)
                    this.Movimento.Cli_For = new Cli_For();
                return this.Movimento.Cli_For;
            }
            set
            {
                if (this.Movimento == null)
                    this.Movimento = new Movimento();
                this.Movimento.Cli_For = value;
            }
        }
        /// <summary>
        /// The same Cli_For object as Fornecedor, but read without creating it, so this can return
        /// null.
        /// </summary>
        public Cli_For Cliente
        {
            get => this.Movimento.Cli_For;
            set => this.Movimento.Cli_For = value;
        }
        /// <summary>
        /// Plain values with no link to the line; nothing in this class computes them.
        /// </summary>
        public decimal Saldo_Anterior { get; set; }
        public decimal Saldo_Final { get; set; }

        /// <summary>
        /// Saldo_Anterior formatted with the product's quantity mask. The private setter discards
        /// any value, so a serializer or binding that writes this property changes nothing.
        /// </summary>
        public string getSaldo_Anterior
        {
            get { return Saldo_Anterior.ToString(this.Movimento_Produto.Produto.getMaskQtde); }
            private set { }
        }

        public string getSaldo_Final
        {
            get { return Saldo_Final.ToString(this.Movimento_Produto.Produto.getMaskQtde); }
            private set { }
        }
        public Funcionario Vendedor
        {
            get
            {
                return this.Movimento_Produto.Vendedor;
            }
            set
            {
                this.Movimento_Produto.Vendedor = value;
            }
        }
        /// <summary>
        /// The getter assumes Vendedor is set and creates and stores an empty CaixaPadrao when it
        /// is missing. The setter creates Vendedor when it is missing.
        /// </summary>
        public Caixa Vendedor__Caixa_Padrao
        {
            get
            {
                if (this.Movimento_Produto.Vendedor.CaixaPadrao == null)
                    this.Movimento_Produto.Vendedor.CaixaPadrao = new Caixa();
                return this.Movimento_Produto.Vendedor.CaixaPadrao;
            }
            set
            {
                if (this.Movimento_Produto.Vendedor == null)
                    this.Movimento_Produto.Vendedor = new Funcionario();
                this.Movimento_Produto.Vendedor.CaixaPadrao = value;
            }
        }
        public Funcionario Funcionario_Cancelado
        {
            get
            {
                return this.Movimento_Produto.Cancelado_FuncionarioObj;
            }
            set
            {
                this.Movimento_Produto.Cancelado_FuncionarioObj = value;
            }
        }
        public UnidadeMedida Unidade
        {
            get
            {
                return this.Movimento_Produto.Produto.Unidade;
            }
            set
            {
                this.Movimento_Produto.Produto.Unidade = value;
            }
        }
        public ProdutoComposicao Composicao
        {
            get
            {
                return this.Movimento_Produto.Composicao;
            }
            set
            {
                this.Movimento_Produto.Composicao = value;
            }
        }
        /// <summary>
        /// Creates an empty composition on read or write when none exists, so the list returned or
        /// replaced is always the composition's own Insumos.
        /// </summary>
        public List<ProdutoInsumo> Insumos
        {
            get
            {
                if (this.Movimento_Produto.Composicao == null)
                    this.Movimento_Produto.Composicao = new ProdutoComposicao();
                return this.Movimento_Produto.Composicao.Insumos;
            }
            set
            {
                if (this.Movimento_Produto.Composicao == null)
                    this.Movimento_Produto.Composicao = new ProdutoComposicao();
                this.Movimento_Produto.Composicao.Insumos = value;
            }
        }
        /// <summary>
        /// The getter stores a new empty grade on the product when none is selected. The setter
        /// ignores null, so a selected grade cannot be cleared through here. Both need Produto to
        /// be set.
        /// </summary>
        public ProdutoGrade Grade
        {
            get
            {
                if (this.Produto.SelectedGrade == null)
                    this.Produto.SelectedGrade = new ProdutoGrade();
                return this.Produto.SelectedGrade;
            }
            set
            {
                if (value != null) this.Produto.SelectedGrade = value;
            }
        }
        /// <summary>
        /// When there is no selected grade or no size, the getter returns a new Tamanho that is not
        /// stored, so edits made to it are lost. The setter does nothing when no grade is selected.
        /// Cor below works the same way.
        /// </summary>
        public Tamanho Tamanho
        {
            get
            {
                var tamanho = this.Produto.SelectedGrade == null ? new Tamanho() : this.Produto.SelectedGrade.Tamanho ?? new Tamanho();

                return tamanho;
            }
            set
            {
                if (this.Produto.SelectedGrade != null) this.Produto.SelectedGrade.Tamanho = value;
            }
        }
        public Cor Cor
        {
            get
            {
                Cor cor;

                if (this.Produto.SelectedGrade == null)
                    cor = new Cor();
                else
                    cor = this.Produto.SelectedGrade.Cor ?? new Cor();

                return cor;
            }
            set
            {
                if (this.Produto.SelectedGrade != null) this.Produto.SelectedGrade.Cor = value;
            }
        }
        /// <summary>
        /// From here on, getters create and store an empty child object on the product when it is
        /// missing, so edits to the returned object persist. Setters create Produto when it is
        /// missing, while getters assume it is set.
        /// </summary>
        public Classe Classe
        {
            get
            {
                if (this.Movimento_Produto.Produto.objClasse == null)
                    this.Movimento_Produto.Produto.objClasse = new Classe();
                return this.Movimento_Produto.Produto.objClasse;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.objClasse = value;
            }
        }
        public Subclasse Subclasse
        {
            get
            {
                if (this.Movimento_Produto.Produto.objSubclasse == null)
                    this.Movimento_Produto.Produto.objSubclasse = new Subclasse();
                return this.Movimento_Produto.Produto.objSubclasse;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.objSubclasse = value;
            }
        }
        public Grupo Grupo
        {
            get
            {
                if (this.Movimento_Produto.Produto.objGrupo == null)
                    this.Movimento_Produto.Produto.objGrupo = new Grupo();
                return this.Movimento_Produto.Produto.objGrupo;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.objGrupo = value;
            }
        }
        public Familia Familia
        {
            get
            {
                if (this.Movimento_Produto.Produto.objFamilia == null)
                    this.Movimento_Produto.Produto.objFamilia = new Familia();
                return this.Movimento_Produto.Produto.objFamilia;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.objFamilia = value;
            }
        }
        public Classificacao_Mercadologica Classificacao_Mercadologica
        {
            get
            {
                if (this.Movimento_Produto.Produto.Classificacao_Mercadologica == null)
                    this.Movimento_Produto.Produto.Classificacao_Mercadologica = new Classificacao_Mercadologica();
                return this.Movimento_Produto.Produto.Classificacao_Mercadologica;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.Classificacao_Mercadologica = value;
            }
        }
        public Cest Cest
        {
            get
            {
                if (this.Movimento_Produto.Produto.CESTobj == null)
                    this.Movimento_Produto.Produto.CESTobj = new Cest();
                return this.Movimento_Produto.Produto.CESTobj;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.CESTobj = value;
            }
        }
        public Marca Marca
        {
            get
            {
                if (this.Movimento_Produto.Produto.objMarca == null)
                    this.Movimento_Produto.Produto.objMarca = new Marca();
                return this.Movimento_Produto.Produto.objMarca;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.objMarca = value;
            }
        }
        public Area_Impressao Area_Impressao
        {
            get
            {
                if (this.Movimento_Produto.Produto.Area_Impressao == null)
                    this.Movimento_Produto.Produto.Area_Impressao = new Area_Impressao();
                return this.Movimento_Produto.Produto.Area_Impressao;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.Area_Impressao = value;
            }
        }
        /// <summary>
        /// Read-only and creates nothing, so it can return null.
        /// </summary>
        public Foto Foto
        {
            get
            {
                return this.Movimento_Produto.Produto.FotoPrincipal;
            }
        }
        public List<Produto_Comissao> Comissoes
        {
            get
            {
                if (this.Movimento_Produto.Produto.Comissoes == null)
                    this.Movimento_Produto.Produto.Comissoes = new List<Produto_Comissao>();
                return this.Movimento_Produto.Produto.Comissoes;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.Comissoes = value;
            }
        }
        public List<ProdutoPreco> Precos
        {
            get
            {
                if (this.Movimento_Produto.Produto.Precos == null)
                    this.Movimento_Produto.Produto.Precos = new List<ProdutoPreco>();
                return this.Movimento_Produto.Produto.Precos;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.Precos = value;
            }
        }
        public List<Produto_Fornecedores> Fornecedores
        {
            get
            {
                if (this.Movimento_Produto.Produto.Fornecedores == null)
                    this.Movimento_Produto.Produto.Fornecedores = new List<Produto_Fornecedores>();
                return this.Movimento_Produto.Produto.Fornecedores;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.Fornecedores = value;
            }
        }

        /// <summary>
        /// An independent list, unlike Promocao, which lives on the product. The constructor leaves
        /// it null.
        /// </summary>
        public List<Produto_PromocaoWrapper> Produto_PromocaoWrapper { get; set; }
        public List<ProdutoPromocao> Promocao
        {
            get
            {
                if (this.Movimento_Produto.Produto.Promocao == null)
                    this.Movimento_Produto.Produto.Promocao = new List<ProdutoPromocao>();
                return this.Movimento_Produto.Produto.Promocao;
            }
            set
            {
                if (this.Movimento_Produto.Produto == null)
                    this.Movimento_Produto.Produto = new Produto();
                this.Movimento_Produto.Produto.Promocao = value;
            }
        }
        /// <summary>
        /// Pass-through in both directions with no null handling.
        /// </summary>
        public ClasseImposto Classe_Imposto
        {
            get
            {
                return this.Movimento_Produto.Produto.ClasseImposto;
            }
            set
            {
                this.Movimento_Produto.Produto.ClasseImposto = value;
            }
        }
        public Transferencia Transferencia { get; set; }
        /// <summary>
        /// Returns the movement's sequence, or the transfer's sequence when the movement is a
        /// transfer. The constructor's empty Transferencia keeps the second branch from reading
        /// through null.
        /// </summary>
        public int getSequenciaOrTransf
        {
            get
            {
                if (this.Movimento.isNotTransferencia())
                    return this.Movimento.Sequencia;
                else
                    return this.Transferencia.Sequencia;
            }
        }
        /// <summary>
        /// Builds "sequence - date - product code" with a trailing space. The date uses the current
        /// culture's short date pattern.
        /// </summary>
        public string getStrDataAndSequenciaForGourmet =>
            string.Format("{0} - {1} - {2} ", this.Movimento.Sequencia, this.Movimento.Data.ToShortDateString(), this.Produto.Codigo);
        /// <summary>
        /// The getter creates and stores an empty Movimento_Mesa when it is missing. The setter
        /// then replaces it with the given value, null included.
        /// </summary>
        public Movimento_Mesa Movimento_Mesa
        {
            get
            {
                if (this.Movimento.Movimento_Mesa == null)
                    this.Movimento.Movimento_Mesa = new Movimento_Mesa();
                return this.Movimento.Movimento_Mesa;
            }
            set
            {
                if (this.Movimento.Movimento_Mesa == null)
                    this.Movimento.Movimento_Mesa = new Movimento_Mesa();
                this.Movimento.Movimento_Mesa = value;
            }
        }
        /// <summary>
        /// Both directions create Movimento_Mesa when it is missing, so a Mesa can be read or set
        /// before any table movement exists.
        /// </summary>
        public Mesa Mesa
        {
            get
            {
                if (this.Movimento.Movimento_Mesa == null)
                    this.Movimento.Movimento_Mesa = new Movimento_Mesa();
                return this.Movimento.Movimento_Mesa.Mesa;
            }
            set
            {
                if (this.Movimento.Movimento_Mesa == null)
                    this.Movimento.Movimento_Mesa = new Movimento_Mesa();
                this.Movimento.Movimento_Mesa.Mesa = value;
            }
        }

        /// <summary>
        /// Plain values kept apart from Movimento_Produto and Movimento; nothing here keeps them in
        /// sync.
        /// </summary>
        public decimal Quantidade { get; set; }
        public decimal Valor_Final { get; set; }
        public DateTime Data_Movimento { get; set; }
        public int Sequencia_Movimento { get; set; }
        public List<Movimento_Produto> Relacionados { get; set; }
        public MedicaoItem MedicaoItem { get; set; }
        /// <summary>
        /// Builds every referenced object up front, so properties that reach into Movimento,
        /// Movimento_Produto, Transferencia and the loan objects start from real instances. Ide
        /// stays Guid.Empty and Produto_PromocaoWrapper stays null until a caller sets them.
        /// </summary>
        public Movimento_ProdutoWrapper()
        {
            this.Movimento = new Movimento();
            this.Movimento_Produto = new Movimento_Produto();
            this.Relacionados = new List<Movimento_Produto>();
            this.MedicaoItem = new MedicaoItem();
            Transferencia = new Transferencia();
            Movimento_Produto_Relacionado_Pai = new Movimento_Produto();
            this.MovimentoEmprestimoAcerto = new MovimentoEmprestimoAcerto();
            this.MovimentoEmprestimo = new MovimentoEmprestimo();
        }
    }
}

/*
 * Holds one product line of a stock movement as flat fields for SPED and SINTEGRA output, and
 * derives report values from those fields when asked: discount totals and tax base, PIS/COFINS
 * contribution codes, CST/CSOSN strings, corrected CFOPs, SINTEGRA exempt, other and credit
 * values, and single-phase ICMS quantities and amounts. Derived members are computed properties or
 * methods with no caching, so each read reflects the current field values. Several of them read
 * the logged-in branch through Login.get.Filial, so that session state must be set before they are
 * read. An instance can also hold child lines of its own type in its lists, and lines are
 * classified by comparing Tipo with enum description strings.
 */
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Sped.ViewModel
{
    public class MovimentoProdutoSpedViewModel
    {
        #region Atributos

        public System.Guid Ide { get; set; }
        public System.Guid Movimento__Ide { get; set; }
        public System.String Tipo { get; set; }
        public System.Decimal Qtde { get; set; }
        public System.Decimal ValorTotal { get; set; }
        public System.Decimal ValorSeguro { get; set; }
        public System.Decimal DescValor { get; set; }
        public System.Decimal Valor_Final { get; set; }
        public System.Decimal ValorPromocao { get; set; }
        public System.Decimal FormaPagamentoDesconto { get; set; }
        public System.Decimal PercCredICMS { get; set; }
        public System.Decimal ValorCredICMS { get; set; }
        public System.String Complemento { get; set; }
        public System.Int32 Cfop { get; set; }
        public System.Decimal vFCP { get; set; }
        public System.Decimal vICMSUFDest { get; set; }
        public System.Decimal vICMSUFRemet { get; set; }
        public System.String Csosn { get; set; }
        public System.String IcmsCst { get; set; }
        public System.Decimal Base_ICMS { get; set; }
        public System.Decimal ICMS_Perc { get; set; }
        public System.Decimal pFCP { get; set; }
        public System.Decimal Valor_ICMS { get; set; }
        public System.String IPI_CST { get; set; }
        public System.String PIS_CST { get; set; }
        public System.String COFINS_CST { get; set; }
        public System.Decimal Base_PIS { get; set; }
        public System.Decimal PIS_Perc { get; set; }
        public System.Decimal Valor_PIS { get; set; }
        public System.Decimal Base_COFINS { get; set; }
        public System.Decimal COFINS_Perc { get; set; }
        public System.Decimal Valor_COFINS { get; set; }
        public System.Decimal Valor_ICMS_ST { get; set; }
        public System.Decimal pFCPST { get; set; }
        public System.Decimal vFCPST { get; set; }
        public System.Decimal Base_ICMS_ST { get; set; }
        public System.Decimal ICMS_Perc_ST { get; set; }
        public System.Decimal Base_IPI { get; set; }
        public System.Decimal Valor_IPI { get; set; }
        public System.Decimal pRedBC { get; set; }
        public System.Int32 OrigemMercadoria { get; set; }
        public ProdutoSpedViewModel Produto { get; set; }
        /// <summary>
        /// Creates an empty ProdutoSpedViewModel when Produto is null, on both get and set, so this
        /// flat property can be read or written without a null Produto.
        /// </summary>
        public System.String Produto__Codigo
        {
            get
            {
                if (this.Produto == null)
                    this.Produto = new ProdutoSpedViewModel();

                return this.Produto.Codigo;
            }
            set
            {
                if (this.Produto == null)
                    this.Produto = new ProdutoSpedViewModel();

                this.Produto.Codigo = value;
            }
        }
        /// <summary>
        /// Unlike Produto__Codigo, this goes straight to Produto with no null check, so it needs
        /// Produto to exist; the constructor assigns Produto__Codigo first, which creates Produto
        /// before this setter runs.
        /// </summary>
        public System.Guid Produto__Ide { get { return this.Produto.Ide; } set { this.Produto.Ide = value; } }
        public System.Guid Relacionado__Ide { get; set; }
        public System.DateTime EfetivadoEstoqueData { get; set; }
        public System.Int32 Linha { get; set; }
        public System.String DctfNatRecPIS { get; set; }
        public System.String NatRecPisCofins { get; set; }
        public System.String DctfNatRecCofins { get; set; }
        /// <summary>
        /// A non-empty NatRecPisCofins overrides the PIS-specific DctfNatRecPIS; getNatRecCofins
        /// applies the same precedence to DctfNatRecCofins.
        /// </summary>
        public System.String getNatRecPis => NatRecPisCofins.isEmpty() ? DctfNatRecPIS : NatRecPisCofins;
        public System.String getNatRecCofins => NatRecPisCofins.isEmpty() ? DctfNatRecCofins : NatRecPisCofins;
        public System.Decimal ValorOutro { get; set; }
        public System.Decimal ValorIcmsStRet { get; set; }
        public System.Decimal BaseIcmsStRet { get; set; }
        public System.Decimal IcmsPercStRet { get; set; }
        // Monofásico
        public System.Decimal AdRemIcmsMonofasico { get; set; }
        public System.Decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }
        public System.Decimal PercentualDiferimentoMonofasico { get; set; }
        public System.Decimal AdRemIcmsMonofasicoRetido { get; set; }
        public System.Decimal AdRemIcmsMonofasicoReducao { get; set; }
        #endregion Atributos

        #region Construtor

        /// <summary>
        /// Gives strings String.Empty and numbers zero, so checks such as PIS_CST.Equals,
        /// IcmsCst.Length and Tipo.Equals find a non-null value on a fresh instance. Perc_IPI and
        /// IndiceComplemento are not set here and keep their declared defaults.
        /// </summary>
        public MovimentoProdutoSpedViewModel()
        {
            this.Ide = System.Guid.Empty;
            this.Movimento__Ide = System.Guid.Empty;
            this.Tipo = System.String.Empty;
            this.Qtde = 0;
            this.ValorTotal = 0;
            this.ValorSeguro = 0;
            this.DescValor = 0.00M;
            this.Valor_Final = 0;
            this.ValorPromocao = 0;
            this.FormaPagamentoDesconto = 0;
            this.PercCredICMS = 0;
            this.ValorCredICMS = 0;
            this.Complemento = System.String.Empty;
            this.Cfop = 0;
            this.vFCP = 0;
            this.vICMSUFDest = 0;
            this.vICMSUFRemet = 0;
            this.Csosn = System.String.Empty;
            this.IcmsCst = System.String.Empty;
            this.Base_ICMS = 0;
            this.ICMS_Perc = 0;
            this.pFCP = 0;
            this.Valor_ICMS = 0;
            this.IPI_CST = System.String.Empty;
            this.PIS_CST = System.String.Empty;
            this.COFINS_CST = System.String.Empty;
            this.Base_PIS = 0;
            this.PIS_Perc = 0;
            this.Valor_PIS = 0;
            this.Base_COFINS = 0;
            this.COFINS_Perc = 0;
            this.Valor_COFINS = 0;
            this.Valor_ICMS_ST = 0;
            this.pFCPST = 0;
            this.vFCPST = 0;
            this.Base_ICMS_ST = 0;
            this.ICMS_Perc_ST = 0;
            this.Base_IPI = 0;
            this.Valor_IPI = 0;
            this.pRedBC = 0;
            // The origin is stored as the integer of ORIGEM_MERCADORIA.NACIONAL;
            // getCstOrCsosnForSintegra later puts this number in front of a two-character CST.
            this.OrigemMercadoria = Entity.Produto.ORIGEM_MERCADORIA.NACIONAL.toInt();
            // Must come before the Produto__Ide assignment: this setter creates Produto when it is
            // null, and Produto__Ide dereferences Produto without a check.
            this.Produto__Codigo = System.String.Empty;
            this.Produto__Ide = System.Guid.Empty;
            this.Relacionado__Ide = System.Guid.Empty;
            // Leaves the stock date at the tool's default, so
            // getEfetivadoEstoqueDataOrMovimentoData falls back to the movement date until a real
            // date is assigned.
            this.EfetivadoEstoqueData = Util.Tool.getDefaultDateTime();
            this.Linha = 0;
            this.DctfNatRecPIS = System.String.Empty;
            this.NatRecPisCofins = System.String.Empty;
            this.DctfNatRecCofins = String.Empty;
            this.ValorOutro = 0.00M;
            this.ValorIcmsStRet = 0;
            this.BaseIcmsStRet = 0.00M;
            this.IcmsPercStRet = 0.00M;
            
            // The chained assignment sets all five single-phase ICMS fields to zero in one
            // statement.
            this.AdRemIcmsMonofasicoReducao = this.AdRemIcmsMonofasicoRetido = this.PercentualDiferimentoMonofasico = this.PercentualDestinoAdRemIcmsMonofasicoRetencao = this.AdRemIcmsMonofasico = 0;
            this.Produto = new ProdutoSpedViewModel();
            this.Filial = new FilialSpedViewModel();
            // The child lists are created empty so callers can add lines and filter Produtos
            // without null checks.
            this.Produtos = new List<MovimentoProdutoSpedViewModel>();
            this.ItensKit = new List<MovimentoProdutoSpedViewModel>();
            this.Adicionais = new List<MovimentoProdutoSpedViewModel>();
            this.Combinacoes = new List<MovimentoProdutoSpedViewModel>();
            this.Composicao = new ProdutoComposicaoSpedViewModel();
        }

        #endregion Construtor

        #region Listas

        public List<MovimentoProdutoSpedViewModel> Produtos { get; set; }
        public List<MovimentoProdutoSpedViewModel> ItensKit { get; set; }
        public List<MovimentoProdutoSpedViewModel> Adicionais { get; set; }
        public List<MovimentoProdutoSpedViewModel> Combinacoes { get; set; }
        /// <summary>
        /// Builds a new filtered list on each read, keeping only Produtos whose Tipo is entry, exit
        /// or one of the two complementary adjustments.
        /// </summary>
        public List<MovimentoProdutoSpedViewModel> ProdutosOnlyEntradaSaidaAjusteComplementar => this.Produtos.Where(i => i.isEntradaOuSaidaOuAjusteComplementar()).ToList();

        #endregion Listas

        #region ViewModel

        public FilialSpedViewModel Filial { get; set; }
        public ProdutoComposicaoSpedViewModel Composicao { get; set; }

        #endregion ViewModel

        #region Getter/Setter

        public System.Decimal Perc_IPI { get; set; }
        public System.Int32 IndiceComplemento { get; set; } = 0;

        /// <summary>
        /// Adds the three discount kinds and rounds to 2 places. For example, 1.004 + 2.003 + 0 =
        /// 3.007 gives 3.01.
        /// </summary>
        public System.Decimal getValorDescontoTotal
        {
            get
            {
                return (this.DescValor + this.ValorPromocao + this.FormaPagamentoDesconto).getRound(2);
            }
        }

        /// <summary>
        /// Gross value minus the rounded total discount plus insurance. For example, ValorTotal
        /// 100, discounts 10 and ValorSeguro 5 give 95.
        /// </summary>
        public System.Decimal TotalBaseImposto
        {
            get
            {
                return this.ValorTotal - this.getValorDescontoTotal + this.ValorSeguro;
            }
        }

        /// <summary>
        /// Besides entry and exit, the list accepts both complementary adjustments, so those lines
        /// count as entries or exits too.
        /// </summary>
        public static List<string> getTipoEntradaSaidaAjusteComplementar()
        {
            return new List<System.String>()
            {
                Movimento_Produto.TIPO.ENTRADA.toStringDescription(),
                Movimento_Produto.TIPO.SAIDA.toStringDescription(),
                Movimento_Produto.TIPO.AjusteComplementarEntrada.toStringDescription(),
                Movimento_Produto.TIPO.AjusteComplementarSaida.toStringDescription(),
            };
        }

        /// <summary>
        /// Each call returns a new list, so a caller that changes it does not affect later calls.
        /// </summary>
        public static List<string> getTipoEntradaSaida()
        {
            return new List<System.String>()
            {
                Movimento_Produto.TIPO.ENTRADA.toStringDescription(),
                Movimento_Produto.TIPO.SAIDA.toStringDescription(),
            };
        }

        /// <summary>
        /// Contains compares the strings exactly, so Tipo has to equal the enum description text,
        /// case included.
        /// </summary>
        public System.Boolean isEntradaOuSaida() => getTipoEntradaSaida().Contains(this.Tipo);
        public System.Boolean isEntradaOuSaidaOuAjusteComplementar() => getTipoEntradaSaidaAjusteComplementar().Contains(this.Tipo);

        /// <summary>
        /// A line counts as cancelled when Tipo matches any of four cancellation types: plain,
        /// entry check, exit check and industry.
        /// </summary>
        public System.Boolean isCancelado()
        {
            List<string> lista = new List<String>();
            lista.AddRange(new List<System.String>()
            {
                Movimento_Produto.TIPO.CANCELADO.toStringDescription(),
                Movimento_Produto.TIPO.CanceladoConferenciaEntrada.toStringDescription(),
                Movimento_Produto.TIPO.CanceladoConferenciaSaida.toStringDescription(),
                Movimento_Produto.TIPO.INDUSTRIA_CANCELADO.toStringDescription()
            });

            return lista.Contains(this.Tipo);
        }
        public System.Boolean isNotCancelado() => !this.isCancelado();
        /// <summary>
        /// Maps PIS_CST to a COD_CONT_SOCIAL_APURADA code. For CSTs 01, 02 and 03 the result also
        /// depends on the logged-in branch's CodIncidenciaTrib, and any CST not handled below
        /// yields COD_01.
        /// </summary>
        public System.Int32 getCod_Cont_PIS
        {
            get
            {
                // For CST 01, non-cumulative gives COD_01 and cumulative gives COD_51. AMBOS
                // decides by the rate, and any other regime value gives COD_01.
                if (this.PIS_CST.Equals("01"))
                {
                    if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.NAO_CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                    else if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_51.toInt();
                    else if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.AMBOS.toInt()))
                    {
                        // Decimal equality compares by value, so a PIS_Perc of 0.65 or 0.650 gives
                        // COD_51 under AMBOS, and any other rate, for example 1.65, gives COD_01.
                        if (this.PIS_Perc.Equals(0.65M))
                            return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_51.toInt();
                        else
                            return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                    }
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                }
                else if (this.PIS_CST.Equals("02"))
                {
                    // For CSTs 02 and 03 only the cumulative regime picks the 5x code (COD_52,
                    // COD_53); every other regime gets COD_02 or COD_03.
                    if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_52.toInt();
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_02.toInt();
                }
                else if (this.PIS_CST.Equals("03"))
                {
                    if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_53.toInt();
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_03.toInt();
                }
                else if (this.PIS_CST.Equals("05"))
                {
                    // CST 05 ignores the branch regime and picks by rate alone: 0.65 gives COD_31,
                    // anything else COD_32.
                    if (this.PIS_Perc.Equals(0.65M))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_31.toInt();
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_32.toInt();
                }
                else
                    return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
            }
            // The empty private setter discards any value, so the code is always recomputed from
            // the current fields.
            private set { }
        }
        /// <summary>
        /// Same mapping as getCod_Cont_PIS but driven by COFINS_CST, with a COFINS_Perc of 3.0
        /// taking the place of the 0.65 PIS rate.
        /// </summary>
        public System.Int32 getCod_Cont_COFINS
        {
            get
            {
                if (this.COFINS_CST.Equals("01"))
                {
                    if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.NAO_CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                    else if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_51.toInt();
                    else if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.AMBOS.toInt()))
                    {
                        // Under AMBOS, a COFINS_Perc of exactly 3.0 (or 3.00) gives COD_51, any
                        // other rate COD_01.
                        if (COFINS_Perc.Equals(3.0M))
                            return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_51.toInt();
                        else
                            return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                    }
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                }
                else if (this.COFINS_CST.Equals("02"))
                {
                    if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_52.toInt();
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_02.toInt();
                }
                else if (this.COFINS_CST.Equals("03"))
                {
                    if (Login.get.Filial.CodIncidenciaTrib.Equals(Entity.Filial.REGIME_INCIDENCIA_TRIBUTARIA.CUMULATIVO.toInt()))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_53.toInt();
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_03.toInt();
                }
                else if (this.COFINS_CST.Equals("05"))
                {
                    if (this.COFINS_Perc.Equals(3.0M))
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_31.toInt();
                    else
                        return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_32.toInt();
                }
                else
                {
                    return Movimento_Produto.COD_CONT_SOCIAL_APURADA.COD_01.toInt();
                }
            }
            private set { }
        }
        /// <summary>
        /// Simples branches report the CSOSN. Other branches report IcmsCst unchanged when it
        /// already has 3 characters, and otherwise put the origin in front: origin 0 and CST "60"
        /// give "060".
        /// </summary>
        public System.String getCstOrCsosnForSintegra => Login.get.Filial.isRegimeSimples() ? Csosn : (IcmsCst.Length.Equals(3) ? IcmsCst : OrigemMercadoria.ToString() + IcmsCst);
        /// <summary>
        /// Entry lines go through Cfop.getCfopForMovimentoEntrada. Other lines below 5000 get 4000
        /// added, so 1102 becomes 5102, while 5102 stays as it is.
        /// </summary>
        public System.Int32 getCfopCorrigido => this.Tipo.Equals(Movimento_Produto.TIPO.ENTRADA.toStringDescription()) ? Entity.Cfop.getCfopForMovimentoEntrada(this.Cfop) : (this.Cfop < 5000 ? this.Cfop + 4000 : this.Cfop);
        /// <summary>
        /// CSTs in the exempt-with-ST list report the ST base; the ST value of the others goes to
        /// "outras" (getValorOutrasSintegra).
        /// </summary>
        public decimal getValorIsencaoSintegra => ClasseImposto.listCST_Isenta_Com_ST.Contains(this.getCstOrCsosnForSintegra) ? this.Base_ICMS_ST : 0;
        /// <summary>
        /// "Outras" of SINTEGRA's records 50 and 61: a CST 60 line's value (its ICMS was charged
        /// before by ST), the others' other expenses, ICMS ST and IPI.
        /// </summary>
        public decimal getValorOutrasSintegra => this.IcmsCst.EndsWith("60") ? this.Valor_Final : this.ValorOutro + this.Valor_ICMS_ST + this.Valor_IPI;
        /// <summary>
        /// A non-empty Csosn takes precedence over IcmsCst; the single-phase CST checks below
        /// compare against this value.
        /// </summary>
        public System.String getCstOrCsosn => this.Csosn.isEmpty() ? this.IcmsCst : this.Csosn;
        /// <summary>
        /// A stored credit value wins. Otherwise Simples branches report 0 and the rest multiply
        /// the ICMS base by Simples_Perc_Aprov divided by 100.
        /// </summary>
        public decimal getValorCreditoIcmsForSintegra => ValorCredICMS > 0 ? ValorCredICMS : Login.get.Filial.isRegimeSimples() ? 0 : (this.Base_ICMS * Login.get.Filial.Simples_Perc_Aprov / 100);

        #region Monofasico

        /// <summary>
        /// Quantity that bears single-phase ICMS, used by the amount and retention calculations
        /// below.
        /// </summary>
        public System.Decimal getQuantidadeMonofasicoTributavel()
        {
            // The list check runs first, so a CST in that list takes the full Qtde even if it is
            // "15". With CST 15, Qtde 100 and a toPercent() result of 0.1 for the biodiesel share,
            // the result is 100 - 10 = 90. Any other CST gives 0.
            if (ClasseImposto.listCstMonofasicoParaCalculoQuantidadeAndAdRem().Contains(this.getCstOrCsosn))
                return this.Qtde;
            else if (isIcmsMonofasicoRetencao())
                return (this.Qtde - (this.Qtde * this.Produto.PercentualBiodiesel.toPercent())).getRound(4, TipoArredondamento.ABNT);
            else
                return 0;
        }

        /// <summary>
        /// The ad rem rate that goes with getQuantidadeMonofasicoTributavel: the stored rate for
        /// CSTs in the list, the rate after reduction for CST 15, and 0 otherwise.
        /// </summary>
        public System.Decimal getAdRemIcmsMonofasico()
        {
            if (ClasseImposto.listCstMonofasicoParaCalculoQuantidadeAndAdRem().Contains(this.getCstOrCsosn))
                return this.AdRemIcmsMonofasico;
            else if (isIcmsMonofasicoRetencao())
                return getAdRemIcmsMonofasicoProprioRetencao();
            else
                return 0;
        }

        /// <summary>
        /// CST 02 multiplies the taxable quantity by the stored rate, and CST 15 by the reduced
        /// rate. CST 53 subtracts the deferred share from the operation value: Qtde 1000 at 1.2
        /// gives 1200, and a 0.4 deferral share gives 1200 - 480 = 720. Other CSTs give 0.
        /// </summary>
        public System.Decimal getValorIcmsMonofasico()
        {
            if (isIcmsMonofasicoProprio())
                return (this.getQuantidadeMonofasicoTributavel() * this.AdRemIcmsMonofasico).getRound(2, TipoArredondamento.ABNT);
            else if (isIcmsMonofasicoRetencao())
                return (this.getQuantidadeMonofasicoTributavel() * this.getAdRemIcmsMonofasicoProprioRetencao()).getRound(2, TipoArredondamento.ABNT);
            else if (isIcmsMonofasicoDiferimento())
                return (this.getValorIcmsMonofasicoOperacao() - (this.getValorIcmsMonofasicoOperacao() * this.PercentualDiferimentoMonofasico.toPercent())).getRound(2, TipoArredondamento.ABNT);
            else
                return 0;
        }

        /// <summary>
        /// Retained amount: the biodiesel quantity from getQuantidadeMonofasicoRetencao times the
        /// destination ad rem rate, rounded to 2 places with ABNT rounding.
        /// </summary>
        public System.Decimal getValorIcmsMonofasicoRetencao() => (this.getQuantidadeMonofasicoRetencao() * this.getAdRemIcmsMonofasicoRetencao()).getRound(2, TipoArredondamento.ABNT);
        /// <summary>
        /// Uses the raw Qtde with no CST check, so it is non-zero whenever
        /// AdRemIcmsMonofasicoRetido is set.
        /// </summary>
        public System.Decimal getValorIcmsMonofasicoRetido() => (this.Qtde * this.AdRemIcmsMonofasicoRetido).getRound(2, TipoArredondamento.ABNT);
        /// <summary>
        /// Deferred part of the operation value; for CST 53 it adds up with getValorIcmsMonofasico
        /// to the operation value, for example 480 + 720 = 1200.
        /// </summary>
        public System.Decimal getValorIcmsMonofasicoDiferido() => (this.getValorIcmsMonofasicoOperacao() * this.PercentualDiferimentoMonofasico.toPercent()).getRound(2, TipoArredondamento.ABNT);
        /// <summary>
        /// Gets back the gross quantity from the taxable one and takes the biodiesel share of it:
        /// taxable 90 with share 0.1 gives 90 / 0.9 × 0.1 = 10. When the taxable quantity is the
        /// full Qtde 100, the same formula gives 11.1111. It needs a share other than 1, because
        /// decimal division by zero throws DivideByZeroException.
        /// </summary>
        public System.Decimal getQuantidadeMonofasicoRetencao() => (this.getQuantidadeMonofasicoTributavel() / (1 - this.Produto.PercentualBiodiesel.toPercent()) * this.Produto.PercentualBiodiesel.toPercent()).getRound(4, TipoArredondamento.ABNT);
        /// <summary>
        /// Rate after reduction, rounded to 4 places: rate 1.5 with a reduction share of 0.2 gives
        /// 1.5 - 0.3 = 1.2.
        /// </summary>
        public System.Decimal getAdRemIcmsMonofasicoProprioRetencao() => (this.AdRemIcmsMonofasico - (this.AdRemIcmsMonofasico * this.AdRemIcmsMonofasicoReducao.toPercent())).getRound(4, TipoArredondamento.ABNT);
        /// <summary>
        /// Full operation value before deferral: Qtde × AdRemIcmsMonofasico, rounded to 2 places.
        /// </summary>
        public System.Decimal getValorIcmsMonofasicoOperacao() => (this.Qtde * this.AdRemIcmsMonofasico).getRound(2, TipoArredondamento.ABNT);
        /// <summary>
        /// Scales the ad rem rate by the destination share and rounds to 4 places: 1.5 × 0.6 = 0.9.
        /// </summary>
        public System.Decimal getAdRemIcmsMonofasicoRetencao() => (this.AdRemIcmsMonofasico * this.PercentualDestinoAdRemIcmsMonofasicoRetencao.toPercent()).getRound(4, TipoArredondamento.ABNT);

        /// <summary>
        /// These tests use getCstOrCsosn, so on a line with a non-empty Csosn it is the CSOSN that
        /// is compared with "02", "15" or "53".
        /// </summary>
        public System.Boolean isIcmsMonofasicoProprio() => this.getCstOrCsosn.Equals("02");
        public System.Boolean isIcmsMonofasicoRetencao() => this.getCstOrCsosn.Equals("15");
        public System.Boolean isIcmsMonofasicoDiferimento() => this.getCstOrCsosn.Equals("53");

        #endregion Monofasico

        /// <summary>
        /// Returns the stock date when it differs from the default date, and otherwise the movement
        /// date the caller passes in.
        /// </summary>
        public System.DateTime getEfetivadoEstoqueDataOrMovimentoData(System.DateTime dataMovimento) => this.EfetivadoEstoqueData.isNotDefaultDate() ? this.EfetivadoEstoqueData : dataMovimento;

        /// <summary>
        /// Checks the corrected CFOP against the two private lists, the insumos list first. Lines
        /// that are not entries get a corrected CFOP of 4000 or more, which is in neither list, so
        /// they always return "01"; only entry lines can return "02" or "12".
        /// </summary>
        public System.String getNaturezaBaseCalculoCreditoPisCofins
        {
            get
            {
                //01 – Aquisição de bens para revenda;
                //02 – Aquisição de bens e serviços utilizados como insumo;
                //12 – Devolução não cumulativas;

                if (cfopAquisicaoInsumos.Contains(this.getCfopCorrigido))
                    return "02";
                else if (cfopDevolucaoNaoCumulativa.Contains(this.getCfopCorrigido))
                    return "12";
                else
                    return "01";
            }
        }

        /// <summary>
        /// Read only by getNaturezaBaseCalculoCreditoPisCofins; a corrected CFOP found here gives
        /// nature "02".
        /// </summary>
        private static List<int> cfopAquisicaoInsumos = new List<int>()
        {
            1101,1111,1116,1122,1124,1151,1401,1408,1556,1901,1902,1903,1924,1925,
            2101,2111,2116,2122,2124,2151,2401,2408,2901,2902,2903,2924,2925,
            3101,3127,
        };
        /// <summary>
        /// Checked after cfopAquisicaoInsumos; a corrected CFOP found here, and not in the first
        /// list, gives nature "12".
        /// </summary>
        private static List<int> cfopDevolucaoNaoCumulativa = new List<int>()
        {
            1201,1202,1203,1204,1208,1209,1410,1411,1503,1504,1505,1553,1660,1661,1662,1918,1919,
            2201,2202,2203,2204,2208,2209,2410,2411,2503,2504,2505,2506,2553,2660,2661,2662,2918,2919,
            3201,3202,3211,3503,3553
        };
        #endregion Getter/Setter
    }
}

/*
 * Computes the ICMS-related fields of one product item by running a fixed chain of calculators
 * over the item and its operation tax class. Icms.calcular sets the CFOP and the tax situation
 * code, wraps both objects in an IcmsCalculadora, and passes each IcmsImposto to it in turn; every
 * calculator reads the class and writes into the same item. Order matters because later steps read
 * what earlier ones wrote: IcmsDiferido splits the Valor_ICMS computed by IcmsNormal, and
 * IcmsMonofasicoDiferido runs after IcmsMonofasico. The calculators defined below reset their own
 * fields and fill them only when the operation calculates ICMS and the class CST is in that
 * calculator's list.
 */
using DFe.Util.Extensions;

namespace DFe.Entity.ImpostoDFe
{
	/// <summary>
	/// Calcular o ICMS de uma operação.
	/// </summary>
	public class Icms : Imposto
	{
		#region Atributos

		/// <summary>
		/// Optante pelo simples
		/// </summary>
		private bool optanteSimples;

		#endregion Atributos

		#region Métodos públicos

		#region Construtor

		/// <summary>
		/// Construtor com parâmetro 'optanteSimples'
		/// </summary>
		/// <param name="optanteSimples">Optante pelo simples</param>
		public Icms(bool optanteSimples)
        {
            // Decides in calcular whether the class CST goes to CSOSN or to ICMS_CST.
            this.optanteSimples = optanteSimples;
        }

		#endregion Construtor

		#region Sobrescritos

		/// <summary>
		/// Calcular ICMS
		/// </summary>
		/// <param name="movimentoProduto">Item do movimento de produto</param>
		/// <param name="classeImpostoOperacaoItem">Classe de imposto de operação</param>
		public override void calcular(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            movimentoProduto.CFOP = classeImpostoOperacaoItem.Cfop__Codigo;
            // Both code fields are cleared before one is set, so after this method an item never
            // carries a CSOSN and an ICMS_CST at once.
            movimentoProduto.CSOSN = movimentoProduto.ICMS_CST = string.Empty;

            // When optanteSimples is set, the class code is reported as CSOSN, otherwise as
            // ICMS_CST; the class supplies a single field, IcmsCst, for both.
            if (optanteSimples)
            {
                movimentoProduto.CSOSN = classeImpostoOperacaoItem.IcmsCst;
            }
            else
            {
                movimentoProduto.ICMS_CST = classeImpostoOperacaoItem.IcmsCst;
            }

            // One calculator serves every step below, so all of them see and change the same item.
            IcmsCalculadora icmsCalculadora = new IcmsCalculadora(movimentoProduto, classeImpostoOperacaoItem);

            // IcmsNormal must come first: it sets Base_ICMS and Valor_ICMS, which IcmsDiferido
            // reads and reduces on the next line.
            icmsCalculadora.calcular(new IcmsNormal());
            icmsCalculadora.calcular(new IcmsDiferido());
            icmsCalculadora.calcular(new IcmsDesonerado());
            icmsCalculadora.calcular(new IcmsSt());
            icmsCalculadora.calcular(new IcmsStDesonerado());
            icmsCalculadora.calcular(new IcmsStRetidoAnteriormente());
            icmsCalculadora.calcular(new IcmsStRetidoAnteriormenteUfDestino());
            icmsCalculadora.calcular(new IcmsEfetivo());
            // IcmsMonofasico copies the ad rem rates before IcmsMonofasicoDiferido, which resets
            // only its percentage and relies on the rest staying in place.
            icmsCalculadora.calcular(new IcmsMonofasico());
            icmsCalculadora.calcular(new IcmsMonofasicoDiferido());
            icmsCalculadora.calcular(new IcmsMonofasicoRetidoAnteriormente());
            icmsCalculadora.calcular(new CreditoPresumido());
            icmsCalculadora.calcular(new Csll());
            icmsCalculadora.calcular(new Irrf());
        }

		#endregion Sobrescritos

		#endregion Métodos públicos
	}

    /// <summary>
    /// Calculadora do ICMS
    /// </summary>
    internal class IcmsCalculadora
    {
		#region Métodos e funções privadas

		#region Propriedades

		/// <summary>
		/// Classe de imposto de operação
		/// </summary>
		private ClasseImpostoOperacaoDFe ClasseImpostoOperacaoItem { get; set; }

		/// <summary>
		/// Item do movimento de produto
		/// </summary>
		private MovimentoProdutoDFe MovimentoProduto { get; set; }

		#endregion Propriedades

		#endregion Métodos e funções privadas

		#region  Métodos e funções internas

		#region Construtor

		/// <summary>
		/// Construtor com parâmetros, 'movimentoProduto' e 'classeImpostoOperacaoItem'
		/// </summary>
		/// <param name="movimentoProduto">Item do movimento de produto</param>
		/// <param name="classeImpostoOperacaoItem">Classe de imposto de operação</param>
		internal IcmsCalculadora(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)    
        {
            // Item and class are fixed for the calculator's lifetime; each calcular call only
            // changes which IcmsImposto runs against them.
            MovimentoProduto = movimentoProduto;
            ClasseImpostoOperacaoItem = classeImpostoOperacaoItem;
        }
		#endregion Construtor

		/// <summary>
		/// Calcular o imposto informado
		/// </summary>
		/// <param name="icms">Classe do imposto ICMS</param>
		internal void calcular(IcmsImposto icms)
        {
                // Results come back only through fields on the item, since calcularIcms returns
                // nothing.
                icms.calcularIcms(MovimentoProduto, ClasseImpostoOperacaoItem);
            
        }
        #endregion Métodos e funções internas
    }

    /// <summary>
    /// Calcular o ICMS desonerado
    /// </summary>
    internal class IcmsDesonerado : IcmsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IcmsDesonerado
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacaoItem">Classe de imposto de operação</param>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // The flag and the reason are copied whether or not a relieved value is computed
            // below, while vICMSDeson starts at zero.
            movimentoProduto.DiminuirIcmsDesonerado = classeImpostoOperacaoItem.DiminuirIcmsDesonerado;

            movimentoProduto.vICMSDeson = 0;
            movimentoProduto.motDesICMS = classeImpostoOperacaoItem.MotivoDesonerado;

            // All three must hold: ICMS is calculated, the relief percentage is nonzero and the
            // CST is in the relief list; otherwise vICMSDeson stays zero.
            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPercDeson.isNotZero()
                && ClasseImpostoOperacaoDFe.cstIcmsDesoneradoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                // With ImpostoIntegraBc, the base is grossed up by dividing by one minus the
                // relief fraction before the relieved share is taken.
                if (classeImpostoOperacaoItem.ImpostoIntegraBc)
                {
                    // Example with base 1000 and toPercent giving 0.1 for relief and 0.2 for
                    // reduction: 1000 × (1 − 0.1 × 0.8) / 0.9 − 1000 = 22.22; without a nonzero
                    // ICMS and reduction rate, the next branch gives 1000 / 0.9 × 0.1 = 111.11.
                    if (classeImpostoOperacaoItem.IcmsPerc.isNotZero() && classeImpostoOperacaoItem.IcmsPercRedBc.isNotZero())
                        movimentoProduto.vICMSDeson = (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) * (1 - classeImpostoOperacaoItem.IcmsPercDeson.toPercent() * (1 - classeImpostoOperacaoItem.IcmsPercRedBc.toPercent())) / (1 - classeImpostoOperacaoItem.IcmsPercDeson.toPercent()) - movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias)).getRound(2);
                    else
                        movimentoProduto.vICMSDeson = (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) / (1 - classeImpostoOperacaoItem.IcmsPercDeson.toPercent()) * classeImpostoOperacaoItem.IcmsPercDeson.toPercent()).getRound(2);
                }
                else
                {
                    // Without grossing up, the relief applies to the base directly: with the same
                    // numbers, 1000 × 0.2 × 0.1 = 20 when both ICMS and reduction rates are
                    // nonzero, else 1000 × 0.1 = 100.
                    if (classeImpostoOperacaoItem.IcmsPerc != 0 && classeImpostoOperacaoItem.IcmsPercRedBc != 0)
                        movimentoProduto.vICMSDeson = (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) * classeImpostoOperacaoItem.IcmsPercRedBc.toPercent() * classeImpostoOperacaoItem.IcmsPercDeson.toPercent()).getRound(2);
                    else
                        movimentoProduto.vICMSDeson = (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias) * classeImpostoOperacaoItem.IcmsPercDeson.toPercent()).getRound(2);
                }

                // A computed result of zero or less, such as from an empty base, is replaced by
                // 0.01, so an item that passes the conditions always carries a positive relieved
                // value.
                if (movimentoProduto.vICMSDeson <= 0)
                    movimentoProduto.vICMSDeson = 0.01M;
            }
        }
        #endregion Métodos internos
    }

    /// <summary>
    /// Calcular o ICMS diferido
    /// </summary>
    internal class IcmsDiferido : IcmsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IcmsDiferido
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacaoItem">Classe de imposto de operação</param>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // Resetting these three keeps deferral figures from a previous class off items that no
            // longer qualify.
            movimentoProduto.vICMSOp = 0;
            movimentoProduto.pDif = 0;
            movimentoProduto.vICMSDif = 0;

            // Requires a nonzero ICMS rate as well as a nonzero deferral percentage and a CST in
            // the deferral list.
            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPerc.isNotZero()
                && classeImpostoOperacaoItem.IcmsPercDiferido.isNotZero() && ClasseImpostoOperacaoDFe.cstIcmsDiferidoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                // The full ICMS of the operation is kept in vICMSOp before Valor_ICMS is reduced,
                // so this must read the value IcmsNormal produced.
                movimentoProduto.vICMSOp = movimentoProduto.Valor_ICMS;
                movimentoProduto.pDif = classeImpostoOperacaoItem.IcmsPercDiferido;
                // Example: Valor_ICMS 180 with toPercent giving 0.4 defers 72.00 and leaves 108 as
                // Valor_ICMS; a second run on the same item would defer again from 108.
                movimentoProduto.vICMSDif = (movimentoProduto.Valor_ICMS * movimentoProduto.pDif.toPercent()).getRound(2);
                movimentoProduto.Valor_ICMS = movimentoProduto.Valor_ICMS - movimentoProduto.vICMSDif;
                // CodigoBenefRbc is not reset in this method, so it stays on the item when the
                // deferral conditions fail.
                movimentoProduto.CodigoBenefRbc = classeImpostoOperacaoItem.CodigoBenefRbc;
            }
        }
		#endregion Métodos internos
	}

    /// <summary>
    /// Calcular o ICMS efetivo
    /// </summary>
    internal class IcmsEfetivo : IcmsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IcmsEfetivo
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacaoItem">Classe de imposto de operação</param>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // All four effective fields start at zero and are filled only for CSTs in the
            // effective-ICMS list with a positive effective rate.
            movimentoProduto.IcmsEfetivoPercRedBc = 0;
            movimentoProduto.IcmsEfetivoPerc = 0;
            movimentoProduto.IcmsEfetivoBc = 0;
            movimentoProduto.IcmsEfetivoValor = 0;

            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsEfetivoPerc.isGreaterThanZero()
                && ClasseImpostoOperacaoDFe.cstIcmsEfetivoCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.IcmsEfetivoPercRedBc = classeImpostoOperacaoItem.IcmsEfetivoRedBc;
                movimentoProduto.IcmsEfetivoPerc = classeImpostoOperacaoItem.IcmsEfetivoPerc;
                // The base uses the ST inclusion flags for freight, IPI and accessory expenses,
                // not the plain ICMS flags used by IcmsDesonerado, and is then reduced by the
                // effective base-reduction percentage.
                movimentoProduto.IcmsEfetivoBc =
                    movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).applyDescontoPerc(classeImpostoOperacaoItem.IcmsEfetivoRedBc);
                movimentoProduto.IcmsEfetivoValor = movimentoProduto.IcmsEfetivoBc.calcSomaPercValor(movimentoProduto.IcmsEfetivoPerc);

                // A nonzero FCP rate is folded into the effective value itself with
                // calcSomaPercFinal rather than stored in a separate field.
                if (classeImpostoOperacaoItem.FcpPerc.isNotZero())
                {
                    movimentoProduto.IcmsEfetivoValor = movimentoProduto.IcmsEfetivoValor.calcSomaPercFinal(classeImpostoOperacaoItem.FcpPerc);
                }
            }
        }
        #endregion Métodos internos
    }

    /// <summary>
    /// Classe com o padrão das propriedades do imposto.
    /// </summary>
    internal abstract class IcmsImposto
    {
        #region Métodos

        #region Métodos internos

        /// <summary>
        /// Calcular o ICMS.
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal abstract void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao);
        #endregion Métodos internos
        #endregion Métodos
    }

    /// <summary>
    /// Calcular o ICMS monofásico
    /// </summary>
    internal class IcmsMonofasico : IcmsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IcmsMonofasico
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // The three ad rem fields are reset and then copied straight from the class when the
            // CST is in the single-phase list; no value is computed in this step.
            movimentoProduto.AdRemIcmsMonofasico = decimal.Zero;
            movimentoProduto.PercentualDestinoAdRemIcmsMonofasicoRetencao = decimal.Zero;
            movimentoProduto.AdRemIcmsMonofasicoReducao = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaICMS &&
                ClasseImpostoOperacaoDFe.cstMonofasicoCalculaImposto().Contains(classeImpostoOperacao.IcmsCst))
            {
                movimentoProduto.AdRemIcmsMonofasico = classeImpostoOperacao.AdRemIcmsMonofasico;
                movimentoProduto.PercentualDestinoAdRemIcmsMonofasicoRetencao = classeImpostoOperacao.PercentualDestinoAdRemIcmsMonofasicoRetencao;
                movimentoProduto.AdRemIcmsMonofasicoReducao = classeImpostoOperacao.AdRemIcmsMonofasicoReducao;
            }
        }
        #endregion Métodos internos
    }

    /// <summary>
    /// Calcular o ICMS monofásico diferido
    /// </summary>
    internal class IcmsMonofasicoDiferido : IcmsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o IcmsMonofasicoDiferido
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // Only the deferral percentage is reset here, so without a match the values set by
            // the single-phase step stay on the item.
            movimentoProduto.PercentualDiferimentoMonofasico = decimal.Zero;

            // The class deferral percentage and ad rem rate must both be above zero; a
            // single-phase CST missing either one keeps the deferral at zero.
            if (classeImpostoOperacao.Operacao.CalculaICMS && classeImpostoOperacao.PercentualDiferimentoMonofasico.isGreaterThanZero() && classeImpostoOperacao.AdRemIcmsMonofasico.isGreaterThanZero() &&
                ClasseImpostoOperacaoDFe.cstMonofasicoDiferidoCalculaImposto().Contains(classeImpostoOperacao.IcmsCst))
            {
                movimentoProduto.PercentualDiferimentoMonofasico = classeImpostoOperacao.PercentualDiferimentoMonofasico;
                // AdRemIcmsMonofasico is written again, so whenever this branch runs the item
                // holds the class rate, whatever IcmsMonofasico left.
                movimentoProduto.AdRemIcmsMonofasico = classeImpostoOperacao.AdRemIcmsMonofasico;
            }
        }
        #endregion Métodos internos
    }

    /// <summary>
    /// Calcular o IcmsMonofasicoRetidoAnteriormente
    /// </summary>
    internal class IcmsMonofasicoRetidoAnteriormente : IcmsImposto
    {
        #region Métodos internos

        /// <summary>
        /// Calcular o ICMS Monofásico Retido Anteriormente
        /// </summary>
        /// <param name="movimentoProduto">Item do movimento de produto</param>
        /// <param name="classeImpostoOperacao">Classe de imposto de operação</param>
        internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacao)
        {
            // The retained ad rem rate is cleared and copied back only when the class value is
            // positive and the CST is in the previously-retained list.
            movimentoProduto.AdRemIcmsMonofasicoRetido = decimal.Zero;

            if (classeImpostoOperacao.Operacao.CalculaICMS && classeImpostoOperacao.AdRemIcmsMonofasicoRetido.isGreaterThanZero() &&
                ClasseImpostoOperacaoDFe.cstMonofasicoRetidoAnteriormenteCalculaImposto().Contains(classeImpostoOperacao.IcmsCst))
            {
                movimentoProduto.AdRemIcmsMonofasicoRetido = classeImpostoOperacao.AdRemIcmsMonofasicoRetido;
            }
        }
        #endregion Métodos internos
    }

    /// <summary>
    /// Calcular o ICMS normal
    /// </summary>
    internal class IcmsNormal : IcmsImposto
    {
		#region Métodos

		#region Métodos internos

		/// <summary>
		/// Calcular o IcmsNormal
		/// </summary>
		/// <param name="movimentoProduto">Item do movimento de produto</param>
		/// <param name="classeImpostoOperacaoItem">Classe de imposto de operação</param>
		internal override void calcularIcms(MovimentoProdutoDFe movimentoProduto, ClasseImpostoOperacaoDFe classeImpostoOperacaoItem)
        {
            // Every call starts from zero, so an item whose class stops qualifying loses its ICMS
            // base, rate and value.
            movimentoProduto.modBC = 0;
            movimentoProduto.pRedBC = 0;
            movimentoProduto.ICMS_Perc = 0;
            movimentoProduto.Base_ICMS = 0;
            movimentoProduto.Valor_ICMS = 0;

            // A zero ICMS rate skips the calculation even for a CST in the normal list, which also
            // leaves Valor_ICMS at zero for IcmsDiferido.
            if (classeImpostoOperacaoItem.Operacao.CalculaICMS && classeImpostoOperacaoItem.IcmsPerc.isNotZero()
                && ClasseImpostoOperacaoDFe.cstIcmsNormalCalculaImposto().Contains(classeImpostoOperacaoItem.IcmsCst))
            {
                movimentoProduto.pRedBC = classeImpostoOperacaoItem.IcmsPercRedBc;
                movimentoProduto.modBC = classeImpostoOperacaoItem.TipoBC;
                movimentoProduto.Base_ICMS = movimentoProduto.calcBaseIcms(classeImpostoOperacaoItem);
                movimentoProduto.ICMS_Perc = classeImpostoOperacaoItem.IcmsPerc;
                // The Valor_ICMS set here is the amount IcmsDiferido later copies into vICMSOp and
                // reduces by the deferred share.
                movimentoProduto.Valor_ICMS = movimentoProduto.Base_ICMS.calcSomaPercValor(movimentoProduto.ICMS_Perc);
            }
        }
        #endregion Métodos internos
        #endregion Métodos
    }
}

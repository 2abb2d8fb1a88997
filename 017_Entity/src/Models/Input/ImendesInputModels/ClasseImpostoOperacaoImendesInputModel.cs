/*
 * Holds the tax settings of one tax class operation: state, operation and CFOP codes, and the
 * ICMS, ST, IPI, PIS, COFINS, FCP and IBS/CBS rates and codes. Because it is a struct, it is
 * copied on assignment, so changing a copy leaves the original unchanged. getNome turns the main
 * fields into one readable label.
 */
using Util.Extensions;

namespace Entity.Models.Input.ImendesInputModels
{
    public struct ClasseImpostoOperacaoImendesInputModel
    {
        public string Uf { get; set; }
        public int Operacao__Codigo { get; set; }
        public string IpiCst { get; set; }
        public string PisCofinsTipo { get; set; }
        public int Cfop__Codigo { get; set; }
        public decimal IpiPerc { get; set; }
        public int CodEnq { get; set; }
        public decimal PisPerc { get; set; }
        public decimal CofinsPerc { get; set; }
        public decimal IcmsPerc { get; set; }
        public decimal IcmsPercRedBc { get; set; }
        public decimal IcmsPercSt { get; set; }
        public decimal IcmsPercRedBcSt { get; set; }
        public decimal IcmsPercDiferido { get; set; }
        public string IcmsCst { get; set; }
        public decimal FcpPerc { get; set; }
        public decimal IcmsPercDeson { get; set; }
        public decimal PIcmsDeson { get; set; }
        public int MotivoDesonerado { get; set; }
        public string CodigoBenefUf { get; set; }
        public string cClassTribIbsCbs { get; set; }
        public string CstIbsCbs { get; set; }
        public decimal pCbs { get; set; }

        public decimal pRedAliqCbs { get; set; }

        public decimal pIbsUf { get; set; }

        public decimal pIbsMun { get; set; }

        public decimal pRedAliqIbsUf { get; set; }

        public decimal pRedAliqIbsMun { get; set; }
        public decimal IcmsBcstMva { get; set; }
        public decimal IcmsEfetivoPerc { get; set; }
        public decimal IcmsEfetivoRedBc { get; set; }
        public bool DiminuirIcmsDesonerado { get; set; }
        public int TipoBC { get; set; }
        public int TipoBcSt { get; set; }

        /// <summary>
        /// Builds a label in which the operation code, the CST values and the IBS/CBS rates always
        /// appear, while the ICMS, ST, MVA, PIS and COFINS percentages appear only when nonzero.
        /// Example: IcmsPerc 18, IcmsPercSt 0 and PisPerc 0 produce " P.ICMS: 18" but no P.ST or
        /// P.PIS part.
        /// </summary>
        public string getNome() => $"Op: {Operacao__Codigo} CST CBS/IBS: {CstIbsCbs} cClassTrib: {cClassTribIbsCbs} P.CBS {pCbs} P.IBS UF {pIbsUf} P.IBS Mun {pIbsMun} CST ICMS: {IcmsCst} {(IcmsPerc.isNotZero() ? $" P.ICMS: {IcmsPerc}" : string.Empty)}{(IcmsPercSt.isNotZero() ? $" P.ST: {IcmsPercSt}" : string.Empty)}{(IcmsBcstMva.isNotZero() ? $" MVA : {IcmsBcstMva}" : string.Empty)} PIS/COFINS: {PisCofinsTipo}{(PisPerc.isNotZero() ? $" P.PIS: {PisPerc}" : string.Empty)}{(CofinsPerc.isNotZero() ? $" P.COFINS: {CofinsPerc}" : string.Empty)}";
    }
}

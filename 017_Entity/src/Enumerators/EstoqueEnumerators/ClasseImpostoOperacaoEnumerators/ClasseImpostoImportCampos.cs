using System.ComponentModel;

namespace Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators
{
    /// <summary>
    /// The fields a column of the tax class import file can be mapped to. The value is the column
    /// a field takes by default (1-based, in the order the import reads them); Nenhum maps no
    /// field. The description is what the mapping combo shows and what the import looks up.
    /// </summary>
    public enum ClasseImpostoImportCampos
    {
        [Description("")] Nenhum = 0,
        [Description("Código")] CodigoPrincipal = 1,
        [Description("Benefício fiscal")] Beneficio = 2,
        [Description("NCM")] Ncm = 3,
        [Description("CEST")] Cest = 4,
        [Description("CFOP")] Cfop = 5,
        [Description("Código ANP")] CProdAnp = 6,
        [Description("CST PIS/COFINS")] PisCst = 7,
        [Description("% PIS")] PisPerc = 8,
        [Description("% ICMS ST")] IcmsPercSt = 9,
        [Description("% COFINS")] CofinsPerc = 10,
        [Description("CST ICMS")] IcmsCst = 11,
        [Description("% ICMS")] IcmsPerc = 12,
        [Description("% FCP")] FcpPerc = 13,
        [Description("% redução BC ICMS")] IcmsPercRed = 14,
        [Description("% redução BC ICMS ST")] IcmsPercRedSt = 15,
        [Description("MVA")] Mva = 16,
        [Description("% IPI")] IpiPerc = 17,
        [Description("CST IPI")] IpiCst = 18,
        [Description("Código de enquadramento IPI")] Codenq = 19,
        [Description("Motivo desoneração ICMS")] Desoneracao = 20,
        [Description("% ICMS desonerado")] PercIcmsDeson = 21,
        [Description("% ICMS diferido")] IcmsPercDiferido = 22,
        [Description("cClassTrib IBS/CBS")] cClassTribIbsCbs = 23,
        [Description("CST IBS/CBS")] CstIbsCbs = 24,
        [Description("% IBS UF")] pIbsUf = 25,
        [Description("% IBS município")] pIbsMun = 26,
        [Description("% redução alíquota IBS UF")] pRedAliqIbsUf = 27,
        [Description("% CBS")] pCbs = 28,
        [Description("% redução alíquota CBS")] pRedAliqCbs = 29,
        // The name the import screen also uses for the code column.
        [Description("Código")] Codigo = CodigoPrincipal,
    }
}

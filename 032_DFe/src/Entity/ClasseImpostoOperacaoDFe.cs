using System;
using System.Collections.Generic;
using System.Linq;
using DFe.Util;
using DFe.Util.Extensions;
using DFe.Util.Enumerators;
using DFe.Util.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;

namespace DFe.Entity
{
    /// <summary>
    /// Tax rules for one operation/CFOP in a tax class: rates, CSTs and flags for ICMS, IPI,
    /// PIS/COFINS, ISS, IS and IBS/CBS.
    /// </summary>
    public class ClasseImpostoOperacaoDFe
    {
        /// <summary>
        /// Public static and mutable: a change to any array affects every instance and every
        /// caller.
        /// </summary>
        public static string[] cstPISCOFINSTrib = new string[] { "01", "02" };
        public static string[] cstPISCOFINSQtde = new string[] { "03" };
        public static string[] cstPISCOFINSNT = new string[] { "04", "05", "06", "07", "08", "09" };
        /// <summary>
        /// "99" is in the OUTROS list, but SAT moves it into its own Outros group.
        /// </summary>
        public static string[] cstPISCOFINSOUTROS = new string[] { "40", "49", "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66", "67", "70", "71", "72", "73", "74", "75", "98", "99" };

        /// <summary>
        /// SAT groups differ from the NF-e ones: "05" counts as rate-based here, while for NF-e it
        /// is the ST CST.
        /// </summary>
        public static string[] cstPISCOFINS_Aliq_Sat = new string[] { "01", "02", "05" };
        public static string[] cstPISCOFINS_Qtde_Sat = new string[] { "03" };
        public static string[] cstPISCOFINS_NT_Sat = new string[] { "04", "06", "07", "08", "09" };
        /// <summary>
        /// SAT gives "49" its own Simples group; for NF-e it falls under OUTROS.
        /// </summary>
        public static string[] cstPISCOFINS_SN_Sat = new string[] { "49" };
        public static string[] cstPISCOFINS_ST_Sat = new string[] { "40", "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66", "67", "70", "71", "72", "73", "74", "75", "98" };
        public static string[] cstPISCOFINS_Outros_Sat = new string[] { "99" };

        public Guid Ide { get; set; }
        public int Id { get; set; }

        public Guid ClasseImposto__Ide { get; set; }

        /// <summary>
        /// movimento rastreado menu da entrada/saida
        /// </summary>
        public OperacaoDFe Operacao { get; set; }

        /// <summary>
        /// codigo do movimento rastreado
        /// </summary>
        public int Operacao__Codigo { get; set; }
        public int Cfop__Codigo { get; set; }

        #region Icms
        /// <summary>
        /// cst tratado para verificar os cst em regras de paramêtros de icms.
        /// </summary>
        public string IcmsCst { get; set; }

        /// <summary>
        /// % de impostos referentes ao icms normal
        /// </summary>
        public decimal IcmsPerc { get; set; }

        /// <summary>
        /// porcentagem referente ao icmsSt
        /// </summary>
        public decimal IcmsPercSt { get; set; }

        /// <summary>
        /// percentual do campo MVA
        /// </summary>
        public decimal IcmsBcstMva { get; set; }
        #endregion

        public decimal PercCredIcms { get; set; }

        #region PisCofins
        public string PisCofinsTipo { get; set; }
        
        public decimal PisPerc { get; set; }
        
        public decimal PisPercSt { get; set; }

        /// <summary>
        /// % impostos referentes ao cofins
        /// </summary>
        public decimal CofinsPerc { get; set; }
        
        public decimal CofinsPercSt { get; set; }
        #endregion
                
        public string IpiCst { get; set; }

        /// <summary>
        /// % Imposto ipi
        /// </summary>
        public decimal IpiPerc { get; set; }

        /// <summary>
        /// % fcp referente ao icmsNormal
        /// </summary>
        public decimal FcpPerc { get; set; }

        /// <summary>
        /// % fcp referente ao icmsSt
        /// </summary>
        public decimal FcpPercSt { get; set; }

        /// <summary>
        /// % fcp referente ao icmsRetidoAnteriormente
        /// </summary>
        public decimal FcpPercStRet { get; set; }

        /// <summary>
        /// tipo de enquadramento ao IPI informar. default(0)
        /// </summary>
        public int CodEnq { get; set; }
        
        /// <summary>
        /// % referente ao CST 60,500
        /// </summary>
        public decimal IcmsPercStRet { get; set; }
        
        public int TipoBC { get; set; }
        
        public int TipoBcSt { get; set; }
        
        public decimal IcmsPercRedBc { get; set; }
        
        public decimal IcmsPercRedBcSt { get; set; }

        /// <summary>
        /// porcentagem ICMS.Deson de optanteSimples
        /// </summary>
        public decimal IcmsPercDeson { get; set; }

        /// <summary>
        /// motivo de desoneração default(9) outros
        /// </summary>
        public int MotivoDesonerado { get; set; }

        /// <summary>
        /// Campo para Porcentagem de Diferimento, Campo Utilizado apenas no CST 51
        /// </summary>
        public decimal IcmsPercDiferido { get; set; }

        /// <summary>
        /// porcentagem referente Icmsst
        /// </summary>
        public decimal IcmsBcMva { get; set; }

        public decimal IcmsPercStRetUfDest { get; set; }
        public string DctfNatRecPIS { get; set; }
        public string DctfNatRecCofins { get; set; }
        public bool BcIcmsSomaFrete { get; set; }
        public bool BcIcmsSomaIpi { get; set; }
        public bool BcIcmsStSomaFrete { get; set; }
        public bool BcIcmsStSomaIpi { get; set; }
        public bool BcIpiSomaFrete { get; set; }
        public bool IcmsStSomaTotal { get; set; }
        public bool DiminuirIcmsDesonerado { get; set; }
        public decimal IcmsEfetivoRedBc { get; set; }
        public decimal IcmsEfetivoPerc { get; set; }
        public bool ImpostoIntegraBc { get; set; }
        public bool BcIcmsSomaDespesasAcessorias { get; set; }
        public bool BcIcmsStSomaDespesasAcessorias { get; set; }
        public bool FcpStCalculoDifBase { get; set; }

        #region IssPisCofinsCsllIrrf
        /// <summary>
        /// Indicador de Exigibilidade do ISS
        /// </summary>
        public int IssCst { get; set; }

        /// <summary>
        /// Indicador de Exigibilidade do ISS
        /// </summary>
        public int IssExigibilidade { get; set; }

        /// <summary>
        /// Indica se o ISS é Retido ou não
        /// </summary>
        public bool IssRetido { get; set; }

        /// <summary>
        /// Aliquota de ISS que será utilizada
        /// </summary>
        public decimal IssAliquota { get; set; }

        /// <summary>
        /// Processo suspensivo referente ao imposto Issqn
        /// </summary>
        public string IssProcessoSuspensao { get; set; }

        /// <summary>
        /// Código da dedução referente ao imposto Issqn
        /// </summary>
        public int IssCodigoDeducao { get; set; }

        /// <summary>
        /// Nome da dedução referente ao imposto Issqn
        /// </summary>
        public string IssDeducao { get; set; }

        /// <summary>
        /// Retenção de PIS/PASEP pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssPis { get; set; }

        /// <summary>
        /// Retenção de COFINS pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssCofins { get; set; }

        /// <summary>
        /// Retenção de INSS pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssInss { get; set; }

        /// <summary>
        /// Retenção de IR pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssIr { get; set; }

        /// <summary>
        /// Retenção de CSLL pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssCsll { get; set; }

        /// <summary>
        /// Retenção de CP pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssCpp { get; set; }

        /// <summary>
        /// Retenção de Outras contribuições pelo Tomador dos serviços. Retido = 1 mais detalhes na tabela "Identificação da retenção da contribuição pelo tomador"
        /// </summary>
        public decimal IssOutras { get; set; }

        public bool CalculoAutomaticoIssPerc { get; set; }

        decimal aliquotaIssPercAutomatico;

        public decimal AliquotaIssPercAutomatico { get => aliquotaIssPercAutomatico; set => aliquotaIssPercAutomatico = value; }

        #endregion IssPisCofinsCsllIrrf

        public DateTime DataAlteracao { get; set; }
        
        public int Status { get; set; }

        #region ICMS DESONERADO
        /// <summary>
        /// porcentagem de desoneração do icms ST
        /// </summary>
        public decimal IcmsStPercDesonerado { get; set; }

        /// <summary>
        /// 1 - Táxi
        /// 2 - Deficiente Físico
        /// 3 - Produtor Agropecuário
        /// 4 - Frotista/Locadora
        /// 5 - Diplomático/Consular
        /// 6 - Utilitários e motocicletas da Amazônia Ocidental e Áreas de Livre Comércio (Resolução 714/88 e 790/94 – CONTRANdddd)
        /// 7 - SUFRAMA
        /// 9 – Outros. (NT 2011 / 004)
        /// 10 – Deficiente Condutor (Convênio ICMS 38/12)
        /// 11 – Deficiente não Condutor (Convênio ICMS 38/12)
        /// 16 – Olimpíadas Rio 2016 (Conv. ICMS 19/16)
        /// </summary>
        public int MotivoIcmsStDesonerado { get; set; }

        /// <summary>
        /// ECF 2.01 / NFA / NFC / NFe / (MA02 - NT2018.004 - v1.20 / MA02 - NT2018.005 - v1.20) / DANFE SAT /SAT XML
        /// </summary>
        public bool InformarIcmsStDesonerado { get; set; }
        #endregion

        public decimal FcpDiferimentoPerc { get; set; }
        public bool SomaPisSt { get; set; }
        public bool SomaCofinsSt { get; set; }
        public bool DeduzirIcmsPis { get; set; }
        public bool DeduzirIcmsCofins { get; set; }       
        public bool SaveWeb { get; set; }

        #region IcmsMonofasico
        public decimal AdRemIcmsMonofasico { get; set; }
        public decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }
        public decimal PercentualDiferimentoMonofasico { get; set; }
        public decimal AdRemIcmsMonofasicoRetido { get; set; }
        public decimal AdRemIcmsMonofasicoReducao { get; set; }
        #endregion

        #region CreditoPresumido
        public string CreditoPresumidoCodigoBenef { get; set; }
        public decimal CreditoPresumidoPerc { get; set; }
        public string CodigoBenefRbc { get; set; }
        public decimal CsllPerc { get; set; }
        public decimal IrrfPerc { get; set; }
        public int ComportamentoBaseCalculoCreditoPresumido { get; set; }
        #endregion

        #region CalculaIs
        public decimal pIs { get; set; }
        public decimal pIsEspec { get; set; }
        public string CstIs { get; set; }
        public string cClassTribIs { get; set; }
        #endregion

        #region CalculaIbsCbs
        public string CstIbsCbs { get; set; }
        public string cClassTribIbsCbs { get; set; }
        public decimal pIbsUf { get; set; }
        public decimal pDifIbsUf { get; set; }
        public decimal pRedAliqIbsUf { get; set; }
        public decimal pIbsMun { get; set; }
        public decimal pDifIbsMun { get; set; }
        public decimal pRedAliqIbsMun { get; set; }
        public decimal pCbs { get; set; }
        public decimal pDifCbs { get; set; }
        public decimal pRedAliqCbs { get; set; }
        public decimal adRemIbs { get; set; }
        public decimal adRemCbs { get; set; }
        public decimal adRemIbsReten { get; set; }
        public decimal adRemCbsReten { get; set; }
        public decimal adRemIbsRet { get; set; }
        public decimal adRemCbsRet { get; set; }
        public decimal pDifMonoIbs { get; set; }
        public decimal pDifMonoCbs { get; set; }
        public string cCredPres { get; set; }
        public decimal pCredPresIbs { get; set; }
        public decimal pCredPresCbs { get; set; }
        #endregion

        #region ISSQN - Imposto Sobre Serviço
        public int TribIssqn { get; set; }
        public int TpImunidade { get; set; }
        public int TpRetIssqn { get; set; }
        public int TpRetPisCofins { get; set; }
        public string cIndOpIss { get; set; }
        public string nBM { get; set; }
        public decimal pRedBCBM { get; set; }
        public int tpSusp { get; set; }
        public decimal vRedBCBM { get; set; }

        #endregion

        /// <summary>
        /// Defaults make every string field empty and not null, so Contains and isNotEmpty checks
        /// never see null.
        /// </summary>
        public ClasseImpostoOperacaoDFe()
        {
            Ide = Guid.Empty;
            Id = 0;
            ClasseImposto__Ide = Guid.Empty;
            // Operacao is never null after construction, which isCalcularIpi depends on.
            Operacao = new OperacaoDFe();
            IcmsCst = string.Empty;
            PisCofinsTipo = string.Empty;
            PercCredIcms = 0M;
            Cfop__Codigo = 0;
            IpiCst = string.Empty;
            IpiPerc = 0M;
            FcpPerc = 0M;
            FcpPercSt = 0M;
            FcpPercStRet = 0M;
            CodEnq = 0;
            IcmsPercStRet = 0.00M;
            IcmsPercStRetUfDest = 0.00M;
            TipoBC = EnumExtension.toInt(ModalidadeBcIcms.Mva);
            TipoBcSt = EnumExtension.toInt(ModalidadeBcIcmsSt.Mva);
            IcmsPercRedBc = 0.00M;
            IcmsPercRedBcSt = 0.00M;
            IcmsPercDeson = 0.00M;
            IcmsPercDiferido = 0.00M;
            IcmsBcMva = 0.00M;
            DctfNatRecPIS = string.Empty;
            DctfNatRecCofins = string.Empty;
            BcIcmsSomaFrete = false;
            BcIcmsSomaIpi = false;
            BcIcmsStSomaFrete = false;
            BcIcmsStSomaIpi = false;
            BcIpiSomaFrete = false;
            IcmsStSomaTotal = false;
            // This is the only flag defaulting to true; the desonerated ICMS is subtracted unless
            // turned off.
            DiminuirIcmsDesonerado = true;
            IcmsEfetivoRedBc = 0M;
            IcmsEfetivoPerc = 0M;
            ImpostoIntegraBc = false;
            BcIcmsSomaDespesasAcessorias = false;
            BcIcmsStSomaDespesasAcessorias = false;
            FcpStCalculoDifBase = false;
            IssRetido = false;
            // Chained assignment sets every listed field to 0.00.
            IssAliquota = IssPis = IssCofins = IssInss = IssIr = IssCsll = IssCpp = IssOutras = CsllPerc = IrrfPerc = 0.00M;
            IssProcessoSuspensao = string.Empty;
            IssDeducao = CreditoPresumidoCodigoBenef = CodigoBenefRbc = string.Empty;
            CalculoAutomaticoIssPerc = false;
            IcmsStPercDesonerado = 0.00M;
            MotivoIcmsStDesonerado = 0;
            InformarIcmsStDesonerado = false;
            FcpDiferimentoPerc = 0.00M;
            SomaPisSt = false;
            SomaCofinsSt = false;
            DeduzirIcmsPis = false;
            DeduzirIcmsCofins = false;
            SaveWeb = false;
            AdRemIcmsMonofasico = PercentualDestinoAdRemIcmsMonofasicoRetencao = AdRemIcmsMonofasicoRetido = PercentualDiferimentoMonofasico = CreditoPresumidoPerc = AdRemIcmsMonofasicoReducao = 0M;
            pIs = pIsEspec = pIbsUf = pDifIbsUf = pRedAliqIbsUf = pIbsMun = pDifIbsMun = pRedAliqIbsMun = 0M;
            pCbs = pDifCbs = pRedAliqCbs = adRemIbs = adRemCbs = adRemIbsReten = adRemCbsReten = adRemIbsRet = adRemCbsRet = 0M;
            pDifMonoIbs = pDifMonoCbs = pCredPresIbs = pCredPresCbs = pRedBCBM = 0M;
            ComportamentoBaseCalculoCreditoPresumido = 0;
            nBM = string.Empty;
            CstIs = cClassTribIs = CstIbsCbs = cClassTribIbsCbs = cCredPres = cIndOpIss = string.Empty;
            tpSusp = 0;
            TribIssqn = TpRetIssqn = TpImunidade = 0;
        }

        /// <summary>
        /// IPI runs only when the operation enables it and an IPI CST is set.
        /// </summary>
        public bool isCalcularIpi() => Operacao.CalculaIpi && IpiCst.isNotEmpty();

        public static List<string> cstPisCofinsSt()
        {
            List<string> cstSt = new List<string>()
            {
                "05"
            };

            return cstSt;
        }

        #region CstIcmsCalculos
        /// <summary>
        /// The tax is due for CSTs 01 and 02 and for every "other" CST; quantity-based (03) and NT
        /// codes are left out.
        /// </summary>
        public bool isPisCofinsCstTributavel() => cstPISCOFINSTrib.Contains(PisCofinsTipo) || cstPISCOFINSOUTROS.Contains(PisCofinsTipo);

        /// <summary>
        /// Mixes two-digit ICMS CSTs with three-digit CSOSN codes (900); the match is an exact
        /// string.
        /// </summary>
        public static List<string> cstIcmsNormalCalculaImposto() => new List<string>()
        {
            "00",
            "10",
            "20",
            "51",
            "70",
            "90",
            "900"
        };

        public static List<string> cstIcmsDiferidoCalculaImposto() => new List<string>()
        {
            "51"
        };

        public static List<string> cstIcmsDesoneradoCalculaImposto() => new List<string>()
        {
            "20",
            "30",
            "40",
            "41",
            "50",
            "70",
            "90"
        };

        /// <summary>
        /// "201" appears twice; Contains results stay the same.
        /// </summary>
        public static List<string> cstIcmsStCalculaImposto() => new List<string>()
        {
            "10",
            "30",
            "70",
            "90",
            "201",
            "201",
            "202",
            "203",
            "900"
        };

        /// <summary>
        /// Retained-earlier and effective ICMS use the same CSTs, 60 and 500.
        /// </summary>
        public static List<string> cstIcmsStRetidoAnteriormenteCalculaImposto() => new List<string>()
        {
            "60",
            "500"
        };

        public static List<string> cstIcmsEfetivoCalculaImposto() => new List<string>()
        {
            "60",
            "500"
        };

        //CST COM FCP
        public static List<string> cstFundoCombatePobrezaStCalculaImposto() => new List<string>()
        {
            "00",
            "10",
            "20",
            "30",
            "51",
            "60",
            "70",
            "90",
            "201",
            "202",
            "203",
            "500",
            "900"
        };
        //CST COM FCP PORÉM SEM CALCULO DE ST
        public static List<string> cstFundoCombatePobrezaCalculaImposto() => new List<string>()
        {
            "00",
            "10",
            "20",
            "51",
            "70",
            "90"
        };

        /// <summary>
        /// Only these CSOSN codes produce an ICMS credit.
        /// </summary>
        public static List<string> cstCreditoIcmsCalculaImposto() => new List<string>()
        {
            "101",
            "201",
            "900"
        };

        /// <summary>
        /// Monophasic ICMS CSTs, split by type: standard, deferred (53) and retained earlier (61).
        /// </summary>
        public static List<string> cstMonofasicoCalculaImposto() => new List<string>()
        {
            "02",
            "15",
        };

        public static List<string> cstMonofasicoDiferidoCalculaImposto() => new List<string>()
        {
            "53",
        };

        public static List<string> cstMonofasicoRetidoAnteriormenteCalculaImposto() => new List<string>()
        {
            "61",
        };
        #endregion

        /// <summary>
        /// Only CST "05" counts as PIS/COFINS ST.
        /// </summary>
        public bool isPisCofinsCstSt() => cstPisCofinsSt().Contains(PisCofinsTipo);

    }
}

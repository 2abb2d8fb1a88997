/*
 * Holds one operation's tax configuration inside a tax class: situation codes, rates,
 * base-of-calculation modes and flags, plus the list of UF rows it applies to. The constructor
 * fills every setting with a default and creates the Operacao and Cfop objects that the wrapper
 * properties read and write through. Static code lists and the instance checks built on them sort
 * situation codes into groups for calculation and fiscal output. The UF helpers give only rows
 * whose Status is not deleted for grid text, while the text filter matches against every row.
 * Newtonsoft serialization leaves out the JsonIgnore members and leaves out Operacao whenever
 * SerializeOperacao is false.
 */
using Entity.Enumerators.EstoqueEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;
using ClasseImpostoOperacaoEnumerators = Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;

namespace Entity
{
    [Serializable]
    public class ClasseImpostoOperacao
    {
        public Guid Ide { get; set; }

        /// <summary>
        /// Left out of JSON, so only the Guid Ide travels in serialized form.
        /// </summary>
        [JsonIgnore]
        public int Id { get; set; }

        public Guid ClasseImposto__Ide { get; set; }
        public Operacao Operacao { get; set; }
        /// <summary>
        /// Reads and writes straight through Operacao, so a null Operacao throws
        /// NullReferenceException; the constructor creates one to prevent that.
        /// </summary>
        public int Operacao__Codigo
        {
            get => Operacao.Codigo;
            set => Operacao.Codigo = value;
        }
        public Cfop Cfop { get; set; }
        /// <summary>
        /// Reads and writes through Cfop, so Cfop must be assigned first; the constructor does this
        /// before it sets Cfop__Codigo.
        /// </summary>
        public int Cfop__Codigo
        {
            get => Cfop.Codigo;
            set => Cfop.Codigo = value;
        }

        public string IcmsCst { get; set; }
        public decimal IcmsPerc { get; set; }
        public decimal IcmsPercSt { get; set; }
        public decimal IcmsBcstMva { get; set; }
        public decimal PercCredIcms { get; set; }
        public string PisCofinsTipo { get; set; }
        public decimal PisPerc { get; set; }
        public decimal PisPercSt { get; set; }
        public decimal CofinsPerc { get; set; }
        public decimal CofinsPercSt { get; set; }
        public string IpiCst { get; set; }
        public decimal IpiPerc { get; set; }
        public decimal FcpPerc { get; set; }
        public decimal FcpPercSt { get; set; }
        public decimal FcpPercStRet { get; set; }
        public int CodEnq { get; set; }
        public decimal IcmsPercStRet { get; set; }
        public int TipoBC { get; set; }
        public int TipoBcSt { get; set; }
        public decimal IcmsPercRedBc { get; set; }
        public decimal IcmsPercRedBcSt { get; set; }
        public decimal IcmsPercDeson { get; set; }
        public int MotivoDesonerado { get; set; }
        public decimal IcmsPercDiferido { get; set; }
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
        public int IssCst { get; set; }
        public int IssExigibilidade { get; set; }
        public bool IssRetido { get; set; }
        public decimal IssAliquota { get; set; }
        public string IssProcessoSuspensao { get; set; }
        public int IssCodigoDeducao { get; set; }
        public string IssDeducao { get; set; }        
        public decimal IssPis { get; set; }
        public decimal IssCofins { get; set; }
        public decimal IssInss { get; set; }
        public decimal IssIr { get; set; }
        public decimal IssCsll { get; set; }
        public decimal IssCpp { get; set; }
        public decimal IssOutras { get; set; }
        public bool CalculoAutomaticoIssPerc { get; set; }

        [JsonIgnore]
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// New records start as Registro.Status.Nova; UfsOnlyAtivo and isNotApagado on the rows
        /// show that a deleted state is kept rather than the row being removed.
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// May contain rows marked as deleted; use UfsOnlyAtivo when only live UFs are wanted.
        /// </summary>
        public List<ClasseImpostoOperacaoUf> Ufs { get; set; }

        public decimal IcmsStPercDesonerado { get; set; }
        public int MotivoIcmsStDesonerado { get; set; }
        public bool InformarIcmsStDesonerado { get; set; }
        public decimal FcpDiferimentoPerc { get; set; }

        public bool SomaPisSt { get; set; }
        public bool SomaCofinsSt { get; set; }

        public bool DeduzirIcmsPis { get; set; }
        public bool DeduzirIcmsCofins { get; set; }

        public bool SaveWeb { get; set; }

        public decimal AdRemIcmsMonofasico { get; set; }
        public decimal PercentualDestinoAdRemIcmsMonofasicoRetencao { get; set; }
        public decimal PercentualDiferimentoMonofasico { get; set; }
        public decimal AdRemIcmsMonofasicoRetido { get; set; }
        public decimal AdRemIcmsMonofasicoReducao { get; set; }
        public string CreditoPresumidoCodigoBenef { get; set; }
        public decimal CreditoPresumidoPerc { get; set; }
        public string CodigoBenefRbc { get; set; }
        /// <summary>
        /// Like the other wrappers, this goes through Operacao and fails when Operacao is null.
        /// </summary>
        public Guid Operacao__Ide
        {
            get => Operacao.Ide;
            set => Operacao.Ide = value;
        }
        public string CodigoBenefUf { get; set; }
        public decimal CsllPerc { get; set; }
        public decimal IrrfPerc { get; set; }

        public int ComportamentoBaseCalculoCreditoPresumido { get; set; }

        public string CstIs { get; set; }

        public string cClassTribIs { get; set; }

        public decimal pIs { get; set; }

        public decimal pIsEspec { get; set; }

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
        public int TribIssqn { get; set; }
        public int TpImunidade { get; set; }
        public int TpRetIssqn { get; set; }
        public string cIndOpIss { get; set; }
        public string nBM { get; set; }
        public decimal pRedBCBM { get; set; }
        public int tpSusp { get; set; }
        public decimal vRedBCBM { get; set; }

        /// <summary>
        /// Any member not assigned here keeps the language default (zero, false or null), for
        /// example IcmsPerc and IcmsPercSt.
        /// </summary>
        public ClasseImpostoOperacao()
        {
            Ide = Guid.Empty;
            Id = 0;
            ClasseImposto__Ide = Guid.Empty;
            // Must run before Cfop__Codigo and any read of Operacao__Codigo or Operacao__Ide,
            // because those properties dereference these objects.
            Operacao = new Operacao();
            Cfop = new Cfop();
            IcmsCst = string.Empty;
            PisCofinsTipo = string.Empty;
            PercCredIcms = decimal.Zero;
            // Writes through the Cfop created above; if this line is moved before that assignment,
            // construction throws.
            Cfop__Codigo = 0;
            IpiCst = string.Empty;
            IpiPerc = decimal.Zero;
            FcpPerc = decimal.Zero;
            FcpPercSt = decimal.Zero;
            FcpPercStRet = decimal.Zero;
            CodEnq = 0;
            IcmsPercStRet = 0.00M;
            IcmsPercStRetUfDest = 0.00M;
            // Both ICMS and ICMS ST base modes start as Mva; modalidadeBcPorValor and
            // modalidadeBcStPorValor list the modes in which a base value is typed in instead.
            TipoBC = ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Mva.toInt();
            TipoBcSt = ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Mva.toInt();
            IcmsPercRedBc = 0.00M;
            IcmsPercRedBcSt = 0.00M;
            IcmsPercDeson = 0.00M;
            MotivoDesonerado = ClasseImpostoOperacaoEnumerators.MotivoDesoneracao.Outros.toInt();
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
            // Together with SerializeOperacao, this is one of only two flags the constructor sets
            // to true.
            DiminuirIcmsDesonerado = true;
            IcmsEfetivoRedBc = decimal.Zero;
            IcmsEfetivoPerc = decimal.Zero;
            ImpostoIntegraBc = false;
            BcIcmsSomaDespesasAcessorias = false;
            BcIcmsStSomaDespesasAcessorias = false;
            FcpStCalculoDifBase = false;
            Ufs = new List<ClasseImpostoOperacaoUf>();
            IssCst = ClasseImpostoOperacaoEnumerators.TipoCstIss.TributavelDentroMunicipio.toInt();
            IssExigibilidade = ClasseImpostoOperacaoEnumerators.ExigibilidadeIss.None.toInt();
            IssRetido = false;
            // A chained assignment: every listed decimal receives 0.00M.
            IssAliquota = IssPis = IssCofins = IssInss = IssIr = IssCsll = IssCpp = IrrfPerc = CsllPerc = IssOutras = 0.00M;
            // A chained assignment that sets each listed string to empty, so string checks on
            // these codes never meet null on a new instance.
            IssProcessoSuspensao = CodigoBenefRbc= CodigoBenefUf = CstIs = cClassTribIs = CstIbsCbs = cClassTribIbsCbs = cIndOpIss = cCredPres = nBM = string.Empty;
            IssCodigoDeducao = ClasseImpostoOperacaoEnumerators.CodigoDeducaoIss.SemDeducoes.toInt();
            IssDeducao = CreditoPresumidoCodigoBenef = string.Empty;
            CalculoAutomaticoIssPerc = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Nova.toInt();
            IcmsStPercDesonerado = 0.00M;
            MotivoIcmsStDesonerado = 0;
            InformarIcmsStDesonerado = false;
            FcpDiferimentoPerc = 0.00M;
            SomaPisSt = false;
            SomaCofinsSt = false;
            DeduzirIcmsPis = false;
            DeduzirIcmsCofins = false;
            SaveWeb = false;
            // One chained assignment that sets every listed decimal to zero.
            AdRemIcmsMonofasico = PercentualDestinoAdRemIcmsMonofasicoRetencao = PercentualDiferimentoMonofasico
                = AdRemIcmsMonofasicoRetido = AdRemIcmsMonofasicoReducao =
                CreditoPresumidoPerc =
                pIbsUf =
                pDifIbsUf =
                pRedAliqIbsUf =
                pIbsMun =
                pDifIbsMun =
                pRedAliqIbsMun =
                pCbs =
                pDifCbs =
                pRedAliqCbs =
                adRemIbs = adRemCbs = adRemIbsReten = adRemCbsReten =
                adRemIbsRet = adRemCbsRet = pDifMonoIbs = pDifMonoCbs = 
                pCredPresIbs = pCredPresCbs =
                pRedAliqCbs =
                decimal.Zero;
            ComportamentoBaseCalculoCreditoPresumido = ClasseImpostoOperacaoEnumerators.BaseCalculoCreditoPresumidoEnumerator.ValorIcms.toInt();
            pRedBCBM =
                pIsEspec =
                pIs =
                0.00M;
            // By default Operacao is included when the object is serialized.
            SerializeOperacao = true;
            TribIssqn = Enumerators.DfeEnumerators.TipoIssqnMunicipalEnumerator.None.toInt();
            TpRetIssqn = Enumerators.DfeEnumerators.TipoRetencaoIssqnEnumerator.NaoRetido.toInt();
            TpImunidade = Enumerators.DfeEnumerators.TipoImunidadeIssqnEnumerator.ImunidadeNaoInformadoNotaOrigem.toInt();
        }


        [JsonIgnore]
        public bool SerializeOperacao { get; set; }

        /// <summary>
        /// Newtonsoft calls ShouldSerialize followed by the property name before it writes that
        /// property; returning false leaves Operacao out of the JSON.
        /// </summary>
        public bool ShouldSerializeOperacao() => SerializeOperacao;

        /// <summary>
        /// Builds a new filtered list on every call, keeping only rows whose Status passes
        /// isNotApagado.
        /// </summary>
        public List<ClasseImpostoOperacaoUf> UfsOnlyAtivo() => Ufs.Where(i => i.Status.isNotApagado()).ToList();

        /// <summary>
        /// Exact string match, so "0" or " 00" does not count as taxed and null returns false.
        /// </summary>
        public static bool isCstIpiTributado(string cstIpi) => new string[] { "00", "49", "50", "99" }.Any(i => i.Equals(cstIpi));

        /// <summary>
        /// Same exact-match rule as isCstIpiTributado; a code found in neither list is neither
        /// taxed nor non-taxed.
        /// </summary>
        public static bool isCstIpiNaoTributado(string cstIpi) => new string[] { "01", "02", "03", "04", "05", "51", "52", "53", "54", "55" }.Any(i => i.Equals(cstIpi));

        /// <summary>
        /// Returns a new list on each call; "05" is the only entry.
        /// </summary>
        public static List<string> cstPisCofinsSt() => new List<string> { "05" };

        /// <summary>
        /// Runtime value kept out of JSON; getBaseIcmsSt returns it for code "500".
        /// </summary>
        [JsonIgnore]
        public decimal Base { get; set; }

        /// <summary>
        /// Runtime value kept out of JSON and not set anywhere in this class.
        /// </summary>
        [JsonIgnore]
        public decimal AliquotaIssPercAutomatico { get; set; }

        /// <summary>
        /// The four groups below divide PIS/COFINS codes; isPisCofinsCstTributavel uses the first
        /// and the last.
        /// </summary>
        public static string[] cstPISCOFINSTrib = { "01", "02" };
        public static string[] cstPISCOFINSQtde = { "03" };
        public static string[] cstPISCOFINSNT = { "04", "05", "06", "07", "08", "09" };
        public static string[] cstPISCOFINSOUTROS = { "40", "49", "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66", "67", "70", "71", "72", "73", "74", "75", "98", "99" };

        /// <summary>
        /// The groups with the Sat suffix split the same codes another way: "05" is in the rate
        /// group here, and "49" and "99" each have a group of their own.
        /// </summary>
        public static string[] cstPISCOFINS_Aliq_Sat = { "01", "02", "05" };
        public static string[] cstPISCOFINS_Qtde_Sat = { "03" };
        public static string[] cstPISCOFINS_NT_Sat = { "04", "06", "07", "08", "09" };
        public static string[] cstPISCOFINS_SN_Sat = { "49" };
        public static string[] cstPISCOFINS_ST_Sat = { "40", "50", "51", "52", "53", "54", "55", "56", "60", "61", "62", "63", "64", "65", "66", "67", "70", "71", "72", "73", "74", "75", "98" };
        public static string[] cstPISCOFINS_Outros_Sat = { "99" };
        /// <summary>
        /// For example, "01" and "49" give true, while "03" (quantity group) and "05" (non-taxed
        /// group) give false.
        /// </summary>
        public bool isPisCofinsCstTributavel() => cstPISCOFINSTrib.Contains(PisCofinsTipo) || cstPISCOFINSOUTROS.Contains(PisCofinsTipo);

        public bool isPisCofinsCstSt() =>  cstPisCofinsSt().Contains(PisCofinsTipo);

        /// <summary>
        /// "05" gives true here through the ST check, even though it sits in the non-taxed group.
        /// </summary>
        public bool isPisCofinsCstTributavelOuSt() => isPisCofinsCstSt() || isPisCofinsCstTributavel();

        /// <summary>
        /// Returns Base only when IcmsCst is exactly "500"; for any other code the result is zero.
        /// </summary>
        public decimal getBaseIcmsSt() => IcmsCst.Equals("500") ? Base : 0;

        [JsonIgnore]
        public string getIssCstOrEmpty => IssCst.isZero() ? string.Empty : IssCst.ToString();

        /// <summary>
        /// Switches on the integer's string form, so code 00 arrives as "0"; a leading-zero case
        /// would never match. Groups: 1 for taxed, 2 for ST, 3 for exempt-like, 4 for 41/400, and 1
        /// for any unlisted code. For example, 60 gives 2, 41 gives 4 and 999 gives 1.
        /// </summary>
        public static int getTributacaoForConversor(int csosn)
        {
            switch (csosn.ToString())
            {
                case "0":
                case "20":
                case "90":
                case "101":
                case "102":
                case "900":
                    {
                        return 1;
                    }

                case "40":
                case "50":
                case "51":
                case "103":
                case "300":
                    {
                        return 3;
                    }

                case "10":
                case "30":
                case "60":
                case "70":
                case "201":
                case "202":
                case "203":
                case "500":
                    {
                        return 2;
                    }

                case "41":
                case "400":
                    {
                        return 4;
                    }

                default:
                    return 1;
            }
        }

        public string getSituacaoTributariaCupom()
        {
            switch (IcmsCst)
            {
                case "0":
                case "10":
                case "20":
                case "70":
                case "90":
                case "101":
                case "102":
                case "201":
                case "202":
                case "900":
                    {
                        return "T";
                    }

                case "30":
                case "40":
                case "50":
                case "51":
                case "103":
                case "203":
                case "300":
                    {
                        return "I";
                    }

                case "60":
                case "500":
                    {
                        return "F";
                    }

                case "41":
                case "400":
                    {
                        return "N";
                    }

                default:
                    return "T";
            }
        }

        /// <summary>
        /// Each list helper returns a new list on every call, to be tested with Contains against a
        /// situation code string.
        /// </summary>
        public static List<string> cstIcmsNormalCalculaImposto() => new List<string> { "00", "10", "20", "51", "70", "90", "900" };
        public static List<string> cstIcmsDiferidoCalculaImposto() => new List<string> { "51" };
        public static List<string> cstIcmsDesoneradoCalculaImposto() => new List<string> { "20", "30", "40", "41", "50", "70", "90" };
        public static List<string> cstIcmsStCalculaImposto() => new List<string> { "10", "30", "70", "90", "201", "201", "202", "203", "900" };
        public static List<string> cstIcmsStRetidoAnteriormenteCalculaImposto() => new List<string> { "60", "500" };
        /// <summary>
        /// Holds the same codes as cstIcmsStRetidoAnteriormenteCalculaImposto.
        /// </summary>
        public static List<string> cstIcmsEfetivoCalculaImposto() => new List<string> { "60", "500" };
        public static List<string> cstFundoCombatePobrezaStCalculaImposto() => new List<string> { "00", "10", "20", "30", "51", "60", "70", "90", "201", "202", "203", "500", "900" };
        public static List<string> cstFundoCombatePobrezaCalculaImposto() => new List<string> { "00", "10", "20", "51", "70", "90", "500" };
        public static List<string> cstCreditoIcmsCalculaImposto() => new List<string> { "101", "201", "900" };

        #region Método para recalcular o IPI
        /// <summary>
        /// All three conditions must hold, checked left to right, so ClasseImposto.isNotIpiNt runs
        /// only when Operacao.CalculaIPI is set and IpiCst is not empty.
        /// </summary>
        internal bool isCalcularIpi() => Operacao.CalculaIPI && IpiCst.isNotEmpty() && ClasseImposto.isNotIpiNt(IpiCst);
        #endregion

        #region Método para obter os UFs concatenados, para Grid
        [JsonIgnore]
        public string getUfsFormat
        {
            // Counts active UFs: 28 or more gives "Todas UFs", exactly 27 gives "Demais UFs", and
            // fewer gives a comma list such as "SP,RJ". UfsOnlyAtivo is filtered again on each
            // call.
            get => UfsOnlyAtivo().Count >= 27 
                    ? UfsOnlyAtivo().Count >= 28 
                        ? "Todas UFs" 
                        : "Demais UFs" 
                    : string.Join(",", UfsOnlyAtivo().Select(i => i.Uf));
        }
        #endregion

        #region Método para realizar o Filtro no KB da Grid

        /// <summary>
        /// Upper-cases the filter and splits it on single spaces; every piece must appear as a
        /// substring of "code name UF1,UF2". For example, "12 sp" matches operation code 12 with a
        /// UF "SP". UFs marked deleted still count, and an empty filter matches everything.
        /// </summary>
        public bool filterForEditForm(string filtro)
        {
            if(filtro.isNotEmpty())
            {

                // Empty pieces from repeated spaces are contained in any string, so they never
                // reject a row.
                return filtro.ToUpper().Split(' ').ToList().All(string.Format("{0} {1} {2}", Operacao.Codigo, Operacao.Nome, string.Join(",", Ufs.Select(i => i.Uf))).ToUpper().Contains);

            } else return true;
        }
        #endregion

        #region Metodo para retornar as modalidades de BC que permitem ou nao digitar o valor do BC
        /// <summary>
        /// ICMS ST base modes in which the base is given as a value rather than computed.
        /// </summary>
        public static List<int> modalidadeBcStPorValor() => new List<int>
        {
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Pauta.toInt(),
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.Tabelado.toInt(),
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ListaNegativa.toInt(),
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ListaPositiva.toInt(),
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcmsSt.ListaNeutra.toInt()
        };

        public static List<int> modalidadeBcPorValor() => new List<int>
        {
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.Pauta.toInt(),
            ClasseImpostoOperacaoEnumerators.ModalidadeBcIcms.PrecoTabelado.toInt()
        };
        #endregion

        #region Metodo para realizar o calculo de Soma do Percentual + Especifico

        /// <summary>
        /// Adds valor times the converted perc to qtde times the converted percEspec, then rounds
        /// the sum once with getRound.
        /// </summary>
        public static decimal calcSomaPercEspecValor(decimal valor, decimal perc, decimal percEspec, decimal qtde) => (valor * perc.toPercent() + (qtde * percEspec.toPercent())).getRound();
        #endregion

        /// <summary>
        /// For the taxed-ICMS letter, appends IcmsPerc converted by convertDecimalToBaseInt and
        /// formatted by formatString to four characters with '0'; any other letter is returned on
        /// its own.
        /// </summary>
        public string getCodigoSituacaoTributariaFormatadoParaMenuFiscal() => isCodigoSituacaoTributariaTributadoIcms() ?
            $"{getSituacaoTributariaCupom()}{IcmsPerc.convertDecimalToBaseInt().ToString().formatString( 4, '0', false, true)}"
            : $"{getSituacaoTributariaCupom()}";

        /// <summary>
        /// Compares the letter from getSituacaoTributariaCupom with the description text of
        /// TributadoIcms.
        /// </summary>
        private bool isCodigoSituacaoTributariaTributadoIcms() => getSituacaoTributariaCupom().Equals(Enumerators.MenuFiscalEnumerators.CodigoSituacaoTributariaEnumerator.TributadoIcms.toStringDescription());

    }
}

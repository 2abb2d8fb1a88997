/*
 * Builds the E block of an EFD ICMS/IPI return in memory and later writes it out as text, one line
 * per record. loadBlocoE is the only entry point for building. It always creates E001 and the
 * E100/E110 ICMS assessment. When there are movements it also creates one E200/E210 and one
 * E300/E310 per state found among the movements' counterparties, an E500 IPI assessment for
 * industrial branches, and the E990 count. Nearly every amount is a LINQ sum over records already
 * held in sped.BlocoC, sped.BlocoD and sped.Bloco0, and several totals read sibling fields of the
 * record being built, which fixes the order of assignments inside each Load method. Branch code,
 * state and activity come from the shared Login.get.Filial. writeBlocoE walks the finished tree
 * depth first, writing each parent line before its children and E990 last.
 */
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.ViewModel;
using Entity.Enumerators;
using System.IO;
using Util.Extensions;
using Util.Enumerators;
using Util.Collections;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Every member is static, and each build step receives the records it fills as arguments.
    /// Nothing is carried between calls except through sped, the BlocoE being filled and Login.get.
    /// </summary>
    public class BlocoEBLL
    {
        /// <summary>
        /// Length argument given to writeSPEDField for the code and free-text fields of adjustment,
        /// document and obligation records. Short fixed fields such as UF, COD_OR, IND_PROC and
        /// MES_REF pass their own small lengths instead.
        /// </summary>
        private const int TAMANHO_CODIGO = 255;

        #region CARREGAR GERAL

        /// <summary>
        /// listMovimentos decides which state records exist: a state gets E200 and E300 only if
        /// some movement's CliFor.Uf names it. The amounts come from sped.BlocoC, BlocoD and
        /// Bloco0, so those must be loaded before this is called. sped.BlocoE is assigned only when
        /// the whole sequence finishes without an exception reaching the catch. On failure the
        /// catch reports through SpedBLL.customException with a fresh BlocoE and never assigns
        /// sped.BlocoE here.
        /// </summary>
        public static void loadBlocoE(SpedEFD sped, DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos)
        {
            try
            {
                BlocoE be = new BlocoE();

                // E001 always takes the with-data indicator, and E100 with its E110 is built next
                // whatever the movements are, so the block never holds only E001 and E990.
                BlocoEBLL.LoadRegistroE001(be);
                BlocoEBLL.LoadRegistroE100(be, periodo, sped, listMovimentos);
                // An empty movement list means no E200, E300 or E500 records at all, even if Block
                // C holds documents.
                if (listMovimentos.Any())
                {
                    BlocoEBLL.LoadRegistroE200(be, listMovimentos, periodo, sped);
                    BlocoEBLL.LoadRegistroE300(be, listMovimentos, periodo, sped);

                    // Only a logged-in branch whose activity indicator equals the industrial value
                    // gets E500, E510 and E520. Other branches produce no IPI lines.
                    if (Login.get.Filial.Ind_Atividade.Equals(Filial.INDICADOR_ATIVIDADE_SPED.INDUSTRIAL.toInt()))
                        BlocoEBLL.LoadRegistroE500(be, periodo, sped);

                    BlocoEBLL.LoadRegistroE990(be);
                }
                // Runs in both branches of the if above and after every other record is attached,
                // so QuantRegistros is read with the full block in place.
                BlocoEBLL.LoadRegistroE990(be);
                sped.BlocoE = be;
            }
            catch (Exception ex)
            {
                // A new BlocoE is passed rather than be, so the partly built block is not what
                // gets reported.
                SpedBLL.customException(new BlocoE(), ex);
            }
        }

        #endregion

        #region Load REGISTRO E001

        /// <summary>
        /// Sets only the movement indicator. The block-with-data value is chosen unconditionally,
        /// as explained in loadBlocoE.
        /// </summary>
        private static void LoadRegistroE001(BlocoE be)
        {
            try
            {
                RegistroE001 e001 = new RegistroE001();
                e001.IND_MOV_002 = IndicadorMovimento.BLOCO_COM_DADOS.toInt();

                ///Insere o registro no outro registro hierarquicamente superior
                be.e001 = e001;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(be.e001, ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E100

        /// <summary>
        /// Adds exactly one E100 spanning the whole period, and builds its E110 before the E100 is
        /// added to be.e100.
        /// </summary>
        private static void LoadRegistroE100(BlocoE be, DateRangeVr periodo, SpedEFD sped, List<MovimentoSpedViewModel> listMovimentos)
        {
            try
            {
                RegistroE100 e100 = new RegistroE100();
                // Start and end dates are copied from the period. The same end date later becomes
                // the E116 due date and reference month.
                e100.DT_INI_002 = periodo.StartDate;
                e100.DT_FIN_003 = periodo.EndDate;

                BlocoEBLL.LoadRegistroE110(e100, sped, periodo.EndDate, listMovimentos);

                //add registro e100
                be.e100.Add(e100);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE100(), ex);
            }
        }

        //Registro E110/ 002
        private static Decimal calcRE110_002(SpedEFD sped)
        {
            // Sums VL_ICMS_007 of the analytic children of each document group. C100, C500 and
            // C800 drop documents whose situation code is 1 or 7, and C100 also drops C190 lines
            // with CFOP 5605. Example: an outgoing C100 with C190 lines CFOP 5102 at 18.00 and
            // CFOP 5605 at 4.00 adds 18.00, and the same document with COD_SIT_006 of 7 adds
            // nothing.
            var bc = sped.BlocoC;
            // Only C100 and C500 are filtered on the outgoing operation indicator; C300, C350,
            // C400, C600 and C700 add all their values with no filter.
            return bc.C100.Where(i =>
            i.COD_SIT_006 != 1
            && i.COD_SIT_006 != 7
            && i.IND_OPER_002.Equals(BlocoC.IND_OPER.SAIDA.toInt())
            ).Sum(i => i.C190.Where(a => a.CFOP_003 != 5605).Sum(j => j.VL_ICMS_007))
            + bc.C300.Sum(i => i.C320.Sum(j => j.VL_ICMS_007))
            + bc.C350.Sum(i => i.C390.Sum(j => j.VL_ICMS_007))
            + bc.C400.Sum(i => i.C405.Sum(j => j.C490.Sum(k => k.VL_ICMS_007)))
            + bc.C500.Where(i =>
            i.COD_SIT_006 != 1
            &&
            i.COD_SIT_006 != 7
            && i.IND_OPER_002 == BlocoC.IND_OPER.SAIDA.toInt().ToString()
            )
            .Sum(i => i.C590.Sum(j => j.VL_ICMS_007))
            + bc.C600.Sum(i => i.C690.Sum(j => j.VL_ICMS_007))
            + bc.C700.Sum(i => i.C790.Sum(j => j.VL_ICMS_007))
            + bc.C800.Where(i => i.COD_SIT_003 != 1 && i.COD_SIT_003 != 7).Sum(i => i.C850.Sum(j => j.VL_ICMS_007));
        }
        //Registro E110/ 003
        private static Decimal calcRE110_003(SpedEFD sped)
        {
            // Reads the third and fourth characters of each C197 COD_AJ_002 (Substring(2,1) and
            // Substring(3,1)). It counts VL_ICMS_007 only when the third character is 3, 4 or 5
            // and the fourth is 0 or 3 to 8, and it skips C100 documents with situation 1 or 7. A
            // COD_AJ_002 shorter than four characters makes Substring throw, which ends the E110
            // calculation in LoadRegistroE110's catch. Example: a code whose third and fourth
            // characters are 4 and 0 counts; 4 and 1 does not.
            var bc = sped.BlocoC;
            return bc.C100.Where(i =>
            i.COD_SIT_006 != 1
            &&
            i.COD_SIT_006 != 7
            )
            .Sum(i => i.C195.Sum(j => j.C197.Sum(k => (k.COD_AJ_002.Substring(2, 1).Equals("3") || k.COD_AJ_002.Substring(2, 1).Equals("4") || k.COD_AJ_002.Substring(2, 1).Equals("5"))
            && (k.COD_AJ_002.Substring(3, 1).Equals("0") || k.COD_AJ_002.Substring(3, 1).Equals("3") || k.COD_AJ_002.Substring(3, 1).Equals("4") || k.COD_AJ_002.Substring(3, 1).Equals("5") || k.COD_AJ_002.Substring(3, 1).Equals("6") || k.COD_AJ_002.Substring(3, 1).Equals("7") || k.COD_AJ_002.Substring(3, 1).Equals("8")) ? k.VL_ICMS_007 : 0)));
        }
        /// <summary>
        /// Scans the E111 adjustments already attached to e110 and takes VL_AJ_APUR_004 when the
        /// third and fourth characters are 0 and 0. calcRE110_005, 008 and 009, and the E111 parts
        /// of 012 and 015, use the same scheme with fourth character 1, 2, 3, 4 and 5. A given E111
        /// therefore lands in at most one of these totals.
        /// </summary>
        private static Decimal calcRE110_004(RegistroE110 e110)
        {
            return e110.e111.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("0") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("0") ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE110_005(RegistroE110 e110)
        {
            return e110.e111.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("0") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("1") ? k.VL_AJ_APUR_004 : 0);
        }
        /// <summary>
        /// Credit total with three parts. The first is ICMS of incoming C100 documents from their
        /// C190 lines, skipping CFOP 1605. The second is every C500's C590 ICMS with no operation
        /// filter. The third is VL_ICMS_020 of incoming D100 documents. None of the three parts
        /// filters on the situation code, unlike the debit side in calcRE110_002.
        /// </summary>
        private static Decimal calcRE110_006(SpedEFD sped)
        {
            return sped.BlocoC.C100.Where(i => i.IND_OPER_002.Equals(BlocoC.IND_OPER.ENTRADA.toInt())).Sum(i => i.C190.Where(j => j.CFOP_003 != 1605).Sum(j => j.VL_ICMS_007)) +
                   sped.BlocoC.C500.Sum(i => i.C590.Sum(j => j.VL_ICMS_007)) +
                   sped.BlocoD.D100.Where(i => i.IND_OPER_002.Equals(BlocoC.IND_OPER.ENTRADA.toInt())).Sum(j => j.VL_ICMS_020);

        }
        private static Decimal calcRE110_007(SpedEFD sped)
        {
            // Credit-side counterpart of calcRE110_003. It uses the same document filter and the
            // same fourth-character set, but the third character must be 0, 1 or 2. A C197
            // therefore feeds 003 or 007, never both, and a code whose third character lies
            // outside 0 to 5 feeds neither.
            var bc = sped.BlocoC;
            return bc.C100.Where(i =>
            i.COD_SIT_006 != 1
            &&
            i.COD_SIT_006 != 7
            )
            .Sum(i => i.C195.Sum(j => j.C197.Sum(k => (k.COD_AJ_002.Substring(2, 1).Equals("0") || k.COD_AJ_002.Substring(2, 1).Equals("1") || k.COD_AJ_002.Substring(2, 1).Equals("2"))
            && (k.COD_AJ_002.Substring(3, 1).Equals("0") || k.COD_AJ_002.Substring(3, 1).Equals("3") || k.COD_AJ_002.Substring(3, 1).Equals("4") || k.COD_AJ_002.Substring(3, 1).Equals("5") || k.COD_AJ_002.Substring(3, 1).Equals("6") || k.COD_AJ_002.Substring(3, 1).Equals("7") || k.COD_AJ_002.Substring(3, 1).Equals("8")) ? k.VL_ICMS_007 : 0)));
        }
        private static Decimal calcRE110_008(RegistroE110 e110)
        {
            return e110.e111.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("0") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("2") ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE110_009(RegistroE110 e110)
        {
            return e110.e111.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("0") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("3") ? k.VL_AJ_APUR_004 : 0);
        }

        /// <summary>
        /// Balance = (002 + 003 + 004 + 005) − (006 + 007 + 008 + 009 + 010), floored at zero.
        /// Example: debits of 1000.00 against credits of 1200.00 give −200.00, so this returns 0
        /// and calcRE110_014 returns 200.00. With credits of 700.00 this returns 300.00 and 014
        /// returns 0.
        /// </summary>
        private static decimal calcRE110_011(RegistroE110 e110)
        {
            var result = ((e110.VL_TOT_DEBITOS_002 + e110.VL_AJ_DEBITOS_003 + e110.VL_TOT_AJ_DEBITOS_004 + e110.VL_ESTORNOS_CRED_005) - (e110.VL_TOT_CREDITOS_006 + e110.VL_AJ_CREDITOS_007 + e110.VL_TOT_AJ_CREDITOS_008 + e110.VL_ESTORNOS_DEB_009 + e110.VL_SLD_CREDOR_ANT_010));
            return result > 0 ? result : 0;
        }

        /// <summary>
        /// Deductions have two parts. The first is the C197 values of C100 documents outside
        /// situations 1 and 7 whose code has third character 6 and fourth 0. The second is E111
        /// values with third character 0 and fourth 4.
        /// </summary>
        private static Decimal calcRE110_012(SpedEFD sped, RegistroE110 e110)
        {
            var bc = sped.BlocoC;
            return bc.C100.Where(i =>
            i.COD_SIT_006 != 1
            &&
            i.COD_SIT_006 != 7
            )
            .Sum(i => i.C195.Sum(j => j.C197.Sum(k => k.COD_AJ_002.Substring(2, 1).Equals("6") && k.COD_AJ_002.Substring(3, 1).Equals("0") ? k.VL_ICMS_007 : 0))) +
            e110.e111.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("0") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("4") ? k.VL_AJ_APUR_004 : 0);
        }

        /// <summary>
        /// Same expression as calcRE110_011, read the other way: it returns the magnitude of a
        /// negative balance. For the same inputs, at most one of 011 and 014 is nonzero.
        /// </summary>
        private static Decimal calcRE110_014(RegistroE110 e110)
        {
            var result = ((e110.VL_TOT_DEBITOS_002 + e110.VL_AJ_DEBITOS_003 + e110.VL_TOT_AJ_DEBITOS_004 + e110.VL_ESTORNOS_CRED_005) - (e110.VL_TOT_CREDITOS_006 + e110.VL_AJ_CREDITOS_007 + e110.VL_TOT_AJ_CREDITOS_008 + e110.VL_ESTORNOS_DEB_009 + e110.VL_SLD_CREDOR_ANT_010));
            return result < 0 ? Math.Abs(result) : decimal.Zero;
        }

        /// <summary>
        /// Special debits: C197 values with third character 7 and fourth 0, taken from every C100
        /// with no situation filter, plus E111 values with third character 0 and fourth 5.
        /// </summary>
        private static Decimal calcRE110_015(SpedEFD sped, RegistroE110 e110)
        {
            var bc = sped.BlocoC;
            var be = sped.BlocoE;
            return bc.C100.Sum(i => i.C195.Sum(j => j.C197.Sum(k => k.COD_AJ_002.Substring(2, 1).Equals("7") && k.COD_AJ_002.Substring(3, 1).Equals("0") ? k.VL_ICMS_007 : 0))) +
            e110.e111.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("0") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("5") ? k.VL_AJ_APUR_004 : 0);
        }

        /// <summary>
        /// Runs in two passes. Totals drawn from Blocks C and D go into the initializer first,
        /// because the remaining helpers read them back from e100.e110 rather than from the locals.
        /// Any field that a later helper reads must be stored on e110 before that helper runs;
        /// otherwise the helper sees the record's default. E115 and E116 come last, and E116 needs
        /// 013 and 015 already stored.
        /// </summary>
        private static void LoadRegistroE110(RegistroE100 e100, SpedEFD sped, DateTime dataFn, List<MovimentoSpedViewModel> listMovimentos)
        {
            try
            {
                var VL_TOT_DEBITOS_002 = calcRE110_002(sped);
                var VL_AJ_DEBITOS_003 = calcRE110_003(sped);
                var VL_TOT_CREDITOS_006 = calcRE110_006(sped);
                var VL_AJ_CREDITOS_007 = calcRE110_007(sped);
                // The prior credit balance is zero here, so 011 and 014 depend only on this
                // period's Block C, Block D and E111 figures.
                var VL_SLD_CREDOR_ANT_010 = 0;

                e100.e110 = new RegistroE110()
                {
                    VL_TOT_DEBITOS_002 = VL_TOT_DEBITOS_002,
                    VL_AJ_DEBITOS_003 = VL_AJ_DEBITOS_003,
                    VL_TOT_CREDITOS_006 = VL_TOT_CREDITOS_006,
                    VL_AJ_CREDITOS_007 = VL_AJ_CREDITOS_007,
                    VL_SLD_CREDOR_ANT_010 = VL_SLD_CREDOR_ANT_010
                };

                // These four read e110.e111, so any E111 entries must be attached before this
                // point to count.
                var VL_TOT_AJ_DEBITOS_004 = BlocoEBLL.calcRE110_004(e100.e110);
                var VL_ESTORNOS_CRED_005 = BlocoEBLL.calcRE110_005(e100.e110);
                var VL_TOT_AJ_CREDITOS_008 = BlocoEBLL.calcRE110_008(e100.e110);
                var VL_ESTORNOS_DEB_009 = BlocoEBLL.calcRE110_009(e100.e110);
                var VL_SLD_APURADO_011 = BlocoEBLL.calcRE110_011(e100.e110);
                var VL_TOT_DED_012 = BlocoEBLL.calcRE110_012(sped, e100.e110);
                // Not floored. If deductions exceed the balance, for example 011 = 50.00 and 012 =
                // 80.00, 013 becomes −30.00, and E116 carries that sign into its amount.
                var VL_ICMS_RECOLHER_013 = VL_SLD_APURADO_011 - VL_TOT_DED_012;
                var VL_SLD_CREDOR_TRANSPORTAR_014 = BlocoEBLL.calcRE110_014(e100.e110);
                var DEB_ESP_015 = BlocoEBLL.calcRE110_015(sped, e100.e110);

                e100.e110.VL_TOT_AJ_DEBITOS_004 = VL_TOT_AJ_DEBITOS_004;
                e100.e110.VL_ESTORNOS_CRED_005 = VL_ESTORNOS_CRED_005;
                e100.e110.VL_TOT_AJ_CREDITOS_008 = VL_TOT_AJ_CREDITOS_008;
                e100.e110.VL_ESTORNOS_DEB_009 = VL_ESTORNOS_DEB_009;
                e100.e110.VL_SLD_APURADO_011 = VL_SLD_APURADO_011 >= 0 ? VL_SLD_APURADO_011 : 0;
                e100.e110.VL_TOT_DED_012 = VL_TOT_DED_012;
                e100.e110.VL_ICMS_RECOLHER_013 = VL_ICMS_RECOLHER_013;
                e100.e110.VL_SLD_CREDOR_TRANSPORTAR_014 = VL_SLD_CREDOR_TRANSPORTAR_014;
                e100.e110.DEB_ESP_015 = DEB_ESP_015;

                // The E115 lines depend only on the movements. E116 reads 013 and 015 from the
                // record, so it must follow the assignments above.
                BlocoEBLL.LoadRegistroE115ForRecebimentoEletronico(e100.e110, listMovimentos);
                BlocoEBLL.LoadRegistroE116(e100.e110, dataFn);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(e100.e110, ex);
            }
        }


        #endregion

        #region LOAD REGISTRO E111

        //Registro E0111 / 002, 003 e 004
        private static void LoadRegistroE111(RegistroE110 e110)
        {
            try
            {
                // Appends one E111 with fixed field values to e110.e111. writeE110 emits every
                // entry of that list right after the E110 line, before any E115.
                RegistroE111 e111 = new RegistroE111
                {
                    COD_AJ_APUR_002 = "0", //fixo
                    DESCR_COMPL_AJ_003 = "0", ///fixo
                    VL_AJ_APUR_004 = 100
                };

                e110.e111.Add(e111);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE111(), ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E112

        //Registro E112
        private static void LoadRegistroE112(RegistroE111 e111)
        {
            try
            {
                // One E112 with empty texts and a text IND_PROC_004 of "0" is added to the given
                // E111. writeE111 writes E112 lines right after their parent, before any E113.
                RegistroE112 e112 = new RegistroE112
                {
                    NUM_DA_002 = string.Empty,
                    NUM_PROC_003 = string.Empty,
                    IND_PROC_004 = "0",
                    PROC_005 = string.Empty,
                    TXT_COMPL_006 = string.Empty

                };

                e111.e112.Add(e112);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE112(), ex);
            }
        }

        #endregion

        #region LOAD REGISTRO E113

        //Registro E113
        private static void LoadRegistroE113(RegistroE111 e111)
        {
            try
            {
                // new DateTime() is DateTime.MinValue, so the document date starts at that value.
                // SUB_005 and NUM_DOC_006 start at zero and VL_AJ_ITEM_009 at 100. The record
                // joins the E111's e113 list.
                RegistroE113 e113 = new RegistroE113
                {
                    COD_PART_002 = string.Empty,
                    COD_MOD_003 = string.Empty,
                    SER_004 = string.Empty,
                    SUB_005 = 0,
                    NUM_DOC_006 = 0,
                    DT_DOC_007 = new DateTime(),
                    COD_ITEM_008 = string.Empty,
                    VL_AJ_ITEM_009 = 100,
                    CHV_DOCe_010 = string.Empty
                };

                e111.e113.Add(e113);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE113(), ex);
            }
        }

        #endregion

        #region LOAD REGISTRO E115

        //Registro E115 / E116
        private static void LoadRegistroE115(RegistroE110 e110)
        {
            try
            {
                // One E115 with an empty code, an empty description and an amount of 100 is added
                // to the given E110. writeE110 writes the E115 lines after all E111 lines and
                // before E116.
                RegistroE115 e115 = new RegistroE115
                {
                    COD_INF_ADIC_002 = string.Empty,
                    VL_INF_ADIC_003 = 100,
                    DESCR_COMPL_AJ_004 = string.Empty,
                };

                e110.e115.Add(e115);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE115(), ex);
            }
        }

        //Registro E115 / E116 p/ recebimento eletronico
        private static void LoadRegistroE115ForRecebimentoEletronico(RegistroE110 e110, List<MovimentoSpedViewModel> listMovimentos)
        {
            // Matches Operacao.Tipo against the description text of RECEBIMENTO_ELETRONICO. If no
            // movement matches, no E115 is added. This check sits outside the try below, so an
            // exception raised here reaches LoadRegistroE110's catch instead.
            if (listMovimentos.Exists(i => i.Operacao.Tipo.Equals(Operacao.TIPO.RECEBIMENTO_ELETRONICO.toStringDescription())))
            {
                try
                {
                    // Flattens the products of every electronic-receipt movement and keeps one
                    // entry per (BeneficioUf, Cfop) pair. Each pair becomes one E115.
                    List<MovimentoProdutoSpedViewModel> registros = listMovimentos
                                    .Where(i => i.Operacao.Tipo.Equals(Operacao.TIPO.RECEBIMENTO_ELETRONICO.toStringDescription()))
                                    .SelectMany(i => i.Produtos)
                                    .distinctBy(i => new { BeneficioUf = i.Produto.BeneficioUf, Cfop = i.Cfop })
                                    .ToList();

                    foreach (MovimentoProdutoSpedViewModel registro in registros)
                    {
                        RegistroE115 reg = new RegistroE115();
                        reg.COD_INF_ADIC_002 = registro.Produto.BeneficioUf;
                        // Recomputed over every matching product rather than read from registro,
                        // so which duplicate distinctBy keeps does not change the amount. Example:
                        // products (A, 1102, 10.00), (A, 1102, 5.00) and (B, 1102, 7.00) give two
                        // E115 lines: A with 15.00 and B with 7.00.
                        reg.VL_INF_ADIC_003 = listMovimentos
                                                .Where(i => i.Operacao.Tipo.Equals(Operacao.TIPO.RECEBIMENTO_ELETRONICO.toStringDescription()))
                                                .SelectMany(i => i.Produtos)
                                                .Where(i => i.Cfop.Equals(registro.Cfop) && i.Produto.BeneficioUf.Equals(registro.Produto.BeneficioUf))
                                                .Sum(i => i.Valor_Final);
                        // The CFOP goes into the description as text, so the two example lines
                        // above both carry "1102".
                        reg.DESCR_COMPL_AJ_004 = registro.Cfop.ToString();

                        e110.e115.Add(reg);
                    }
                }
                catch (Exception ex)
                {
                    SpedBLL.customException(new RegistroE115(), ex);
                }
            }
        }

        #endregion

        #region LOAD REGISTRO E116

        //Registro E115 e116
        private static decimal calcRE116_003(RegistroE110 e110)
        {
            // The E116 amount is the E110's 013 plus 015, for example 300.00 + 20.00 = 320.00. A
            // negative 013 lowers it.
            return e110.VL_ICMS_RECOLHER_013 + e110.DEB_ESP_015;
        }

        private static void LoadRegistroE116(RegistroE110 e110, DateTime dtFinal)
        {
            try
            {
                // Obligation codes come from the branch's own state, looked up by
                // Login.get.Filial.Codigo and Filial.UF. E250 and E316 look up by the state of
                // their E200 or E300 instead.
                ObrigacaoIcms obr = ObrigacaoIcmsBLL.getByUF(Login.get.Filial.Codigo, Login.get.Filial.UF);

                string COD_OR = RegistroE116.CODIGO_OBRIGACAO_ICMS.RECOLHIMENTO_ICMS.toStringDescription();
                decimal VL_OR = calcRE116_003(e110);
                // The due date is the period's end date passed down through LoadRegistroE110.
                DateTime DT_VCTO = dtFinal;
                string COD_REC = obr.IcmsCodObrigacao;
                // Two-digit month followed by a four-digit year, six characters in all. This
                // matches the length 6 that writeE116 passes for MES_REF.
                string MES_REF = dtFinal.ToString("MMyyyy");

                // Unlike E250 and E316, this record is added even when VL_OR is zero. NUM_PROC,
                // IND_PROC, PROC and TXT_COMPL are not set here.
                RegistroE116 e116 = new RegistroE116
                {
                    COD_OR_002 = COD_OR,
                    VL_OR_003 = VL_OR,
                    DT_VCTO_004 = DT_VCTO,
                    COD_REC_005 = COD_REC,
                    MES_REF_010 = MES_REF
                };

                e110.e116.Add(e116);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE116(), ex);
            }
        }

        #endregion

        #region LOAD REGISTRO E200

        /// <summary>
        /// Builds the E200/E210 pair for one state. The pair exists only when some movement's
        /// CliFor.Uf equals the enum's description text under the default Equals, with no case
        /// option. E210's sums, by contrast, match C100.UF_PART ignoring case.
        /// </summary>
        private static void readRegistroE200(BlocoE be, List<MovimentoSpedViewModel> listMovimentos, UF uf, DateRangeVr periodo, SpedEFD sped)
        {
            try
            {
                // Only used to decide whether the state appears. The movements themselves do not
                // feed any E210 amount.
                var lmsvm_ufs = listMovimentos
                                .Where(i => i.CliFor.Uf.Equals(uf.toStringDescription()))
                                .ToList();

                if (lmsvm_ufs.Any())
                {
                    RegistroE200 e200 = new RegistroE200
                    {
                        UF_002 = uf.toStringDescription(),
                        DT_INI_003 = periodo.StartDate,
                        DT_FIN_004 = periodo.EndDate,
                    };

                    // E210 receives the period end date, which E250 uses for its due date and
                    // reference month.
                    BlocoEBLL.LoadRegistroE210(e200, sped, uf, periodo.EndDate);

                    be.e200.Add(e200);
                }



            }
            catch (Exception ex)
            {
                // Failures are reported here with the state text, per state, instead of in
                // LoadRegistroE200's catch.
                SpedBLL.customException(new RegistroE200(), " - UF: " + uf.toStringDescription() + " - ", ex);
            }
        }


        /// <summary>
        /// Visits the 27 UF values in this fixed sequence, which is also the order of the E200
        /// lines in the output. A state missing from this list never gets an E200, whatever the
        /// movements hold.
        /// </summary>
        private static void LoadRegistroE200(BlocoE be, List<MovimentoSpedViewModel> listMovimentos, DateRangeVr periodo, SpedEFD sped)
        {
            try
            {
                readRegistroE200(be, listMovimentos, UF.AC, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.AL, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.AM, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.AP, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.BA, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.CE, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.DF, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.ES, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.GO, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.MA, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.MG, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.MS, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.MT, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.PA, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.PB, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.PE, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.PI, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.PR, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.RJ, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.RN, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.RO, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.RR, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.RS, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.SC, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.SE, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.SP, periodo, sped);
                readRegistroE200(be, listMovimentos, UF.TO, periodo, sped);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE200(), ex);
            }
        }

        #endregion

        #region LOAD REGISTRO E210 

        private static Decimal calcRE210_004(SpedEFD sped, UF uf)
        {
            var bc = sped.BlocoC;
            // Sums VL_ICMS_ST_009 of C190 lines whose CFOP is one of the 14 listed. Only C100
            // documents whose UF_PART matches this state, ignoring case, are included, with no
            // operation or situation filter. calcRE210_006 excludes exactly this list, so the two
            // lists must be edited together.
            return bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)
            ).Sum(i => i.C190.
            Where(j => (j.CFOP_003.Equals(1410) || j.CFOP_003.Equals(1411) || j.CFOP_003.Equals(1414) || j.CFOP_003.Equals(1415) || j.CFOP_003.Equals(1660) || j.CFOP_003.Equals(1661) || j.CFOP_003.Equals(1662) || j.CFOP_003.Equals(2410) || j.CFOP_003.Equals(2411) || j.CFOP_003.Equals(2414) || j.CFOP_003.Equals(2415) || j.CFOP_003.Equals(2660) || j.CFOP_003.Equals(2661) || j.CFOP_003.Equals(2662)))
            .Sum(j => j.VL_ICMS_ST_009));
        }
        private static Decimal calcRE210_005(SpedEFD sped, UF uf)
        {
            var bc = sped.BlocoC;
            // Same document match as calcRE210_004, restricted to CFOP 1603 and 2603.
            return bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)
            ).Sum(i => i.C190.Where(j => j.CFOP_003.Equals(1603) || j.CFOP_003.Equals(2603)).Sum(k => k.VL_ICMS_ST_009));
        }
        private static Decimal calcRE210_006(SpedEFD sped, RegistroE210 e210, UF uf)
        {
            var bc = sped.BlocoC;
            // Two parts. The first is E220 adjustments whose code has third character 1 and fourth
            // 2 or 3. The second is the ST of C190 lines whose CFOP text starts with 1 or 2 and is
            // not in calcRE210_004's list. Example: for this state, lines with CFOP 1102 at 5.00
            // and CFOP 1410 at 8.00 give 5.00 here and 8.00 in 004.
            return e210.e220.Where(i => i.COD_AJ_APUR_002.Substring(2, 1).Equals("1")
                && (i.COD_AJ_APUR_002.Substring(3, 1).Equals("2") || i.COD_AJ_APUR_002.Substring(3, 1).Equals("3"))).Sum(i => i.VL_AJ_APUR_004)
                + bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)
            ).Sum(i => i.C190.Where(j => (j.CFOP_003.ToString().Substring(0, 1).Equals("1") || j.CFOP_003.ToString().Substring(0, 1).Equals("2")) && (!j.CFOP_003.Equals(1410) && !j.CFOP_003.Equals(1411) && !j.CFOP_003.Equals(1414) && !j.CFOP_003.Equals(1415) && !j.CFOP_003.Equals(1660) && !j.CFOP_003.Equals(1661) && !j.CFOP_003.Equals(1662) && !j.CFOP_003.Equals(2410)
            && !j.CFOP_003.Equals(2411) && !j.CFOP_003.Equals(2414) && !j.CFOP_003.Equals(2415) && !j.CFOP_003.Equals(2660) && !j.CFOP_003.Equals(2661) && !j.CFOP_003.Equals(2662))).Sum(k => k.VL_ICMS_ST_009));
        }
        private static Decimal calcRE210_008(SpedEFD sped, UF uf)
        {
            var bc = sped.BlocoC;
            // Counts C190 lines whose CFOP, turned into text, starts with 5 or 6. Example: CFOP
            // 5405 gives "5405" and counts; 1405 does not.
            return bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)
            ).Sum(i => i.C190.Where(j => j.CFOP_003.ToString().Substring(0, 1) == "5" || j.CFOP_003.ToString().Substring(0, 1) == "6").Sum(k => k.VL_ICMS_ST_009));
        }
        private static Decimal calcRE210_009(RegistroE210 e210)
        {
            // E220 adjustments whose third character is 1 and whose fourth is 0 or 1.
            return e210.e220.Sum(k =>
            k.COD_AJ_APUR_002.Substring(2, 1).Equals("1") && (k.COD_AJ_APUR_002.Substring(3, 1).Equals("0") || k.COD_AJ_APUR_002.Substring(3, 1).Equals("1")) ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE210_010(SpedEFD sped, UF uf)
        {
            var bc = sped.BlocoC;
            // C197 values of this state's documents whose code has third character 3, 4 or 5 and
            // fourth 1. Unlike calcRE110_003, no situation filter is applied.
            return bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)
            ).Sum(i => i.C195.Sum(j => j.C197.Where(k => (k.COD_AJ_002.Substring(2, 1) == "3" || k.COD_AJ_002.Substring(2, 1) == "4" || k.COD_AJ_002.Substring(2, 1) == "5") && k.COD_AJ_002.Substring(3, 1) == "1").Sum(l => l.VL_ICMS_007)));
        }
        /// <summary>
        /// Raw ST balance: (008 + 009 + 010) − (003 + 004 + 005 + 006 + 007), returned without
        /// clamping. LoadRegistroE210 floors it for 011 and turns a negative value into the carried
        /// credit 014, so 006 and 009 must be stored before this runs.
        /// </summary>
        private static Decimal calcRE210_011(RegistroE210 e210)
        {
            var result = ((e210.VL_RETENCAO_ST_008 + e210.VL_OUT_DEB_ST_009 + e210.VL_AJ_DEBITOS_ST_010) - (e210.VL_SLD_CRED_ANT_ST_003 + e210.VL_DEVOL_ST_004 + e210.VL_RESSARC_ST_005 + e210.VL_OUT_CRED_ST_006 + e210.VL_AJ_CREDITOS_ST_007));
            return result;
        }
        private static Decimal calcRE210_012(SpedEFD sped, RegistroE210 e210, UF uf)
        {
            var bc = sped.BlocoC;
            // Deductions: E220 adjustments with third character 1 and fourth 4, plus this state's
            // C197 values with third character 6 and fourth 1.
            return e210.e220.Where(i => i.COD_AJ_APUR_002.Substring(2, 1).Equals("1") && i.COD_AJ_APUR_002.Substring(3, 1).Equals("4")).Sum(i => i.VL_AJ_APUR_004) +
            bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)
            ).Sum(i => i.C195.Sum(j => j.C197.Where(k => k.COD_AJ_002.Substring(2, 1) == "6" && k.COD_AJ_002.Substring(3, 1) == "1").Sum(l => l.VL_ICMS_007)));
        }

        private static Decimal calcRE210_015(SpedEFD sped, RegistroE210 e210, UF uf)
        {
            var bc = sped.BlocoC;
            var be = sped.BlocoE;
            // Special ST debits: C197 values on this state's documents with third character 7 and
            // fourth 1, plus E220 adjustments with third character 1 and fourth 5.
            return bc.C100.Where(i => i.UF_PART.Equals(uf.toStringDescription(), StringComparison.OrdinalIgnoreCase)).Sum(i => i.C195.Sum(j => j.C197.Where(k => k.COD_AJ_002.Substring(2, 1).Equals("7") && k.COD_AJ_002.Substring(3, 1).Equals("1")).Sum(l => l.VL_ICMS_007))) +
            e210.e220.Where(i => i.COD_AJ_APUR_002.Substring(2, 1).Equals("1") && i.COD_AJ_APUR_002.Substring(3, 1).Equals("5")).Sum(i => i.VL_AJ_APUR_004);
        }
        /// <summary>
        /// Block C totals and the zero prior balance and credit adjustments go into the
        /// initializer. The helpers that read e220 or the record's own fields then run in
        /// dependency order: 006 and 009, then the balance from both, then deductions, then 013
        /// from the stored floored balance and 014 from the raw one. Example: debits of 300.00
        /// against credits of 500.00 give a raw −200.00, so 011 = 0, 013 = 0 − 012 and 014 =
        /// 200.00.
        /// </summary>
        private static void LoadRegistroE210(RegistroE200 e200, SpedEFD sped, UF uf, DateTime dataFn)
        {
            try
            {
                // The movement indicator looks at CST 10, 30 or 70 (C190 writes the origin before
                // them: "010") across all C100 documents, not only those of this state, so every
                // E210 of a file gets the same value.
                var check = sped.BlocoC.C100.Any(i => i.C190.Any(k => k.CST_ICMS_002.EndsWith("10") || k.CST_ICMS_002.EndsWith("30") || k.CST_ICMS_002.EndsWith("70")));
                int IND_MOV_ST_002 = check ? 1 : 0;
                decimal VL_SLD_CRED_ANT_ST_003 = 0;
                decimal VL_DEVOL_ST_004 = BlocoEBLL.calcRE210_004(sped, uf);
                decimal VL_RESSARC_ST_005 = BlocoEBLL.calcRE210_005(sped, uf);
                decimal VL_AJ_CREDITOS_ST_007 = 0;
                decimal VL_RETENCAO_ST_008 = BlocoEBLL.calcRE210_008(sped, uf);
                decimal VL_AJ_DEBITOS_ST_010 = BlocoEBLL.calcRE210_010(sped, uf);

                // The initializer fills only the fields whose helpers do not read e210. Every
                // later field depends on the record.
                e200.e210 = new RegistroE210()
                {
                    IND_MOV_ST_002 = IND_MOV_ST_002,
                    VL_SLD_CRED_ANT_ST_003 = VL_SLD_CRED_ANT_ST_003,
                    VL_DEVOL_ST_004 = VL_DEVOL_ST_004,
                    VL_RESSARC_ST_005 = VL_RESSARC_ST_005,
                    VL_AJ_CREDITOS_ST_007 = VL_AJ_CREDITOS_ST_007,
                    VL_RETENCAO_ST_008 = VL_RETENCAO_ST_008,
                    VL_AJ_DEBITOS_ST_010 = VL_AJ_DEBITOS_ST_010
                };

                // Stored immediately, since calcRE210_011 reads it from the record.
                var VL_OUT_CRED_ST_006 = BlocoEBLL.calcRE210_006(sped, e200.e210, uf);
                e200.e210.VL_OUT_CRED_ST_006 = VL_OUT_CRED_ST_006;
                var VL_OUT_DEB_ST_009 = BlocoEBLL.calcRE210_009(e200.e210);
                e200.e210.VL_OUT_DEB_ST_009 = VL_OUT_DEB_ST_009;
                var VL_SLD_DEV_ANT_ST_011 = BlocoEBLL.calcRE210_011(e200.e210);
                // The floored value goes to the record, and 013 below is computed from it. The raw
                // local is kept for 014.
                e200.e210.VL_SLD_DEV_ANT_ST_011 = VL_SLD_DEV_ANT_ST_011 >= 0 ? VL_SLD_DEV_ANT_ST_011 : 0;
                var VL_DEDUÇÕES_ST_012 = BlocoEBLL.calcRE210_012(sped, e200.e210, uf);
                e200.e210.VL_DEDUÇÕES_ST_012 = VL_DEDUÇÕES_ST_012;
                var VL_ICMS_RECOL_ST_013 = e200.e210.VL_SLD_DEV_ANT_ST_011 - e200.e210.VL_DEDUÇÕES_ST_012;
                e200.e210.VL_ICMS_RECOL_ST_013 = VL_ICMS_RECOL_ST_013;
                // Uses the raw local, not the floored field, so a negative balance becomes the
                // credit carried forward.
                var VL_SLD_CRED_ST_TRANSPORTAR_014 = VL_SLD_DEV_ANT_ST_011 >= 0 ? 0 : Math.Abs(VL_SLD_DEV_ANT_ST_011);
                var DEB_ESP_ST_015 = BlocoEBLL.calcRE210_015(sped, e200.e210, uf);

                e200.e210.VL_SLD_CRED_ST_TRANSPORTAR_014 = VL_SLD_CRED_ST_TRANSPORTAR_014;
                e200.e210.DEB_ESP_ST_015 = DEB_ESP_ST_015;

                // Last, because E250's amount is 013 + 015 of this record.
                LoadRegistroE250(e200.e210, uf, dataFn);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(e200.e210, ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E220

        //Registro E220
        private static void LoadRegistroE220(RegistroE210 e210)
        {
            try
            {
                // Appends to e210.e220, the list read by calcRE210_006, 009, 012 and 015.
                // writeE210 writes that list after the E210 line and before any E250.
                RegistroE220 e220 = new RegistroE220
                {
                    COD_AJ_APUR_002 = string.Empty,
                    DESCR_COMPL_AJ_003 = string.Empty,
                    VL_AJ_APUR_004 = 100,
                };

                e210.e220.Add(e220);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE220(), ex);
            }
        }

        #endregion

        #region Load e230
        //registro e230
        private static void LoadRegistroE230(RegistroE220 e220)
        {
            try
            {
                // Added under the given E220, and written before any E240 of the same parent.
                // IND_PROC_004 is numeric here, while E112 holds it as text.
                RegistroE230 e230 = new RegistroE230
                {
                    NUM_DA_002 = string.Empty,
                    NUM_PROC_003 = string.Empty,
                    IND_PROC_004 = 0,
                    PROC_005 = string.Empty,
                    TXT_COMPL_006 = string.Empty
                };

                e220.e230.Add(e230);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE230(), ex);
            }
        }
        #endregion

        #region Load E240
        //Registro E240
        private static void LoadRegistroE240(RegistroE220 e220)
        {
            try
            {
                // Same shape as E113: zero SUB and NUM_DOC, a DateTime.MinValue date and an amount
                // of 100. The record is attached to the E220's e240 list.
                RegistroE240 e240 = new RegistroE240
                {
                    COD_PART_002 = string.Empty,
                    COD_MOD_003 = string.Empty,
                    SER_004 = string.Empty,
                    SUB_005 = 0,
                    NUM_DOC_006 = 0,
                    DT_DOC_007 = new DateTime(),
                    COD_ITEM_008 = string.Empty,
                    VL_AJ_ITEM_009 = 100,
                    CHV_DOCe_010 = string.Empty
                };

                e220.e240.Add(e240);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE240(), ex);
            }
        }

        #endregion

        #region Load E250

        private static decimal calcRE250_003(RegistroE210 e210)
        {
            // The ST payment amount is 013 + 015 of the same E210, for example 150.00 + 0 =
            // 150.00.
            return e210.VL_ICMS_RECOL_ST_013 + e210.DEB_ESP_ST_015;
        }
        //Registro E250
        private static void LoadRegistroE250(RegistroE210 e210, UF uf, DateTime dtFinal)
        {
            try
            {
                var vL_OR = calcRE250_003(e210);
                // No E250 is written when the amount is zero, so a state with nothing owed keeps
                // its E210 without obligation lines.
                if (vL_OR.isNotZero())
                {
                    // Looked up for the E200's state, not the branch's, because COD_REC below is
                    // read from this result.
                    ObrigacaoIcms obr = ObrigacaoIcmsBLL.getByUF(Login.get.Filial.Codigo, uf.toStringDescription());

                    // If the E200 state equals the branch's state, ignoring case, the ST
                    // obligation code and IcmsStSaidaUfCodObrigacao are used. Any other state uses
                    // the other-state code and IcmsStSaidaOutraUfCodObrigacao. Example: a branch
                    // in SP with an E200 for RJ gets the other-state pair.
                    RegistroE250 e250 = new RegistroE250
                    {
                        COD_OR_002 = uf.toStringDescription().Equals(Login.get.Filial.UF, StringComparison.OrdinalIgnoreCase) ? RegistroE116.CODIGO_OBRIGACAO_ICMS.RECOLHIMENTO_ICMS_ST.toStringDescription() : RegistroE116.CODIGO_OBRIGACAO_ICMS.RECOLHIMENTO_ICMS_OUTRA_UF.toStringDescription(),
                        VL_OR_003 = vL_OR,
                        DT_VCTO_004 = dtFinal,
                        COD_REC_005 = uf.toStringDescription().Equals(Login.get.Filial.UF, StringComparison.OrdinalIgnoreCase) ? obr.IcmsStSaidaUfCodObrigacao : obr.IcmsStSaidaOutraUfCodObrigacao,
                        MES_REF_010 = dtFinal.ToString("MMyyyy")
                    };

                    e210.e250.Add(e250);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE250(), ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E300

        /// <summary>
        /// Same gating as readRegistroE200: an E300/E310 pair exists only for states named by some
        /// movement's CliFor.Uf, and a failure is reported with the state text.
        /// </summary>
        private static void readRegistroE300(BlocoE be, List<MovimentoSpedViewModel> listMovimentos, UF uf, DateRangeVr periodo, SpedEFD sped)
        {
            try
            {
                var lmsvm_ufs = listMovimentos
                               .Where(i => i.CliFor.Uf.Equals(uf.toStringDescription()))
                               .ToList();

                if (lmsvm_ufs.Any())
                {
                    RegistroE300 e300 = new RegistroE300
                    {
                        UF_002 = uf.toStringDescription(),
                        DT_INI_003 = periodo.StartDate,
                        DT_FIN_004 = periodo.EndDate,
                    };

                    // E310 is filled before e300 joins the block, and it receives the end date for
                    // the E316 due date.
                    BlocoEBLL.LoadRegistroE310(e300, sped, uf, periodo.EndDate);

                    be.e300.Add(e300);
                }



            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE300(), " - UF: " + uf.toStringDescription() + " - ", ex);
            }
        }

        /// <summary>
        /// Same fixed 27-state sequence as LoadRegistroE200, which sets the order of the E300
        /// lines.
        /// </summary>
        private static void LoadRegistroE300(BlocoE be, List<MovimentoSpedViewModel> listMovimentos, DateRangeVr periodo, SpedEFD sped)
        {
            try
            {
                readRegistroE300(be, listMovimentos, UF.AC, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.AL, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.AM, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.AP, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.BA, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.CE, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.DF, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.ES, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.GO, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.MA, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.MG, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.MS, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.MT, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.PA, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.PB, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.PE, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.PI, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.PR, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.RJ, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.RN, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.RO, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.RR, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.RS, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.SC, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.SE, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.SP, periodo, sped);
                readRegistroE300(be, listMovimentos, UF.TO, periodo, sped);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE300(), ex);
            }
        }

        #endregion

        #region Load derivados registroe310

        // Registro e310 
        private static int getIndMovFcpDifal(SpedEFD sped)
        {
            // Returns 1 when any C100 in the file has a positive FCP, destination or sender amount
            // in its C101, regardless of state or operation. Every E310 of a file therefore
            // carries the same indicator. C101 is read directly, so each C100 must have one.
            return sped.BlocoC.C100.Any(i => i.C101.VL_FCP_UF_DEST_002.isGreaterThanZero() ||
                                      i.C101.VL_ICMS_UF_DEST_003.isGreaterThanZero() ||
                                      i.C101.VL_ICMS_UF_REM_004.isGreaterThanZero()) ? 1 : 0;
        }

        private static Decimal calcRE310_004(RegistroE300 e300, SpedEFD sped)
        {
            // DIFAL debits for this E300's state, counting documents with IND_OPER_002 of 1
            // outside situations 1 and 7. The declarant's state (Bloco0 0000 UF_009) collects
            // VL_ICMS_UF_REM_004 of all such documents whatever their destination. Each state
            // collects VL_ICMS_UF_DEST_003 of documents whose UF_PART is that state. Example: a
            // declarant in SP with one sale to MG of REM 20.00 and DEST 80.00 gives 20.00 in the
            // SP E310 and 80.00 in the MG E310.
            var be = sped.BlocoE;
            var bc = sped.BlocoC;
            var tt = e300.UF_002.Equals(sped.Bloco0.b0000.UF_009, StringComparison.InvariantCultureIgnoreCase) ? bc.C100.Where(i => i.IND_OPER_002 == 1 && (i.COD_SIT_006 != 1 && i.COD_SIT_006 != 7)).Sum(i => i.C101.VL_ICMS_UF_REM_004) : 0;
            var tt_2 = bc.C100.Where(i => i.IND_OPER_002 == 1 && i.UF_PART.Equals(e300.UF_002, StringComparison.InvariantCultureIgnoreCase) && (i.COD_SIT_006 != 1 && i.COD_SIT_006 != 7)).Sum(i => i.C101.VL_ICMS_UF_DEST_003);
            return tt + tt_2;
        }
        private static Decimal calcRE310_005(RegistroE310 e310)
        {
            // E311 adjustments with third character 2 and fourth 0 or 1. Third character 2 marks
            // the DIFAL side throughout these helpers.
            return e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("2") && (k.COD_AJ_APUR_002.Substring(3, 1).Equals("0") || k.COD_AJ_APUR_002.Substring(3, 1).Equals("1")) ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE310_006(RegistroE300 e300, SpedEFD sped)
        {
            // DIFAL credits from documents with IND_OPER_002 of 0, with no situation filter. The
            // declarant's state collects their DEST_003, and the state matching UF_PART collects
            // their REM_004, the reverse pairing of calcRE310_004.
            var bc = sped.BlocoC;
            var tt = e300.UF_002.Equals(sped.Bloco0.b0000.UF_009, StringComparison.InvariantCultureIgnoreCase) ? bc.C100.Where(i => i.IND_OPER_002 == 0).Sum(i => i.C101.VL_ICMS_UF_DEST_003) : 0;
            var tt_2 = bc.C100.Where(i => i.IND_OPER_002 == 0 && i.UF_PART.Equals(e300.UF_002, StringComparison.InvariantCultureIgnoreCase)).Sum(i => i.C101.VL_ICMS_UF_REM_004);
            return tt + tt_2;
        }
        private static Decimal calcRE310_007(RegistroE310 e310)
        {
            return e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("2") && (k.COD_AJ_APUR_002.Substring(3, 1).Equals("2") || k.COD_AJ_APUR_002.Substring(3, 1).Equals("3")) ? k.VL_AJ_APUR_004 : 0);
        }
        /// <summary>
        /// (004 + 005) − (003 + 006 + 007), floored at zero. calcRE310_011 is the same difference
        /// reversed and floored, so only one of the two is nonzero. Example: 004 = 120.00 and 006 =
        /// 50.00 with the rest zero give 008 = 70.00 and 011 = 0.
        /// </summary>
        private static Decimal calcRE310_008(RegistroE310 e310)
        {
            var result = e310.VL_TOT_DEBITOS_DIFAL_004 + e310.VL_OUT_DEB_DIFAL_005 - (e310.VL_SLD_CRED_ANT_DIFAL_003 + e310.VL_TOT_CREDITOS_DIFAL_006 + e310.VL_OUT_CRED_DIFAL_007);
            return result >= 0 ? result : 0;
        }
        private static Decimal calcRE310_009(RegistroE310 e310)
        {
            return e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("2") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("4") ? k.VL_AJ_APUR_004 : 0);
        }
        /// <summary>
        /// Payable DIFAL after deductions, floored at zero: 008 = 70.00 and 009 = 90.00 give 0, not
        /// −20.00.
        /// </summary>
        private static Decimal calcRE310_010(RegistroE310 e310)
        {
            var result = e310.VL_SLD_DEV_ANT_DIFAL_008 - e310.VL_DEDUCOES_DIFAL_009;
            return result >= 0 ? result : 0;
        }
        private static Decimal calcRE310_011(RegistroE310 e310)
        {
            var result = e310.VL_SLD_CRED_ANT_DIFAL_003 + e310.VL_TOT_CREDITOS_DIFAL_006 + e310.VL_OUT_CRED_DIFAL_007 - (e310.VL_TOT_DEBITOS_DIFAL_004 + e310.VL_OUT_DEB_DIFAL_005);
            return result >= 0 ? result : 0;
        }
        private static Decimal calcRE310_012(RegistroE300 e300, SpedEFD sped)
        {
            // Special DIFAL debits: E311 adjustments with third character 2 and fourth 5, plus the
            // outgoing documents calcRE310_004 leaves out, those with situation 1 or 7. Those
            // amounts are split the same way: REM_004 to the declarant's state and DEST_003 to the
            // UF_PART state. e300.e310 must already be assigned, because e311 is reached through
            // it.
            var bc = sped.BlocoC;
            var tt = e300.e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("2") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("5") ? k.VL_AJ_APUR_004 : 0);
            var tt_2 = e300.UF_002.Equals(sped.Bloco0.b0000.UF_009, StringComparison.InvariantCultureIgnoreCase) ? bc.C100.Where(i => i.IND_OPER_002 == 1 && (i.COD_SIT_006 == 1 || i.COD_SIT_006 == 7)).Sum(i => i.C101.VL_ICMS_UF_REM_004) : 0;
            var tt_3 = bc.C100.Where(i => i.IND_OPER_002 == 1 && (i.COD_SIT_006 == 1 || i.COD_SIT_006 == 7) && i.UF_PART.Equals(e300.UF_002, StringComparison.InvariantCultureIgnoreCase)).Sum(i => i.C101.VL_ICMS_UF_DEST_003);
            return tt + tt_2 + tt_3;
        }
        private static Decimal calcRE310_014(RegistroE300 e300, SpedEFD sped)
        {
            // FCP debits are zero for the declarant's own state. Any other state collects
            // VL_FCP_UF_DEST_002 of outgoing documents outside situations 1 and 7 that are
            // addressed to it.
            var bc = sped.BlocoC;
            return e300.UF_002.Equals(sped.Bloco0.b0000.UF_009, StringComparison.InvariantCultureIgnoreCase) ? 0 : bc.C100.Where(i => i.IND_OPER_002 == 1 && (i.COD_SIT_006 != 1 && i.COD_SIT_006 != 7) && i.UF_PART.Equals(e300.UF_002, StringComparison.InvariantCultureIgnoreCase)).Sum(i => i.C101.VL_FCP_UF_DEST_002);
        }
        private static Decimal calcRE310_015(RegistroE310 e310)
        {
            // E311 adjustments with third character 3 feed the FCP side. The fourth character is 0
            // or 1 here, 2 or 3 in calcRE310_017, 4 in 019 and 5 in the E311 part of 022, matching
            // the DIFAL codes that use third character 2.
            return e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("3") && (k.COD_AJ_APUR_002.Substring(3, 1).Equals("0") || k.COD_AJ_APUR_002.Substring(3, 1).Equals("1")) ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE310_016(RegistroE300 e300, SpedEFD sped)
        {
            // Same own-state zero rule as calcRE310_014. Other states collect the FCP of
            // IND_OPER_002 0 documents from that participant state, with no situation filter.
            var bc = sped.BlocoC;
            return e300.UF_002.Equals(sped.Bloco0.b0000.UF_009, StringComparison.InvariantCultureIgnoreCase) ? 0 : bc.C100.Where(i => i.IND_OPER_002 == 0 && i.UF_PART.Equals(e300.UF_002, StringComparison.InvariantCultureIgnoreCase)).Sum(i => i.C101.VL_FCP_UF_DEST_002);
        }
        private static Decimal calcRE310_017(RegistroE310 e310)
        {
            return e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("3") && (k.COD_AJ_APUR_002.Substring(3, 1).Equals("2") || k.COD_AJ_APUR_002.Substring(3, 1).Equals("3")) ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE310_018(RegistroE310 e310)
        {
            // Same floored pair as 008 and 011, applied to the FCP fields 013 to 017. Example: 014
            // = 30.00 and 016 = 10.00 give 018 = 20.00 and 021 = 0.
            var result = e310.VL_TOT_DEB_FCP_014 + e310.VL_OUT_DEB_FCP_015 - (e310.VL_SLD_CRED_ANT_FCP_013 + e310.VL_TOT_CRED_FCP_016 + e310.VL_OUT_CRED_FCP_017);
            return result >= 0 ? result : 0;
        }
        private static Decimal calcRE310_019(RegistroE310 e310)
        {
            return e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("3") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("4") ? k.VL_AJ_APUR_004 : 0);
        }
        private static Decimal calcRE310_020(RegistroE310 e310)
        {
            // 018 − 019, floored at zero.
            var result = e310.VL_SLD_DEV_ANT_FCP_018 - e310.VL_DEDUCOES_FCP_019;
            return result >= 0 ? result : 0;
        }
        private static Decimal calcRE310_021(RegistroE310 e310)
        {
            var result = e310.VL_SLD_CRED_ANT_FCP_013 + e310.VL_TOT_CRED_FCP_016 + e310.VL_OUT_CRED_FCP_017 - (e310.VL_TOT_DEB_FCP_014 + e310.VL_OUT_DEB_FCP_015);
            return result >= 0 ? result : 0;
        }
        private static Decimal calcRE310_022(RegistroE300 e300, SpedEFD sped)
        {
            // E311 adjustments with third character 3 and fourth 5, plus, for states other than
            // the declarant's, the FCP of outgoing situation 1 or 7 documents sent to that state.
            var bc = sped.BlocoC;
            var tt = e300.e310.e311.Sum(k => k.COD_AJ_APUR_002.Substring(2, 1).Equals("3") && k.COD_AJ_APUR_002.Substring(3, 1).Equals("5") ? k.VL_AJ_APUR_004 : 0);
            var tt_2 = e300.UF_002.Equals(sped.Bloco0.b0000.UF_009, StringComparison.InvariantCultureIgnoreCase) ? 0 : bc.C100.Where(i => i.IND_OPER_002 == 1 && (i.COD_SIT_006 == 1 || i.COD_SIT_006 == 7) && i.UF_PART.Equals(e300.UF_002, StringComparison.InvariantCultureIgnoreCase)).Sum(i => i.C101.VL_FCP_UF_DEST_002);
            return tt + tt_2;
        }


        #endregion

        #region Load registro e310
        /// <summary>
        /// Block C totals and the zero prior balances go into the initializer, and the remaining
        /// fields are read back from the record. 010 and 020 run after their deductions 009 and 019
        /// are stored. 012 and 022 reach e311 through e300.e310, so the record must be assigned
        /// first. E316 runs last because it sums 010, 012, 020 and 022.
        /// </summary>
        private static void LoadRegistroE310(RegistroE300 e300, SpedEFD sped, UF uf, DateTime dtFinal)
        {
            try
            {
                // Gives the same value for every E310 in the file; see getIndMovFcpDifal.
                var IND_MOV_FCP_DIFAL_002 = getIndMovFcpDifal(sped);
                var VL_SLD_CRED_ANT_DIFAL_003 = 0;
                var VL_TOT_DEBITOS_DIFAL_004 = BlocoEBLL.calcRE310_004(e300, sped);
                var VL_TOT_CREDITOS_DIFAL_006 = BlocoEBLL.calcRE310_006(e300, sped);

                var VL_SLD_CRED_ANT_FCP_013 = 0; 
                var VL_TOT_DEB_FCP_014 = BlocoEBLL.calcRE310_014(e300, sped);
                var VL_TOT_CRED_FCP_016 = BlocoEBLL.calcRE310_016(e300, sped);

                // The initializer fills only the fields that come straight from Block C and the
                // zero prior balances. Everything after it reads this record.
                e300.e310 = new RegistroE310
                {
                    IND_MOV_FCP_DIFAL_002 = IND_MOV_FCP_DIFAL_002,
                    VL_SLD_CRED_ANT_DIFAL_003 = VL_SLD_CRED_ANT_DIFAL_003,
                    VL_TOT_DEBITOS_DIFAL_004 = VL_TOT_DEBITOS_DIFAL_004,
                    VL_TOT_CREDITOS_DIFAL_006 = VL_TOT_CREDITOS_DIFAL_006,

                    VL_SLD_CRED_ANT_FCP_013 = VL_SLD_CRED_ANT_FCP_013,
                    VL_TOT_DEB_FCP_014 = VL_TOT_DEB_FCP_014,
                    VL_TOT_CRED_FCP_016 = VL_TOT_CRED_FCP_016
                };

                e300.e310.VL_SLD_DEV_ANT_DIFAL_008 = BlocoEBLL.calcRE310_008(e300.e310);
                e300.e310.VL_SLD_CRED_TRANSPORTAR_DIFAL_011 = BlocoEBLL.calcRE310_011(e300.e310);

                e300.e310.VL_SLD_DEV_ANT_FCP_018 = BlocoEBLL.calcRE310_018(e300.e310);
                e300.e310.VL_SLD_CRED_TRANSPORTAR_FCP_021 = BlocoEBLL.calcRE310_021(e300.e310);

                e300.e310.VL_OUT_DEB_DIFAL_005 = BlocoEBLL.calcRE310_005(e300.e310);
                e300.e310.VL_OUT_CRED_DIFAL_007 = BlocoEBLL.calcRE310_007(e300.e310);
                e300.e310.VL_DEDUCOES_DIFAL_009 = BlocoEBLL.calcRE310_009(e300.e310);
                e300.e310.VL_RECOL_DIFAL_010 = BlocoEBLL.calcRE310_010(e300.e310);
                // Computed only after e300.e310 is in place, since calcRE310_012 reads
                // e300.e310.e311.
                e300.e310.DEB_ESP_DIFAL_012 = BlocoEBLL.calcRE310_012(e300, sped);

                e300.e310.VL_OUT_DEB_FCP_015 = BlocoEBLL.calcRE310_015(e300.e310);
                e300.e310.VL_OUT_CRED_FCP_017 = BlocoEBLL.calcRE310_017(e300.e310);
                e300.e310.VL_DEDUCOES_FCP_019 = BlocoEBLL.calcRE310_019(e300.e310);
                e300.e310.VL_RECOL_FCP_020 = BlocoEBLL.calcRE310_020(e300.e310);
                e300.e310.DEB_ESP_FCP_022 = BlocoEBLL.calcRE310_022(e300, sped);

                BlocoEBLL.LoadRegistroE316(e300.e310, uf, dtFinal);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(e300.e310, ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E311

        //Registro E311
        private static void LoadRegistroE311(RegistroE310 e310)
        {
            try
            {
                // Appends to e310.e311, the list read by the E311 parts of calcRE310_005 to 022.
                // writeE310 writes its entries after the E310 line and before E316.
                RegistroE311 e311 = new RegistroE311
                {
                    COD_AJ_APUR_002 = string.Empty,
                    DESCR_COMPL_AJ_003 = string.Empty,
                    VL_AJ_APUR_004 = 100,
                };

                e310.e311.Add(e311);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE311(), ex);
            }
        }

        #endregion

        #region Load e312
        //registro e312
        private static void LoadRegistroE312(RegistroE311 e311)
        {
            try
            {
                // Placed under the given E311, and written before any of its E313 lines.
                // IND_PROC_004 is numeric here, as in E230.
                RegistroE312 e312 = new RegistroE312
                {
                    NUM_DA_002 = string.Empty,
                    NUM_PROC_003 = string.Empty,
                    IND_PROC_004 = 1,
                    PROC_005 = string.Empty,
                    TXT_COMPL_006 = string.Empty
                };

                e311.e312.Add(e312);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE312(), ex);
            }
        }
        #endregion

        #region Load e313
        //Registro e313
        private static void LoadRegistroE313(RegistroE311 e311)
        {
            try
            {
                // Field order differs from E113 and E240: the electronic key is field 007 and the
                // date is 008. writeE313 follows that order.
                RegistroE313 e313 = new RegistroE313
                {
                    COD_PART_002 = string.Empty,
                    COD_MOD_003 = string.Empty,
                    SER_004 = string.Empty,
                    SUB_005 = 1,
                    NUM_DOC_006 = 1,
                    CHV_DOCe_007 = string.Empty,
                    DT_DOC_008 = new DateTime(2018, 1, 1),
                    COD_ITEM_009 = string.Empty,
                    VL_AJ_ITEM_010 = 20
                };

                e311.e313.Add(e313);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE313(), ex);
            }
        }

        #endregion

        #region Load registro e316

        //Registro e316
        private static Decimal calcRE316_003(RegistroE310 e310)
        {
            // Total payable for the state is DIFAL 010 + 012 plus FCP 020 + 022, for example 70.00
            // + 0 + 10.00 + 5.00 = 85.00.
            return e310.VL_RECOL_DIFAL_010 + e310.DEB_ESP_DIFAL_012 + e310.VL_RECOL_FCP_020 + e310.DEB_ESP_FCP_022;
        }
        private static void LoadRegistroE316(RegistroE310 e310, UF uf, DateTime dtFinal)
        {
            try
            {
                var vL_OR = calcRE316_003(e310);
                // Skipped when the total is zero, so a state with no DIFAL or FCP due keeps its
                // E310 without an E316.
                if (vL_OR.isNotZero())
                {
                    // Uses the same obligation code as E116. COD_REC comes from the lookup for the
                    // E300's state, not the branch's.
                    string COD_OR = RegistroE116.CODIGO_OBRIGACAO_ICMS.RECOLHIMENTO_ICMS.toStringDescription();
                    DateTime DT_VCTO = dtFinal;

                    ObrigacaoIcms obr = ObrigacaoIcmsBLL.getByUF(Login.get.Filial.Codigo, uf.toStringDescription());
                    string COD_REC = obr.IcmsCodObrigacao;
                    string MES_REF = dtFinal.ToString("MMyyyy");

                    RegistroE316 e316 = new RegistroE316
                    {
                        COD_OR_002 = COD_OR,
                        VL_OR_003 = vL_OR,
                        DT_VCTO_004 = DT_VCTO,
                        COD_REC_005 = COD_REC,
                        MES_REF_010 = MES_REF
                    };

                    e310.e316.Add(e316);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE316(), ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E500

        /// <summary>
        /// Monthly IPI assessment covering the whole period. e500 is added to the block before E510
        /// and E520 are built, so it remains in be.e500 if either step throws. E520 must follow
        /// E510, because its totals are sums over e500.e510.
        /// </summary>
        private static void LoadRegistroE500(BlocoE be, DateRangeVr periodo, SpedEFD sped)
        {
            try
            {
                RegistroE500 e500 = new RegistroE500
                {
                    IND_APUR_002 = RegistroE500.PERIODO_IPI.MENSAL.toInt().ToString(),
                    DT_INI_003 = periodo.StartDate,
                    DT_FIN_004 = periodo.EndDate
                };
                be.e500.Add(e500);

                LoadRegistroE510(e500, sped);
                LoadRegistroE520(e500);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE500(), ex);
            }
        }

        #endregion

        #region LOAD REGISTRO E510

        private static void LoadRegistroE510(RegistroE500 e500, SpedEFD sped)
        {
            try
            {
                // Flattens the item lines of every C100 in the file, with no operation or
                // situation filter.
                var c170s = sped.BlocoC.C100.SelectMany(i => i.C170).AsEnumerable<RegistroC170>();

                // Groups by (CST_IPI_020, CFOP_011) and sums VL_BC_IPI_022 and VL_IPI_024 per
                // group. VL_CONT_IPI_004 and VL_BC_IPI_005 both take the base sum. Example: lines
                // (50, 5102, base 100.00, IPI 10.00) and (50, 5102, base 200.00, IPI 20.00) form
                // one E510 with 300.00, 300.00 and 30.00.
                var lstE510 = c170s
                            .GroupBy(aliquotas => new { aliquotas.CST_IPI_020, aliquotas.CFOP_011 }, aliquotas => new { aliquotas })
                            .Select(gp => new { gp, VL_BC_IPI = gp.Sum(i => i.aliquotas.VL_BC_IPI_022) })
                            .Select(a => new
                            {
                                a,
                                VL_IPI = a.gp.Sum(i => i.aliquotas.VL_IPI_024)
                            })
                            .Select(a => new RegistroE510
                            {
                                CFOP_002 = a.a.gp.Key.CFOP_011,
                                CST_IPI_003 = a.a.gp.Key.CST_IPI_020,
                                VL_CONT_IPI_004 = a.a.VL_BC_IPI,
                                VL_BC_IPI_005 = a.a.VL_BC_IPI,
                                VL_IPI_006 = a.VL_IPI
                            });
                // A group is kept when its CST is not empty, or when its CFOP text is not empty
                // and its IPI is above zero. A group with an empty CST and zero IPI, such as
                // (empty, 1102, base 50.00, IPI 0), is dropped.
                e500.e510 = lstE510.Where(i => !string.IsNullOrEmpty(i.CST_IPI_003) || (!string.IsNullOrEmpty(i.CFOP_002.ToString()) && i.VL_IPI_006 > 0)).ToList();
            }
            catch (Exception ex)
            {
                // The exception propagates to LoadRegistroE500, whose catch reports it.
                throw ex;
            }
        }

        #endregion

        #region LOAD REGISTRO E520

        private static Decimal calcRE520_003(RegistroE500 e500)
        {
            // IPI debits come from E510 groups whose CFOP text starts with 5 or 6. calcRE520_004
            // takes the groups starting with 1, 2 or 3, so a group starting with any other digit
            // counts on neither side.
            return e500.e510.Where(i => i.CFOP_002.ToString().Substring(0, 1) == "5" || i.CFOP_002.ToString().Substring(0, 1) == "6").Sum(i => i.VL_IPI_006);
        }
        private static Decimal calcRE520_004(RegistroE500 e500)
        {
            return e500.e510.Where(i => i.CFOP_002.ToString().Substring(0, 1) == "1" || i.CFOP_002.ToString().Substring(0, 1) == "2" || i.CFOP_002.ToString().Substring(0, 1) == "3").Sum(i => i.VL_IPI_006);
        }
        private static Decimal calcRE520_005(RegistroE520 e520)
        {
            // E530 adjustments with IND_AJ_002 of 0 here, and of 1 in calcRE520_006.
            return e520.e530.Where(i => i.IND_AJ_002 == 0).Sum(i => i.VL_AJ_003);
        }
        private static Decimal calcRE520_006(RegistroE520 e520)
        {
            return e520.e530.Where(i => i.IND_AJ_002 == 1).Sum(i => i.VL_AJ_003);
        }
        private static Decimal calcRE520_007(RegistroE520 e520)
        {
            // (003 + 005) − (002 + 004 + 006), without clamping. LoadRegistroE520 splits the sign
            // between fields 007 and 008.
            return e520.VL_DEB_IPI_003 + e520.VL_OD_IPI_005 - (e520.VL_SD_ANT_IPI_002 + e520.VL_CRED_IPI_004 + e520.VL_OC_IPI_006);
        }

        private static void LoadRegistroE520(RegistroE500 e500)
        {
            try
            {
                // The prior IPI balance starts at zero, so only this period's E510 groups drive
                // the result.
                int VL_SD_ANT_IPI_002 = 0;
                decimal VL_DEB_IPI_003 = calcRE520_003(e500);
                decimal VL_CRED_IPI_004 = calcRE520_004(e500);

                e500.e520 = new RegistroE520
                {
                    VL_SD_ANT_IPI_002 = VL_SD_ANT_IPI_002,
                    VL_DEB_IPI_003 = VL_DEB_IPI_003,
                    VL_CRED_IPI_004 = VL_CRED_IPI_004
                };

                var result = calcRE520_007(e500.e520);

                // A negative result becomes the credit balance 007, a non-negative one the debit
                // balance 008. Example: debits of 40.00 against credits of 100.00 give −60.00, so
                // 007 = 60.00 and 008 = 0.
                e500.e520.VL_SC_IPI_007 = result < 0 ? Math.Abs(result) : 0;
                e500.e520.VL_SD_IPI_008 = result >= 0 ? result : 0;

                var VL_OD_IPI_005 = calcRE520_005(e500.e520);
                var VL_OC_IPI_006 = calcRE520_006(e500.e520);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(e500.e520, ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E530

        //Registro E530
        private static void LoadRegistroE530(RegistroE520 e520)
        {
            try
            {
                // One E530 with IND_AJ_002 of 0 and an amount of 100 under the given E520.
                // calcRE520_005 counts entries with that indicator.
                RegistroE530 e530 = new RegistroE530
                {
                    IND_AJ_002 = 0,
                    VL_AJ_003 = 100,
                    COD_AJ_004 = string.Empty,
                    IND_DOC_005 = string.Empty,
                    NUM_DOC_006 = string.Empty,
                    DESCR_AJ_007 = string.Empty
                };

                e520.e530.Add(e530);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE530(), ex);
            }
        }
        #endregion

        #region LOAD REGISTRO E531

        //Registro E531
        private static void LoadRegistroE531(RegistroE530 e530)
        {
            try
            {
                // Attached under the given E530. writeE530 writes it right after its parent line.
                RegistroE531 e531 = new RegistroE531
                {
                    COD_PART_002 = string.Empty,
                    COD_MOD_003 = string.Empty,
                    SER_004 = string.Empty,
                    SUB_005 = 1,
                    NUM_DOC_006 = 1,
                    DT_DOC_007 = new DateTime(),
                    COD_ITEM_008 = string.Empty,
                    VL_AJ_ITEM_009 = 100,
                    CHV_NFE_010 = string.Empty
                };

                e530.e531.Add(e531);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroE531(), ex);
            }
        }

        #endregion

        #region LOAD REGISTRO E990

        private static void LoadRegistroE990(BlocoE be)
        {
            try
            {
                RegistroE990 e990 = new RegistroE990();
                // Copies BlocoE's own count at the moment of the call, so anything attached after
                // this call is not reflected in QTD_LIN_E_002.
                e990.QTD_LIN_E_002 = be.QuantRegistros;
                be.e990 = e990;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(be.e990, ex);
            }

        }

        #endregion


        /// <summary>
        /// Escreve as informações do BLOCO E em um arquivo do tipo .txt
        /// </summary>
        /// <param name="file">Arquivo do tipo .txt onde as informações serão gravadas</param>
        /// <param name="blocoE">Bloco onde esta contida a informação que será cadastradas no arquivo</param>
        /// <returns>StreamWriter modificado</returns>
        #region Métodos de Escrita no Arquivo do Sped

        // Bloco E
        // Registro E001
        // Registro E100
        // Registro E110
        // Registro E111
        // Registro E112
        // Registro E113
        // Registro E115
        // Registro E116
        // Registro E200
        // Registro E210
        // Registro E220
        // Registro E230
        // Registro E240
        // Registro E250
        // Registro E300
        // Registro E310
        // Registro E311
        // Registro E312
        // Registro E313
        // Registro E316
        // Registro E500
        // Registro E510
        // Registro E520
        // Registro E530
        // Registro E531
        // Registro E990
        public static StreamWriter writeBlocoE(StreamWriter file, BlocoE blocoE)
        {
            // Output order is fixed: E001, then each E100 with its whole subtree, then each E200,
            // E300 and E500 subtree in list order, and E990 last. The same StreamWriter instance
            // is returned.
            try
            {
                writeE001(file, blocoE.e001);
                foreach (RegistroE100 e100 in blocoE.e100)
                    writeE100(file, e100);

                foreach (RegistroE200 e200 in blocoE.e200)
                    writeE200(file, e200);

                foreach (RegistroE300 e300 in blocoE.e300)
                    writeE300(file, e300);

                foreach (RegistroE500 e500 in blocoE.e500)
                    writeE500(file, e500);

                writeE990(file, blocoE.e990);

                return file;
            }
            catch (Exception)
            {
                // A failure in any writer propagates unchanged, and lines written before it stay
                // in the stream.
                throw;
            }
        }

        private static void writeE001(StreamWriter file, RegistroE001 e001)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                // Every record starts with its REG field, passed with true and length 4. The
                // remaining fields use the overloads for numbers, dates and text.
                sb.writeSPEDField(e001.REG_001, true, 4);
                sb.writeSPEDField(e001.IND_MOV_002, 1);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE100(StreamWriter file, RegistroE100 e100)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e100.REG_001, true, 4);
                sb.writeSPEDField(e100.DT_INI_002);
                sb.writeSPEDField(e100.DT_FIN_003);

                file.WriteLine(sb);

                // Each E100 holds one E110, written right after it together with the E110's E111,
                // E115 and E116 children.
                writeE110(file, e100.e110);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE110(StreamWriter file, RegistroE110 e110)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e110.REG_001, true, 4);
                // Every monetary field in this block passes 2 as the second argument.
                sb.writeSPEDField(e110.VL_TOT_DEBITOS_002, 2);
                sb.writeSPEDField(e110.VL_AJ_DEBITOS_003, 2);
                sb.writeSPEDField(e110.VL_TOT_AJ_DEBITOS_004, 2);
                sb.writeSPEDField(e110.VL_ESTORNOS_CRED_005, 2);
                sb.writeSPEDField(e110.VL_TOT_CREDITOS_006, 2);
                sb.writeSPEDField(e110.VL_AJ_CREDITOS_007, 2);
                sb.writeSPEDField(e110.VL_TOT_AJ_CREDITOS_008, 2);
                sb.writeSPEDField(e110.VL_ESTORNOS_DEB_009, 2);
                sb.writeSPEDField(e110.VL_SLD_CREDOR_ANT_010, 2);
                sb.writeSPEDField(e110.VL_SLD_APURADO_011, 2);
                sb.writeSPEDField(e110.VL_TOT_DED_012, 2);
                sb.writeSPEDField(e110.VL_ICMS_RECOLHER_013, 2);
                sb.writeSPEDField(e110.VL_SLD_CREDOR_TRANSPORTAR_014, 2);
                sb.writeSPEDField(e110.DEB_ESP_015, 2);

                file.WriteLine(sb);

                // Children are written in list order: every E111 with its E112 and E113 lines,
                // then every E115, then every E116.
                foreach (RegistroE111 reg in e110.e111)
                    writeE111(file, reg);

                foreach (RegistroE115 reg in e110.e115)
                    writeE115(file, reg);

                foreach (RegistroE116 reg in e110.e116)
                    writeE116(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE111(StreamWriter file, RegistroE111 e111)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e111.REG_001, true, 4);
                // Codes and descriptions pass TAMANHO_CODIGO, that is 255, as the length.
                sb.writeSPEDField(e111.COD_AJ_APUR_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e111.DESCR_COMPL_AJ_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e111.VL_AJ_APUR_004, 2);

                file.WriteLine(sb);

                foreach (RegistroE112 reg in e111.e112)
                    writeE112(file, reg);

                foreach (RegistroE113 reg in e111.e113)
                    writeE113(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE112(StreamWriter file, RegistroE112 e112)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e112.REG_001, true, 4);
                sb.writeSPEDField(e112.NUM_DA_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e112.NUM_PROC_003, false, TAMANHO_CODIGO);
                // IND_PROC_004 is a string in E112, so it goes through the text overload with a
                // length.
                sb.writeSPEDField(e112.IND_PROC_004, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e112.PROC_005, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e112.TXT_COMPL_006, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE113(StreamWriter file, RegistroE113 e113)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e113.REG_001, true, 4);
                sb.writeSPEDField(e113.COD_PART_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e113.COD_MOD_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e113.SER_004, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e113.SUB_005);
                sb.writeSPEDField(e113.DT_DOC_007);
                sb.writeSPEDField(e113.COD_ITEM_008, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e113.VL_AJ_ITEM_009, 2);
                // The electronic document key goes last, after the item amount.
                sb.writeSPEDField(e113.CHV_DOCe_010, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE115(StreamWriter file, RegistroE115 e115)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e115.REG_001, true, 4);
                sb.writeSPEDField(e115.COD_INF_ADIC_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e115.VL_INF_ADIC_003, 2);
                sb.writeSPEDField(e115.DESCR_COMPL_AJ_004, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE116(StreamWriter file, RegistroE116 e116)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e116.REG_001, true, 4);
                // COD_OR uses length 3, and MES_REF length 6 to match the MMyyyy text built in
                // LoadRegistroE116.
                sb.writeSPEDField(e116.COD_OR_002, false, 3);
                sb.writeSPEDField(e116.VL_OR_003, 2);
                sb.writeSPEDField(e116.DT_VCTO_004);
                sb.writeSPEDField(e116.COD_REC_005, false, TAMANHO_CODIGO);
                // NUM_PROC_006 to TXT_COMPL_009 are not set by LoadRegistroE116, so they are
                // written with RegistroE116's default values.
                sb.writeSPEDField(e116.NUM_PROC_006, false, 15);
                sb.writeSPEDField(e116.IND_PROC_007, false, 1);
                sb.writeSPEDField(e116.PROC_008, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e116.TXT_COMPL_009, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e116.MES_REF_010, false, 6);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE200(StreamWriter file, RegistroE200 e200)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e200.REG_001, true, 4);
                // UF uses length 2 and holds the enum description text stored by readRegistroE200.
                sb.writeSPEDField(e200.UF_002, false, 2);
                sb.writeSPEDField(e200.DT_INI_003);
                sb.writeSPEDField(e200.DT_FIN_004);

                file.WriteLine(sb);

                // One E210 per E200, followed inside writeE210 by its E220 and E250 lines.
                writeE210(file, e200.e210);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE210(StreamWriter file, RegistroE210 e210)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e210.REG_001, true, 4);
                // The movement indicator uses length 1 and is the same for every E210 of a file.
                sb.writeSPEDField(e210.IND_MOV_ST_002, 1);
                sb.writeSPEDField(e210.VL_SLD_CRED_ANT_ST_003, 2);
                sb.writeSPEDField(e210.VL_DEVOL_ST_004, 2);
                sb.writeSPEDField(e210.VL_RESSARC_ST_005, 2);
                sb.writeSPEDField(e210.VL_OUT_CRED_ST_006, 2);
                sb.writeSPEDField(e210.VL_AJ_CREDITOS_ST_007, 2);
                sb.writeSPEDField(e210.VL_RETENCAO_ST_008, 2);
                sb.writeSPEDField(e210.VL_OUT_DEB_ST_009, 2);
                sb.writeSPEDField(e210.VL_AJ_DEBITOS_ST_010, 2);
                sb.writeSPEDField(e210.VL_SLD_DEV_ANT_ST_011, 2);
                sb.writeSPEDField(e210.VL_DEDUÇÕES_ST_012, 2);
                sb.writeSPEDField(e210.VL_ICMS_RECOL_ST_013, 2);
                sb.writeSPEDField(e210.VL_SLD_CRED_ST_TRANSPORTAR_014, 2);
                sb.writeSPEDField(e210.DEB_ESP_ST_015, 2);

                file.WriteLine(sb);

                // All E220 entries with their E230 and E240 children come before any E250.
                foreach (RegistroE220 reg in e210.e220)
                    writeE220(file, reg);

                foreach (RegistroE250 reg in e210.e250)
                    writeE250(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE220(StreamWriter file, RegistroE220 e220)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e220.REG_001, true, 4);
                sb.writeSPEDField(e220.COD_AJ_APUR_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e220.DESCR_COMPL_AJ_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e220.VL_AJ_APUR_004, 2);

                file.WriteLine(sb);

                foreach (RegistroE230 reg in e220.e230)
                    writeE230(file, reg);

                foreach (RegistroE240 reg in e220.e240)
                    writeE240(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE230(StreamWriter file, RegistroE230 e230)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e230.REG_001, true, 4);
                sb.writeSPEDField(e230.NUM_DA_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e230.NUM_PROC_003, false, TAMANHO_CODIGO);
                // IND_PROC_004 is numeric in E230, unlike the text field in E112, so no length is
                // passed.
                sb.writeSPEDField(e230.IND_PROC_004);
                sb.writeSPEDField(e230.PROC_005, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e230.TXT_COMPL_006, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE240(StreamWriter file, RegistroE240 e240)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e240.REG_001, true, 4);
                sb.writeSPEDField(e240.COD_PART_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e240.COD_MOD_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e240.SER_004, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e240.SUB_005);
                sb.writeSPEDField(e240.NUM_DOC_006);
                // The date can be DateTime.MinValue when the record comes from LoadRegistroE240.
                sb.writeSPEDField(e240.DT_DOC_007);
                sb.writeSPEDField(e240.COD_ITEM_008, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e240.VL_AJ_ITEM_009, 2);
                sb.writeSPEDField(e240.CHV_DOCe_010, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE250(StreamWriter file, RegistroE250 e250)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e250.REG_001, true, 4);
                // Same layout and lengths as writeE116. Fields 006 to 009 are not set by
                // LoadRegistroE250.
                sb.writeSPEDField(e250.COD_OR_002, false, 3);
                sb.writeSPEDField(e250.VL_OR_003, 2);
                sb.writeSPEDField(e250.DT_VCTO_004);
                sb.writeSPEDField(e250.COD_REC_005, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e250.NUM_PROC_006, false, 15);
                sb.writeSPEDField(e250.IND_PROC_007, false, 1);
                sb.writeSPEDField(e250.PROC_008, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e250.TXT_COMPL_009, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e250.MES_REF_010, false, 6);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE300(StreamWriter file, RegistroE300 e300)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e300.REG_001, true, 4);
                sb.writeSPEDField(e300.UF_002, false, 2);
                sb.writeSPEDField(e300.DT_INI_003);
                sb.writeSPEDField(e300.DT_FIN_004);

                file.WriteLine(sb);
                // One E310 per E300, written right after the E300 line.
                writeE310(file, e300.e310);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE310(StreamWriter file, RegistroE310 e310)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e310.REG_001, true, 4);
                // The indicator comes first, then the DIFAL fields 003 to 012, then the FCP fields
                // 013 to 022.
                sb.writeSPEDField(e310.IND_MOV_FCP_DIFAL_002, 1);
                sb.writeSPEDField(e310.VL_SLD_CRED_ANT_DIFAL_003, 2);
                sb.writeSPEDField(e310.VL_TOT_DEBITOS_DIFAL_004, 2);
                sb.writeSPEDField(e310.VL_OUT_DEB_DIFAL_005, 2);
                sb.writeSPEDField(e310.VL_TOT_CREDITOS_DIFAL_006, 2);
                sb.writeSPEDField(e310.VL_OUT_CRED_DIFAL_007, 2);
                sb.writeSPEDField(e310.VL_SLD_DEV_ANT_DIFAL_008, 2);
                sb.writeSPEDField(e310.VL_DEDUCOES_DIFAL_009, 2);
                sb.writeSPEDField(e310.VL_RECOL_DIFAL_010, 2);
                sb.writeSPEDField(e310.VL_SLD_CRED_TRANSPORTAR_DIFAL_011, 2);
                sb.writeSPEDField(e310.DEB_ESP_DIFAL_012, 2);
                sb.writeSPEDField(e310.VL_SLD_CRED_ANT_FCP_013, 2);
                sb.writeSPEDField(e310.VL_TOT_DEB_FCP_014, 2);
                sb.writeSPEDField(e310.VL_OUT_DEB_FCP_015, 2);
                sb.writeSPEDField(e310.VL_TOT_CRED_FCP_016, 2);
                sb.writeSPEDField(e310.VL_OUT_CRED_FCP_017, 2);
                sb.writeSPEDField(e310.VL_SLD_DEV_ANT_FCP_018, 2);
                sb.writeSPEDField(e310.VL_DEDUCOES_FCP_019, 2);
                sb.writeSPEDField(e310.VL_RECOL_FCP_020, 2);
                sb.writeSPEDField(e310.VL_SLD_CRED_TRANSPORTAR_FCP_021, 2);
                sb.writeSPEDField(e310.DEB_ESP_FCP_022, 2);

                file.WriteLine(sb);

                // E311 entries with their E312 and E313 children come before E316.
                foreach (RegistroE311 reg in e310.e311)
                    writeE311(file, reg);

                foreach (RegistroE316 reg in e310.e316)
                    writeE316(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE311(StreamWriter file, RegistroE311 e311)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e311.REG_001, true, 4);
                sb.writeSPEDField(e311.COD_AJ_APUR_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e311.DESCR_COMPL_AJ_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e311.VL_AJ_APUR_004, 2);

                file.WriteLine(sb);

                foreach (RegistroE312 reg in e311.e312)
                    writeE312(file, reg);

                foreach (RegistroE313 reg in e311.e313)
                    writeE313(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE312(StreamWriter file, RegistroE312 e312)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e312.REG_001, true, 4);
                sb.writeSPEDField(e312.NUM_DA_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e312.NUM_PROC_003, false, TAMANHO_CODIGO);
                // Numeric overload with no length, as in writeE230.
                sb.writeSPEDField(e312.IND_PROC_004);
                sb.writeSPEDField(e312.PROC_005, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e312.TXT_COMPL_006, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE313(StreamWriter file, RegistroE313 e313)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.writeSPEDField(e313.REG_001, true, 4);
                sb.writeSPEDField(e313.COD_PART_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e313.COD_MOD_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e313.SER_004, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e313.SUB_005);
                sb.writeSPEDField(e313.NUM_DOC_006);
                // The key is written before the date, following RegistroE313's field numbering.
                sb.writeSPEDField(e313.CHV_DOCe_007, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e313.DT_DOC_008);
                sb.writeSPEDField(e313.COD_ITEM_009, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e313.VL_AJ_ITEM_010, 2);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE316(StreamWriter file, RegistroE316 e316)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e316.REG_001, true, 4);
                // Same layout and lengths as E116 and E250.
                sb.writeSPEDField(e316.COD_OR_002, false, 3);
                sb.writeSPEDField(e316.VL_OR_003, 2);
                sb.writeSPEDField(e316.DT_VCTO_004);
                sb.writeSPEDField(e316.COD_REC_005, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e316.NUM_PROC_006, false, 15);
                sb.writeSPEDField(e316.IND_PROC_007, false, 1);
                sb.writeSPEDField(e316.PROC_008, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e316.TXT_COMPL_009, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e316.MES_REF_010, false, 6);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE500(StreamWriter file, RegistroE500 e500)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.writeSPEDField(e500.REG_001, true, 4);
                // IND_APUR_002 holds the numeric indicator as text, built with toInt().ToString(),
                // so it goes through the text overload with length 1.
                sb.writeSPEDField(e500.IND_APUR_002, false, 1);
                sb.writeSPEDField(e500.DT_INI_003);
                sb.writeSPEDField(e500.DT_FIN_004);

                file.WriteLine(sb);

                // All E510 lines come first, then the single E520 with its E530 entries.
                foreach (RegistroE510 reg in e500.e510)
                    writeE510(file, reg);

                writeE520(file, e500.e520);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE510(StreamWriter file, RegistroE510 e510)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e510.REG_001, true, 4);
                // CFOP is numeric and passes 4.
                sb.writeSPEDField(e510.CFOP_002, 4);
                // CST_IPI uses length 2 and may be empty for groups kept only because of their IPI
                // amount.
                sb.writeSPEDField(e510.CST_IPI_003, false, 2);
                sb.writeSPEDField(e510.VL_CONT_IPI_004, 2);
                sb.writeSPEDField(e510.VL_BC_IPI_005, 2);
                sb.writeSPEDField(e510.VL_IPI_006, 2);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE520(StreamWriter file, RegistroE520 e520)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.writeSPEDField(e520.REG_001, true, 4);
                sb.writeSPEDField(e520.VL_SD_ANT_IPI_002, 2);
                sb.writeSPEDField(e520.VL_DEB_IPI_003, 2);
                sb.writeSPEDField(e520.VL_CRED_IPI_004, 2);
                sb.writeSPEDField(e520.VL_OD_IPI_005, 2);
                sb.writeSPEDField(e520.VL_OC_IPI_006, 2);
                sb.writeSPEDField(e520.VL_SC_IPI_007, 2);
                sb.writeSPEDField(e520.VL_SD_IPI_008, 2);

                file.WriteLine(sb);

                // E530 entries follow E520 in list order, each followed by its E531 lines.
                foreach (RegistroE530 reg in e520.e530)
                    writeE530(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE530(StreamWriter file, RegistroE530 e530)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.writeSPEDField(e530.REG_001, true, 4);
                // IND_AJ_002 is numeric. calcRE520_005 and 006 split the adjustments on it being 0
                // or 1.
                sb.writeSPEDField(e530.IND_AJ_002);
                sb.writeSPEDField(e530.VL_AJ_003, 2);
                sb.writeSPEDField(e530.COD_AJ_004, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e530.IND_DOC_005, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e530.NUM_DOC_006, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e530.DESCR_AJ_007, false, TAMANHO_CODIGO);

                file.WriteLine(sb);

                foreach (RegistroE531 reg in e530.e531)
                    writeE531(file, reg);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE531(StreamWriter file, RegistroE531 e531)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.writeSPEDField(e531.REG_001, true, 4);
                sb.writeSPEDField(e531.COD_PART_002, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e531.COD_MOD_003, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e531.SER_004, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e531.SUB_005);
                sb.writeSPEDField(e531.NUM_DOC_006);
                sb.writeSPEDField(e531.DT_DOC_007);
                sb.writeSPEDField(e531.COD_ITEM_008, false, TAMANHO_CODIGO);
                sb.writeSPEDField(e531.VL_AJ_ITEM_009, 2);
                // CHV_NFE_010 uses TAMANHO_CODIGO like the other document keys.
                sb.writeSPEDField(e531.CHV_NFE_010, false, TAMANHO_CODIGO);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private static void writeE990(StreamWriter file, RegistroE990 e990)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Written last. Its count comes from LoadRegistroE990, not from the lines written
                // here.
                sb.writeSPEDField(e990.REG_001, true, 4);
                sb.writeSPEDField(e990.QTD_LIN_E_002);

                file.WriteLine(sb);
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}

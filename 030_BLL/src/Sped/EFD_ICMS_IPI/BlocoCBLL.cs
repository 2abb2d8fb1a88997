/*
 * Builds the records of block C of the EFD ICMS/IPI SPED file as a tree of objects: record C800
 * under the block, with its C810 children; record C195 under a C100; and a set of template records
 * with empty or zero fields. Data reaches this code only through MovimentoSpedViewModel. C195
 * draws on a movement's adjustment and complement products, and C800/C810 draw on sale movements
 * and their product lines. Each loader that has children builds its record, calls the child
 * loaders on it, and only then adds it to its parent's collection or property. Every method runs
 * its body inside try/catch and passes the target collection or property and the exception to
 * SpedBLL.customException.
 */
using Entity;
using Entity.Enumerators;
using Entity.Sped;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI {
    internal partial class BlocoCBLL {
        /// <summary>
        /// Adds one C195 to the given C100 for each product in the movement's adjustment/complement
        /// product list whose IndiceComplemento passes isGreaterThanZero. If no product qualifies,
        /// rC.C195 is left unchanged and nothing is reported.
        /// </summary>
        private static void loadRegistroC195(RegistroC100 rC, MovimentoSpedViewModel movimento) {
            try {
                // The filter runs lazily inside the foreach. If a later element throws, the C195
                // records already added stay in rC.C195 when control reaches the catch.
                foreach (MovimentoProdutoSpedViewModel mov in movimento.ProdutosOnlyEntradaSaidaAjusteComplementar.Where(i => i.IndiceComplemento.isGreaterThanZero())) {
                    // COD_OBS_002 takes the product's complement index as is, so two products with
                    // the same index produce two C195 records with the same code. The complement
                    // text is passed through removeCaracteresEspeciaisSPED before it is stored.
                    RegistroC195 r = new RegistroC195 {
                        REG_001 = "C195",
                        COD_OBS_002 = mov.IndiceComplemento,
                        TXT_COMPL_003 = mov.Complemento.removeCaracteresEspeciaisSPED()
                    };

                    rC.C195.Add(r);
                }
            } catch (Exception ex) {
                // The handler receives the collection as it stands at the moment of failure, which
                // can be partly filled.
                SpedBLL.customException(rC.C195, ex);
            }
        }

        /// <summary>
        /// Creates a single C197 under the given C195 with every text field empty. VL_ICMS_007 is
        /// set to 0 because it is numeric, unlike the other fields. No data source is read, so each
        /// call appends one more identical record.
        /// </summary>
        private static void loadRegistroC197(RegistroC195 rC) {
            try {
                RegistroC197 r = new RegistroC197 {
                    REG_001 = "C197",
                    COD_AJ_002 = string.Empty,
                    DESCR_COMPL_AJ_003 = string.Empty,
                    COD_ITEM_004 = string.Empty,
                    VL_BC_ICMS_005 = string.Empty,
                    ALIQ_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    VL_OUTROS_008 = string.Empty
                };

                // The record is appended, not assigned, so rC.C197 grows by one on every call.
                rC.C197.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C197, ex);
            }
        }

        /// <summary>
        /// Builds one C300 with empty fields, fills its C310 and C320 children, and then attaches
        /// it to the block.
        /// </summary>
        private static void loadRegistroC300(BlocoC bC) {
            try {
                RegistroC300 r = new RegistroC300 {
                    REG_001 = "C300",
                    COD_MOD_002 = string.Empty,
                    SER_003 = string.Empty,
                    SUB_004 = string.Empty,
                    NUM_DOC_INI_005 = string.Empty,
                    NUM_DOC_FIN_006 = string.Empty,
                    DT_DOC_007 = string.Empty,
                    VL_DOC_008 = string.Empty,
                    VL_PIS_009 = string.Empty,
                    VL_COFINS_010 = string.Empty,
                    COD_CTA_011 = string.Empty
                };

                // The children are loaded before bC.C300.Add. The C300 therefore enters the block
                // already holding its children. A failure inside a child loader goes first to that
                // child's own catch, so it does not stop the parent from being added here.
                loadRegistroC310(r);
                // C320 is loaded after C310. Because these are separate lists on the same parent,
                // the call order decides only which child collection is filled first, not their
                // order within the parent.
                loadRegistroC320(r);

                bC.C300.Add(r);
            } catch (Exception ex) {
                // This catch sees only failures raised while building the C300 itself or adding
                // it, and those raised by the handler calls inside the children.
                SpedBLL.customException(bC.C300, ex);
            }
        }

        /// <summary>
        /// Appends one C310 with an empty cancelled document number to the given C300. Nothing here
        /// depends on how many C310 records the parent already holds.
        /// </summary>
        private static void loadRegistroC310(RegistroC300 rC) {
            try {
                RegistroC310 r = new RegistroC310 {
                    REG_001 = "C310",
                    NUM_DOC_CANC_002 = string.Empty
                };

                rC.C310.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C310, ex);
            }
        }

        /// <summary>
        /// Creates a C320 template with empty text fields and VL_ICMS_007 = 0, gives it one C321
        /// child, and appends it to the C300.
        /// </summary>
        private static void loadRegistroC320(RegistroC300 rC) {
            try {
                RegistroC320 r = new RegistroC320 {
                    REG_001 = "C320",
                    CST_ICMS_002 = string.Empty,
                    CFOP_003 = string.Empty,
                    ALIQ_ICMS_004 = string.Empty,
                    VL_OPR_005 = string.Empty,
                    VL_BC_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    VL_RED_BC_008 = string.Empty,
                    COD_OBS_009 = string.Empty
                };

                // The C321 child is attached before the C320 is added to rC.C320, so the parent
                // list never holds a C320 without its child unless the child loader failed.
                loadRegistroC321(r);

                rC.C320.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C320, ex);
            }
        }

        /// <summary>
        /// Appends one C321 with all ten data fields empty to the given C320.
        /// </summary>
        private static void loadRegistroC321(RegistroC320 rC) {
            try {
                RegistroC321 r = new RegistroC321 {
                    REG_001 = "C321",
                    COD_ITEM_002 = string.Empty,
                    QTD_003 = string.Empty,
                    UNID_004 = string.Empty,
                    VL_ITEM_005 = string.Empty,
                    VL_DESC_006 = string.Empty,
                    VL_BC_ICMS_007 = string.Empty,
                    VL_ICMS_008 = string.Empty,
                    VL_PIS_009 = string.Empty,
                    VL_COFINS_010 = string.Empty
                };

                rC.C321.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C321, ex);
            }
        }

        /// <summary>
        /// Builds one C350 with empty fields. Its C370 and C390 children are filled before the
        /// record is added to the block, following the same build-children-then-attach order as
        /// C300.
        /// </summary>
        private static void loadRegistroC350(BlocoC bC) {
            try {
                RegistroC350 r2 = new RegistroC350 {
                    REG_001 = "C350",
                    SER_002 = string.Empty,
                    SUB_SER_003 = string.Empty,
                    NUM_DOC_004 = string.Empty,
                    DT_DOC_005 = string.Empty,
                    CNPJ_CPF_006 = string.Empty,
                    VL_MERC_007 = string.Empty,
                    VL_DOC_008 = string.Empty,
                    VL_DESC_009 = string.Empty,
                    VL_PIS_010 = string.Empty,
                    VL_COFINS_011 = string.Empty,
                    COD_CTA_012 = string.Empty
                };

                // The local is named r2 only to keep it apart from child locals. No second record
                // exists in this method.
                loadRegistroC370(r2);
                loadRegistroC390(r2);

                bC.C350.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(bC.C350, ex);
            }
        }

        /// <summary>
        /// Appends one C370 template, with every item field empty, including NUM_ITEM_002, to the
        /// given C350.
        /// </summary>
        private static void loadRegistroC370(RegistroC350 rC) {
            try {
                RegistroC370 r = new RegistroC370 {
                    REG_001 = "C370",
                    NUM_ITEM_002 = string.Empty,
                    COD_ITEM_003 = string.Empty,
                    QTD_004 = string.Empty,
                    UNID_005 = string.Empty,
                    VL_ITEM_006 = string.Empty,
                    VL_DESC_007 = string.Empty
                };

                rC.C370.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C370, ex);
            }
        }

        /// <summary>
        /// Appends one C390 template to the C350. As in C320, VL_ICMS_007 is the only field set to
        /// numeric zero instead of an empty string.
        /// </summary>
        private static void loadRegistroC390(RegistroC350 rC) {
            try {
                RegistroC390 r = new RegistroC390 {
                    REG_001 = "C390",
                    CST_ICMS_002 = string.Empty,
                    CFOP_003 = string.Empty,
                    ALIQ_ICMS_004 = string.Empty,
                    VL_OPR_005 = string.Empty,
                    VL_BC_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    VL_RED_BC_008 = string.Empty,
                    COD_OBS_009 = string.Empty
                };

                rC.C390.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C390, ex);
            }
        }

        /// <summary>
        /// Builds one C400 with empty fields and gives it a single C405 child. That child in turn
        /// carries the deepest branch of this file (C410, C420/C425, C460/C465/C470, C490).
        /// </summary>
        private static void loadRegistroC400(BlocoC bC) {
            try {
                RegistroC400 r2 = new RegistroC400 {
                    REG_001 = "C400",
                    COD_MOD_002 = string.Empty,
                    ECF_MOD_003 = string.Empty,
                    ECF_FAB_004 = string.Empty,
                    ECF_CX_005 = string.Empty
                };

                // The whole C405 subtree is built before the C400 is added to the block. The block
                // therefore receives the C400 with the full subtree already in place.
                loadRegistroC405(r2);

                bC.C400.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(bC.C400, ex);
            }
        }

        /// <summary>
        /// Builds one C405 template and fills its four child kinds in the order C410, C420, C460,
        /// C490 before appending it to the C400.
        /// </summary>
        private static void loadRegistroC405(RegistroC400 rC) {
            try {
                RegistroC405 r = new RegistroC405 {
                    REG_001 = "C405",
                    DT_DOC_002 = string.Empty,
                    CRO_003 = string.Empty,
                    CRZ_004 = string.Empty,
                    NUM_COO_FIN_005 = string.Empty,
                    GT_FIN_006 = string.Empty,
                    VL_BRT_007 = string.Empty
                };

                // C410 is a single-valued property, while the later three loaders append to lists.
                // Calling it first only sets that property. It has no effect on the list-based
                // children that follow.
                loadRegistroC410(r);
                loadRegistroC420(r);
                loadRegistroC460(r);
                loadRegistroC490(r);

                rC.C405.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C405, ex);
            }
        }

        /// <summary>
        /// Sets, rather than appends, the C410 of the given C405. A second call would replace the
        /// earlier record, so a C405 holds at most one C410.
        /// </summary>
        private static void loadRegistroC410(RegistroC405 rC) {
            try {
                RegistroC410 r = new RegistroC410 {
                    REG_001 = "C410",
                    VL_PIS_002 = string.Empty,
                    VL_COFINS_003 = string.Empty
                };

                // Assignment happens last, so if building the record threw, rC.C410 keeps whatever
                // value it had before the call.
                rC.C410 = r;
            } catch (Exception ex) {
                // The property passed here is the C405's current C410 value, not the record being
                // built, because the new record is assigned only on success.
                SpedBLL.customException(rC.C410, ex);
            }
        }

        /// <summary>
        /// Builds one C420 with empty fields, gives it one C425, and appends it to the C405's C420
        /// list.
        /// </summary>
        private static void loadRegistroC420(RegistroC405 rC) {
            try {
                RegistroC420 r2 = new RegistroC420 {
                    REG_001 = "C420",
                    COD_TOT_PAR_002 = string.Empty,
                    VLR_ACUM_TOT_003 = string.Empty,
                    NR_TOT_004 = string.Empty,
                    DESCR_NR_TOT_005 = string.Empty
                };

                // The C425 is attached before the C420 joins its parent list, keeping the same
                // child-first order as the other loaders.
                loadRegistroC425(r2);

                rC.C420.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C420, ex);
            }
        }

        /// <summary>
        /// Appends one C425 with empty item, quantity, unit, value, PIS and COFINS fields to the
        /// given C420.
        /// </summary>
        private static void loadRegistroC425(RegistroC420 rC) {
            try {
                RegistroC425 r = new RegistroC425 {
                    REG_001 = "C425",
                    COD_ITEM_002 = string.Empty,
                    QTD_003 = string.Empty,
                    UNID_004 = string.Empty,
                    VL_ITEM_005 = string.Empty,
                    VL_PIS_006 = string.Empty,
                    VL_COFINS_007 = string.Empty
                };

                rC.C425.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C425, ex);
            }
        }

        /// <summary>
        /// Builds one C460 with empty fields. It loads the single C465 and then the C470 list, and
        /// attaches the C460 to the C405 last.
        /// </summary>
        private static void loadRegistroC460(RegistroC405 rC) {
            try {
                RegistroC460 r2 = new RegistroC460 {
                    REG_001 = "C460",
                    COD_MOD_002 = string.Empty,
                    COD_SIT_003 = string.Empty,
                    NUM_DOC_004 = string.Empty,
                    DT_DOC_005 = string.Empty,
                    VL_DOC_006 = string.Empty,
                    VL_PIS_007 = string.Empty,
                    VL_COFINS_008 = string.Empty,
                    CPF_CNPJ_009 = string.Empty,
                    NOM_ADQ_010 = string.Empty
                };

                // C465 is stored in a property and C470 in a list. Loading C465 first has no
                // bearing on C470.
                loadRegistroC465(r2);
                loadRegistroC470(r2);

                rC.C460.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C460, ex);
            }
        }

        /// <summary>
        /// Assigns the C460's single C465 property, replacing any previous value, with empty key
        /// and counter fields.
        /// </summary>
        private static void loadRegistroC465(RegistroC460 rC) {
            try {
                RegistroC465 r = new RegistroC465 {
                    REG_001 = "C465",
                    CHV_CFE_002 = string.Empty,
                    NUM_CCF_003 = string.Empty
                };

                // Assignment is the last step, so an exception while building leaves the previous
                // C465 in place.
                rC.C465 = r;
            } catch (Exception ex) {
                SpedBLL.customException(rC.C465, ex);
            }
        }

        /// <summary>
        /// Appends one C470 with all eleven fields empty to the given C460.
        /// </summary>
        private static void loadRegistroC470(RegistroC460 rC) {
            try {
                RegistroC470 r = new RegistroC470 {
                    REG_001 = "C470",
                    COD_ITEM_002 = string.Empty,
                    QTD_003 = string.Empty,
                    QTD_CANC_004 = string.Empty,
                    UNID_005 = string.Empty,
                    VL_ITEM_006 = string.Empty,
                    CST_ICMS_007 = string.Empty,
                    CFOP_008 = string.Empty,
                    ALIQ_ICMS_009 = string.Empty,
                    VL_PIS_010 = string.Empty,
                    VL_COFINS_011 = string.Empty
                };

                rC.C470.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C470, ex);
            }
        }

        /// <summary>
        /// Appends one C490 template to the C405. Its VL_ICMS_007 is 0 and every other field is an
        /// empty string.
        /// </summary>
        private static void loadRegistroC490(RegistroC405 rC) {
            try {
                RegistroC490 r = new RegistroC490 {
                    REG_001 = "C490",
                    CST_ICMS_002 = string.Empty,
                    CFOP_003 = string.Empty,
                    ALIQ_ICMS_004 = string.Empty,
                    VL_OPR_005 = string.Empty,
                    VL_BC_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    COD_OBS_008 = string.Empty
                };

                rC.C490.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C490, ex);
            }
        }

        /// <summary>
        /// Appends one C495 with all fifteen fields empty directly to the block. It has no child
        /// loaders.
        /// </summary>
        private static void loadRegistroC495(BlocoC bC) {
            try {
                RegistroC495 r = new RegistroC495 {
                    REG_001 = "C495",
                    ALIQ_ICMS_002 = string.Empty,
                    COD_ITEM_003 = string.Empty,
                    QTD_004 = string.Empty,
                    QTD_CANC_005 = string.Empty,
                    UNID_006 = string.Empty,
                    VL_ITEM_007 = string.Empty,
                    VL_DESC_008 = string.Empty,
                    VL_CANC_009 = string.Empty,
                    VL_ACMO_010 = string.Empty,
                    VL_BC_ICMS_011 = string.Empty,
                    VL_ICMS_012 = string.Empty,
                    VL_ISEN_013 = string.Empty,
                    VL_NT_014 = string.Empty,
                    VL_ICMS_ST_015 = string.Empty
                };

                bC.C495.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(bC.C495, ex);
            }
        }

        /// <summary>
        /// Builds one C500 with empty fields, loads its C510 and C590 children, then adds it to the
        /// block. COD_SIT_006 is the one field given the number 0 instead of an empty string.
        /// </summary>
        private static void loadRegistroC500(BlocoC bC) {
            try {
                RegistroC500 r2 = new RegistroC500 {
                    REG_001 = "C500",
                    IND_OPER_002 = string.Empty,
                    IND_EMIT_003 = string.Empty,
                    COD_PART_004 = string.Empty,
                    COD_MOD_005 = string.Empty,
                    COD_SIT_006 = 0,
                    SER_007 = string.Empty,
                    SUB_008 = string.Empty,
                    COD_CONS_009 = string.Empty,
                    NUM_DOC_010 = string.Empty,
                    DT_DOC_011 = string.Empty,
                    DT_E_S_012 = string.Empty,
                    VL_DOC_013 = string.Empty,
                    VL_DESC_014 = string.Empty,
                    VL_FORN_015 = string.Empty,
                    VL_SERV_NT_016 = string.Empty,
                    VL_TERC_017 = string.Empty,
                    VL_DA_018 = string.Empty,
                    VL_BC_ICMS_019 = string.Empty,
                    VL_ICMS_020 = string.Empty,
                    VL_BC_ICMS_ST_021 = string.Empty,
                    VL_ICMS_ST_022 = string.Empty,
                    COD_INF_023 = string.Empty,
                    VL_PIS_024 = string.Empty,
                    VL_COFINS_025 = string.Empty,
                    TP_LIGACAO_026 = string.Empty,
                    COD_GRUPO_TENSAO_027 = string.Empty,
                    CHV_DOCe_028 = string.Empty,
                    FIN_DOCe_029 = string.Empty,
                    CHV_DOCe_REF_030 = string.Empty,
                    IND_DEST_031 = string.Empty,
                    COD_MUN_DEST_032 = string.Empty,
                    COD_CTA_033 = string.Empty,
                    COD_MOD_DOC_REF_034 = string.Empty,
                    HASH_DOC_REF_035 = string.Empty,
                    SER_DOC_REF_036 = string.Empty,
                    NUM_DOC_REF_037 = string.Empty,
                    MES_DOC_REF_038 = string.Empty,
                    ENERG_INJET_039 = string.Empty,
                    OUTRAS_DED_040 = string.Empty
                };

                // Both children are filled before bC.C500.Add, so the C500 enters the block
                // already holding one C510 and one C590, unless a child loader failed.
                loadRegistroC510(r2);
                loadRegistroC590(r2);

                bC.C500.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(bC.C500, ex);
            }
        }

        /// <summary>
        /// Appends one C510 with all twenty-one item fields empty to the given C500.
        /// </summary>
        private static void loadRegistroC510(RegistroC500 rC) {
            try {
                RegistroC510 r = new RegistroC510 {
                    REG_001 = "C510",
                    NUM_ITEM_002 = string.Empty,
                    COD_ITEM_003 = string.Empty,
                    COD_CLASS_004 = string.Empty,
                    QTD_005 = string.Empty,
                    UNID_006 = string.Empty,
                    VL_ITEM_007 = string.Empty,
                    VL_DESC_008 = string.Empty,
                    CST_ICMS_009 = string.Empty,
                    CFOP_010 = string.Empty,
                    VL_BC_ICMS_011 = string.Empty,
                    ALIQ_ICMS_012 = string.Empty,
                    VL_ICMS_013 = string.Empty,
                    VL_BC_ICMS_ST_014 = string.Empty,
                    ALIQ_ST_015 = string.Empty,
                    VL_ICMS_ST_016 = string.Empty,
                    IND_REC_017 = string.Empty,
                    COD_PART_018 = string.Empty,
                    VL_PIS_019 = string.Empty,
                    VL_COFINS_020 = string.Empty,
                    COD_CTA_021 = string.Empty
                };

                rC.C510.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C510, ex);
            }
        }

        /// <summary>
        /// Appends one C590 template to the C500. VL_ICMS_007 is numeric 0 and the ten other fields
        /// are empty strings.
        /// </summary>
        private static void loadRegistroC590(RegistroC500 rC) {
            try {
                RegistroC590 r = new RegistroC590 {
                    REG_001 = "C590",
                    CST_ICMS_002 = string.Empty,
                    CFOP_003 = string.Empty,
                    ALIQ_ICMS_004 = string.Empty,
                    VL_OPR_005 = string.Empty,
                    VL_BC_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    VL_BC_ICMS_ST_008 = string.Empty,
                    VL_ICMS_ST_009 = string.Empty,
                    VL_RED_BC_010 = string.Empty,
                    COD_OBS_011 = string.Empty
                };

                rC.C590.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C590, ex);
            }
        }

        /// <summary>
        /// Builds one C600 with empty fields and loads three child kinds, C601, C610 and C690,
        /// before attaching it to the block.
        /// </summary>
        private static void loadRegistroC600(BlocoC bC) {
            try {
                RegistroC600 r2 = new RegistroC600 {
                    REG_001 = "C600",
                    COD_MOD_002 = string.Empty,
                    COD_MUN_003 = string.Empty,
                    SER_004 = string.Empty,
                    SUB_005 = string.Empty,
                    COD_CONS_006 = string.Empty,
                    QTD_CONS_007 = string.Empty,
                    QTD_CANC_008 = string.Empty,
                    DT_DOC_009 = string.Empty,
                    VL_DOC_010 = string.Empty,
                    VL_DESC_011 = string.Empty,
                    CONS_012 = string.Empty,
                    VL_FORN_013 = string.Empty,
                    VL_SERV_NT_014 = string.Empty,
                    VL_TERC_015 = string.Empty,
                    VL_DA_016 = string.Empty,
                    VL_BC_ICMS_017 = string.Empty,
                    VL_ICMS_018 = string.Empty,
                    VL_BC_ICMS_ST_019 = string.Empty,
                    VL_ICMS_ST_020 = string.Empty,
                    VL_PIS_021 = string.Empty,
                    VL_COFINS_022 = string.Empty
                };

                // The three child loaders are independent and each writes only to its own list on
                // r2, so their order changes only which list is filled first.
                loadRegistroC601(r2);
                loadRegistroC610(r2);
                loadRegistroC690(r2);

                bC.C600.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(bC.C600, ex);
            }
        }

        /// <summary>
        /// Appends one C601 with an empty cancelled document number to the given C600.
        /// </summary>
        private static void loadRegistroC601(RegistroC600 rC) {
            try {
                RegistroC601 r = new RegistroC601 {
                    REG_001 = "C601",
                    NUM_DOC_CANC_002 = string.Empty
                };

                rC.C601.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C601, ex);
            }
        }

        /// <summary>
        /// Appends one C610 with all sixteen item fields empty to the given C600.
        /// </summary>
        private static void loadRegistroC610(RegistroC600 rC) {
            try {
                RegistroC610 r = new RegistroC610 {
                    REG_001 = "C610",
                    COD_CLASS_002 = string.Empty,
                    COD_ITEM_003 = string.Empty,
                    QTD_004 = string.Empty,
                    UNID_005 = string.Empty,
                    VL_ITEM_006 = string.Empty,
                    VL_DESC_007 = string.Empty,
                    CST_ICMS_008 = string.Empty,
                    CFOP_009 = string.Empty,
                    ALIQ_ICMS_010 = string.Empty,
                    VL_BC_ICMS_011 = string.Empty,
                    VL_ICMS_012 = string.Empty,
                    VL_BC_ICMS_ST_013 = string.Empty,
                    VL_ICMS_ST_014 = string.Empty,
                    VL_PIS_015 = string.Empty,
                    VL_COFINS_016 = string.Empty,
                    COD_CTA_017 = string.Empty
                };

                rC.C610.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C610, ex);
            }
        }

        /// <summary>
        /// Appends one C690 template to the C600 with VL_ICMS_007 = 0 and every other field empty.
        /// </summary>
        private static void loadRegistroC690(RegistroC600 rC) {
            try {
                RegistroC690 r = new RegistroC690 {
                    REG_001 = "C690",
                    CST_ICMS_002 = string.Empty,
                    CFOP_003 = string.Empty,
                    ALIQ_ICMS_004 = string.Empty,
                    VL_OPR_005 = string.Empty,
                    VL_BC_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    VL_RED_BC_008 = string.Empty,
                    VL_BC_ICMS_ST_009 = string.Empty,
                    VL_ICMS_ST_010 = string.Empty,
                    COD_OBS_011 = string.Empty
                };

                rC.C690.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C690, ex);
            }
        }

        /// <summary>
        /// Builds one C700 with empty fields and attaches a single C790 before adding the C700 to
        /// the block. The C790 carries its own C791 child, making this a three-level branch.
        /// </summary>
        private static void loadRegistroC700(BlocoC bC) {
            try {
                RegistroC700 r2 = new RegistroC700 {
                    REG_001 = "C700",
                    COD_MOD_002 = string.Empty,
                    SER_003 = string.Empty,
                    NRO_ORD_INI_004 = string.Empty,
                    NRO_ORD_FIN_005 = string.Empty,
                    DT_DOC_INI_006 = string.Empty,
                    DT_DOC_FIN_007 = string.Empty,
                    NOM_MEST_008 = string.Empty,
                    CHV_COD_DIG_009 = string.Empty
                };

                // The nested C790/C791 subtree is fully built before the C700 joins the block.
                loadRegistroC790(r2);

                bC.C700.Add(r2);
            } catch (Exception ex) {
                SpedBLL.customException(bC.C700, ex);
            }
        }

        /// <summary>
        /// Builds one C790 template, gives it one C791, and appends it to the C700.
        /// </summary>
        private static void loadRegistroC790(RegistroC700 rC) {
            try {
                RegistroC790 r = new RegistroC790 {
                    REG_001 = "C790",
                    CST_ICMS_002 = string.Empty,
                    CFOP_003 = string.Empty,
                    ALIQ_ICMS_004 = string.Empty,
                    VL_OPR_005 = string.Empty,
                    VL_BC_ICMS_006 = string.Empty,
                    VL_ICMS_007 = 0,
                    VL_BC_ICMS_ST_008 = string.Empty,
                    VL_ICMS_ST_009 = string.Empty,
                    VL_RED_BC_010 = string.Empty,
                    COD_OBS_011 = string.Empty
                };

                // The C791 is added before rC.C790.Add, so the C790 reaches its parent with the
                // child already present.
                loadRegistroC791(r);

                rC.C790.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C790, ex);
            }
        }

        /// <summary>
        /// Appends one C791 with empty state and ST value fields to the given C790.
        /// </summary>
        private static void loadRegistroC791(RegistroC790 rC) {
            try {
                RegistroC791 r = new RegistroC791 {
                    REG_001 = "C791",
                    UF_002 = string.Empty,
                    VL_BC_ICMS_ST_003 = string.Empty,
                    VL_ICMS_ST_004 = string.Empty
                };

                rC.C791.Add(r);
            } catch (Exception ex) {
                SpedBLL.customException(rC.C791, ex);
            }
        }

        /// <summary>
        /// Creates one C800 for each sale movement with a nonzero CF-e number whose date falls in
        /// the period. Full values and child records are attached only when the CF-e situation is
        /// not one of the four excluded codes. Child loading depends on versao: C810 requires at
        /// least v014, C855 requires at least v017, and C850 has no version check.
        /// </summary>
        private static void loadRegistroC800(BlocoC bC, DateRangeVr periodo, List<MovimentoSpedViewModel> movimentos, int versao) {
            try {
                // The four situation codes for which the record keeps only identifying fields. Any
                // other code returned by SpedBLL.sitNFe leads to the full fill below.
                List<int> situacoesNaoPermitidas = new List<int>() {
                    CodigoSituacaoDfe.INUTILIZADO.toInt(),
                    CodigoSituacaoDfe.CANCELADO.toInt(),
                    CodigoSituacaoDfe.CANCELADO_EXTEMPORANEO.toInt(),
                    CodigoSituacaoDfe.DENEGADO.toInt()
                };

                // The filter compares Tipo with the description text of SAIDA. A movement whose
                // Tipo differs in any character is skipped, as is any movement whose CF-e number
                // is zero.
                foreach (MovimentoSpedViewModel mov in movimentos.Where(i => i.Tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()) && i.CFe.NumeroNota.isNotZero())) {
                    // This mutates the movement object from the caller's list, and it runs before
                    // the period check. Movements later rejected as out of period are still
                    // changed.
                    mov.setTipo_NFe_Emissao = Movimento_NFe.MODELO.CFe;

                    // Both bounds are inclusive. A movement dated exactly at StartDate or EndDate
                    // is included.
                    if (mov.getDataForSintegraOrSped >= periodo.StartDate && mov.getDataForSintegraOrSped <= periodo.EndDate) {
                        // The identifying fields are filled for every in-period movement, whatever
                        // its situation. COD_SIT_003 is computed first because the branch below
                        // depends on it.
                        RegistroC800 r = new RegistroC800 {
                            REG_001 = "C800",
                            COD_SIT_003 = SpedBLL.sitNFe(mov.CFe),
                            NUM_CFE_004 = mov.CFe.NumeroNota,
                            NR_SAT_010 = mov.CFe.NumeroSerieSatEmissao,
                            COD_MOD_002 = mov.CFe.Modelo,
                            CHV_CFE_011 = mov.CFe.ChaveAcesso
                        };

                        // Example: if sitNFe returns the CANCELADO code, the record is still added
                        // to the block, but with no date, totals or child records.
                        if (!situacoesNaoPermitidas.Contains(r.COD_SIT_003)) {
                            // The document date and the totals come from the movement, not from
                            // the CF-e object. CNPJ_CPF_009 is set to empty, and the PIS-ST and
                            // COFINS-ST values are set to 0.
                            r.DT_DOC_005 = mov.Data;
                            r.VL_CFE_006 = mov.TotalFinal;
                            r.VL_PIS_007 = mov.ValorPIS;
                            r.VL_COFINS_008 = mov.Valor_COFINS;
                            r.CNPJ_CPF_009 = string.Empty;
                            r.VL_DESC_012 = mov.TotalDesconto;
                            r.VL_MERC_013 = mov.TotalProdutos;
                            r.VL_OUT_DA_014 = mov.ValorOutro;
                            r.VL_ICMS_015 = mov.Valor_ICMS;
                            r.VL_PIS_ST_016 = 0;
                            r.VL_COFINS_ST_017 = 0;

                            // Versions are compared as integers through toInt. A file at exactly
                            // v014 gets C810 records, and anything lower gets none.
                            if (versao >= Registro0000.CodigoVersao.v014.toInt())
                                loadRegistroC810(r, mov);

                            // C850 is loaded for every permitted situation, with no version check.
                            loadRegistroC850(r);

                            // The movement and versao are passed on here, unlike to C850.
                            if (versao >= Registro0000.CodigoVersao.v017.toInt())
                                loadRegistroC855(r, mov, versao);
                        }

                        // Placed outside the situation branch, so excluded-situation records are
                        // added too, carrying only their identifying fields.
                        bC.C800.Add(r);
                    }
                }
            } catch (Exception ex) {
                // An exception stops the loop. C800 records added for earlier movements stay in
                // bC.C800, and the remaining movements are not processed.
                SpedBLL.customException(bC.C800, ex);
            }
        }

        /// <summary>
        /// Appends one C810 to the C800 for each product in the movement's entry/exit product list,
        /// numbering them from 1 in the order the list yields them.
        /// </summary>
        private static void loadRegistroC810(RegistroC800 rC, MovimentoSpedViewModel movimento) {
            try {
                // Pre-incremented below, so the first item gets NUM_ITEM_002 = 1, the second 2,
                // and so on. The counter is local, so numbering restarts at 1 for each C800.
                int sequencial = 0;

                foreach (MovimentoProdutoSpedViewModel mov in movimento.ProdutosOnlyEntradaSaida) {
                    string cst;

                    // Under Simples, a three-character Csosn is used as is. If the Csosn is any
                    // other length, the code falls through to the CST rule even for a Simples
                    // branch.
                    if (movimento.Filial.OptanteSimples() && mov.Csosn.Length.Equals(3))
                        cst = mov.Csosn;
                    else
                        cst = mov.IcmsCst.Length.Equals(3) ? mov.IcmsCst : mov.OrigemMercadoria.ToString() + mov.IcmsCst;

                    RegistroC810 r = new RegistroC810 {
                        REG_001 = "C810",
                        NUM_ITEM_002 = ++sequencial,
                        COD_ITEM_003 = mov.Produto.getCodigo,
                        QTD_004 = mov.Qtde,
                        UNID_005 = mov.Produto.Unidade.Codigo,
                        VL_ITEM_006 = mov.Valor_Final,
                        CST_ICMS_007 = cst,
                        CFOP_008 = mov.Cfop < 5000 ? mov.Cfop + 4000 : mov.Cfop,
                        ALIQ_ICMS = mov.ICMS_Perc + mov.pFCP,
                        VL_BC_ICMS = mov.Base_ICMS,
                        VL_ICMS = mov.Valor_ICMS + mov.vFCP
                    };

                    rC.C810.Add(r);
                }
            } catch (Exception ex) {
                // A failure on one product stops the loop. Items added before it remain in rC.C810
                // with their sequence numbers.
                SpedBLL.customException(rC.C810, ex);
            }
        }

        /// <summary>
        /// Assigns the given C810's single C815 property, replacing any previous value, with empty
        /// text fields and VL_UNIT_ICMS_OP_CONV_007 = 0.
        /// </summary>
        private static void loadRegistroC815(RegistroC810 rC) {
            try {
                RegistroC815 r = new RegistroC815 {
                    REG_001 = "C815",
                    COD_MOT_REST_COMPL_002 = string.Empty,
                    QUANT_CONV_003 = string.Empty,
                    UNID_004 = string.Empty,
                    VL_UNIT_CONV_005 = string.Empty,
                    VL_UNIT_ICMS_NA_OPERACAO_CONV_006 = string.Empty,
                    VL_UNIT_ICMS_OP_CONV_007 = 0,
                    VL_UNIT_ICMS_OP_ESTOQUE_CONV_008 = string.Empty,
                    VL_UNIT_ICMS_ST_ESTOQUE_CONV_009 = string.Empty,
                    VL_UNIT_FCP_ICMS_ST_ESTOQUE_CONV_010 = string.Empty,
                    VL_UNIT_ICMS_ST_CONV_REST_011 = string.Empty,
                    VL_UNIT_FCP_ST_CONV_REST_012 = string.Empty,
                    VL_UNIT_ICMS_ST_CONV_COMPL_013 = string.Empty,
                    VL_UNIT_FCP_ST_CONV_COMPL_014 = string.Empty
                };

                // Assignment comes after the record is built, so if construction throws, the
                // previous C815 value is kept and handed to the handler.
                rC.C815 = r;
            } catch (Exception ex) {
                SpedBLL.customException(rC.C815, ex);
            }
        }
    }
}

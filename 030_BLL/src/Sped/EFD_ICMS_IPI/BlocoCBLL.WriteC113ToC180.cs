/*
 * Turns in-memory C113 to C180 record objects into text lines of a SPED EFD ICMS/IPI file, with
 * one static writer per record type in this partial class. Each writer builds a record's columns
 * into a new StringBuilder through writeSPEDField, in the order the calls appear, and writes that
 * builder as one line to the shared StreamWriter. A record, or a row in a list, is written only
 * when its REG_001 passes isNotEmpty, so an empty identifier drops that line. The parent writers
 * C140 and C170 write their own line first and then call the child writers, so the children land
 * directly beneath their parent. Each writer catches its own exceptions and passes them, with its
 * input, to SpedBLL.customException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Util.Extensions;
using Entity.Sped.EFD_ICMS_IPI;

using static Entity.Extensions;


namespace BLL.Sped.EFD_ICMS_IPI {
    partial class BlocoCBLL {

        /// <summary>
        /// Writes one line per C113 row, in list order. Although the parameter is named reg, it is
        /// a list. A row whose REG_001 fails isNotEmpty is skipped without a line, and the rows
        /// after it are still written.
        /// </summary>
        public static void writeRegistroC113(StreamWriter file, List<RegistroC113> reg) {
            // The try wraps the whole loop, so an exception on any row ends the loop. Rows written
            // before it stay in the file and later rows are never written. A null list also ends
            // up in the catch, because foreach dereferences it.
            try {
                foreach(RegistroC113 row in reg) {
                    if(row.REG_001.isNotEmpty()) {
                        // Each row gets a new builder, so one line's columns never run into the
                        // next line.
                        StringBuilder sb = new StringBuilder();
                        // The identifier always comes first and, in every writer here, uses the
                        // arguments (true, 4). The following calls append the data columns in
                        // their on-line order, so reordering the calls changes the file layout.
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.IND_OPER_002, 1);
                        sb.writeSPEDField(row.IND_EMIT_003, 1);
                        sb.writeSPEDField(row.COD_PART_004, false, 60);
                        sb.writeSPEDField(row.COD_MOD_005, 2);
                        sb.writeSPEDField(row.SER_006);
                        sb.writeSPEDField(row.SUB_007);
                        sb.writeSPEDField(row.NUM_DOC_008);
                        sb.writeSPEDField(row.DT_DOC_009);
                        // The numeric argument passed with a column (44 here, 60, 2 or 1 above)
                        // belongs to that column and should move with it if columns are reordered.
                        sb.writeSPEDField(row.CHV_DOCe_010, false, 44);
                        // StreamWriter.WriteLine writes the builder's text followed by the
                        // writer's newline, which gives one record per line.
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                // customException receives the whole list, not the row that was being written when
                // the exception occurred. Whether the error travels further is decided inside that
                // handler.
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Uses the same per-row pattern as C113: one line for each row with a non-empty REG_001.
        /// All five data columns are passed with false and no numeric argument.
        /// </summary>
        public static void writeRegistroC114(StreamWriter file, List<RegistroC114> lr) {
            try {
                foreach(RegistroC114 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.COD_MOD_002, false);
                        sb.writeSPEDField(row.ECF_FAB_003, false);
                        sb.writeSPEDField(row.ECF_CX_004, false);
                        sb.writeSPEDField(row.NUM_DOC_005, false);
                        sb.writeSPEDField(row.NUM_DOC_006, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                // A throw ends this list's loop only; it has no effect on the other writers, which
                // the caller invokes separately.
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C115 row as the identifier plus nine data columns, all in the form (value,
        /// false). Rows with an empty REG_001 are skipped.
        /// </summary>
        public static void writeRegistroC115(StreamWriter file, List<RegistroC115> lr) {
            try {
                foreach(RegistroC115 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.IND_CARGA_OPER_002, false);
                        sb.writeSPEDField(row.CNPJ_COL_003, false);
                        sb.writeSPEDField(row.IE_COL_004, false);
                        sb.writeSPEDField(row.CPF_COL_005, false);
                        sb.writeSPEDField(row.COD_MUN_COL_006, false);
                        sb.writeSPEDField(row.CNPJ_ENTG_007, false);
                        sb.writeSPEDField(row.IE_ENTG_008, false);
                        sb.writeSPEDField(row.CPF_ENTG_009, false);
                        sb.writeSPEDField(row.COD_MUN_ENTG_010, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C116 row. COD_MOD_002 passes the numeric argument 2, and NR_SAT_003 and
        /// CHV_CFE_004 pass false plus 255 and 44. NUM_CFE_005 passes false only, and DT_DOC_006
        /// uses the single-argument form.
        /// </summary>
        public static void writeRegistroC116(StreamWriter file, List<RegistroC116> lr) {
            try {
                foreach(RegistroC116 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.COD_MOD_002, 2);
                        sb.writeSPEDField(row.NR_SAT_003, false, 255);
                        sb.writeSPEDField(row.CHV_CFE_004, false, 44);
                        sb.writeSPEDField(row.NUM_CFE_005, false);
                        sb.writeSPEDField(row.DT_DOC_006);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C120 row as the identifier plus five data columns, all passed with false.
        /// The skip and exception handling match the other list writers.
        /// </summary>
        public static void writeRegistroC120(StreamWriter file, List<RegistroC120> lr) {
            try {
                foreach(RegistroC120 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.COD_DOC_IMP_002, false);
                        sb.writeSPEDField(row.NUM_DOC_IMP_003, false);
                        sb.writeSPEDField(row.PIS_IMP_004, false);
                        sb.writeSPEDField(row.COFINS_IMP_005, false);
                        sb.writeSPEDField(row.NUM_ACDRAW_006, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Takes a single record rather than a list, so it writes at most one line. If reg is null,
        /// the REG_001 access throws inside the try, and that exception goes to customException
        /// like any other failure.
        /// </summary>
        public static void writeRegistroC130(StreamWriter file, RegistroC130 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    // All seven data columns of C130 use the single-argument form of
                    // writeSPEDField.
                    sb.writeSPEDField(reg.VL_SERV_NT_002);
                    sb.writeSPEDField(reg.VL_BC_ISSQN_003);
                    sb.writeSPEDField(reg.VL_ISSQN_004);
                    sb.writeSPEDField(reg.VL_BC_IRRF_005);
                    sb.writeSPEDField(reg.VL_IRRF_006);
                    sb.writeSPEDField(reg.VL_BC_PREV_007);
                    sb.writeSPEDField(reg.VL_PREV_008);

                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes the C140 line and then its C141 installment list. Both are inside the same
        /// REG_001 check, so a C140 with an empty identifier also drops its C141 rows, even when
        /// they are filled.
        /// </summary>
        public static void writeRegistroC140(StreamWriter file, RegistroC140 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.IND_EMIT_002);
                    sb.writeSPEDField(reg.IND_TIT_003);
                    sb.writeSPEDField(reg.DESC_TIT_004);
                    sb.writeSPEDField(reg.NUM_TIT_005);
                    sb.writeSPEDField(reg.QTD_PARC_006);
                    sb.writeSPEDField(reg.VL_TIT_007);

                    file.WriteLine(sb);
                    // This call comes after WriteLine so that the child rows follow the parent
                    // line. writeRegistroC141 catches its own exceptions, so a failure there is
                    // reported with the C141 list rather than with this C140 record, unless
                    // customException rethrows.
                    writeRegistroC141(file, reg.C141);
                }
            } catch(Exception ex) {
                // This catch sees only failures in building or writing the C140 line itself, or a
                // failure that customException rethrows from the child call.
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Called from writeRegistroC140 with that record's C141 list. Each installment row becomes
        /// one line, with all three data columns in the single-argument form.
        /// </summary>
        public static void writeRegistroC141(StreamWriter file, List<RegistroC141> lr) {
            try {
                foreach(RegistroC141 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.NUM_PARC_002);
                        sb.writeSPEDField(row.DT_VCTO_003);
                        sb.writeSPEDField(row.VL_PARC_004);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes a single C160 record: the identifier plus six data columns, all in the
        /// single-argument form. A null record or an empty REG_001 produces no line.
        /// </summary>
        public static void writeRegistroC160(StreamWriter file, RegistroC160 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.COD_PART_002);
                    sb.writeSPEDField(reg.VEIC_ID_003);
                    sb.writeSPEDField(reg.QTD_VOL_004);
                    sb.writeSPEDField(reg.PESO_BRT_005);
                    sb.writeSPEDField(reg.PESO_LIQ_006);
                    sb.writeSPEDField(reg.UF_ID_007);

                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes each C165 row as the identifier plus twelve data columns, all passed with false.
        /// Rows with an empty REG_001 are skipped.
        /// </summary>
        public static void writeRegistroC165(StreamWriter file, List<RegistroC165> lr) {
            try {
                foreach(RegistroC165 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.COD_PART_002, false);
                        sb.writeSPEDField(row.VEIC_ID_003, false);
                        sb.writeSPEDField(row.COD_AUT_004, false);
                        sb.writeSPEDField(row.NR_PASSE_005, false);
                        sb.writeSPEDField(row.HORA_006, false);
                        sb.writeSPEDField(row.TEMPER_007, false);
                        sb.writeSPEDField(row.QTD_VOL_008, false);
                        sb.writeSPEDField(row.PESO_BRT_009, false);
                        sb.writeSPEDField(row.PESO_LIQ_010, false);
                        sb.writeSPEDField(row.NOM_MOT_011, false);
                        sb.writeSPEDField(row.CPF_012, false);
                        sb.writeSPEDField(row.UF_ID_013, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C170 item row followed at once by its child groups. The file therefore
        /// reads: a C170, its children, the next C170, its children. C171 and C173 to C176 go to
        /// writers that take lists, while C172 and C177 to C180 go to writers that take a single
        /// record.
        /// </summary>
        public static void writeRegistroC170(StreamWriter file, List<RegistroC170> lr) {
            try {
                foreach(RegistroC170 row in lr) {
                    // A row with an empty REG_001 drops both its own line and all of its children.
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.NUM_ITEM_002);
                        sb.writeSPEDField(row.COD_ITEM_003, false, 60);
                        sb.writeSPEDField(row.DESCR_COMPL_004, false);
                        // The numeric argument differs by column in this record. It is 5 on
                        // QTD_005; 2 on the VL_ columns and on ALIQ_ICMS, ALIQ_ST and ALIQ_IPI; 4
                        // on CFOP_011 and the PIS and COFINS aliquots; 3 on the QUANT_BC columns;
                        // and 1 on IND_MOV_009 and IND_APUR_019. Keep each argument with its
                        // column when editing.
                        sb.writeSPEDField(row.QTD_005, 5);
                        sb.writeSPEDField(row.UNID_006, false, 6);
                        sb.writeSPEDField(row.VL_ITEM_007, 2);
                        sb.writeSPEDField(row.VL_DESC_008, 2);
                        sb.writeSPEDField(row.IND_MOV_009, 1);
                        sb.writeSPEDField(row.CST_ICMS_010, false, 3);
                        sb.writeSPEDField(row.CFOP_011, 4);
                        sb.writeSPEDField(row.COD_NAT_012);
                        sb.writeSPEDField(row.VL_BC_ICMS_013, 2);
                        sb.writeSPEDField(row.ALIQ_ICMS_014, 2);
                        sb.writeSPEDField(row.VL_ICMS_015, 2);
                        sb.writeSPEDField(row.VL_BC_ICMS_ST_016, 2);
                        sb.writeSPEDField(row.ALIQ_ST_017, 2);
                        sb.writeSPEDField(row.VL_ICMS_ST_018, 2);
                        sb.writeSPEDField(row.IND_APUR_019, 1);
                        sb.writeSPEDField(row.CST_IPI_020, false, 2);
                        sb.writeSPEDField(row.COD_ENQ_021, false, 3);
                        sb.writeSPEDField(row.VL_BC_IPI_022, 2);
                        sb.writeSPEDField(row.ALIQ_IPI_023, 2);
                        sb.writeSPEDField(row.VL_IPI_024, 2);
                        sb.writeSPEDField(row.CST_PIS_025, false, 2);
                        sb.writeSPEDField(row.VL_BC_PIS_026, 2);
                        sb.writeSPEDField(row.ALIQ_PIS_027, 4);
                        sb.writeSPEDField(row.QUANT_BC_PIS_028, 3);
                        // ALIQ_PIS_027 and ALIQ_PIS_029 are separate properties written by
                        // separate calls, so each takes its own position in the line.
                        sb.writeSPEDField(row.ALIQ_PIS_029, 4);
                        sb.writeSPEDField(row.VL_PIS_030, 2);
                        sb.writeSPEDField(row.CST_COFINS_031, false);
                        sb.writeSPEDField(row.VL_BC_COFINS_032, 2);
                        sb.writeSPEDField(row.ALIQ_COFINS_033, 4);
                        sb.writeSPEDField(row.QUANT_BC_COFINS_034, 3);
                        sb.writeSPEDField(row.ALIQ_COFINS_035, 4);
                        sb.writeSPEDField(row.VL_COFINS_036, 2);
                        sb.writeSPEDField(row.COD_CTA_037, false);
                        sb.writeSPEDField(row.VL_ABAT_NT_038, 2);
                        // The parent line is written before the child calls so that the children
                        // appear beneath it.
                        file.WriteLine(sb);
                        // Each child writer shown in this class has its own try/catch. A failing
                        // child, including a null child list or record, is therefore reported
                        // there, and the next child is still attempted, unless customException
                        // rethrows.
                        writeRegistroC171(file, row.C171);
                        writeRegistroC172(file, row.C172);
                        writeRegistroC173(file, row.C173);
                        writeRegistroC174(file, row.C174);
                        writeRegistroC175(file, row.C175);
                        writeRegistroC176(file, row.C176);
                        writeRegistroC177(file, row.C177);
                        writeRegistroC178(file, row.C178);
                        writeRegistroC179(file, row.C179);
                        writeRegistroC180(file, row.C180);
                        writeRegistroC181(file, row.C181);
                    }

                }
            } catch(Exception ex) {
                // A throw escaping this loop stops the remaining C170 rows and their children.
                // Rows that were already written, together with their children, stay in the file.
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C171 row belonging to one C170 as the identifier plus two columns passed
        /// with false.
        /// </summary>
        public static void writeRegistroC171(StreamWriter file, List<RegistroC171> lr) {
            try {
                foreach(RegistroC171 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.NUM_TANQUE_002, false);
                        sb.writeSPEDField(row.QTDE_003, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes the single C172 record of one C170 row: the identifier plus three columns passed
        /// with false. A null record throws on REG_001 inside the try and is reported here.
        /// </summary>
        public static void writeRegistroC172(StreamWriter file, RegistroC172 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.VL_BC_ISSQN_002, false);
                    sb.writeSPEDField(reg.ALIQ_ISSQN_003, false);
                    sb.writeSPEDField(reg.VL_ISSQN_004, false);

                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes each C173 row of one C170 as the identifier plus seven data columns, all passed
        /// with false.
        /// </summary>
        public static void writeRegistroC173(StreamWriter file, List<RegistroC173> lr) {
            try {
                foreach(RegistroC173 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.LOTE_MED_002, false);
                        sb.writeSPEDField(row.QTD_ITEM_003, false);
                        sb.writeSPEDField(row.DT_FAB_004, false);
                        sb.writeSPEDField(row.DT_VAL_005, false);
                        sb.writeSPEDField(row.IND_MED_006, false);
                        sb.writeSPEDField(row.TP_PROD_007, false);
                        sb.writeSPEDField(row.VL_TAB_MAX_008, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C174 row of one C170 as the identifier plus three columns passed with false.
        /// </summary>
        public static void writeRegistroC174(StreamWriter file, List<RegistroC174> lr) {
            try {
                foreach(RegistroC174 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.IND_ARM_002, false);
                        sb.writeSPEDField(row.NUM_ARM_003, false);
                        sb.writeSPEDField(row.DESCR_COMPL_004, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C175 row of one C170 as the identifier plus four columns passed with false.
        /// </summary>
        public static void writeRegistroC175(StreamWriter file, List<RegistroC175> lr) {
            try {
                foreach(RegistroC175 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.IND_VEIC_OPER_002, false);
                        sb.writeSPEDField(row.CNPJ_003, false);
                        sb.writeSPEDField(row.UF_004, false);
                        sb.writeSPEDField(row.CHASSI_VEIC_005, false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes each C176 row of one C170 as the identifier plus twenty-five data columns,
        /// twenty-six in all, each passed with false. Since position is the only thing that
        /// separates these columns in the line, inserting or removing a call shifts every column
        /// after it.
        /// </summary>
        public static void writeRegistroC176(StreamWriter file, List<RegistroC176> lr) {
            try {
                foreach(RegistroC176 row in lr) {
                    if(row.REG_001.isNotEmpty()) {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(row.REG_001, true, 4);
                        sb.writeSPEDField(row.COD_MOD_ULT_E_002, false);
                        sb.writeSPEDField(row.NUM_DOC_ULT_E_003, false);
                        sb.writeSPEDField(row.SER_ULT_E_004, false);
                        sb.writeSPEDField(row.DT_ULT_E_005, false);
                        sb.writeSPEDField(row.COD_PART_ULT_E_006, false);
                        sb.writeSPEDField(row.QUANT_ULT_E_007, false);
                        sb.writeSPEDField(row.VL_UNIT_ULT_E_008, false);
                        sb.writeSPEDField(row.VL_UNIT_BC_ST_009, false);
                        sb.writeSPEDField(row.CHAVE_NFE_ULT_E_010, false);
                        sb.writeSPEDField(row.NUM_ITEM_ULT_E_011, false);
                        sb.writeSPEDField(row.VL_UNIT_BC_ICMS_ULT_E_012, false);
                        sb.writeSPEDField(row.ALIQ_ICMS_ULT_E_013, false);
                        sb.writeSPEDField(row.VL_UNIT_LIMITE_BC_ICMS_ULT_E_014, false);
                        sb.writeSPEDField(row.VL_UNIT_ICMS_ULT_E_015, false);
                        sb.writeSPEDField(row.ALIQ_ST_ULT_E_016, false);
                        sb.writeSPEDField(row.VL_UNIT_RES_017, false);
                        sb.writeSPEDField(row.COD_RESP_RET_018, false);
                        sb.writeSPEDField(row.COD_MOT_RES_019, false);
                        sb.writeSPEDField(row.CHAVE_NFE_RET_020, false);
                        sb.writeSPEDField(row.COD_PART_NFE_RET_021, false);
                        sb.writeSPEDField(row.SER_NFE_RET_022, false);
                        sb.writeSPEDField(row.NUM_NFE_RET_023, false);
                        sb.writeSPEDField(row.ITEM_NFE_RET_024, false);
                        sb.writeSPEDField(row.COD_DA_025, false);
                        sb.writeSPEDField(row.NUM_DA_026  , false);
                        file.WriteLine(sb);
                    }
                }
            } catch(Exception ex) {
                SpedBLL.customException(lr, ex);
            }
        }

        /// <summary>
        /// Writes the single C177 record of one C170 row: the identifier plus two columns passed
        /// with false.
        /// </summary>
        public static void writeRegistroC177(StreamWriter file, RegistroC177 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.COD_SELO_IPI_002, false);
                    sb.writeSPEDField(reg.QT_SELO_IPI_003, false);

                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes the single C178 record of one C170 row: the identifier plus three columns passed
        /// with false.
        /// </summary>
        public static void writeRegistroC178(StreamWriter file, RegistroC178 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.CL_ENQ_002, false);
                    sb.writeSPEDField(reg.VL_UNID_003, false);
                    sb.writeSPEDField(reg.QUANT_PAD_004, false);

                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes the single C179 record of one C170 row: the identifier plus five columns passed
        /// with false.
        /// </summary>
        public static void writeRegistroC179(StreamWriter file, RegistroC179 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.BC_ST_ORIG_DEST_002, false);
                    sb.writeSPEDField(reg.ICMS_ST_REP_003, false);
                    sb.writeSPEDField(reg.ICMS_ST_COMPL_004, false);
                    sb.writeSPEDField(reg.BC_RET_005, false);
                    sb.writeSPEDField(reg.ICMS_RET_006, false);

                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                SpedBLL.customException(reg, ex);
            }
        }

        /// <summary>
        /// Writes the single C180 record of one C170 row: the identifier plus ten data columns, all
        /// passed with false. In writeRegistroC170 it is the last child call before C181.
        /// </summary>
        public static void writeRegistroC180(StreamWriter file, RegistroC180 reg) {
            try {
                if(reg.REG_001.isNotEmpty()) {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.COD_RESP_RET_002, false);
                    sb.writeSPEDField(reg.QUANT_CONV_003, false);
                    sb.writeSPEDField(reg.UNID_004, false);
                    sb.writeSPEDField(reg.VL_UNIT_CONV_005, false);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_OP_CONV_006, false);
                    sb.writeSPEDField(reg.VL_UNIT_BC_ICMS_ST_CONV_007, false);
                    sb.writeSPEDField(reg.VL_UNIT_ICMS_ST_CONV_008, false);
                    sb.writeSPEDField(reg.VL_UNIT_FCP_ST_CONV_009, false);
                    sb.writeSPEDField(reg.COD_DA_010, false);
                    sb.writeSPEDField(reg.NUM_DA_011, false);
                    file.WriteLine(sb);
                }
            } catch(Exception ex) {
                // As with the other single-record writers, the handler receives the record that
                // was being written.
                SpedBLL.customException(reg, ex);
            }

        }
    }
}

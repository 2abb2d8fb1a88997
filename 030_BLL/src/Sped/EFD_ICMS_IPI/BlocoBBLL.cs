/*
 * Builds and writes block B of an EFD ICMS/IPI SPED file. The load methods fill a BlocoB object
 * with Registro records, and the write methods turn each record into one text line on a
 * StreamWriter. loadBlocoB creates a fresh BlocoB, derives B001 from how many records the block's
 * collections hold, and derives B990 from the block's QuantRegistros; only after both steps does
 * it attach the block to the SpedEFD. writeBlocoB emits the opening record, then the detail
 * records with each parent's children directly after it, then the closing record, in a fixed
 * order. Every method wraps its work in try/catch and passes the record being handled, together
 * with the exception, to SpedBLL.customException.
 */
using Entity.Sped.EFD_ICMS_IPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Util.Extensions;
using Entity;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Static helper class with no state of its own. All data lives in the BlocoB passed in or in
    /// the records hanging off it, so the load and write methods can be called independently as
    /// long as the block's collections and single records exist.
    /// </summary>
    class BlocoBBLL
    {
        /// <summary>
        /// Fills a new BlocoB with its opening record B001 and closing record B990, then stores it
        /// in sped.BlocoB. B001 must be built first, because it reads the collections' counts as
        /// they stand. B990 must come last, because it reads the block's total record count.
        /// </summary>
        public static void loadBlocoB(SpedEFD sped)
        {
            BlocoB b = new BlocoB();
            try
            {
                loadRegistroB001(b);
                loadRegistroB990(b);

                // The assignment is the last step inside the try. If either load throws past its
                // own handler, sped.BlocoB keeps its previous value and is not replaced by a
                // half-built block.
                sped.BlocoB = b;
            }
            catch (Exception ex)
            {
                // b.b001 is passed as the context record. If B001 was never set, this is whatever
                // the new BlocoB holds there by default.
                SpedBLL.customException(b.b001, ex);
            }
        }

        /// <summary>
        /// Sets the movement indicator of B001 from the block's contents. The first value is used
        /// when every listed collection is empty and both single records report zero
        /// QuantRegistros. The RegistroB001 _0 value is used as soon as any one of them has
        /// content.
        /// </summary>
        private static void loadRegistroB001(BlocoB bb)
        {
            try
            {
                // The default is read from RegistroC001's enum rather than RegistroB001's. It
                // survives only when the emptiness test below holds in full.
                int IND_MOV = RegistroC001.IND_MOV._1.toInt();

                // The test is a negated AND. One non-zero item flips the result. For example, b020
                // with one entry and everything else empty makes the inner expression false, so
                // IND_MOV becomes RegistroB001.IND_MOV._0. b470 and b500 are single records, so
                // their QuantRegistros is checked instead of a Count. If either is null, the
                // property access throws and the catch below takes over.
                if (!(bb.b020.Count <= 0 && bb.b030.Count <= 0 && bb.b350.Count <= 0 && bb.b420.Count <= 0 &&
                    bb.b440.Count <= 0 && bb.b460.Count <= 0 && bb.b470.QuantRegistros <= 0 && bb.b500.QuantRegistros <= 0))
                    IND_MOV = RegistroB001.IND_MOV._0.toInt();

                RegistroB001 b001 = new RegistroB001()
                {
                    REG_001 = "B001",
                    IND_MOV_002 = IND_MOV
                };

                // B001 is stored only after it is fully built, so any earlier failure leaves
                // bb.b001 untouched.
                bb.b001 = b001;

            }
            catch (Exception ex)
            {
                // bb.b001 is still the value held before this call, because the new record is
                // assigned only as the last step.
                SpedBLL.customException(bb.b001, ex);
            }
        }
        /// <summary>
        /// Builds one B020 record with every field set to an empty string, attaches one B025 child
        /// to it, and appends it to bb.b020. Each call adds one more entry; nothing is replaced.
        /// </summary>
        private static void loadRegistroB020(BlocoB bb)
        {
            try
            {
                RegistroB020 b020 = new RegistroB020()
                {
                    REG_001 = "B020",
                    IND_OPER_002 = string.Empty,
                    IND_EMIT_003 = string.Empty,
                    COD_PART_004 = string.Empty,
                    COD_MOD_005 = string.Empty,
                    COD_SIT_006 = string.Empty,
                    SER_007 = string.Empty,
                    NUM_DOC_008 = string.Empty,
                    CHV_NFE_009 = string.Empty,
                    DT_DOC_010 = string.Empty,
                    COD_MUN_SERV_011 = string.Empty,
                    VL_CONT_012 = string.Empty,
                    VL_MAT_TERC_013 = string.Empty,
                    VL_SUB_014 = string.Empty,
                    VL_ISNT_ISS_015 = string.Empty,
                    VL_DED_BC_016 = string.Empty,
                    VL_BC_ISS_017 = string.Empty,
                    VL_BC_ISS_RT_018 = string.Empty,
                    VL_ISS_RT_019 = string.Empty,
                    VL_ISS_020 = string.Empty,
                    COD_INF_OBS_021 = string.Empty
                };
                // The child is attached before the parent is appended to the block.
                // loadRegistroB025 catches its own errors, so a failure there still lets this B020
                // be added, just without its child.
                loadRegistroB025(b020);

                // Add appends, so calling this method twice gives two B020 records, each with its
                // own B025.
                bb.b020.Add(b020);

            }
            catch (Exception ex)
            {
                // The whole b020 list is passed as context, not the single record that failed.
                SpedBLL.customException(bb.b020, ex);
            }
        }
        /// <summary>
        /// Creates one B025 with empty fields and appends it to the given B020's b025 list.
        /// writeRegistroB020 later prints this list right after its parent's line.
        /// </summary>
        private static void loadRegistroB025(RegistroB020 rb)
        {
            try
            {
                RegistroB025 b025 = new RegistroB025()
                {
                    REG_001 = "B025",
                    VL_CONT_P_002 = string.Empty,
                    VL_BC_ISS_P_003 = string.Empty,
                    ALIQ_ISS_004 = string.Empty,
                    VL_ISS_P_005 = string.Empty,
                    VL_ISNT_ISS_P_006 = string.Empty,
                    COD_SERV_007 = string.Empty
                };

                // The list rb.b025 must already exist. If it is null, Add throws and the catch
                // passes that null list on.
                rb.b025.Add(b025);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(rb.b025, ex);
            }
        }
        /// <summary>
        /// Same pattern as loadRegistroB020: one empty B030, given one B035 child before being
        /// appended to bb.b030.
        /// </summary>
        private static void loadRegistroB030(BlocoB bb)
        {
            try
            {
                RegistroB030 b030 = new RegistroB030()
                {
                    REG_001 = "B030",
                    COD_MOD_002 = string.Empty,
                    SER_003 = string.Empty,
                    NUM_DOC_INI_004 = string.Empty,
                    NUM_DOC_FIN_005 = string.Empty,
                    DT_DOC_006 = string.Empty,
                    QTD_CANC_007 = string.Empty,
                    VL_CONT_008 = string.Empty,
                    VL_ISNT_ISS_009 = string.Empty,
                    VL_BC_ISS_010 = string.Empty,
                    VL_ISS_011 = string.Empty,
                    COD_INF_OBS_012 = string.Empty
                };
                // The child goes onto b030 first, so the B030 already carries its B035 when it
                // joins the block.
                loadRegistroB035(b030);

                bb.b030.Add(b030);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b030, ex);
            }
        }
        /// <summary>
        /// Appends one empty B035 to the parent B030. writeRegistroB030 prints these directly after
        /// their parent.
        /// </summary>
        private static void loadRegistroB035(RegistroB030 rb)
        {
            try
            {
                RegistroB035 b035 = new RegistroB035()
                {
                    REG_001 = "B035",                    
                    VL_CONT_P_002 = string.Empty,
                    VL_BC_ISS_P_003 = string.Empty,
                    ALIQ_ISS_004 = string.Empty,
                    VL_ISS_P_005 = string.Empty,
                    VL_ISNT_ISS_P_006 = string.Empty,
                    COD_SERV_007 = string.Empty
                };

                rb.b035.Add(b035);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(rb.b035, ex);
            }
        }
        /// <summary>
        /// Appends one B350 with all fields empty to bb.b350. It has no child records.
        /// </summary>
        private static void loadRegistroB350(BlocoB bb)
        {
            try
            {
                RegistroB350 b350 = new RegistroB350()
                {
                    REG_001 = "B350",                    
                    COD_CTD_002 = string.Empty,
                    CTA_ISS_003 = string.Empty,
                    CTA_COSIF_004 = string.Empty,
                    QTD_OCOR_005 = string.Empty,
                    COD_SERV_006 = string.Empty,
                    VL_CONT_007 = string.Empty,
                    VL_BC_ISS_008 = string.Empty,
                    ALIQ_ISS_009 = string.Empty,
                    VL_ISS_010 = string.Empty,
                    COD_INF_OBS_011 = string.Empty
                };

                bb.b350.Add(b350);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b350, ex);
            }
        }
        /// <summary>
        /// Appends one B420 with all fields empty to bb.b420. It has no child records.
        /// </summary>
        private static void loadRegistroB420(BlocoB bb)
        {
            try
            {
                RegistroB420 b420 = new RegistroB420()
                {
                    REG_001 = "B420",                    
                    VL_CONT_002 = string.Empty,
                    VL_BC_ISS_003 = string.Empty,
                    ALIQ_ISS_004 = string.Empty,
                    VL_ISNT_ISS_005 = string.Empty,
                    VL_ISS_006 = string.Empty,
                    COD_SERV_007 = string.Empty
                };

                bb.b420.Add(b420);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b420, ex);
            }
        }
        /// <summary>
        /// Appends one B440 with all fields empty to bb.b440. It has no child records.
        /// </summary>
        private static void loadRegistroB440(BlocoB bb)
        {
            try
            {
                RegistroB440 b440 = new RegistroB440()
                {
                    REG_001 = "B440",                    
                    IND_OPER_002 = string.Empty,
                    COD_PART_003 = string.Empty,
                    VL_CONT_RT_004 = string.Empty,
                    VL_BC_ISS_RT_005 = string.Empty,
                    VL_ISS_RT_006 = string.Empty
                };

                bb.b440.Add(b440);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b440, ex);
            }
        }
        /// <summary>
        /// Appends one B460 with all fields empty to bb.b460. It has no child records.
        /// </summary>
        private static void loadRegistroB460(BlocoB bb)
        {
            try
            {
                RegistroB460 b460 = new RegistroB460()
                {
                    REG_001 = "B460",
                    
                    IND_DED_002 = string.Empty,
                    VL_DED_003 = string.Empty,
                    NUM_PROC_004 = string.Empty,
                    IND_PROC_005 = string.Empty,
                    PROC_006 = string.Empty,
                    COD_INF_OBS_007 = string.Empty,
                    IND_OBR_008 = string.Empty
                };

                bb.b460.Add(b460);

            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b460, ex);
            }
        }
        /// <summary>
        /// Builds one empty B470. Unlike the list-based records, the block holds a single B470, so
        /// this method overwrites it.
        /// </summary>
        private static void loadRegistroB470(BlocoB bb)
        {
            try
            {
                RegistroB470 b470 = new RegistroB470()
                {
                    REG_001 = "B470",
                    
                    VL_CONT_002 = string.Empty,
                    VL_MAT_TERC_003 = string.Empty,
                    VL_MAT_PROP_004 = string.Empty,
                    VL_SUB_005 = string.Empty,
                    VL_ISNT_006 = string.Empty,
                    VL_DED_BC_007 = string.Empty,
                    VL_BC_ISS_008 = string.Empty,
                    VL_BC_ISS_RT_009 = string.Empty,
                    VL_ISS_010 = string.Empty,
                    VL_ISS_RT_011 = string.Empty,
                    VL_DED_012 = string.Empty,
                    VL_ISS_REC_013 = string.Empty,
                    VL_ISS_ST_014 = string.Empty,
                    VL_ISS_REC_UNI_015 = string.Empty
                };

                // Plain assignment: a second call replaces the earlier B470 instead of adding
                // another.
                bb.b470 = b470;

            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b470, ex);
            }
        }
        /// <summary>
        /// Builds the single B500 record, gives it one B510 child, and then stores it in bb.b500,
        /// replacing any previous one.
        /// </summary>
        private static void loadRegistroB500(BlocoB bb)
        {
            try
            {
                RegistroB500 b500 = new RegistroB500()
                {
                    REG_001 = "B500",                    
                    VL_REC_002 = string.Empty,
                    QTD_PROF_003 = string.Empty,
                    VL_OR_004 = string.Empty
                };
                // The child is attached before b500 is stored. A failure inside loadRegistroB510
                // is caught there, so B500 is still stored.
                loadRegistroB510(b500);

                // Replacement, not append: the block carries at most one B500 here.
                bb.b500 = b500;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b500, ex);
            }
        }
        /// <summary>
        /// Appends one empty B510 to the given B500's b510 list. writeRegistroB500 prints this list
        /// right after the B500 line.
        /// </summary>
        private static void loadRegistroB510(RegistroB500 rb)
        {
            try
            {
                RegistroB510 b510 = new RegistroB510()
                {
                    REG_001 = "B510",                    
                    IND_PROF_002 = string.Empty,
                    IND_ESC_003 = string.Empty,
                    IND_SOC_004 = string.Empty,
                    CPF_005 = string.Empty,
                    NOME_006 = string.Empty
                };

                rb.b510.Add(b510);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(rb.b510, ex);
            }
        }
        /// <summary>
        /// Builds the closing record B990, whose QTD_LIN_B_002 holds the block's record count. Run
        /// it after every other record of the block has been loaded, or the count will be short.
        /// </summary>
        private static void loadRegistroB990(BlocoB bb)
        {
            try
            {
                RegistroB990 b990 = new RegistroB990()
                {
                    REG_001 = "B990",
                    QTD_LIN_B_002 = 0
                };

                // The record is attached to the block before QuantRegistros is read on the next
                // line, so the count is taken with B990 already in place.
                bb.b990 = b990;

                // The count comes from BlocoB.QuantRegistros at this moment. Records added to the
                // block afterwards are not reflected until this method runs again.
                bb.b990.QTD_LIN_B_002 = bb.QuantRegistros;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bb.b990, ex);
            }
        }

        /// <summary>
        /// Writes the whole block to the file, one line per record, and returns the same writer so
        /// calls can be chained.
        /// </summary>
        public static System.IO.StreamWriter writeBlocoB(System.IO.StreamWriter file, BlocoB blocoB)
        {
            try
            {
                // The order here is the order of the lines in the file: B001 first, B990 last, and
                // the detail records in between in ascending register order. Each writer has its
                // own try/catch, so an error in one is handled there before the next writer runs.
                writeRegistroB001(file, blocoB.b001);
                writeRegistroB020(file, blocoB.b020);
                writeRegistroB030(file, blocoB.b030);
                writeRegistroB350(file, blocoB.b350);
                writeRegistroB420(file, blocoB.b420);
                writeRegistroB440(file, blocoB.b440);
                writeRegistroB460(file, blocoB.b460);
                writeRegistroB470(file, blocoB.b470);
                writeRegistroB500(file, blocoB.b500);
                // B990's count is written as stored. It is not recomputed from the lines actually
                // written above, so it matches only if the block was not changed after
                // loadRegistroB990.
                writeRegistroB990(file, blocoB.b990);
            }
            catch (Exception ex)
            {
                // Reached only if an exception escapes one of the writers' own handlers.
                SpedBLL.customException(blocoB, ex);
            }

            // The same writer that came in is returned; nothing is flushed or closed here.
            return file;
        }

        /// <summary>
        /// Writes B001 as a single line: the register code, then the movement indicator.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB001(System.IO.StreamWriter file, RegistroB001 r)
        {
            try
            {
                // A record whose REG_001 is null or empty produces no line at all. This is how an
                // unset record is skipped. A null r throws here and is handled by the catch.
                if (!string.IsNullOrEmpty(r.REG_001))
                {
                    var line = new StringBuilder();
                    // The register code uses the overload with true and 4, which differs from the
                    // one used for the data fields. Every writer in this class formats REG_001 the
                    // same way.
                    line.writeSPEDField(r.REG_001, true, 4);
                    // IND_MOV_002 is an int and goes through the overload that takes a second
                    // numeric argument, here 1.
                    line.writeSPEDField(r.IND_MOV_002, 1);

                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(r, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes each B020 in list order, and right after each one, its B025 children. Output
        /// looks like B020, B025, B025, B020, B025.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB020(System.IO.StreamWriter file, List<RegistroB020> reg)
        {
            try
            {
                // An empty list writes nothing. A null list throws at the foreach, and the catch
                // takes over.
                foreach (var r in reg)
                {
                    // Skipping a B020 with an empty REG_001 also skips all of its B025 children,
                    // because their write is inside this branch.
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        // The fields are appended in the numeric order of their suffixes, 001
                        // through 021. That order is the column order of the line.
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.IND_OPER_002);
                        line.writeSPEDField(r.IND_EMIT_003);
                        line.writeSPEDField(r.COD_PART_004);
                        line.writeSPEDField(r.COD_MOD_005);
                        line.writeSPEDField(r.COD_SIT_006);
                        line.writeSPEDField(r.SER_007);
                        line.writeSPEDField(r.NUM_DOC_008);
                        line.writeSPEDField(r.CHV_NFE_009);
                        line.writeSPEDField(r.DT_DOC_010);
                        line.writeSPEDField(r.COD_MUN_SERV_011);
                        line.writeSPEDField(r.VL_CONT_012);
                        line.writeSPEDField(r.VL_MAT_TERC_013);
                        line.writeSPEDField(r.VL_SUB_014);
                        line.writeSPEDField(r.VL_ISNT_ISS_015);
                        line.writeSPEDField(r.VL_DED_BC_016);
                        line.writeSPEDField(r.VL_BC_ISS_017);
                        line.writeSPEDField(r.VL_BC_ISS_RT_018);
                        line.writeSPEDField(r.VL_ISS_RT_019);
                        line.writeSPEDField(r.VL_ISS_020);
                        line.writeSPEDField(r.COD_INF_OBS_021);

                        // The parent line is written before its children, so the B025 lines end up
                        // directly beneath it.
                        file.WriteLine(line);

                        // Children are written per parent, not in a separate pass after all B020
                        // lines.
                        writeRegistroB025(file, r.b025);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from any record stops the loop. Records after it in the list are
                // not written.
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes each B025 of one B020 as its own line, in list order. It is called only from
        /// writeRegistroB020 in this file.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB025(System.IO.StreamWriter file, List<RegistroB025> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.VL_CONT_P_002);
                        line.writeSPEDField(r.VL_BC_ISS_P_003);
                        line.writeSPEDField(r.ALIQ_ISS_004);
                        line.writeSPEDField(r.VL_ISS_P_005);
                        line.writeSPEDField(r.VL_ISNT_ISS_P_006);
                        line.writeSPEDField(r.COD_SERV_007);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes each B030 in list order, each followed immediately by its B035 children, in the
        /// same way as writeRegistroB020.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB030(System.IO.StreamWriter file, List<RegistroB030> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.COD_MOD_002);
                        line.writeSPEDField(r.SER_003);
                        line.writeSPEDField(r.NUM_DOC_INI_004);
                        line.writeSPEDField(r.NUM_DOC_FIN_005);
                        line.writeSPEDField(r.DT_DOC_006);
                        line.writeSPEDField(r.QTD_CANC_007);
                        line.writeSPEDField(r.VL_CONT_008);
                        line.writeSPEDField(r.VL_ISNT_ISS_009);
                        line.writeSPEDField(r.VL_BC_ISS_010);
                        line.writeSPEDField(r.VL_ISS_011);
                        line.writeSPEDField(r.COD_INF_OBS_012);

                        file.WriteLine(line);

                        // As with B020, a B030 skipped for an empty REG_001 takes its B035 lines
                        // with it.
                        writeRegistroB035(file, r.b035);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes the B035 lines of one B030, in list order.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB035(System.IO.StreamWriter file, List<RegistroB035> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.VL_CONT_P_002);
                        line.writeSPEDField(r.VL_BC_ISS_P_003);
                        line.writeSPEDField(r.ALIQ_ISS_004);
                        line.writeSPEDField(r.VL_ISS_P_005);
                        line.writeSPEDField(r.VL_ISNT_ISS_P_006);
                        line.writeSPEDField(r.COD_SERV_007);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes one line per B350 in list order. It has no children.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB350(System.IO.StreamWriter file, List<RegistroB350> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.COD_CTD_002);
                        line.writeSPEDField(r.CTA_ISS_003);
                        line.writeSPEDField(r.CTA_COSIF_004);
                        line.writeSPEDField(r.QTD_OCOR_005);
                        line.writeSPEDField(r.COD_SERV_006);
                        line.writeSPEDField(r.VL_CONT_007);
                        line.writeSPEDField(r.VL_BC_ISS_008);
                        line.writeSPEDField(r.ALIQ_ISS_009);
                        line.writeSPEDField(r.VL_ISS_010);
                        line.writeSPEDField(r.COD_INF_OBS_011);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes one line per B420 in list order. It has no children.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB420(System.IO.StreamWriter file, List<RegistroB420> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.VL_CONT_002);
                        line.writeSPEDField(r.VL_BC_ISS_003);
                        line.writeSPEDField(r.ALIQ_ISS_004);
                        line.writeSPEDField(r.VL_ISNT_ISS_005);
                        line.writeSPEDField(r.VL_ISS_006);
                        line.writeSPEDField(r.COD_SERV_007);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes one line per B440 in list order. It has no children.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB440(System.IO.StreamWriter file, List<RegistroB440> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.IND_OPER_002);
                        line.writeSPEDField(r.COD_PART_003);
                        line.writeSPEDField(r.VL_CONT_RT_004);
                        line.writeSPEDField(r.VL_BC_ISS_RT_005);
                        line.writeSPEDField(r.VL_ISS_RT_006);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes one line per B460 in list order. It has no children.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB460(System.IO.StreamWriter file, List<RegistroB460> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.IND_DED_002);
                        line.writeSPEDField(r.VL_DED_003);
                        line.writeSPEDField(r.NUM_PROC_004);
                        line.writeSPEDField(r.IND_PROC_005);
                        line.writeSPEDField(r.PROC_006);
                        line.writeSPEDField(r.COD_INF_OBS_007);
                        line.writeSPEDField(r.IND_OBR_008);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes the single B470 record as one line. It is not a list, so at most one B470 line is
        /// produced.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB470(System.IO.StreamWriter file, RegistroB470 r)
        {
            try
            {
                if (!string.IsNullOrEmpty(r.REG_001))
                {
                    var line = new StringBuilder();
                    line.writeSPEDField(r.REG_001, true, 4);
                    line.writeSPEDField(r.VL_CONT_002);
                    line.writeSPEDField(r.VL_MAT_TERC_003);
                    line.writeSPEDField(r.VL_MAT_PROP_004);
                    line.writeSPEDField(r.VL_SUB_005);
                    line.writeSPEDField(r.VL_ISNT_006);
                    line.writeSPEDField(r.VL_DED_BC_007);
                    line.writeSPEDField(r.VL_BC_ISS_008);
                    line.writeSPEDField(r.VL_BC_ISS_RT_009);
                    line.writeSPEDField(r.VL_ISS_010);
                    line.writeSPEDField(r.VL_ISS_RT_011);
                    line.writeSPEDField(r.VL_DED_012);
                    line.writeSPEDField(r.VL_ISS_REC_013);
                    line.writeSPEDField(r.VL_ISS_ST_014);
                    line.writeSPEDField(r.VL_ISS_REC_UNI_015);

                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(r, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes the single B500 line followed by its B510 children. An empty REG_001 suppresses
        /// both.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB500(System.IO.StreamWriter file, RegistroB500 r)
        {
            try
            {
                if (!string.IsNullOrEmpty(r.REG_001))
                {
                    var line = new StringBuilder();
                    line.writeSPEDField(r.REG_001, true, 4);
                    line.writeSPEDField(r.VL_REC_002);
                    line.writeSPEDField(r.QTD_PROF_003);
                    line.writeSPEDField(r.VL_OR_004);

                    file.WriteLine(line);

                    // The B510 lines come straight after their parent, so B500 and its B510
                    // records form one contiguous run before B990.
                    writeRegistroB510(file, r.b510);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(r, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes each B510 of the B500 as its own line, in list order.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB510(System.IO.StreamWriter file, List<RegistroB510> reg)
        {
            try
            {
                foreach (var r in reg)
                {
                    if (!string.IsNullOrEmpty(r.REG_001))
                    {
                        var line = new StringBuilder();
                        line.writeSPEDField(r.REG_001, true, 4);
                        line.writeSPEDField(r.IND_PROF_002);
                        line.writeSPEDField(r.IND_ESC_003);
                        line.writeSPEDField(r.IND_SOC_004);
                        line.writeSPEDField(r.CPF_005);
                        line.writeSPEDField(r.NOME_006);

                        file.WriteLine(line);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }

            return file;
        }
        /// <summary>
        /// Writes the closing B990 line with the stored count of block B records.
        /// </summary>
        public static System.IO.StreamWriter writeRegistroB990(System.IO.StreamWriter file, RegistroB990 r)
        {
            try
            {
                if (!string.IsNullOrEmpty(r.REG_001))
                {
                    var line = new StringBuilder();
                    line.writeSPEDField(r.REG_001, true, 4);
                    // QTD_LIN_B_002 is an int and uses the numeric overload with 0 as its second
                    // argument, unlike the 1 used for B001's indicator.
                    line.writeSPEDField(r.QTD_LIN_B_002, 0);

                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(r, ex);
            }

            return file;
        }
    }
}

/*
 * Builds and writes block 9 of an EFD ICMS/IPI SPED file, the block that tallies how many lines of
 * each record type the file holds. loadBloco9 creates the 9001 opening record, then walks blocks
 * 0, B, C, D, E, G, H, K, 1 and 9 itself, and for each record type with a positive total appends
 * one 9900 entry through createRegistro, in the order the counters run. It then attaches the
 * finished block to the SpedEFD and copies the block and file line totals into 9990 and 9999.
 * writeBloco9 later emits 9001, every 9900 entry in list order, then 9990 and 9999, so loadBloco9
 * must have run on the same SpedEFD first. Every step hands an exception, together with the object
 * being built or written, to SpedBLL.customException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Util.Extensions;
using Entity.Sped.EFD_ICMS_IPI;
using Entity;
using System.IO;
using Entity.Enumerators;


namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Holds no state of its own; every method works only on the Bloco9 and SpedEFD passed in, so
    /// results depend entirely on those objects.
    /// </summary>
    public class Bloco9BLL
    {
        /// <summary>
        /// Reads the counts of the other blocks in sped, so those blocks must already be loaded
        /// before this runs.
        /// </summary>
        public static void loadBloco9(SpedEFD sped)
        {
            try
            {
                // The block is built in a local and only assigned to sped.Bloco9 after all four
                // record kinds are loaded.
                Bloco9 b9 = new Bloco9();
                // Must come before loadRegistro9900, because countRegistrosBloco9 reads
                // b9.R9001.QuantRegistros to count the 9001 line.
                loadRegistro9001(b9);
                // A failure inside any block counter is caught inside loadRegistro9900, so when
                // customException returns normally, control still reaches 9990 and 9999.
                loadRegistro9900(b9, sped);
                // 9990 and 9999 receive only their REG_001 here; their line totals are filled in
                // below, once the whole block exists.
                loadRegistro9990(b9);
                loadRegistro9999(b9);
                // Switches the 9001 indicator from the all-blocks-with-data value to the
                // block-without-data value only when not a single 9900 entry was appended.
                if (!b9.R9900.Any()) b9.R9001.IND_MOV_002 = IndicadorMovimento.BLOCO_SEM_DADOS.toInt();
                sped.Bloco9 = b9;
                // Taken from b9.QuantRegistros after 9001, all 9900 entries, 9990 and 9999 exist,
                // so it reflects the finished block.
                sped.Bloco9.R9990.QTD_LIN_9_002 = b9.QuantRegistros; //quantidade de linhas do bloco 9
                // sped.QuantRegistros is read only after sped.Bloco9 has been assigned on the line
                // above.
                sped.Bloco9.R9999.QTD_LIN_002 = sped.QuantRegistros; //quantidade de linhas do spedfiscal inteiro
            }
            catch (Exception e)
            {
                // On failure a new, empty Bloco9 is passed to customException rather than the
                // partly built b9.
                SpedBLL.customException(new Bloco9(), e);
            }
        }

        /// <summary>
        /// The indicator starts at the all-blocks-with-data value; loadBloco9 may change it
        /// afterwards.
        /// </summary>
        private static void loadRegistro9001(Bloco9 b9)
        {
            try
            {
                // REG_001 is a literal here, unlike most count entries below, which copy the code
                // from an existing record.
                Registro9001 reg = new Registro9001
                {
                    REG_001 = "9001",
                    IND_MOV_002 = (int)IndicadorMovimento.TODOS_BLOCOS_COM_DADOS
                };
                // b9.R9001 is only set after the record is fully built, so on failure the catch
                // passes whatever b9.R9001 held before.
                b9.R9001 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b9.R9001, e);
            }
        }

        /// <summary>
        /// createRegistro appends, so this call order fixes the order of the 9900 lines in the
        /// output: blocks 0, B, C, D, E, G, H, K, 1, then 9.
        /// </summary>
        private static void loadRegistro9900(Bloco9 b9, SpedEFD sped)
        {
            try
            {
                // Most counters take the whole SpedEFD; the C and H counters receive only their
                // block.
                countRegistrosBloco0(b9, sped);
                countRegistrosBlocoB(b9, sped);
                countRegistrosBlocoC(b9, sped.BlocoC);
                countRegistrosBlocoD(b9, sped);
                countRegistrosBlocoE(b9, sped);
                countRegistrosBlocoG(b9, sped);
                countRegistrosBlocoH(b9, sped.BlocoH);
                countRegistrosBlocoK(b9, sped);
                countRegistrosBloco1(b9, sped);
                // Must stay last: it counts the 9900 entries already in the list, and its own 9900
                // total would miss any entries added after it.
                countRegistrosBloco9(b9, sped);
            }
            catch (Exception e)
            {
                // One catch covers every counter, so an exception in one block skips all later
                // counters and leaves R9900 holding only the entries appended so far.
                SpedBLL.customException(b9.R9900, e);
            }
        }

        /// <summary>
        /// Appends one 9900 entry only when qtd passes isGreaterThanZero, so callers can pass zero
        /// totals without their own check. Example: reg "0150" with qtd 3 adds an entry with
        /// REG_001 "9900", REG_BLC_002 "0150" and QTD_REG_BLC_003 3; qtd 0 adds nothing.
        /// </summary>
        private static void createRegistro(Bloco9 b9, string reg, int qtd)
        {
            if (qtd.isGreaterThanZero())
            {
                // The new entry always gets REG_001 "9900"; only the counted type and its total
                // vary.
                Registro9900 r9900 = new Registro9900()
                {
                    REG_001 = "9900",
                    REG_BLC_002 = reg,
                    QTD_REG_BLC_003 = qtd
                };
                // Entries are never merged, so calling twice with the same reg yields two separate
                // 9900 entries.
                b9.R9900.Add(r9900);
            }
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO 0
        /// </summary>
        private static void countRegistrosBloco0(Bloco9 b9, SpedEFD sped)
        {
            // Single records 0000 to 0100 and 0990 report their own QuantRegistros; the list
            // records 0150, 0190, 0200, 0400, 0450 and 0460 use the list Count, one line per
            // element.
            if (sped.Bloco0.b0000.QuantRegistros.isNotZero()) createRegistro(b9, "0000", sped.Bloco0.b0000.QuantRegistros);
            if (sped.Bloco0.b0001.QuantRegistros.isNotZero()) createRegistro(b9, "0001", sped.Bloco0.b0001.QuantRegistros);
            if (sped.Bloco0.b0002.QuantRegistros.isNotZero()) createRegistro(b9, "0002", sped.Bloco0.b0002.QuantRegistros);
            if (sped.Bloco0.b0005.QuantRegistros.isNotZero()) createRegistro(b9, "0005", sped.Bloco0.b0005.QuantRegistros);
            if (sped.Bloco0.b0100.QuantRegistros.isNotZero()) createRegistro(b9, "0100", sped.Bloco0.b0100.QuantRegistros);
            // Example: a b0150 list of 5 items gives a 0150 entry with count 5.
            if (sped.Bloco0.b0150.Count.isNotZero()) createRegistro(b9, "0150", sped.Bloco0.b0150.Count);
            if (sped.Bloco0.b0190.Count.isNotZero()) createRegistro(b9, "0190", sped.Bloco0.b0190.Count);
            // The 0200 children are summed across every 0200 item and are only looked at when at
            // least one 0200 exists.
            if (sped.Bloco0.b0200.Count.isNotZero())
            {
                // The type code is copied from REG_001 of the first 0200 item rather than written
                // as a literal; the Count check above ensures that item exists.
                createRegistro(b9, sped.Bloco0.b0200.FirstOrDefault().REG_001, sped.Bloco0.b0200.Count);
                // 0205 and 0210 sum QuantRegistros over each item's child list. Example: two 0200
                // items whose 0210 children report 2 and 1 give a 0210 count of 3.
                if (sped.Bloco0.b0200.Sum(i => i.R0205.Sum(j => j.QuantRegistros)).isGreaterThanZero())
                    createRegistro(b9, "0205", sped.Bloco0.b0200.Sum(i => i.R0205.Sum(j => j.QuantRegistros)));
                // 0206 is a single child per 0200, so only its QuantRegistros is summed; the check
                // uses Sum and the value Select then Sum, which give the same total.
                if (sped.Bloco0.b0200.Sum(i => i.R0206.QuantRegistros).isGreaterThanZero())
                    createRegistro(b9, "0206", sped.Bloco0.b0200.Select(i => i.R0206.QuantRegistros).Sum());
                if (sped.Bloco0.b0200.Sum(i => i.R0210.Sum(j => j.QuantRegistros)).isGreaterThanZero())
                    createRegistro(b9, "0210", sped.Bloco0.b0200.Sum(i => i.R0210.Sum(j => j.QuantRegistros)));
                // 0220 and 0221 use each item's list Count directly, e.g. 0200 items with 1 and 2
                // 0220 entries give 3.
                if (sped.Bloco0.b0200.Sum(i => i.R0220.Count).isGreaterThanZero())
                    createRegistro(b9, "0220", sped.Bloco0.b0200.Sum(i => i.R0220.Count));
                if (sped.Bloco0.b0200.Sum(i => i.R0221.Count).isGreaterThanZero())
                    createRegistro(b9, "0221", sped.Bloco0.b0200.Sum(i => i.R0221.Count));
            }
            // These list records are counted independently of 0200 and of each other.
            if (sped.Bloco0.b0400.Count.isNotZero()) createRegistro(b9, "0400", sped.Bloco0.b0400.Count);
            if (sped.Bloco0.b0450.Count.isNotZero()) createRegistro(b9, "0450", sped.Bloco0.b0450.Count);
            if (sped.Bloco0.b0460.Count.isNotZero()) createRegistro(b9, "0460", sped.Bloco0.b0460.Count);
            // 0990 is appended last, after all other block 0 types.
            if (sped.Bloco0.b0990.QuantRegistros.isNotZero()) createRegistro(b9, "0990", sped.Bloco0.b0990.QuantRegistros);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO B
        /// </summary>
        private static void countRegistrosBlocoB(Bloco9 b9, SpedEFD sped)
        {
            //B001
            if (sped.BlocoB.b001.QuantRegistros.isNotZero()) createRegistro(b9, sped.BlocoB.b001.REG_001, sped.BlocoB.b001.QuantRegistros);

            //B020 B025
            if (sped.BlocoB.b020.Count.isNotZero())
            {
                // B020 is counted by list length, with its code taken from the first B020 item.
                createRegistro(b9, sped.BlocoB.b020.FirstOrDefault().REG_001, sped.BlocoB.b020.Count);
                // This Registro9900 only carries the B025 code and total; it is never added to b9,
                // because createRegistro builds a separate entry from these two fields.
                Registro9900 r9900 = new Registro9900()
                {
                    REG_BLC_002 = "B025",
                    QTD_REG_BLC_003 = sped.BlocoB.b020.Sum(i => i.b025.Sum(j => j.QuantRegistros))
                };
                // The B025 total sums QuantRegistros of every B025 child of every B020 and is
                // appended right after the B020 entry, only when positive.
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
            }

            //B030 B035
            if (sped.BlocoB.b030.Count.isNotZero())
            {
                // Same shape as B020 and B025: parent by list Count, child by summed
                // QuantRegistros, child appended only when positive.
                createRegistro(b9, sped.BlocoB.b030.FirstOrDefault().REG_001, sped.BlocoB.b030.Count);
                Registro9900 r9900 = new Registro9900()
                {
                    REG_BLC_002 = "B035",
                    QTD_REG_BLC_003 = sped.BlocoB.b030.Sum(i => i.b035.Sum(j => j.QuantRegistros))
                };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
            }

            //B350
            if (sped.BlocoB.b350.Count.isNotZero()) createRegistro(b9, sped.BlocoB.b350.FirstOrDefault().REG_001, sped.BlocoB.b350.Count);

            //B420
            if (sped.BlocoB.b420.Count.isNotZero()) createRegistro(b9, sped.BlocoB.b420.FirstOrDefault().REG_001, sped.BlocoB.b420.Count);

            //B440
            if (sped.BlocoB.b440.Count.isNotZero()) createRegistro(b9, sped.BlocoB.b440.FirstOrDefault().REG_001, sped.BlocoB.b440.Count);

            //B460
            if (sped.BlocoB.b460.Count.isNotZero()) createRegistro(b9, sped.BlocoB.b460.FirstOrDefault().REG_001, sped.BlocoB.b460.Count);

            //B470
            if (sped.BlocoB.b470.QuantRegistros.isNotZero()) createRegistro(b9, sped.BlocoB.b470.REG_001, sped.BlocoB.b470.QuantRegistros);

            //B500 B510
            if (sped.BlocoB.b500.QuantRegistros.isNotZero())
            {
                // B500 is a single record counted through its own QuantRegistros, while its B510
                // children are summed from a list.
                createRegistro(b9, sped.BlocoB.b500.REG_001, sped.BlocoB.b500.QuantRegistros);
                // Holder for the B510 code and total only; the entry actually added is the one
                // createRegistro creates.
                Registro9900 r9900 = new Registro9900()
                {
                    REG_BLC_002 = "B510",
                    QTD_REG_BLC_003 = sped.BlocoB.b500.b510.Sum(i => i.QuantRegistros)
                };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
            }

            //B990
            if (sped.BlocoB.b990.QuantRegistros.isNotZero()) createRegistro(b9, sped.BlocoB.b990.REG_001, sped.BlocoB.b990.QuantRegistros);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO C
        /// </summary>
        private static void countRegistrosBlocoC(Bloco9 b9, BlocoC blocoC)
        {
            // qtd is reused for every group below, and each group assigns it before reading it.
            int qtd = 0;

            //C001
            if (blocoC.C001.QuantRegistros.isNotZero()) createRegistro(b9, blocoC.C001.REG_001, blocoC.C001.QuantRegistros);

            //C100 C101 C110 C113 C116 C170 C180 C181 C185 C186 C190 C195
            if (blocoC.C100.Count.isNotZero())
            {
                // The C100 entry is appended first; the eleven child totals are then computed into
                // holders and emitted in the fixed order C101, C110, C113, C116, C170, C180, C181,
                // C185, C186, C190, C195, each skipped when zero.
                createRegistro(b9, blocoC.C100.FirstOrDefault().REG_001, blocoC.C100.Count);
                // C101 is a single child per C100, so QuantRegistros is summed; the holder objects
                // themselves are never added to b9.
                Registro9900 r9900 = new Registro9900() { REG_BLC_002 = "C101", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C101.QuantRegistros) };
                // C110, C170, C185, C186, C190 and C195 are lists under each C100 and are counted
                // by their length.
                Registro9900 r9900_1 = new Registro9900() { REG_BLC_002 = "C110", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C110.Count) };
                // C113 and C116 sit under C110, so the nested Sum walks every C100 and every C110
                // in it. Example: one C100 with two C110 of 1 C113 each and another with one C110
                // of 3 give 5.
                Registro9900 r9900_2 = new Registro9900() { REG_BLC_002 = "C113", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C110.Sum(j => j.C113.Count)) };
                Registro9900 r9900_3 = new Registro9900() { REG_BLC_002 = "C116", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C110.Sum(j => j.C116.Count)) };
                Registro9900 r9900_4 = new Registro9900() { REG_BLC_002 = "C170", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C170.Count) };
                // C180 is a single child per C170 summed through QuantRegistros, while C181 is a
                // list under each C170 counted by length.
                Registro9900 r9900_5 = new Registro9900() { REG_BLC_002 = "C180", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C170.Sum(j => j.C180.QuantRegistros)) };
                Registro9900 r9900_6 = new Registro9900() { REG_BLC_002 = "C181", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C170.Sum(j => j.C181.Count)) };
                Registro9900 r9900_7 = new Registro9900() { REG_BLC_002 = "C185", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C185.Count) };
                Registro9900 r9900_8 = new Registro9900() { REG_BLC_002 = "C186", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C186.Count) };
                Registro9900 r9900_9 = new Registro9900() { REG_BLC_002 = "C190", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C190.Count) };
                Registro9900 r9900_10 = new Registro9900() { REG_BLC_002 = "C195", QTD_REG_BLC_003 = blocoC.C100.Sum(i => i.C195.Count) };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
                if (r9900_1.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_1.REG_BLC_002, r9900_1.QTD_REG_BLC_003);
                if (r9900_2.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_2.REG_BLC_002, r9900_2.QTD_REG_BLC_003);
                if (r9900_3.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_3.REG_BLC_002, r9900_3.QTD_REG_BLC_003);
                if (r9900_4.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_4.REG_BLC_002, r9900_4.QTD_REG_BLC_003);
                if (r9900_5.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_5.REG_BLC_002, r9900_5.QTD_REG_BLC_003);
                if (r9900_6.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_6.REG_BLC_002, r9900_6.QTD_REG_BLC_003);
                if (r9900_7.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_7.REG_BLC_002, r9900_7.QTD_REG_BLC_003);
                if (r9900_8.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_8.REG_BLC_002, r9900_8.QTD_REG_BLC_003);
                if (r9900_9.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_9.REG_BLC_002, r9900_9.QTD_REG_BLC_003);
                if (r9900_10.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_10.REG_BLC_002, r9900_10.QTD_REG_BLC_003);
            }

            //C800 C810 C815 C850 C855 C857
            qtd = blocoC.C800.Sum(i => i.QuantRegistroUnico);
            // The C800 group starts only when the summed QuantRegistroUnico of all C800 items is
            // positive; otherwise none of C810 to C857 is counted.
            if (qtd.isGreaterThanZero())
            {
                createRegistro(b9, "C800", qtd);
                // C810, and with it C815, are only counted when the C810 total is positive.
                qtd = blocoC.C800.Sum(i => i.C810.Sum(j => j.QuantRegistroUnico));
                if (qtd.isGreaterThanZero())
                {
                    createRegistro(b9, "C810", qtd);
                    qtd = blocoC.C800.Sum(i => i.C810.Sum(j => j.C815.QuantRegistros));
                    // No own guard here: a zero C815 total is dropped inside createRegistro.
                    createRegistro(b9, "C815", qtd);
                }
                // C850 is summed over every C800 whether or not C810 was counted; a zero total is
                // again dropped by createRegistro.
                qtd = blocoC.C800.Sum(i => i.C850.Sum(j => j.QuantRegistros));
                createRegistro(b9, "C850", qtd);
                // C855 is counted by list length, and C857 only when at least one C855 has
                // children.
                if (blocoC.C800.Sum(i => i.C855.Count).isGreaterThanZero())
                {
                    createRegistro(b9, "C855", blocoC.C800.Sum(i => i.C855.Count));
                    if (blocoC.C800.Sum(i => i.C855.Sum(j => j.C857.Count)).isGreaterThanZero())
                        createRegistro(b9, "C857", blocoC.C800.Sum(i => i.C855.Sum(j => j.C857.Count)));
                }
            }

            //C860 C870 C880 C890 C895 C897
            qtd = blocoC.C860.Sum(i => i.QuantRegistroUnico);
            // The C860 group follows the C800 pattern: C870 with C880, then C890, then C895 with
            // C897, all only when C860 is positive.
            if (qtd.isGreaterThanZero())
            {
                createRegistro(b9, "C860", qtd);
                qtd = blocoC.C860.Sum(i => i.C870.Sum(j => j.QuantRegistroUnico));
                if (qtd.isGreaterThanZero())
                {
                    createRegistro(b9, "C870", qtd);
                    qtd = blocoC.C860.Sum(i => i.C870.Sum(j => j.C880.QuantRegistros));
                    createRegistro(b9, "C880", qtd);
                }
                // Passed without a guard; createRegistro skips a zero C890 total.
                createRegistro(b9, "C890", blocoC.C860.Sum(i => i.C890.Sum(j => j.QuantRegistros)));
                if (blocoC.C860.Sum(i => i.C895.Count).isGreaterThanZero())
                {
                    createRegistro(b9, "C895", blocoC.C860.Sum(i => i.C895.Count));
                    // C897 sums QuantRegistros three levels down: every C860, each C895 in it, and
                    // each C897 in that.
                    if (blocoC.C860.Sum(i => i.C895.Sum(j => j.C897.Sum(k => k.QuantRegistros))).isGreaterThanZero())
                        createRegistro(b9, "C897", blocoC.C860.Sum(i => i.C895.Sum(j => j.C897.Sum(k => k.QuantRegistros))));
                }
            }

            //C990
            qtd = blocoC.C990.QuantRegistros;
            // C990 is passed unguarded and is appended as the last entry of block C whenever its
            // count is positive.
            createRegistro(b9, "C990", qtd);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO D
        /// </summary>
        private static void countRegistrosBlocoD(Bloco9 b9, SpedEFD sped)
        {
            //D001
            if (sped.BlocoD.D001.QuantRegistros.isNotZero()) createRegistro(b9, sped.BlocoD.D001.REG_001, sped.BlocoD.D001.QuantRegistros);

            //D100 D101 D110 D120 D130 D140 D150 D160 D161 D162 D170 D180 D190 D195 D197
            if (sped.BlocoD.D100.Count.isNotZero())
            {
                // In block D every record type is read from REG_001 of an existing child. Under
                // D100 the first child of that type across all parents is used; elsewhere the
                // first parent must hold at least one child of that type, or FirstOrDefault
                // returns null and the REG_001 access throws, which is caught in loadRegistro9900.
                createRegistro(b9, sped.BlocoD.D100.FirstOrDefault().REG_001, sped.BlocoD.D100.Count);
                // D101, D140, D150 and D170 are single children of each D100, so their
                // QuantRegistros are summed across all D100 items.
                if (sped.BlocoD.D100.Sum(i => i.D101.QuantRegistros).isGreaterThanZero())
                    createRegistro(b9, sped.BlocoD.D100.FirstOrDefault().D101.REG_001, sped.BlocoD.D100.Sum(i => i.D101.QuantRegistros));
                if (sped.BlocoD.D100.Sum(i => i.D110.Count).isGreaterThanZero())
                {
                    // SelectMany flattens the D110 lists of every D100 before taking the first
                    // one. Example: D100 items holding 2 and 0 D110 give a D110 count of 2.
                    createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D110).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D110.Count));
                    // D120 sits under D110 and is counted across every D110 of every D100, only
                    // after D110 itself was found.
                    if (sped.BlocoD.D100.Sum(i => i.D110.Sum(j => j.D120.Count)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D110).SelectMany(j => j.D120).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D110.Sum(j => j.D120.Count)));
                }
                if(sped.BlocoD.D100.Sum(i => i.D130.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D130).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D130.Count));
                if (sped.BlocoD.D100.Sum(i => i.D140.QuantRegistros).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D100.FirstOrDefault().D140.REG_001, sped.BlocoD.D100.Sum(i => i.D140.QuantRegistros));
                if (sped.BlocoD.D100.Sum(i => i.D150.QuantRegistros).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D100.FirstOrDefault().D150.REG_001, sped.BlocoD.D100.Sum(i => i.D150.QuantRegistros));
                if (sped.BlocoD.D100.Sum(i => i.D160.Count).isGreaterThanZero())
                {
                    // D160 carries a single D161 child, summed through QuantRegistros, and a D162
                    // list, counted by length; both are checked only when D160 exists.
                    createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D160).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D160.Count));
                    if (sped.BlocoD.D100.Sum(i => i.D160.Sum(j => j.D161.QuantRegistros)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D160).FirstOrDefault().D161.REG_001, sped.BlocoD.D100.Sum(i => i.D160.Sum(j => j.D161.QuantRegistros)));
                    if(sped.BlocoD.D100.Sum(i => i.D160.Sum(j => j.D162.Count)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D160).SelectMany(j => j.D162).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D160.Sum(j => j.D162.Count)));
                }
                if (sped.BlocoD.D100.Sum(i => i.D170.QuantRegistros).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D100.FirstOrDefault().D170.REG_001, sped.BlocoD.D100.Sum(i => i.D170.QuantRegistros));
                if (sped.BlocoD.D100.Sum(i => i.D180.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D180).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D180.Count));
                if (sped.BlocoD.D100.Sum(i => i.D190.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D190).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D190.Count));
                // D197 is counted only when the D195 total is positive, and walks every D195 of
                // every D100.
                if (sped.BlocoD.D100.Sum(i => i.D195.Count).isGreaterThanZero())
                {
                    createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D195).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D195.Count));
                    if (sped.BlocoD.D100.Sum(i => i.D195.Sum(j => j.D197.Count)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D100.SelectMany(i => i.D195).SelectMany(j => j.D197).FirstOrDefault().REG_001, sped.BlocoD.D100.Sum(i => i.D195.Sum(j => j.D197.Count)));
                }
            }

            //D300 D301 D310
            if (sped.BlocoD.D300.Count.isNotZero())
            {
                // D301 and D310 are counted across all D300 items; their codes come from the first
                // child of the first D300.
                createRegistro(b9, sped.BlocoD.D300.FirstOrDefault().REG_001, sped.BlocoD.D300.Count);
                if (sped.BlocoD.D300.Sum(i => i.D301.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D300.FirstOrDefault().D301.FirstOrDefault().REG_001, sped.BlocoD.D300.Sum(i => i.D301.Count));
                if (sped.BlocoD.D300.Sum(i => i.D310.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D300.FirstOrDefault().D310.FirstOrDefault().REG_001, sped.BlocoD.D300.Sum(i => i.D310.Count));
            }

            //D350 D355 D360 D365 D370 D390
            if (sped.BlocoD.D350.Count.isNotZero())
            {
                // The D350 group nests up to four levels: D355, then under it D360, D365 with
                // D370, and D390, each considered only when its parent total is positive.
                createRegistro(b9, sped.BlocoD.D350.FirstOrDefault().REG_001, sped.BlocoD.D350.Count);
                if (sped.BlocoD.D350.Sum(i => i.D355.Count).isGreaterThanZero())
                {
                    createRegistro(b9, sped.BlocoD.D350.FirstOrDefault().D355.FirstOrDefault().REG_001, sped.BlocoD.D350.Sum(i => i.D355.Count));
                    // D360 is a single child per D355, so QuantRegistros is summed rather than a
                    // list length.
                    if (sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D360.QuantRegistros)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D350.FirstOrDefault().D355.FirstOrDefault().D360.REG_001, sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D360.QuantRegistros)));
                    if (sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D365.Count)).isGreaterThanZero())
                    {
                        createRegistro(b9, sped.BlocoD.D350.FirstOrDefault().D355.FirstOrDefault().D365.FirstOrDefault().REG_001, sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D365.Count)));
                        // D370 sums list lengths three levels down: every D350, each D355 in it,
                        // and each D365 in that.
                        if (sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D365.Sum(k => k.D370.Count))).isGreaterThanZero()) 
                            createRegistro(b9, sped.BlocoD.D350.FirstOrDefault().D355.FirstOrDefault().D365.FirstOrDefault().D370.FirstOrDefault().REG_001, sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D365.Sum(k => k.D370.Count))));
                    }
                    if (sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D390.Count)).isGreaterThanZero())
                        createRegistro(b9, sped.BlocoD.D350.FirstOrDefault().D355.FirstOrDefault().D390.FirstOrDefault().REG_001, sped.BlocoD.D350.Sum(i => i.D355.Sum(j => j.D390.Count)));
                }
            }

            //D400 D410 D411 D420
            if (sped.BlocoD.D400.Count.isNotZero())
            {
                // D410 with its D411 children and the separate D420 list are counted across all
                // D400 items.
                createRegistro(b9, sped.BlocoD.D400.FirstOrDefault().REG_001, sped.BlocoD.D400.Count);
                if (sped.BlocoD.D400.Sum(i => i.D410.Count).isGreaterThanZero())
                {
                    createRegistro(b9, sped.BlocoD.D400.FirstOrDefault().D410.FirstOrDefault().REG_001, sped.BlocoD.D400.Sum(i => i.D410.Count));
                    if (sped.BlocoD.D400.Sum(i => i.D410.Sum(j => j.D411.Count)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D400.FirstOrDefault().D410.FirstOrDefault().D411.FirstOrDefault().REG_001, sped.BlocoD.D400.Sum(i => i.D410.Sum(j => j.D411.Count)));
                }
                if(sped.BlocoD.D400.Sum(i => i.D420.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D400.FirstOrDefault().D420.FirstOrDefault().REG_001, sped.BlocoD.D400.Sum(i => i.D420.Count));
            }

            //D500 D510 D530 D590
            if (sped.BlocoD.D500.Count.isNotZero())
            {
                // D510, D530 and D590 are independent lists under D500, each appended only when
                // its own total is positive.
                createRegistro(b9, sped.BlocoD.D500.FirstOrDefault().REG_001, sped.BlocoD.D500.Count);
                if (sped.BlocoD.D500.Sum(i => i.D510.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D500.FirstOrDefault().D510.FirstOrDefault().REG_001, sped.BlocoD.D500.Sum(i => i.D510.Count));
                if (sped.BlocoD.D500.Sum(i => i.D530.Count).isGreaterThanZero())
                    createRegistro(b9, sped.BlocoD.D500.FirstOrDefault().D530.FirstOrDefault().REG_001, sped.BlocoD.D500.Sum(i => i.D530.Count));
                if (sped.BlocoD.D500.Sum(i => i.D590.Count).isGreaterThanZero())
                    createRegistro(b9, sped.BlocoD.D500.FirstOrDefault().D590.FirstOrDefault().REG_001, sped.BlocoD.D500.Sum(i => i.D590.Count));
            }

            //D600 D610 D690
            if (sped.BlocoD.D600.Count.isNotZero())
            {
                // D610 and D690 are independent lists under each D600.
                createRegistro(b9, sped.BlocoD.D600.FirstOrDefault().REG_001, sped.BlocoD.D600.Count);
                if (sped.BlocoD.D600.Sum(i => i.D610.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D600.FirstOrDefault().D610.FirstOrDefault().REG_001, sped.BlocoD.D600.Sum(i => i.D610.Count));
                if (sped.BlocoD.D600.Sum(i => i.D690.Count).isGreaterThanZero()) 
                    createRegistro(b9, sped.BlocoD.D600.FirstOrDefault().D690.FirstOrDefault().REG_001, sped.BlocoD.D600.Sum(i => i.D690.Count));
            }

            //D695 D696 D697
            if (sped.BlocoD.D695.Count.isNotZero())
            {
                // D696 and its D697 children are summed across all D695 items, D697 only when D696
                // exists.
                createRegistro(b9, sped.BlocoD.D695.FirstOrDefault().REG_001, sped.BlocoD.D695.Count);
                if (sped.BlocoD.D695.Sum(i => i.D696.Count).isGreaterThanZero())
                {
                    createRegistro(b9, sped.BlocoD.D695.FirstOrDefault().D696.FirstOrDefault().REG_001, sped.BlocoD.D695.Sum(i => i.D696.Count));
                    if (sped.BlocoD.D695.Sum(i => i.D696.Sum(j => j.D697.Count)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D695.FirstOrDefault().D696.FirstOrDefault().D697.FirstOrDefault().REG_001, sped.BlocoD.D695.Sum(i => i.D696.Sum(j => j.D697.Count)));
                }
            }

            //D700 D730 D731 D735 D737
            if (sped.BlocoD.D700.Count.isNotZero())
            {
                // D700 holds two branches: D730 with a single D731 child, and D735 with a D737
                // list.
                createRegistro(b9, sped.BlocoD.D700.FirstOrDefault().REG_001, sped.BlocoD.D700.Count);
                if (sped.BlocoD.D700.Sum(i => i.D730.Count).isGreaterThanZero())
                {
                    createRegistro(b9, sped.BlocoD.D700.FirstOrDefault().D730.FirstOrDefault().REG_001, sped.BlocoD.D700.Sum(i => i.D730.Count));
                    // D731 is a single child per D730, so QuantRegistros is summed.
                    if (sped.BlocoD.D700.Sum(i => i.D730.Sum(j => j.D731.QuantRegistros)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D700.FirstOrDefault().D730.FirstOrDefault().D731.REG_001, sped.BlocoD.D700.Sum(i => i.D730.Sum(j => j.D731.QuantRegistros)));
                }
                if (sped.BlocoD.D700.Sum(i => i.D735.Count).isGreaterThanZero()) {
                    createRegistro(b9, sped.BlocoD.D700.FirstOrDefault().D735.FirstOrDefault().REG_001, sped.BlocoD.D700.Sum(i => i.D735.Count));
                    if (sped.BlocoD.D700.Sum(i => i.D735.Sum(j => j.D737.Count)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D700.FirstOrDefault().D735.FirstOrDefault().D737.FirstOrDefault().REG_001, sped.BlocoD.D700.Sum(i => i.D735.Sum(j => j.D737.Sum(k => k.QuantRegistros))));
                }
            }

            //D750 D760 D761
            if (sped.BlocoD.D750.Count.isNotZero())
            {
                // D760 and its single D761 child are counted across all D750 items, D761 only when
                // D760 exists.
                createRegistro(b9, sped.BlocoD.D750.FirstOrDefault().REG_001, sped.BlocoD.D750.Count);
                if (sped.BlocoD.D750.Sum(i => i.D760.Count).isGreaterThanZero())
                {
                    createRegistro(b9, sped.BlocoD.D750.FirstOrDefault().D760.FirstOrDefault().REG_001, sped.BlocoD.D750.Sum(i => i.D760.Count));
                    // Example: two D760 whose D761 report 1 each give a D761 count of 2.
                    if (sped.BlocoD.D750.Sum(i => i.D760.Sum(j => j.D761.QuantRegistros)).isGreaterThanZero()) 
                        createRegistro(b9, sped.BlocoD.D750.FirstOrDefault().D760.FirstOrDefault().D761.REG_001, sped.BlocoD.D750.Sum(i => i.D760.Sum(j => j.D761.QuantRegistros)));
                }
            }

            //D990
            if (sped.BlocoD.D990.QuantRegistros.isNotZero()) createRegistro(b9, sped.BlocoD.D990.REG_001, sped.BlocoD.D990.QuantRegistros);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO E
        /// </summary>
        private static void countRegistrosBlocoE(Bloco9 b9, SpedEFD sped)
        {
            //E001
            if (sped.BlocoE.e001.QuantRegistroUnico.isNotZero()) createRegistro(b9, sped.BlocoE.e001.REG_001, sped.BlocoE.e001.QuantRegistroUnico);

            //E100 E110 E115 E116
            if (sped.BlocoE.e100.Count.isNotZero())
            {
                // Block E reads its counts through QuantRegistroUnico; E100 is a list, while E110
                // is a single child of each E100 that owns the E115 and E116 lists.
                createRegistro(b9, sped.BlocoE.e100.FirstOrDefault().REG_001, sped.BlocoE.e100.Count);
                // The holder objects only carry code and total; createRegistro builds the real
                // entry.
                Registro9900 r9900 = new Registro9900 { REG_BLC_002 = "E110", QTD_REG_BLC_003 = sped.BlocoE.e100.Sum(i => i.e110.QuantRegistroUnico) };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
                // Example: two E100 whose E110 hold 2 and 3 E115 items, each reporting 1, give an
                // E115 count of 5.
                Registro9900 r9900_1 = new Registro9900 { REG_BLC_002 = "E115", QTD_REG_BLC_003 = sped.BlocoE.e100.Sum(i => i.e110.e115.Sum(j => j.QuantRegistroUnico)) };
                if (r9900_1.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_1.REG_BLC_002, r9900_1.QTD_REG_BLC_003);
                Registro9900 r9900_2 = new Registro9900 { REG_BLC_002 = "E116", QTD_REG_BLC_003 = sped.BlocoE.e100.Sum(i => i.e110.e116.Sum(j => j.QuantRegistroUnico)) };
                if (r9900_2.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_2.REG_BLC_002, r9900_2.QTD_REG_BLC_003);
            }

            //E200 E210 E250
            if (sped.BlocoE.e200.Count.isNotZero())
            {
                // E200, E210 and E250 follow the same shape as E100: parent list, single child,
                // grandchild list.
                createRegistro(b9, sped.BlocoE.e200.FirstOrDefault().REG_001, sped.BlocoE.e200.Count);
                Registro9900 r9900 = new Registro9900 { REG_BLC_002 = "E210", QTD_REG_BLC_003 = sped.BlocoE.e200.Sum(i => i.e210.QuantRegistroUnico) };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
                Registro9900 r9900_1 = new Registro9900 { REG_BLC_002 = "E250", QTD_REG_BLC_003 = sped.BlocoE.e200.Sum(i => i.e210.e250.Sum(j => j.QuantRegistroUnico)) };
                if (r9900_1.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_1.REG_BLC_002, r9900_1.QTD_REG_BLC_003);
            }

            //E300 E310 E316
            if (sped.BlocoE.e300.Count.isNotZero())
            {
                // E300, E310 and E316 again follow the E100 shape.
                createRegistro(b9, sped.BlocoE.e300.FirstOrDefault().REG_001, sped.BlocoE.e300.Count);
                Registro9900 r9900 = new Registro9900 { REG_BLC_002 = "E310", QTD_REG_BLC_003 = sped.BlocoE.e300.Sum(i => i.e310.QuantRegistroUnico) };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
                Registro9900 r9900_1 = new Registro9900 { REG_BLC_002 = "E316", QTD_REG_BLC_003 = sped.BlocoE.e300.Sum(i => i.e310.e316.Sum(j => j.QuantRegistroUnico)) };
                if (r9900_1.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_1.REG_BLC_002, r9900_1.QTD_REG_BLC_003);
            }

            //E500 E510 E520
            if (sped.BlocoE.e500.Count.isNotZero())
            {
                createRegistro(b9, sped.BlocoE.e500.FirstOrDefault().REG_001, sped.BlocoE.e500.Count);
                // E510 is a list under each E500 counted by length, while E520 is a single child
                // summed through QuantRegistroUnico; both totals are computed before either is
                // emitted, E510 first.
                Registro9900 r9900 = new Registro9900 { REG_BLC_002 = "E510", QTD_REG_BLC_003 = sped.BlocoE.e500.Sum(i => i.e510.Count) };
                Registro9900 r9900_1 = new Registro9900 { REG_BLC_002 = "E520", QTD_REG_BLC_003 = sped.BlocoE.e500.Sum(i => i.e520.QuantRegistroUnico) };
                if (r9900.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900.REG_BLC_002, r9900.QTD_REG_BLC_003);
                if (r9900_1.QTD_REG_BLC_003.isGreaterThanZero()) createRegistro(b9, r9900_1.REG_BLC_002, r9900_1.QTD_REG_BLC_003);
            }

            //E990
            if (sped.BlocoE.e990.QuantRegistroUnico.isNotZero()) createRegistro(b9, sped.BlocoE.e990.REG_001, sped.BlocoE.e990.QuantRegistroUnico);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO G
        /// </summary>
        private static void countRegistrosBlocoG(Bloco9 b9, SpedEFD sped)
        {
            //G001
            if (sped.BlocoG.g001.QuantRegistroUnico.isNotZero()) createRegistro(b9, sped.BlocoG.g001.REG_001, sped.BlocoG.g001.QuantRegistroUnico);

            //G990
            if (sped.BlocoG.g990.QuantRegistroUnico.isNotZero()) createRegistro(b9, sped.BlocoG.g990.REG_001, sped.BlocoG.g990.QuantRegistroUnico);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO H
        /// </summary>
        private static void countRegistrosBlocoH(Bloco9 b9, BlocoH blocoH)
        {

            // qtd is reused for each record type below, assigned before every use.
            int qtd = 0;
            qtd = blocoH.H001.QuantRegistros;
            // H001 is passed unguarded; createRegistro drops a zero count.
            createRegistro(b9, "H001", qtd);

            // H005 and everything beneath it are counted only when the summed QuantRegistroUnico
            // of the H005 items is positive.
            qtd = blocoH.H005.Sum(i => i.QuantRegistroUnico);
            if (qtd.isGreaterThanZero())
            {
                createRegistro(b9, "H005", qtd);
                // H020 and H030 are only counted when the H010 total across all H005 items is
                // positive.
                qtd = blocoH.H005.Sum(i => i.H010.Sum(j => j.QuantRegistroUnico));
                if (qtd.isGreaterThanZero())
                {
                    createRegistro(b9, "H010", qtd);
                    // H020 is a list under each H010, summed through QuantRegistros three levels
                    // down.
                    qtd = blocoH.H005.Sum(i => i.H010.Sum(j => j.H020.Sum(k => k.QuantRegistros)));
                    createRegistro(b9, "H020", qtd);
                    // H030 is a single child of each H010, so only its QuantRegistros is summed.
                    qtd = blocoH.H005.Sum(i => i.H010.Sum(j => j.H030.QuantRegistros));
                    createRegistro(b9, "H030", qtd);
                }
            }

            // H990 is passed unguarded and, when positive, is the last entry of block H.
            qtd = blocoH.H990.QuantRegistros;
            createRegistro(b9, "H990", qtd);
        }

        /// <summary>
        /// Block K reads counts through the methods quantRegistroUnico() and quantRegistros()
        /// instead of properties; K100 is a single object that owns every K200 to K300 list.
        /// </summary>
        private static void countRegistrosBlocoK(Bloco9 b9, SpedEFD sped)
        {
            //K001
            if (sped.BlocoK.K001.quantRegistroUnico().isNotZero()) createRegistro(b9, sped.BlocoK.K001.REG_001, sped.BlocoK.K001.quantRegistroUnico());

            //K100
            if (sped.BlocoK.K100.quantRegistroUnico().isNotZero())
            {
                // K010 is only appended inside the K100 branch and ahead of K100, so it is absent
                // whenever K100 reports zero.
                createRegistro(b9, sped.BlocoK.K010.REG_001, sped.BlocoK.K010.quantRegistroUnico());
                createRegistro(b9, sped.BlocoK.K100.REG_001, sped.BlocoK.K100.quantRegistroUnico());
                // Each list under K100 is summed and appended only when positive; child lists such
                // as K215 are considered only inside their parent's branch.
                if (sped.BlocoK.K100.K200.Sum(j => j.quantRegistroUnico()).isGreaterThanZero()) createRegistro(b9, "K200", sped.BlocoK.K100.K200.Sum(j => j.quantRegistroUnico()));
                if (sped.BlocoK.K100.K210.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    createRegistro(b9, "K210", sped.BlocoK.K100.K210.Sum(j => j.quantRegistros()));
                    // Example: K210 items holding 2 and 1 K215 entries, each reporting 1, give a
                    // K215 count of 3.
                    if (sped.BlocoK.K100.K210.Sum(j => j.K215.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K215", sped.BlocoK.K100.K210.Sum(j => j.K215.Sum(k => k.quantRegistroUnico())));
                }
                // K220 and K280 have no child lists, so each is a single guarded append.
                if (sped.BlocoK.K100.K220.Sum(j => j.quantRegistroUnico()).isGreaterThanZero()) createRegistro(b9, "K220", sped.BlocoK.K100.K220.Sum(j => j.quantRegistroUnico()));
                if (sped.BlocoK.K100.K230.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    createRegistro(b9, "K230", sped.BlocoK.K100.K230.Sum(j => j.quantRegistroUnico()));
                    if (sped.BlocoK.K100.K230.Sum(j => j.K235.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K235", sped.BlocoK.K100.K230.Sum(j => j.K235.Sum(k => k.quantRegistroUnico())));
                }
                if (sped.BlocoK.K100.K250.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    // K250 is counted with quantRegistros(), and its K255 children with
                    // quantRegistroUnico() summed across every K250.
                    createRegistro(b9, "K250", sped.BlocoK.K100.K250.Sum(j => j.quantRegistros()));
                    if (sped.BlocoK.K100.K250.Sum(j => j.K255.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K255", sped.BlocoK.K100.K250.Sum(j => j.K255.Sum(k => k.quantRegistroUnico())));
                }
                if (sped.BlocoK.K100.K260.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    // K265 walks every K260 under K100 and sums each child's quantRegistroUnico().
                    createRegistro(b9, "K260", sped.BlocoK.K100.K260.Sum(j => j.quantRegistros()));
                    if (sped.BlocoK.K100.K260.Sum(j => j.K265.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K265", sped.BlocoK.K100.K260.Sum(i => i.K265.Sum(k => k.quantRegistroUnico())));
                }
                if (sped.BlocoK.K100.K270.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    // K270 and its K275 children follow the same parent-then-child pattern.
                    createRegistro(b9, "K270", sped.BlocoK.K100.K270.Sum(j => j.quantRegistros()));
                    if (sped.BlocoK.K100.K270.Sum(j => j.K275.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K275", sped.BlocoK.K100.K270.Sum(j => j.K275.Sum(k => k.quantRegistroUnico())));
                }
                if (sped.BlocoK.K100.K280.Sum(j => j.quantRegistroUnico()).isGreaterThanZero()) createRegistro(b9, "K280", sped.BlocoK.K100.K280.Sum(j => j.quantRegistroUnico()));
                if (sped.BlocoK.K100.K290.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    // K291 and K292 are two separate child lists under each K290, checked one
                    // after the other.
                    createRegistro(b9, "K290", sped.BlocoK.K100.K290.Sum(j => j.quantRegistroUnico()));
                    if (sped.BlocoK.K100.K290.Sum(j => j.K291.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K291", sped.BlocoK.K100.K290.Sum(j => j.K291.Sum(k => k.quantRegistroUnico())));
                    if (sped.BlocoK.K100.K290.Sum(j => j.K292.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K292", sped.BlocoK.K100.K290.Sum(j => j.K292.Sum(k => k.quantRegistroUnico())));
                }
                if (sped.BlocoK.K100.K300.Sum(j => j.quantRegistros()).isGreaterThanZero())
                {
                    // K301 and K302 are two separate child lists under each K300, checked one
                    // after the other.
                    createRegistro(b9, "K300", sped.BlocoK.K100.K300.Sum(j => j.quantRegistros()));
                    if (sped.BlocoK.K100.K300.Sum(j => j.K301.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K301", sped.BlocoK.K100.K300.Sum(j => j.K301.Sum(k => k.quantRegistroUnico())));
                    if (sped.BlocoK.K100.K300.Sum(j => j.K302.Sum(k => k.quantRegistroUnico())).isGreaterThanZero()) createRegistro(b9, "K302", sped.BlocoK.K100.K300.Sum(j => j.K302.Sum(k => k.quantRegistroUnico())));
                }
            }

            //K990
            if (sped.BlocoK.K990.quantRegistroUnico().isNotZero()) createRegistro(b9, sped.BlocoK.K990.REG_001, sped.BlocoK.K990.quantRegistroUnico());
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO 1
        /// </summary>
        private static void countRegistrosBloco1(Bloco9 b9, SpedEFD sped)
        {

            // Block 1 uses literal codes; R1001, R1010 and R1990 are single records, while R1600
            // and R1601 are lists summed through QuantRegistros.
            if (sped.Bloco1.R1001.QuantRegistros.isNotZero()) createRegistro(b9, "1001", sped.Bloco1.R1001.QuantRegistros);
            if (sped.Bloco1.R1010.QuantRegistros.isNotZero()) createRegistro(b9, "1010", sped.Bloco1.R1010.QuantRegistros);
            // The sum is computed twice, once for the check and once for the value passed on.
            if (sped.Bloco1.R1600.Sum(i => i.QuantRegistros).isNotZero()) createRegistro(b9, "1600", sped.Bloco1.R1600.Sum(i => i.QuantRegistros));
            if (sped.Bloco1.R1601.Sum(i => i.QuantRegistros).isNotZero()) createRegistro(b9, "1601", sped.Bloco1.R1601.Sum(i => i.QuantRegistros));
            if (sped.Bloco1.R1990.QuantRegistros.isNotZero()) createRegistro(b9, "1990", sped.Bloco1.R1990.QuantRegistros);
        }

        /// <summary>
        /// Carrega quantidade de registros do BLOCO 9
        /// </summary>
        private static void countRegistrosBloco9(Bloco9 b9, SpedEFD sped)
        {
            // qtd is reused for the 9001 and 9900 totals.
            int qtd = 0;
            // Depends on b9.R9001 having been set by loadRegistro9001 before loadRegistro9900
            // runs.
            qtd = b9.R9001.QuantRegistros;
            createRegistro(b9, "9001", qtd);
            // 9990 and 9999 occur once each, so a literal 1 is passed even though those records
            // are only created after this counting step.
            createRegistro(b9, "9990", 1);
            createRegistro(b9, "9999", 1);
            // Sums QuantRegistros over every 9900 entry already appended and adds 1 for the 9900
            // entry created next. Example: 40 entries each reporting 1 give 41.
            qtd = b9.R9900.Sum(i => i.QuantRegistros) + 1;
            // Appended last, so the 9900 count always follows the 9990 and 9999 entries in the
            // output.
            createRegistro(b9, "9900", qtd);
        }

        /// <summary>
        /// Only REG_001 is set here; QTD_LIN_9_002 is filled by loadBloco9 once the block is
        /// complete.
        /// </summary>
        private static void loadRegistro9990(Bloco9 b9)
        {
            try
            {
                Registro9990 reg = new Registro9990
                {
                    REG_001 = "9990"
                };
                b9.R9990 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b9.R9990, e);
            }
        }

        /// <summary>
        /// Only REG_001 is set here; QTD_LIN_002 is filled by loadBloco9 from the SpedEFD total.
        /// </summary>
        private static void loadRegistro9999(Bloco9 b9)
        {
            try
            {
                Registro9999 reg = new Registro9999
                {
                    REG_001 = "9999"
                };
                b9.R9999 = reg;
            }
            catch (Exception e)
            {
                SpedBLL.customException(b9.R9999, e);
            }
        }

        /// <summary>
        /// Emits 9001, the 9900 lines, 9990 and 9999 in that order; sped.Bloco9 must already hold a
        /// block built by loadBloco9.
        /// </summary>
        public static StreamWriter writeBloco9(StreamWriter file, SpedEFD sped)
        {
            try
            {
                // Each record writer also returns the same StreamWriter, but the return values are
                // not used here.
                writeRegistro9001(file, sped.Bloco9.R9001); //BLOCO9 - 9001
                writeRegistro9900(file, sped.Bloco9.R9900); //BLOCO9 - 9900
                writeRegistro9990(file, sped); //BLOCO9 - 9990
                writeRegistro9999(file, sped); //BLOCO9 - 9999

            }
            catch (Exception e)
            {
                // On failure a new, empty Bloco9 is handed to customException rather than
                // sped.Bloco9.
                SpedBLL.customException(new Bloco9(), e);
            }
            // The same writer is returned even after a handled failure, so the caller can keep
            // writing the next block.
            return file;
        }

        /// <summary>
        /// Writes the 9001 line from REG_001 and IND_MOV_002, the indicator that loadBloco9 may
        /// have switched.
        /// </summary>
        private static StreamWriter writeRegistro9001(StreamWriter file, Registro9001 reg)
        {
            try
            {
                // Each record builds its fields in a fresh StringBuilder and writes it with one
                // WriteLine, so every record becomes exactly one line.
                System.Text.StringBuilder line = new System.Text.StringBuilder();
                line.writeSPEDField(reg.REG_001, true, 4);
                line.writeSPEDField(reg.IND_MOV_002, 1);
                file.WriteLine(line);
            }
            catch (Exception e)
            {
                SpedBLL.customException(reg, e);
            }
            return file;
        }

        private static StreamWriter writeRegistro9900(StreamWriter file, List<Registro9900> lr)
        {
            try
            {
                // One line per entry, in the order the createRegistro calls appended them during
                // loading.
                foreach (Registro9900 reg in lr)
                {
                    System.Text.StringBuilder line = new System.Text.StringBuilder();
                    line.writeSPEDField(reg.REG_001, true, 4);
                    line.writeSPEDField(reg.REG_BLC_002, false, 4);
                    // The count field is QTD_REG_BLC_003, the total computed when the entry was
                    // created.
                    line.writeSPEDField(reg.QTD_REG_BLC_003, 0);
                    file.WriteLine(line);
                }
            }
            catch (Exception e)
            {
                // On failure the whole list is passed to customException, and the lines already
                // written stay in the file.
                SpedBLL.customException(lr, e);
            }
            return file;
        }

        private static StreamWriter writeRegistro9990(StreamWriter file, SpedEFD sped)
        {
            try
            {
                System.Text.StringBuilder line = new System.Text.StringBuilder();
                line.writeSPEDField(sped.Bloco9.R9990.REG_001, true, 4);
                // Writes sped.Bloco9.QuantRegistros at write time rather than the
                // R9990.QTD_LIN_9_002 value stored by loadBloco9.
                line.writeSPEDField(sped.Bloco9.QuantRegistros, 0);
                file.WriteLine(line);
            }
            catch (Exception e)
            {
                SpedBLL.customException(sped.Bloco9.R9990, e);
            }
            return file;
        }

        private static StreamWriter writeRegistro9999(StreamWriter file, SpedEFD sped)
        {
            try
            {
                System.Text.StringBuilder line = new System.Text.StringBuilder();
                line.writeSPEDField(sped.Bloco9.R9999.REG_001, true, 4);
                // Writes sped.QuantRegistros at write time rather than the R9999.QTD_LIN_002 value
                // stored by loadBloco9.
                line.writeSPEDField(sped.QuantRegistros, 0);
                file.WriteLine(line);
            }
            catch (Exception e)
            {
                SpedBLL.customException(sped.Bloco9.R9999, e);
            }
            return file;
        }
    }
}

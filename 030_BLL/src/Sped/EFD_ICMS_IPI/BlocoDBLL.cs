/*
 * Builds and writes block D of the EFD ICMS/IPI file from financial bills. loadBlocoD keeps only
 * the bills whose DF-e model is the CT-e/CT-e OS one and turns each into a D100 with a single
 * D190. It then adds the opening D001 and the closing D990 with the block's record count, and
 * stores the block in sped.BlocoD. writeBlocoD later reads that same BlocoD and writes one line
 * per record: D001, each D100 followed by its D190s, then D990. Failures are handed to
 * SpedBLL.customException together with the object being built or written.
 */
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_ICMS_IPI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Block D (services): the transport documents (CT-e) of the paid freight bills, each with
    /// its analytic record.
    /// </summary>
    public class BlocoDBLL
    {
        public static void loadBlocoD(SpedEFD sped, List<Financeiro_Conta> contas)
        {
            // The block is created before the try so the catch can pass it, partly filled, to
            // customException.
            BlocoD bD = new BlocoD();
            try
            {
                // Bills of any other DF-e model are ignored; when none is left, no D100 is
                // created.
                foreach (var fc in contas.Where(i => i.ModeloDfe.Equals(Financeiro_Conta.MODELO_DFE.CTeCTeOS.toInt())))
                    loadRegistroD100(bD, fc);

                // The movement indicator follows the D100 list: if no bill was of the CT-e model
                // or no D100 was added, the block is declared without data.
                bD.D001 = new RegistroD001 { REG_001 = "D001", IND_MOV_002 = bD.D100.Any() ? IndicadorMovimento.BlocoComDados.toInt() : IndicadorMovimento.BlocoSemDados.toInt() };
                bD.D990 = new RegistroD990 { REG_001 = "D990" };
                // The count is read only after D001, the D100s with their D190s and D990 itself
                // are all assigned, so QuantRegistros sees the finished block.
                bD.D990.QTD_LIN_D_002 = bD.QuantRegistros;

                // Assigned last: if any earlier step throws, sped.BlocoD keeps whatever it held
                // before.
                sped.BlocoD = bD;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bD, ex);
            }
        }

        /// <summary>
        /// IND_FRT of the layout from the bill's freight mode: CIF 0, FOB 1, others 2, none 9.
        /// </summary>
        private static int getIndicadorFrete(int modalidadeFrete)
        {
            // Maps the bill's freight mode to IND_FRT; for example, a bill booked as FOB gives 1,
            // and a mode matching none of CIF, FOB or OUTROS gives 9.
            if (modalidadeFrete.Equals(Financeiro_Conta.MODALIDADE_FRETE.CIF.toInt())) return 0;
            if (modalidadeFrete.Equals(Financeiro_Conta.MODALIDADE_FRETE.FOB.toInt())) return 1;
            if (modalidadeFrete.Equals(Financeiro_Conta.MODALIDADE_FRETE.OUTROS.toInt())) return 2;
            return 9;
        }

        /// <summary>
        /// A freight bill taken by the branch (an entry of a third party's CT-e) and its D190,
        /// with the CST, CFOP and ICMS the bill was booked with.
        /// </summary>
        private static void loadRegistroD100(BlocoD bD, Financeiro_Conta fc)
        {
            try
            {
                // Each bill becomes an entry issued by a third party, always with regular
                // situation and TP_CTe "0". VL_DOC and VL_SERV both take the bill's total, and the
                // reference key, information, account and municipality codes stay empty.
                var d100 = new RegistroD100
                {
                    REG_001 = "D100",
                    IND_OPER_002 = BlocoC.IND_OPER.ENTRADA.toInt(),
                    IND_EMIT_003 = Movimento.TIPO_EMISSAO.TERCEIROS.toInt(),
                    COD_PART_004 = fc.Cliente.Codigo.ToString(),
                    COD_MOD_005 = fc.ModeloDfe.ToString(),
                    COD_SIT_006 = CodigoSituacaoDfe.Regular.toInt(),
                    SER_007 = fc.SerieDfe,
                    SUB_008 = fc.SubserieDfe,
                    NUM_DOC_009 = fc.NotaEntrada,
                    CHV_CTE_010 = fc.ChaveDfe,
                    DT_DOC_011 = fc.EmissaoDfe,
                    DT_A_P_012 = fc.DataHoraEntradaDfe,
                    TP_CTe_013 = "0",
                    CHV_CTE_REF_014 = string.Empty,
                    VL_DOC_015 = fc.ValorTotalDfe,
                    VL_DESC_016 = fc.ValorDescontoDfe,
                    IND_FRT_017 = getIndicadorFrete(fc.ModalidadeFreteDfe),
                    VL_SERV_018 = fc.ValorTotalDfe,
                    VL_BC_ICMS_019 = fc.BcIcmsDfe,
                    VL_ICMS_020 = fc.ValorIcmsDfe,
                    VL_NT_021 = fc.ValorIsencaoDfe,
                    COD_INF_022 = string.Empty,
                    COD_CTA_023 = string.Empty,
                    COD_MUN_ORIG_024 = string.Empty,
                    COD_MUN_DEST_025 = string.Empty
                };

                // Exactly one D190 per D100, repeating the bill's total, ICMS base and ICMS, with
                // no base reduction reported. The CST is left-padded to three digits, so a stored
                // 0 becomes "000" and 90 becomes "090".
                d100.D190.Add(new RegistroD190
                {
                    REG_001 = "D190",
                    CST_ICMS_002 = fc.CstIcmsDfe.ToString().PadLeft(3, '0'),
                    CFOP_003 = fc.CfopDfe,
                    ALIQ_ICMS_004 = fc.IcmsPercDfe,
                    VL_OPR_005 = fc.ValorTotalDfe,
                    VL_BC_ICMS_006 = fc.BcIcmsDfe,
                    VL_ICMS_007 = fc.ValorIcmsDfe,
                    VL_RED_BC_008 = 0,
                    COD_OBS_009 = string.Empty
                });

                // The D100 joins the block only after its D190 is built, so a bill that fails here
                // is left out of bD.D100 and its exception goes to customException with the list.
                bD.D100.Add(d100);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bD.D100, ex);
            }
        }

        public static void writeBlocoD(StreamWriter file, BlocoD bD)
        {
            try
            {
                writeRegistroD001(file, bD.D001);
                // Records whose REG_001 is empty are skipped together with their D190s; the D190s
                // of a written D100 are filtered the same way.
                foreach (var d100 in bD.D100.Where(i => i.REG_001.isNotEmpty()))
                {
                    writeRegistroD100(file, d100);
                    d100.D190.Where(i => i.REG_001.isNotEmpty()).ToList().ForEach(i => writeRegistroD190(file, i));
                }
                writeRegistroD990(file, bD.D990);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bD, ex);
            }
        }

        private static void writeRegistroD001(StreamWriter file, RegistroD001 reg)
        {
            // D001 and D990 check their own REG_001, while the D100 and D190 writers rely on the
            // filter in writeBlocoD.
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.IND_MOV_002, 1);
            file.WriteLine(line);
        }

        private static void writeRegistroD100(StreamWriter file, RegistroD100 reg)
        {
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.IND_OPER_002);
            line.writeSPEDField(reg.IND_EMIT_003);
            line.writeSPEDField(reg.COD_PART_004, false, 60);
            line.writeSPEDField(reg.COD_MOD_005, false, 2);
            line.writeSPEDField(reg.COD_SIT_006, 2);
            line.writeSPEDField(reg.SER_007, false, 4);
            line.writeSPEDField(reg.SUB_008, false, 3);
            line.writeSPEDField(reg.NUM_DOC_009);
            line.writeSPEDField(reg.CHV_CTE_010, false, 44);
            line.writeSPEDField(reg.DT_DOC_011);
            line.writeSPEDField(reg.DT_A_P_012);
            line.writeSPEDField(reg.TP_CTe_013, false, 1);
            line.writeSPEDField(reg.CHV_CTE_REF_014, false, 44);
            line.writeSPEDField(reg.VL_DOC_015, 2);
            line.writeSPEDField(reg.VL_DESC_016, 2);
            line.writeSPEDField(reg.IND_FRT_017);
            line.writeSPEDField(reg.VL_SERV_018, 2);
            line.writeSPEDField(reg.VL_BC_ICMS_019, 2);
            line.writeSPEDField(reg.VL_ICMS_020, 2);
            line.writeSPEDField(reg.VL_NT_021, 2);
            line.writeSPEDField(reg.COD_INF_022, false, 6);
            line.writeSPEDField(reg.COD_CTA_023, false);
            line.writeSPEDField(reg.COD_MUN_ORIG_024, false, 7);
            line.writeSPEDField(reg.COD_MUN_DEST_025, false, 7);
            file.WriteLine(line);
        }

        private static void writeRegistroD190(StreamWriter file, RegistroD190 reg)
        {
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.CST_ICMS_002, false, 3);
            line.writeSPEDField(reg.CFOP_003, 4);
            line.writeSPEDField(reg.ALIQ_ICMS_004, 2);
            line.writeSPEDField(reg.VL_OPR_005, 2);
            line.writeSPEDField(reg.VL_BC_ICMS_006, 2);
            line.writeSPEDField(reg.VL_ICMS_007, 2);
            line.writeSPEDField(reg.VL_RED_BC_008, 2);
            line.writeSPEDField(reg.COD_OBS_009, false, 6);
            file.WriteLine(line);
        }

        private static void writeRegistroD990(StreamWriter file, RegistroD990 reg)
        {
            if (reg.REG_001.isEmpty()) return;
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(reg.REG_001, true, 4);
            line.writeSPEDField(reg.QTD_LIN_D_002);
            file.WriteLine(line);
        }
    }
}

/*
 * Builds and writes Block H, the inventory block of a SPED EFD ICMS/IPI file, from a list of
 * products and their current stock. loadBlocoH fills a BlocoH tree: H001 opens the block, one H005
 * holds the inventory date, total and motive, an H010 per product in stock can carry an H020 or
 * H030 child, and H990 closes it with a line count. writeBlocoH then walks the same tree depth
 * first, writing each record as one line before its children. Every step hands its exceptions to
 * SpedBLL.customException, passing the record it was working on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Sped.EFD_ICMS_IPI;
using Entity.Sped.ViewModel;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Stateless apart from config; all members are static and take the block or record they fill
    /// as an argument.
    /// </summary>
    class BlocoHBLL
    {
        /// <summary>
        /// Shared across calls and replaced with SPED_ConfigBLL.get() each time loadBlocoH runs.
        /// </summary>
        private static SPED_Config config = new SPED_Config();

        public static void loadBlocoH(SpedEFD sped, DateTime dataInventario, int motivoInventario, List<ProdutoSpedViewModel> listProdutos)
        {
            // The layout version from record 0000 decides later whether H030 may be produced, so
            // Bloco0 must be loaded before this block.
            int versao = sped.Bloco0.b0000.COD_VER_002;
            BlocoH bh = new BlocoH();
            try
            {
                config = SPED_ConfigBLL.get();

                loadRegistroH001(bh, listProdutos, dataInventario, motivoInventario, versao);

                // H990 must be built last because its line count is read from the finished block.
                loadRegistroH990(bh);

                // Attached only when the steps above return without throwing up to this level.
                sped.BlocoH = bh;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bh, ex);
            }
        }

        private static void loadRegistroH001(BlocoH bH, List<ProdutoSpedViewModel> listProdutos, DateTime dataInventario, int motivoInventario, int versao)
        {
            try
            {
                // IND_MOV_002 is 0 when there are products and 1 when the list is empty; an empty
                // list yields just H001 and H990.
                bH.H001 = new RegistroH001
                {
                    REG_001 = "H001",
                    IND_MOV_002 = (listProdutos.Any()) ? 0 : 1
                };
                if (listProdutos.Any())
                    loadRegistroH005(bH, listProdutos, dataInventario, motivoInventario, versao);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bH.H001, ex);
            }
        }

        private static void loadRegistroH005(BlocoH bH, List<ProdutoSpedViewModel> listProdutos, DateTime dataInventario, int motivoInventario, int versao)
        {
            try
            {
                // VL_INV_003 adds cost times stock for products whose stock is above zero,
                // rounding each item to 2 places before summing. For example, stock 10 at cost
                // 2.345 adds 23.45, and zero or negative stock adds 0. This uses the same filter
                // and rounding as VL_ITEM_006 in H010, so the total equals the sum of the item
                // values.
                RegistroH005 h005 = new RegistroH005()
                {
                    REG_001 = "H005",
                    DT_INV_002 = dataInventario,
                    VL_INV_003 = listProdutos.Sum(i => i.EstoqueAtual.isGreaterThanZero() == true ? (i.Custo1 * i.EstoqueAtual).getRound(2) : 0),
                    MOT_INV_004 = motivoInventario,
                };

                loadRegistroH010(h005, listProdutos, versao);

                bH.H005.Add(h005);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroH005(), ex);
            }
        }

        private static void loadRegistroH010(RegistroH005 h005, List<ProdutoSpedViewModel> listProdutos, int versao)
        {
            try
            {
                // Products without positive stock get no H010, matching the H005 total.
                foreach (ProdutoSpedViewModel produto in listProdutos.Where(i => i.EstoqueAtual.isGreaterThanZero()))
                {
                    RegistroH010 h010 = new RegistroH010
                    {
                        REG_001 = "H010",
                        COD_ITEM_002 = produto.getCodigo,
                        UNID_003 = produto.Unidade.Codigo,
                        QTD_004 = produto.EstoqueAtual,
                        VL_UNIT_005 = produto.Custo1,
                        VL_ITEM_006 = (produto.EstoqueAtual * produto.Custo1).getRound(2),
                        IND_PROP_007 = ((int)RegistroH010.PROPRIEDADE.MODULO).ToString(),
                        COD_PROP_008 = string.Empty,
                        TXT_COMP_009 = string.Empty,
                        COD_CTA_010 = "12345",
                        VL_ITEM_IR_011 = 0
                    };
                    // H020 is attached only when the inventory motive is one of these four values.
                    List<int> listMotivos = new List<int>
                {
                    (int)RegistroH005.MOTIVO.DEVOLUCAO,
                    (int)RegistroH005.MOTIVO.RECUPERACAO,
                    (int)RegistroH005.MOTIVO.DETERIORADOS,
                    (int)RegistroH005.MOTIVO.OUTRAS_ENTRADAS
                };

                    if (listMotivos.Contains(h005.MOT_INV_004))
                        loadRegistroH020(produto, h010);

                    // H030 needs both a layout version at or above ID_015_2019 and the LEILAO
                    // motive. With any other motive, h010.H030 is left as the record created it.
                    if ((versao >= (int)Registro0000.CodigoVersao.ID_015_2019) && h005.MOT_INV_004.Equals((int)RegistroH005.MOTIVO.LEILAO))
                        loadRegistroH030(h010, produto);

                    h005.H010.Add(h010);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroH010(), ex);
            }
        }

        private static void loadRegistroH020(ProdutoSpedViewModel produto, RegistroH010 h010)
        {
            try
            {
                // Only the first tax-class operation is read here and in H030.
                string cst = produto.ClasseImposto.Operacoes[0].IcmsCst;

                RegistroH020 h020 = new RegistroH020
                {
                    REG_001 = "H020",
                    CST_ICMS_002 = cst.Length.Equals(3) ? cst : $"{produto.OrigemMercadoria}{cst}",
                    BC_ICMS_003 = produto.Custo1,
                    VL_ICMS_004 = (produto.Custo1 * produto.ClasseImposto.Operacoes[0].IcmsPerc) / 100
                };
                h010.H020.Add(h020);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroH020(), ex);
            }

        }

        private static void loadRegistroH030(RegistroH010 h010, ProdutoSpedViewModel produto)
        {
            try
            {
                // Products whose CST is not in cstIcmsStCalculaImposto() return here with no H030.
                if (!ClasseImpostoOperacao.cstIcmsStCalculaImposto().Contains(produto.ClasseImposto.Operacoes[0].IcmsCst)) return;

                // The ST base and retained amounts come from the product's last purchase, looked
                // up by Ide.
                ProdutoUltimaCompra ultimaCompra = ProdutoUltimaCompraBLL.get(produto.Ide);

                RegistroH030 h030 = new RegistroH030
                {
                    REG_001 = "H030",
                    VL_ICMS_OP_002 = (produto.Custo1 * produto.ClasseImposto.Operacoes[0].IcmsPerc / 100).getRound(6),
                    VL_BC_ICMS_ST_003 = ultimaCompra.BaseStRetido.getRound(6),
                    VL_ICMS_ST_004 = (ultimaCompra.ValorIcmsStRetido + ultimaCompra.ValorFcpStRetido).getRound(2),
                    VL_FCP_005 = ultimaCompra.ValorFcpStRetido.getRound(2)
                };
                h010.H030 = h030;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(new RegistroH020(), ex);
            }

        }
        private static void loadRegistroH990(BlocoH bh)
        {
            try
            {
                RegistroH990 h990 = new RegistroH990
                {
                    REG_001 = "H990",
                };
                // H990 is attached before QuantRegistros is read, so that property sees the block
                // with its closing record in place.
                bh.H990 = h990;
                bh.H990.QTD_LIN_H_002 = bh.QuantRegistros;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bh.H990, ex);
            }
        }



        /// <summary>
        /// The write order here fixes the line order in the file: H001, then each H005 with its
        /// items, then H990.
        /// </summary>
        public static void writeBlocoH(StreamWriter file, BlocoH bH)
        {
            try
            {
                writeRegistroH001(file, bH.H001);
                writeRegistroH005(file, bH.H005);
                writeRegistroH990(file, bH.H990);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bH, ex);
            }
        }
        private static void writeRegistroH001(StreamWriter file, RegistroH001 reg)
        {
            try
            {
                // A record with an empty REG_001 is skipped and writes no line; the same check
                // guards every writer below.
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    // Each field is appended to the line by writeSPEDField; the extra arguments
                    // differ per field and are passed as they stand.
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.IND_MOV_002, 1);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        private static void writeRegistroH005(StreamWriter file, List<RegistroH005> lr)
        {
            try
            {
                foreach (RegistroH005 h005 in lr)
                {
                    if (h005.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(h005.REG_001, true, 4);
                        sb.writeSPEDField(h005.DT_INV_002);
                        sb.writeSPEDField(h005.VL_INV_003, 2);
                        sb.writeSPEDField(h005.MOT_INV_004, 2);
                        file.WriteLine(sb);
                        // Items are written right after their parent H005 line, keeping the
                        // parent-then-children order.
                        writeRegistroH010(file, h005.H010);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        private static void writeRegistroH010(StreamWriter file, List<RegistroH010> lr)
        {
            try
            {
                foreach (RegistroH010 h010 in lr)
                {
                    if (h010.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(h010.REG_001, true, 4);
                        sb.writeSPEDField(h010.COD_ITEM_002, false, 60);
                        sb.writeSPEDField(h010.UNID_003, false, 6);
                        sb.writeSPEDField(h010.QTD_004, 3);
                        sb.writeSPEDField(h010.VL_UNIT_005, 6);
                        sb.writeSPEDField(h010.VL_ITEM_006, 2);
                        sb.writeSPEDField(h010.IND_PROP_007, false, 255);
                        sb.writeSPEDField(h010.COD_PROP_008, false, 60);
                        sb.writeSPEDField(h010.TXT_COMP_009, false, 255);
                        sb.writeSPEDField(h010.COD_CTA_010, false, 255);
                        sb.writeSPEDField(h010.VL_ITEM_IR_011, 2);
                        file.WriteLine(sb);

                        // Each item's H020 lines and then its H030 follow the item's own line.
                        writeRegistroH020(file, h010.H020);
                        writeRegistroH030(file, h010.H030);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }

        private static void writeRegistroH020(StreamWriter file, List<RegistroH020> lr)
        {
            try
            {
                foreach (RegistroH020 h020 in lr)
                {
                    if (h020.REG_001.isNotEmpty())
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.writeSPEDField(h020.REG_001, true, 4);
                        sb.writeSPEDField(h020.CST_ICMS_002, false, 255);
                        sb.writeSPEDField(h020.BC_ICMS_003, 2);
                        sb.writeSPEDField(h020.VL_ICMS_004, 2);
                        file.WriteLine(sb);
                    }
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(lr, ex);
            }
        }
        private static void writeRegistroH030(StreamWriter file, RegistroH030 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    sb.writeSPEDField(reg.VL_ICMS_OP_002, 6);
                    sb.writeSPEDField(reg.VL_BC_ICMS_ST_003, 6);
                    sb.writeSPEDField(reg.VL_ICMS_ST_004, 6);
                    sb.writeSPEDField(reg.VL_FCP_005, 6);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }
        private static void writeRegistroH990(StreamWriter file, RegistroH990 reg)
        {
            try
            {
                if (reg.REG_001.isNotEmpty())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.writeSPEDField(reg.REG_001, true, 4);
                    // The count written is whatever loadRegistroH990 stored, so records added to
                    // the block after loading are not reflected.
                    sb.writeSPEDField(reg.QTD_LIN_H_002, 0);
                    file.WriteLine(sb);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(reg, ex);
            }
        }

    }

}

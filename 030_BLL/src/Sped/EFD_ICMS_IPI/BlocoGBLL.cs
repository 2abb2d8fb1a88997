/*
 * Builds and writes block G as an empty block. loadBlocoG sets only G001, marked as without data,
 * and G990 with the record count read after both are assigned, then stores the block in
 * sped.BlocoG. writeBlocoG writes G001 and then G990, one line each, skipping any whose REG_001 is
 * empty. Errors go to SpedBLL.customException with the block.
 */
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_ICMS_IPI;
using System;
using System.IO;
using System.Text;
using Util.Extensions;

namespace BLL.Sped.EFD_ICMS_IPI
{
    /// <summary>
    /// Block G (ICMS credit on fixed assets, CIAP): the system keeps no CIAP, so the block is
    /// only opened without data and closed.
    /// </summary>
    public class BlocoGBLL
    {
        public static void loadBlocoG(SpedEFD sped)
        {
            BlocoG bG = new BlocoG();
            try
            {
                bG.g001 = new RegistroG001 { REG_001 = "G001", IND_MOV_002 = IndicadorMovimento.BlocoSemDados.toInt() };
                bG.g990 = new RegistroG990 { REG_001 = "G990" };
                bG.g990.QTD_LIN_G_002 = bG.QuantRegistros;

                // Assigned after both records, so a failure above leaves sped.BlocoG unchanged.
                sped.BlocoG = bG;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bG, ex);
            }
        }

        public static void writeBlocoG(StreamWriter file, BlocoG bG)
        {
            try
            {
                // Each record is written only when its REG_001 is filled, and G001 always comes
                // before G990.
                if (bG.g001.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(bG.g001.REG_001, true, 4);
                    line.writeSPEDField(bG.g001.IND_MOV_002, 1);
                    file.WriteLine(line);
                }
                if (bG.g990.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(bG.g990.REG_001, true, 4);
                    line.writeSPEDField(bG.g990.QTD_LIN_G_002);
                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bG, ex);
            }
        }
    }
}

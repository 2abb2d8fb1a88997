/*
 * Builds block F as an opening record marked without data and a closing record that holds the
 * block's line count, then writes both lines. writeBlocoF expects the BlocoF that loadBlocoF
 * stored in the SpedEFD.
 */
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_Contribuicoes;
using System;
using System.IO;
using System.Text;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Block F (other documents and operations): the system books none, so the block is only
    /// opened without data and closed.
    /// </summary>
    public class BlocoFBLL
    {
        public static void loadBlocoF(SpedEFD sped)
        {
            BlocoF bF = new BlocoF();
            try
            {
                bF.F001 = new RegistroF001 { REG_001 = "F001", IND_MOV_002 = IndicadorMovimento.BlocoSemDados.toInt() };
                bF.F990 = new RegistroF990 { REG_001 = "F990" };
                // The count is read only after F001 and F990 both exist, so both can be part of
                // it.
                bF.F990.QTD_LIN_F_002 = bF.QuantRegistros;

                sped.BlocoF = bF;
            }
            catch (Exception ex)
            {
                // If any step fails, sped.BlocoF is not assigned and the partial block goes to
                // customException.
                SpedBLL.customException(bF, ex);
            }
        }

        public static void writeBlocoF(StreamWriter file, BlocoF bF)
        {
            try
            {
                // Each record is written only when its REG_001 is filled, so a record built
                // without a code writes no line.
                if (bF.F001.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(bF.F001.REG_001, true, 4);
                    line.writeSPEDField(bF.F001.IND_MOV_002, 1);
                    file.WriteLine(line);
                }
                if (bF.F990.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(bF.F990.REG_001, true, 4);
                    line.writeSPEDField(bF.F990.QTD_LIN_F_002);
                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(bF, ex);
            }
        }
    }
}

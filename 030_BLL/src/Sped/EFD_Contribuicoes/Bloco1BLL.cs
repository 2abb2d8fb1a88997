/*
 * Builds block 1 of the EFD Contribuições file with only its opening record, marked as a block
 * without data, and its closing record. loadBloco1 stores the block in sped.Bloco1, and
 * writeBloco1 writes one line per record whose REG_001 is set. Exceptions in either step go to
 * SpedBLL.customException together with the block.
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
    /// Block 1 (complements): the system keeps no carried-over credits or lawsuits, so the block is
    /// only opened without data and closed.
    /// </summary>
    public class Bloco1BLL
    {
        public static void loadBloco1(SpedEFD sped)
        {
            Bloco1 b1 = new Bloco1();
            try
            {
                // IND_MOV_002 is set to BlocoSemDados, which marks the block as carrying no data.
                b1.R1001 = new Registro1001 { REG_001 = "1001", IND_MOV_002 = IndicadorMovimento.BlocoSemDados.toInt() };
                b1.R1990 = new Registro1990 { REG_001 = "1990" };
                // This is set last, once R1001 and R1990 both exist, so QuantRegistros is read
                // from the finished block.
                b1.R1990.QTD_LIN_1_002 = b1.QuantRegistros;

                // The block is assigned only when building succeeds. After an exception,
                // sped.Bloco1 keeps its earlier value.
                sped.Bloco1 = b1;
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b1, ex);
            }
        }

        public static void writeBloco1(StreamWriter file, Bloco1 b1)
        {
            try
            {
                // A record whose REG_001 is empty produces no line.
                if (b1.R1001.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(b1.R1001.REG_001, true, 4);
                    line.writeSPEDField(b1.R1001.IND_MOV_002, 1);
                    file.WriteLine(line);
                }
                if (b1.R1990.REG_001.isNotEmpty())
                {
                    StringBuilder line = new StringBuilder();
                    line.writeSPEDField(b1.R1990.REG_001, true, 4);
                    // The line count stored at load time is written as the closing record's only
                    // data field.
                    line.writeSPEDField(b1.R1990.QTD_LIN_1_002);
                    file.WriteLine(line);
                }
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b1, ex);
            }
        }
    }
}

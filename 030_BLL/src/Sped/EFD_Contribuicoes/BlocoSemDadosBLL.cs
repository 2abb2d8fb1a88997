using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_Contribuicoes;
using System.IO;
using System.Text;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Blocks A, D, I and P, which the system books nothing in: opened without data and closed,
    /// as block F is.
    /// </summary>
    public class BlocoSemDadosBLL
    {
        public static BlocoSemDados loadBloco(string bloco)
        {
            var b = new BlocoSemDados();
            b.R001 = new RegistroAberturaBloco { REG_001 = bloco + "001", IND_MOV_002 = IndicadorMovimento.BlocoSemDados.toInt() };
            b.R990 = new RegistroEncerramentoBloco { REG_001 = bloco + "990" };
            b.R990.QTD_LIN_002 = b.QuantRegistros;
            return b;
        }

        public static void writeBloco(StreamWriter file, BlocoSemDados b)
        {
            StringBuilder line = new StringBuilder();
            line.writeSPEDField(b.R001.REG_001, true, 4);
            line.writeSPEDField(b.R001.IND_MOV_002, 1);
            file.WriteLine(line);
            line = new StringBuilder();
            line.writeSPEDField(b.R990.REG_001, true, 4);
            line.writeSPEDField(b.R990.QTD_LIN_002);
            file.WriteLine(line);
        }
    }
}

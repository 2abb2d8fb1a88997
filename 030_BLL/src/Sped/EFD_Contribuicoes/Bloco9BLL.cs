/*
 * Builds block 9 from the blocks already loaded into a SpedEFD and writes it out. loadBloco9 walks
 * each other block by reflection, counting records by their REG_001 code into 9900 entries. It
 * then adds block 9's own records and sets the block and file totals. writeBloco9 writes 9001,
 * then the 9900 lines in the order their codes were first met, then the two totals.
 */
using Entity;
using Entity.Enumerators;
using Entity.Sped.EFD_Contribuicoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Util.Extensions;

namespace BLL.Sped.EFD_Contribuicoes
{
    /// <summary>
    /// Block 9 (control and closing): one 9900 per record type of the file with the number of
    /// its lines, then the block's and the file's line totals. Runs after every other block is
    /// loaded.
    /// </summary>
    public class Bloco9BLL
    {
        public static void loadBloco9(SpedEFD sped)
        {
            Bloco9 b9 = new Bloco9();
            try
            {
                b9.R9001 = new Registro9001 { REG_001 = "9001", IND_MOV_002 = IndicadorMovimento.BlocoComDados.toInt() };

                // Every record the other blocks hold, in the order they are written.
                countRegistros(b9, sped.Bloco0);
                countRegistros(b9, sped.BlocoA);
                countRegistros(b9, sped.BlocoC);
                countRegistros(b9, sped.BlocoD);
                countRegistros(b9, sped.BlocoF);
                countRegistros(b9, sped.BlocoI);
                countRegistros(b9, sped.BlocoM);
                countRegistros(b9, sped.BlocoP);
                countRegistros(b9, sped.Bloco1);

                b9.R9990 = new Registro9990 { REG_001 = "9990" };
                b9.R9999 = new Registro9999 { REG_001 = "9999" };
                // Block 9's own four record types, each once except 9900, which also counts its
                // own line.
                addRegistro(b9, "9001", 1);
                // At this point Count covers every counted code plus 9001, and 9900, 9990 and 9999
                // add three more lines. With 20 codes from the other blocks, Count is 21 and 9900
                // gets 24.
                addRegistro(b9, "9900", b9.R9900.Count + 3);
                addRegistro(b9, "9990", 1);
                addRegistro(b9, "9999", 1);

                // The totals are set last, once every 9900 entry and the 9990 and 9999 records
                // exist.
                sped.Bloco9 = b9;
                b9.R9990.QTD_LIN_9_002 = b9.QuantRegistros;
                b9.R9999.QTD_LIN_002 = sped.QuantRegistros;
            }
            catch (Exception ex)
            {
                // If a step fails before the assignment to sped.Bloco9, that field is left as it
                // was and the partial b9 goes to customException.
                SpedBLL.customException(b9, ex);
            }
        }

        private static void addRegistro(Bloco9 b9, string registro, int quantidade)
        {
            // Codes match exactly as strings, and the first sighting creates the entry, so entries
            // keep the order in which codes were first met.
            var r9900 = b9.R9900.FirstOrDefault(i => i.REG_BLC_002.Equals(registro));
            if (r9900 == null)
                b9.R9900.Add(new Registro9900 { REG_001 = "9900", REG_BLC_002 = registro, QTD_REG_BLC_003 = quantidade });
            else
                r9900.QTD_REG_BLC_003 += quantidade;
        }

        /// <summary>
        /// Counts each record (an object with a filled REG_001) of a block and walks into the
        /// records and lists of records it holds.
        /// </summary>
        private static void countRegistros(Bloco9 b9, object registro)
        {
            if (registro == null) return;
            // A list is not a record itself, so each of its elements is counted and walked in
            // turn.
            if (registro is IEnumerable lista)
            {
                foreach (var item in lista) countRegistros(b9, item);
                return;
            }

            var tipo = registro.GetType();
            var reg = tipo.GetProperty("REG_001")?.GetValue(registro) as string;
            // An object without a filled REG_001 is not counted, but its properties are still
            // walked.
            if (reg.isNotEmpty()) addRegistro(b9, reg, 1);

            // Indexed properties are skipped because GetValue needs index arguments for them.
            foreach (var propriedade in tipo.GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                // For a generic type such as List<T> the element type decides, so lists of records
                // are walked too; strings and numbers fail the namespace test below.
                var tipoPropriedade = propriedade.PropertyType.IsGenericType ? propriedade.PropertyType.GetGenericArguments()[0] : propriedade.PropertyType;
                if (tipoPropriedade.IsClass && tipoPropriedade.Namespace == tipo.Namespace)
                    countRegistros(b9, propriedade.GetValue(registro));
            }
        }

        public static void writeBloco9(StreamWriter file, Bloco9 b9)
        {
            try
            {
                StringBuilder line = new StringBuilder();
                line.writeSPEDField(b9.R9001.REG_001, true, 4);
                line.writeSPEDField(b9.R9001.IND_MOV_002, 1);
                file.WriteLine(line);

                foreach (var r9900 in b9.R9900)
                {
                    line = new StringBuilder();
                    line.writeSPEDField(r9900.REG_001, true, 4);
                    line.writeSPEDField(r9900.REG_BLC_002, false, 4);
                    line.writeSPEDField(r9900.QTD_REG_BLC_003);
                    file.WriteLine(line);
                }

                line = new StringBuilder();
                line.writeSPEDField(b9.R9990.REG_001, true, 4);
                line.writeSPEDField(b9.R9990.QTD_LIN_9_002);
                file.WriteLine(line);

                line = new StringBuilder();
                line.writeSPEDField(b9.R9999.REG_001, true, 4);
                line.writeSPEDField(b9.R9999.QTD_LIN_002);
                file.WriteLine(line);
            }
            catch (Exception ex)
            {
                SpedBLL.customException(b9, ex);
            }
        }
    }
}

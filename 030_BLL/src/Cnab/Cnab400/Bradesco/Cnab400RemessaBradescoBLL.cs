/*
 * Writes a Bradesco CNAB 400 remittance file and returns the name it generated. The file holds one
 * 400-character header line, then one detail line per Cnab400Movimento, then a trailer line,
 * written in that order from a Cnab400Layout. Each line starts as 400 spaces and is filled field
 * by field through Tool.inserirString, whose start and end arguments run from 1 to 400 and mark
 * each field's positions. Before each detail line is formatted, processarArquivoBradesco sets the
 * item's InfMulta. bradescoMovimento then computes the Nosso Número check digit with
 * mod11BradescoNossoNumero. Record sequence numbers come ready on the layout objects and are not
 * computed here.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Entity.Cnab.Cnab400;
using Util;
using Util.Extensions;

namespace BLL.Cnab.Cnab400.Bradesco
{
    public class Cnab400RemessaBradescoBLL
    {
        public static string processarArquivoBradesco(Cnab400Layout cnab, string caminho)
        {
            // The name holds only day, month and hour, so a second run in the same hour builds the
            // same path, and FileMode.Create replaces the earlier file.
            string nomeArq = "CB" + DateTime.Now.ToString("ddMMHH");
            // Declared before the try so the finally can dispose it; it stays null if opening the
            // stream throws. The path is caminho, a backslash, the name and .REM. Encoding.Default
            // makes the written bytes depend on the runtime's default encoding.
            StreamWriter file = null;
            try
            {
                // Criar o arquivo
                file = new StreamWriter(new FileStream(caminho + "\\" + nomeArq + ".REM", FileMode.Create, FileAccess.ReadWrite), Encoding.Default);
                string linha;

                // Gravar Header
                linha = bradescoHeader(cnab.Header);
                file.WriteLine(linha);

                // Lines follow the order Movimentos enumerates; an empty list yields a file with
                // only the header and the trailer.
                foreach (Cnab400Movimento item in cnab.Movimentos)
                {
                    // This changes the caller's item. A non-zero PercentMulta selects the
                    // Percentual code and zero selects Cobrar_IdMora_DtVenc. The enum's integer
                    // value, as text, is what bradescoMovimento writes at position 66.
                    item.InfMulta = item.PercentMulta.isNotZero() ? Cnab400Movimento.INFO_MULTA_BRADESCO.Percentual.toInt().ToString() : Cnab400Movimento.INFO_MULTA_BRADESCO.Cobrar_IdMora_DtVenc.toInt().ToString();
                    linha = bradescoMovimento(item);
                    file.WriteLine(linha);
                }

                //Gravar Trailler
                linha = bradescoTrailler(cnab.Trailler);
                file.WriteLine(linha);

                // Close flushes the buffered lines before the name is returned, and the Dispose in
                // the finally adds nothing after it. If a write throws, the finally still closes
                // the stream and the lines already written stay on disk.
                file.Close();
                return nomeArq;
            }
            catch
            {
                // Rethrows the exception unchanged; the finally runs either way.
                throw;
            }
            finally
            {
                if (file != null)
                    file.Dispose();
            }
        }

        private static string bradescoHeader(Cnab400Header c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 2, c.CodRemessa);
            linha = Tool.inserirString(linha, 3, 9, c.LitTransmissao);
            linha = Tool.inserirString(linha, 10, 11, c.CodServico);
            linha = Tool.inserirString(linha, 12, 26, c.LitServico);
            // PadLeft only fills up to 20 characters; a longer CodTransmissao is passed whole, and
            // a null one throws.
            linha = Tool.inserirString(linha, 27, 46, c.CodTransmissao.PadLeft(20, '0'));
            linha = Tool.inserirString(linha, 47, 76, c.NomeCedente.ToUpper());
            linha = Tool.inserirString(linha, 77, 79, c.CodBanco);
            linha = Tool.inserirString(linha, 80, 94, c.NomeBanco);
            linha = Tool.inserirString(linha, 95, 100, c.DataGravacao, "ddMMyy");
            linha = Tool.inserirString(linha, 101, 108, string.Empty);
            linha = Tool.inserirString(linha, 109, 110, c.IdentificacaoSistema);
            linha = Tool.inserirString(linha, 111, 117, c.NumRemessa);
            linha = Tool.inserirString(linha, 118, 394, String.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// Builds one detail line. Positions 2-21 and several later ranges receive the literal 0.
        /// ValDesconto is written twice, at 83-92 and again at 180-192.
        /// </summary>
        private static string bradescoMovimento(Cnab400Movimento c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 6, 0);
            linha = Tool.inserirString(linha, 7, 7, 0);
            linha = Tool.inserirString(linha, 8, 12, 0);
            linha = Tool.inserirString(linha, 13, 19, 0);
            linha = Tool.inserirString(linha, 20, 20, 0);
            linha = Tool.inserirString(linha, 21, 21, 0);
            // The carteira is written here as an integer, but the raw string is what feeds the
            // check digit at 82.
            linha = Tool.inserirString(linha, 22, 24, c.CodCarteira.toInt());
            linha = Tool.inserirString(linha, 25, 29, c.CodAgenciaBeneficiario);
            linha = Tool.inserirString(linha, 30, 36, c.ContaCorrenteBeneficiario);
            linha = Tool.inserirString(linha, 37, 37, c.DigitoContaCorrenteBeneficiario);
            linha = Tool.inserirString(linha, 38, 62, c.NumControleParticipante);
            linha = Tool.inserirString(linha, 63, 65, 0);
            linha = Tool.inserirString(linha, 66, 66, c.InfMulta);
            linha = Tool.inserirString(linha, 67, 70, c.PercentMulta, 2);
            linha = Tool.inserirString(linha, 71, 81, c.NossoNumero);
            // The digit is computed over the carteira together with the 11-digit number, so a
            // change to either one changes it.
            linha = Tool.inserirString(linha, 82, 82, mod11BradescoNossoNumero(c.CodCarteira, c.NossoNumero));
            linha = Tool.inserirString(linha, 83, 92, c.ValDesconto, 2);
            linha = Tool.inserirString(linha, 93, 93, c.Emitente);
            linha = Tool.inserirString(linha, 94, 94, String.Empty);
            linha = Tool.inserirString(linha, 95, 104, String.Empty);
            linha = Tool.inserirString(linha, 105, 105, String.Empty);
            linha = Tool.inserirString(linha, 106, 106, 2);
            linha = Tool.inserirString(linha, 107, 108, String.Empty);
            linha = Tool.inserirString(linha, 109, 110, c.CodOcorrencia);
            linha = Tool.inserirString(linha, 111, 120, c.SeuNumero);
            linha = Tool.inserirString(linha, 121, 126, c.DataVencimentoTitulo, "ddMMyy");
            linha = Tool.inserirString(linha, 127, 139, c.ValTituloMoedaCorrente, 2);
            linha = Tool.inserirString(linha, 140, 142, 0);
            linha = Tool.inserirString(linha, 143, 147, 0);
            linha = Tool.inserirString(linha, 148, 149, c.EspecieDocumento);
            linha = Tool.inserirString(linha, 150, 150, "N");
            linha = Tool.inserirString(linha, 151, 156, c.DataEmissaoTitulo, "ddMMyy");
            linha = Tool.inserirString(linha, 157, 158, c.PrimeiraInstrucaoCobranca);
            linha = Tool.inserirString(linha, 159, 160, c.SegundaInstrucaoCobranca);
            linha = Tool.inserirString(linha, 161, 173, c.ValMoraDia, 2);
            linha = Tool.inserirString(linha, 174, 179, c.DataLimiteDesconto, "ddMMyy");
            linha = Tool.inserirString(linha, 180, 192, c.ValDesconto, 2);
            linha = Tool.inserirString(linha, 193, 205, c.ValIOF, 2);
            linha = Tool.inserirString(linha, 206, 218, c.ValAbatimento, 2);
            linha = Tool.inserirString(linha, 219, 220, c.TipoInscSacado);
            // CpfSacado and NomeSacado are used directly, so a null value in either throws here.
            linha = Tool.inserirString(linha, 221, 234, c.CpfSacado.PadLeft(14, '0'));
            linha = Tool.inserirString(linha, 235, 274, c.NomeSacado.ToUpper());
            // string.Join treats a null part as empty, so a missing part leaves an extra space
            // instead of throwing. Example: "RUA A", null, "X", "SP" joins to "RUA A  X SP".
            string end = string.Join(" ", new string[] { c.EndSacado, c.BairroSacado, c.MunicipioSacado, c.UfSacado });
            linha = Tool.inserirString(linha, 275, 314, end.ToUpper());
            linha = Tool.inserirString(linha, 315, 326, string.Empty);
            linha = Tool.inserirString(linha, 327, 331, c.CepSacado);
            linha = Tool.inserirString(linha, 332, 334, c.ComplCepSacado);
            linha = Tool.inserirString(linha, 335, 394, string.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// The trailer carries only the record code at 1 and the sequence number at 395-400.
        /// </summary>
        private static string bradescoTrailler(Cnab400Trailler c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 394, String.Empty);
            linha = Tool.inserirString(linha,395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// Computes a modulo-11 digit over the carteira, left-padded to 2, joined to the number
        /// padded to 11 digits. Digits are read right to left with weights 2 through 7, restarting
        /// at 2. Example: carteira "9" and number 1 give "0900000000001". The 1 takes weight 2 and
        /// the 9 takes weight 7, so soma is 65; 65 % 11 is 10, and the digit is 11 - 10 = 1.
        /// </summary>
        private static string mod11BradescoNossoNumero(string carteira, long nossoNumero)
        {
            int soma = 0, resto = 0, peso = 2;
            // D11 pads but never cuts. A number longer than 11 digits, or a carteira longer than 2
            // characters, lengthens the string. A negative number adds a minus sign that
            // Convert.ToInt32 rejects, as it does any non-digit in the carteira.
            string nossoNumeroCarteira = carteira.PadLeft(2, '0') + nossoNumero.ToString("D11");

            for (int i = nossoNumeroCarteira.Length; i >= 1; i--)
            {
                int num = Convert.ToInt32(nossoNumeroCarteira.Substring(i - 1, 1));
                soma += num * peso;
                peso++;
                if (peso > 7)
                    peso = 2;
            }
            // A remainder of 0 makes resto 11 and maps to "0", and a remainder of 1 makes 10 and
            // maps to "P". Remainders 2 to 10 give the digits 9 down to 1.
            resto = 11 - (soma % 11);

            if (resto == 11) return "0";
            else if (resto == 10) return "P";
            else return resto.ToString();
        }
    }
}

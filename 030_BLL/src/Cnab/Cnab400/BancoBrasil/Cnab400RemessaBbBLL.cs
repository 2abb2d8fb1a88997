/*
 * Builds a Banco do Brasil CNAB 400 remittance file from a Cnab400Layout, writing one header line,
 * one line per movement and one trailer line, each exactly 400 characters. processarArquivoBb
 * opens the output file and calls the three private formatters in that order. Each formatter
 * starts from 400 spaces and places its fields with Tool.inserirString at fixed column ranges. The
 * start and end arguments read as 1-based inclusive columns that together cover 1 to 400 with no
 * gaps, so moving one field means adjusting its neighbours. Sequence numbers are not computed
 * here; each record's NumSeqRegistro is written as it arrives on the layout objects.
 */
using Entity.Cnab.Cnab400;
using System;
using System.IO;
using System.Text;
using Util;

namespace BLL.Cnab.Cnab400.BancoBrasil
{
    /// <summary>
    /// Classe responsável pela escrita do arquivo de Remessa para o Banco do Brasil.
    /// Métodos:
    /// - processarArquivoBb
    /// - bancoBrasilHeader
    /// - bancoBrasilMovimento
    /// - bancoBrasilTrailler
    /// </summary>
    public class Cnab400RemessaBbBLL
    {
        /// <summary>
        /// Writes the file into the folder caminho and returns only the timestamp, so the caller
        /// finds the file at caminho\&lt;timestamp&gt;.REM.
        /// </summary>
        public static string processarArquivoBb(Cnab400Layout cnab, string caminho)
        {
            // yyMMddHHmmss gives a 12-digit name with one-second resolution. Because the file is
            // opened with FileMode.Create, a second call in the same second into the same folder
            // replaces the earlier file.
            string data = DateTime.Now.ToString("yyMMddHHmmss");

            try
            {
                string linha;
                // ISO-8859-1 stores one byte per character, so each 400-character line takes 400
                // bytes plus the writer's NewLine, accented names included.
                Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
                using (StreamWriter streamWriter = new StreamWriter(new FileStream(caminho + "\\" + data + ".REM", FileMode.Create, FileAccess.ReadWrite), encoding))
                {

                linha = bancoBrasilHeader(cnab.Header);
                streamWriter.WriteLine(linha);

                foreach (Cnab400Movimento c in cnab.Movimentos)
                {
                    // This sets the value on the caller's own movement objects before formatting,
                    // so columns 159-160 of every detail line carry 7, and the objects still hold
                    // 7 after the call.
                    c.SegundaInstrucaoCobranca = 7;
                    // Lines are written in the enumeration order of cnab.Movimentos;
                    // NumSeqRegistro is not renumbered to match that order.
                    linha = bancoBrasilMovimento(c);
                    streamWriter.WriteLine(linha);
                }

                linha = bancoBrasilTrailler(cnab.Trailler);
                streamWriter.WriteLine(linha);

                // If any step above throws, the using block still closes the writer and its
                // stream. The catch only rethrows.
                streamWriter.Close();
                }

                return data;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Header record: bank, agency, account, company name, recording date and remittance
        /// number, with blank filler ranges between them.
        /// </summary>
        private static string bancoBrasilHeader(Cnab400Header c)
        {
            string linha;

            linha = new string(' ', 400);
            // Example of the column scheme: (1, 1) is one character, and (395, 400) is the
            // six-character sequence field that ends every record.
            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 2, c.CodRemessa);
            linha = Tool.inserirString(linha, 3, 9, c.LitTransmissao);
            linha = Tool.inserirString(linha, 10, 11, c.CodServico);
            linha = Tool.inserirString(linha, 12, 19, c.LitServico);
            linha = Tool.inserirString(linha, 20, 26, string.Empty);
            linha = Tool.inserirString(linha, 27, 30, c.CodAgenciaCedente);
            linha = Tool.inserirString(linha, 31, 31, c.DigitoAgenciaCedente);
            linha = Tool.inserirString(linha, 32, 39, c.ContaCorrenteCedente);
            linha = Tool.inserirString(linha, 40, 40, c.DigitoContaCorrenteCedente);
            // Columns 41-46 always get zero, whatever the header holds.
            linha = Tool.inserirString(linha, 41, 46, 0);
            linha = Tool.inserirString(linha, 47, 76, c.NomeCedente);
            linha = Tool.inserirString(linha, 77, 79, c.CodBanco);
            linha = Tool.inserirString(linha, 80, 94, c.NomeBanco);
            // DataGravacao is formatted here as ddMMyy, six characters that exactly fill columns
            // 95-100.
            linha = Tool.inserirString(linha, 95, 100, (c.DataGravacao.ToString("ddMMyy")));
            linha = Tool.inserirString(linha, 101, 107, c.NumRemessa);
            linha = Tool.inserirString(linha, 108, 129, string.Empty);
            linha = Tool.inserirString(linha, 130, 136, c.CodCedenteLider);
            linha = Tool.inserirString(linha, 137, 394, string.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);
            return linha;
        }

        /// <summary>
        /// Detail record for one boleto. The record type in column 1 is the literal "7", not a
        /// value taken from the movement.
        /// </summary>
        private static string bancoBrasilMovimento(Cnab400Movimento c)
        {
            string linha = new string(' ', 400);
            linha = Tool.inserirString(linha, 1, 1, "7");
            linha = Tool.inserirString(linha, 2, 3, c.TipoInscCedente);
            // An 11-digit CPF gets three leading zeros to fill the 14 columns 4-17. A null
            // CnpjCpfCedente throws NullReferenceException here, and the exception leaves
            // processarArquivoBb with the file only partly written.
            linha = Tool.inserirString(linha, 4, 17, c.CnpjCpfCedente.PadLeft(14, '0'));
            linha = Tool.inserirString(linha, 18, 21, c.CodAgenciaBeneficiario);
            linha = Tool.inserirString(linha, 22, 22, c.DigitoAgenciaBeneficiario);
            linha = Tool.inserirString(linha, 23, 30, c.ContaCorrenteBeneficiario);
            linha = Tool.inserirString(linha, 31, 31, c.DigitoContaCorrenteBeneficiario);
            linha = Tool.inserirString(linha, 32, 38, c.CodCedente);
            linha = Tool.inserirString(linha, 39, 63, c.NumControleParticipante);
            // CodCedente is written twice, at 32-38 and again at 64-70.
            linha = Tool.inserirString(linha, 64, 70, c.CodCedente);
            linha = Tool.inserirString(linha, 71, 80, c.NossoNumero);
            linha = Tool.inserirString(linha, 81, 82, 0);
            linha = Tool.inserirString(linha, 83, 84, 0);
            linha = Tool.inserirString(linha, 85, 87, string.Empty);
            linha = Tool.inserirString(linha, 88, 88, string.Empty);
            linha = Tool.inserirString(linha, 89, 91, string.Empty);
            linha = Tool.inserirString(linha, 92, 94, c.DigitoCarteira);
            linha = Tool.inserirString(linha, 95, 95, 0);
            linha = Tool.inserirString(linha, 96, 101, 0);
            linha = Tool.inserirString(linha, 102, 106, string.Empty);
            linha = Tool.inserirString(linha, 107, 108, c.CodCarteira);
            linha = Tool.inserirString(linha, 109, 110, c.CodOcorrencia);
            linha = Tool.inserirString(linha, 111, 120, c.SeuNumero);
            linha = Tool.inserirString(linha, 121, 126, c.DataVencimentoTitulo, "ddMMyy", false);
            // This overload takes a decimal and a count of decimal places (2), and fills 13
            // columns.
            linha = Tool.inserirString(linha, 127, 139, c.ValTituloMoedaCorrente, 2, false);
            linha = Tool.inserirString(linha, 140, 142, c.NumBanco);
            linha = Tool.inserirString(linha, 143, 146, 0);
            linha = Tool.inserirString(linha, 147, 147, string.Empty);
            linha = Tool.inserirString(linha, 148, 149, c.EspecieDocumento);
            linha = Tool.inserirString(linha, 150, 150, c.TipoAceite);
            linha = Tool.inserirString(linha, 151, 156, c.DataEmissaoTitulo, "ddMMyy", false);
            linha = Tool.inserirString(linha, 157, 158, c.PrimeiraInstrucaoCobranca);
            // Carries the 7 assigned in processarArquivoBb.
            linha = Tool.inserirString(linha, 159, 160, c.SegundaInstrucaoCobranca);
            // Columns 161-173 always receive a zero amount with two decimals, whatever the
            // movement holds.
            linha = Tool.inserirString(linha, 161, 173, 0m, 2, false);

            linha = Tool.inserirString(linha, 174, 179, c.DataLimiteDesconto, "ddMMyy", false);
            linha = Tool.inserirString(linha, 180, 192, c.ValDesconto, 2, false);
            linha = Tool.inserirString(linha, 193, 205, c.ValIOF, 2, false);
            linha = Tool.inserirString(linha, 206, 218, c.ValAbatimento, 2, false);
            linha = Tool.inserirString(linha, 219, 220, c.TipoInscSacado);

            // The payer's document is zero-padded to 14 in the same way, so a null CpfSacado also
            // throws.
            linha = Tool.inserirString(linha, 221, 234, c.CpfSacado.PadLeft(14, '0'));
            linha = Tool.inserirString(linha, 235, 271, c.NomeSacado);
            linha = Tool.inserirString(linha, 272, 274, string.Empty);
            linha = Tool.inserirString(linha, 275, 314, c.EndSacado);
            linha = Tool.inserirString(linha, 315, 326, c.BairroSacado);
            linha = Tool.inserirString(linha, 327, 331, c.CepSacado);
            linha = Tool.inserirString(linha, 332, 334, c.ComplCepSacado);
            linha = Tool.inserirString(linha, 335, 349, c.MunicipioSacado);
            linha = Tool.inserirString(linha, 350, 351, c.UfSacado);
            linha = Tool.inserirString(linha, 352, 391, string.Empty);
            linha = Tool.inserirString(linha, 392, 393, c.DiasProtesto);
            linha = Tool.inserirString(linha, 394, 394, string.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);
            return linha;
        }

        /// <summary>
        /// The trailer holds only the record code and the sequence number; columns 2-394 are blank
        /// filler.
        /// </summary>
        private static string bancoBrasilTrailler(Cnab400Trailler c)
        {
            string linha;
            linha = new string(' ', 400);
            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 394, string.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);
            return linha;
        }
    }
}

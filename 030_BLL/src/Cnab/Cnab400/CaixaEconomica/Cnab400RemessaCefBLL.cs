/*
 * Writes a Caixa Econômica Federal CNAB 400 remittance file in the same header, detail and trailer
 * order as the Bradesco writer, and returns the file name. processarArquivoCef stamps each
 * movement's UnidValorMoeda with "1", then cefMovimento formats the movement into a 400-character
 * line through Tool.inserirString. Unlike the Bradesco detail, this one carries the company's tax
 * id and code and splits the payer's address into separate fields. It also places fine data near
 * the end of the record.
 */
using System;
using System.IO;
using Entity.Cnab.Cnab400;
using Util;
using Util.Extensions;

namespace BLL.Cnab.Cnab400.CaixaEconomica
{
    public class Cnab400RemessaCefBLL
    {
        public static string processarArquivoCef(Cnab400Layout cnab, string caminho)
        {
            // The name goes down to the second (yyMMddHHmmss), so two runs in the same second
            // produce the same path, and FileMode.Create replaces the first file.
            string nomeArq = DateTime.Now.ToString("yyMMddHHmmss");
            // Criar o arquivo
            StreamWriter file = new StreamWriter(new FileStream(caminho + "\\" + nomeArq + ".REM", FileMode.Create, FileAccess.ReadWrite));
            // The writer is created before this try, so a failure while opening the file
            // propagates without reaching the finally. No encoding is passed, so StreamWriter
            // writes UTF-8 without a byte order mark, unlike the Encoding.Default used by the
            // Bradesco and Itaú writers.
            try
            {
                string linha;

                // Gravar Header
                linha = cefHeader(cnab.Header);
                file.WriteLine(linha);

                foreach (Cnab400Movimento item in cnab.Movimentos)
                {
                    // This overwrites whatever the caller set, and the value ends up in position
                    // 394 of the detail line.
                    item.UnidValorMoeda = "1"; //identifica que e moeda real
                    linha = cefMovimento(item);
                    file.WriteLine(linha);
                }

                //Gravar Trailler
                linha = cefTrailler(cnab.Trailler);
                file.WriteLine(linha);


                // The finally's Close runs after this return value is computed and flushes the
                // buffer, so the file is complete by the time the caller gets the name.
                return nomeArq;
            }
            catch
            {
                throw;
            }
            finally
            {
                file.Close();
            }
        }

        /// <summary>
        /// The header places the agency at 27-30 and the company code at 31-37. The recording date
        /// is formatted to ddMMyy with ToString here, not through an inserirString overload, and
        /// the remittance number sits at 390-394.
        /// </summary>
        private static string cefHeader(Cnab400Header c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 2, c.CodRemessa);
            linha = Tool.inserirString(linha, 3, 9, c.LitTransmissao);
            linha = Tool.inserirString(linha, 10, 11, c.CodServico);
            linha = Tool.inserirString(linha, 12, 26, c.LitServico);
            linha = Tool.inserirString(linha, 27, 30, c.CodAgenciaCedente);
            linha = Tool.inserirString(linha, 31, 37, c.CodCedente);
            linha = Tool.inserirString(linha, 38, 46, String.Empty);
            linha = Tool.inserirString(linha, 47, 76, c.NomeCedente);
            linha = Tool.inserirString(linha, 77, 79, c.CodBanco);
            linha = Tool.inserirString(linha, 80, 94, c.NomeBanco);
            linha = Tool.inserirString(linha, 95, 100, c.DataGravacao.ToString("ddMMyy"));
            linha = Tool.inserirString(linha, 101, 103, "007"); //001 para Cobranças Sem Registro e 007 para Cobranças Registradas
            linha = Tool.inserirString(linha, 104, 389, String.Empty);
            linha = Tool.inserirString(linha, 390, 394, c.NumRemessa);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// Fills one detail line. SeuNumero is written twice, at 32-56 and 111-120, and
        /// DataCobrancaMulta twice, at 78-83 and 352-357. Fixed values go at 57-58 ("14"), 84 (the
        /// Isento discount type), 390-391 (0) and 392-393 (90).
        /// </summary>
        private static string cefMovimento(Cnab400Movimento c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 3, c.TipoInscCedente);
            // PadLeft only fills up to 14 characters; a longer value passes whole and a null one
            // throws.
            linha = Tool.inserirString(linha, 4, 17, c.CnpjCpfCedente.PadLeft(14, '0'));
            linha = Tool.inserirString(linha, 18, 20, 0);
            linha = Tool.inserirString(linha, 21, 27, c.CodCedente);
            linha = Tool.inserirString(linha, 28, 28, c.Emitente);
            linha = Tool.inserirString(linha, 29, 29, 0);
            linha = Tool.inserirString(linha, 30, 31, 0);
            linha = Tool.inserirString(linha, 32, 56, c.SeuNumero);
            linha = Tool.inserirString(linha, 57, 58, "14");
            linha = Tool.inserirString(linha, 59, 73, c.NossoNumero);
            linha = Tool.inserirString(linha, 74, 75, string.Empty);
            linha = Tool.inserirString(linha, 76, 76, string.Empty);
            linha = Tool.inserirString(linha, 77, 77, string.Empty);
            linha = Tool.inserirString(linha, 78, 83, c.DataCobrancaMulta, "ddMMyy");
            linha = Tool.inserirString(linha, 84, 84, TipoDescontoCef.Isento.toInt());
            linha = Tool.inserirString(linha, 85, 106, String.Empty);
            linha = Tool.inserirString(linha, 107, 108, c.CodCarteiraRemessa);
            linha = Tool.inserirString(linha, 109, 110, c.CodOcorrencia);
            linha = Tool.inserirString(linha, 111, 120, c.SeuNumero);
            linha = Tool.inserirString(linha, 121, 126, c.DataVencimentoTitulo, "ddMMyy");
            linha = Tool.inserirString(linha, 127, 139, c.ValTituloMoedaCorrente, 2);
            linha = Tool.inserirString(linha, 140, 142, c.NumBanco);
            linha = Tool.inserirString(linha, 143, 147, 0);
            linha = Tool.inserirString(linha, 148, 149, c.EspecieDocumento);
            linha = Tool.inserirString(linha, 150, 150, c.TipoAceite);
            linha = Tool.inserirString(linha, 151, 156, c.DataEmissaoTitulo, "ddMMyy");
            linha = Tool.inserirString(linha, 157, 158, c.PrimeiraInstrucaoCobranca);
            linha = Tool.inserirString(linha, 159, 160, c.SegundaInstrucaoCobranca);
            linha = Tool.inserirString(linha, 161, 173, c.ValMoraDia, 2);
            linha = Tool.inserirString(linha, 174, 179, c.DataLimiteDesconto, "ddMMyy");
            linha = Tool.inserirString(linha, 180, 192, c.ValDesconto, 2);
            linha = Tool.inserirString(linha, 193, 205, c.ValIOF, 2);
            linha = Tool.inserirString(linha, 206, 218, c.ValAbatimento, 2);
            linha = Tool.inserirString(linha, 219, 220, c.TipoInscSacado);
            linha = Tool.inserirString(linha, 221, 234, c.CpfSacado.PadLeft(14, '0'));
            // Name, address, neighbourhood, city, state and sacador name are upper-cased, so a
            // null value in any of them throws. The CEP complement and the state also go through
            // removeCaracteresEspeciais first.
            linha = Tool.inserirString(linha, 235, 274, c.NomeSacado.ToUpper());
            linha = Tool.inserirString(linha, 275, 314, c.EndSacado.ToUpper());
            linha = Tool.inserirString(linha, 315, 326, c.BairroSacado.ToUpper());
            linha = Tool.inserirString(linha, 327, 331, c.CepSacado);
            linha = Tool.inserirString(linha, 332, 334, c.ComplCepSacado.removeCaracteresEspeciais().ToUpper());
            linha = Tool.inserirString(linha, 335, 349, c.MunicipioSacado.ToUpper());
            linha = Tool.inserirString(linha, 350, 351, c.UfSacado.removeCaracteresEspeciais().ToUpper());
            linha = Tool.inserirString(linha, 352, 357, c.DataCobrancaMulta, "ddMMyy");
            linha = Tool.inserirString(linha, 358, 367, c.ValorMulta, 2);
            linha = Tool.inserirString(linha, 368, 389, c.NomeSacador.ToUpper());
            linha = Tool.inserirString(linha, 390, 391, 0);
            linha = Tool.inserirString(linha, 392, 393, 90);
            linha = Tool.inserirString(linha, 394, 394, c.UnidValorMoeda);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// The trailer carries only the record code and the caller's sequence number.
        /// </summary>
        private static string cefTrailler(Cnab400Trailler c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 394, String.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }
    }
}

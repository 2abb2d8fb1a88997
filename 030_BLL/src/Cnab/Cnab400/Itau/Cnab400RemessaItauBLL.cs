/*
 * Writes an Itaú CNAB 400 remittance file and returns its name. The file holds a header, then for
 * each movement a detail line immediately followed by a fine (multa) line, then a trailer. Before
 * formatting, processarArquivoItau stamps every movement with UnidValorMoeda "00" and InfMulta
 * "2", and sets its Cnab400Multa.CodMulta to "2". Each line is a 400-character string filled
 * through Tool.inserirString. Sequence numbers, including the one on each fine line, come from the
 * caller's objects.
 */
using System;
using System.IO;
using System.Text;
using Entity.Cnab.Cnab400;
using Entity.Cnab;
using Util;
using Util.Extensions;

namespace BLL.Cnab.Cnab400.Itau
{
    public class Cnab400RemessaItauBLL
    {
        public static string processarArquivoItau(Cnab400Layout cnab, string caminho)
        {
            // The name has hour resolution, so runs within the same hour share a name, and
            // FileMode.Create replaces the earlier file.
            string nomeArq = DateTime.Now.ToString("yyMMddHH");
            // Criar o arquivo
            StreamWriter file = new StreamWriter(new FileStream(caminho + "\\" + nomeArq + ".REM", FileMode.Create, FileAccess.ReadWrite), Encoding.Default);
            // The writer is opened with Encoding.Default before this try. The finally closes it
            // whether or not a write throws, but if opening itself fails, the exception propagates
            // directly.
            try
            {
                string linha;

                // Gravar Header
                linha = itauHeader(cnab.Header);
                file.WriteLine(linha);
                // A list of N items yields 2N + 2 lines; with no items, only the header and the
                // trailer are written.
                foreach (Cnab400Movimento item in cnab.Movimentos)
                {
                    item.UnidValorMoeda = "00";  // identifica que e moeda real;
                    item.InfMulta = "2";
                    // Every item needs a Cnab400Multa, or this line throws a
                    // NullReferenceException.
                    item.Cnab400Multa.CodMulta = "2";

                    linha = itauMovimento(item);
                    file.WriteLine(linha);
                    // Written right after its detail line, so each fine record sits next to the
                    // title it belongs to.
                    linha = itauMulta(item.Cnab400Multa);
                    file.WriteLine(linha);
                }

                //Gravar Trailler
                linha = itauTrailler(cnab.Trailler);
                file.WriteLine(linha);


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
        /// The header places the agency at 27-30, a literal 0 at 31-32, the account at 33-37 and
        /// its digit at 38. Positions 101-394 receive only an empty string.
        /// </summary>
        private static string itauHeader(Cnab400Header c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 2, c.CodRemessa);
            linha = Tool.inserirString(linha, 3, 9, c.LitTransmissao);
            linha = Tool.inserirString(linha, 10, 11, c.CodServico);
            linha = Tool.inserirString(linha, 12, 26, c.LitServico);
            linha = Tool.inserirString(linha, 27, 30, c.CodAgenciaCedente);
            linha = Tool.inserirString(linha, 31, 32, 0);
            linha = Tool.inserirString(linha, 33, 37, c.ContaCorrenteCedente);
            linha = Tool.inserirString(linha, 38, 38, c.DigitoContaCorrenteCedente);
            linha = Tool.inserirString(linha, 39, 46, String.Empty);
            linha = Tool.inserirString(linha, 47, 76, c.NomeCedente);
            linha = Tool.inserirString(linha, 77, 79, c.CodBanco);
            linha = Tool.inserirString(linha, 80, 94, c.NomeBanco);
            linha = Tool.inserirString(linha, 95, 100, c.DataGravacao, "ddMMyy");
            linha = Tool.inserirString(linha, 101, 394, String.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// The beneficiary agency at 18-21 and the account at 24-28 match where
        /// Cnab400RetornoItauBLL reads them back. NossoNumero occupies only 63-70, and
        /// ValOutraMoeda is passed with 5 instead of the 2 used for the other amounts.
        /// </summary>
        private static string itauMovimento(Cnab400Movimento c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 3, c.TipoInscCedente);
            linha = Tool.inserirString(linha, 4, 17, c.CnpjCpfCedente.PadLeft(14, '0'));
            linha = Tool.inserirString(linha, 18, 21, c.CodAgenciaBeneficiario);
            linha = Tool.inserirString(linha, 22, 23, 0);
            linha = Tool.inserirString(linha, 24, 28, c.ContaCorrenteBeneficiario);
            linha = Tool.inserirString(linha, 29, 29, c.DigitoContaCorrenteBeneficiario);
            linha = Tool.inserirString(linha, 30, 33, String.Empty);
            linha = Tool.inserirString(linha, 34, 37, 0);
            linha = Tool.inserirString(linha, 38, 62, c.NumControleParticipante);
            linha = Tool.inserirString(linha, 63, 70, c.NossoNumero);
            linha = Tool.inserirString(linha, 71, 83, c.ValOutraMoeda, 5);
            linha = Tool.inserirString(linha, 84, 86, c.CodCarteira);
            linha = Tool.inserirString(linha, 87, 107, String.Empty);
            linha = Tool.inserirString(linha, 108, 108, c.CodCarteiraRemessa);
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
            // Unlike the Bradesco and Caixa writers, the payer's name, address, neighbourhood and
            // city are written without upper-casing.
            linha = Tool.inserirString(linha, 235, 274, c.NomeSacado);
            linha = Tool.inserirString(linha, 275, 314, c.EndSacado);
            linha = Tool.inserirString(linha, 315, 326, c.BairroSacado);
            // The CEP and its complement are concatenated into one 8-position field, and a null
            // part concatenates as empty.
            linha = Tool.inserirString(linha, 327, 334, c.CepSacado + c.ComplCepSacado);
            linha = Tool.inserirString(linha, 335, 349, c.MunicipioSacado);
            linha = Tool.inserirString(linha, 350, 351, c.UfSacado);
            linha = Tool.inserirString(linha, 352, 381, c.NomeSacador);
            linha = Tool.inserirString(linha, 382, 385, String.Empty);
            linha = Tool.inserirString(linha, 386, 391, c.DataCobrancaMulta, "ddMMyy");
            linha = Tool.inserirString(linha, 392, 393, c.DiasProtesto);
            linha = Tool.inserirString(linha, 394, 394, String.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// The fine record places CodMulta at 2, the fine date as eight-digit ddMMyyyy at 3-10, the
        /// percentage at 11-23 and the sequence number at 395-400.
        /// </summary>
        private static string itauMulta(Cnab400Multa c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 2, c.CodMulta);
            linha = Tool.inserirString(linha, 3, 10, c.DataMulta, "ddMMyyyy");
            linha = Tool.inserirString(linha, 11, 23, c.PercentMulta, 2);
            linha = Tool.inserirString(linha, 24, 394, String.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

        /// <summary>
        /// The trailer carries only the record code and the sequence number.
        /// </summary>
        private static string itauTrailler(Cnab400Trailler c)
        {
            string linha = new string(' ', 400);

            linha = Tool.inserirString(linha, 1, 1, c.CodRegistro);
            linha = Tool.inserirString(linha, 2, 394, String.Empty);
            linha = Tool.inserirString(linha, 395, 400, c.NumSeqRegistro);

            return linha;
        }

    }

}

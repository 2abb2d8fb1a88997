/*
 * Tests the Sicoob remittance code in two ways: the slip number's mod-11 check digit is called
 * directly, and a whole remittance is written and read back. The second test builds a layout whose
 * file header, batch header and single P segment share one company object. The P segment also
 * carries an empty Q, R and S chain. The file is written into a new temporary folder and read back
 * in code page 1252, and fixed columns of the file header and the P segment are checked with
 * zero-based Substring offsets.
 */
using System;
using System.IO;
using BLL.Cnab.Cnab240.Sicoob;
using Entity.Cnab.Cnab240;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// The Sicoob CNAB 240 remittance (layout 081): the check digit of the slip's number and the
    /// columns of the file header and the P segment.
    /// </summary>
    public class CnabSicoobTests
    {
        [Fact]
        public void the_slips_check_digit_weights_cooperative_client_and_number_by_3_1_9_7()
        {
            // 3069 + 0000000019 + 0000001 weighted 3,1,9,7 from the left: 3069 gives 9+0+54+63 =
            // 126, the client's 1 and 9 fall on weights 3 and 1 (12), the number's 1 on weight 3
            // (3): 141; 141 mod 11 = 9, digit 11 - 9 = 2.
            Assert.Equal(2, Cnab240RemessaSicoobBLL.mod11SicoobNossoNumero(3069, "19", 1));
            // A remainder of 0 or 1 gives the digit 0: 0000 + 0000000000 + 0000000 sums to 0.
            Assert.Equal(0, Cnab240RemessaSicoobBLL.mod11SicoobNossoNumero(0, "0", 0));
        }

        [Fact]
        public void the_file_header_and_the_p_segment_carry_bank_account_and_slip_in_their_columns()
        {
            // Convenio and DigitoConvenio supply the client 1 and digit 9 that the slip number's
            // check digit takes in.
            var empresa = new Empresa { Nome = "LOJA TESTE", Convenio = "1", DigitoConvenio = 9 };
            empresa.Inscricao = new Inscricao { Tipo = 2, Numero = "12345678000195" };
            empresa.ContaCorrente.Agencia = new Agencia { Codigo = 3069, Dv = "0" };
            empresa.ContaCorrente.Conta = new Conta { Numero = 12345, Dv = "6" };
            var cnab = new Cnab240LayoutRemessa();
            cnab.Header = new Cnab240Header
            {
                Controle = new Controle { Banco = 756, Lote = 0, Registro = 0 },
                Cnab = string.Empty, Empresa = empresa, NomeBanco = string.Empty, Cnab2 = string.Empty,
                Arquivo = new Arquivo { Codigo = 1, DataHoraGeracao = new DateTime(2024, 3, 5, 14, 30, 0), Sequencia = 7, Layout = 81 },
                ReservadoBanco = string.Empty, ReservadoEmpresa = string.Empty, Cnab3 = string.Empty
            };
            cnab.HeaderLote.Empresa = empresa;
            cnab.HeaderLote.Controle = new Controle { Banco = 756, Lote = 1, Registro = 1 };

            var p = new Cnab240SegmentoP
            {
                Controle = new Controle { Banco = 756, Lote = 1, Registro = 3 },
                Servico = new Servico { NumRegistro = 1, Segmento = "P", CodMovimento = 1 },
                NumDocumento = "1001",
                DataVencimento = new DateTime(2024, 4, 10),
                ValorTitulo = 150.75m,
                DataEmissao = new DateTime(2024, 3, 5)
            };
            p.ContaCorrente.Agencia = new Agencia { Codigo = 3069, Dv = "0" };
            p.ContaCorrente.Conta = new Conta { Numero = 12345, Dv = "6" };
            p.Empresa = empresa;
            p.NossoNumero = new NossoNumero { NumTitulo = 1, Parcela = 1, Modalidade = 1, TipoFormulario = 4, Espaco = string.Empty };
            p.Cnab240SegmentoQ = new Cnab240SegmentoQ();
            p.Cnab240SegmentoQ.Cnab240SegmentoR = new Cnab240SegmentoR();
            p.Cnab240SegmentoQ.Cnab240SegmentoR.Cnab240SegmentoS = new Cnab240SegmentoS();
            cnab.Cnab240SegmentoP.Add(p);

            // The GUID in the folder name gives each run its own empty folder.
            var pasta = Path.Combine(Path.GetTempPath(), "cnabsicoob" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            // The returned name has no extension, so the read below appends .REM and joins it to
            // the folder with a backslash.
            string nome = Cnab240RemessaSicoobBLL.processarArquivoSicoob(cnab, pasta);
            var linhas = File.ReadAllLines($"{pasta}\\{nome}.REM", System.Text.Encoding.GetEncoding(1252));

            Assert.Equal(8, linhas.Length);
            Assert.All(linhas, l => Assert.Equal(240, l.Length));

            string header = linhas[0];
            // Substring offsets are zero-based, so Substring(0, 3) covers columns 1 to 3: bank
            // 756, then batch 0000 and record type 0.
            Assert.Equal("756", header.Substring(0, 3));
            Assert.Equal("0000", header.Substring(3, 4));
            Assert.Equal("0", header.Substring(7, 1));
            Assert.Equal("2", header.Substring(17, 1));
            Assert.Equal("12345678000195", header.Substring(18, 14));
            Assert.Equal("SICOOB", header.Substring(102, 30).Trim());
            // The generation date and time are written as ddMMyyyy and HHmmss, so 5 March 2024 at
            // 14:30:00 gives 05032024 and 143000.
            Assert.Equal("05032024", header.Substring(143, 8));
            Assert.Equal("143000", header.Substring(151, 6));

            // The P segment is the third line, after the file header and the batch header.
            string segP = linhas[2];
            Assert.Equal("P", segP.Substring(13, 1));
            // Slip number 1 with its check digit (cooperative 3069, client 1 and digit 9): 000000001 + 2.
            Assert.Equal("0000000012", segP.Substring(37, 10));
            // The due date of 10 April 2024 is written as ddMMyyyy.
            Assert.Equal("10042024", segP.Substring(77, 8));
            // The slip's value is written in cents and zero-padded to 15 digits, so 150.75 gives
            // 15075.
            Assert.Equal("000000000015075", segP.Substring(85, 15));
        }
    }
}

/*
 * Builds a CNAB 240 remittance file for Banco do Brasil from a Cnab240LayoutRemessa and writes it
 * to disk. processarArquivoBancoBrasil opens the output file and calls one private builder per
 * record type in a fixed order: file header, batch header, segments P, Q, R and S for each title,
 * batch trailer, then file trailer. Every builder starts from a 240-space line and places each
 * field with inserirString between the start and end columns it passes. Segment P also calls the
 * mod 11 routine to add a check digit to the nosso número when the agreement number is short
 * enough.
 */
using Entity.Cnab.Cnab240;
using System;
using System.IO;
using System.Text;
using Util;
using Util.Extensions;

namespace BLL.Cnab.Cnab240.BB
{
    /// <summary>
    /// Has no state: every member is static, and the only fields are the two format constants
    /// shared by the builders.
    /// </summary>
    public class Cnab240RemessaBancoBrasilBLL
    {
        /// <summary>
        /// Every date field is written as day, month and four-digit year, filling 8 columns.
        /// </summary>
        private const string formatoData = "ddMMyyyy";
        /// <summary>
        /// Six-column 24-hour time, used only for the generation time in the file header.
        /// </summary>
        private const string formatoHora = "HHmmss";

        /// <summary>
        /// Writes the whole file under caminho and returns only the generated name, without the
        /// folder or the .REM extension, so a caller must add both back to find the file. The
        /// header's NomeBanco is overwritten first, so any value the caller set there is lost.
        /// </summary>
        public static string processarArquivoBancoBrasil(Cnab240LayoutRemessa cnab, string caminho)
        {
            cnab.Header.NomeBanco = "BANCO DO BRASIL S.A.";
            // The name is the current local time as yyMMddHHmmss, twelve digits. Two calls in the
            // same second produce the same name, and FileMode.Create then replaces the earlier
            // file.
            var nomeArquivo = DateTime.Now.ToString("yyMMddHHmmss");
            // Code page 1252 uses one byte per character, so each 240-character record stays 240
            // bytes plus the line break.
            Encoding enc = Encoding.GetEncoding(1252);
            var streamWriter = new StreamWriter(new FileStream($"{caminho}\\{nomeArquivo}.REM", 
                FileMode.Create, FileAccess.ReadWrite), enc);
            try
            {
            string retorno = bancoBrasilHeader(cnab.Header);
            streamWriter.WriteLine(retorno);

            retorno = bancoBrasilHeaderLote(cnab.HeaderLote);
            streamWriter.WriteLine(retorno);

            // Each title yields four lines in P, Q, R, S order. Q is reached through P, R through
            // Q and S through R, so a null link throws here and leaves the file partly written.
            // The P record's Desconto is handed to the R builder, which derives the second and
            // third discount entries from it.
            foreach (var reg in cnab.Cnab240SegmentoP)
            {
                retorno = bancoBrasilSegmentoP(reg);
                streamWriter.WriteLine(retorno);
                retorno = bancoBrasilSegmentoQ(reg.Cnab240SegmentoQ);
                streamWriter.WriteLine(retorno);
                retorno = bancoBrasilSegmentoR(reg.Cnab240SegmentoQ.Cnab240SegmentoR, reg.Desconto);
                streamWriter.WriteLine(retorno);
                retorno = bancoBrasilSegmentoS(reg.Cnab240SegmentoQ.Cnab240SegmentoR.Cnab240SegmentoS);
                streamWriter.WriteLine(retorno);
            }

            // The batch and file trailer counts are written exactly as the layout supplies them,
            // because nothing here counts the lines written. With N titles, the batch holds 4N
            // detail lines plus its own header and trailer.
            retorno = bancoBrasilTraillerLote(cnab.TraillerLote);
            streamWriter.WriteLine(retorno);

            retorno = bancoBrasilTrailler(cnab.Trailler);
            streamWriter.WriteLine(retorno);
            }
            finally
            {
                // The writer is closed on every path; an exception in any builder above leaves the
                // file partly written.
                streamWriter.Close();
            }

            // The name is returned only after the finally block has closed the writer, so the file
            // is complete when the caller receives it.
            return nomeArquivo;
        }

        /// <summary>
        /// File header record. The agreement number is inserted through toInt, so it is written as
        /// an integer and not as the raw string.
        /// </summary>
        private static string bancoBrasilHeader(Cnab240Header reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 17, reg.Cnab);
            retorno = retorno.inserirString(18, 18, reg.Empresa.Inscricao.Tipo);
            retorno = retorno.inserirString(19, 32, reg.Empresa.Inscricao.Numero);
            retorno = retorno.inserirString(33, 41, reg.Empresa.Convenio.toInt());
            // A fixed literal goes in the four columns after the agreement number. The batch
            // header writes the same literal one column further right.
            retorno = retorno.inserirString(42, 45, "0014");
            retorno = retorno.inserirString(46, 47, reg.Empresa.Carteira);
            retorno = retorno.inserirString(48, 50, reg.Empresa.VariacaoCarteira);
            retorno = retorno.inserirString(51, 52, string.Empty);
            retorno = retorno.inserirString(53, 57, reg.Empresa.ContaCorrente.Agencia.Codigo);
            retorno = retorno.inserirString(58, 58, reg.Empresa.ContaCorrente.Agencia.Dv);
            retorno = retorno.inserirString(59, 70, reg.Empresa.ContaCorrente.Conta.Numero);
            retorno = retorno.inserirString(71, 71, reg.Empresa.ContaCorrente.Conta.Dv);
            retorno = retorno.inserirString(72, 72, "0");
            retorno = retorno.inserirString(73, 102, reg.Empresa.Nome);
            retorno = retorno.inserirString(103, 132, reg.NomeBanco);
            retorno = retorno.inserirString(133, 142, reg.Cnab2);
            retorno = retorno.inserirString(143, 143, reg.Arquivo.Codigo);
            // Date and time both come from DataHoraGeracao, so columns 144-157 hold ddMMyyyy
            // followed by HHmmss of the same moment.
            retorno = retorno.inserirString(144, 151, reg.Arquivo.DataHoraGeracao, formatoData, false);
            retorno = retorno.inserirString(152, 157, reg.Arquivo.DataHoraGeracao, formatoHora, false);
            retorno = retorno.inserirString(158, 163, reg.Arquivo.Sequencia);
            retorno = retorno.inserirString(164, 166, reg.Arquivo.Layout);
            retorno = retorno.inserirString(167, 171, reg.Arquivo.Densidade);
            retorno = retorno.inserirString(172, 191, reg.ReservadoBanco);
            retorno = retorno.inserirString(192, 211, reg.ReservadoEmpresa);
            retorno = retorno.inserirString(212, 240, reg.Cnab3);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Batch header. It repeats the company, agreement and account data of the file header, but
        /// from column 33 on each of those fields sits one column further right. It also adds the
        /// account-level Dv at 73 and two 40-column information texts.
        /// </summary>
        private static string bancoBrasilHeaderLote(Cnab240HeaderLote reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 9, reg.Servico.Operacao);
            retorno = retorno.inserirString(10, 11, reg.Servico.TipoServico);
            retorno = retorno.inserirString(12, 13, reg.Servico.Cnab);
            retorno = retorno.inserirString(14, 16, reg.Servico.LayoutLote);
            retorno = retorno.inserirString(17, 17, reg.Cnab);
            retorno = retorno.inserirString(18, 18, reg.Empresa.Inscricao.Tipo);
            // Here the inscription number is left-padded with zeros to 15 characters to fill
            // 19-33, so a 14-digit number gains one leading 0. The file header inserts it unpadded
            // into the 14 columns 19-32.
            retorno = retorno.inserirString(19, 33, reg.Empresa.Inscricao.Numero.PadLeft(15, '0'));
            retorno = retorno.inserirString(34, 42, reg.Empresa.Convenio.toInt());
            retorno = retorno.inserirString(43, 46, "0014");
            retorno = retorno.inserirString(47, 48, reg.Empresa.Carteira);
            retorno = retorno.inserirString(49, 51, reg.Empresa.VariacaoCarteira);
            retorno = retorno.inserirString(52, 53, string.Empty);
            retorno = retorno.inserirString(54, 58, reg.Empresa.ContaCorrente.Agencia.Codigo);
            retorno = retorno.inserirString(59, 59, reg.Empresa.ContaCorrente.Agencia.Dv);
            retorno = retorno.inserirString(60, 71, reg.Empresa.ContaCorrente.Conta.Numero);
            retorno = retorno.inserirString(72, 72, reg.Empresa.ContaCorrente.Conta.Dv);
            retorno = retorno.inserirString(73, 73, reg.Empresa.ContaCorrente.Dv);
            retorno = retorno.inserirString(74, 103, reg.Empresa.Nome);
            retorno = retorno.inserirString(104, 143, reg.Informacao1);
            retorno = retorno.inserirString(144, 183, reg.Informacao2);
            retorno = retorno.inserirString(184, 191, reg.ControleCobranca.NumRemessaRetorno);
            retorno = retorno.inserirString(192, 199, reg.ControleCobranca.DataGravacao, formatoData, false);
            retorno = retorno.inserirString(200, 207, reg.DataCredito, formatoData, false);
            retorno = retorno.inserirString(208, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Segment P carries the title itself: account, nosso número, document number, due date,
        /// amount, interest, first discount, IOF, rebate, protest and write-off terms. Money fields
        /// use the overload with 2 decimals in 15 columns.
        /// </summary>
        private static string bancoBrasilSegmentoP(Cnab240SegmentoP reg)
        {
            // The check digit is computed over the agreement written as an integer, followed by
            // NumTitulo as text. Agreement 123 with title "45" gives "12345": 5*9 + 4*8 + 3*7 +
            // 2*6 + 1*5 = 115, and 115 mod 11 = 5. The digit is computed before the layout is
            // chosen, and only the two shorter-agreement branches write it.
            var digitoNossoNumero = mod11BancoBrasilNossoNumero(
                $"{reg.Empresa.Convenio.toInt()}{reg.NossoNumero.NumTitulo}");
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 13, reg.Servico.NumRegistro);
            retorno = retorno.inserirString(14, 14, reg.Servico.Segmento);
            retorno = retorno.inserirString(15, 15, reg.Servico.Cnab);
            retorno = retorno.inserirString(16, 17, reg.Servico.CodMovimento);
            retorno = retorno.inserirString(18, 22, reg.ContaCorrente.Agencia.Codigo);
            retorno = retorno.inserirString(23, 23, reg.ContaCorrente.Agencia.Dv);
            retorno = retorno.inserirString(24, 35, reg.ContaCorrente.Conta.Numero);
            retorno = retorno.inserirString(36, 36, reg.ContaCorrente.Conta.Dv);
            retorno = retorno.inserirString(37, 37, reg.ContaCorrente.Dv);
            // Columns 38-57 hold the nosso número, laid out by the size of the agreement. An
            // agreement up to 9999, such as 1234, takes 4 columns, the title number takes 7, the
            // check digit goes at 49, and 50-57 get an empty value.
            if (reg.Empresa.Convenio.toInt() <= 9999)
            {
                retorno = retorno.inserirString(38, 41, reg.Empresa.Convenio.toInt());
                retorno = retorno.inserirString(42, 48, reg.NossoNumero.NumTitulo);
                retorno = retorno.inserirString(49, 49, digitoNossoNumero);
                retorno = retorno.inserirString(50, 57, string.Empty);
            }
            else if (reg.Empresa.Convenio.toInt() <= 999999)
            {
                retorno = retorno.inserirString(38, 43, reg.Empresa.Convenio.toInt());
                retorno = retorno.inserirString(44, 48, reg.NossoNumero.NumTitulo);
                retorno = retorno.inserirString(49, 49, digitoNossoNumero);
                retorno = retorno.inserirString(50, 57, string.Empty);
            }
            else
            {
                // Agreements above 999999, such as 1234567, take 7 columns and the title number
                // takes 10, filling 38-54 with no check digit; 55-57 get an empty value.
                retorno = retorno.inserirString(38, 44, reg.Empresa.Convenio.toInt());
                retorno = retorno.inserirString(45, 54, reg.NossoNumero.NumTitulo);
                retorno = retorno.inserirString(55, 57, string.Empty);
            }

            retorno = retorno.inserirString(58, 58, reg.CaracteristicaCobranca.Carteira);
            retorno = retorno.inserirString(59, 59, reg.CaracteristicaCobranca.Cadastramento);
            retorno = retorno.inserirString(60, 60, reg.CaracteristicaCobranca.Documento);
            retorno = retorno.inserirString(61, 61, reg.CaracteristicaCobranca.EmissaoBoleto);
            retorno = retorno.inserirString(62, 62, reg.CaracteristicaCobranca.DistribBoleto);
            retorno = retorno.inserirString(63, 77, reg.NumDocumento);
            retorno = retorno.inserirString(78, 85, reg.DataVencimento, formatoData, false);
            retorno = retorno.inserirString(86, 100, reg.ValorTitulo, 2, false);
            retorno = retorno.inserirString(101, 105, reg.AgenciaCobradora);
            retorno = retorno.inserirString(106, 106, reg.Dv);
            retorno = retorno.inserirString(107, 108, reg.EspecieTitulo);
            retorno = retorno.inserirString(109, 109, reg.Aceite);
            retorno = retorno.inserirString(110, 117, reg.DataEmissao, formatoData, false);
            // An interest code of zero is replaced by 3; any other code is written as given.
            retorno = retorno.inserirString(118, 118,
                reg.Juros.CodJurosMora.isZero() ? 3 : reg.Juros.CodJurosMora);
            retorno = retorno.inserirString(119, 126, reg.Juros.DataJurosMora, formatoData, false);
            retorno = retorno.inserirString(127, 141, reg.Juros.JurosMora, 2, false);
            // The first discount goes here. Segment R reuses this same Desconto for the code and
            // dates of the second and third discounts.
            retorno = retorno.inserirString(142, 142, reg.Desconto.CodDesconto);
            retorno = retorno.inserirString(143, 150, reg.Desconto.DataDesconto, formatoData, false);
            retorno = retorno.inserirString(151, 165, reg.Desconto.ValorDesconto, 2, false);
            retorno = retorno.inserirString(166, 180, reg.ValorIof, 2, false);
            retorno = retorno.inserirString(181, 195, reg.ValorAbatimento, 2, false);
            retorno = retorno.inserirString(196, 220, reg.UsoBeneficiario);
            retorno = retorno.inserirString(221, 221, reg.CodProtesto);
            retorno = retorno.inserirString(222, 223, reg.PrazoProtesto);
            retorno = retorno.inserirString(224, 224, reg.CodBaixaDevolucao);
            retorno = retorno.inserirString(225, 227, reg.PrazoBaixaDevolucao);
            retorno = retorno.inserirString(228, 229, reg.CodMoeda);
            retorno = retorno.inserirString(230, 239, reg.NumContrato);
            retorno = retorno.inserirString(240, 240, reg.Cnab);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Segment Q holds the payer and the guarantor (sacador/avalista). The payer's inscription
        /// number is zero-padded to 15 characters, as in the batch header, while the guarantor's
        /// number is inserted as given.
        /// </summary>
        private static string bancoBrasilSegmentoQ(Cnab240SegmentoQ reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 13, reg.Servico.NumRegistro);
            retorno = retorno.inserirString(14, 14, reg.Servico.Segmento);
            retorno = retorno.inserirString(15, 15, reg.Servico.Cnab);
            retorno = retorno.inserirString(16, 17, reg.Servico.CodMovimento);
            retorno = retorno.inserirString(18, 18, reg.DadosPagador.TipoInscricao);
            retorno = retorno.inserirString(19, 33, reg.DadosPagador.NumInscricao.PadLeft(15, '0'));
            retorno = retorno.inserirString(34, 73, reg.DadosPagador.Nome);
            retorno = retorno.inserirString(74, 113, reg.DadosPagador.Endereco);
            retorno = retorno.inserirString(114, 128, reg.DadosPagador.Bairro);
            // The postal code is split: Cep fills five columns and SufixoCep the next three.
            retorno = retorno.inserirString(129, 133, reg.DadosPagador.Cep);
            retorno = retorno.inserirString(134, 136, reg.DadosPagador.SufixoCep);
            retorno = retorno.inserirString(137, 151, reg.DadosPagador.Cidade);
            retorno = retorno.inserirString(152, 153, reg.DadosPagador.Uf);
            retorno = retorno.inserirString(154, 154, reg.SacadorAvalista.TipoInscricao);
            retorno = retorno.inserirString(155, 169, reg.SacadorAvalista.NumInscricao);
            retorno = retorno.inserirString(170, 209, reg.SacadorAvalista.Nome);
            retorno = retorno.inserirString(210, 212, reg.CodigoCorrespondenteCompensacao);
            retorno = retorno.inserirString(213, 232, reg.NossoNumeroBancoCorrespondente);
            retorno = retorno.inserirString(233, 240, reg.Cnab);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Segment R carries the second and third discounts, the fine and the debit-account data.
        /// Both discount codes copy the first discount's code from segment P, and both dates are
        /// derived from the first discount date. Only the values come from Desconto2 and Desconto3.
        /// </summary>
        private static string bancoBrasilSegmentoR(Cnab240SegmentoR reg, Desconto desconto)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 13, reg.Servico.NumRegistro);
            retorno = retorno.inserirString(14, 14, reg.Servico.Segmento);
            retorno = retorno.inserirString(15, 15, reg.Servico.Cnab);
            retorno = retorno.inserirString(16, 17, reg.Servico.CodMovimento);
            retorno = retorno.inserirString(18, 18, desconto.CodDesconto);
            // A first discount dated on day 10 gives a second discount date of day 11 here and a
            // third of day 12 at column 43. AddDays rolls over at the end of a month or year.
            retorno = retorno.inserirString(19, 26, desconto.DataDesconto.AddDays(1), formatoData, false);
            retorno = retorno.inserirString(27, 41, reg.Desconto2.ValorDesconto, 2, false);
            retorno = retorno.inserirString(42, 42, desconto.CodDesconto);
            retorno = retorno.inserirString(43, 50, desconto.DataDesconto.AddDays(2), formatoData, false);
            retorno = retorno.inserirString(51, 65, reg.Desconto3.ValorDesconto, 2, false);
            // Multa uses the interest field names: its CodJurosMora, DataJurosMora and JurosMora
            // fill the fine code, fine date and fine value columns.
            retorno = retorno.inserirString(66, 66, reg.Multa.CodJurosMora);
            retorno = retorno.inserirString(67, 74, reg.Multa.DataJurosMora, formatoData, false);
            retorno = retorno.inserirString(75, 89, reg.Multa.JurosMora, 2, false);
            retorno = retorno.inserirString(90, 99, reg.InformacaoPagador);
            retorno = retorno.inserirString(100, 139, reg.Informacao3);
            retorno = retorno.inserirString(140, 179, reg.Informacao4);
            retorno = retorno.inserirString(180, 199, reg.Cnab);
            retorno = retorno.inserirString(200, 207, reg.CodOcorrenciaSacado);
            retorno = retorno.inserirString(208, 210, reg.ContaDebito.Banco);
            retorno = retorno.inserirString(211, 215, reg.ContaDebito.Agencia.Codigo);
            retorno = retorno.inserirString(216, 216, reg.ContaDebito.Agencia.Dv);
            retorno = retorno.inserirString(217, 228, reg.ContaDebito.Conta.Numero);
            retorno = retorno.inserirString(229, 229, reg.ContaDebito.Conta.Dv);
            retorno = retorno.inserirString(230, 230, reg.ContaDebito.Dv);
            retorno = retorno.inserirString(231, 231, reg.IdentEmissaoAvisoDebito);
            retorno = retorno.inserirString(232, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Segment S has two layouts, chosen by TipoImpressao. Primeira or Ultima writes 8 at
        /// column 18, followed by a line number, a 140-column message and a font type. Any other
        /// value writes 0 and five 40-column information texts across 19-218.
        /// </summary>
        private static string bancoBrasilSegmentoS(Cnab240SegmentoS reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 13, reg.Servico.NumRegistro);
            retorno = retorno.inserirString(14, 14, reg.Servico.Segmento);
            retorno = retorno.inserirString(15, 15, reg.Servico.Cnab);
            retorno = retorno.inserirString(16, 17, reg.Servico.CodMovimento);
            if (reg.TipoImpressao.Equals(Cnab240SegmentoS.IdentificadorImpressao.Primeira) ||
                reg.TipoImpressao.Equals(Cnab240SegmentoS.IdentificadorImpressao.Ultima))
            {
                retorno = retorno.inserirString(18, 18, 8);
                retorno = retorno.inserirString(19, 20, reg.NumLinha);
                retorno = retorno.inserirString(21, 160, reg.Mensagem);
                retorno = retorno.inserirString(161, 162, reg.TipoFonte);
                retorno = retorno.inserirString(163, 240, reg.Cnab);
            }
            else
            {
                retorno = retorno.inserirString(18, 18, 0);
                retorno = retorno.inserirString(19, 58, reg.Informacao5);
                retorno = retorno.inserirString(59, 98, reg.Informacao6);
                retorno = retorno.inserirString(99, 138, reg.Informacao7);
                retorno = retorno.inserirString(139, 178, reg.Informacao8);
                retorno = retorno.inserirString(179, 218, reg.Informacao9);
                retorno = retorno.inserirString(219, 240, reg.Cnab);
            }

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Batch trailer. Only the record count at 18-23 carries data, and it is taken as supplied.
        /// </summary>
        private static string bancoBrasilTraillerLote(Cnab240TraillerLote reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 17, reg.Cnab);
            retorno = retorno.inserirString(18, 23, reg.QtdeRegistros);
            retorno = retorno.inserirString(24, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// File trailer. The batch count, record count and reconciliation account count take six
        /// columns each, and all come from Totais as supplied.
        /// </summary>
        private static string bancoBrasilTrailler(Cnab240Trailler reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 17, reg.Cnab);
            retorno = retorno.inserirString(18, 23, reg.Totais.QtdeLotes);
            retorno = retorno.inserirString(24, 29, reg.Totais.QtdeRegistros);
            retorno = retorno.inserirString(30, 35, reg.Totais.QtdeContasConciliacao);
            retorno = retorno.inserirString(36, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Weights 9 down to 2, repeated, are applied from the rightmost digit leftward, and the
        /// digit is the sum mod 11, with 10 written as X. For example "123": 3*9 + 2*8 + 1*7 = 50,
        /// and 50 mod 11 = 6. The weight table repeats for longer inputs, and any non-digit makes
        /// Convert.ToInt32 throw.
        /// </summary>
        private static string mod11BancoBrasilNossoNumero(string seq)
        {
            int[] mult = new[] { 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            int retorno;
            // An empty seq skips the loop, leaving soma at 0, so the result is "0".
            int soma = 0;
            int i = 0;
            // multiplicador walks the string right to left while i counts positions from the
            // right, so the rightmost digit always takes the first weight.
            for (int multiplicador = seq.Length - 1; multiplicador >= 0; multiplicador--)
            {
                int digito = Convert.ToInt32(seq.Substring(multiplicador, 1));
                soma = soma + (digito * mult[i++ % mult.Length]);
            }

            // A remainder of 0 gives the digit 0. Ten is the only remainder that needs two
            // characters, hence the X case.
            retorno = soma % 11;
            if (retorno.Equals(10)) return "X";
            else return retorno.ToString();
        }
    }
}

/*
 * Builds a Sicoob CNAB 240 remittance file as fixed-width text, one 240-column line per record,
 * encoded in code page 1252. processarArquivoSicoob opens the file and writes, in order, the file
 * header, the batch header, four lines per slip (P, then the Q hung on that P, the R hung on that
 * Q and the S hung on that R), the batch trailer and the file trailer. Each private builder starts
 * from a line of 240 spaces and overwrites column ranges with inserirString, then passes the
 * result through replaceCaracteresEspeciaisPorNormal. mod11SicoobNossoNumero supplies the check
 * digit that the P builder stores on the slip before writing it.
 */
using Entity.Cnab.Cnab240;
using System;
using System.IO;
using System.Text;
using Util;
using Util.Extensions;
using static Entity.Cnab.Cnab240.Cnab240SegmentoS;

namespace BLL.Cnab.Cnab240.Sicoob
{
    /// <summary>
    /// Writes the Sicoob remittance file (layout 081) for one batch: file header, batch header,
    /// the P, Q, R and S segments of each slip, batch trailer and file trailer, each line 240
    /// characters.
    /// </summary>
    public class Cnab240RemessaSicoobBLL
    {
        /// <summary>
        /// Eight characters for dates and six for times, matching the widths of every date range
        /// (such as 144-151) and the time range 152-157 below.
        /// </summary>
        private const string formatoData = "ddMMyyyy";
        private const string formatoHora = "HHmmss";

        /// <summary>
        /// Returns the file name (the clock to the second), without folder or extension.
        /// </summary>
        public static string processarArquivoSicoob(Cnab240LayoutRemessa cnab, string caminho)
        {
            // Set on the shared header object before sicoobHeader runs, since that builder writes
            // NomeBanco into columns 103-132.
            cnab.Header.NomeBanco = "SICOOB";
            // The name carries the clock only to the second, and FileMode.Create replaces an
            // existing file, so two calls into the same folder within one second leave only the
            // second file.
            var nomeArquivo = DateTime.Now.ToString("yyMMddHHmmss");
            // The folder and name are joined with a backslash, and the file always gets the .REM
            // extension.
            var streamWriter = new StreamWriter(new FileStream($"{caminho}\\{nomeArquivo}.REM",
                FileMode.Create, FileAccess.ReadWrite), Encoding.GetEncoding(1252));
            // The finally block closes the writer even when a builder throws, so a partly written
            // file can remain in the folder.
            try
            {

            streamWriter.WriteLine(sicoobHeader(cnab.Header));
            streamWriter.WriteLine(sicoobHeaderLote(cnab.HeaderLote));

            // The chain P to Q to R to S is followed with no null checks, so every P entry needs
            // all three linked segments.
            foreach (var reg in cnab.Cnab240SegmentoP)
            {
                streamWriter.WriteLine(sicoobSegmentoP(reg));
                streamWriter.WriteLine(sicoobSegmentoQ(reg.Cnab240SegmentoQ));
                streamWriter.WriteLine(sicoobSegmentoR(reg.Cnab240SegmentoQ.Cnab240SegmentoR));
                // Four lines per slip; the batch trailer's QtdeRegistros comes from the entity and
                // is not counted here.
                streamWriter.WriteLine(sicoobSegmentoS(reg.Cnab240SegmentoQ.Cnab240SegmentoR.Cnab240SegmentoS));
            }

            // Trailers are written from values already on the layout object; nothing in this
            // method computes counts or totals.
            streamWriter.WriteLine(sicoobTraillerLote(cnab.TraillerLote));
            streamWriter.WriteLine(sicoobTrailler(cnab.Trailler));
            }
            finally
            {
                // Close flushes the buffered writer, so without it the last lines could be missing
                // from the file.
                streamWriter.Close();
            }

            // The name is returned without folder or extension, as the caller received it.
            return nomeArquivo;
        }

        /// <summary>
        /// File header: columns are 1-based and inclusive, start and end, so (1, 3) covers three
        /// columns, and the ranges here run from 1 to 240 with no gap.
        /// </summary>
        private static string sicoobHeader(Cnab240Header reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 17, reg.Cnab);
            retorno = retorno.inserirString(18, 18, reg.Empresa.Inscricao.Tipo);
            // The registration number is zero-padded to the 14 columns of 19-32; the batch header
            // pads to 15 because its range is 19-33.
            retorno = retorno.inserirString(19, 32, reg.Empresa.Inscricao.Numero.PadLeft(14, '0'));
            retorno = retorno.inserirString(33, 52, string.Empty);
            retorno = retorno.inserirString(53, 57, reg.Empresa.ContaCorrente.Agencia.Codigo);
            retorno = retorno.inserirString(58, 58, reg.Empresa.ContaCorrente.Agencia.Dv);
            retorno = retorno.inserirString(59, 70, reg.Empresa.ContaCorrente.Conta.Numero);
            retorno = retorno.inserirString(71, 71, reg.Empresa.ContaCorrente.Conta.Dv);
            // Column 72 is always written as the literal "0".
            retorno = retorno.inserirString(72, 72, "0");
            retorno = retorno.inserirString(73, 102, reg.Empresa.Nome);
            retorno = retorno.inserirString(103, 132, reg.NomeBanco);
            retorno = retorno.inserirString(133, 142, reg.Cnab2);
            retorno = retorno.inserirString(143, 143, reg.Arquivo.Codigo);
            // The same DataHoraGeracao value feeds two ranges: its date in eight columns and its
            // time in six.
            retorno = retorno.inserirString(144, 151, reg.Arquivo.DataHoraGeracao, formatoData, false);
            retorno = retorno.inserirString(152, 157, reg.Arquivo.DataHoraGeracao, formatoHora, false);
            retorno = retorno.inserirString(158, 163, reg.Arquivo.Sequencia);
            retorno = retorno.inserirString(164, 166, reg.Arquivo.Layout);
            // Columns 167-171 are always filled from the number 0.
            retorno = retorno.inserirString(167, 171, 0);
            retorno = retorno.inserirString(172, 191, reg.ReservadoBanco);
            retorno = retorno.inserirString(192, 211, reg.ReservadoEmpresa);
            retorno = retorno.inserirString(212, 240, reg.Cnab3);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Batch header, built like the file header; the account ranges start one column later (54
        /// rather than 53) because the registration number here takes 15 columns.
        /// </summary>
        private static string sicoobHeaderLote(Cnab240HeaderLote reg)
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
            // Zero-padded to 15, the width of columns 19-33.
            retorno = retorno.inserirString(19, 33, reg.Empresa.Inscricao.Numero.PadLeft(15, '0'));
            retorno = retorno.inserirString(34, 53, string.Empty);
            retorno = retorno.inserirString(54, 58, reg.Empresa.ContaCorrente.Agencia.Codigo);
            retorno = retorno.inserirString(59, 59, reg.Empresa.ContaCorrente.Agencia.Dv);
            retorno = retorno.inserirString(60, 71, reg.Empresa.ContaCorrente.Conta.Numero);
            retorno = retorno.inserirString(72, 72, reg.Empresa.ContaCorrente.Conta.Dv);
            retorno = retorno.inserirString(73, 73, reg.Empresa.ContaCorrente.Dv);
            retorno = retorno.inserirString(74, 103, reg.Empresa.Nome);
            retorno = retorno.inserirString(104, 143, reg.Informacao1);
            retorno = retorno.inserirString(144, 183, reg.Informacao2);
            retorno = retorno.inserirString(184, 191, reg.ControleCobranca.NumRemessaRetorno);
            // Two separate dates: the recording date of the remittance control and the credit
            // date.
            retorno = retorno.inserirString(192, 199, reg.ControleCobranca.DataGravacao, formatoData, false);
            retorno = retorno.inserirString(200, 207, reg.DataCredito, formatoData, false);
            retorno = retorno.inserirString(208, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Columns 38-57 hold the slip's number with its check digit (10), the installment (2),
        /// the modality (2), the form type (1) and 5 blanks.
        /// </summary>
        private static string sicoobSegmentoP(Cnab240SegmentoP reg)
        {
            // Runs before the line is built because column 47 reads NumTituloDv; it also
            // overwrites that value on the slip object passed in. The client argument is the
            // digits of Convenio followed by DigitoConvenio.
            reg.NossoNumero.NumTituloDv = mod11SicoobNossoNumero(reg.Empresa.ContaCorrente.Agencia.Codigo,
                $"{reg.Empresa.Convenio.filterNumbers()}{reg.Empresa.DigitoConvenio}", reg.NossoNumero.NumTitulo);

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
            // The slip number fills columns 38-46 and its check digit fills column 47, the layout
            // that the return reader parses back from the T segment.
            retorno = retorno.inserirString(38, 46, reg.NossoNumero.NumTitulo);
            retorno = retorno.inserirString(47, 47, reg.NossoNumero.NumTituloDv);
            retorno = retorno.inserirString(48, 49, reg.NossoNumero.Parcela);
            retorno = retorno.inserirString(50, 51, reg.NossoNumero.Modalidade);
            retorno = retorno.inserirString(52, 52, reg.NossoNumero.TipoFormulario);
            retorno = retorno.inserirString(53, 57, reg.NossoNumero.Espaco);
            retorno = retorno.inserirString(58, 58, reg.CaracteristicaCobranca.Carteira);
            retorno = retorno.inserirString(59, 59, reg.CaracteristicaCobranca.Cadastramento);
            retorno = retorno.inserirString(60, 60, reg.CaracteristicaCobranca.Documento);
            retorno = retorno.inserirString(61, 61, reg.CaracteristicaCobranca.EmissaoBoleto);
            retorno = retorno.inserirString(62, 62, reg.CaracteristicaCobranca.DistribBoleto);
            retorno = retorno.inserirString(63, 77, reg.NumDocumento);
            retorno = retorno.inserirString(78, 85, reg.DataVencimento, formatoData, false);
            // Money fields here and below are given 15 columns with the argument 2.
            retorno = retorno.inserirString(86, 100, reg.ValorTitulo, 2, false);
            retorno = retorno.inserirString(101, 105, reg.AgenciaCobradora);
            retorno = retorno.inserirString(106, 106, reg.Dv);
            retorno = retorno.inserirString(107, 108, reg.EspecieTitulo);
            retorno = retorno.inserirString(109, 109, reg.Aceite);
            retorno = retorno.inserirString(110, 117, reg.DataEmissao, formatoData, false);
            // Without interest the code is 0 (exempt) and the date and value stay zero.
            retorno = retorno.inserirString(118, 118, reg.Juros.CodJurosMora);
            retorno = retorno.inserirString(119, 126, reg.Juros.DataJurosMora, formatoData, false);
            retorno = retorno.inserirString(127, 141, reg.Juros.JurosMora, 2, false);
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
            // Column 240 is the last column, so the P ranges, too, cover the whole line.
            retorno = retorno.inserirString(240, 240, reg.Cnab);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Payer data segment, the second line written for each slip.
        /// </summary>
        private static string sicoobSegmentoQ(Cnab240SegmentoQ reg)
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
            // The payer's registration number is padded to 15 columns; the guarantor's number in
            // 155-169 is written without padding.
            retorno = retorno.inserirString(19, 33, reg.DadosPagador.NumInscricao.PadLeft(15, '0'));
            retorno = retorno.inserirString(34, 73, reg.DadosPagador.Nome);
            retorno = retorno.inserirString(74, 113, reg.DadosPagador.Endereco);
            retorno = retorno.inserirString(114, 128, reg.DadosPagador.Bairro);
            retorno = retorno.inserirString(129, 133, reg.DadosPagador.Cep);
            retorno = retorno.inserirString(134, 136, reg.DadosPagador.SufixoCep);
            retorno = retorno.inserirString(137, 151, reg.DadosPagador.Cidade);
            retorno = retorno.inserirString(152, 153, reg.DadosPagador.Uf);
            retorno = retorno.inserirString(154, 154, reg.SacadorAvalista.TipoInscricao);
            retorno = retorno.inserirString(155, 169, reg.SacadorAvalista.NumInscricao);
            retorno = retorno.inserirString(170, 209, reg.SacadorAvalista.Nome);
            // Columns 210-240 hold the correspondent bank's code, its slip number and a filler.
            retorno = retorno.inserirString(210, 212, reg.CodigoCorrespondenteCompensacao);
            retorno = retorno.inserirString(213, 232, reg.NossoNumeroBancoCorrespondente);
            retorno = retorno.inserirString(233, 240, reg.Cnab);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Third line per slip: the second and third discounts, the fine, messages and debit
        /// account data.
        /// </summary>
        private static string sicoobSegmentoR(Cnab240SegmentoR reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 13, reg.Servico.NumRegistro);
            retorno = retorno.inserirString(14, 14, reg.Servico.Segmento);
            retorno = retorno.inserirString(15, 15, reg.Servico.Cnab);
            retorno = retorno.inserirString(16, 17, reg.Servico.CodMovimento);
            retorno = retorno.inserirString(18, 18, reg.Desconto2.CodDesconto);
            retorno = retorno.inserirString(19, 26, reg.Desconto2.DataDesconto, formatoData, false);
            retorno = retorno.inserirString(27, 41, reg.Desconto2.ValorDesconto, 2, false);
            retorno = retorno.inserirString(42, 42, reg.Desconto3.CodDesconto);
            retorno = retorno.inserirString(43, 50, reg.Desconto3.DataDesconto, formatoData, false);
            retorno = retorno.inserirString(51, 65, reg.Desconto3.ValorDesconto, 2, false);
            // The fine reuses the interest structure: its code, date and amount are read from
            // CodJurosMora, DataJurosMora and JurosMora of Multa.
            retorno = retorno.inserirString(66, 66, reg.Multa.CodJurosMora);
            retorno = retorno.inserirString(67, 74, reg.Multa.DataJurosMora, formatoData, false);
            retorno = retorno.inserirString(75, 89, reg.Multa.JurosMora, 2, false);
            retorno = retorno.inserirString(90, 99, reg.InformacaoPagador);
            retorno = retorno.inserirString(100, 139, reg.Informacao3);
            retorno = retorno.inserirString(140, 179, reg.Informacao4);
            // A filler in the middle of the line (180-199), followed by CodOcorrenciaSacado and
            // the debit account.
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
        /// Front and back print lines (1 and 2) carry a line number, a 140-column message and a
        /// font; the compensation-form instructions (3) carry five 40-column texts.
        /// </summary>
        private static string sicoobSegmentoS(Cnab240SegmentoS reg)
        {
            // Fourth line per slip; its layout after column 18 depends on the print type.
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 13, reg.Servico.NumRegistro);
            retorno = retorno.inserirString(14, 14, reg.Servico.Segmento);
            retorno = retorno.inserirString(15, 15, reg.Servico.Cnab);
            retorno = retorno.inserirString(16, 17, reg.Servico.CodMovimento);
            // Column 18 holds the numeric value of the enum.
            retorno = retorno.inserirString(18, 18, (int)reg.TipoImpressao);
            // Only Primeira and Ultima get the message layout; every other value of TipoImpressao,
            // including 3, falls to the five-text layout.
            if (reg.TipoImpressao.Equals(IdentificadorImpressao.Primeira) || reg.TipoImpressao.Equals(IdentificadorImpressao.Ultima))
            {
                retorno = retorno.inserirString(19, 20, reg.NumLinha);
                // Columns 21-160 give the message 140 columns.
                retorno = retorno.inserirString(21, 160, reg.Mensagem);
                retorno = retorno.inserirString(161, 162, reg.TipoFonte);
                retorno = retorno.inserirString(163, 240, reg.Cnab);
            }
            else
            {
                // Five texts of 40 columns each fill 19-218; the filler then covers 219-240.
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
        /// Batch trailer: a record count, then four pairs of a 6-column slip count and a 17-column
        /// total value, one pair for each kind of collection.
        /// </summary>
        private static string sicoobTraillerLote(Cnab240TraillerLote reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 17, reg.Cnab);
            // Written as the entity holds it; this class does not check it against the lines
            // actually written.
            retorno = retorno.inserirString(18, 23, reg.QtdeRegistros);
            retorno = retorno.inserirString(24, 29, reg.TotalCobrancaSimples.QtdeTitulos);
            retorno = retorno.inserirString(30, 46, reg.TotalCobrancaSimples.ValorTitulos, 2, false);
            retorno = retorno.inserirString(47, 52, reg.TotalCobrancaVinculada.QtdeTitulos);
            retorno = retorno.inserirString(53, 69, reg.TotalCobrancaVinculada.ValorTitulos, 2, false);
            retorno = retorno.inserirString(70, 75, reg.TotalCobrancaCaucionada.QtdeTitulos);
            retorno = retorno.inserirString(76, 92, reg.TotalCobrancaCaucionada.ValorTitulos, 2, false);
            retorno = retorno.inserirString(93, 98, reg.TotalCobrancaDescontada.QtdeTitulos);
            retorno = retorno.inserirString(99, 115, reg.TotalCobrancaDescontada.ValorTitulos, 2, false);
            retorno = retorno.inserirString(116, 123, reg.NumAviso);
            retorno = retorno.inserirString(124, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// File trailer: counts of batches, records and reconciliation accounts, with the rest of
        /// the line filled from Cnab2.
        /// </summary>
        private static string sicoobTrailler(Cnab240Trailler reg)
        {
            string retorno = new string(' ', 240);
            retorno = retorno.inserirString(1, 3, reg.Controle.Banco);
            retorno = retorno.inserirString(4, 7, reg.Controle.Lote);
            retorno = retorno.inserirString(8, 8, reg.Controle.Registro);
            retorno = retorno.inserirString(9, 17, reg.Cnab);
            // Columns 18-23, 24-29 and 30-35 each take a six-column count.
            retorno = retorno.inserirString(18, 23, reg.Totais.QtdeLotes);
            retorno = retorno.inserirString(24, 29, reg.Totais.QtdeRegistros);
            retorno = retorno.inserirString(30, 35, reg.Totais.QtdeContasConciliacao);
            retorno = retorno.inserirString(36, 240, reg.Cnab2);

            return retorno.replaceCaracteresEspeciaisPorNormal();
        }

        /// <summary>
        /// Check digit of the slip's number: cooperative (4 digits), client code with its digit
        /// (10) and slip number (7) weighted 3, 1, 9, 7 repeated from the left; the digit is 11
        /// minus the sum mod 11, and 0 when the remainder is 0 or 1.
        /// </summary>
        public static int mod11SicoobNossoNumero(int cooperativa, string cliente, long nossoNumero)
        {
            // Weight of digit i is pesos[i % 4], so the cycle restarts every four digits.
            int[] pesos = { 3, 1, 9, 7 };
            // Each part is zero-padded on the left before right is applied. Example: cooperative
            // 1, client "12" and number 5 give "0001" + "0000000012" + "0000005".
            string digitos = cooperativa.ToString().PadLeft(4, '0').right(4) + cliente.PadLeft(10, '0').right(10) +
                             nossoNumero.ToString().PadLeft(7, '0').right(7);
            int soma = 0;

            // Every character is converted to a digit by subtracting '0'. In the example, the
            // nonzero products are 1×7, 1×3, 2×1 and 5×3, for a sum of 27.
            for (int i = 0; i < digitos.Length; i++)
                soma += (digitos[i] - '0') * pesos[i % pesos.Length];

            // 27 % 11 is 5, so the digit is 11 - 5 = 6. Remainders 0 and 1 would give 11 and 10,
            // which do not fit in one digit, so both become 0.
            int resto = soma % 11;
            return resto <= 1 ? 0 : 11 - resto;
        }
    }
}

/*
 * Builds a Sicredi CNAB 240 remittance file as fixed-width text lines and returns the generated
 * file name. Each record has its own builder, which starts from 240 spaces and fills fields with
 * inserirString. processarArquivoSicredi writes the lines in this order: file header, batch
 * header, then a P, Q, R and S line for each title, batch trailer and file trailer. The Q, R and S
 * records are reached through the P record that owns them, so every P needs its full chain. The P
 * builder also writes back into its record, including the check digit computed by
 * mod11SicrediNossoNumero.
 */
using System;
using System.Text;
using System.IO;
using Entity.Cnab.Cnab240;
using static Entity.Cnab.Cnab240.Cnab240SegmentoS;
using CnabEnumerators = Entity.Enumerators.CnabEnumerators;
using Util;
using Util.Extensions;

namespace BLL.Cnab.Cnab240.Sicredi
{
	public class Cnab240RemessaSicrediBLL
	{
		/// <summary>
		/// Shared formats for every date and time field: ddMMyyyy fills 8 columns and HHmmss fills
		/// 6.
		/// </summary>
		const string formatoData = "ddMMyyyy";
		const string formatoHora = "HHmmss";

		/// <summary>
		/// The returned name has neither the folder nor the extension; the file on disk is caminho,
		/// a backslash, the name and ".REM". Header.NomeBanco is set on the caller's object before
		/// the header line is built.
		/// </summary>
		public static string processarArquivoSicredi(Entity.Cnab.Cnab240.Cnab240LayoutRemessa cnab, string caminho)
		{
			cnab.Header.NomeBanco = "SICREDI";

			// The name joins the agreement code zero-padded to 5, the month code from getMesAtual
			// and the two-digit day. For example, Convenio "123" on the 7th gives "00123", then
			// the month code, then "07".
			var nomeArquivo = string.Format("{0}{1}{2:dd}", cnab.Header.Empresa.Convenio.PadLeft(5, '0'), getMesAtual(), DateTime.Now);

			// FileMode.Create replaces any file of the same name. Two runs on the same day with
			// the same agreement code leave only the last run's lines.
			StreamWriter arquivo = new StreamWriter(new FileStream(caminho + "\\" + nomeArquivo + ".REM",
											System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite), Encoding.Default);
			try
			{

			string conteudo;

			#region Header

			conteudo = sicrediHeader(cnab.Header);

			arquivo.WriteLine(conteudo);

			#endregion

			#region Header Lote

			conteudo = sicrediHeaderLote(cnab.HeaderLote);

			arquivo.WriteLine(conteudo);

			#endregion

			#region Registros Segmentos
			// Each P record yields four lines, P, Q, R and S. If its Q, R or S is null, the
			// chained access throws, the finally block closes the writer, and the file keeps only
			// the lines already written.
			foreach (Cnab240SegmentoP segmentop in cnab.Cnab240SegmentoP)
			{
				#region Segmento P
				conteudo = sicrediSegmentoP(segmentop);

				arquivo.WriteLine(conteudo);
				#endregion

				#region Segmento Q

				conteudo = sicrediSegmentoQ(segmentop.Cnab240SegmentoQ);

				arquivo.WriteLine(conteudo);

				#endregion

				#region Segmento R

				conteudo = sicrediSegmentoR(segmentop.Cnab240SegmentoQ.Cnab240SegmentoR);

				arquivo.WriteLine(conteudo);

				#endregion

				#region Segmento S
				
					conteudo = sicrediSegmentoS(segmentop.Cnab240SegmentoQ.Cnab240SegmentoR.Cnab240SegmentoS);

					arquivo.WriteLine(conteudo);

					#endregion
			}

			#endregion

			#region Trailler Lote

			// The trailer counts and totals are copied from cnab as given. Nothing here counts the
			// lines written, so the caller must keep them consistent with the segments.
			conteudo = sicrediTraillerLote(cnab.TraillerLote);

			arquivo.WriteLine(conteudo);

			#endregion

			#region Trailler
			conteudo = sicrediTrailler(cnab.Trailler);

			arquivo.WriteLine(conteudo);

			#endregion

			}
			finally
			{
				// The writer is closed here, also when a builder above throws.
				arquivo.Close();
			}

			return nomeArquivo;
		}

		/// <summary>
		/// inserirString takes a start and end column, 1-based and inclusive, as the adjacent
		/// ranges 1-3, 4-7, 8-8 up to 212-240 show. Columns 33-52 are written with an empty string.
		/// </summary>
		private static string sicrediHeader(Entity.Cnab.Cnab240.Cnab240Header reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString( 1,  3, reg.Controle.Banco);
			conteudo = conteudo.inserirString( 4,  7, reg.Controle.Lote);
			conteudo = conteudo.inserirString( 8,  8, reg.Controle.Registro );
			conteudo = conteudo.inserirString( 9, 17, reg.Cnab);
			conteudo = conteudo.inserirString(18, 18, reg.Empresa.Inscricao.Tipo);
			conteudo = conteudo.inserirString(19, 32, reg.Empresa.Inscricao.Numero);
			conteudo = conteudo.inserirString(33, 52, string.Empty);
			conteudo = conteudo.inserirString(53, 57, reg.Empresa.ContaCorrente.Agencia.Codigo);
			conteudo = conteudo.inserirString(58, 58, reg.Empresa.ContaCorrente.Agencia.Dv);
			conteudo = conteudo.inserirString(59, 70, reg.Empresa.ContaCorrente.Conta.Numero);
			conteudo = conteudo.inserirString(71, 71, reg.Empresa.ContaCorrente.Conta.Dv);
			conteudo = conteudo.inserirString(72, 72, reg.Empresa.ContaCorrente.Dv);
			conteudo = conteudo.inserirString(73, 102, reg.Empresa.Nome);
			conteudo = conteudo.inserirString(103, 132, reg.NomeBanco);
			conteudo = conteudo.inserirString(133,142, reg.Cnab2);
			conteudo = conteudo.inserirString(143, 143, reg.Arquivo.Codigo);
			// The same DataHoraGeracao value fills two fields: the date in 144-151 and the time in
			// 152-157.
			conteudo = conteudo.inserirString(144, 151, reg.Arquivo.DataHoraGeracao, formatoData, false);
			conteudo = conteudo.inserirString(152, 157, reg.Arquivo.DataHoraGeracao, formatoHora, false);
			conteudo = conteudo.inserirString(158, 163, reg.Arquivo.Sequencia);
			conteudo = conteudo.inserirString(164, 166, reg.Arquivo.Layout);
			conteudo = conteudo.inserirString(167, 171, reg.Arquivo.Densidade);
			conteudo = conteudo.inserirString(172, 191, reg.ReservadoBanco);
			conteudo = conteudo.inserirString(192, 211, reg.ReservadoEmpresa);
			conteudo = conteudo.inserirString(212, 240, reg.Cnab3);

			return conteudo;
		}

		private static string sicrediHeaderLote(Entity.Cnab.Cnab240.Cnab240HeaderLote reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString( 1,  3, reg.Controle.Banco);
			conteudo = conteudo.inserirString( 4,  7, reg.Controle.Lote);
			conteudo = conteudo.inserirString( 8,  8, reg.Controle.Registro);
			conteudo = conteudo.inserirString( 9,  9, reg.Servico.Operacao);
			conteudo = conteudo.inserirString(10, 11, reg.Servico.TipoServico);
			conteudo = conteudo.inserirString(12, 13, reg.Servico.Cnab);
			conteudo = conteudo.inserirString(14, 16, reg.Servico.LayoutLote);
			conteudo = conteudo.inserirString(17, 17, reg.Cnab);
			conteudo = conteudo.inserirString(18, 18, reg.Empresa.Inscricao.Tipo);
			// The inscription number is zero-padded to the 15-column width here, so "123" becomes
			// "000000000000123". The file header writes it into 14 columns without padding.
			conteudo = conteudo.inserirString(19, 33, reg.Empresa.Inscricao.Numero.PadLeft(15, '0'));
			conteudo = conteudo.inserirString(34, 53, string.Empty);
			conteudo = conteudo.inserirString(54, 58, reg.Empresa.ContaCorrente.Agencia.Codigo);
			conteudo = conteudo.inserirString(59, 59, reg.Empresa.ContaCorrente.Agencia.Dv);
			conteudo = conteudo.inserirString(60, 71, reg.Empresa.ContaCorrente.Conta.Numero);
			conteudo = conteudo.inserirString(72, 72, reg.Empresa.ContaCorrente.Conta.Dv);
			conteudo = conteudo.inserirString(73, 73, reg.Empresa.ContaCorrente.Dv);
			conteudo = conteudo.inserirString(74, 103, reg.Empresa.Nome);
			conteudo = conteudo.inserirString(104, 143, reg.Informacao1);
			conteudo = conteudo.inserirString(144, 183, reg.Informacao2);
			conteudo = conteudo.inserirString(184, 191, reg.ControleCobranca.NumRemessaRetorno);
			conteudo = conteudo.inserirString(192, 199, reg.ControleCobranca.DataGravacao, formatoData, false);
			conteudo = conteudo.inserirString(200, 207, reg.DataCredito, formatoData, false);
			conteudo = conteudo.inserirString(208, 240, reg.Cnab2);

			return conteudo;
		}

		/// <summary>
		/// This builder changes reg before formatting it. It sets Cadastramento to simple
		/// collection and Documento to the escritural description, and it stores the computed check
		/// digit in NossoNumero.NumTituloDv.
		/// </summary>
		private static string sicrediSegmentoP(Entity.Cnab.Cnab240.Cnab240SegmentoP reg)
		{
			reg.CaracteristicaCobranca.Cadastramento = CnabEnumerators.SegmentoPEnumerators.TipoCadastramento.CobrancaSimples.toInt();
			reg.CaracteristicaCobranca.Documento = CnabEnumerators.SegmentoPEnumerators.TipoDocumento.Escritural.toStringDescription();
			// The agency Dv is converted with toInt and passed as the posto argument, and the
			// check-digit year is taken from DataEmissao.
			reg.NossoNumero.NumTituloDv = mod11SicrediNossoNumero(reg.Empresa.ContaCorrente.Agencia.Codigo, reg.Empresa.ContaCorrente.Agencia.Dv.toInt(), reg.Empresa.Convenio.toInt(), reg.DataEmissao.Year, reg.NossoNumero.NumTitulo);

			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString(1, 3, reg.Controle.Banco);
			conteudo = conteudo.inserirString(4, 7, reg.Controle.Lote);
			conteudo = conteudo.inserirString(8, 8, reg.Controle.Registro);
			conteudo = conteudo.inserirString(9, 13, reg.Servico.NumRegistro);
			conteudo = conteudo.inserirString(14, 14, reg.Servico.Segmento);
			conteudo = conteudo.inserirString(15, 15, reg.Servico.Cnab);
			conteudo = conteudo.inserirString(16, 17, reg.Servico.CodMovimento);
			conteudo = conteudo.inserirString(18, 22, reg.ContaCorrente.Agencia.Codigo);
			conteudo = conteudo.inserirString(23, 23, reg.ContaCorrente.Agencia.Dv);
			conteudo = conteudo.inserirString(24, 35, reg.ContaCorrente.Conta.Numero);
			conteudo = conteudo.inserirString(36, 36, reg.ContaCorrente.Conta.Dv);
			conteudo = conteudo.inserirString(37, 37, reg.ContaCorrente.Dv);
			conteudo = conteudo.inserirString(38, 39, reg.NossoNumero.AnoAtual);
			// The fixed 2 in column 40 is the same "2" that mod11SicrediNossoNumero puts between
			// year and title number. Changing one without the other makes the check digit in
			// column 46 disagree with the number sent.
			conteudo = conteudo.inserirString(40, 40, 2);
			conteudo = conteudo.inserirString(41, 45, reg.NossoNumero.NumTitulo);
			conteudo = conteudo.inserirString(46, 46, reg.NossoNumero.NumTituloDv);
			conteudo = conteudo.inserirString(47, 57, reg.NossoNumero.Espaco);
			conteudo = conteudo.inserirString(58, 58, reg.CaracteristicaCobranca.Carteira);
			conteudo = conteudo.inserirString(59, 59, reg.CaracteristicaCobranca.Cadastramento);
			conteudo = conteudo.inserirString(60, 60, reg.CaracteristicaCobranca.Documento);
			conteudo = conteudo.inserirString(61, 61, reg.CaracteristicaCobranca.EmissaoBoleto);
			conteudo = conteudo.inserirString(62, 62, reg.CaracteristicaCobranca.DistribBoleto);
			conteudo = conteudo.inserirString(63, 77, reg.NumDocumento);
			conteudo = conteudo.inserirString(78, 85, reg.DataVencimento, formatoData, false);
			conteudo = conteudo.inserirString(86, 100, reg.ValorTitulo, 2, false);
			conteudo = conteudo.inserirString(101, 105, reg.AgenciaCobradora);
			conteudo = conteudo.inserirString(106, 106, reg.Dv);
			// Columns 107-108, 224 and 225-227 always get the fixed values 3, 1 and 60, not values
			// read from reg.
			conteudo = conteudo.inserirString(107, 108, 3);
			conteudo = conteudo.inserirString(109, 109, reg.Aceite);
			conteudo = conteudo.inserirString(110, 117, reg.DataEmissao, formatoData, false);

			// A zero interest code is replaced by the TAXAMENSAL value, so column 118 never
			// carries the record's zero code.
			conteudo = conteudo.inserirString(118, 118, reg.Juros.CodJurosMora.isZero() ? CnabEnumerators.TipoJuroDeMora.TAXAMENSAL.toInt() : reg.Juros.CodJurosMora);
			// When the interest date equals the due date, one day is added. A due date and
			// interest date both on the 10th write the 11th; any other interest date is written
			// unchanged.
			conteudo = conteudo.inserirString(119, 126, reg.DataVencimento.Equals(reg.Juros.DataJurosMora) ? reg.Juros.DataJurosMora.AddDays(1) : reg.Juros.DataJurosMora, formatoData, false);
			conteudo = conteudo.inserirString(127, 141, reg.Juros.JurosMora, 2, false);
			conteudo = conteudo.inserirString(142, 142, reg.Desconto.CodDesconto);
			conteudo = conteudo.inserirString(143, 150, reg.Desconto.DataDesconto, formatoData, false);
			conteudo = conteudo.inserirString(151, 165, reg.Desconto.ValorDesconto, 2, false);
			conteudo = conteudo.inserirString(166, 180, reg.ValorIof, 2, false);
			conteudo = conteudo.inserirString(181, 195, reg.ValorAbatimento, 2, false);
			conteudo = conteudo.inserirString(196, 220, reg.UsoBeneficiario);
			conteudo = conteudo.inserirString(221, 221, reg.CodProtesto);
			conteudo = conteudo.inserirString(222, 223, reg.PrazoProtesto);
			conteudo = conteudo.inserirString(224, 224, 1);
			conteudo = conteudo.inserirString(225, 227, 60);
			conteudo = conteudo.inserirString(228, 229, reg.CodMoeda);
			conteudo = conteudo.inserirString(230, 239, reg.NumContrato);
			conteudo = conteudo.inserirString(240, 240, reg.Cnab);

			return conteudo;
		}

		/// <summary>
		/// Layout of the Q record: the payer's address and registration data follow the shared
		/// control and service columns 1-17.
		/// </summary>
		private static string sicrediSegmentoQ(Entity.Cnab.Cnab240.Cnab240SegmentoQ reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString(1, 3, reg.Controle.Banco);
			conteudo = conteudo.inserirString(4, 7, reg.Controle.Lote);
			conteudo = conteudo.inserirString(8, 8, reg.Controle.Registro);
			conteudo = conteudo.inserirString(9, 13, reg.Servico.NumRegistro);
			conteudo = conteudo.inserirString(14, 14, reg.Servico.Segmento);
			conteudo = conteudo.inserirString(15, 15, reg.Servico.Cnab);
			conteudo = conteudo.inserirString(16, 17, reg.Servico.CodMovimento);
			conteudo = conteudo.inserirString(18, 18, reg.DadosPagador.TipoInscricao);
			// The payer inscription is zero-padded to 15 before writing. The ZIP code is split
			// into five digits in 129-133 and a three-digit suffix in 134-136.
			conteudo = conteudo.inserirString(19, 33, reg.DadosPagador.NumInscricao.PadLeft(15,'0'));
			conteudo = conteudo.inserirString(34, 73, reg.DadosPagador.Nome);
			conteudo = conteudo.inserirString(74, 113, reg.DadosPagador.Endereco);
			conteudo = conteudo.inserirString(114, 128, reg.DadosPagador.Bairro);
			conteudo = conteudo.inserirString(129, 133, reg.DadosPagador.Cep);
			conteudo = conteudo.inserirString(134, 136, reg.DadosPagador.SufixoCep);
			conteudo = conteudo.inserirString(137, 151, reg.DadosPagador.Cidade);
			conteudo = conteudo.inserirString(152, 153, reg.DadosPagador.Uf);
			conteudo = conteudo.inserirString(154, 154, reg.SacadorAvalista.TipoInscricao);
			conteudo = conteudo.inserirString(155, 169, reg.SacadorAvalista.NumInscricao);
			conteudo = conteudo.inserirString(170, 209, reg.SacadorAvalista.Nome);
			conteudo = conteudo.inserirString(210, 212, reg.CodigoCorrespondenteCompensacao);
			conteudo = conteudo.inserirString(213, 232, reg.NossoNumeroBancoCorrespondente);
			conteudo = conteudo.inserirString(233, 240, reg.Cnab);

			return conteudo;
		}

		/// <summary>
		/// Layout of the R record: second and third discounts, fine, messages and debit account,
		/// after the shared columns 1-17.
		/// </summary>
		private static string sicrediSegmentoR(Entity.Cnab.Cnab240.Cnab240SegmentoR reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString(1, 3, reg.Controle.Banco);
			conteudo = conteudo.inserirString(4, 7, reg.Controle.Lote);
			conteudo = conteudo.inserirString(8, 8, reg.Controle.Registro);
			conteudo = conteudo.inserirString(9, 13, reg.Servico.NumRegistro);
			conteudo = conteudo.inserirString(14, 14, reg.Servico.Segmento);
			conteudo = conteudo.inserirString(15, 15, reg.Servico.Cnab);
			conteudo = conteudo.inserirString(16, 17, reg.Servico.CodMovimento);
			conteudo = conteudo.inserirString(18, 18, reg.Desconto2.CodDesconto);
			conteudo = conteudo.inserirString(19, 26, reg.Desconto2.DataDesconto, formatoData, false);
			conteudo = conteudo.inserirString(27, 41, reg.Desconto2.ValorDesconto, 2, false);
			conteudo = conteudo.inserirString(42, 42, reg.Desconto3.CodDesconto);
			conteudo = conteudo.inserirString(43, 50, reg.Desconto3.DataDesconto, formatoData, false);
			conteudo = conteudo.inserirString(51, 65, reg.Desconto3.ValorDesconto, 2, false);
			// The fine code is always VALORFIXO. The fine's date and amount are read from the
			// DataJurosMora and JurosMora fields of reg.Multa.
			conteudo = conteudo.inserirString(66, 66, CnabEnumerators.SegmentoREnumerators.TipoCodigoMulta.VALORFIXO.toInt());
			conteudo = conteudo.inserirString(67, 74, reg.Multa.DataJurosMora, formatoData, false);
			conteudo = conteudo.inserirString(75, 89, reg.Multa.JurosMora, 2, false);
			conteudo = conteudo.inserirString(90, 99, reg.InformacaoPagador);
			conteudo = conteudo.inserirString(100, 139, reg.Informacao3);
			conteudo = conteudo.inserirString(140, 179, reg.Informacao4);
			conteudo = conteudo.inserirString(180, 199, reg.Cnab);
			conteudo = conteudo.inserirString(200, 207, reg.DataLimitePagamento, formatoData, false);
			conteudo = conteudo.inserirString(208, 210, reg.ContaDebito.Banco);
			conteudo = conteudo.inserirString(211, 215, reg.ContaDebito.Agencia.Codigo);
			conteudo = conteudo.inserirString(216, 216, reg.ContaDebito.Agencia.Dv);
			conteudo = conteudo.inserirString(217, 228, reg.ContaDebito.Conta.Numero);
			conteudo = conteudo.inserirString(229, 229, reg.ContaDebito.Conta.Dv);
			conteudo = conteudo.inserirString(230, 230, reg.ContaDebito.Dv);
			conteudo = conteudo.inserirString(231, 231, reg.IdentEmissaoAvisoDebito);
			conteudo = conteudo.inserirString(232, 240, reg.Cnab2);

			return conteudo;
		}

		/// <summary>
		/// The S record has two layouts, chosen by TipoImpressao; both share columns 1-20.
		/// </summary>
		private static string sicrediSegmentoS(Entity.Cnab.Cnab240.Cnab240SegmentoS reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString(1, 3, reg.Controle.Banco);
			conteudo = conteudo.inserirString(4, 7, reg.Controle.Lote);
			conteudo = conteudo.inserirString(8, 8, reg.Controle.Registro);
			conteudo = conteudo.inserirString(9, 13, reg.Servico.NumRegistro);
			conteudo = conteudo.inserirString(14, 14, reg.Servico.Segmento);
			conteudo = conteudo.inserirString(15, 15, reg.Servico.Cnab);
			conteudo = conteudo.inserirString(16, 17, reg.Servico.CodMovimento);

			// Before-line or after-line printing writes one 80-column message, Informacao5 and a
			// font code. Every other type writes five information fields instead.
			if (reg.TipoImpressao.Equals(IdentificadorImpressao.ExecutarAntesDaLinha) ||
				reg.TipoImpressao.Equals(IdentificadorImpressao.ExecutarDepoisDaLinha))
			{
				conteudo = conteudo.inserirString(18, 18, reg.TipoImpressao.toInt());
				conteudo = conteudo.inserirString(19, 20, reg.NumLinha);
				conteudo = conteudo.inserirString(21, 100, reg.Mensagem);
				conteudo = conteudo.inserirString(101, 160, reg.Informacao5);
				conteudo = conteudo.inserirString(161,162, reg.TipoFonte);
				conteudo = conteudo.inserirString(163, 240, reg.Cnab);
			}
			else
			{
				conteudo = conteudo.inserirString(18, 18, reg.TipoImpressao.toInt());
				conteudo = conteudo.inserirString(19, 20, reg.NumLinha);
				// In this layout the first information field spans 38 columns, 21-58, while the
				// next four span 40 each.
				conteudo = conteudo.inserirString(21, 58, reg.Informacao5);
				conteudo = conteudo.inserirString(59, 98, reg.Informacao6);
				conteudo = conteudo.inserirString(99, 138, reg.Informacao7);
				conteudo = conteudo.inserirString(139, 178, reg.Informacao8);
				conteudo = conteudo.inserirString(179, 218,reg.Informacao9);
				conteudo = conteudo.inserirString(219, 240, reg.Cnab);
			}
			
			return conteudo;
		}

		/// <summary>
		/// Batch trailer: quantities use 6 columns and money totals 17, each for simple, linked,
		/// pledged and discounted collection.
		/// </summary>
		private static string sicrediTraillerLote(Entity.Cnab.Cnab240.Cnab240TraillerLote reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString(1, 3, reg.Controle.Banco);
			conteudo = conteudo.inserirString(4, 7, reg.Controle.Lote);
			conteudo = conteudo.inserirString(8, 8, reg.Controle.Registro);
			conteudo = conteudo.inserirString(9, 17, reg.Cnab);
			conteudo = conteudo.inserirString(18, 23, reg.QtdeRegistros);
			conteudo = conteudo.inserirString(24, 29, reg.TotalCobrancaSimples.QtdeTitulos);
			conteudo = conteudo.inserirString(30, 46, reg.TotalCobrancaSimples.ValorTitulos, 2, false);
			conteudo = conteudo.inserirString(47, 52, reg.TotalCobrancaVinculada.QtdeTitulos);
			conteudo = conteudo.inserirString(53, 69, reg.TotalCobrancaVinculada.ValorTitulos, 2, false);
			conteudo = conteudo.inserirString(70, 75, reg.TotalCobrancaCaucionada.QtdeTitulos);
			conteudo = conteudo.inserirString(76, 92, reg.TotalCobrancaCaucionada.ValorTitulos, 2, false);
			conteudo = conteudo.inserirString(93, 98, reg.TotalCobrancaDescontada.QtdeTitulos);
			conteudo = conteudo.inserirString(99, 115, reg.TotalCobrancaDescontada.ValorTitulos, 2, false);
			conteudo = conteudo.inserirString(116, 123, reg.NumAviso);
			conteudo = conteudo.inserirString(124, 240, reg.Cnab2);

			return conteudo;
		}

		/// <summary>
		/// File trailer: lot, record and reconciliation-account counts in 6 columns each, then
		/// filler to column 240.
		/// </summary>
		private static string sicrediTrailler(Entity.Cnab.Cnab240.Cnab240Trailler reg)
		{
			string conteudo = new string(' ', 240);
			conteudo = conteudo.inserirString(1, 3, reg.Controle.Banco);
			conteudo = conteudo.inserirString(4, 7, reg.Controle.Lote);
			conteudo = conteudo.inserirString(8, 8, reg.Controle.Registro);
			conteudo = conteudo.inserirString(9, 17, reg.Cnab);
			conteudo = conteudo.inserirString(18, 23, reg.Totais.QtdeLotes);
			conteudo = conteudo.inserirString(24, 29, reg.Totais.QtdeRegistros);
			conteudo = conteudo.inserirString(30, 35, reg.Totais.QtdeContasConciliacao);
			conteudo = conteudo.inserirString(36, 240, reg.Cnab2);

			return conteudo;
		}

		/// <summary>
		/// Modulo-11 check digit for the nosso número. The digits are agency (4), posto (2),
		/// agreement (5), year (2), a fixed "2" and the title number (5). Each part is zero-padded
		/// and cut with right to its width.
		/// </summary>
		private static int mod11SicrediNossoNumero(int codAgencia, int posto, int codCedente, int ano, long nossoNumero)
		{
			int dvCalculado;
			// There is one weight per position of the 19-character digit string, read by index, so
			// position i is always multiplied by multiplicador[i].
			int[] multiplicador = { 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
			int total = 0;
			int val = 0;
			// The widths add up to 4+2+5+2+1+5 = 19, the length of multiplicador. Any other total
			// would misalign the weights or index past the array.
			string digitos = codAgencia.ToString().PadLeft(4, '0').right(4) + posto.ToString().PadLeft(2, '0').right(2) +
							 codCedente.ToString().PadLeft(5, '0').right(5) + ano.ToString().PadLeft(2, '0').right(2) +
							 "2" + nossoNumero.ToString().PadLeft(5, '0').right(5);

			// The loop runs from the last character to the first. Because each digit uses its own
			// index, the direction does not change the sum.
			for (int i = digitos.Length - 1; i >= 0; i--)
			{
				int algarismo = Convert.ToInt32(digitos.Substring(i, 1));
				val += algarismo * multiplicador[i];
			}

			// Example: a sum of 105 gives 105 % 11 = 6 and a digit of 11 - 6 = 5. A remainder of 0
			// gives 11 and a remainder of 1 gives 10, and both fall to the branch below.
			dvCalculado = 11 - (val % 11);

			// Results 10 and 11 become 0, so the digit is always a single decimal character for
			// column 46.
			if (dvCalculado > 9)
				return 0;
			else
				return dvCalculado;
		}

		/// <summary>
		/// Casts the current month number, 1 to 12, to MesAtualSicredi and uses its description as
		/// the month code in the file name.
		/// </summary>
		private static string getMesAtual() => ((CnabEnumerators.MesAtualSicredi)DateTime.Now.Month).toStringDescription();
	}
}

/*
 * Reads one returned title from its T and U lines of a Sicredi CNAB 240 return file into a
 * CnabRetorno. Substring offsets are 0-based, so each is one less than the 1-based column. Money
 * fields are divided by 100, and dates are parsed as ddMMyyyy.
 */
using System;
using Entity.Cnab.Cnab240;
using Util;
using Util.Extensions;
using static Entity.Cnab.CnabRemessa;

namespace BLL.Cnab.Cnab240.Sicredi
{
	public class Cnab240RetornoSicrediBLL
	{
		public static Entity.Cnab.CnabRetorno processarRetornoSicredi(string segmentoT, string segmentoU)
		{
			#region Segmento T

			Entity.Cnab.CnabRetorno cnabRetorno = new Entity.Cnab.CnabRetorno();
			cnabRetorno.BancoCodigo = CnabBancoCodigo.BancoSicredi.toInt();
			cnabRetorno.CodCarteira = "1";
			cnabRetorno.CodTransmissao = string.Empty;
			// Offset 15, length 2 is columns 16-17. Offset 40, length 5 is columns 41-45, where
			// the remittance writes the title number.
			cnabRetorno.CodOcorrencia = segmentoT.Substring(15,2);
			cnabRetorno.NossoNumero = segmentoT.Substring(40, 5).toLong();
			cnabRetorno.DataVencimentoTitulo = DateTime.ParseExact(segmentoT.Substring(73, 8), "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture);
			// A 15-digit field such as "000000000012345" reads as 12345 and becomes 123.45. Blank
			// or malformed dates make ParseExact throw.
			cnabRetorno.ValTituloMoedaCorrente = segmentoT.Substring(81, 15).toDecimal() / 100;
			cnabRetorno.ValTarifa = segmentoT.Substring(198, 15).toDecimal() / 100;
			cnabRetorno.CnpjCpfSacador = segmentoT.Substring(133,15);
			cnabRetorno.NomeSacador = segmentoT.Substring(148, 40);

			#endregion

			#region Segmento U

			cnabRetorno.ValOutrasDespesas = segmentoU.Substring(107,15).toDecimal() / 100;
			cnabRetorno.ValOutrosCreditos = segmentoU.Substring(122, 15).toDecimal() / 100;
			cnabRetorno.DataQuitacaoTitulo = DateTime.ParseExact(segmentoU.Substring(137, 8), "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture);
			cnabRetorno.ValDesconto = segmentoU.Substring(32, 15).toDecimal() / 100;
			cnabRetorno.ValAbatimento = segmentoU.Substring(47, 15).toDecimal() / 100;
			cnabRetorno.ValIOF = segmentoU.Substring(62, 15).toDecimal() / 100;
			cnabRetorno.ValJurosAtraso = segmentoU.Substring(17, 15).toDecimal() / 100;
			cnabRetorno.ValTotalRecebido = segmentoU.Substring(77, 15).toDecimal() / 100;
			cnabRetorno.DebitoCredito = (int)Entity.Cnab.CnabRetorno.TipoTitulo.Credito;

			#endregion
			// Only code "06" maps to the Liquidacao name. Every other code becomes Diversas, so
			// the numeric code is lost.
			if (cnabRetorno.CodOcorrencia == "06")
				cnabRetorno.CodOcorrencia = Entity.Cnab.CnabRetorno.TipoOcorrenciaRetorno.Liquidacao.ToString();
			else
				cnabRetorno.CodOcorrencia = Entity.Cnab.CnabRetorno.TipoOcorrenciaRetorno.Diversas.ToString();
			return cnabRetorno;
		}
	}
}

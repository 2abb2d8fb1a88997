/*
 * Reads one Banco do Brasil CNAB 240 return title from its T and U segment lines into a
 * CnabRetorno, taking each field by zero-based Substring offset.
 */
using Entity.Cnab;
using System;
using System.Globalization;
using Util.Extensions;

namespace BLL.Cnab.Cnab240.BB
{
    public class Cnab240RetornoBancoBrasil
    {
        /// <summary>
        /// Each line must reach every offset read: at least 213 characters for segmentoT and 145
        /// for segmentoU, or Substring throws. Amounts are 15 digits with two implied decimals, so
        /// "000000000012345" divided by 100 gives 123.45.
        /// </summary>
        public static CnabRetorno processarRetornoBancoBrasil(string segmentoT, string segmentoU)
        {
            CnabRetorno retorno = new CnabRetorno();
            retorno.BancoCodigo = (int)CnabRemessa.CnabBancoCodigo.BancoBrasil;
            retorno.CodCarteira = "17";
            retorno.CodTransmissao = string.Empty;
            retorno.CodOcorrencia = segmentoT.Substring(15, 2);
            retorno.NossoNumero = segmentoT.Substring(45, 9).toLong();
            // A malformed due date throws here. The settlement date below is set only when it
            // parses, so "00000000" leaves it at its default.
            retorno.DataVencimentoTitulo = DateTime.ParseExact(segmentoT.Substring(73, 8), "ddMMyyyy", CultureInfo.InvariantCulture);
            retorno.ValTituloMoedaCorrente = segmentoT.Substring(81, 15).toDecimal() / 100;
            retorno.ValTarifa = segmentoT.Substring(198, 15).toDecimal() / 100;
            retorno.ValOutrasDespesas = segmentoU.Substring(107, 15).toDecimal() / 100;
            retorno.ValOutrosCreditos = segmentoU.Substring(122, 15).toDecimal() / 100;
            DateTime dataHora;
            if (DateTime.TryParseExact(segmentoU.Substring(137, 8), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dataHora))
                retorno.DataQuitacaoTitulo = dataHora;
            retorno.ValDesconto = segmentoU.Substring(32, 15).toDecimal() / 100;
            retorno.ValAbatimento = segmentoU.Substring(47, 15).toDecimal() / 100;
            retorno.ValIOF = segmentoU.Substring(62, 15).toDecimal() / 100;
            retorno.ValJurosAtraso = segmentoU.Substring(17, 15).toDecimal() / 100;
            retorno.ValTotalRecebido = segmentoU.Substring(77, 15).toDecimal() / 100;
            retorno.DebitoCredito = 2;

            // Occurrence 06 maps to Liquidacao; every other code is reported as Resgistro.
            if (retorno.CodOcorrencia == "06") retorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Liquidacao.ToString();
            else retorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Resgistro.ToString();
            return retorno;

        }
    }
}

/*
 * Reads a pair of Sicoob CNAB 240 return lines, a T segment and the U segment that follows it,
 * into one settlement record. Fields are sliced by fixed 0-based offsets, and the occurrence code
 * is mapped to one of two outcomes.
 */
using Entity.Cnab;
using System;
using System.Globalization;
using Util.Extensions;

namespace BLL.Cnab.Cnab240.Sicoob
{
    public class Cnab240RetornoSicoobBLL
    {
        /// <summary>
        /// Builds one settlement record from a Sicoob return T segment and its U segment (offsets
        /// are 0-based; money fields hold 15 digits with two implied decimals).
        /// </summary>
        public static CnabRetorno processarRetornoSicoob(string segmentoT, string segmentoU)
        {
            CnabRetorno retorno = new CnabRetorno();
            retorno.BancoCodigo = (int)CnabRemessa.CnabBancoCodigo.Sicoob;
            // Index 57 is column 58, the same column the remittance P segment uses for Carteira.
            retorno.CodCarteira = segmentoT.Substring(57, 1);
            retorno.CodTransmissao = string.Empty;
            // Columns 16-17, where the remittance writes CodMovimento.
            retorno.CodOcorrencia = segmentoT.Substring(15, 2);
            // Columns 38-46 hold the number, 47 its check digit.
            retorno.NossoNumero = segmentoT.Substring(37, 9).toLong();
            // ParseExact throws if the due date is blank or invalid, and the whole record then
            // fails.
            retorno.DataVencimentoTitulo = DateTime.ParseExact(segmentoT.Substring(73, 8), "ddMMyyyy", CultureInfo.InvariantCulture);
            // Example: "000000000012345" gives 12345, and dividing by 100 gives 123.45.
            retorno.ValTituloMoedaCorrente = segmentoT.Substring(81, 15).toDecimal() / 100;
            retorno.CnpjCpfSacador = segmentoT.Substring(133, 15);
            retorno.NomeSacador = segmentoT.Substring(148, 40);
            retorno.ValTarifa = segmentoT.Substring(198, 15).toDecimal() / 100;
            retorno.ValJurosAtraso = segmentoU.Substring(17, 15).toDecimal() / 100;
            retorno.ValDesconto = segmentoU.Substring(32, 15).toDecimal() / 100;
            retorno.ValAbatimento = segmentoU.Substring(47, 15).toDecimal() / 100;
            retorno.ValIOF = segmentoU.Substring(62, 15).toDecimal() / 100;
            retorno.ValTotalRecebido = segmentoU.Substring(77, 15).toDecimal() / 100;
            retorno.ValOutrasDespesas = segmentoU.Substring(107, 15).toDecimal() / 100;
            retorno.ValOutrosCreditos = segmentoU.Substring(122, 15).toDecimal() / 100;
            // TryParseExact is used here, so a blank or invalid settlement date leaves
            // DataQuitacaoTitulo unset instead of throwing.
            if (DateTime.TryParseExact(segmentoU.Substring(137, 8), "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime quitacao))
                retorno.DataQuitacaoTitulo = quitacao;
            retorno.DebitoCredito = (int)CnabRetorno.TipoDebitoCredito.Credito;

            // Occurrence 06 is the settlement; any other code is reported as a registration event.
            if (retorno.CodOcorrencia == "06") retorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Liquidacao.ToString();
            else retorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Resgistro.ToString();
            return retorno;
        }
    }
}

/*
 * Turns one Caixa CNAB 400 return detail line into a CnabRetorno. It reads fixed zero-based
 * Substring offsets, divides the money fields by 100, and reduces the occurrence code to Quitacao
 * or Outras.
 */
using System;
using Entity.Cnab;
using Util.Extensions;

namespace BLL.Cnab.Cnab400.CaixaEconomica
{
    public class Cnab400RetornoCefBLL
    {
        /// <summary>
        /// Offsets are zero-based, so Substring(3, 14) reads columns 4-17. The line must reach 292
        /// characters (279 + 13), or Substring throws. Example: "0000000012345" at offset 152
        /// becomes 12345 / 100 = 123.45.
        /// </summary>
        public static  CnabRetorno processarRetornoCef(string linha)
        {
            CnabRetorno cnabRetorno = new CnabRetorno();

            cnabRetorno.BancoCodigo = CnabRemessa.CnabBancoCodigo.Caixa.toInt();
            cnabRetorno.CnpjCpfBeneficiario = linha.Substring(3, 14);
            cnabRetorno.CodCarteira = linha.Substring(106, 2);
            cnabRetorno.CodOcorrencia = linha.Substring(108, 2);
            cnabRetorno.NossoNumero = linha.Substring(116, 10).toLong();
            // If a field is not a valid ddMMyy date, TryParseExact fails and the property keeps
            // the value it had after new CnabRetorno().
            DateTime dt;
            if (DateTime.TryParseExact(linha.Substring(146, 6), "ddMMyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                cnabRetorno.DataVencimentoTitulo = dt;
            DateTime dt2;
            if (DateTime.TryParseExact(linha.Substring(110, 6), "ddMMyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt2))
                cnabRetorno.DataQuitacaoTitulo = dt2;
            cnabRetorno.ValTituloMoedaCorrente = linha.Substring(152, 13).toDecimal() / 100;
            cnabRetorno.ValTarifa = linha.Substring(175, 13).toDecimal() / 100;
            cnabRetorno.ValOutrasDespesas = Decimal.Zero;
            cnabRetorno.ValJurosAtraso = linha.Substring(266, 13).toDecimal() / 100;
            cnabRetorno.ValIOF = linha.Substring(214, 13).toDecimal() / 100;
            cnabRetorno.ValAbatimento = linha.Substring(227, 13).toDecimal() / 100;
            cnabRetorno.ValDesconto = linha.Substring(240, 13).toDecimal() / 100;
            cnabRetorno.ValTotalRecebido = linha.Substring(253, 13).toDecimal() / 100;
            cnabRetorno.ValJurosMora = linha.Substring(279, 13).toDecimal() / 100;
            cnabRetorno.ValOutrosCreditos = Decimal.Zero;
            cnabRetorno.DebitoCredito = 2;
            // Only codes 21, 22 and 35 count as payment. The raw code is replaced by the enum
            // name, so it does not survive into the result.
            if (cnabRetorno.CodOcorrencia.Equals("21") || cnabRetorno.CodOcorrencia.Equals("22") || cnabRetorno.CodOcorrencia.Equals("35"))
                cnabRetorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Quitacao.ToString();
            else
                cnabRetorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Outras.ToString();

            return cnabRetorno;
        }

    }


}

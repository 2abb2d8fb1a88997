/*
 * Turns one Itaú CNAB 400 return detail line into a CnabRetorno. It reads fixed zero-based
 * offsets, divides the money fields by 100, and reduces the occurrence code to Quitacao or Outras
 * through listOcorrenciaQuitacaoItau.
 */
using System;
using System.Linq;
using Entity.Cnab;
using Util.Extensions;

namespace BLL.Cnab.Cnab400.Itau
{
    public class Cnab400RetornoItauBLL
    {
        /// <summary>
        /// Offsets are zero-based, so Substring(17, 4) reads columns 18-21. The line needs at least
        /// 354 characters, for NomeSacador at offset 324 with length 30, or Substring throws.
        /// </summary>
        public static CnabRetorno processarRetornoItau(string linha)
        {
            CnabRetorno cnabRetorno = new CnabRetorno();

            cnabRetorno.BancoCodigo = CnabRemessa.CnabBancoCodigo.Itau.toInt();
            cnabRetorno.CnpjCpfBeneficiario = linha.Substring(3, 14);
            cnabRetorno.CodAgenciaBeneficiario = linha.Substring(17, 4).toInt();
            cnabRetorno.DigitoAgenciaBeneficiario = String.Empty;
            cnabRetorno.ContaCorrenteBeneficiario = linha.Substring(23, 5).toInt();
            cnabRetorno.DigitoContaCorrenteBeneficiario = linha.Substring(28, 1);
            cnabRetorno.CodCarteira = linha.Substring(82, 3);
            cnabRetorno.CodOcorrencia = linha.Substring(108, 2);
            cnabRetorno.NossoNumero = linha.Substring(126, 8).toLong();
            DateTime dt;
            // An invalid ddMMyy value leaves the date property at its initial value.
            if (DateTime.TryParseExact(linha.Substring(146, 6), "ddMMyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                cnabRetorno.DataVencimentoTitulo = dt;
            DateTime dt2;
            if (DateTime.TryParseExact(linha.Substring(110, 6), "ddMMyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt2))
                cnabRetorno.DataQuitacaoTitulo = dt2;
            // Decimal.Parse uses the current culture and throws FormatException on an all-blank
            // field. Example: "0000000012345" gives 12345 / 100 = 123.45.
            cnabRetorno.ValTituloMoedaCorrente = Decimal.Parse(linha.Substring(152, 13)) / 100;
            cnabRetorno.ValTarifa = Decimal.Parse(linha.Substring(175, 13)) / 100;
            cnabRetorno.ValOutrasDespesas = Decimal.Zero;
            // Juros de atraso is fixed at zero in this parser, while the amount at offset 266 goes
            // to ValJurosMora.
            cnabRetorno.ValJurosAtraso = Decimal.Zero;
            cnabRetorno.ValIOF = Decimal.Parse(linha.Substring(214, 13)) / 100;
            cnabRetorno.ValAbatimento = Decimal.Parse(linha.Substring(227, 13)) / 100;
            cnabRetorno.ValDesconto = Decimal.Parse(linha.Substring(240, 13)) / 100;
            cnabRetorno.ValTotalRecebido = Decimal.Parse(linha.Substring(253, 13)) / 100;
            cnabRetorno.ValJurosMora = Decimal.Parse(linha.Substring(266, 13)) / 100;
            cnabRetorno.ValOutrosCreditos = Decimal.Parse(linha.Substring(279, 13)) / 100;
            cnabRetorno.NomeSacador = linha.Substring(324, 30);
            cnabRetorno.DebitoCredito = 2;
            // Only codes found in listOcorrenciaQuitacaoItau map to Quitacao. The raw two-digit
            // code is replaced by the enum name.
            if (CnabRetorno.listOcorrenciaQuitacaoItau().Contains(cnabRetorno.CodOcorrencia))
                cnabRetorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Quitacao.ToString();
            else
                cnabRetorno.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.Outras.ToString();


            return cnabRetorno;
        }

    }
}

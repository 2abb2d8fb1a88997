/*
 * Parses one detail line of a Banco do Brasil CNAB 400 return file into a CnabRetorno. Fields are
 * cut at fixed zero-based offsets, and amounts are read as whole cents and divided by 100. The
 * bank's occurrence code is reduced to either liquidated or miscellaneous.
 */
using System;
using System.Globalization;
using Util.Extensions;
using Entity.Cnab;
using Entity.Cnab.Cnab400;

namespace BLL.Cnab.Cnab400.BancoBrasil
{
    /// <summary>
    /// Classe responsável pela leitura do retorno do Banco do Brasil
    /// Listar os métodos:
    /// - processarRetornoBb
    /// </summary>
    public class Cnab400RetornoBbBLL
    {
        public static CnabRetorno processarRetornoBb(string linha)
        {
            CnabRetorno r = new CnabRetorno();
            r.BancoCodigo = (int)CnabRemessa.CnabBancoCodigo.BancoDoBrasil;

            // Substring is zero-based, so offset 17 with length 4 reads columns 18-21, the same
            // agency columns the remittance writer fills.
            r.CodAgenciaBeneficiario = linha.Substring(17, 4).toInt();
            r.DigitoAgenciaBeneficiario = linha.Substring(21, 1);
            r.ContaCorrenteBeneficiario = linha.Substring(22, 8).toInt();
            r.DigitoContaCorrenteBeneficiario = linha.Substring(30, 1);
            r.CodCarteira = linha.Substring(106, 2);
            r.CodOcorrencia = linha.Substring(108, 2);
            r.NossoNumero = linha.Substring(116, 10).toLong();
            DateTime d;
            // A date that fails to parse, such as six zeros, leaves the property at its default
            // instead of throwing.
            if (DateTime.TryParseExact(linha.Substring(146, 6), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) r.DataVencimentoTitulo = d;
            if (DateTime.TryParseExact(linha.Substring(110, 6), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) r.DataQuitacaoTitulo = d;
            // For example, "0000000012345" gives 12345 / 100 = 123.45. A blank field makes
            // decimal.Parse throw, and a line shorter than 292 characters makes Substring throw.
            r.ValTituloMoedaCorrente = (decimal.Parse(linha.Substring(152, 13))) / 100;
            // Here the fee field is only 7 characters long, at offset 181.
            r.ValTarifa = (decimal.Parse(linha.Substring(181, 7))) / 100;
            r.ValOutrasDespesas = (decimal.Parse(linha.Substring(188, 13))) / 100;
            r.ValJurosAtraso = (decimal.Parse(linha.Substring(201, 13))) / 100;
            r.ValIOF = (decimal.Parse(linha.Substring(214, 13))) / 100;
            r.ValAbatimento = (decimal.Parse(linha.Substring(227, 13))) / 100;
            r.ValDesconto = (decimal.Parse(linha.Substring(240, 13))) / 100;
            r.ValTotalRecebido = (decimal.Parse(linha.Substring(253, 13))) / 100;
            r.ValJurosMora = (decimal.Parse(linha.Substring(266, 13))) / 100;
            r.ValOutrosCreditos = (decimal.Parse(linha.Substring(279, 13))) / 100;
            r.DebitoCredito = (int)CnabRetorno.TipoDebitoCredito.Credito;
            // Codes 05, 06, 07, 08 and 15 count as liquidated. Every other code becomes
            // TITULODIVERSOS, and the bank's raw code is not kept in r.
            if (r.CodOcorrencia == "05" || r.CodOcorrencia == "06" || r.CodOcorrencia == "07" || r.CodOcorrencia == "08" || r.CodOcorrencia == "15")
                r.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.TITULOLIQUIDADO.ToString();//liquidado
            else
                r.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.TITULODIVERSOS.ToString();
            return r;

        }
    }
}

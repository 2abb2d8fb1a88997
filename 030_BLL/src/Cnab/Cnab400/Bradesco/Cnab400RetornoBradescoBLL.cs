/*
 * Parses one detail line of a Bradesco CNAB 400 return file into a CnabRetorno. It reads dates and
 * amounts the same way as the Banco do Brasil reader, but uses Bradesco's own offsets for
 * document, wallet, agency, account and NossoNumero. Only occurrence 06 counts as liquidated.
 */
using System;
using System.Globalization;
using Util.Extensions;
using Entity.Cnab;
using Entity.Cnab.Cnab400;

namespace BLL.Cnab.Cnab400.Bradesco
{
    /// <summary>
    /// Classe responsável pela leitura do retorno do Banco Bradesco
    /// Listar os métodos:
    /// - processarRetornoBradesco
    /// </summary>
    public class Cnab400RetornoBradescoBLL
    {
        public static CnabRetorno processarRetornoBradesco(string linha)
        {
            CnabRetorno r = new CnabRetorno();

            r.BancoCodigo = (int)CnabRemessa.CnabBancoCodigo.Bradesco;

            //Registro Detalhe
            r.CnpjCpfBeneficiario = linha.Substring(3, 14);
            // The agency is five characters at zero-based offset 24, and the line has no agency
            // check digit, so the digit is set to empty.
            r.CodAgenciaBeneficiario = linha.Substring(24, 5).toInt();
            r.DigitoAgenciaBeneficiario = string.Empty;
            r.ContaCorrenteBeneficiario = linha.Substring(29, 7).toInt();
            r.DigitoContaCorrenteBeneficiario = linha.Substring(36, 1);
            // In this layout the wallet, at offset 22, comes before the agency.
            r.CodCarteira = linha.Substring(22, 2);
            r.CodOcorrencia = linha.Substring(108, 2);
            // NossoNumero spans 19 characters starting at offset 126.
            r.NossoNumero = linha.Substring(126, 19).toLong();
            DateTime d;
            if (DateTime.TryParseExact(linha.Substring(146, 6), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) r.DataVencimentoTitulo = d;
            if (DateTime.TryParseExact(linha.Substring(110, 6), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) r.DataQuitacaoTitulo = d;
            // Each amount is 13 digits of cents: "0000000012345" becomes 123.45. A blank field
            // makes decimal.Parse throw, and a line shorter than 292 characters makes Substring
            // throw.
            r.ValTituloMoedaCorrente = (decimal.Parse(linha.Substring(152, 13))) / 100;
            // The fee is a full 13-character amount here, unlike the 7-character fee field in the
            // Banco do Brasil reader.
            r.ValTarifa = (decimal.Parse(linha.Substring(175, 13))) / 100;
            r.ValOutrasDespesas = (decimal.Parse(linha.Substring(188, 13))) / 100;
            r.ValJurosAtraso = (decimal.Parse(linha.Substring(201, 13))) / 100;
            r.ValIOF = (decimal.Parse(linha.Substring(214, 13))) / 100;
            r.ValAbatimento = (decimal.Parse(linha.Substring(227, 13))) / 100;
            r.ValDesconto = (decimal.Parse(linha.Substring(240, 13))) / 100;
            r.ValTotalRecebido = (decimal.Parse(linha.Substring(253, 13))) / 100;
            r.ValJurosMora = (decimal.Parse(linha.Substring(266, 13))) / 100;
            r.ValOutrosCreditos = (decimal.Parse(linha.Substring(279, 13))) / 100;
            r.NomeSacador = string.Empty;
            // Every parsed line is marked as a credit.
            r.DebitoCredito = (int)CnabRetorno.TipoDebitoCredito.Credito;

            // Only 06 maps to TITULOLIQUIDADO. Every other code becomes TITULODIVERSOS, which
            // overwrites the raw bank code.
            if (r.CodOcorrencia == "06")
                r.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.TITULOLIQUIDADO.ToString();
            else
                r.CodOcorrencia = CnabRetorno.TipoOcorrenciaRetorno.TITULODIVERSOS.ToString();

            return r;
        }
    }
}

/*
 * Holds one type-1 detail record of a CNAB 400 remittance, one per slip in
 * Cnab400Layout.Movimentos. It covers the beneficiary's account and codes, the bank number, the
 * due date and amount, the instructions, the interest, discount, IOF and rebate, the payer's
 * address, protest days, the issuer and the fine. The constructor presets record code 1,
 * occurrence code 1, acceptance "N" and the issuer TIPO_EMITENTE.CLIENTE. It sets every other
 * string to empty and all four dates to Tool.getDefaultDateTime(). The numbers and NossoNumero
 * stay 0.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab400
{
    /// <summary>
    /// The detail record (type 1) of one slip in a CNAB 400 remittance.
    /// </summary>
    [Serializable]
    public class Cnab400Movimento
    {
        /// <summary>
        /// Bradesco's fine indicator: 0 = no fine, 2 = fine as a percentage.
        /// </summary>
        public enum INFO_MULTA_BRADESCO
        {
            Cobrar_IdMora_DtVenc = 0,
            Percentual = 2
        }

        public int CodRegistro { get; set; }
        public int TipoInscCedente { get; set; }
        public string CnpjCpfCedente { get; set; }
        public int CodAgenciaBeneficiario { get; set; }
        public string DigitoAgenciaBeneficiario { get; set; }
        public int ContaCorrenteBeneficiario { get; set; }
        public string DigitoContaCorrenteBeneficiario { get; set; }
        public string CodCedente { get; set; }
        public string NumControleParticipante { get; set; }
        /// <summary>
        /// A plain long here, while the CNAB 240 segments use the NossoNumero class with its check
        /// digit, installment and modality.
        /// </summary>
        public long NossoNumero { get; set; }
        public string DigitoCarteira { get; set; }
        public string CodCarteira { get; set; }
        public string CodCarteiraRemessa { get; set; }
        /// <summary>
        /// Preset to 1 by the constructor, so any other occurrence has to be set explicitly.
        /// </summary>
        public int CodOcorrencia { get; set; }
        public string SeuNumero { get; set; }
        public DateTime DataVencimentoTitulo { get; set; }
        public decimal ValTituloMoedaCorrente { get; set; }
        public decimal ValOutraMoeda { get; set; }
        public string UnidValorMoeda { get; set; }
        public int NumBanco { get; set; }
        public int EspecieDocumento { get; set; }
        public string TipoAceite { get; set; }
        public DateTime DataEmissaoTitulo { get; set; }
        public int PrimeiraInstrucaoCobranca { get; set; }
        public int SegundaInstrucaoCobranca { get; set; }
        public decimal ValMoraDia { get; set; }
        public DateTime DataLimiteDesconto { get; set; }
        public decimal ValDesconto { get; set; }
        public decimal ValIOF { get; set; }
        public decimal ValAbatimento { get; set; }
        public int TipoInscSacado { get; set; }
        /// <summary>
        /// This is paired with TipoInscSacado, just as CnpjCpfCedente is paired with
        /// TipoInscCedente.
        /// </summary>
        public string CpfSacado { get; set; }
        public string NomeSacado { get; set; }
        public string EndSacado { get; set; }
        public string BairroSacado { get; set; }
        public string CepSacado { get; set; }
        public string ComplCepSacado { get; set; }
        public string MunicipioSacado { get; set; }
        public string UfSacado { get; set; }
        public string NomeSacador { get; set; }
        public int DiasProtesto { get; set; }
        /// <summary>Who prints and sends the slip (TIPO_EMITENTE).</summary>
        public int Emitente { get; set; }
        /// <summary>
        /// The fine is kept both as these loose fields (indicator text, percentage, value, start
        /// date) and as the nested Cnab400Multa. InfMulta is a string, unlike the
        /// INFO_MULTA_BRADESCO values.
        /// </summary>
        public string InfMulta { get; set; }
        public decimal PercentMulta { get; set; }
        public decimal ValorMulta { get; set; }
        public DateTime DataCobrancaMulta { get; set; }
        /// <summary>
        /// The constructor creates this, so it is never null on a new record.
        /// </summary>
        public Cnab400Multa Cnab400Multa { get; set; }
        /// <summary>
        /// Left at 0, unlike the header's 1. Each movement needs its own value.
        /// </summary>
        public int NumSeqRegistro { get; set; }

        public Cnab400Movimento()
        {
            CodRegistro = 1;
            CnpjCpfCedente = DigitoAgenciaBeneficiario = DigitoContaCorrenteBeneficiario = string.Empty;
            CodCedente = NumControleParticipante = string.Empty;
            DigitoCarteira = CodCarteira = CodCarteiraRemessa = string.Empty;
            CodOcorrencia = 1;
            SeuNumero = string.Empty;
            // All four dates share one default, so a slip with no discount or fine still has a
            // non-empty date in those fields.
            DataVencimentoTitulo = DataEmissaoTitulo = DataLimiteDesconto = DataCobrancaMulta = Tool.getDefaultDateTime();
            UnidValorMoeda = string.Empty;
            // Starts as the one-letter code "N" rather than empty like the other strings.
            TipoAceite = "N";
            CpfSacado = NomeSacado = EndSacado = BairroSacado = string.Empty;
            CepSacado = ComplCepSacado = MunicipioSacado = UfSacado = NomeSacador = string.Empty;
            // The issuer enum is cast to int because the property is an int.
            Emitente = (int)TIPO_EMITENTE.CLIENTE;
            InfMulta = string.Empty;
            Cnab400Multa = new Cnab400Multa();
        }
    }
}

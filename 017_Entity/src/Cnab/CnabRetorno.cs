using System;
using System.Collections.Generic;
using Util;

namespace Entity.Cnab
{
    /// <summary>
    /// One slip read from a bank's return file: what was paid, when, and the beneficiary it was
    /// paid to.
    /// </summary>
    public class CnabRetorno
    {
        /// <summary>
        /// What the bank reports about the slip; the readers keep the name of the value in
        /// CodOcorrencia.
        /// </summary>
        public enum TipoOcorrenciaRetorno
        {
            EntradaConfirmada,
            Liquidacao,
            Quitacao,
            TITULOLIQUIDADO,
            Resgistro,
            Diversas,
            Outras,
            TITULODIVERSOS
        }

        public enum TipoDebitoCredito
        {
            Debito = 1,
            Credito = 2
        }

        public enum TipoTitulo
        {
            Debito = TipoDebitoCredito.Debito,
            Credito = TipoDebitoCredito.Credito
        }

        public int BancoCodigo { get; set; }
        public string CodCarteira { get; set; }
        public string CodTransmissao { get; set; }
        public string CodOcorrencia { get; set; }
        public long NossoNumero { get; set; }
        public DateTime DataVencimentoTitulo { get; set; }
        public DateTime DataQuitacaoTitulo { get; set; }
        public decimal ValTituloMoedaCorrente { get; set; }
        public decimal ValTarifa { get; set; }
        public decimal ValOutrasDespesas { get; set; }
        public decimal ValOutrosCreditos { get; set; }
        public decimal ValDesconto { get; set; }
        public decimal ValAbatimento { get; set; }
        public decimal ValIOF { get; set; }
        public decimal ValJurosAtraso { get; set; }
        public decimal ValJurosMora { get; set; }
        public decimal ValTotalRecebido { get; set; }
        public string CnpjCpfSacador { get; set; }
        public string NomeSacador { get; set; }
        public int DebitoCredito { get; set; }
        public string CnpjCpfBeneficiario { get; set; }
        public int CodCedenteBeneficiario { get; set; }
        public int CodAgenciaBeneficiario { get; set; }
        public string DigitoAgenciaBeneficiario { get; set; }
        public int ContaCorrenteBeneficiario { get; set; }
        public string DigitoContaCorrenteBeneficiario { get; set; }

        public CnabRetorno()
        {
            CodCarteira = CodTransmissao = CodOcorrencia = string.Empty;
            DataVencimentoTitulo = DataQuitacaoTitulo = Tool.getDefaultDateTime();
            CnpjCpfSacador = NomeSacador = string.Empty;
            CnpjCpfBeneficiario = DigitoAgenciaBeneficiario = DigitoContaCorrenteBeneficiario = string.Empty;
        }

        /// <summary>
        /// Occurrence codes of the Itaú return that settle the slip: normal, partial and
        /// notary-office settlement.
        /// </summary>
        public static List<string> listOcorrenciaQuitacaoItau() => new List<string>() { "06", "07", "08" };
    }
}

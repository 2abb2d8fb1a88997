/*
 * Holds the record that opens a CNAB 400 remittance, ahead of the movements and trailer in
 * Cnab400Layout. The constructor presets the fixed values of a collection remittance: record code
 * 0, remittance code 1 with the literal "REMESSA", service code 1 with the literal "COBRANCA", and
 * sequence number 1. Every string starts empty and the recording date starts at
 * Tool.getDefaultDateTime(). The numeric account and bank fields stay 0.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab400
{
    /// <summary>
    /// The header record (type 0) of a CNAB 400 remittance.
    /// </summary>
    [Serializable]
    public class Cnab400Header
    {
        public int CodRegistro { get; set; }
        public int CodRemessa { get; set; }
        public string LitTransmissao { get; set; }
        public int CodServico { get; set; }
        public string LitServico { get; set; }
        public int CodAgenciaCedente { get; set; }
        public string DigitoAgenciaCedente { get; set; }
        public int ContaCorrenteCedente { get; set; }
        public string DigitoContaCorrenteCedente { get; set; }
        public string CodCedente { get; set; }
        public string CodCedenteLider { get; set; }
        public string CodTransmissao { get; set; }
        public string NomeCedente { get; set; }
        public int CodBanco { get; set; }
        public string NomeBanco { get; set; }
        public DateTime DataGravacao { get; set; }
        public string IdentificacaoSistema { get; set; }
        /// <summary>
        /// Not preset, so it stays 0 unless it is assigned. Only NumSeqRegistro gets a starting
        /// count.
        /// </summary>
        public int NumRemessa { get; set; }
        public int NumSeqRegistro { get; set; }

        public Cnab400Header()
        {
            CodRegistro = 0;
            CodRemessa = 1;
            LitTransmissao = "REMESSA";
            CodServico = 1;
            LitServico = "COBRANCA";
            DigitoAgenciaCedente = DigitoContaCorrenteCedente = string.Empty;
            CodCedente = CodCedenteLider = CodTransmissao = string.Empty;
            NomeCedente = NomeBanco = string.Empty;
            DataGravacao = Tool.getDefaultDateTime();
            IdentificacaoSistema = string.Empty;
            // The header takes sequence 1, and the movement records carry their own
            // NumSeqRegistro.
            NumSeqRegistro = 1;
        }
    }
}

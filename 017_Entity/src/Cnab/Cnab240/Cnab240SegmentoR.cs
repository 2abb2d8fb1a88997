/*
 * Holds a slip's R record: two further discounts, the fine, payer information lines, the payment
 * deadline and the account to debit, with a link on to the S segment. The constructor creates
 * every nested part, sets all five strings to empty and the deadline to Tool.getDefaultDateTime(),
 * and leaves Cnab240SegmentoS null.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The R segment of a CNAB 240 remittance: the second and third discounts, the fine and the
    /// debit account of a slip.
    /// </summary>
    [Serializable]
    public class Cnab240SegmentoR
    {
        public Controle Controle { get; set; }
        public Servico Servico { get; set; }
        /// <summary>
        /// These two add to the single Desconto carried by the P segment.
        /// </summary>
        public Desconto Desconto2 { get; set; }
        public Desconto Desconto3 { get; set; }
        public JurosMulta Multa { get; set; }
        public string InformacaoPagador { get; set; }
        public string Informacao3 { get; set; }
        public string Informacao4 { get; set; }
        public string Cnab { get; set; }
        public DateTime DataLimitePagamento { get; set; }
        public int CodOcorrenciaSacado { get; set; }
        /// <summary>
        /// This reuses ContaCorrente, the same type as the P segment's account.
        /// </summary>
        public ContaCorrente ContaDebito { get; set; }
        public int IdentEmissaoAvisoDebito { get; set; }
        public string Cnab2 { get; set; }
        /// <summary>
        /// This stays null until a messages segment is attached. It is the last link of the P→Q→R→S
        /// chain.
        /// </summary>
        public Cnab240SegmentoS Cnab240SegmentoS { get; set; }

        public Cnab240SegmentoR()
        {
            Controle = new Controle();
            Servico = new Servico();
            Desconto2 = new Desconto();
            Desconto3 = new Desconto();
            Multa = new JurosMulta();
            InformacaoPagador = Informacao3 = Informacao4 = string.Empty;
            Cnab = Cnab2 = string.Empty;
            DataLimitePagamento = Tool.getDefaultDateTime();
            ContaDebito = new ContaCorrente();
        }
    }
}

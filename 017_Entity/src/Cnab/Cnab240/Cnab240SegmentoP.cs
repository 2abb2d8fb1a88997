/*
 * Gathers all the fields of a slip's P detail record. Part of them sit in nested parts (control,
 * service, account, bank number, collection type, interest, discount, company) and the rest are
 * loose values. The record links to its Q segment, which links on to R and then S. The constructor
 * creates every nested part except the Q segment, sets each string to empty and both dates to
 * Tool.getDefaultDateTime(), and leaves the numbers at 0.
 */
using System;
using Util;

namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The P segment of a CNAB 240 remittance: the detail record of one bank slip. The Q, R and S
    /// segments of the same slip hang off it (P→Q→R→S).
    /// </summary>
    [Serializable]
    public class Cnab240SegmentoP
    {
        public Controle Controle { get; set; }
        public Servico Servico { get; set; }
        public ContaCorrente ContaCorrente { get; set; }
        public NossoNumero NossoNumero { get; set; }
        public CaracteristicaCobranca CaracteristicaCobranca { get; set; }
        public string NumDocumento { get; set; }
        public DateTime DataVencimento { get; set; }
        public decimal ValorTitulo { get; set; }
        public int AgenciaCobradora { get; set; }
        public string Dv { get; set; }
        public int EspecieTitulo { get; set; }
        public string Aceite { get; set; }
        public DateTime DataEmissao { get; set; }
        /// <summary>
        /// Interest uses JurosMulta, the same type the R segment uses for its fine.
        /// </summary>
        public JurosMulta Juros { get; set; }
        public Desconto Desconto { get; set; }
        public decimal ValorIof { get; set; }
        public decimal ValorAbatimento { get; set; }
        public string UsoBeneficiario { get; set; }
        public int CodProtesto { get; set; }
        public int PrazoProtesto { get; set; }
        public int CodBaixaDevolucao { get; set; }
        public string PrazoBaixaDevolucao { get; set; }
        public int CodMoeda { get; set; }
        public long NumContrato { get; set; }
        public string Cnab { get; set; }
        public Empresa Empresa { get; set; }
        /// <summary>
        /// The constructor does not create this, so it stays null until a Q segment is attached.
        /// Code that walks P→Q→R→S has to check it.
        /// </summary>
        public Cnab240SegmentoQ Cnab240SegmentoQ { get; set; }

        public Cnab240SegmentoP()
        {
            Controle = new Controle();
            Servico = new Servico();
            ContaCorrente = new ContaCorrente();
            NossoNumero = new NossoNumero();
            CaracteristicaCobranca = new CaracteristicaCobranca();
            NumDocumento = string.Empty;
            // Both dates start at Tool.getDefaultDateTime() rather than at default(DateTime).
            DataVencimento = Tool.getDefaultDateTime();
            Dv = string.Empty;
            Aceite = string.Empty;
            DataEmissao = Tool.getDefaultDateTime();
            Juros = new JurosMulta();
            Desconto = new Desconto();
            UsoBeneficiario = string.Empty;
            PrazoBaixaDevolucao = string.Empty;
            Cnab = string.Empty;
            Empresa = new Empresa();
        }
    }
}

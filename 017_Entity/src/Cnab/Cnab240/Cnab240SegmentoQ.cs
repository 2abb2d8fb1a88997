/*
 * Holds a slip's Q record: the payer's data, the guarantor, and the correspondent bank's code and
 * bank number, with a link on to the R segment. The constructor creates the nested parts, empties
 * both strings and leaves Cnab240SegmentoR null.
 */
using System;

namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The Q segment of a CNAB 240 remittance: the payer and the guarantor of a slip.
    /// </summary>
    [Serializable]
    public class Cnab240SegmentoQ
    {
        public Controle Controle { get; set; }
        public Servico Servico { get; set; }
        public DadosPagador DadosPagador { get; set; }
        public SacadorAvalista SacadorAvalista { get; set; }
        public int CodigoCorrespondenteCompensacao { get; set; }
        public string NossoNumeroBancoCorrespondente { get; set; }
        public string Cnab { get; set; }
        /// <summary>
        /// This stays null until an R segment is attached. A slip with only P and Q ends its chain
        /// here.
        /// </summary>
        public Cnab240SegmentoR Cnab240SegmentoR { get; set; }

        public Cnab240SegmentoQ()
        {
            Controle = new Controle();
            Servico = new Servico();
            DadosPagador = new DadosPagador();
            SacadorAvalista = new SacadorAvalista();
            NossoNumeroBancoCorrespondente = string.Empty;
            Cnab = string.Empty;
        }
    }
}

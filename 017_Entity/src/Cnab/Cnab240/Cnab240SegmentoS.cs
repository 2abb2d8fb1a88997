using System;

namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The S segment of a CNAB 240 remittance: the messages printed on a slip.
    /// </summary>
    [Serializable]
    public class Cnab240SegmentoS
    {
        /// <summary>
        /// Where the messages are printed: front (1), back (2) or the instructions of the
        /// compensation form (3).
        /// </summary>
        public enum IdentificadorImpressao
        {
            Primeira = 1,
            Ultima = 2,
            ComposicaoTotal = 3,
            ExecutarAntesDaLinha = Primeira,
            ExecutarDepoisDaLinha = Ultima
        }

        public Controle Controle { get; set; }
        public Servico Servico { get; set; }
        public IdentificadorImpressao TipoImpressao { get; set; }
        public int NumLinha { get; set; }
        public string Mensagem { get; set; }
        public int TipoFonte { get; set; }
        public string Informacao5 { get; set; }
        public string Informacao6 { get; set; }
        public string Informacao7 { get; set; }
        public string Informacao8 { get; set; }
        public string Informacao9 { get; set; }
        public string Cnab { get; set; }

        public Cnab240SegmentoS()
        {
            Controle = new Controle();
            Servico = new Servico();
            TipoImpressao = IdentificadorImpressao.ComposicaoTotal;
            Mensagem = string.Empty;
            Informacao5 = Informacao6 = Informacao7 = Informacao8 = Informacao9 = string.Empty;
            Cnab = string.Empty;
        }
    }
}

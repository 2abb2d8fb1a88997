namespace Entity.Cnab.Cnab240
{
    /// <summary>
    /// The bank's number of a slip ("nosso número") as the P segment writes it.
    /// </summary>
    public class NossoNumero
    {
        public long NumTitulo { get; set; }
        public int NumTituloDv { get; set; }
        public int Parcela { get; set; }
        public int Modalidade { get; set; }
        public int TipoFormulario { get; set; }
        public string Espaco { get; set; }
        public string AnoAtual { get; set; }

        public NossoNumero()
        {
            Espaco = string.Empty;
            AnoAtual = string.Empty;
        }
    }
}

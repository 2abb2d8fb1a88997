namespace ApiImendes.Enums
{
    /// <summary>
    /// Why the service gave a product back; the value is the code it sends in motivo.
    /// </summary>
    public enum MotivoDevolucaoType
    {
        MotivoDevolucaoTroca = 1,
        MotivoDevolucaoNegativaoNFCe = 2,
        MotivoDevolucaoErro = 3
    }

    /// <summary>
    /// Whether the exempted ICMS is deducted: version 2 sends the number of Sim (1), version 3 the
    /// name S. The values are distinct so that each name reads back as itself.
    /// </summary>
    public enum IndicadorDiminuirIcmsDesoneradoEnumerator
    {
        Nao = 0,
        Sim = 1,
        S = 2
    }
}

using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>The government entity buying with the reduced rate of the NF-e (tpEnteGov).</summary>
    public enum TipoEnteGovernamentalEnumerator
    {
        [Description("Nenhum")]
        Nenhum = 0,
        [Description("União")]
        Uniao = 1,
        [Description("Estado")]
        Estado = 2,
        [Description("Distrito Federal")]
        DistritoFederal = 3,
        [Description("Município")]
        Municipio = 4
    }

    /// <summary>The reason given when an NFS-e is cancelled (cMotivo).</summary>
    public enum MotivoCancelamentoNfseEnumerator
    {
        [Description("Erro na emissão")]
        ErroEmissao = 1,
        [Description("Serviço não prestado")]
        ServicoNaoPrestado = 2,
        [Description("Outros")]
        Outros = 9
    }

    /// <summary>The notes the daily tax chart counts, by their model number.</summary>
    public enum TipoNotaParaGraficoDiarioImpostosEnumerator
    {
        [Description("Todas")]
        Todas = 0,
        [Description("NF-e")]
        NFe = 55,
        [Description("SAT")]
        SAT = 59,
        [Description("NFC-e")]
        NFCe = 65
    }
}

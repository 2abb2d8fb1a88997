using System.ComponentModel;

namespace Entity.Enumerators.SintegraSpedEnumerators
{
    /// <summary>
    /// filtro tipo data disponível para campo tipo_data_relatorio_sintegra_sped
    /// parametro GERAL -> Sintegra/Sped -> Tipo de Data nos relatório
    /// </summary>
    public enum FiltroDataSaidaSpedSintegraEnumerator
    {
        /// <summary>
        /// The value is held in tipo_data_relatorio_sintegra_sped; None = 0 means not set.
        /// </summary>
        [Description("")]
        None = 0,
        [Description("Gravação")]
        Gravacao = 1,
        [Description("Emissão nota (original)")]
        EmissaoNota = 2,
        [Description("Autorização")]
        AutorizacaoRecebimento = 3,
        // The names the SPED and SINTEGRA code uses for the same values.
        [Description("Gravação")]
        DATA_MOVIMENTO = Gravacao,
        [Description("Emissão nota (original)")]
        DATA_EMISSAO_NOTA = EmissaoNota,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Gravação")] DataSaidaStrategy = Gravacao,
    }
}

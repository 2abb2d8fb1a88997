/*
 * Movement indicator for a report block: 0 means the block has data and 1 that it has none. The
 * ten later members are second names for these two values, with matching labels.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum IndicadorMovimento
    {
        [Description("Bloco com dados informados")]
        BlocoComDadosInformado = 0,

        /// <summary>
        /// The value is inverted against a has-data flag: true for has-data matches 0 here, while a
        /// bool converted to int gives 1, which is BlocoSemDadosInformado.
        /// </summary>
        [Description("Bloco sem dados informados")]
        BlocoSemDadosInformado = 1,
        // The names the SPED and SINTEGRA code uses for the same values.
        [Description("Bloco com dados informados")]
        BlocoComDados = BlocoComDadosInformado,
        [Description("Bloco com dados informados")]
        BLOCO_COM_DADOS = BlocoComDadosInformado,
        [Description("Bloco com dados informados")]
        COM_DADOS = BlocoComDadosInformado,
        [Description("Bloco com dados informados")]
        ComDados = BlocoComDadosInformado,
        [Description("Bloco com dados informados")]
        Com_Dados = BlocoComDadosInformado,
        [Description("Bloco com dados informados")]
        TODOS_BLOCOS_COM_DADOS = BlocoComDadosInformado,
        [Description("Bloco sem dados informados")]
        BlocoSemDados = BlocoSemDadosInformado,
        [Description("Bloco sem dados informados")]
        BLOCO_SEM_DADOS = BlocoSemDadosInformado,
        [Description("Bloco sem dados informados")]
        SEM_DADOS = BlocoSemDadosInformado,
        [Description("Bloco sem dados informados")]
        Sem_Dados = BlocoSemDadosInformado,
    }
}

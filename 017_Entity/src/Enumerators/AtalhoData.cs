/*
 * Date-range shortcuts, numbered implicitly 0 to 13 in declaration order. Hoje is 0 and the
 * default, and Customizado is 13.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum AtalhoData
    {
        [Description("Hoje")]
        Hoje,
        [Description("Ontem")]
        Ontem,
        [Description("Essa semana")]
        EssaSemana,
        [Description("Última semana")]
        UltimaSemana,
        [Description("Últimos 7 dias")]
        Ultimos7Dias,
        [Description("Próxima semana")]
        ProximaSemana,
        [Description("Esse mês")]
        EsseMes,
        [Description("Último mês")]
        UltimoMes,
        [Description("Últimos 30 dias")]
        Ultimos30Dias,
        [Description("Próximo mês")]
        ProximoMes,
        [Description("Esse ano")]
        EsseAno,
        [Description("Último ano")]
        UltimoAno,
        [Description("Próximo ano")]
        ProximoAno,
        [Description("Customizado")]
        Customizado,
        /// <summary>
        /// CTRLP is a second name for Hoje, value 0. A member inserted before Customizado would
        /// shift the stored number of every member after it.
        /// </summary>
        [System.ComponentModel.Description("Hoje")] CTRLP = Hoje,
        // The names the Estoque screens use for the same values.
        [System.ComponentModel.Description("Esse mês")] VendasMensal = EsseMes,
    }
}

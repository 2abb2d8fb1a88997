using System.ComponentModel;

namespace EntityDroid.Enumerators.MovimentoEnumerators
{
    public enum SituacaoMovimentoEnumerator
    {
        [Description("Todos não apagados")]
        Todos = 0,
        [Description("Efetivado")]
        Efetivado = 1, 
        [Description("Não efetivado")]
        NaoEfetivado = 2,
        [Description("Desefetivado")]
        Desefetivado = 3,
        [Description("Apagado")]
        Apagado = 4
    }
}

/*
 * Print item kind with implicit values 0 to 2 and lowercase Description keys.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.StonePosEnumerators
{
    public enum ImpressaoTipoStonePosEnumerator
    {
        [Description("text")]
        Text, 
        [Description("line")]
        Linha, 
        [Description("image")]
        Imagem
    }
}

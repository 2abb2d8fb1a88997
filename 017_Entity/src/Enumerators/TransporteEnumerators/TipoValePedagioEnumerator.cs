/*
 * Toll-voucher types whose values equal the codes in their labels; POSSUI_TAG is another name for
 * Tag (1).
 */
using System.ComponentModel;

namespace Entity.Enumerators.TransporteEnumerators
{
    public enum TipoValePedagioEnumerator
    {
        [Description("")]
        None = 0,
        [Description("01 - Tag")]
        Tag = 1,
        [Description("04 - Leitura de placa")]
        LeituraPlaca = 4,
        [System.ComponentModel.Description("01 - Tag")] POSSUI_TAG = Tag
    }
}

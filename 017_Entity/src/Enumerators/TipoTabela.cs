/*
 * Table kinds, implicit 0 to 4, with NONE the default. Pessoa is a second name for CLIENTE, 1.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum TipoTabela
    {
        [Description("NONE")]
        NONE,
        [Description("CLIENTE")]
        CLIENTE,
        [Description("PRODUTO")]
        PRODUTO,
        [Description("Funcionario")]
        Funcionario,
        [Description("Movimento")]
        Movimento,
        [System.ComponentModel.Description("CLIENTE")] Pessoa = CLIENTE
    }
}

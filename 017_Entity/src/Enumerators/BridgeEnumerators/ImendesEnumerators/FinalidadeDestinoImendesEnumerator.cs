/*
 * Numbers the four purposes of a destination from 0 to 3, each with a Portuguese Description;
 * Revenda, at 0, is the default.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.ImendesEnumerators;

public enum FinalidadeDestinoImendesEnumerator {
    [Description("Revenda")]
    Revenda                   = 0,
    [Description("Insumo")]
    Insumo                    = 1,
    [Description("Use e consumo ou ativo imobilizado")]
    UsoConsumoOuAtivoImobilizado = 2,
    [Description("Bonificação")]
    Bonificacao               = 3
}

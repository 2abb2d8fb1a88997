/*
 * Three tax table types, 0 to 2, each with a second name: Produto shares NCM's 0, Servico shares
 * LC1162003's 2 and Nbs shares NBS's 1.
 */
using System.ComponentModel;

namespace Entity.Enumerators.CargaTributariaEnumerator;

public enum TipoTabelaTributaria {
    [Description("NCM")]
    NCM = 0,
    [Description("NBS")]
    NBS = 1,
    [Description("LC 116/2003")]
    LC1162003 = 2,
    [System.ComponentModel.Description("NCM")] Produto = NCM,
    [System.ComponentModel.Description("LC 116/2003")] Servico = LC1162003,
    [System.ComponentModel.Description("NBS")] Nbs = NBS
}

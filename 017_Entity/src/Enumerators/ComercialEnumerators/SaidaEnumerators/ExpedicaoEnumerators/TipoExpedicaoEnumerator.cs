/*
 * Three small dispatch enums: progress from 0 (not started) to 2 (finished), dispatch per movement
 * or per packing list, and the screen mode.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators;

public enum ExpedicaoDescricao {
    [Description("Não iniciada")]
    ExpedicaoNaoIniciada = 0,
    [Description("Em andamento")]
    ExpedicaoEmAndamento = 1,
    [Description("Finalizada")]
    ExpedicaoFinalizada = 2
}

/// <summary>
/// Starts at 1, so 0 has no name. MOVIMENTO and ROMANEIO are second names with the same values and
/// Descriptions.
/// </summary>
public enum TipoExpedicao {
    [Description("Expedição por movimento")]
    ExpedicaoPorMovimento = 1,
    [Description("Expedição por romaneio")]
    ExpedicaoPorRomaneio = 2,
    [System.ComponentModel.Description("Expedição por movimento")] MOVIMENTO = ExpedicaoPorMovimento,
    [System.ComponentModel.Description("Expedição por romaneio")] ROMANEIO = ExpedicaoPorRomaneio
}

public enum ModoTelaExpedicaoEnumerator {
    [Description("Padrão")]
    Padrao = 0,
    [Description("Entrega programada")]
    EntregaProgramada = 1
}

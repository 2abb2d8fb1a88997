/*
 * Lists the management reports as 1 to 9, with None at 0, and gives each a Portuguese caption as
 * its Description. Ten second names follow that reuse these values, and each repeats its target's
 * Description. Reading the attribute therefore gives the same caption whichever name the runtime
 * picks for a value.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.RelatoriosGerenciaisEnumerators;

public enum TipoRelatorioGerencial {
    [Description("")]
    None = 0,
    [Description("Resumo de notas emitidas")]
    ResumoNotaEmitida = 1,
    [Description("Resumo de notas emitidas por forma de pagamento")]
    ResumoNotaPorFormaDePagamento = 2,
    [Description("Resumo diario de notas emitidas por forma pagamento")]
    ResumoDiarioDeNotaPorFormaDePagamento = 3,
    [Description("Itens cancelados")]
    ItemCancelado = 4,
    [Description("Relatório de entregas resumido")]
    EntregaResumido = 5,
    [Description("Relatório de entregas detalhado")]
    EntregaDetalhado = 6,
    [Description("Resumo de produtos vendidos")]
    ResumoDeProdutoVendido = 7,
    [Description("Exportação de arquivos XML")]
    ExportarArquivoXml = 8,
    [Description("Totalizadores por modelo TEF")]
    TotalizadoresPorModeloTef = 9,
    /// <summary>
    /// Enum.ToString on a value with several names returns one of them, with no guarantee which.
    /// Code that compares names instead of values, such as RESUMO_NOTA_ESPECIE against
    /// ResumoNotaEmitida, may not match, so compare the values.
    /// </summary>
    [System.ComponentModel.Description("Resumo de notas emitidas")] RESUMO_NOTA_ESPECIE = ResumoNotaEmitida,
    [System.ComponentModel.Description("Resumo de notas emitidas por forma de pagamento")] RESUMO_NOTA_RECEBIMENTOS = ResumoNotaPorFormaDePagamento,
    [System.ComponentModel.Description("Resumo diario de notas emitidas por forma pagamento")] RESUMO_NOTA_RECEBIMENTOS_DIARIO = ResumoDiarioDeNotaPorFormaDePagamento,
    [System.ComponentModel.Description("Relatório de entregas resumido")] RESUMO_ENTREGA = EntregaResumido,
    [System.ComponentModel.Description("Relatório de entregas detalhado")] DETALHADO_ENTREGA = EntregaDetalhado,
    /// <summary>
    /// ItemCancelado = 4 has two extra names, this one and ItensCanceladosAcimaDoValorPermitido, so
    /// all three names compare equal.
    /// </summary>
    [System.ComponentModel.Description("Itens cancelados")] RelatorioItemCancelados = ItemCancelado,
    [System.ComponentModel.Description("Resumo de produtos vendidos")] RelatorioResumoProdutosVendidos = ResumoDeProdutoVendido,
    [System.ComponentModel.Description("Totalizadores por modelo TEF")] RelatorioTotalizadorTef = TotalizadoresPorModeloTef,
    [System.ComponentModel.Description("Exportação de arquivos XML")] exportarXMLparaCte = ExportarArquivoXml,
    // The names the PDV's callers use
    [System.ComponentModel.Description("Itens cancelados")] ItensCanceladosAcimaDoValorPermitido = ItemCancelado
}

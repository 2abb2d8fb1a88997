using System.ComponentModel;

namespace Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.RelatoriosGerenciaisEnumerators;

/// <summary>
/// Each Description is the report title shown to the user. None has an empty title.
/// </summary>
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
    RESUMO_NOTA_ESPECIE = ResumoNotaEmitida,
    RESUMO_NOTA_RECEBIMENTOS = ResumoNotaPorFormaDePagamento,
    RESUMO_NOTA_RECEBIMENTOS_DIARIO = ResumoDiarioDeNotaPorFormaDePagamento,
    RESUMO_ENTREGA = EntregaResumido,
    DETALHADO_ENTREGA = EntregaDetalhado,
    RelatorioItemCancelados = ItemCancelado,
    RelatorioResumoProdutosVendidos = ResumoDeProdutoVendido,
    RelatorioTotalizadorTef = TotalizadoresPorModeloTef,
    exportarXMLparaCte = ExportarArquivoXml
}

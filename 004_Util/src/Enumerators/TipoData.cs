using System.ComponentModel;

namespace Util.Enumerators;

/// <summary>
/// Members start at 1, so default(TipoData), which is 0, matches no member.
/// </summary>
public enum TipoData
{
    // The names callers also use for these values.
    [Description("Data e hora")]
    CADASTRO = Cadastro,
    // The plain date: the receipts report groups and filters it by day (the date and time go
    // by the timestamp).
    [Description("Data")]
    DataCadastro = Data,
    // MovimentoBLL.filterDatas: the plain date takes whole days, the date and time (CONCILIACAO)
    // keeps the times the editors hold.
    [Description("Data")]
    DATA_CADASTRO = Data,
    [Description("Data e hora")]
    Alteracao = DataHora,
    [Description("Data e hora")]
    DATA_CONCILIACAO = DataHora,
    [Description("Data e hora efetivado")]
    DATA_EFETIVACAO = DataHoraEfetivado,
    [Description("Data e hora efetivado")]
    DataEfetivacao = DataHoraEfetivado,
    [Description("Data e hora efetivado")]
    EFETIVACAO = DataHoraEfetivado,
    [Description("Data e hora efetivado")]
    Efetivacao = DataHoraEfetivado,
    [Description("Data e hora efetivado")]
    EFETIVADO = DataHoraEfetivado,
    [Description("Data e hora efetivado")]
    Efetivado = DataHoraEfetivado,
    [Description("Data")]
    DATA_EMISSAO = Data,
    [Description("Data e hora")]
    DataEmissao = DataHora,
    [Description("Data")]
    EMISSAO = Data,
    [Description("Data")]
    Emissao = Data,
    // The items' stock posting date (RelComissoesPorVendaBLL), as DataBaixaEstoque.
    [Description("Data e hora efetivado")]
    DATA_MOVIMENTO_ESTOQUE = DataHoraEfetivado,
    [Description("Data")]
    DataMovimento = Movimento,
    [Description("Data")]
    DataAprovacao = Data,
    [Description("Data e hora")]
    DataBaixa = DataHora,
    // The stock posting date of the items (RelMovimentosBLL filters Efetivado_Estoque_Data under
    // this name), not the movement's own date.
    [Description("Data e hora efetivado")]
    DataBaixaEstoque = DataHoraEfetivado,
    [Description("Data e hora")]
    Entregue = DataHora,
    [Description("Data")]
    Fechamento = Data,
    [Description("Data")]
    QUITACAO = Data,
    [Description("Data")]
    SAIDA = EntradaSaida,
    /// <summary>
    /// The Description text is the label shown for each member.
    /// </summary>
    [Description("Data")] Data = 1,
    [Description("Data e hora")] DataHora = 2, 
    [Description("Data e hora efetivado")] DataHoraEfetivado = 3,

    // The names the callers also use: the plain date (the default of the reports and searches)
    // and the date with its time.
    [Description("Data")] DataViewer = Data,
    [Description("Data")] Movimento = Data,
    [Description("Data")] DataLancamento = Data,
    [Description("Data")] EntradaSaida = Data,
    // changeMaskDate's two kinds with a time (their editors widened to whole days).
    [Description("Data e hora efetivado")] MovimentoIntegracao = DataHoraEfetivado,
    [Description("Data e hora")] Cadastro = DataHora,
    // The names the Comercial reports use: the plain date, and the dates that carry a time (each
    // switch over them needs the two time dates apart).
    [System.ComponentModel.Description("Data")] CompetenciaDevedor = Data,
    [System.ComponentModel.Description("Data e hora")] Transacao = DataHora,
    [System.ComponentModel.Description("Data e hora efetivado")] Ultimo = DataHoraEfetivado,
    [System.ComponentModel.Description("Data e hora")] Data_Lancamento = DataHora,
    [System.ComponentModel.Description("Data e hora efetivado")] Data_Cancelamento = DataHoraEfetivado

}

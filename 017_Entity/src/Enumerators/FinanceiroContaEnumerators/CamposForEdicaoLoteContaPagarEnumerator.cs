namespace Entity.Enumerators.FinanceiroContaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Campos que poderão ser alterados no lote de contas a pagar.
    /// </summary>
    public enum CamposForEdicaoLoteContaPagarEnumerator
    {
        // The names callers also use for these values.
        [Description("Fornecedor")]
        Cliente_Fornecedor = Fornecedor,
        [Description("Vencimento")]
        DataVencimento = Vencimento,
        [Description("Nota")]
        NotaEntrada = Nota,
        [Description("Plano de contas")]
        PlanoContaPagamento = PlanoContas,
        [Description("Entregue")]
        ConfirmarEntrega = Entregue,
        [Description("Competência")]
        DataCaptura = Competencia,
        #region Null

        /// <summary>
        /// Null.
        /// </summary>
        [Description("")]
        None = 0,

        #endregion

        #region Fornecedor

        /// <summary>
        /// Fornecedor.
        /// </summary>
        [Description("Fornecedor")]
        Fornecedor = 1,

        #endregion

        #region PlanoContas

        /// <summary>
        /// Plano de conta.
        /// </summary>
        [Description("Plano de contas")]
        PlanoContas = 2,

        #endregion

        #region CentroCusto

        /// <summary>
        /// Centro de custo.
        /// </summary>
        [Description("Centro de custo")]
        CentroCusto = 3,

        #endregion

        #region Competencia

        /// <summary>
        /// Competência.
        /// </summary>
        [Description("Competência")]
        Competencia = 4,

        #endregion

        #region Vencimento

        /// <summary>
        /// Vencimento.
        /// </summary>
        [Description("Vencimento")]
        Vencimento = 5,

        #endregion

        #region Descricao

        /// <summary>
        /// Descrição.
        /// </summary>
        [Description("Descrição")]
        Descricao = 6,

        #endregion

        #region Valor

        /// <summary>
        /// Valor.
        /// </summary>
        [Description("Valor")]
        Valor = 7,

        #endregion

        #region Emissao

        /// <summary>
        /// Emissão.
        /// </summary>
        [Description("Emissão")]
        Emissao = 8,

        #endregion

        #region Fatura

        /// <summary>
        /// Fatura.
        /// </summary>
        [Description("Fatura")]
        Fatura = 9,

        #endregion

        #region Sequencia

        /// <summary>
        /// Sequência.
        /// </summary>
        [Description("Sequência")]
        Sequencia = 10,

        #endregion

        #region Nota

        /// <summary>
        /// Nota.
        /// </summary>
        [Description("Nota")]
        Nota = 11,

        #endregion

        #region Entregue

        /// <summary>
        /// Entregue.
        /// </summary>
        [Description("Entregue")]
        Entregue = 12,
        #endregion

        /// <summary>
        /// Valor final (o valor com juros e desconto, recalculado ao alterar o valor).
        /// </summary>
        [Description("Valor final")]
        ValorFinal = 13,
        [System.ComponentModel.Description("")] Nenhum = None,
        [System.ComponentModel.Description("Plano de contas")] PlanoConta = PlanoContas,
        [System.ComponentModel.Description("Entregue")] Controle = Entregue
    }
}

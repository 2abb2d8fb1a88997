namespace Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Comportamento salvar dado da última compra.
    /// </summary>
    public enum ComportamentoSaveDadoUltimaCompraEnumerator
    {
        #region None

        /// <summary>
        /// Nada.
        /// </summary>
        [Description("Não fazer nada")]
        None,

        #endregion

        #region FilialAtual

        /// <summary>
        /// Filial atual.
        /// </summary>
        [Description("Apenas para a filial atual")]
        FilialAtual,

        #endregion

        #region TodasFiliais

        /// <summary>
        /// Todas filiais.
        /// </summary>
        [Description("Todas as filiais")]
        TodasFiliais,

        #endregion
        [System.ComponentModel.Description("Não fazer nada")] NaoAtualiza = None,
        [System.ComponentModel.Description("Apenas para a filial atual")] AtualizaDadosByFilialLogadaMantemDadoGeral = FilialAtual
    }
}

namespace Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Tipo de mercadoria de um produto.
    /// </summary>
    public enum TipoMercadoriaProduto
    {
        #region MercadoriaRevenda

        /// <summary>
        /// Mercadoria para revenda.
        /// </summary>
        [Description("Mercadoria para revenda")]
        MercadoriaRevenda = 0,

        #endregion

        #region MateriaPrima

        /// <summary>
        /// Matéria prima.
        /// </summary>
        [Description("Matéria prima")]
        MateriaPrima = 1,

        #endregion

        #region Embalagem

        /// <summary>
        /// Embalagem.
        /// </summary>
        [Description("Embalagem")]
        Embalagem = 2,

        #endregion

        #region ProdutoEmProcesso

        /// <summary>
        /// Produtos em processo.
        /// </summary>
        [Description("Produtos em processo")]
        ProdutoEmProcesso = 3,

        #endregion

        #region ProdutoAcabado

        /// <summary>
        /// Produto acabado.
        /// </summary>
        [Description("Produto acabado")]
        ProdutoAcabado = 4,

        #endregion

        #region Subproduto

        /// <summary>
        /// Subproduto.
        /// </summary>
        [Description("Subproduto")]
        Subproduto = 5,

        #endregion

        #region ProdutoIntermediario

        /// <summary>
        /// Produto intermediário.
        /// </summary>
        [Description("Produto intermediário")]
        ProdutoIntermediario = 6,

        #endregion

        #region MaterialUsoConsumo

        /// <summary>
        /// Material de uso e consumo.
        /// </summary>
        [Description("Material de uso e consumo")]
        MaterialUsoConsumo = 7,

        #endregion

        #region AtivoImobilizado

        /// <summary>
        /// Ativo imobilizado.
        /// </summary>
        [Description("Ativo imobilizado")]
        AtivoImobilizado = 8,

        #endregion

        #region Servicos

        /// <summary>
        /// Serviço.
        /// </summary>
        [Description("Serviços")]
        Servicos = 9,

        #endregion

        #region OutrosInsumos

        /// <summary>
        /// Outros insumos.
        /// </summary>
        [Description("Outros insumos")]
        OutrosInsumos = 10,

        #endregion

        #region Outras

        /// <summary>
        /// Outras.
        /// </summary>
        [Description("Outras")]
        Outras = 99,
        #endregion
        // The names the SPED and menu fiscal code uses for the same values.
        [Description("Mercadoria para revenda")]
        MercadoriaParaRevenda = MercadoriaRevenda,
    }
}

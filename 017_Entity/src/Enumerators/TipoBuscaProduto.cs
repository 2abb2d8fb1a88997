using System.ComponentModel;

namespace Entity.Enumerators
{
    /// <summary>
    /// Product search modes. Values are implicit, 0 to 8, so a new mode added at the end keeps the
    /// existing numbers.
    /// </summary>
    public enum TipoBuscaProduto
    {
        [Description("Busca Geral")]
        Geral,
        [Description("Busca de produtos a fabricar")]
        ProdutoFabricar,
        [Description("Busca de insumos")]
        Insumo,
        [Description("Busca de adicional")]
        Adicional,
        /// <summary>
        /// Couvert has the same Description as Adicional, so the two cannot be told apart by that
        /// text.
        /// </summary>
        [Description("Busca de adicional")]
        Couvert,
        [Description("Serviço")]
        Servico,
        [Description("Produto")]
        Produto,
        [Description("Kit")]
        Kit,
        [Description("Busca de produtos a desagregar")]
        ProdutoDesagregar,
        // The names the Estoque screens use for the same values.
        INSUMO = Insumo,
        PRODUTO = Produto,
        PorCodigo = Geral,
        PorCodigoForMovimento = Geral,
        All = Geral,
        ResultadosNaoAgrupados = Geral,
        ApenasProduto = Produto,
        SOMENTE_PRODUTOS = Produto,
        ProdutoOS = Produto,
        SOMENTE_SERVICOS = Servico,
        Servicos = Servico,
        SoServico = Servico,
        ServicoOS = Servico
    }
}

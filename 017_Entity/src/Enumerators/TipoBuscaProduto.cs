/*
 * Product search kinds, implicitly 0 to 8 in declaration order, with Geral as 0 and the default.
 * Most later members are second names for these, with the same labels.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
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
        /// Couvert, 4, shares the label of Adicional, 3, while keeping its own value, so turning a
        /// label back into a member cannot tell them apart.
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
        [System.ComponentModel.Description("Busca de insumos")] INSUMO = Insumo,
        [System.ComponentModel.Description("Produto")] PRODUTO = Produto,
        /// <summary>
        /// PorCodigo is 0, the same as Geral. The member below is set to 9 explicitly, one past
        /// ProdutoDesagregar, so a new member added right after ProdutoDesagregar without a value
        /// would also get 9.
        /// </summary>
        [System.ComponentModel.Description("Busca Geral")] PorCodigo = Geral,
        // ComposicaoUI.selecionaPorCodigo tells the input's / loss's code (this) from the main product's (PorCodigo).
        [System.ComponentModel.Description("Busca Geral")] PorCodigoForMovimento = 9,
        [System.ComponentModel.Description("Busca Geral")] All = Geral,
        [System.ComponentModel.Description("Busca Geral")] ResultadosNaoAgrupados = Geral,
        [System.ComponentModel.Description("Produto")] ApenasProduto = Produto,
        [System.ComponentModel.Description("Produto")] SOMENTE_PRODUTOS = Produto,
        [System.ComponentModel.Description("Produto")] ProdutoOS = Produto,
        [System.ComponentModel.Description("Serviço")] SOMENTE_SERVICOS = Servico,
        [System.ComponentModel.Description("Serviço")] Servicos = Servico,
        [System.ComponentModel.Description("Serviço")] SoServico = Servico,
        [System.ComponentModel.Description("Serviço")] ServicoOS = Servico
    }
}

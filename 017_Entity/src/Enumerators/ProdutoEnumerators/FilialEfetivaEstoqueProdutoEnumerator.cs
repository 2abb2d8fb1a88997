using System.ComponentModel;

namespace Entity.Enumerators.ProdutoEnumerators
{
    /// <summary>
    /// campo 'filialefetivaestoque' da tabela 'produto'
    /// </summary>
    public enum FilialEfetivaEstoqueProdutoEnumerator
    {
        /// <summary>
        /// perguntar ao efetivar notas
        /// </summary>
        [Description("Perguntar")]
        Perguntar = -1,
        /// <summary>
        /// usar filial atual ao efetivar a nota 
        /// </summary>
        [Description("Atual")]
        Atual = 0,
        [System.ComponentModel.Description("Perguntar")] EmPergunta = Perguntar,
        [System.ComponentModel.Description("Perguntar")] SelecionarUI = Perguntar,
        [System.ComponentModel.Description("Atual")] FilialLogada = Atual,
        // The names the PDV's callers use
        [System.ComponentModel.Description("Perguntar")] PERGUNTAR_AO_VENDEDOR = Perguntar,
        [System.ComponentModel.Description("Atual")] ALEATORIO = Atual
    }
}

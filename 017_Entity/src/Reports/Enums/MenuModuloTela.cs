/*
 * Top-level screen sections 1 to 8 with Nenhum as 0; their names are the prefixes used by
 * MenuModuloSubTela members, such as Estoque in EstoqueProdutos.
 */
using System.ComponentModel;

namespace Entity.Reports.Enums
{
    public enum MenuModuloTela
    {
        [Description("Nenhum")]
        Nenhum = 0,
        [Description("Inicio")]
        Inicio = 1,
        [Description("Estoque")]
        Estoque = 2,
        [Description("Comercial")]
        Comercial = 3,
        [Description("Financeiro")]
        Financeiro = 4,
        [Description("CRM")]
        CRM = 5,
        [Description("Configurações")]
        Configuracoes = 6,
        [Description("Relatórios")]
        Relatorios = 7,
        [Description("Outros")]
        Outros = 8
    }

}

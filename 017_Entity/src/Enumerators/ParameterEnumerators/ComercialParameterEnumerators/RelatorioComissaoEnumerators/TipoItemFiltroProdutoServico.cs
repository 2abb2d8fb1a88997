/*
 * Item-type filter; None (0) is also the default value.
 */
namespace Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators
{
    public enum TipoItemFiltroProdutoServico
    {
        None = 0,
        Produto = 1,
        Servico = 2,
    }
}

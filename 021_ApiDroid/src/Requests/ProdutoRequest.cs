/*
 * Carries a product name for listing products. fillForListProduto sets it as given, so null or
 * empty names pass through unchanged.
 */
using EntityDroid;
using EntityDroid.Util;

namespace ApiDroid.Requests
{
public class ProdutoRequest : BaseEntity
{
    public string ProdutoNome { get; set; }

    public static ProdutoRequest fillForListProduto(string produtoNome)
    {
        var request = new ProdutoRequest()
        {
            ProdutoNome = produtoNome
        };
        return request;
    }

}
}

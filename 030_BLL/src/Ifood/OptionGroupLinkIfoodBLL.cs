/*
 * Posts the two link kinds for an add-on. The option group is linked to the parent product,
 * addressed by Produto__Codigo, and the add-on is linked into its option group, addressed by the
 * classification's Ide.
 */
using Entity;
using ApiIfood.Providers;
using ApiIfood.Requests;

namespace BLL.Ifood
{
    public class OptionGroupLinkIfoodBLL
    {
        public static void insertLinkWithProdutoPai(Adicional adicional)
        {
            new OptionGroupLinkProvider().postOptionGroupLinkWithProdutoPai(new OptionGroupLinkWithPaiRequest().createRequest(adicional), adicional.Produto__Codigo);
        }

        public static void insertLinkWithComplemento(Adicional adicional)
        {
            new OptionGroupLinkProvider().postOptionGroupLinkWithComplementos(new OptionGroupLinkComplementoRequest().createRequest(adicional), adicional.ProdutoAdicional.Classificacao_Mercadologica.Ide.ToString());
        }
    }
}

/*
 * Aligns one product's iFood category membership with its local classification, using a category
 * list already fetched. Categories that list the product's code but whose id differs from the
 * classification's IdIfood each get an unlink post. A link post then goes to the classification,
 * and is skipped when the category matching its Ide already lists the code.
 */
using Entity;
using System.Collections.Generic;
using ApiIfood.Responses;
using System.Linq;
using ApiIfood.Providers;
using ApiIfood.Requests;

namespace BLL.Ifood
{
    public class CategoriaLinkIfoodBLL
    {
        public static void syncCategoriaLink(List<CategoriaResponse> listCategoriasIfood, Produto produto)
        {
            // Matched by external code, which is the classification's Ide as text; falls back to
            // an empty response when nothing matches.
            var categoriaBridge = listCategoriasIfood.FirstOrDefault(i => i.externalCode.Equals(produto.Classificacao_Mercadologica.Ide.ToString())) ?? new CategoriaResponse();
            var categoriasIfoodListadas = listCategoriasIfood.Where(i => i.skus.Any(j => j.externalCode.Equals(produto.Codigo)) && !i.id.Equals(produto.Classificacao_Mercadologica.IdIfood.ToString())).ToList() ?? new List<CategoriaResponse>();

            foreach (var categoria in categoriasIfoodListadas)
                new CategoriaLinkProvider().postCategoriaUnlink(new CategoriaLinkRequest().createUnlinkRequest(produto), categoria.externalCode);

            if (!categoriaBridge.skus.Any(i => i.externalCode.Equals(produto.Codigo)))
                new CategoriaLinkProvider().postCategoriaLink(new CategoriaLinkRequest().createLinkRequest(produto), produto.Classificacao_Mercadologica__Ide.ToString());
        }
    }
}

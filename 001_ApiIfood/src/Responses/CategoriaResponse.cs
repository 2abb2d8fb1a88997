using System.Collections.Generic;

namespace ApiIfood.Responses
{
    /// <summary>
    /// A menu category; externalCode holds the local classification Ide and skus its items.
    /// </summary>
    public class CategoriaResponse
    {
        public string id { get; set; }
        public string externalCode { get; set; }
        public string name { get; set; }
        public List<ProdutoResponse> skus { get; set; }

        public CategoriaResponse()
        {
            id = externalCode = name = string.Empty;
            skus = new List<ProdutoResponse>();
        }
    }
}

using Entity;

namespace ApiIfood.Requests
{
    /// <summary>
    /// A menu category made from a merchandise classification; externalCode is its Ide, so later
    /// runs find it again.
    /// </summary>
    public class CategoriaRequest
    {
        public const string AVAILABLE = "AVAILABLE";

        public string externalCode { get; set; }
        public string name { get; set; }
        public string availability { get; set; }

        public CategoriaRequest createRequestForInsert(Classificacao_Mercadologica categoria)
        {
            externalCode = categoria.Ide.ToString();
            name = categoria.getNomeForIfood;
            availability = AVAILABLE;
            return this;
        }

        public CategoriaRequest createRequestForUpdate(Classificacao_Mercadologica categoria) => createRequestForInsert(categoria);
    }
}

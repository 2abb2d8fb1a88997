namespace ApiIfood.Responses
{
    /// <summary>
    /// A menu item or option; externalCode holds the local product code.
    /// </summary>
    public class ProdutoResponse
    {
        public string id { get; set; }
        public string externalCode { get; set; }
        public string name { get; set; }

        public ProdutoResponse()
        {
            id = externalCode = name = string.Empty;
        }
    }
}

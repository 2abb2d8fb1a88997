using System.Collections.Generic;

namespace ApiIfood.Responses
{
    /// <summary>
    /// A group of options of an item; externalCode holds the local classification Ide and options
    /// its add-ons.
    /// </summary>
    public class OptionGroupResponse
    {
        public string id { get; set; }
        public string externalCode { get; set; }
        public string name { get; set; }
        public List<ProdutoResponse> options { get; set; }

        public OptionGroupResponse()
        {
            id = externalCode = name = string.Empty;
            options = new List<ProdutoResponse>();
        }
    }
}

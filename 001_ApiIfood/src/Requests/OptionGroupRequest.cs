using Entity;

namespace ApiIfood.Requests
{
    /// <summary>
    /// A group of add-ons made from the add-ons' classification; the most that can be chosen is the
    /// parent product's add-on limit.
    /// </summary>
    public class OptionGroupRequest
    {
        public string externalCode { get; set; }
        public string name { get; set; }
        public int minQuantity { get; set; }
        public int maxQuantity { get; set; }
        public string availability { get; set; }

        public OptionGroupRequest createRequestForInsert(Classificacao_Mercadologica optionGroup, int totalAdicionalProdutoPai)
        {
            externalCode = optionGroup.Ide.ToString();
            name = optionGroup.getNomeForIfood;
            minQuantity = optionGroup.QtdeMin;
            maxQuantity = totalAdicionalProdutoPai;
            availability = CategoriaRequest.AVAILABLE;
            return this;
        }

        public OptionGroupRequest createRequestForUpdate(Classificacao_Mercadologica optionGroup, int totalAdicionalProdutoPai) => createRequestForInsert(optionGroup, totalAdicionalProdutoPai);
    }
}

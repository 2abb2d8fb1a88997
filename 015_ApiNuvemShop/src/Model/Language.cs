using Newtonsoft.Json;

namespace ApiNuvemShop.Model
{
    /// <summary>
    /// A text the store keeps per language ({"pt": "..."}); the shop works in Portuguese.
    /// </summary>
    public class Language
    {
        [JsonProperty("pt")]
        public string Pt { get; set; }

        public Language()
        {
            Pt = string.Empty;
        }

        public Language(string pt)
        {
            Pt = pt;
        }

        public override string ToString() => Pt;
    }
}

/*
 * Product as read from the API, with nested variants, images and categories. The JsonProperty
 * names repeat the property names, so binding works as it would without them. Translatable texts
 * are Language objects. Nullable bools keep an absent flag apart from false. With no constructor,
 * lists and objects stay null when the JSON omits them.
 */
using ApiNuvemShop.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ApiNuvemShop.Response
{
    public class ProductResponse : BaseResponseNuvemShop
    {
        #region Properties

        [JsonProperty("name")]
        public Language name { get; set; }
        [JsonProperty("description")]
        public Language description { get; set; }
        [JsonProperty("handle")]
        public Language handle { get; set; }
        [JsonProperty("variants")]
        public List<ProductVariantResponse> variants { get; set; }
        [JsonProperty("images")]
        public List<ProductImageResponse> images { get; set; }
        [JsonProperty("categories")]
        public List<CategoryResponse> categories { get; set; }
        [JsonProperty("brand")]
        public string brand { get; set; }
        [JsonProperty("published")]
        public bool? published { get; set; }
        [JsonProperty("free_shipping")]
        public bool? free_shipping { get; set; }
        [JsonProperty("seo_title")]
        public Language seo_title { get; set; }
        [JsonProperty("seo_description")]
        public Language seo_description { get; set; }
        [JsonProperty("attributes")]
        public List<Language> attributes { get; set; }
        /// <summary>
        /// tabs is read as plain text, not as a Language object.
        /// </summary>
        [JsonProperty("tabs")]
        public string tabs { get; set; }
        [JsonProperty("requires_shipping")]
        public bool? requires_shipping { get; set; }

        #endregion Properties
    }
}

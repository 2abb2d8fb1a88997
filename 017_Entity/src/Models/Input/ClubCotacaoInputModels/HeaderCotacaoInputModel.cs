/*
 * Describes a quotation header for JSON output: due date, store, name, payment term, notes,
 * product items and a public flag. Its two Guid identifiers are JSON-ignored, so they stay out of
 * the payload.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Entity.Models.Input.ClubCotacaoInputModels
{
    public class HeaderCotacaoInputModel
    {
        public string id { get; set; }
        public DateTime due_date { get; set; }
        public StoreClubCotacaoInputModel store { get; set; }
        public string name { get; set; }
        public string payment_term { get; set; }
        public string obs { get; set; }
        public List<ProdutoCotacaoInputModel> items { get; set; }
        public bool is_public { get; set; }

        [JsonIgnore]
        public Guid Movimento__Ide { get; set; }

        [JsonIgnore]
        public Guid Ide { get; set; }
    }
}
